using System.Windows.Forms;

using C1.Win.C1FlexGrid;

namespace IBM.Data.Tools.GUI.Designers.DataView
{
	/// <summary>
	/// Lays a control (a button) over a cell of a grid, in the cell's bounds.
	/// </summary>
	public class CellOverlay
	{
		private C1FlexGrid grid;
		private Control overlay;
		private int row;
		private int col;

		public CellOverlay(C1FlexGrid grid, Control overlay, int row, int col)
		{
			this.grid = grid;
			this.overlay = overlay;
			this.row = row;
			this.col = col;
			grid.Controls.Add(overlay);
			overlay.BringToFront();
			UpdateOverlayPosition();
		}

		/// <summary>
		/// Moves the control over its cell again (after the grid scrolled or was resized).
		/// </summary>
		public void UpdateOverlayPosition()
		{
			overlay.Bounds = grid.GetCellRect(row, col, false);
		}
	}
}
