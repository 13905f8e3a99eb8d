// A small stand-in for ComponentOne's FlexGrid (C1.Win.C1FlexGrid) that hands on to the WinForms DataGridView.
using System;
using System.Collections;

namespace C1.Win.C1FlexGrid
{
	/// <summary>
	/// The columns of a C1FlexGrid: the fixed record-indicator column (column 0, the
	/// DataGridView's row headers) followed by the DataGridView's columns.
	/// </summary>
	public class ColumnCollection
	{
		private C1FlexGrid grid;
		private int fixedCount = 1;
		private Hashtable items = new Hashtable();

		internal ColumnCollection(C1FlexGrid grid)
		{
			this.grid = grid;
		}

		/// <summary>
		/// The number of columns, the record-indicator column included.
		/// </summary>
		public int Count
		{
			get { return grid.View.Columns.Count + fixedCount; }
		}

		/// <summary>
		/// The number of fixed columns: 1 shows the record-indicator column, 0 hides it.
		/// </summary>
		public int Fixed
		{
			get { return fixedCount; }
			set
			{
				if (value < 0 || value > 1)
					throw new ArgumentOutOfRangeException("value", "The stand-in grid has 0 or 1 fixed columns.");
				fixedCount = value;
				grid.View.RowHeadersVisible = value == 1;
			}
		}

		/// <summary>
		/// The column at a grid index.
		/// </summary>
		public RowCol this[int index]
		{
			get
			{
				if (index < 0 || index >= Count)
					throw new ArgumentOutOfRangeException("index");
				RowCol col = (RowCol)items[index];
				if (col == null)
				{
					col = new RowCol(grid, index, true);
					items[index] = col;
				}
				return col;
			}
		}

		/// <summary>
		/// The column whose name (its data column's name) this is, or null.
		/// </summary>
		public RowCol this[string name]
		{
			get
			{
				int index = grid.View.Columns.Contains(name) ? grid.View.Columns[name].Index : -1;
				return index < 0 ? null : this[index + fixedCount];
			}
		}

		/// <summary>
		/// The column at a grid index if its settings were ever read or changed, or null.
		/// </summary>
		internal RowCol Find(int index)
		{
			return (RowCol)items[index];
		}

		/// <summary>
		/// Forgets the columns' settings; the columns are made anew when data is bound.
		/// </summary>
		internal void Reset()
		{
			items.Clear();
		}
	}
}
