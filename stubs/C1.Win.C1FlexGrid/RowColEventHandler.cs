// A small stand-in for ComponentOne's FlexGrid (C1.Win.C1FlexGrid) that hands on to the WinForms DataGridView.
namespace C1.Win.C1FlexGrid
{
	/// <summary>
	/// Handles grid events about one cell, such as CellButtonClick.
	/// </summary>
	public delegate void RowColEventHandler(object sender, RowColEventArgs e);
}
