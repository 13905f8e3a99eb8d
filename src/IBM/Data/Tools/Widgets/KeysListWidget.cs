using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

using C1.Win.C1FlexGrid;
using IBM.Data.Tools.GUI.Designers;
using IBM.Data.Tools.Utilities.Common;

namespace IBM.Data.Tools.Widgets
{
	/// <summary>
	/// A list of the parts of an object (keys, indexes, constraints, triggers) in a grid
	/// (gridKeys), with Add, Remove, Up and Down buttons, over a property grid (propertyKeys) that
	/// shows the part of the current row. Each grid row keeps its part's properties as its user
	/// data; the view that uses the widget makes the rows and their properties:
	///   - Add raises OnAddGridRowHandler: the view adds the row (a row added to the grid becomes
	///     the current one);
	///   - Remove raises OnRemoveGridRowHandler, takes the current row away and raises
	///     OnAfterRemoveGridRowHandler, the row that took its place (or the last) being current;
	///   - Up and Down raise OnBeforeMoveUpGridRowHandler (OnBeforeMoveDownGridRowHandler), swap
	///     the current row with the one above (below), the moved row staying current, and raise
	///     MoveUpButtonClicked (MoveDownButtonClicked);
	///   - a move of the cursor to another row, or an edit of a cell, raises
	///     OnUpdatePropertyHandler, with gridPrevIndex the row left and gridCurIndex the current
	///     one (both the edited row after an edit);
	///   - a change of a value in the property grid raises OnUpdateGridHandler.
	/// Rows are counted as the grid counts them: row 0 is the header, the parts are rows 1 to
	/// Rows - 1 (DEFAULT_NUM_ROWS rows are no part).
	/// </summary>
	public class KeysListWidget : IBMVSWidgetManager
	{
		#region Delegates and events
		public delegate void UpdateGridEventHandler(object sender, EventArgs e);
		public delegate void UpdatePropertyEventHandler(object sender, EventArgs e);
		public delegate void AddGridRowEventHandler();
		public delegate void RemoveGridRowEventHandler();
		public delegate void AfterRemoveGridRowEventHandler();
		public delegate void BeforeMoveUpGridRowHandler();
		public delegate void BeforeMoveDownGridRowHandler();
		public delegate void MoveUpEventHandler(object sender, GridControlWidget GridWidget);
		public delegate void MoveDownEventHandler(object sender, GridControlWidget GridWidget);
		public delegate void OnGridComboCloseEventHandler();

		/// <summary>
		/// A value of the property grid changed.
		/// </summary>
		public event UpdateGridEventHandler OnUpdateGridHandler;

		/// <summary>
		/// The cursor moved to another row, or a cell was edited.
		/// </summary>
		public event UpdatePropertyEventHandler OnUpdatePropertyHandler;

		/// <summary>
		/// Add was clicked: the handler adds the row.
		/// </summary>
		public event AddGridRowEventHandler OnAddGridRowHandler;

		/// <summary>
		/// Remove was clicked: the current row is about to go.
		/// </summary>
		public event RemoveGridRowEventHandler OnRemoveGridRowHandler;

		/// <summary>
		/// The current row went.
		/// </summary>
		public event AfterRemoveGridRowEventHandler OnAfterRemoveGridRowHandler;

		public event BeforeMoveUpGridRowHandler OnBeforeMoveUpGridRowHandler;
		public event BeforeMoveDownGridRowHandler OnBeforeMoveDownGridRowHandler;

		/// <summary>
		/// The current row moved up one row.
		/// </summary>
		public event MoveUpEventHandler MoveUpButtonClicked;

		/// <summary>
		/// The current row moved down one row.
		/// </summary>
		public event MoveDownEventHandler MoveDownButtonClicked;

		/// <summary>
		/// A value was picked in the list of a cell of the grid.
		/// </summary>
		public event OnGridComboCloseEventHandler OnGridComboClose;
		#endregion

		#region Fields
		public GridControlWidget gridKeys;
		public PropertyControlWidget propertyKeys;
		public Button btnAdd;
		public Button btnRemove;
		public Button btnUp;
		public Button btnDown;

		/// <summary>
		/// The grid rows that are no part (the header row).
		/// </summary>
		public readonly int DEFAULT_NUM_ROWS = 1;

		/// <summary>
		/// The current row (DEFAULT_NUM_ROWS when there is no part).
		/// </summary>
		public int gridCurIndex = 1;

		/// <summary>
		/// The row that was current before it.
		/// </summary>
		public int gridPrevIndex = 1;

		private Label gridLabel;
		private Label propertiesLabel;
		private Panel listPanel;
		private FlowLayoutPanel buttonPanel;
		private Panel propertiesPanel;
		private Splitter splitter;
		// The grid row the cursor was last seen on (-1: none).
		private int cursorRow = -1;
		// While set, moves of the cursor are the widget's own.
		private bool movingRows = false;
		private DataTable rowsTable = null;
		#endregion

		#region Constructor
		public KeysListWidget()
		{
			InitializeComponent();
		}

		private void InitializeComponent()
		{
			gridKeys = new GridControlWidget();
			propertyKeys = new PropertyControlWidget();
			btnAdd = new Button();
			btnRemove = new Button();
			btnUp = new Button();
			btnDown = new Button();
			gridLabel = new Label();
			propertiesLabel = new Label();
			listPanel = new Panel();
			buttonPanel = new FlowLayoutPanel();
			propertiesPanel = new Panel();
			splitter = new Splitter();
			SuspendLayout();
			//
			// gridLabel, gridKeys and the buttons
			//
			gridLabel.Name = "gridLabel";
			gridLabel.Dock = DockStyle.Top;
			gridLabel.Height = 18;
			gridLabel.TextAlign = ContentAlignment.MiddleLeft;
			gridKeys.Name = "gridKeys";
			gridKeys.Dock = DockStyle.Fill;
			gridKeys.TabIndex = 1;
			gridKeys.AllowSorting = false;
			gridKeys.GridEnterCell += new GridControlWidget.EnterEventHandler(GridKeys_EnterCell);
			gridKeys.Grid.ValidateEdit += new ValidateEditEventHandler(GridKeys_ValidateEdit);
			gridKeys.GridComboClose += new GridControlWidget.ComboCloseEventHandler(GridKeys_ComboClose);
			SetUpButton(btnAdd, "btnAdd", "+", 2);
			SetUpButton(btnRemove, "btnRemove", "-", 3);
			SetUpButton(btnUp, "btnUp", "\u25B2", 4);
			SetUpButton(btnDown, "btnDown", "\u25BC", 5);
			btnAdd.Click += new EventHandler(BtnAdd_Click);
			btnRemove.Click += new EventHandler(BtnRemove_Click);
			btnUp.Click += new EventHandler(BtnUp_Click);
			btnDown.Click += new EventHandler(BtnDown_Click);
			buttonPanel.Name = "buttonPanel";
			buttonPanel.Dock = DockStyle.Right;
			buttonPanel.Width = 34;
			buttonPanel.FlowDirection = FlowDirection.TopDown;
			buttonPanel.WrapContents = false;
			buttonPanel.Controls.AddRange(new Control[] { btnAdd, btnRemove, btnUp, btnDown });
			listPanel.Name = "listPanel";
			listPanel.Dock = DockStyle.Fill;
			listPanel.Controls.Add(gridKeys);
			listPanel.Controls.Add(buttonPanel);
			listPanel.Controls.Add(gridLabel);
			//
			// propertiesLabel and propertyKeys
			//
			propertiesLabel.Name = "propertiesLabel";
			propertiesLabel.Dock = DockStyle.Top;
			propertiesLabel.Height = 18;
			propertiesLabel.TextAlign = ContentAlignment.MiddleLeft;
			propertyKeys.Name = "propertyKeys";
			propertyKeys.Dock = DockStyle.Fill;
			propertyKeys.TabIndex = 7;
			propertyKeys.SelectedItemValueChanged += new PropertyControlWidget.SelectValueEventHandler(PropertyKeys_ValueChanged);
			propertiesPanel.Name = "propertiesPanel";
			propertiesPanel.Dock = DockStyle.Bottom;
			propertiesPanel.Height = 120;
			propertiesPanel.Controls.Add(propertyKeys);
			propertiesPanel.Controls.Add(propertiesLabel);
			splitter.Dock = DockStyle.Bottom;
			//
			// KeysListWidget
			//
			Controls.Add(listPanel);
			Controls.Add(splitter);
			Controls.Add(propertiesPanel);
			Name = "KeysListWidget";
			Size = new Size(460, 255);
			ResumeLayout(false);
		}

		/// <summary>
		/// A small list button (also those of the columns grid).
		/// </summary>
		internal static void SetUpButton(Button button, string name, string text, int tabIndex)
		{
			button.Name = name;
			button.Text = text;
			button.Size = new Size(26, 24);
			button.TabIndex = tabIndex;
		}
		#endregion

		#region Properties
		/// <summary>
		/// The caption over the list.
		/// </summary>
		public string GridDescription
		{
			get { return gridLabel.Text; }
			set { gridLabel.Text = value; }
		}

		/// <summary>
		/// The caption over the property grid.
		/// </summary>
		public string PropertiesDescription
		{
			get { return propertiesLabel.Text; }
			set { propertiesLabel.Text = value; }
		}
		#endregion

		#region Methods
		/// <summary>
		/// The form of a list of keys: a name, and a type picked from the keys view's labels of
		/// primary, unique and foreign keys.
		/// </summary>
		public DataTable DefineGridColumns()
		{
			DataTable definition = new DataTable("KeysList");
			definition.Columns.Add(CNLS.loadString("KEYS_LIST_NAME"), typeof(string));
			DataColumn type = definition.Columns.Add(CNLS.loadString("KEYS_LIST_TYPE"), typeof(string));
			type.ExtendedProperties["Combo"] = new string[] { CNLS.loadString("KEYS_LIST_PKEY"), CNLS.loadString("KEYS_LIST_UKEY"), CNLS.loadString("KEYS_LIST_FKEY") };
			return definition;
		}

		/// <summary>
		/// Shows a table of that form in the list (its columns the grid's); the rows added to it
		/// are the parts.
		/// </summary>
		public void SetGridColumnsDefinition(DataTable definition)
		{
			if (rowsTable != null)
			{
				rowsTable.RowChanged -= new DataRowChangeEventHandler(RowsTable_RowChanged);
				rowsTable.TableCleared -= new DataTableClearEventHandler(RowsTable_TableCleared);
			}
			rowsTable = definition;
			movingRows = true;
			gridKeys.DataSource = definition;
			movingRows = false;
			cursorRow = gridKeys.Row;
			gridCurIndex = gridPrevIndex = Math.Max(DEFAULT_NUM_ROWS, cursorRow);
			if (definition != null)
			{
				definition.RowChanged += new DataRowChangeEventHandler(RowsTable_RowChanged);
				definition.TableCleared += new DataTableClearEventHandler(RowsTable_TableCleared);
			}
		}

		/// <summary>
		/// Shows or hides the Up and Down buttons.
		/// </summary>
		public void ShowUpAndDownButtons(bool show)
		{
			btnUp.Visible = show;
			btnDown.Visible = show;
		}

		/// <summary>
		/// Makes the list a plain list of names: one column (a name, edited in place), and no Up
		/// and Down buttons, the order of the parts meaning nothing.
		/// </summary>
		public void SetGridAsListBox()
		{
			DataTable definition = new DataTable("NamesList");
			definition.Columns.Add(CNLS.loadString("LIST_WGT_NAME"), typeof(string));
			SetGridColumnsDefinition(definition);
			ShowUpAndDownButtons(false);
		}
		#endregion

		#region Buttons
		private void BtnAdd_Click(object sender, EventArgs e)
		{
			VSTrace.EnterIf(VSTrace.GetTraceSwitch(VSComponent.WIDGET).TraceInfo);
			if (OnAddGridRowHandler != null)
				OnAddGridRowHandler();
			gridKeys.SetFocus();
			VSTrace.ExitIf(VSTrace.GetTraceSwitch(VSComponent.WIDGET).TraceInfo);
		}

		private void BtnRemove_Click(object sender, EventArgs e)
		{
			VSTrace.EnterIf(VSTrace.GetTraceSwitch(VSComponent.WIDGET).TraceInfo);
			if (gridCurIndex < DEFAULT_NUM_ROWS || gridCurIndex >= gridKeys.Rows)
				return;
			if (OnRemoveGridRowHandler != null)
				OnRemoveGridRowHandler();
			object removed = gridKeys.UserData(gridCurIndex);
			movingRows = true;
			try
			{
				gridKeys.RemoveRow(gridCurIndex);
				int current = Math.Min(gridCurIndex, gridKeys.Rows - 1);
				if (current >= DEFAULT_NUM_ROWS)
					gridKeys.Row = current;
				SetCurrent(Math.Max(current, DEFAULT_NUM_ROWS));
			}
			finally
			{
				movingRows = false;
			}
			// The property grid shows the part that is current now, no more the one that went (a
			// view that shows a copy of the current part's properties there keeps its copy).
			if (propertyKeys.PropertyClass == removed || gridKeys.Rows <= DEFAULT_NUM_ROWS)
				propertyKeys.PropertyClass = gridKeys.UserData(gridCurIndex);
			if (OnAfterRemoveGridRowHandler != null)
				OnAfterRemoveGridRowHandler();
			VSTrace.ExitIf(VSTrace.GetTraceSwitch(VSComponent.WIDGET).TraceInfo);
		}

		private void BtnUp_Click(object sender, EventArgs e)
		{
			if (gridCurIndex <= DEFAULT_NUM_ROWS || gridCurIndex >= gridKeys.Rows)
				return;
			if (OnBeforeMoveUpGridRowHandler != null)
				OnBeforeMoveUpGridRowHandler();
			SwapRows(gridCurIndex, gridCurIndex - 1);
			if (MoveUpButtonClicked != null)
				MoveUpButtonClicked(this, gridKeys);
		}

		private void BtnDown_Click(object sender, EventArgs e)
		{
			if (gridCurIndex < DEFAULT_NUM_ROWS || gridCurIndex >= gridKeys.Rows - 1)
				return;
			if (OnBeforeMoveDownGridRowHandler != null)
				OnBeforeMoveDownGridRowHandler();
			SwapRows(gridCurIndex, gridCurIndex + 1);
			if (MoveDownButtonClicked != null)
				MoveDownButtonClicked(this, gridKeys);
		}

		/// <summary>
		/// Swaps the values and the user data of two rows; the cursor follows the first one.
		/// </summary>
		private void SwapRows(int row, int other)
		{
			DataTable table = gridKeys.DataSource;
			movingRows = true;
			try
			{
				DataRow first = table.Rows[row - DEFAULT_NUM_ROWS];
				DataRow second = table.Rows[other - DEFAULT_NUM_ROWS];
				object[] values = first.ItemArray;
				first.ItemArray = second.ItemArray;
				second.ItemArray = values;
				object data = gridKeys.UserData(row);
				gridKeys.UserData(row, gridKeys.UserData(other));
				gridKeys.UserData(other, data);
				gridKeys.Row = other;
				SetCurrent(other);
			}
			finally
			{
				movingRows = false;
			}
		}
		#endregion

		#region Grid and property grid
		/// <summary>
		/// A row added to the table shown becomes the current one.
		/// </summary>
		private void RowsTable_RowChanged(object sender, DataRowChangeEventArgs e)
		{
			if (e.Action != DataRowAction.Add || movingRows)
				return;
			int row = rowsTable.Rows.IndexOf(e.Row) + DEFAULT_NUM_ROWS;
			if (row >= DEFAULT_NUM_ROWS && row < gridKeys.Rows && gridKeys.Row != row)
				gridKeys.Row = row;
		}

		private void RowsTable_TableCleared(object sender, DataTableClearEventArgs e)
		{
			cursorRow = -1;
			gridCurIndex = gridPrevIndex = DEFAULT_NUM_ROWS;
		}

		private void GridKeys_EnterCell(object sender, EventArgs e)
		{
			int row = gridKeys.Row;
			if (movingRows || row == cursorRow || row < DEFAULT_NUM_ROWS)
				return;
			gridPrevIndex = cursorRow < DEFAULT_NUM_ROWS ? row : gridCurIndex;
			gridCurIndex = row;
			cursorRow = row;
			RaiseUpdateProperty();
		}

		private void GridKeys_ValidateEdit(object sender, ValidateEditEventArgs e)
		{
			if (movingRows || e.Row < DEFAULT_NUM_ROWS)
				return;
			gridPrevIndex = gridCurIndex = e.Row;
			RaiseUpdateProperty();
		}

		private void GridKeys_ComboClose(object sender, EventArgs e)
		{
			if (OnGridComboClose != null)
				OnGridComboClose();
		}

		private void PropertyKeys_ValueChanged(object sender, EventArgs e)
		{
			if (OnUpdateGridHandler != null)
				OnUpdateGridHandler(this, e);
		}

		private void SetCurrent(int row)
		{
			gridPrevIndex = row;
			gridCurIndex = row;
			cursorRow = gridKeys.Row;
		}

		private void RaiseUpdateProperty()
		{
			if (OnUpdatePropertyHandler != null)
				OnUpdatePropertyHandler(this, EventArgs.Empty);
		}
		#endregion
	}
}
