// A small stand-in for ComponentOne's FlexGrid (C1.Win.C1FlexGrid) that hands on to the WinForms DataGridView.
using System;

namespace C1.Win.C1FlexGrid
{
	/// <summary>
	/// Names the cell an event is about, in grid numbering (fixed rows and columns included).
	/// </summary>
	public class RowColEventArgs : EventArgs
	{
		private int row;
		private int col;
		private bool cancel = false;

		public RowColEventArgs(int row, int col)
		{
			this.row = row;
			this.col = col;
		}

		/// <summary>
		/// The grid row of the cell.
		/// </summary>
		public int Row
		{
			get { return row; }
		}

		/// <summary>
		/// The grid column of the cell.
		/// </summary>
		public int Col
		{
			get { return col; }
		}

		/// <summary>
		/// Set by a handler of an event that asks first (BeforeEdit, ValidateEdit) to refuse it.
		/// </summary>
		public bool Cancel
		{
			get { return cancel; }
			set { cancel = value; }
		}
	}
}
