// A small stand-in for ComponentOne's FlexGrid (C1.Win.C1FlexGrid) that hands on to the WinForms DataGridView.
namespace C1.Win.C1FlexGrid
{
	/// <summary>
	/// How the user selects: Default selects cells, and a whole row from its record indicator.
	/// </summary>
	public enum SelectionModeEnum
	{
		Default = 0
	}
}
