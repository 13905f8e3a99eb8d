using System;
using System.Collections;
using System.Data;
using System.Text;
using System.Windows.Forms;

using IBM.Data.Tools.db2vcmui.nongui.utilities;
using IBM.Data.Tools.GUI.Designers;
using IBM.Data.Tools.Utilities.Common;

namespace IBM.Data.Tools.Widgets
{
	/// <summary>
	/// The filter of the data view: a grid of conditions, one row a column of the object's table
	/// (the column, an operator, a value as an SQL expression, AND or OR before the next
	/// condition, a sort order, the XSL transformation of an XML column's cells and the XML
	/// schema its values are validated against), the number of rows shown at most, and the Apply
	/// button, which hands on the filter's query (SQL).
	/// </summary>
	public class DataFilterWidget : IBMVSWidgetManager
	{
		public delegate void ApplyButtonClickedEventHandler(object sender, string filter);

		/// <summary>
		/// Apply was clicked; filter is the query.
		/// </summary>
		public event ApplyButtonClickedEventHandler ApplyButtonClicked;

		/// <summary>
		/// The kind of object whose rows are shown (TABLE, the default, must stay the first).
		/// </summary>
		public enum OBJECT_TYPE
		{
			TABLE, UNDEFINED, VIEW, PROCEDURE, PROCEDURE_RESULT_SET, PROC, FUNCTION
		}

		// The columns of the condition grid, in order (the save reads the XML schema at 6).
		private const int ColumnCol = 0, OperatorCol = 1, ValueCol = 2, ConnectorCol = 3, SortCol = 4, TransformationCol = 5, SchemaCol = 6;

		/// <summary>
		/// The grid of conditions.
		/// </summary>
		public GridControlWidget gridCondition;
		private Panel bottomPanel;
		private Label maxRowsLabel;
		private TextBox maxRowsBox;
		private Button applyButton;
		private DataTable table = null;
		private DataTable filteredTable = null;
		private DataTable xsrs = null;
		private GridControlWidget dataWidget = null;
		private ArrayList columns = null;
		private string objectName = null;
		private string objectSchemaName = null;
		private OBJECT_TYPE objectType = OBJECT_TYPE.TABLE;
		private string statement = "";

		public DataFilterWidget()
		{
			gridCondition = new GridControlWidget();
			bottomPanel = new Panel();
			maxRowsLabel = new Label();
			maxRowsBox = new TextBox();
			applyButton = new Button();
			gridCondition.Name = "gridCondition";
			gridCondition.Dock = DockStyle.Fill;
			gridCondition.AllowAddNew = false;
			gridCondition.AllowSorting = false;
			gridCondition.DataSource = NewConditions();
			gridCondition.Grid.Cols[gridCondition.Grid.Cols.Fixed + ColumnCol].AllowEditing = false;
			maxRowsLabel.Name = "maxRowsLabel";
			maxRowsLabel.Text = CNLS.loadString("DATA_FILTER_MAX_ROWS");
			maxRowsLabel.AutoSize = true;
			maxRowsLabel.Location = new System.Drawing.Point(0, 8);
			maxRowsBox.Name = "maxRowsBox";
			maxRowsBox.Location = new System.Drawing.Point(150, 4);
			maxRowsBox.Width = 70;
			applyButton.Name = "applyButton";
			applyButton.Text = CNLS.loadString("BUTTON_APPLY");
			applyButton.Location = new System.Drawing.Point(230, 3);
			applyButton.Click += new EventHandler(btnApply_Click);
			bottomPanel.Name = "bottomPanel";
			bottomPanel.Dock = DockStyle.Bottom;
			bottomPanel.Height = 30;
			bottomPanel.Controls.Add(maxRowsLabel);
			bottomPanel.Controls.Add(maxRowsBox);
			bottomPanel.Controls.Add(applyButton);
			Controls.Add(gridCondition);
			Controls.Add(bottomPanel);
			Name = "DataFilterWidget";
		}

		private static DataTable NewConditions()
		{
			DataTable conditions = new DataTable("CONDITIONS");
			foreach (string key in new string[] { "DATA_FILTER_COLUMN", "DATA_FILTER_OPERATOR", "DATA_FILTER_VALUE", "DATA_FILTER_CONNECTOR",
				"DATA_FILTER_SORT", "DATA_FILTER_TRANSFORMATION", "DATA_FILTER_XML_SCHEMA" })
				conditions.Columns.Add(CNLS.loadString(key), typeof(string));
			conditions.Columns[OperatorCol].ExtendedProperties["ComboEdit"] = new string[] { "=", "<>", "<", "<=", ">", ">=", "LIKE", "NOT LIKE", "IS NULL", "IS NOT NULL" };
			conditions.Columns[ConnectorCol].ExtendedProperties["Combo"] = new string[] { "AND", "OR" };
			conditions.Columns[SortCol].ExtendedProperties["Combo"] = new string[] { "", "ASC", "DESC" };
			return conditions;
		}

		#region Properties
		/// <summary>
		/// The table whose rows are filtered; a table of other columns gets a condition row for each
		/// of its columns.
		/// </summary>
		public DataTable Table
		{
			get { return table; }
			set
			{
				table = value;
				DataTable conditions = gridCondition.DataSource;
				if (value == null || SameColumns(conditions, value))
					return;
				conditions.Rows.Clear();
				foreach (DataColumn column in value.Columns)
					conditions.Rows.Add(new object[] { column.ColumnName, null, null, "AND" });
				conditions.AcceptChanges();
			}
		}

		private static bool SameColumns(DataTable conditions, DataTable data)
		{
			if (conditions.Rows.Count != data.Columns.Count)
				return false;
			for (int i = 0; i < data.Columns.Count; i++)
			{
				if (!data.Columns[i].ColumnName.Equals(conditions.Rows[i][ColumnCol]))
					return false;
			}
			return true;
		}

		/// <summary>
		/// The grid that shows the filtered rows.
		/// </summary>
		public GridControlWidget DataWidget
		{
			get { return dataWidget; }
			set { dataWidget = value; }
		}

		public GridControlWidget FilterGrid
		{
			get { return gridCondition; }
		}

		public DataTable FilteredTable
		{
			get { return filteredTable; }
			set { filteredTable = value; }
		}

		/// <summary>
		/// The names of the columns shown, or null for all.
		/// </summary>
		public ArrayList Columns
		{
			get { return columns; }
			set { columns = value; }
		}

		public string DataConnectionXml
		{
			get { return DataConnectionXML; }
			set { DataConnectionXML = value; }
		}

		/// <summary>
		/// The XML schemas of the repository that XML values can be validated against.
		/// </summary>
		public DataTable XSRS
		{
			get { return xsrs; }
			set { xsrs = value; }
		}

		/// <summary>
		/// The XSL transformation of each column (Column, Transformation) as the conditions hold
		/// them; setting it writes those of the columns it names into the conditions.
		/// </summary>
		public DataTable Transformations
		{
			get
			{
				DataTable transformations = new DataTable("TRANSFORMATIONS");
				transformations.Columns.Add("Column", typeof(string));
				transformations.Columns.Add("Transformation", typeof(string));
				foreach (DataRow condition in gridCondition.DataSource.Rows)
					transformations.Rows.Add(new object[] { condition[ColumnCol], condition[TransformationCol] });
				return transformations;
			}
			set
			{
				if (value == null)
					return;
				foreach (DataRow transformation in value.Rows)
				{
					foreach (DataRow condition in gridCondition.DataSource.Rows)
					{
						if (condition[ColumnCol].Equals(transformation["Column"]))
							condition[TransformationCol] = transformation["Transformation"];
					}
				}
			}
		}

		/// <summary>
		/// The number of rows shown at most, as typed (-1 for all).
		/// </summary>
		public string MAX_ROWS
		{
			get { return maxRowsBox.Text; }
			set { maxRowsBox.Text = value; }
		}

		public string ObjectName
		{
			get { return objectName; }
			set { objectName = value; }
		}

		public string ObjectSchemaName
		{
			get { return objectSchemaName; }
			set { objectSchemaName = value; }
		}

		public OBJECT_TYPE ObjectType
		{
			get { return objectType; }
			set { objectType = value; }
		}

		/// <summary>
		/// The statement whose rows are shown when they are no table's or view's (the run of a
		/// routine): the query (SQL) then, as it is.
		/// </summary>
		public string Statement
		{
			get { return statement; }
			set { statement = value == null ? "" : value; }
		}

		public Control ApplyButtonControl
		{
			get { return applyButton; }
		}

		public TextBox MaxRowsControl
		{
			get { return maxRowsBox; }
		}

		public Control MaxRowsControlLabel
		{
			get { return maxRowsLabel; }
		}
		#endregion

		#region Query
		/// <summary>
		/// The query of all the object's rows, or "" when no object is named or it is a routine
		/// (its rows are those of a run).
		/// </summary>
		public string getTablSQL()
		{
			if (objectName == null || objectName.Length == 0 || objectType == OBJECT_TYPE.PROC || objectType == OBJECT_TYPE.PROCEDURE
				|| objectType == OBJECT_TYPE.PROCEDURE_RESULT_SET || objectType == OBJECT_TYPE.FUNCTION)
				return "";
			return "SELECT * FROM " + IdentifierFormatter.FormatQualifiedName(objectSchemaName, objectName, null);
		}

		/// <summary>
		/// The query of the rows the conditions select, in the order they ask for. A condition is a
		/// row with an operator: the column, the operator and (but for IS NULL and IS NOT NULL) the
		/// value as written, joined to the next one by its AND or OR.
		/// </summary>
		public string SQL
		{
			get
			{
				StringBuilder where = new StringBuilder();
				StringBuilder order = new StringBuilder();
				string connector = "";
				foreach (DataRow condition in gridCondition.DataSource.Rows)
				{
					string column = IdentifierFormatter.FormatIdentifier(condition[ColumnCol].ToString());
					string op = condition[OperatorCol].ToString().Trim();
					if (op.Length > 0)
					{
						where.Append(connector).Append(column).Append(" ").Append(op);
						if (!op.EndsWith("NULL", StringComparison.OrdinalIgnoreCase))
							where.Append(" ").Append(condition[ValueCol].ToString().Trim());
						connector = " " + (condition[ConnectorCol].ToString() == "OR" ? "OR" : "AND") + " ";
					}
					if (condition[SortCol].ToString().Length > 0)
						order.Append(order.Length == 0 ? " ORDER BY " : ", ").Append(column).Append(" ").Append(condition[SortCol]);
				}
				string sql = getTablSQL();
				if (sql.Length == 0)
					return statement;
				return sql + (where.Length > 0 ? " WHERE " + where : "") + order;
			}
		}

		/// <summary>
		/// The XML schemas a column's values can be validated against (the list's values; "" for
		/// none), offered in the conditions' XML schema column.
		/// </summary>
		public void PopulateValidationList(SortedList validationList)
		{
			string[] choices = new string[validationList.Count];
			validationList.Values.CopyTo(choices, 0);
			gridCondition.DataSource.Columns[SchemaCol].ExtendedProperties["Combo"] = choices;
		}

		/// <summary>
		/// The filter can't be used (several result sets are shown).
		/// </summary>
		public void Disable()
		{
			Enabled = false;
		}

		public void btnApply_Click(object sender, EventArgs e)
		{
			gridCondition.Grid.FinishEditing();
			if (ApplyButtonClicked != null)
				ApplyButtonClicked(this, SQL);
		}
		#endregion
	}
}
