// A small stand-in for ComponentOne's FlexGrid (C1.Win.C1FlexGrid) that hands on to the WinForms DataGridView.
namespace C1.Win.C1FlexGrid
{
	/// <summary>
	/// The cursor is about to move from one cell to another (grid numbering); Cancel keeps it
	/// where it is.
	/// </summary>
	public class RangeEventArgs : RowColEventArgs
	{
		public RangeEventArgs(int row, int col) : base(row, col)
		{
		}
	}
}
