// A small stand-in for ComponentOne's FlexGrid (C1.Win.C1FlexGrid) that hands on to the WinForms DataGridView.
using System.Windows.Forms;

namespace C1.Win.C1FlexGrid
{
	/// <summary>
	/// The base of C1FlexGrid, as code that reaches the grid through it (a cast to C1FlexGridBase)
	/// sees it: the cursor, the columns, the data, the values of the cells and whether they may be edited.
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

		/// <summary>
		/// The cursor's column, or -1 when there is none.
		/// </summary>
		public abstract int Col { get; set; }

		/// <summary>
		/// The columns of the grid, the record-indicator column included.
		/// </summary>
		public abstract ColumnCollection Cols { get; }

		/// <summary>
		/// The bound data, or null.
		/// </summary>
		public abstract object DataSource { get; set; }

		/// <summary>
		/// Whether cells may be edited at all.
		/// </summary>
		public abstract bool AllowEditing { get; set; }

		/// <summary>
		/// The image of the ellipsis button of cells whose column's ComboList is "...".
		/// </summary>
		public abstract System.Drawing.Image CellButtonImage { get; set; }
	}
}
