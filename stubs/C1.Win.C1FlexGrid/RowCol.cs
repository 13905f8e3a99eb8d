// A small stand-in for ComponentOne's FlexGrid (C1.Win.C1FlexGrid) that hands on to the WinForms DataGridView.
namespace C1.Win.C1FlexGrid
{
	/// <summary>
	/// One row or one column of a C1FlexGrid, with the settings that apply to its cells.
	/// A cell can be edited only when the grid, its row and its column all allow editing.
	/// </summary>
	public class RowCol
	{
		private C1FlexGrid grid;
		private int index;
		private bool isColumn;
		private bool allowEditing = true;
		private string comboList = "";
		private object userData = null;
		private bool selected = false;
		// A column's Visible as set here, or null: Mono's DataGridView makes its columns anew when
		// its handle is made (after a grid that was never shown was bound), and they take it again.
		internal bool? KeptVisible = null;

		internal RowCol(C1FlexGrid grid, int index, bool isColumn)
		{
			this.grid = grid;
			this.index = index;
			this.isColumn = isColumn;
		}

		/// <summary>
		/// The grid index of the row or column (fixed ones included).
		/// </summary>
		public int Index
		{
			get { return index; }
		}

		/// <summary>
		/// The index the row or column is found at (the same as Index).
		/// </summary>
		public int SafeIndex
		{
			get { return index; }
		}

		/// <summary>
		/// Data the owner keeps with the row or column.
		/// </summary>
		public object UserData
		{
			get { return userData; }
			set { userData = value; }
		}

		/// <summary>
		/// Whether the row (as the user selects it) or the column is selected.
		/// </summary>
		public bool Selected
		{
			get
			{
				int offset = index - grid.Rows.Fixed;
				return isColumn || offset < 0 ? selected : grid.View.Rows[offset].Selected;
			}
			set
			{
				int offset = index - grid.Rows.Fixed;
				if (isColumn || offset < 0)
					selected = value;
				else
					grid.View.Rows[offset].Selected = value;
			}
		}

		/// <summary>
		/// The header text of a column ("" for the fixed one and for a row).
		/// </summary>
		public string Caption
		{
			get
			{
				int offset = index - grid.Cols.Fixed;
				return !isColumn || offset < 0 ? "" : grid.View.Columns[offset].HeaderText;
			}
			set
			{
				int offset = index - grid.Cols.Fixed;
				if (isColumn && offset >= 0)
					grid.View.Columns[offset].HeaderText = value;
			}
		}

		/// <summary>
		/// Whether the row or column is shown; the fixed ones follow Rows.Fixed and Cols.Fixed.
		/// </summary>
		public bool Visible
		{
			get
			{
				int offset = index - (isColumn ? grid.Cols.Fixed : grid.Rows.Fixed);
				if (offset < 0)
					return true;
				return isColumn ? grid.View.Columns[offset].Visible : grid.View.Rows[offset].Visible;
			}
			set
			{
				int offset = index - (isColumn ? grid.Cols.Fixed : grid.Rows.Fixed);
				if (offset < 0)
					return;
				if (isColumn)
				{
					KeptVisible = value;
					grid.View.Columns[offset].Visible = value;
				}
				else
					grid.View.Rows[offset].Visible = value;
			}
		}

		/// <summary>
		/// Whether the cells of this row or column may be edited.
		/// </summary>
		public bool AllowEditing
		{
			get { return allowEditing; }
			set { allowEditing = value; }
		}

		/// <summary>
		/// The width of a column in pixels (the fixed column's is that of the record indicator);
		/// a row has none (-1, and setting it does nothing).
		/// </summary>
		public int Width
		{
			get
			{
				if (!isColumn)
					return -1;
				int offset = index - grid.Cols.Fixed;
				return offset < 0 ? grid.View.RowHeadersWidth : grid.View.Columns[offset].Width;
			}
			set
			{
				if (!isColumn || value < 0)
					return;
				int offset = index - grid.Cols.Fixed;
				if (offset < 0)
					grid.View.RowHeadersWidth = System.Math.Max(value, 4);
				else
					grid.View.Columns[offset].Width = System.Math.Max(value, grid.View.Columns[offset].MinimumWidth);
			}
		}

		/// <summary>
		/// The editor of the cells: "..." shows an ellipsis button in the current cell, which
		/// raises the grid's CellButtonClick instead of opening a text editor.
		/// </summary>
		public string ComboList
		{
			get { return comboList; }
			set
			{
				comboList = value == null ? "" : value;
				grid.Invalidate(true);
			}
		}
	}
}
