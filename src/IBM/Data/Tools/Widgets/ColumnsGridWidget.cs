using System;
using System.Collections;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

using C1.Win.C1FlexGrid;
using IBM.Data.Tools.DataType.Common;
using IBM.Data.Tools.db2vcmui.nongui;
using IBM.Data.Tools.GUI.Designers;
using IBM.Data.Tools.IBMObjects;
using IBM.Data.Tools.Property;
using IBM.Data.Tools.Utilities.Common;

namespace IBM.Data.Tools.Widgets
{
	/// <summary>
	/// The columns of a table in a grid (gridColumns): whether the column is one of the primary
	/// key's, its name, data type, length, scale, whether it takes nulls, its default and its
	/// comment; with Add, Delete, Up, Down and Import buttons. Each grid row keeps the properties
	/// of its column (TableColumnProperties) as its user data; an edit of a cell changes them,
	/// and the column properties widget of the same view (ColProperties) shows those of the
	/// current row, a change there showing in the row. Import raises OnImportHandler: its handler
	/// adds the columns it imports (PopulateTheTableColumnListWithImportedCols). Rows are counted
	/// as the grid counts them: row 0 is the header, the columns are rows 1 to Rows - 1.
	/// </summary>
	public class ColumnsGridWidget : IBMVSWidgetManager
	{
		public delegate void ImportEventHandler(object sender, EventArgs e);
		// A row was removed, or moved up or down (the events of a grid of parameters).
		public delegate void AfterRemoveGridRowEventHandler(object sender, EventArgs e);
		public delegate void AfterMoveUpEventHandler(object sender, EventArgs e);
		public delegate void AfterMoveDownEventHandler(object sender, EventArgs e);
		// The columns a function returns are to be found again (a grid of return columns).
		public delegate void DiscoverReturnedTypesHandler(object sender, EventArgs e);

		/// <summary>
		/// Import was clicked (sender: this widget).
		/// </summary>
		public event ImportEventHandler OnImportHandler;

		#region Fields
		// The columns of the grid's table (the grid's own columns are these plus its record
		// indicator, column 0).
		private const int KeyColumn = 0;
		private const int NameColumn = 1;
		private const int TypeColumn = 2;
		private const int LengthColumn = 3;
		private const int ScaleColumn = 4;
		private const int NullableColumn = 5;
		private const int DefaultColumn = 6;
		private const int CommentColumn = 7;
		// What the key column shows for a column of the primary key.
		private const string PrimaryKeyMarker = "PK";

		/// <summary>
		/// The types whose columns can't be in a primary or unique key (LOBs and XML).
		/// </summary>
		public static ArrayList m_pKeyNotApplicable = new ArrayList(new string[] { "BLOB", "CLOB", "DBCLOB", "XML", "LONG VARCHAR", "LONG VARGRAPHIC" });

		public GridControlWidget gridColumns;
		public Button btnAdd;
		public Button btnRemove;
		public Button btnUp;
		public Button btnDown;
		public Button btnImport;

		/// <summary>
		/// While set, a move of the grid's cursor does not show the current column's properties.
		/// </summary>
		public bool SkipEnterCell_And_AfterRowColChange = false;

		/// <summary>
		/// While set, AddGridRow and moves of the cursor leave the fields as they are
		/// (EnableDisableFields is not called).
		/// </summary>
		public bool skipEnableDisableCall = false;

		/// <summary>
		/// The SQL analyzer handed to the import dialog.
		/// </summary>
		public DB2SQLParserAnalyzer m_db2ParserAnalyzer = null;

		private FlowLayoutPanel buttonPanel;
		private DataTable columnsTable;
		private ColumnPropertiesWidget colProperties = null;
		// While set, the widget writes the cells itself.
		private bool updatingRows = false;
		// Whether the length and scale of the current column can be set.
		private bool lengthEditable = false;
		private bool scaleEditable = false;
		#endregion

		#region Constructor
		public ColumnsGridWidget()
		{
			InitializeComponent();
			DefineGridColumns();
			TitleCaption = CNLS.loadString("TABLE_COLUMNS_VIEW_COLS_SEC");
		}

		private void InitializeComponent()
		{
			gridColumns = new GridControlWidget();
			btnAdd = new Button();
			btnRemove = new Button();
			btnUp = new Button();
			btnDown = new Button();
			btnImport = new Button();
			buttonPanel = new FlowLayoutPanel();
			SuspendLayout();
			gridColumns.Name = "gridColumns";
			gridColumns.Dock = DockStyle.Fill;
			gridColumns.TabIndex = 0;
			gridColumns.AllowSorting = false;
			gridColumns.GridEnterCell += new GridControlWidget.EnterEventHandler(GridColumns_EnterCell);
			gridColumns.GridBeforeEdit += new GridControlWidget.BeforeEditEventHandler(GridColumns_BeforeEdit);
			gridColumns.Grid.ValidateEdit += new ValidateEditEventHandler(GridColumns_ValidateEdit);
			KeysListWidget.SetUpButton(btnAdd, "btnAdd", "+", 1);
			KeysListWidget.SetUpButton(btnRemove, "btnRemove", "-", 2);
			KeysListWidget.SetUpButton(btnUp, "btnUp", "\u25B2", 3);
			KeysListWidget.SetUpButton(btnDown, "btnDown", "\u25BC", 4);
			KeysListWidget.SetUpButton(btnImport, "btnImport", "...", 5);
			btnAdd.Click += new EventHandler(btnAdd_Click);
			btnRemove.Click += new EventHandler(btnRemove_Click);
			btnUp.Click += new EventHandler(btnUp_Click);
			btnDown.Click += new EventHandler(btnDown_Click);
			btnImport.Click += new EventHandler(btnImport_Click);
			buttonPanel.Name = "buttonPanel";
			buttonPanel.Dock = DockStyle.Right;
			buttonPanel.Width = 34;
			buttonPanel.FlowDirection = FlowDirection.TopDown;
			buttonPanel.WrapContents = false;
			buttonPanel.Controls.AddRange(new Control[] { btnAdd, btnRemove, btnUp, btnDown, btnImport });
			Controls.Add(gridColumns);
			Controls.Add(buttonPanel);
			Name = "ColumnsGridWidget";
			Size = new Size(407, 170);
			ResumeLayout(false);
		}

		/// <summary>
		/// The grid's columns; their names are their captions (the views find them by these).
		/// </summary>
		private void DefineGridColumns()
		{
			columnsTable = new DataTable("TableColumns");
			columnsTable.Columns.Add(CNLS.loadString("TABCOLS_WGT_KEY"), typeof(string));
			columnsTable.Columns.Add(CNLS.loadString("TABCOLS_WGT_NAME"), typeof(string));
			DataColumn type = columnsTable.Columns.Add(CNLS.loadString("TABCOLS_WGT_DATATYPE"), typeof(string));
			type.ExtendedProperties["ComboEdit"] = VSColumnTypes.TableColumnTypes;
			columnsTable.Columns.Add(CNLS.loadString("TABCOLS_WGT_SIZE"), typeof(int));
			columnsTable.Columns.Add(CNLS.loadString("TABCOLS_WGT_SCALE"), typeof(int));
			columnsTable.Columns.Add(CNLS.loadString("TABCOLS_WGT_NULLABLE"), typeof(bool));
			columnsTable.Columns.Add(CNLS.loadString("TABCOLS_WGT_DEFAULT"), typeof(string));
			columnsTable.Columns.Add(CNLS.loadString("TABCOLS_WGT_COMMENT"), typeof(string));
			gridColumns.DataSource = columnsTable;
			gridColumns.Grid.Cols[KeyColumn + gridColumns.Grid.Cols.Fixed].AllowEditing = false;
		}
		#endregion

		#region Properties
		/// <summary>
		/// The column properties widget of the same view (one of the widget's own, not shown,
		/// when the view has none).
		/// </summary>
		public ColumnPropertiesWidget ColProperties
		{
			get
			{
				if (colProperties == null)
					FindColumnProperties();
				if (colProperties == null)
					LinkColumnProperties(new ColumnPropertiesWidget());
				return colProperties;
			}
		}

		/// <summary>
		/// The grid's menu too.
		/// </summary>
		public override ContextMenu ContextMenu
		{
			get { return base.ContextMenu; }
			set
			{
				base.ContextMenu = value;
				gridColumns.GridContextMenu = value;
			}
		}
		#endregion

		#region Rows
		/// <summary>
		/// Adds a row for a column at the end of the grid.
		/// </summary>
		public void AddGridRow(TableColumnProperties properties)
		{
			if (properties == null)
				return;
			VSTrace.EnterIf(VSTrace.GetTraceSwitch(VSComponent.WIDGET).TraceInfo);
			gridColumns.UserData(gridColumns.Rows, properties);
			updatingRows = true;
			try
			{
				columnsTable.Rows.Add(RowValues(properties));
			}
			finally
			{
				updatingRows = false;
			}
			if (!skipEnableDisableCall)
				EnableDisableFields(properties.DataType);
			VSTrace.ExitIf(VSTrace.GetTraceSwitch(VSComponent.WIDGET).TraceInfo);
		}

		/// <summary>
		/// Shows in the key column of a row whether its column is one of the primary key's.
		/// </summary>
		public void setPKIcon(int row)
		{
			TableColumnProperties properties = gridColumns.UserData(row) as TableColumnProperties;
			int index = row - gridColumns.Grid.Rows.Fixed;
			if (properties == null || index < 0 || index >= columnsTable.Rows.Count)
				return;
			updatingRows = true;
			try
			{
				columnsTable.Rows[index][KeyColumn] = properties.PrimaryKey ? PrimaryKeyMarker : "";
			}
			finally
			{
				updatingRows = false;
			}
		}

		/// <summary>
		/// Lets the length and scale of the current column be set as its type has them, in the
		/// grid and in the column's properties.
		/// </summary>
		public void EnableDisableFields(string dataType)
		{
			lengthEditable = VSColumnTypes.HasLength(dataType);
			scaleEditable = VSColumnTypes.HasScale(dataType);
			ColProperties.ColumnProperty.RefreshProperty();
		}

		/// <summary>
		/// Adds a row for each imported column (ColumnObject, as the import dialog gives them),
		/// a new column to be added to the table.
		/// </summary>
		public void PopulateTheTableColumnListWithImportedCols(ArrayList importedColumns)
		{
			if (importedColumns == null)
				return;
			foreach (object item in importedColumns)
			{
				ColumnObject imported = item as ColumnObject;
				if (imported == null)
					continue;
				TableColumnProperties properties = new TableColumnProperties();
				properties.ContainedObject = imported;
				ColumnObject column = (ColumnObject)properties.ContainedObject;
				column.ServerName = "";
				column.SetKeySelected(false);
				column.ActionFlagName(SchemaObject2.ACTION_FLAG.ACTION_ADD.ToString());
				AddGridRow(properties);
			}
			if (gridColumns.Rows > gridColumns.Grid.Rows.Fixed)
				gridColumns.Row = gridColumns.Rows - 1;
		}

		/// <summary>
		/// The script that made or altered the table ran: the columns of the grid are now those
		/// of the table on the server (under the names they have now). DB2 alters an existing
		/// column's name, type, nullability, default and comment in place, so their cells stay
		/// open; a change of the order of the columns, which DB2 can't alter, is refused when the
		/// ALTER TABLE statements are made.
		/// </summary>
		public void disableGridCellsForAlter()
		{
			for (int row = gridColumns.Grid.Rows.Fixed; row < gridColumns.Rows; row++)
			{
				TableColumnProperties properties = gridColumns.UserData(row) as TableColumnProperties;
				if (properties == null)
					continue;
				ColumnObject column = (ColumnObject)properties.ContainedObject;
				column.ServerName = column.Name;
				column.ActionFlagName(SchemaObject2.ACTION_FLAG.ACTION_NONE.ToString());
			}
		}

		private object[] RowValues(TableColumnProperties properties)
		{
			return new object[] { properties.PrimaryKey ? PrimaryKeyMarker : "", properties.Name, properties.DataType,
				properties.Length, properties.Scale, properties.Nullable, properties.DefaultValue, properties.Comment };
		}

		/// <summary>
		/// Shows the values of a row's column again.
		/// </summary>
		private void RefreshRow(int row)
		{
			TableColumnProperties properties = gridColumns.UserData(row) as TableColumnProperties;
			int index = row - gridColumns.Grid.Rows.Fixed;
			if (properties == null || index < 0 || index >= columnsTable.Rows.Count)
				return;
			updatingRows = true;
			try
			{
				columnsTable.Rows[index].ItemArray = RowValues(properties);
			}
			finally
			{
				updatingRows = false;
			}
		}

		/// <summary>
		/// The grid row of a column's properties, or -1.
		/// </summary>
		private int RowOf(object properties)
		{
			for (int row = gridColumns.Grid.Rows.Fixed; row < gridColumns.Rows; row++)
			{
				if (gridColumns.UserData(row) == properties)
					return row;
			}
			return -1;
		}

		/// <summary>
		/// COLUMNn, the first n from 1 on that no column of the grid is named so.
		/// </summary>
		private string NewColumnName()
		{
			Hashtable names = new Hashtable();
			for (int row = gridColumns.Grid.Rows.Fixed; row < gridColumns.Rows; row++)
			{
				TableColumnProperties properties = gridColumns.UserData(row) as TableColumnProperties;
				if (properties != null)
					names[properties.Name] = true;
			}
			int n = 1;
			while (names.ContainsKey("COLUMN" + n))
				n++;
			return "COLUMN" + n;
		}

		/// <summary>
		/// Swaps the values and the user data of two rows; the cursor follows the first one.
		/// </summary>
		private void SwapRows(int row, int other)
		{
			int fixedRows = gridColumns.Grid.Rows.Fixed;
			updatingRows = true;
			try
			{
				DataRow first = columnsTable.Rows[row - fixedRows];
				DataRow second = columnsTable.Rows[other - fixedRows];
				object[] values = first.ItemArray;
				first.ItemArray = second.ItemArray;
				second.ItemArray = values;
				object data = gridColumns.UserData(row);
				gridColumns.UserData(row, gridColumns.UserData(other));
				gridColumns.UserData(other, data);
			}
			finally
			{
				updatingRows = false;
			}
			gridColumns.Row = other;
		}
		#endregion

		#region Buttons
		/// <summary>
		/// Adds a new nullable INTEGER column, COLUMNn, and makes it the current one.
		/// </summary>
		public void btnAdd_Click(object sender, EventArgs e)
		{
			VSTrace.EnterIf(VSTrace.GetTraceSwitch(VSComponent.WIDGET).TraceInfo);
			TableColumnProperties properties = new TableColumnProperties();
			properties.Name = NewColumnName();
			AddGridRow(properties);
			gridColumns.Row = gridColumns.Rows - 1;
			gridColumns.Col = NameColumn + gridColumns.Grid.Cols.Fixed;
			ShowProperties(gridColumns.Rows - 1);
			gridColumns.SetFocus();
			VSTrace.ExitIf(VSTrace.GetTraceSwitch(VSComponent.WIDGET).TraceInfo);
		}

		/// <summary>
		/// Takes the current column out of the grid (out of the table).
		/// </summary>
		public void btnRemove_Click(object sender, EventArgs e)
		{
			int row = gridColumns.Row;
			if (row < gridColumns.Grid.Rows.Fixed || row >= gridColumns.Rows)
				return;
			RemoveGridRow(row);
			int current = Math.Min(row, gridColumns.Rows - 1);
			if (current >= gridColumns.Grid.Rows.Fixed)
				gridColumns.Row = current;
			ShowProperties(current);
			gridColumns.SetFocus();
		}

		/// <summary>
		/// Removes a row (counted as the grid counts them: the first is 1).
		/// </summary>
		public void RemoveGridRow(int row)
		{
			SkipEnterCell_And_AfterRowColChange = true;
			try
			{
				gridColumns.RemoveRow(row);
			}
			finally
			{
				SkipEnterCell_And_AfterRowColChange = false;
			}
		}

		public void btnUp_Click(object sender, EventArgs e)
		{
			int row = gridColumns.Row;
			if (row <= gridColumns.Grid.Rows.Fixed || row >= gridColumns.Rows)
				return;
			SwapRows(row, row - 1);
			gridColumns.SetFocus();
		}

		public void btnDown_Click(object sender, EventArgs e)
		{
			int row = gridColumns.Row;
			if (row < gridColumns.Grid.Rows.Fixed || row >= gridColumns.Rows - 1)
				return;
			SwapRows(row, row + 1);
			gridColumns.SetFocus();
		}

		/// <summary>
		/// Asks the handler of OnImportHandler to import columns.
		/// </summary>
		public void btnImport_Click(object sender, EventArgs e)
		{
			if (OnImportHandler != null)
				OnImportHandler(this, e);
		}
		#endregion

		#region Grid and properties
		/// <summary>
		/// Shows the properties of a row's column in the column properties widget.
		/// </summary>
		private void ShowProperties(int row)
		{
			TableColumnProperties properties = gridColumns.UserData(row) as TableColumnProperties;
			ColProperties.PropertyClass = properties;
			if (properties != null && !skipEnableDisableCall)
				EnableDisableFields(properties.DataType);
		}

		private void GridColumns_EnterCell(object sender, EventArgs e)
		{
			if (SkipEnterCell_And_AfterRowColChange || updatingRows)
				return;
			int row = gridColumns.Row;
			if (row < gridColumns.Grid.Rows.Fixed)
				return;
			if (ColProperties.PropertyClass != gridColumns.UserData(row))
				ShowProperties(row);
		}

		/// <summary>
		/// The length of a column whose type has none, and the scale of one whose type has
		/// none, can't be edited; the key column is the keys view's.
		/// </summary>
		private void GridColumns_BeforeEdit(object sender, RowColEventArgs e)
		{
			int column = e.Col - gridColumns.Grid.Cols.Fixed;
			TableColumnProperties properties = gridColumns.UserData(e.Row) as TableColumnProperties;
			if (properties == null)
			{
				e.Cancel = true;
				return;
			}
			if ((column == LengthColumn && !VSColumnTypes.HasLength(properties.DataType))
				|| (column == ScaleColumn && !VSColumnTypes.HasScale(properties.DataType)) || column == KeyColumn)
				e.Cancel = true;
		}

		/// <summary>
		/// An edited cell changes the column; the row then shows the column as it is (a name in
		/// upper case, the default length of a new type).
		/// </summary>
		private void GridColumns_ValidateEdit(object sender, ValidateEditEventArgs e)
		{
			if (updatingRows)
				return;
			TableColumnProperties properties = gridColumns.UserData(e.Row) as TableColumnProperties;
			int index = e.Row - gridColumns.Grid.Rows.Fixed;
			if (properties == null || index < 0 || index >= columnsTable.Rows.Count)
				return;
			object value = columnsTable.Rows[index][e.Col - gridColumns.Grid.Cols.Fixed];
			string text = value == null || value is DBNull ? "" : Convert.ToString(value);
			switch (e.Col - gridColumns.Grid.Cols.Fixed)
			{
				case NameColumn:
					properties.Name = text;
					break;
				case TypeColumn:
					properties.DataType = text;
					break;
				case LengthColumn:
					properties.Length = value is int ? (int)value : 0;
					break;
				case ScaleColumn:
					properties.Scale = value is int ? (int)value : 0;
					break;
				case NullableColumn:
					properties.Nullable = value is bool && (bool)value;
					break;
				case DefaultColumn:
					properties.DefaultValue = text;
					break;
				case CommentColumn:
					properties.Comment = text;
					break;
			}
			RefreshRow(e.Row);
			if (ColProperties.PropertyClass == properties)
				EnableDisableFields(properties.DataType);
		}

		private void ColumnProperty_ValueChanged(object sender, EventArgs e)
		{
			TableColumnProperties properties = ColProperties.PropertyClass as TableColumnProperties;
			int row = RowOf(properties);
			if (row < 0 || properties == null)
				return;
			RefreshRow(row);
			EnableDisableFields(properties.DataType);
		}

		/// <summary>
		/// Finds the column properties widget among the widgets of the view.
		/// </summary>
		private void FindColumnProperties()
		{
			if (Parent == null)
				return;
			foreach (Control control in Parent.Controls)
			{
				ColumnPropertiesWidget found = control as ColumnPropertiesWidget;
				if (found != null)
				{
					LinkColumnProperties(found);
					return;
				}
			}
		}

		private void LinkColumnProperties(ColumnPropertiesWidget widget)
		{
			colProperties = widget;
			colProperties.ColumnProperty.SelectedItemValueChanged += new PropertyControlWidget.SelectValueEventHandler(ColumnProperty_ValueChanged);
		}

		protected override void OnParentChanged(EventArgs e)
		{
			base.OnParentChanged(e);
			if (colProperties == null)
				FindColumnProperties();
		}

		public override void Accesselize()
		{
			base.Accesselize();
			gridColumns.Accesselize();
		}
		#endregion
	}
}
