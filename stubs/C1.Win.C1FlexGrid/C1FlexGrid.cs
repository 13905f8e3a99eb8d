// A small stand-in for ComponentOne's FlexGrid (C1.Win.C1FlexGrid) that hands on to the WinForms DataGridView.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.C1FlexGrid
{
	/// <summary>
	/// A grid control in FlexGrid numbering over a WinForms DataGridView. Row 0 is the fixed header
	/// row (the DataGridView's column headers) and column 0 the fixed record-indicator column (its
	/// row headers), so grid cell (1,1) is data row 0, column 0. With Rows.Fixed or Cols.Fixed set
	/// to 0 that header is hidden and the numbering starts at the data. -1 means no row or column.
	/// </summary>
	public class C1FlexGrid : C1FlexGridBase
	{
		private const string EllipsisButton = "...";
		private const string EditableEllipsisButton = "|...";

		private DataGridView view;
		private RowCollection rows;
		private ColumnCollection cols;
		private object dataSource = null;
		private bool allowEditing = true;
		private bool showCursor = false;
		private bool extendLastCol = false;
		private bool showGridLines = true;
		private AllowSortingEnum allowSorting = AllowSortingEnum.SingleColumn;
		// The DataGridView cell being edited and the value it had before.
		private int editRow = -1;
		private int editCol = -1;
		private object editValue = null;
		// Edits the cells of columns whose ComboList is a list of choices.
		private ComboEditor comboEditor;
		private CellStyleCollection styles = new CellStyleCollection();
		private SelectionModeEnum selectionMode = SelectionModeEnum.Default;
		private DrawModeEnum drawMode = DrawModeEnum.Normal;
		private System.Drawing.Image cellButtonImage = null;
		private bool redraw = true;
		private bool allowAddNew = false;
		// A row added on Down (see AllowAddNew) has not gone into the data source yet.
		private bool addingRow = false;
		// The columns the grid made for the byte[] columns of its table (see AddSkippedColumns).
		private System.Collections.ArrayList skippedColumns = new System.Collections.ArrayList();

		#region Events
		/// <summary>
		/// Raised after the cursor moved to another cell.
		/// </summary>
		public event EventHandler EnterCell;

		/// <summary>
		/// Raised when the ellipsis button of a cell whose column has ComboList "..." is clicked
		/// (or F4 is pressed on it).
		/// </summary>
		public event RowColEventHandler CellButtonClick;

		/// <summary>
		/// Raised when an edit changed a cell's value; Cancel rejects the edit and the cell takes
		/// back the value it had.
		/// </summary>
		public event ValidateEditEventHandler ValidateEdit;

		/// <summary>
		/// Raised before a cell that may be edited goes into edit; Cancel keeps it out of edit.
		/// </summary>
		public event RowColEventHandler BeforeEdit;

		/// <summary>
		/// Raised when the list of a combo cell (its column's ComboList holds "|") drops down.
		/// </summary>
		public event RowColEventHandler ComboDropDown;

		/// <summary>
		/// Raised when the list of a combo cell closes, after the value picked is in the cell.
		/// </summary>
		public event RowColEventHandler ComboCloseUp;

		/// <summary>
		/// Raised before a cell is painted, when DrawMode is OwnerDraw.
		/// </summary>
		public event OwnerDrawCellEventHandler OwnerDrawCell;

		/// <summary>
		/// Raised before the cursor leaves its cell for another; Cancel keeps it there.
		/// </summary>
		public event RangeEventHandler BeforeRowColChange;
		#endregion

		#region Constructor
		public C1FlexGrid()
		{
			view = new DataGridView();
			view.Name = "view";
			view.Dock = DockStyle.Fill;
			// Its own binding context binds the data at once, also before the grid is on a form.
			view.BindingContext = new BindingContext();
			view.AllowUserToAddRows = false;
			view.AllowUserToDeleteRows = false;
			view.AllowUserToResizeRows = false;
			view.RowHeadersWidth = 24;
			view.MultiSelect = false;
			view.CurrentCellChanged += new EventHandler(View_CurrentCellChanged);
			view.CellBeginEdit += new DataGridViewCellCancelEventHandler(View_CellBeginEdit);
			view.CellEndEdit += new DataGridViewCellEventHandler(View_CellEndEdit);
			view.CellContentClick += new DataGridViewCellEventHandler(View_CellContentClick);
			view.CellPainting += new DataGridViewCellPaintingEventHandler(View_CellPainting);
			view.MouseClick += new MouseEventHandler(View_MouseClick);
			view.KeyDown += new KeyEventHandler(View_KeyDown);
			view.DataError += new DataGridViewDataErrorEventHandler(View_DataError);
			view.ColumnAdded += new DataGridViewColumnEventHandler(View_ColumnsChanged);
			view.ColumnRemoved += new DataGridViewColumnEventHandler(View_ColumnsChanged);
			view.DataBindingComplete += new DataGridViewBindingCompleteEventHandler(View_DataBindingComplete);
			view.CellValidating += new DataGridViewCellValidatingEventHandler(View_CellValidating);
			rows = new RowCollection(this);
			cols = new ColumnCollection(this);
			comboEditor = new ComboEditor(this);
			Controls.Add(view);
		}
		#endregion

		#region Properties
		/// <summary>
		/// The rows of the grid, the header row included.
		/// </summary>
		public RowCollection Rows
		{
			get { return rows; }
		}

		/// <summary>
		/// The columns of the grid, the record-indicator column included.
		/// </summary>
		public override ColumnCollection Cols
		{
			get { return cols; }
		}

		/// <summary>
		/// The bound data (a DataTable, DataView or any list the DataGridView binds), or null.
		/// </summary>
		public override object DataSource
		{
			get { return dataSource; }
			set
			{
				comboEditor.Cancel();
				if (dataSource is System.Data.DataTable)
					((System.Data.DataTable)dataSource).RowChanged -= DataSource_RowChanged;
				if (value is System.Data.DataTable)
					((System.Data.DataTable)value).RowChanged += DataSource_RowChanged;
				dataSource = value;
				rows.Reset();
				cols.Reset();
				view.DataSource = value;
				view.AllowUserToAddRows = allowAddNew && value == null;
				AddSkippedColumns();
				ApplyColumnSettings();
			}
		}

		/// <summary>
		/// The cursor's row, or -1 when there is none.
		/// </summary>
		public override int Row
		{
			get { return view.CurrentCell == null ? -1 : view.CurrentCell.RowIndex + rows.Fixed; }
			set
			{
				if (value == -1)
					MoveCursor(-1, -1);
				else
					MoveCursor(value, Col == -1 ? cols.Fixed : Col);
			}
		}

		/// <summary>
		/// The cursor's column, or -1 when there is none.
		/// </summary>
		public override int Col
		{
			get { return view.CurrentCell == null ? -1 : view.CurrentCell.ColumnIndex + cols.Fixed; }
			set
			{
				if (value == -1)
					MoveCursor(-1, -1);
				else
					MoveCursor(Row == -1 ? rows.Fixed : Row, value);
			}
		}

		/// <summary>
		/// The value of a cell; the header row holds the column captions.
		/// </summary>
		public override object this[int row, int col]
		{
			get
			{
				CheckCell(row, col);
				int r = row - rows.Fixed;
				int c = col - cols.Fixed;
				if (c < 0)
					return null;
				if (r < 0)
					return view.Columns[c].HeaderText;
				return view[c, r].Value;
			}
			set
			{
				CheckCell(row, col);
				int r = row - rows.Fixed;
				int c = col - cols.Fixed;
				if (c < 0)
					return;
				if (r < 0)
					view.Columns[c].HeaderText = value == null ? "" : value.ToString();
				else
					view[c, r].Value = value;
			}
		}

		/// <summary>
		/// Whether cells may be edited at all; rows and columns may forbid it further.
		/// </summary>
		public override bool AllowEditing
		{
			get { return allowEditing; }
			set
			{
				allowEditing = value;
				if (!value && view.IsCurrentCellInEditMode)
					view.CancelEdit();
				view.Invalidate();
			}
		}

		/// <summary>
		/// Whether the user may add rows in a new row at the bottom.
		/// </summary>
		/// <summary>
		/// Mono's DataGridView fails when a row is typed into its new row of a bound table: a bound
		/// grid adds a row to its data source instead when Down is pressed on its last row (or in
		/// a grid with no rows), and the row goes into the data source when the cursor leaves it
		/// (or on FinishEditing).
		/// </summary>
		public bool AllowAddNew
		{
			get { return allowAddNew; }
			set
			{
				allowAddNew = value;
				view.AllowUserToAddRows = value && dataSource == null;
			}
		}

		/// <summary>
		/// Whether the user may delete the selected rows with the Delete key.
		/// </summary>
		public bool AllowDelete
		{
			get { return view.AllowUserToDeleteRows; }
			set { view.AllowUserToDeleteRows = value; }
		}

		/// <summary>
		/// Whether a click on a column header sorts by that column.
		/// </summary>
		public AllowSortingEnum AllowSorting
		{
			get { return allowSorting; }
			set
			{
				allowSorting = value;
				ApplyColumnSettings();
			}
		}

		/// <summary>
		/// Whether the record-indicator column marks the cursor's row.
		/// </summary>
		public bool ShowCursor
		{
			get { return showCursor; }
			set
			{
				showCursor = value;
				view.Invalidate();
			}
		}

		/// <summary>
		/// Whether the last column stretches to the right edge of the grid.
		/// </summary>
		public bool ExtendLastCol
		{
			get { return extendLastCol; }
			set
			{
				extendLastCol = value;
				ApplyColumnSettings();
			}
		}

		/// <summary>
		/// Whether lines are drawn between the cells (ComponentOne sets this through its styles;
		/// the stand-in has this one switch).
		/// </summary>
		public bool ShowGridLines
		{
			get { return showGridLines; }
			set
			{
				showGridLines = value;
				// Mono draws the cell borders from the advanced style only.
				view.AdvancedCellBorderStyle.All = value ? DataGridViewAdvancedCellBorderStyle.Single : DataGridViewAdvancedCellBorderStyle.None;
				view.Invalidate();
			}
		}

		/// <summary>
		/// The list of the data source that is bound ("" for the data source itself).
		/// </summary>
		public string DataMember
		{
			get { return view.DataMember; }
			set { view.DataMember = value; }
		}

		/// <summary>
		/// The named cell styles.
		/// </summary>
		public CellStyleCollection Styles
		{
			get { return styles; }
		}

		public SelectionModeEnum SelectionMode
		{
			get { return selectionMode; }
			set { selectionMode = value; }
		}

		public DrawModeEnum DrawMode
		{
			get { return drawMode; }
			set { drawMode = value; }
		}

		/// <summary>
		/// Whether the errors of rows and cells of the data source are shown.
		/// </summary>
		public bool ShowErrors
		{
			get { return view.ShowRowErrors; }
			set
			{
				view.ShowRowErrors = value;
				view.ShowCellErrors = value;
			}
		}

		public override System.Drawing.Image CellButtonImage
		{
			get { return cellButtonImage; }
			set { cellButtonImage = value; }
		}

		/// <summary>
		/// Whether the grid paints itself; it paints again when this is set back.
		/// </summary>
		public bool Redraw
		{
			get { return redraw; }
			set
			{
				redraw = value;
				if (value)
					view.Invalidate();
			}
		}

		/// <summary>
		/// The DataGridView that does the work.
		/// </summary>
		internal DataGridView View
		{
			get { return view; }
		}
		#endregion

		#region Methods
		/// <summary>
		/// The rectangle of a cell in the grid's client coordinates; with show set the cell is
		/// scrolled into view first.
		/// </summary>
		public Rectangle GetCellRect(int row, int col, bool show)
		{
			CheckCell(row, col);
			int r = row - rows.Fixed;
			int c = col - cols.Fixed;
			if (show && r >= 0 && c >= 0 && view.GetCellDisplayRectangle(c, r, false).IsEmpty)
			{
				try
				{
					view.FirstDisplayedScrollingRowIndex = r;
					view.FirstDisplayedScrollingColumnIndex = c;
				}
				catch (InvalidOperationException)
				{
					// A grid with no room to show rows can't scroll.
				}
			}
			Rectangle rect = view.GetCellDisplayRectangle(c, r, false);
			rect.Offset(view.Left, view.Top);
			return rect;
		}

		/// <summary>
		/// Ends the edit of the current cell and writes the row's values to the data source.
		/// </summary>
		public void FinishEditing()
		{
			view.EndEdit();
			if (dataSource != null && view.CurrentCell != null)
				view.BindingContext[dataSource, view.DataMember].EndCurrentEdit();
		}

		/// <summary>
		/// Sizes every column to its contents.
		/// </summary>
		public void AutoSizeCols()
		{
			view.AutoResizeColumns(DataGridViewAutoSizeColumnsMode.AllCells);
		}

		/// <summary>
		/// Sizes one column (grid numbering) to its contents; a fixed or missing column is left alone.
		/// </summary>
		public void AutoSizeCol(int col)
		{
			int c = col - cols.Fixed;
			if (c >= 0 && c < view.Columns.Count)
				view.AutoResizeColumn(c, DataGridViewAutoSizeColumnMode.AllCells);
		}

		/// <summary>
		/// Clears the cells: the settings of the rows and columns (editing, combo lists) and, in a
		/// grid with no data source, the values; a bound grid goes on showing its data source.
		/// </summary>
		public void Clear()
		{
			comboEditor.Cancel();
			rows.Reset();
			cols.Reset();
			if (dataSource == null)
			{
				foreach (DataGridViewRow row in view.Rows)
				{
					foreach (DataGridViewCell cell in row.Cells)
						cell.Value = null;
				}
			}
			ApplyColumnSettings();
			view.Invalidate();
		}
		#endregion

		#region Event raisers
		protected virtual void OnEnterCell(EventArgs e)
		{
			if (EnterCell != null)
				EnterCell(this, e);
		}

		protected virtual void OnCellButtonClick(RowColEventArgs e)
		{
			if (CellButtonClick != null)
				CellButtonClick(this, e);
		}

		protected virtual void OnValidateEdit(ValidateEditEventArgs e)
		{
			if (ValidateEdit != null)
				ValidateEdit(this, e);
		}

		protected virtual void OnBeforeEdit(RowColEventArgs e)
		{
			if (BeforeEdit != null)
				BeforeEdit(this, e);
		}

		internal void OnComboDropDown(RowColEventArgs e)
		{
			if (ComboDropDown != null)
				ComboDropDown(this, e);
		}

		internal void OnComboCloseUp(RowColEventArgs e)
		{
			if (ComboCloseUp != null)
				ComboCloseUp(this, e);
		}

		protected override void OnGotFocus(EventArgs e)
		{
			base.OnGotFocus(e);
			view.Focus();
		}

		protected override void OnContextMenuChanged(EventArgs e)
		{
			base.OnContextMenuChanged(e);
			view.ContextMenu = ContextMenu;
		}
		#endregion

		#region DataGridView handlers
		private void View_CurrentCellChanged(object sender, EventArgs e)
		{
			// The indicator and the ellipsis button follow the cursor.
			view.Invalidate();
			if (view.CurrentCell != null)
				OnEnterCell(EventArgs.Empty);
		}

		private void View_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
		{
			int row = e.RowIndex + rows.Fixed;
			int col = e.ColumnIndex + cols.Fixed;
			RowCol column = cols.Find(col);
			if (!IsEditable(row, col) || (column != null && column.ComboList == EllipsisButton))
			{
				e.Cancel = true;
				return;
			}
			RowColEventArgs before = new RowColEventArgs(row, col);
			OnBeforeEdit(before);
			if (before.Cancel)
			{
				e.Cancel = true;
				return;
			}
			// BeforeEdit may have given the column its list of choices.
			column = cols.Find(col);
			if (column != null && ComboEditor.IsChoiceList(column.ComboList))
			{
				// The choices are picked in a combo box over the cell instead of its text editor.
				e.Cancel = true;
				comboEditor.Show(row, col, column.ComboList, GetCellRect(row, col, true), view[e.ColumnIndex, e.RowIndex].Value);
				return;
			}
			editRow = e.RowIndex;
			editCol = e.ColumnIndex;
			editValue = view[e.ColumnIndex, e.RowIndex].Value;
		}

		private void View_CellEndEdit(object sender, DataGridViewCellEventArgs e)
		{
			// The DataGridView has written the edited value by now (Mono writes it before any
			// validation event), so a rejected edit puts the old value back.
			int row = editRow;
			int col = editCol;
			object before = editValue;
			editRow = -1;
			editCol = -1;
			editValue = null;
			if (e.RowIndex != row || e.ColumnIndex != col || object.Equals(view[col, row].Value, before))
				return;
			ValidateEditEventArgs args = new ValidateEditEventArgs(e.RowIndex + rows.Fixed, e.ColumnIndex + cols.Fixed);
			OnValidateEdit(args);
			if (args.Cancel)
				view[col, row].Value = before;
		}

		private void View_CellContentClick(object sender, DataGridViewCellEventArgs e)
		{
			// A click on a check box is an edit of its own, as in FlexGrid: it ends at once.
			if (view.IsCurrentCellInEditMode && view.CurrentCell is DataGridViewCheckBoxCell)
				view.EndEdit();
		}

		private void View_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
		{
			if (drawMode == DrawModeEnum.OwnerDraw && OwnerDrawCell != null)
			{
				OwnerDrawCellEventArgs args = new OwnerDrawCellEventArgs(e.RowIndex + rows.Fixed, e.ColumnIndex + cols.Fixed);
				OwnerDrawCell(this, args);
				if (args.Style != null)
				{
					e.CellStyle.BackColor = args.Style.BackColor;
					if (args.Style.Font != null)
						e.CellStyle.Font = args.Style.Font;
				}
			}
			if (e.ColumnIndex < 0 && e.RowIndex >= 0 && !showCursor)
			{
				// The row header without its current-row glyph (Mono draws the glyph with any parts).
				e.PaintBackground(e.ClipBounds, false);
				e.Handled = true;
				return;
			}
			if (e.RowIndex < 0 || e.ColumnIndex < 0 || !HasButton(e.RowIndex, e.ColumnIndex))
				return;
			e.Paint(e.ClipBounds, e.PaintParts);
			Rectangle button = ButtonBounds(e.CellBounds);
			ControlPaint.DrawButton(e.Graphics, button, ButtonState.Normal);
			TextRenderer.DrawText(e.Graphics, EllipsisButton, Font, button, SystemColors.ControlText,
				TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.NoPadding);
			e.Handled = true;
		}

		private void View_MouseClick(object sender, MouseEventArgs e)
		{
			if (e.Button != MouseButtons.Left)
				return;
			DataGridView.HitTestInfo hit = view.HitTest(e.X, e.Y);
			if (hit.Type != DataGridViewHitTestType.Cell || !HasButton(hit.RowIndex, hit.ColumnIndex))
				return;
			Rectangle cell = view.GetCellDisplayRectangle(hit.ColumnIndex, hit.RowIndex, false);
			if (ButtonBounds(cell).Contains(e.Location))
				OnCellButtonClick(new RowColEventArgs(Row, Col));
		}

		private void View_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Down && allowAddNew && allowEditing && dataSource != null
				&& (view.CurrentCell == null || view.CurrentCell.RowIndex == view.Rows.Count - 1))
			{
				e.Handled = true;
				try
				{
					addingRow = true;
					view.BindingContext[dataSource, view.DataMember].AddNew();
				}
				catch (System.Data.DataException)
				{
					// The row being added lacks a value it must have: it stays for the user to fill.
				}
				return;
			}
			if (e.KeyCode != Keys.F4 || view.CurrentCell == null)
				return;
			if (HasButton(view.CurrentCell.RowIndex, view.CurrentCell.ColumnIndex))
			{
				e.Handled = true;
				OnCellButtonClick(new RowColEventArgs(Row, Col));
			}
		}

		private void View_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
		{
			// Only a move to another cell is asked about, not the focus leaving the grid.
			if (BeforeRowColChange == null || !view.ContainsFocus)
				return;
			RangeEventArgs args = new RangeEventArgs(e.RowIndex + rows.Fixed, e.ColumnIndex + cols.Fixed);
			BeforeRowColChange(this, args);
			e.Cancel = args.Cancel;
		}

		/// <summary>
		/// Mono's DataGridView shows a row added on Down twice once it goes into the table: its
		/// rows are made again from the data source, and the cell moved to (as the row was left)
		/// stays current.
		/// </summary>
		private void DataSource_RowChanged(object sender, System.Data.DataRowChangeEventArgs e)
		{
			if (e.Action != System.Data.DataRowAction.Add || !addingRow)
				return;
			addingRow = false;
			if (IsHandleCreated)
				BeginInvoke((MethodInvoker)delegate
				{
					Point current = view.CurrentCellAddress;
					((CurrencyManager)view.BindingContext[dataSource, view.DataMember]).Refresh();
					if (current.Y >= 0 && current.Y < view.RowCount && current.X < view.ColumnCount)
						view.CurrentCell = view[current.X, current.Y];
				});
		}

		private void View_DataError(object sender, DataGridViewDataErrorEventArgs e)
		{
			// A value the cell can't show or take (say bytes that are no image) is left as it is.
			e.ThrowException = false;
		}

		private void View_ColumnsChanged(object sender, DataGridViewColumnEventArgs e)
		{
			ApplyColumnSettings();
		}

		private void View_DataBindingComplete(object sender, DataGridViewBindingCompleteEventArgs e)
		{
			AddSkippedColumns();
			ApplyColumnSettings();
		}
		#endregion

		#region Helpers
		/// <summary>
		/// Writes a value picked in the combo editor to a cell, as an edit: ValidateEdit may refuse it.
		/// </summary>
		internal void SetEditedValue(int row, int col, object value)
		{
			object before = this[row, col];
			if (object.Equals(before, value) || (value is string && before != null && before.ToString() == (string)value))
				return;
			this[row, col] = value;
			ValidateEditEventArgs args = new ValidateEditEventArgs(row, col);
			OnValidateEdit(args);
			if (args.Cancel)
				this[row, col] = before;
		}

		private void MoveCursor(int row, int col)
		{
			// FlexGrid's unbound grid has empty cells to move to; the stand-in's has none.
			if (row == -1 || col == -1 || view.RowCount == 0 || view.ColumnCount == 0)
			{
				view.CurrentCell = null;
				return;
			}
			if (row < rows.Fixed || row >= rows.Count)
				throw new ArgumentOutOfRangeException("row");
			if (col < cols.Fixed || col >= cols.Count)
				throw new ArgumentOutOfRangeException("col");
			view.CurrentCell = view[col - cols.Fixed, row - rows.Fixed];
		}

		private void CheckCell(int row, int col)
		{
			if (row < 0 || row >= rows.Count)
				throw new ArgumentOutOfRangeException("row");
			if (col < 0 || col >= cols.Count)
				throw new ArgumentOutOfRangeException("col");
		}

		private bool IsEditable(int row, int col)
		{
			RowCol r = rows.Find(row);
			RowCol c = cols.Find(col);
			return allowEditing && (r == null || r.AllowEditing) && (c == null || c.AllowEditing);
		}

		/// <summary>
		/// Whether a DataGridView cell shows the ellipsis button: it is the current cell, it may
		/// be edited and its column's ComboList asks for the button.
		/// </summary>
		private bool HasButton(int viewRow, int viewCol)
		{
			DataGridViewCell current = view.CurrentCell;
			if (current == null || current.RowIndex != viewRow || current.ColumnIndex != viewCol)
				return false;
			int row = viewRow + rows.Fixed;
			int col = viewCol + cols.Fixed;
			RowCol column = cols.Find(col);
			if (column == null || (column.ComboList != EllipsisButton && column.ComboList != EditableEllipsisButton))
				return false;
			return IsEditable(row, col);
		}

		private static Rectangle ButtonBounds(Rectangle cell)
		{
			int width = Math.Min(18, cell.Width);
			return new Rectangle(cell.Right - width - 1, cell.Top, width, Math.Max(0, cell.Height - 1));
		}

		/// <summary>
		/// Mono's DataGridView makes no column for a byte[] column of a bound table: the grid makes
		/// a text column for it in its place, so that grid column n stays the table's column n.
		/// </summary>
		private void AddSkippedColumns()
		{
			foreach (DataGridViewColumn made in skippedColumns)
			{
				if (view.Columns.Contains(made))
					view.Columns.Remove(made);
			}
			skippedColumns.Clear();
			System.Data.DataTable table = dataSource as System.Data.DataTable;
			if (table == null || !view.AutoGenerateColumns)
				return;
			for (int i = 0; i < table.Columns.Count && i <= view.Columns.Count; i++)
			{
				string name = table.Columns[i].ColumnName;
				if (view.Columns.Contains(name))
					continue;
				DataGridViewTextBoxColumn column = new DataGridViewTextBoxColumn();
				column.Name = name;
				column.HeaderText = name;
				column.DataPropertyName = name;
				view.Columns.Insert(i, column);
				skippedColumns.Add(column);
			}
		}

		private void ApplyColumnSettings()
		{
			// A column made anew shows or hides as it was set to (RowCol.Visible).
			foreach (DataGridViewColumn column in view.Columns)
			{
				RowCol kept = cols.Find(column.Index + cols.Fixed);
				if (kept != null && kept.KeptVisible != null && column.Visible != kept.KeptVisible.Value)
					column.Visible = kept.KeptVisible.Value;
			}
			// The visible column shown last (Mono's Columns.GetLastColumn finds none).
			DataGridViewColumn last = null;
			foreach (DataGridViewColumn column in view.Columns)
			{
				if (column.Visible && (last == null || column.DisplayIndex > last.DisplayIndex))
					last = column;
			}
			foreach (DataGridViewColumn column in view.Columns)
			{
				column.SortMode = allowSorting == AllowSortingEnum.None
					? DataGridViewColumnSortMode.NotSortable : DataGridViewColumnSortMode.Automatic;
				DataGridViewAutoSizeColumnMode mode = extendLastCol && column == last
					? DataGridViewAutoSizeColumnMode.Fill : DataGridViewAutoSizeColumnMode.NotSet;
				if (column.AutoSizeMode != mode)
					column.AutoSizeMode = mode;
			}
		}
		#endregion
	}
}
