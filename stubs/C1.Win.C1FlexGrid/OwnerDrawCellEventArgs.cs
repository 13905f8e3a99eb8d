// A small stand-in for ComponentOne's FlexGrid (C1.Win.C1FlexGrid) that hands on to the WinForms DataGridView.
namespace C1.Win.C1FlexGrid
{
	/// <summary>
	/// A cell about to be painted (grid numbering); a handler that sets Style has it painted in
	/// that style's colour and font.
	/// </summary>
	public class OwnerDrawCellEventArgs : RowColEventArgs
	{
		public OwnerDrawCellEventArgs(int row, int col) : base(row, col)
		{
		}

		public CellStyle Style { get; set; }
	}
}
