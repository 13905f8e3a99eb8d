using System.Data;
using System.Windows.Forms;

using IBM.Data.Tools.GUI.Designers;
using IBM.Data.Tools.IBMObjects;
using IBM.Data.Tools.Utilities.Common;

namespace IBM.Data.Tools.Widgets
{
	/// <summary>
	/// The operations of a data web service: a grid of one row an operation, its name and the SQL
	/// statement it runs (or the name of the procedure it calls).
	/// </summary>
	public class WebSvceOperationsWidget : IBMVSWidgetManager
	{
		public GridControlWidget gridColumns = new GridControlWidget();

		/// <summary>
		/// Kept for the grid's callers; the grid itself moves from cell to cell as it is.
		/// </summary>
		public bool SkipEnterCell_And_AfterRowColChange;

		public WebSvceOperationsWidget()
		{
			gridColumns.Name = "gridColumns";
			gridColumns.Dock = DockStyle.Fill;
			gridColumns.ReadOnly = false;
			Controls.Add(gridColumns);
		}

		/// <summary>
		/// The columns fit the operations the view was filled with, once the grid is laid out.
		/// </summary>
		protected override void OnHandleCreated(System.EventArgs e)
		{
			base.OnHandleCreated(e);
			BeginInvoke(new MethodInvoker(gridColumns.Grid.AutoSizeCols));
		}

		/// <summary>
		/// The grid's table: the operation's name and its statement.
		/// </summary>
		public DataTable DefineGridColumns()
		{
			DataTable table = new DataTable("OPERATIONS");
			table.Columns.Add(CNLS.loadString("OPERATIONS_WGT_OPER_NAME"), typeof(string));
			table.Columns.Add(CNLS.loadString("OPERATIONS_WGT_OPERATION"), typeof(string));
			return table;
		}

		/// <summary>
		/// Shows that table in the grid.
		/// </summary>
		public void SetGridColumnsDefinition(DataTable table)
		{
			gridColumns.DataSource = table;
		}

		/// <summary>
		/// The connection whose statements the operations are (its description).
		/// </summary>
		public void setDataConnXML(string dataConnectionXml, DataConn connection)
		{
			DataConnectionXML = dataConnectionXml;
		}

		public override void Accesselize()
		{
			base.Accesselize();
			gridColumns.AccessibleName = TitleCaption;
			gridColumns.Accesselize();
		}
	}
}
