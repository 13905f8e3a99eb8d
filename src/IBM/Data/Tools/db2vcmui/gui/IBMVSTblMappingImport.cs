using System;
using System.Collections;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

using IBM.Data.DB2;
using IBM.Data.Tools.db2vcmui.nongui;
using IBM.Data.Tools.GUI.Designers;
using IBM.Data.Tools.IBMObjects;
using IBM.Data.Tools.Provider.Common;
using IBM.Data.Tools.Utilities.Common;

namespace IBM.Data.Tools.db2vcmui.gui
{
	/// <summary>
	/// The dialog that imports the columns of existing tables and views: the user picks a
	/// schema, checks tables (or views) of it and, for the table selected, the columns to take
	/// (all of a table when it is checked). OK gives the columns picked, table by table in the
	/// list's order and each table's columns in their order, as ListOfImportedTables
	/// (DataMapColumnObject). The tables and their columns are read from the catalog
	/// (SYSCAT.TABLES, SYSCAT.COLUMNS) of VsConnInst (else of the IDE's data connection).
	/// </summary>
	public class IBMVSTblMappingImport : Form
	{
		private VSConnection vsConnInst = null;
		private DB2SQLParserAnalyzer sqlAnalyzer = null;
		private string connectionXml = "";
		private string initialSchema = "";
		private ArrayList importedColumns = new ArrayList();
		// The columns of the tables read so far (TableWithColumns by name) and which of them are
		// picked (bool[] by table name).
		private Hashtable tables = new Hashtable();
		private Hashtable picked = new Hashtable();
		private bool filling = false;

		private Label schemaLabel;
		private ComboBox schemaBox;
		private Label tablesLabel;
		private CheckedListBox tablesList;
		private Label columnsLabel;
		private CheckedListBox columnsList;
		private Button okButton;
		private Button cancelButton;

		public IBMVSTblMappingImport()
		{
			InitializeComponent();
		}

		private void InitializeComponent()
		{
			schemaLabel = new Label();
			schemaBox = new ComboBox();
			tablesLabel = new Label();
			tablesList = new CheckedListBox();
			columnsLabel = new Label();
			columnsList = new CheckedListBox();
			okButton = new Button();
			cancelButton = new Button();
			SuspendLayout();
			schemaLabel.Name = "schemaLabel";
			schemaLabel.SetBounds(10, 14, 90, 20);
			schemaLabel.Text = CNLS.loadString("IMPORT_DLG_SCHEMA");
			schemaBox.Name = "schemaBox";
			schemaBox.SetBounds(105, 10, 250, 21);
			schemaBox.TabIndex = 0;
			schemaBox.SelectedIndexChanged += new EventHandler(SchemaBox_Changed);
			schemaBox.Leave += new EventHandler(SchemaBox_Changed);
			tablesLabel.Name = "tablesLabel";
			tablesLabel.SetBounds(10, 42, 250, 18);
			tablesLabel.Text = CNLS.loadString("IMPORT_DLG_TABLES");
			tablesList.Name = "tablesList";
			tablesList.SetBounds(10, 62, 250, 240);
			tablesList.TabIndex = 1;
			tablesList.CheckOnClick = true;
			tablesList.SelectedIndexChanged += new EventHandler(TablesList_SelectedIndexChanged);
			tablesList.ItemCheck += new ItemCheckEventHandler(TablesList_ItemCheck);
			columnsLabel.Name = "columnsLabel";
			columnsLabel.SetBounds(270, 42, 250, 18);
			columnsLabel.Text = CNLS.loadString("IMPORT_DLG_COLUMNS");
			columnsList.Name = "columnsList";
			columnsList.SetBounds(270, 62, 250, 240);
			columnsList.TabIndex = 2;
			columnsList.CheckOnClick = true;
			columnsList.ItemCheck += new ItemCheckEventHandler(ColumnsList_ItemCheck);
			okButton.Name = "okButton";
			okButton.SetBounds(340, 312, 85, 25);
			okButton.TabIndex = 3;
			okButton.Text = CNLS.loadString("OK_BUTTON");
			okButton.Click += new EventHandler(OkButton_Click);
			cancelButton.Name = "cancelButton";
			cancelButton.SetBounds(435, 312, 85, 25);
			cancelButton.TabIndex = 4;
			cancelButton.Text = CNLS.loadString("CANCEL_BUTTON");
			cancelButton.DialogResult = DialogResult.Cancel;
			Controls.AddRange(new Control[] { schemaLabel, schemaBox, tablesLabel, tablesList, columnsLabel, columnsList, okButton, cancelButton });
			AcceptButton = okButton;
			CancelButton = cancelButton;
			ClientSize = new Size(530, 347);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			Name = "IBMVSTblMappingImport";
			ResumeLayout(false);
		}

		#region Properties
		/// <summary>
		/// The connection whose tables are listed.
		/// </summary>
		public VSConnection VsConnInst
		{
			get { return vsConnInst; }
			set { vsConnInst = value; }
		}

		/// <summary>
		/// The columns picked (DataMapColumnObject), once OK was clicked.
		/// </summary>
		public ArrayList ListOfImportedTables
		{
			get { return importedColumns; }
		}
		#endregion

		#region Set-up
		public void SetSQLAnalyzer(DB2SQLParserAnalyzer analyzer)
		{
			sqlAnalyzer = analyzer;
		}

		/// <summary>
		/// Titles the dialog and picks the schema listed first.
		/// </summary>
		public void Init(string connectionXml, string title, string schema)
		{
			this.connectionXml = connectionXml == null ? "" : connectionXml;
			Text = title;
			initialSchema = schema == null ? "" : schema;
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			VSConnection connection = Connection;
			if (connection == null)
				return;
			try
			{
				DataTable schemas = connection.CreateCommand("SELECT SCHEMANAME FROM SYSCAT.SCHEMATA ORDER BY SCHEMANAME", CommandType.Text)
					.GetDataTable(VSTransactionOption.Rollback);
				foreach (DataRow row in schemas.Rows)
					schemaBox.Items.Add(Convert.ToString(row[0]).Trim());
			}
			catch (Exception ex)
			{
				VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.GUI).TraceError, ex.Message);
			}
			schemaBox.Text = initialSchema.Length > 0 ? initialSchema : connection.CurrentSchema;
			ListTables();
		}

		private VSConnection Connection
		{
			get
			{
				if (vsConnInst != null)
					return vsConnInst;
				return IBMVSDesignerManager.DataConnection == null ? null : IBMVSDesignerManager.DataConnection.VsConnInst;
			}
		}
		#endregion

		#region Lists
		private string listedSchema = null;

		/// <summary>
		/// Lists the tables and views of the schema in the box.
		/// </summary>
		private void ListTables()
		{
			string schema = schemaBox.Text.Trim();
			if (schema == listedSchema)
				return;
			listedSchema = schema;
			filling = true;
			try
			{
				tablesList.Items.Clear();
				columnsList.Items.Clear();
				tables.Clear();
				picked.Clear();
				VSCommand command = Connection.CreateCommand("SELECT TABNAME FROM SYSCAT.TABLES WHERE TABSCHEMA = ? AND TYPE IN ('T', 'V') ORDER BY TABNAME", CommandType.Text);
				command.DbCommandInst.Parameters.Add(new DB2Parameter("schema", DB2Type.VarChar) { Value = schema });
				foreach (DataRow row in command.GetDataTable(VSTransactionOption.Rollback).Rows)
					tablesList.Items.Add(Convert.ToString(row[0]));
			}
			catch (Exception ex)
			{
				VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.GUI).TraceError, ex.Message);
			}
			finally
			{
				filling = false;
			}
		}

		/// <summary>
		/// The table of that name of the schema listed, with its columns (read once).
		/// </summary>
		private TableWithColumns TableNamed(string name)
		{
			TableWithColumns table = tables[name] as TableWithColumns;
			if (table == null)
			{
				table = new TableWithColumns();
				table.Parent = Connection.DataConn;
				table.Schema = listedSchema;
				table.Name = name;
				table.RefreshColumns();
				tables[name] = table;
				bool[] all = new bool[table.ListOfColumns.Count];
				for (int i = 0; i < all.Length; i++)
					all[i] = true;
				picked[name] = all;
			}
			return table;
		}

		/// <summary>
		/// Lists the columns of the selected table, the picked ones checked.
		/// </summary>
		private void ListColumns()
		{
			filling = true;
			try
			{
				columnsList.Items.Clear();
				string name = tablesList.SelectedItem as string;
				if (name == null)
					return;
				TableWithColumns table = TableNamed(name);
				bool[] columns = (bool[])picked[name];
				for (int i = 0; i < table.ListOfColumns.Count; i++)
				{
					ColumnObject column = (ColumnObject)table.ListOfColumns.GetByIndex(i);
					columnsList.Items.Add(column.Name + " " + VSColumnTypesText(column), columns[i]);
				}
			}
			finally
			{
				filling = false;
			}
		}

		private static string VSColumnTypesText(ColumnObject column)
		{
			return IBM.Data.Tools.DataType.Common.VSColumnTypes.TypeText(column.GetDataType(), column.Length, column.Scale);
		}

		private void SchemaBox_Changed(object sender, EventArgs e)
		{
			if (!filling && Connection != null)
				ListTables();
		}

		private void TablesList_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (!filling)
				ListColumns();
		}

		/// <summary>
		/// A table checked takes all its columns.
		/// </summary>
		private void TablesList_ItemCheck(object sender, ItemCheckEventArgs e)
		{
			if (filling || e.NewValue != CheckState.Checked)
				return;
			string name = (string)tablesList.Items[e.Index];
			TableNamed(name);
			bool[] columns = (bool[])picked[name];
			for (int i = 0; i < columns.Length; i++)
				columns[i] = true;
			if (tablesList.SelectedIndex == e.Index)
				ListColumns();
		}

		private void ColumnsList_ItemCheck(object sender, ItemCheckEventArgs e)
		{
			string name = tablesList.SelectedItem as string;
			if (filling || name == null)
				return;
			((bool[])picked[name])[e.Index] = e.NewValue == CheckState.Checked;
		}

		/// <summary>
		/// Gives the picked columns of the checked tables.
		/// </summary>
		private void OkButton_Click(object sender, EventArgs e)
		{
			importedColumns = new ArrayList();
			foreach (object item in tablesList.CheckedItems)
			{
				string name = (string)item;
				TableWithColumns table = TableNamed(name);
				bool[] columns = (bool[])picked[name];
				string parentTable = listedSchema + "." + name;
				for (int i = 0; i < table.ListOfColumns.Count; i++)
				{
					if (columns[i])
						importedColumns.Add(new DataMapColumnObject(parentTable, (ColumnObject)table.ListOfColumns.GetByIndex(i)));
				}
			}
			DialogResult = DialogResult.OK;
			Close();
		}
		#endregion
	}
}
