// A small stand-in for ComponentOne's FlexGrid (C1.Win.C1FlexGrid) that hands on to the WinForms DataGridView.
namespace C1.Win.C1FlexGrid
{
	/// <summary>
	/// Handles the grid's BeforeRowColChange.
	/// </summary>
	public delegate void RangeEventHandler(object sender, RangeEventArgs e);
}
