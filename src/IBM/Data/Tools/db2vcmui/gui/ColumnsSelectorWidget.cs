using System;
using System.Collections;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

using IBM.Data.Tools.GUI.Designers;
using IBM.Data.Tools.IBMObjects;
using IBM.Data.Tools.Provider.Common;
using IBM.Data.Tools.Utilities.Common;
using IBM.Data.Tools.Widgets;

namespace IBM.Data.Tools.db2vcmui.gui
{
	/// <summary>
	/// Picks columns of a table, in an order: the available columns on the left, the selected
	/// ones on the right; Forward (&gt;) and Back (&lt;) move the current column from one list to
	/// the other, Up and Down move it within the selected ones. The lists are given as sorted
	/// lists of columns (ColumnObject) or column names, and the selection is read back as names
	/// (GetSelectedColumns).
	/// </summary>
	public class ColumnsSelectorWidget : IBMVSWidgetManager
	{
		#region Delegates and events
		public delegate void AddEventHandler(object sender, GridControlWidget GridWidget);
		public delegate void RemoveEventHandler(object sender, GridControlWidget GridWidget);
		public delegate void MoveUpEventHandler(object sender, GridControlWidget GridWidget);
		public delegate void MoveDownEventHandler(object sender, GridControlWidget GridWidget);

		/// <summary>
		/// A column was moved to the selected ones.
		/// </summary>
		public event AddEventHandler ButtonAddClicked;

		/// <summary>
		/// A column was moved back to the available ones.
		/// </summary>
		public event RemoveEventHandler ButtonRemoveClicked;

		public event MoveUpEventHandler MoveUpButtonClicked;
		public event MoveDownEventHandler MoveDownButtonClicked;
		#endregion

		#region Fields
		public Label lblAvailableColumns;
		public Label lblSelectedColumns;
		public GridControlWidget gridAvailableColumns;
		public GridControlWidget gridSelectedColumns;
		public Button btnForward;
		public Button btnBack;
		public Button btnUp;
		public Button btnDown;

		/// <summary>
		/// Whether the selected columns get an order column (ASC, DESC or RANDOM, as the columns
		/// of an index have) when DefineSelectedGridColumns defines them.
		/// </summary>
		public bool showOrderCol = false;

		private TableLayoutPanel layout;
		private FlowLayoutPanel moveButtons;
		private FlowLayoutPanel orderButtons;
		private DataTable availableTable;
		private DataTable selectedTable;
		// The names of the columns of each list, in their order.
		private ArrayList availableNames = new ArrayList();
		private ArrayList selectedNames = new ArrayList();
		// The names of the table's columns in its order, and the data type of each name seen.
		private ArrayList tableNames = new ArrayList();
		private Hashtable dataTypes = new Hashtable();
		#endregion

		#region Constructor
		public ColumnsSelectorWidget()
		{
			InitializeComponent();
		}

		private void InitializeComponent()
		{
			lblAvailableColumns = new Label();
			lblSelectedColumns = new Label();
			gridAvailableColumns = new GridControlWidget();
			gridSelectedColumns = new GridControlWidget();
			btnForward = new Button();
			btnBack = new Button();
			btnUp = new Button();
			btnDown = new Button();
			layout = new TableLayoutPanel();
			moveButtons = new FlowLayoutPanel();
			orderButtons = new FlowLayoutPanel();
			SuspendLayout();
			lblAvailableColumns.Name = "lblAvailableColumns";
			lblSelectedColumns.Name = "lblSelectedColumns";
			foreach (Label label in new Label[] { lblAvailableColumns, lblSelectedColumns })
			{
				label.Dock = DockStyle.Fill;
				label.TextAlign = ContentAlignment.BottomLeft;
			}
			gridAvailableColumns.Name = "gridAvailableColumns";
			gridAvailableColumns.TabIndex = 1;
			gridSelectedColumns.Name = "gridSelectedColumns";
			gridSelectedColumns.TabIndex = 5;
			foreach (GridControlWidget grid in new GridControlWidget[] { gridAvailableColumns, gridSelectedColumns })
			{
				grid.Dock = DockStyle.Fill;
				grid.ReadOnly = true;
				grid.AllowSorting = false;
			}
			SetUpButton(btnForward, "btnForward", ">", 2);
			SetUpButton(btnBack, "btnBack", "<", 3);
			SetUpButton(btnUp, "btnUp", "\u25B2", 6);
			SetUpButton(btnDown, "btnDown", "\u25BC", 7);
			btnForward.Click += new EventHandler(BtnForward_Click);
			btnBack.Click += new EventHandler(BtnBack_Click);
			btnUp.Click += new EventHandler(BtnUp_Click);
			btnDown.Click += new EventHandler(BtnDown_Click);
			foreach (FlowLayoutPanel buttons in new FlowLayoutPanel[] { moveButtons, orderButtons })
			{
				buttons.Dock = DockStyle.Fill;
				buttons.FlowDirection = FlowDirection.TopDown;
				buttons.WrapContents = false;
			}
			moveButtons.Name = "moveButtons";
			moveButtons.Controls.AddRange(new Control[] { btnForward, btnBack });
			orderButtons.Name = "orderButtons";
			orderButtons.Controls.AddRange(new Control[] { btnUp, btnDown });
			layout.Name = "layout";
			layout.Dock = DockStyle.Fill;
			layout.ColumnCount = 4;
			layout.RowCount = 2;
			layout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50));
			layout.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 36));
			layout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50));
			layout.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 36));
			layout.RowStyles.Add(new RowStyle(SizeType.Absolute, 20));
			layout.RowStyles.Add(new RowStyle(SizeType.Percent, 100));
			layout.Controls.Add(lblAvailableColumns, 0, 0);
			layout.Controls.Add(lblSelectedColumns, 2, 0);
			layout.Controls.Add(gridAvailableColumns, 0, 1);
			layout.Controls.Add(moveButtons, 1, 1);
			layout.Controls.Add(gridSelectedColumns, 2, 1);
			layout.Controls.Add(orderButtons, 3, 1);
			Controls.Add(layout);
			Name = "ColumnsSelectorWidget";
			Size = new Size(510, 181);
			availableTable = NewListTable("AvailableColumns");
			selectedTable = NewListTable("SelectedColumns");
			gridAvailableColumns.DataSource = availableTable;
			gridSelectedColumns.DataSource = selectedTable;
			ResumeLayout(false);
		}

		private static void SetUpButton(Button button, string name, string text, int tabIndex)
		{
			button.Name = name;
			button.Text = text;
			button.Size = new Size(28, 24);
			button.TabIndex = tabIndex;
		}

		private static DataTable NewListTable(string name)
		{
			DataTable table = new DataTable(name);
			table.Columns.Add(CNLS.loadString("COL_SEL_WGT_NAME"), typeof(string));
			table.Columns.Add(CNLS.loadString("COL_SEL_WGT_DATATYPE"), typeof(string));
			return table;
		}
		#endregion

		#region Initialization
		/// <summary>
		/// Joins the widget to its manager; the user data is not used by these lists.
		/// </summary>
		public void Initialize(IBMVSWidgetManager parent, object[] userData)
		{
			base.Initialize(parent, (string)null);
			NLSize();
		}

		/// <summary>
		/// The captions of the lists and of their columns.
		/// </summary>
		public void NLSize()
		{
			lblAvailableColumns.Text = CNLS.loadString("COL_SELECTION_AVAIL");
			lblSelectedColumns.Text = CNLS.loadString("COL_SELECTION_SELECTED");
		}

		/// <summary>
		/// Whether DefineSelectedGridColumns gives the selected columns an order column.
		/// </summary>
		public void ShowOrderColumn(bool show)
		{
			showOrderCol = show;
		}

		/// <summary>
		/// Shows a new, empty table of available columns (name and data type).
		/// </summary>
		public void DefineAvailableGridColumns()
		{
			availableTable = NewListTable("AvailableColumns");
			availableNames = new ArrayList();
			gridAvailableColumns.DataSource = availableTable;
		}

		/// <summary>
		/// Shows or hides the Up and Down buttons.
		/// </summary>
		public void ShowUpAndDownButtons(bool show)
		{
			btnUp.Visible = show;
			btnDown.Visible = show;
		}

		public GridControlWidget GridAvailableColumns
		{
			get { return gridAvailableColumns; }
		}

		public GridControlWidget GridSelectedColumns
		{
			get { return gridSelectedColumns; }
		}

		/// <summary>
		/// Shows a new, empty table of selected columns: name and data type (neither edited in
		/// the grid), and with showOrderCol the order of each, ASC unless another is picked.
		/// </summary>
		public void DefineSelectedGridColumns()
		{
			DataTable table = NewListTable("SelectedColumns");
			table.Columns[0].ReadOnly = true;
			table.Columns[1].ReadOnly = true;
			if (showOrderCol)
				table.Columns.Add(CNLS.loadString("COL_SEL_WGT_ORDER"), typeof(string)).DefaultValue = "ASC";
			selectedTable = table;
			selectedNames = new ArrayList();
			gridSelectedColumns.DataSource = table;
			if (showOrderCol)
				gridSelectedColumns.Grid.Cols[3].ComboList = "ASC|DESC|RANDOM";
		}
		#endregion

		#region The lists
		/// <summary>
		/// Lists these columns (ColumnObject or names; none for null) as the available ones.
		/// </summary>
		public void SetAvailableColumns(SortedList columns)
		{
			availableNames = NamesOf(columns);
			ShowList(availableTable, availableNames);
		}

		/// <summary>
		/// Lists these columns (ColumnObject or names; none for null) as the selected ones.
		/// </summary>
		public void SetSelectedColumns(SortedList columns)
		{
			selectedNames = NamesOf(columns);
			ShowList(selectedTable, selectedNames);
		}

		/// <summary>
		/// The names of the selected columns, in their order (keys 0, 1, ...), as the catalog of
		/// the connection holds them.
		/// </summary>
		public SortedList GetSelectedColumns(VSConnection connection)
		{
			SortedList selected = new SortedList();
			foreach (string name in selectedNames)
				selected.Add(selected.Count, name);
			return selected;
		}

		/// <summary>
		/// Brings the lists of a part of the table up to the table's columns: the selected columns
		/// that the table still has, by name and in their order (keys 0, 1, ...), and the
		/// available ones less those selected.
		/// </summary>
		public void UpdateColumnsList(SortedList tableColumns, ref SortedList availableColumns, ref SortedList selectedColumns)
		{
			tableNames = NamesOf(tableColumns);
			SortedList selected = new SortedList();
			foreach (string name in NamesOf(selectedColumns))
			{
				if (tableNames.Contains(name) && !selected.ContainsValue(name))
					selected.Add(selected.Count, name);
			}
			SortedList available = new SortedList();
			if (availableColumns != null)
			{
				foreach (DictionaryEntry entry in availableColumns)
				{
					if (!selected.ContainsValue(NameOf(entry.Value)))
						available.Add(entry.Key, entry.Value);
				}
			}
			selectedColumns = selected;
			availableColumns = available;
		}

		/// <summary>
		/// The names of the columns of a list, in its order, keeping the data type of each
		/// column given.
		/// </summary>
		private ArrayList NamesOf(SortedList columns)
		{
			ArrayList names = new ArrayList();
			if (columns == null)
				return names;
			foreach (object column in columns.Values)
			{
				string name = NameOf(column);
				ColumnObject columnObject = column as ColumnObject;
				if (columnObject != null)
					dataTypes[name] = columnObject.GetDataType();
				names.Add(name);
			}
			return names;
		}

		private static string NameOf(object column)
		{
			Core core = column as Core;
			return core != null ? core.Name : Convert.ToString(column);
		}

		private void ShowList(DataTable table, ArrayList names)
		{
			// A third column (the order of an index's column) keeps its value by name.
			Hashtable kept = new Hashtable();
			if (table.Columns.Count > 2)
			{
				foreach (DataRow row in table.Rows)
				{
					if (row.RowState != DataRowState.Deleted)
						kept[Convert.ToString(row[0])] = row[2];
				}
			}
			table.Rows.Clear();
			foreach (string name in names)
			{
				DataRow row = table.Rows.Add(new object[] { name, dataTypes[name] as string });
				if (kept.ContainsKey(name))
					row[2] = kept[name];
			}
		}

		/// <summary>
		/// Takes as its lists the tables its grids show (the owner may bind tables of its own, as
		/// the index view binds each index's selected columns), with the rows they hold now.
		/// </summary>
		private void ReadBoundLists()
		{
			DataTable available = gridAvailableColumns.Grid.DataSource as DataTable;
			if (available != null)
				availableTable = available;
			DataTable selected = gridSelectedColumns.Grid.DataSource as DataTable;
			if (selected != null)
				selectedTable = selected;
			availableNames = NamesIn(availableTable);
			selectedNames = NamesIn(selectedTable);
		}

		/// <summary>
		/// The names of the rows of a list table (first column), keeping their data types (second).
		/// </summary>
		private ArrayList NamesIn(DataTable table)
		{
			ArrayList names = new ArrayList();
			foreach (DataRow row in table.Rows)
			{
				if (row.RowState == DataRowState.Deleted)
					continue;
				string name = Convert.ToString(row[0]);
				if (table.Columns.Count > 1 && !(row[1] is DBNull))
					dataTypes[name] = Convert.ToString(row[1]);
				names.Add(name);
			}
			return names;
		}

		/// <summary>
		/// The name on the current row of a list, or null.
		/// </summary>
		private static string CurrentName(GridControlWidget grid, ArrayList names)
		{
			int index = grid.Row - grid.Grid.Rows.Fixed;
			if (grid.Row == -1 || index < 0 || index >= names.Count)
				return null;
			return (string)names[index];
		}

		private static void SelectName(GridControlWidget grid, ArrayList names, string name)
		{
			int index = names.IndexOf(name);
			if (index >= 0)
				grid.Row = index + grid.Grid.Rows.Fixed;
		}
		#endregion

		#region Buttons
		private void BtnForward_Click(object sender, EventArgs e)
		{
			ReadBoundLists();
			string name = CurrentName(gridAvailableColumns, availableNames);
			if (name == null)
				return;
			int index = availableNames.IndexOf(name);
			availableNames.Remove(name);
			selectedNames.Add(name);
			ShowList(availableTable, availableNames);
			ShowList(selectedTable, selectedNames);
			if (availableNames.Count > 0)
				SelectName(gridAvailableColumns, availableNames, (string)availableNames[Math.Min(index, availableNames.Count - 1)]);
			SelectName(gridSelectedColumns, selectedNames, name);
			if (ButtonAddClicked != null)
				ButtonAddClicked(this, gridSelectedColumns);
		}

		/// <summary>
		/// Moves the current selected column back among the available ones, at its place in the
		/// table.
		/// </summary>
		private void BtnBack_Click(object sender, EventArgs e)
		{
			ReadBoundLists();
			string name = CurrentName(gridSelectedColumns, selectedNames);
			if (name == null)
				return;
			int index = selectedNames.IndexOf(name);
			selectedNames.Remove(name);
			int place = availableNames.Count;
			int position = tableNames.IndexOf(name);
			if (position >= 0)
			{
				for (int i = 0; i < availableNames.Count; i++)
				{
					int other = tableNames.IndexOf(availableNames[i]);
					if (other > position)
					{
						place = i;
						break;
					}
				}
			}
			availableNames.Insert(place, name);
			ShowList(availableTable, availableNames);
			ShowList(selectedTable, selectedNames);
			if (selectedNames.Count > 0)
				SelectName(gridSelectedColumns, selectedNames, (string)selectedNames[Math.Min(index, selectedNames.Count - 1)]);
			SelectName(gridAvailableColumns, availableNames, name);
			if (ButtonRemoveClicked != null)
				ButtonRemoveClicked(this, gridSelectedColumns);
		}

		private void BtnUp_Click(object sender, EventArgs e)
		{
			if (MoveSelected(-1) && MoveUpButtonClicked != null)
				MoveUpButtonClicked(this, gridSelectedColumns);
		}

		private void BtnDown_Click(object sender, EventArgs e)
		{
			if (MoveSelected(1) && MoveDownButtonClicked != null)
				MoveDownButtonClicked(this, gridSelectedColumns);
		}

		private bool MoveSelected(int step)
		{
			ReadBoundLists();
			string name = CurrentName(gridSelectedColumns, selectedNames);
			if (name == null)
				return false;
			int index = selectedNames.IndexOf(name);
			if (index + step < 0 || index + step >= selectedNames.Count)
				return false;
			selectedNames.RemoveAt(index);
			selectedNames.Insert(index + step, name);
			ShowList(selectedTable, selectedNames);
			SelectName(gridSelectedColumns, selectedNames, name);
			return true;
		}
		#endregion
	}
}
