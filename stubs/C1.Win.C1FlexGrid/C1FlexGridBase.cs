// A small stand-in for ComponentOne's FlexGrid (C1.Win.C1FlexGrid) that hands on to the WinForms DataGridView.
using System.Windows.Forms;

namespace C1.Win.C1FlexGrid
{
	/// <summary>
	/// The base of C1FlexGrid, as code that reaches the grid through it (a cast to C1FlexGridBase)
	/// sees it: the cursor's row and the values of the cells.
	/// </summary>
	public abstract class C1FlexGridBase : Control
	{
		/// <summary>
		/// The cursor's row, or -1 when there is none.
		/// </summary>
		public abstract int Row { get; set; }

		/// <summary>
		/// The value of a cell; the header row holds the column captions.
		/// </summary>
		public abstract object this[int row, int col] { get; set; }
	}
}
