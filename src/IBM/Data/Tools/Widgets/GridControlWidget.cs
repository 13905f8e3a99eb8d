using System;
using System.Collections;
using System.Data;
using System.Globalization;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using IBM.Data.Tools.GUI.Designers;
using IBM.Data.Tools.Utilities.Common;

namespace IBM.Data.Tools.Widgets
{
	/// <summary>
	/// A widget that shows result tables in one grid. When it is given several result tables (the
	/// result sets of a script) a selector above the grid lists them and the grid shows the one
	/// picked, the last one at first.
	/// </summary>
	public class GridControlWidget : IBMVSWidgetManager
	{
		public delegate void EnterEventHandler(object sender, EventArgs e);
		public delegate void BeforeEditEventHandler(object sender, RowColEventArgs e);
		public delegate void ComboDropDownEventHandler(object sender, EventArgs e);
		public delegate void ComboCloseEventHandler(object sender, EventArgs e);
		public delegate void GridAfterEditEventHandler(object sender, EventArgs e);

		/// <summary>
		/// The cursor moved to another cell.
		/// </summary>
		public event EnterEventHandler GridEnterCell;

		/// <summary>
		/// A cell is about to be edited; Cancel keeps it as it is.
		/// </summary>
		public event BeforeEditEventHandler GridBeforeEdit;

		/// <summary>
		/// The choices of a cell whose column has a "Combo" or "ComboEdit" list drop down.
		/// </summary>
		public event ComboDropDownEventHandler GridComboDropDown;

		/// <summary>
		/// The choices of a combo cell closed; the cell holds the value picked.
		/// </summary>
		public event ComboCloseEventHandler GridComboClose;

		/// <summary>
		/// A cell was edited: it holds the new value.
		/// </summary>
		public event GridAfterEditEventHandler GridAfterEdit;

		/// <summary>
		/// The formats SaveToFile writes: an HTML table, or the table as XML with its schema
		/// (which LoadFromFile reads).
		/// </summary>
		public enum FILE_FORMAT
		{
			HTML, XML_DATA
		}

		/// <summary>
		/// What ClearAll(CLEAR_OPTION) takes away: CLEAR_DATA the rows and the data kept with them
		/// (the columns stay).
		/// </summary>
		public enum CLEAR_OPTION
		{
			CLEAR_DATA,
			// The same for a grid whose columns are fixed: CLEAR and ROWS take away the rows and
			// the data kept with them.
			CLEAR, ROWS,
			// The same for the parameters grid of a routine, and for a grid bound to a table.
			DataOnly, CLEAR_DATASOURCE,
			// The same for the OLE DB table function designer's grids.
			ROWS_ONLY
		}

		#region Fields
		private C1FlexGrid grid;
		private Panel selectorPanel;
		private Label selectorLabel;
		private ComboBox selector;
		private Label captionLabel;
		// The result tables listed in the selector, in its order.
		private ArrayList resultTables = new ArrayList();
		private DataTable dataSource = null;
		private bool allowColAutoSize = true;
		private string gridCaption = null;
		// Data the owner keeps with each grid row (by grid row index).
		private Hashtable rowData = new Hashtable();
		private bool disableValidation = false;
		#endregion

		#region Constructor
		public GridControlWidget()
		{
			InitializeComponent();
			grid.EnterCell += new EventHandler(Grid_EnterCell);
			grid.BeforeEdit += new RowColEventHandler(Grid_BeforeEdit);
			grid.ComboDropDown += new RowColEventHandler(Grid_ComboDropDown);
			grid.ComboCloseUp += new RowColEventHandler(Grid_ComboCloseUp);
			grid.ValidateEdit += new ValidateEditEventHandler(Grid_ValidateEdit);
		}

		private void InitializeComponent()
		{
			grid = new C1FlexGrid();
			selectorPanel = new Panel();
			selectorLabel = new Label();
			selector = new ComboBox();
			captionLabel = new Label();
			SuspendLayout();
			selectorPanel.SuspendLayout();
			//
			// grid
			//
			grid.Name = "grid";
			grid.Dock = DockStyle.Fill;
			grid.TabIndex = 2;
			//
			// captionLabel
			//
			captionLabel.Name = "captionLabel";
			captionLabel.Dock = DockStyle.Top;
			captionLabel.AutoSize = false;
			captionLabel.Height = 18;
			captionLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			captionLabel.Visible = false;
			//
			// selectorLabel
			//
			selectorLabel.Name = "selectorLabel";
			selectorLabel.Dock = DockStyle.Left;
			selectorLabel.AutoSize = true;
			selectorLabel.Padding = new Padding(0, 4, 4, 0);
			selectorLabel.Text = CNLS.loadString("RESULT_DEFS");
			//
			// selector
			//
			selector.Name = "selector";
			selector.Dock = DockStyle.Fill;
			selector.DropDownStyle = ComboBoxStyle.DropDownList;
			selector.TabIndex = 1;
			selector.SelectedIndexChanged += new EventHandler(Selector_SelectedIndexChanged);
			//
			// selectorPanel
			//
			selectorPanel.Name = "selectorPanel";
			selectorPanel.Dock = DockStyle.Top;
			selectorPanel.Height = selector.PreferredHeight + 4;
			selectorPanel.Padding = new Padding(0, 2, 0, 2);
			selectorPanel.TabIndex = 0;
			selectorPanel.Visible = false;
			selectorPanel.Controls.Add(selector);
			selectorPanel.Controls.Add(selectorLabel);
			//
			// GridControlWidget
			//
			// Docked controls added later lie further out: the selector on top, then the caption.
			Controls.Add(grid);
			Controls.Add(captionLabel);
			Controls.Add(selectorPanel);
			Name = "GridControlWidget";
			selectorPanel.ResumeLayout(false);
			selectorPanel.PerformLayout();
			ResumeLayout(false);
		}
		#endregion

		#region Properties
		/// <summary>
		/// The grid that shows the table.
		/// </summary>
		public C1FlexGrid Grid
		{
			get { return grid; }
		}

		/// <summary>
		/// The table the grid shows, or null. Setting it shows that table alone.
		/// </summary>
		public DataTable DataSource
		{
			get { return dataSource; }
			set
			{
				if (value != dataSource)
					rowData.Clear();
				ClearSelector();
				Bind(value);
			}
		}

		/// <summary>
		/// Whether the cells can't be edited.
		/// </summary>
		public bool ReadOnly
		{
			get { return !grid.AllowEditing; }
			set { grid.AllowEditing = !value; }
		}

		/// <summary>
		/// Whether column 0 is shown as a record indicator; data columns start at 1 when it is.
		/// </summary>
		public bool RecordIndicator
		{
			get { return grid.Cols.Fixed == 1; }
			set { grid.Cols.Fixed = value ? 1 : 0; }
		}

		/// <summary>
		/// Whether row 0 shows the column headers; data rows start at 1 when it does.
		/// </summary>
		public bool ColumnHeader
		{
			get { return grid.Rows.Fixed == 1; }
			set { grid.Rows.Fixed = value ? 1 : 0; }
		}

		/// <summary>
		/// Whether the columns are sized to their contents when a table is shown.
		/// </summary>
		public bool AllowColAutoSize
		{
			get { return allowColAutoSize; }
			set
			{
				allowColAutoSize = value;
				if (value && dataSource != null)
					grid.AutoSizeCols();
			}
		}

		public bool AllowAddNew
		{
			get { return grid.AllowAddNew; }
			set { grid.AllowAddNew = value; }
		}

		/// <summary>
		/// Whether a click on a column header sorts by that column.
		/// </summary>
		public bool AllowSorting
		{
			get { return grid.AllowSorting != AllowSortingEnum.None; }
			set { grid.AllowSorting = value ? AllowSortingEnum.SingleColumn : AllowSortingEnum.None; }
		}

		/// <summary>
		/// The grid's current column, or -1.
		/// </summary>
		public int Col
		{
			get { return grid.Col; }
			set { grid.Col = value; }
		}

		/// <summary>
		/// The grid's current row, or -1.
		/// </summary>
		public int Row
		{
			get { return grid.Row; }
			set { grid.Row = value; }
		}

		/// <summary>
		/// The number of grid rows, the header row included; it can be set only while no table is shown.
		/// </summary>
		public int Rows
		{
			get { return grid.Rows.Count; }
			set { grid.Rows.Count = value; }
		}

		/// <summary>
		/// The text of the current cell, "" when there is none. Setting it writes the current cell.
		/// </summary>
		public string CurrentValue
		{
			get
			{
				if (grid.Row == -1 || grid.Col == -1)
					return "";
				return Convert.ToString(grid[grid.Row, grid.Col], CultureInfo.CurrentCulture);
			}
			set
			{
				if (grid.Row != -1 && grid.Col != -1)
					grid[grid.Row, grid.Col] = value;
			}
		}

		/// <summary>
		/// The menu shown on a right click in the grid.
		/// </summary>
		public ContextMenu GridContextMenu
		{
			get { return grid.ContextMenu; }
			set { grid.ContextMenu = value; }
		}

		/// <summary>
		/// Whether lines are drawn between the cells.
		/// </summary>
		public bool GridLine
		{
			get { return grid.ShowGridLines; }
			set { grid.ShowGridLines = value; }
		}

		/// <summary>
		/// Whether the owner checks the values typed itself (the grid then leaves them to it).
		/// </summary>
		public bool DisableValidation
		{
			get { return disableValidation; }
			set { disableValidation = value; }
		}

		/// <summary>
		/// A caption shown above the grid; none when null or empty.
		/// </summary>
		public string GridCaption
		{
			get { return gridCaption; }
			set
			{
				gridCaption = value;
				captionLabel.Text = value == null ? "" : value;
				captionLabel.Visible = captionLabel.Text.Length > 0;
			}
		}
		#endregion

		#region Methods
		/// <summary>
		/// Shows the tables of a data set; see SetDataBinding(DataSet[]).
		/// </summary>
		public void SetDataBinding(DataSet dataSet)
		{
			SetDataBinding(new DataSet[] { dataSet });
		}

		/// <summary>
		/// Shows the result tables of several data sets (null entries are skipped): the last table
		/// at first, the others through the selector above the grid when there is more than one.
		/// </summary>
		public void SetDataBinding(DataSet[] dataSets)
		{
			VSTrace.EnterIf(VSTrace.GetTraceSwitch(VSComponent.WIDGET).TraceInfo);
			ClearSelector();
			if (dataSets != null)
			{
				foreach (DataSet dataSet in dataSets)
				{
					if (dataSet == null)
						continue;
					foreach (DataTable table in dataSet.Tables)
						resultTables.Add(table);
				}
			}
			if (resultTables.Count == 0)
			{
				Bind(null);
			}
			else
			{
				for (int i = 0; i < resultTables.Count; i++)
				{
					DataTable table = (DataTable)resultTables[i];
					// For example "2. Table1: 5 record(s) selected."
					string rows = CNLS.loadString("MSG_COMMAND_SELECT",
						new string[] { table.Rows.Count.ToString(CultureInfo.CurrentCulture) });
					selector.Items.Add(string.Format(CultureInfo.CurrentCulture, "{0}. {1}: {2}", i + 1, table.TableName, rows));
				}
				selectorPanel.Visible = resultTables.Count > 1;
				// Selecting binds the table.
				selector.SelectedIndex = resultTables.Count - 1;
			}
			VSTrace.ExitIf(VSTrace.GetTraceSwitch(VSComponent.WIDGET).TraceInfo);
		}

		/// <summary>
		/// Makes ready to show several result tables, one a section (see AddResultSection).
		/// </summary>
		public void SetupGridForMultipleResult(int rows)
		{
			ClearAll();
		}

		/// <summary>
		/// Adds a result table as a section under its caption: the selector above the grid lists
		/// the sections, and the grid shows the first.
		/// </summary>
		public void AddResultSection(string caption, DataTable table, int row)
		{
			resultTables.Add(table);
			selector.Items.Add(caption);
			selectorPanel.Visible = resultTables.Count > 1;
			if (resultTables.Count == 1)
				selector.SelectedIndex = 0;
		}

		/// <summary>
		/// Writes the table shown to a file: as an HTML table of its column names and cell texts,
		/// or (XML_DATA) as XML with its schema.
		/// </summary>
		public void SaveToFile(string fileName, FILE_FORMAT format)
		{
			if (format == FILE_FORMAT.XML_DATA)
			{
				dataSource.WriteXml(fileName, XmlWriteMode.WriteSchema);
				return;
			}
			using (System.IO.StreamWriter html = new System.IO.StreamWriter(fileName))
			{
				html.WriteLine("<html><body><table border=\"1\">");
				html.Write("<tr>");
				foreach (DataColumn column in dataSource.Columns)
					html.Write("<th>" + System.Web.HttpUtility.HtmlEncode(column.ColumnName) + "</th>");
				html.WriteLine("</tr>");
				foreach (DataRow row in dataSource.Rows)
				{
					if (row.RowState == DataRowState.Deleted)
						continue;
					html.Write("<tr>");
					foreach (object value in row.ItemArray)
						html.Write("<td>" + System.Web.HttpUtility.HtmlEncode(Convert.ToString(value, CultureInfo.CurrentCulture)) + "</td>");
					html.WriteLine("</tr>");
				}
				html.WriteLine("</table></body></html>");
			}
		}

		/// <summary>
		/// Puts the rows of an XML data file (as SaveToFile writes it) in place of those of the
		/// table shown, each value in the column of its name; an HTML file can't be read back.
		/// </summary>
		public void LoadFromFile(string fileName, FILE_FORMAT format)
		{
			if (format != FILE_FORMAT.XML_DATA)
				throw new NotSupportedException(format.ToString());
			DataSet file = new DataSet();
			file.ReadXml(fileName);
			dataSource.Rows.Clear();
			if (file.Tables.Count == 0)
				return;
			foreach (DataRow fileRow in file.Tables[0].Rows)
			{
				DataRow row = dataSource.NewRow();
				foreach (DataColumn column in file.Tables[0].Columns)
				{
					if (dataSource.Columns.Contains(column.ColumnName))
						row[column.ColumnName] = fileRow[column];
				}
				dataSource.Rows.Add(row);
			}
		}

		/// <summary>
		/// Shows no table any more.
		/// </summary>
		public void ClearAll()
		{
			ClearSelector();
			Bind(null);
		}

		/// <summary>
		/// Puts the focus on the grid.
		/// </summary>
		public void SetFocus()
		{
			grid.Focus();
		}

		/// <summary>
		/// Names the grid and the selector for accessibility tools.
		/// </summary>
		public override void Accesselize()
		{
			base.Accesselize();
			if (grid.AccessibleName == null || grid.AccessibleName.Length == 0)
				grid.AccessibleName = AccessibleName != null && AccessibleName.Length > 0 ? AccessibleName : TitleCaption;
			selector.AccessibleName = selectorLabel.Text;
		}
		#endregion

		#region Rows
		/// <summary>
		/// The text of a cell (grid numbering: the header row and the record indicator count),
		/// or null when it holds nothing.
		/// </summary>
		public string GetValue(int col, int row)
		{
			object value = grid[row, col];
			return value == null || value is DBNull ? null : Convert.ToString(value, CultureInfo.CurrentCulture);
		}

		/// <summary>
		/// Writes a cell (grid numbering, as GetValue).
		/// </summary>
		public void SetValue(int col, int row, object value)
		{
			grid[row, col] = value;
		}

		/// <summary>
		/// The data kept with a grid row, or null.
		/// </summary>
		public object UserData(int row)
		{
			return rowData[row];
		}

		/// <summary>
		/// Keeps data with a grid row (also one that is about to be added).
		/// </summary>
		public void UserData(int row, object data)
		{
			rowData[row] = data;
		}

		/// <summary>
		/// Adds a row of values (one a column of the table shown) at the end.
		/// </summary>
		public void AddRow(object[] values)
		{
			if (dataSource == null)
				return;
			dataSource.Rows.Add(values);
		}

		/// <summary>
		/// Removes a grid row; the data kept with the rows below it moves up with them.
		/// </summary>
		public void RemoveRow(int row)
		{
			int index = row - grid.Rows.Fixed;
			if (dataSource == null || index < 0 || index >= dataSource.Rows.Count)
				return;
			dataSource.Rows.RemoveAt(index);
			Hashtable moved = new Hashtable();
			foreach (DictionaryEntry entry in rowData)
			{
				int at = (int)entry.Key;
				if (at != row)
					moved[at > row ? at - 1 : at] = entry.Value;
			}
			rowData = moved;
		}

		/// <summary>
		/// The values of the current row, or null when no data row is current.
		/// </summary>
		public object[] SelectedRow
		{
			get
			{
				int index = grid.Row - grid.Rows.Fixed;
				if (dataSource == null || grid.Row == -1 || index < 0 || index >= dataSource.Rows.Count)
					return null;
				return dataSource.Rows[index].ItemArray;
			}
		}

		/// <summary>
		/// Clears the grid as the option says; see CLEAR_OPTION.
		/// </summary>
		public void ClearAll(CLEAR_OPTION option)
		{
			if (dataSource != null)
				dataSource.Rows.Clear();
			rowData.Clear();
		}
		#endregion

		#region Private methods
		private void Bind(DataTable table)
		{
			dataSource = table;
			grid.DataSource = table;
			if (allowColAutoSize && table != null)
				grid.AutoSizeCols();
		}

		private void ClearSelector()
		{
			resultTables.Clear();
			selector.Items.Clear();
			selectorPanel.Visible = false;
		}

		private void Grid_EnterCell(object sender, EventArgs e)
		{
			if (GridEnterCell != null)
				GridEnterCell(this, e);
		}

		/// <summary>
		/// A column of the table with a "Combo" (choices) or "ComboEdit" (choices or any text)
		/// extended property is edited by picking from that list, as it is when the edit starts.
		/// </summary>
		private void Grid_BeforeEdit(object sender, RowColEventArgs e)
		{
			int index = e.Col - grid.Cols.Fixed;
			if (dataSource != null && index >= 0 && index < dataSource.Columns.Count)
			{
				DataColumn column = dataSource.Columns[index];
				object combo = column.ExtendedProperties["Combo"] ?? column.ExtendedProperties["ComboEdit"];
				// A list of choices, or a dictionary whose values they are.
				IList choices = combo is IDictionary ? new ArrayList(((IDictionary)combo).Values) : combo as IList;
				if (choices != null)
				{
					// FlexGrid's ComboList: "a|b" picks one, "|a|b" also takes any text.
					string[] texts = new string[choices.Count];
					for (int i = 0; i < texts.Length; i++)
						texts[i] = Convert.ToString(choices[i], CultureInfo.CurrentCulture);
					string list = String.Join("|", texts);
					if (column.ExtendedProperties["Combo"] == null)
						list = "|" + list;
					else if (texts.Length == 1)
						list += "|";
					grid.Cols[e.Col].ComboList = list;
				}
			}
			if (GridBeforeEdit != null)
				GridBeforeEdit(this, e);
		}

		private void Grid_ValidateEdit(object sender, ValidateEditEventArgs e)
		{
			if (GridAfterEdit != null)
				GridAfterEdit(this, e);
		}

		private void Grid_ComboDropDown(object sender, RowColEventArgs e)
		{
			if (GridComboDropDown != null)
				GridComboDropDown(this, e);
		}

		private void Grid_ComboCloseUp(object sender, RowColEventArgs e)
		{
			if (GridComboClose != null)
				GridComboClose(this, e);
		}

		private void Selector_SelectedIndexChanged(object sender, EventArgs e)
		{
			int index = selector.SelectedIndex;
			if (index >= 0 && index < resultTables.Count)
				Bind((DataTable)resultTables[index]);
		}
		#endregion
	}
}
