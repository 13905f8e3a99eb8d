// A small stand-in for ComponentOne's FlexGrid (C1.Win.C1FlexGrid) that hands on to the WinForms DataGridView.
namespace C1.Win.C1FlexGrid
{
	/// <summary>
	/// Whether a click on a column header sorts the rows by that column.
	/// </summary>
	public enum AllowSortingEnum
	{
		None = 0,
		SingleColumn = 1
	}
}
