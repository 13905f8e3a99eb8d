// A small stand-in for ComponentOne's FlexGrid (C1.Win.C1FlexGrid) that hands on to the WinForms DataGridView.
namespace C1.Win.C1FlexGrid
{
	/// <summary>
	/// Whether the grid raises OwnerDrawCell before it paints a cell (OwnerDraw) or not (Normal).
	/// </summary>
	public enum DrawModeEnum
	{
		Normal = 0,
		OwnerDraw = 1
	}
}
