// A small stand-in for ComponentOne's FlexGrid (C1.Win.C1FlexGrid) that hands on to the WinForms DataGridView.
using System;
using System.Collections;

namespace C1.Win.C1FlexGrid
{
	/// <summary>
	/// The rows of a C1FlexGrid: the fixed header row (row 0, the DataGridView's column headers)
	/// followed by the DataGridView's rows.
	/// </summary>
	public class RowCollection
	{
		private C1FlexGrid grid;
		private int fixedCount = 1;
		private int frozen = 0;
		private Hashtable items = new Hashtable();

		internal RowCollection(C1FlexGrid grid)
		{
			this.grid = grid;
		}

		/// <summary>
		/// The number of rows, the header row included. It can be changed only while no data is
		/// bound.
		/// </summary>
		public int Count
		{
			get { return grid.View.Rows.Count + fixedCount; }
			set
			{
				if (value != Count)
					grid.View.RowCount = Math.Max(0, value - fixedCount);
			}
		}

		/// <summary>
		/// The number of fixed rows: 1 shows the header row, 0 hides it.
		/// </summary>
		public int Fixed
		{
			get { return fixedCount; }
			set
			{
				if (value < 0 || value > 1)
					throw new ArgumentOutOfRangeException("value", "The stand-in grid has 0 or 1 fixed rows.");
				fixedCount = value;
				grid.View.ColumnHeadersVisible = value == 1;
			}
		}

		/// <summary>
		/// The number of data rows, from the first, that stay in view when the grid scrolls.
		/// </summary>
		public int Frozen
		{
			get { return frozen; }
			set
			{
				frozen = value;
				for (int i = 0; i < grid.View.Rows.Count; i++)
					grid.View.Rows[i].Frozen = i < value;
			}
		}

		/// <summary>
		/// The rows the user selected (from their record indicator), in grid order.
		/// </summary>
		public Row[] Selected
		{
			get
			{
				ArrayList selected = new ArrayList();
				for (int i = 0; i < grid.View.Rows.Count; i++)
				{
					if (grid.View.Rows[i].Selected)
						selected.Add(this[i + fixedCount]);
				}
				return (Row[])selected.ToArray(typeof(Row));
			}
		}

		/// <summary>
		/// Removes a data row (grid index); a bound grid deletes its row of the data source.
		/// </summary>
		public void Remove(int index)
		{
			int r = index - fixedCount;
			System.Data.DataRowView bound = grid.View.Rows[r].DataBoundItem as System.Data.DataRowView;
			if (bound != null)
				bound.Delete();
			else
				grid.View.Rows.RemoveAt(r);
			items.Clear();
		}

		/// <summary>
		/// The row at a grid index.
		/// </summary>
		public RowCol this[int index]
		{
			get
			{
				if (index < 0 || index >= Count)
					throw new ArgumentOutOfRangeException("index");
				RowCol row = (RowCol)items[index];
				if (row == null)
				{
					row = new Row(grid, index);
					items[index] = row;
				}
				return row;
			}
		}

		/// <summary>
		/// The row at a grid index if its settings were ever read or changed, or null.
		/// </summary>
		internal RowCol Find(int index)
		{
			return (RowCol)items[index];
		}

		/// <summary>
		/// Forgets the rows' settings; the rows are made anew when data is bound.
		/// </summary>
		internal void Reset()
		{
			items.Clear();
		}
	}
}
