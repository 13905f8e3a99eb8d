// A small stand-in for ComponentOne's FlexGrid (C1.Win.C1FlexGrid) that hands on to the WinForms DataGridView.
namespace C1.Win.C1FlexGrid
{
	/// <summary>
	/// A row of a C1FlexGrid.
	/// </summary>
	public class Row : RowCol
	{
		internal Row(C1FlexGrid grid, int index) : base(grid, index, false)
		{
		}
	}
}
