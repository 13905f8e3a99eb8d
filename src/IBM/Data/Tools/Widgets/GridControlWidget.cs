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
		#endregion

		#region Constructor
		public GridControlWidget()
		{
			InitializeComponent();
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

		private void Selector_SelectedIndexChanged(object sender, EventArgs e)
		{
			int index = selector.SelectedIndex;
			if (index >= 0 && index < resultTables.Count)
				Bind((DataTable)resultTables[index]);
		}
		#endregion
	}
}
