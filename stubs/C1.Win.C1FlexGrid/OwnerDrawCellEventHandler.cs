// A small stand-in for ComponentOne's FlexGrid (C1.Win.C1FlexGrid) that hands on to the WinForms DataGridView.
namespace C1.Win.C1FlexGrid
{
	/// <summary>
	/// Handles the grid's OwnerDrawCell.
	/// </summary>
	public delegate void OwnerDrawCellEventHandler(object sender, OwnerDrawCellEventArgs e);
}
