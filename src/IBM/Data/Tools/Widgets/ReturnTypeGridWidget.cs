using System;
using System.Windows.Forms;

using IBM.Data.Tools.Utilities.Common;

namespace IBM.Data.Tools.Widgets
{
	/// <summary>
	/// What a function returns, in a grid of the parameter grid's kind without its mode and comment:
	/// the return type of a scalar function (one row, no name), or the columns of a table
	/// function. Its refresh button (ShowDiscoverReturnedTypes) raises OnDiscoverRtnTypesHandler,
	/// whose handler finds them again from the function's body.
	/// </summary>
	public class ReturnTypeGridWidget : SPParamGridWidget
	{
		public event DiscoverReturnedTypesHandler OnDiscoverRtnTypesHandler;

		// The columns of the parameter grid that a return type has not (its record indicator
		// before them).
		private const int ModeColumn = 1;
		private const int NameColumn = 0;
		private const int CommentColumn = 5;

		/// <summary>
		/// The output type the grid shows (WIS_UDF_OUT_SCALAR_TYPE or WIS_UDF_OUT_TABLE_TYPE).
		/// </summary>
		public string outputType = "";

		private Button btnDiscover = new Button();

		public ReturnTypeGridWidget()
		{
			KeysListWidget.SetUpButton(btnDiscover, "btnDiscover", "\u21BB", 6);
			btnDiscover.Visible = false;
			btnDiscover.Click += delegate (object sender, EventArgs e)
			{
				if (OnDiscoverRtnTypesHandler != null)
					OnDiscoverRtnTypesHandler(this, e);
			};
			Controls["buttonPanel"].Controls.Add(btnDiscover);
			SetGridColumnsDefinition(DefineGridColumns());
			ShowColumns();
			// The grid shows all its columns again when it is first shown.
			((DataGridView)gridColumns.Grid.Controls["view"]).DataBindingComplete += delegate { ShowColumns(); };
		}

		private void ShowColumns()
		{
			ShowColumn(ModeColumn, false);
			ShowColumn(CommentColumn, false);
			ShowColumn(NameColumn, !outputType.Equals(CNLS.loadString("WIS_UDF_OUT_SCALAR_TYPE")));
		}

		private void ShowColumn(int column, bool show)
		{
			gridColumns.Grid.Cols[column + gridColumns.Grid.Cols.Fixed].Visible = show;
		}

		/// <summary>
		/// Shows what a function of that output type returns: a table function's columns have
		/// names, a scalar function's return type has none.
		/// </summary>
		public void setOutputType(string type)
		{
			outputType = type;
			ShowColumns();
		}

		/// <summary>
		/// Shows or hides the button that finds what the function returns from its body.
		/// </summary>
		public void ShowDiscoverReturnedTypes(bool show)
		{
			btnDiscover.Visible = show;
		}
	}
}
