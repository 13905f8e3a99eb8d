// A small stand-in for ComponentOne's FlexGrid (C1.Win.C1FlexGrid) that hands on to the WinForms DataGridView.
namespace C1.Win.C1FlexGrid
{
	/// <summary>
	/// One row or one column of a C1FlexGrid, with the settings that apply to its cells.
	/// A cell can be edited only when the grid, its row and its column all allow editing.
	/// </summary>
	public class RowCol
	{
		private C1FlexGrid grid;
		private bool allowEditing = true;
		private string comboList = "";

		internal RowCol(C1FlexGrid grid)
		{
			this.grid = grid;
		}

		/// <summary>
		/// Whether the cells of this row or column may be edited.
		/// </summary>
		public bool AllowEditing
		{
			get { return allowEditing; }
			set { allowEditing = value; }
		}

		/// <summary>
		/// The editor of the cells: "..." shows an ellipsis button in the current cell, which
		/// raises the grid's CellButtonClick instead of opening a text editor.
		/// </summary>
		public string ComboList
		{
			get { return comboList; }
			set
			{
				comboList = value == null ? "" : value;
				grid.Invalidate(true);
			}
		}
	}
}
