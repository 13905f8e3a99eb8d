using System.Data;
using System.Drawing;

using C1.Win.C1FlexGrid;

namespace IBM.Data.Tools.GUI.Designers.DataView
{
	/// <summary>
	/// Colours the XML schema grid of the XML column page: the cells of its read-only columns on
	/// the control colour, so the columns the user may change stand out.
	/// </summary>
	public class XMLColor
	{
		private C1FlexGrid grid;
		private CellStyle readOnlyStyle;

		public XMLColor(C1FlexGrid grid)
		{
			this.grid = grid;
			readOnlyStyle = grid.Styles.Add("ReadOnly");
			readOnlyStyle.BackColor = SystemColors.Control;
			grid.DrawMode = DrawModeEnum.OwnerDraw;
			grid.OwnerDrawCell += new OwnerDrawCellEventHandler(OnOwnerDrawCell);
		}

		private void OnOwnerDrawCell(object sender, OwnerDrawCellEventArgs e)
		{
			DataTable table = grid.DataSource as DataTable;
			int column = e.Col - grid.Cols.Fixed;
			if (table != null && e.Row >= grid.Rows.Fixed && column >= 0 && column < table.Columns.Count && table.Columns[column].ReadOnly)
				e.Style = readOnlyStyle;
		}
	}
}
