using System;
using System.Collections;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

using IBM.Data.DB2;
using IBM.Data.Tools.GUI.Designers;
using IBM.Data.Tools.IBMObjects;
using IBM.Data.Tools.Provider.Common;
using IBM.Data.Tools.Utilities.Common;

namespace IBM.Data.Tools.db2vcmui.gui
{
	/// <summary>
	/// The foreign key widget: the foreign keys of a table (m_fKeys, by name; one of them shown,
	/// m_currentForeignKey), each with its parent table, picked by schema and name from the
	/// connection's catalog, and a row for each key column of the parent, with the column of the
	/// table that matches it (picked from GridTableColumns). The keys are kept in the model DOM it
	/// shares with its manager (LIST_OF_FOREIGN_KEYS): a server's own widget derived from it
	/// writes them there (SaveToXml, by ToXML, after the shown key took what the widget shows) and
	/// reads them back (LoadFromXml, by FromXML).
	/// </summary>
	public abstract class IBMVSDb2ForeignKeyWidget : IBMVSWidgetManager
	{
		#region Controls
		// The key chooser (rows 0 to 2): the keys and their Add, Remove and Advanced buttons.
		protected TableLayoutPanel tableLayoutPanel1;
		protected Label foreignKeysLabel;
		protected ComboBox foreignKeysComboBox;
		protected Button foreignKeysAddbutton;
		protected Button foreignKeysRemoveButton;
		protected Button advancedOptionsbutton;
		// The parent table and the column mapping of the key shown.
		protected TableLayoutPanel tableLayoutPanel2;
		protected GroupBox fkTableMappingDetailsGroupBox;
		// Rows: 0 parent schema, 1 parent table, 2 the mapping's caption, 3 the mapping.
		protected TableLayoutPanel tableLayoutPanel4;
		public Label foreignKeysSchemaNameLabel;
		public DB2SchemaConnComboBox foreignKeysSchemaNameComboBox;
		public Label foreignKeysTableNameLabel;
		public ComboBox foreignKeysTableNameComboBox;
		protected Label mappingLabel;
		protected DB2ColumnGridWidget dB2ColumnGridWidget3;
		#endregion

		#region State
		protected Hashtable m_fKeys = new Hashtable();
		protected ForeignKeyClass m_currentForeignKey = null;
		// The names of the table's columns, that the mapping offers.
		protected SortedList m_tableColumns = new SortedList();
		public bool m_ignoreTableNameChangeEvent = false;
		public bool m_ignoreSchemaChangeEvent = false;
		private VSConnection vsConnInst = null;
		private string connectionStringXML = null;
		private bool inDesignerMode = false;
		private string parentTableName = null;
		#endregion

		#region Constructor
		public IBMVSDb2ForeignKeyWidget()
		{
			InitializeComponent();
		}

		private void InitializeComponent()
		{
			tableLayoutPanel1 = new TableLayoutPanel();
			foreignKeysLabel = new Label();
			foreignKeysComboBox = new ComboBox();
			foreignKeysAddbutton = new Button();
			foreignKeysRemoveButton = new Button();
			advancedOptionsbutton = new Button();
			tableLayoutPanel2 = new TableLayoutPanel();
			fkTableMappingDetailsGroupBox = new GroupBox();
			tableLayoutPanel4 = new TableLayoutPanel();
			foreignKeysSchemaNameLabel = new Label();
			foreignKeysSchemaNameComboBox = new DB2SchemaConnComboBox();
			foreignKeysTableNameLabel = new Label();
			foreignKeysTableNameComboBox = new ComboBox();
			mappingLabel = new Label();
			dB2ColumnGridWidget3 = new DB2ColumnGridWidget();
			SuspendLayout();
			//
			// tableLayoutPanel1: the key chooser
			//
			tableLayoutPanel1.Name = "tableLayoutPanel1";
			tableLayoutPanel1.Dock = DockStyle.Top;
			tableLayoutPanel1.AutoSize = true;
			tableLayoutPanel1.AutoSizeMode = AutoSizeMode.GrowAndShrink;
			tableLayoutPanel1.ColumnCount = 2;
			tableLayoutPanel1.RowCount = 3;
			for (int i = 0; i < 3; i++)
				tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.AutoSize));
			foreignKeysLabel.Name = "foreignKeysLabel";
			foreignKeysLabel.AutoSize = true;
			foreignKeysComboBox.Name = "foreignKeysComboBox";
			foreignKeysComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
			foreignKeysAddbutton.Name = "foreignKeysAddbutton";
			foreignKeysRemoveButton.Name = "foreignKeysRemoveButton";
			advancedOptionsbutton.Name = "advancedOptionsbutton";
			tableLayoutPanel1.Controls.Add(foreignKeysLabel, 0, 0);
			tableLayoutPanel1.Controls.Add(foreignKeysComboBox, 1, 0);
			tableLayoutPanel1.Controls.Add(foreignKeysAddbutton, 0, 1);
			tableLayoutPanel1.Controls.Add(foreignKeysRemoveButton, 1, 1);
			tableLayoutPanel1.Controls.Add(advancedOptionsbutton, 0, 2);
			//
			// tableLayoutPanel4: the parent table and the mapping
			//
			tableLayoutPanel4.Name = "tableLayoutPanel4";
			tableLayoutPanel4.Dock = DockStyle.Fill;
			tableLayoutPanel4.ColumnCount = 2;
			tableLayoutPanel4.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 190));
			tableLayoutPanel4.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
			tableLayoutPanel4.RowCount = 4;
			tableLayoutPanel4.RowStyles.Add(new RowStyle(SizeType.Absolute, 26));
			tableLayoutPanel4.RowStyles.Add(new RowStyle(SizeType.Absolute, 26));
			tableLayoutPanel4.RowStyles.Add(new RowStyle(SizeType.Absolute, 20));
			tableLayoutPanel4.RowStyles.Add(new RowStyle(SizeType.Percent, 100));
			foreignKeysSchemaNameLabel.Name = "foreignKeysSchemaNameLabel";
			foreignKeysSchemaNameLabel.AutoSize = true;
			foreignKeysSchemaNameLabel.TextAlign = ContentAlignment.MiddleLeft;
			foreignKeysSchemaNameComboBox.Name = "foreignKeysSchemaNameComboBox";
			foreignKeysSchemaNameComboBox.Dock = DockStyle.Fill;
			foreignKeysSchemaNameComboBox.SchemaBoxComboBox.TextChanged += new EventHandler(SchemaName_TextChanged);
			foreignKeysTableNameLabel.Name = "foreignKeysTableNameLabel";
			foreignKeysTableNameLabel.AutoSize = true;
			foreignKeysTableNameLabel.TextAlign = ContentAlignment.MiddleLeft;
			foreignKeysTableNameComboBox.Name = "foreignKeysTableNameComboBox";
			foreignKeysTableNameComboBox.Dock = DockStyle.Fill;
			foreignKeysTableNameComboBox.TextChanged += new EventHandler(TableName_TextChanged);
			mappingLabel.Name = "mappingLabel";
			mappingLabel.AutoSize = true;
			dB2ColumnGridWidget3.Name = "dB2ColumnGridWidget3";
			dB2ColumnGridWidget3.Dock = DockStyle.Fill;
			tableLayoutPanel4.Controls.Add(foreignKeysSchemaNameLabel, 0, 0);
			tableLayoutPanel4.Controls.Add(foreignKeysSchemaNameComboBox, 1, 0);
			tableLayoutPanel4.Controls.Add(foreignKeysTableNameLabel, 0, 1);
			tableLayoutPanel4.Controls.Add(foreignKeysTableNameComboBox, 1, 1);
			tableLayoutPanel4.Controls.Add(mappingLabel, 0, 2);
			tableLayoutPanel4.Controls.Add(dB2ColumnGridWidget3, 0, 3);
			tableLayoutPanel4.SetColumnSpan(dB2ColumnGridWidget3, 2);
			fkTableMappingDetailsGroupBox.Name = "fkTableMappingDetailsGroupBox";
			fkTableMappingDetailsGroupBox.Dock = DockStyle.Fill;
			fkTableMappingDetailsGroupBox.Controls.Add(tableLayoutPanel4);
			tableLayoutPanel2.Name = "tableLayoutPanel2";
			tableLayoutPanel2.Dock = DockStyle.Fill;
			tableLayoutPanel2.ColumnCount = 1;
			tableLayoutPanel2.RowCount = 1;
			tableLayoutPanel2.Controls.Add(fkTableMappingDetailsGroupBox, 0, 0);
			//
			// IBMVSDb2ForeignKeyWidget
			//
			Controls.Add(tableLayoutPanel2);
			Controls.Add(tableLayoutPanel1);
			Name = "IBMVSDb2ForeignKeyWidget";
			Size = new Size(476, 298);
			ResumeLayout(false);
			PerformLayout();
		}
		#endregion

		#region Properties
		/// <summary>
		/// The longest name a foreign key, schema or table may have.
		/// </summary>
		public int MaxCharsAllowed
		{
			get { return 128; }
		}

		/// <summary>
		/// The connection whose catalog the parent tables are picked from.
		/// </summary>
		public VSConnection VsConnInst
		{
			get { return vsConnInst; }
			set
			{
				vsConnInst = value;
				if (value != null)
					foreignKeysSchemaNameComboBox.PopulateTheSchemaComboBox(value);
			}
		}

		public string ConnectionStringXML
		{
			get { return connectionStringXML; }
			set { connectionStringXML = value; }
		}

		public bool InDesignerMode
		{
			get { return inDesignerMode; }
			set { inDesignerMode = value; }
		}

		/// <summary>
		/// The name of the parent table of the key shown.
		/// </summary>
		public string ParentTableName
		{
			get { return parentTableName; }
			set { parentTableName = value; }
		}

		/// <summary>
		/// The names of the table's columns (keys 0, 1, ...), offered by the mapping at once.
		/// </summary>
		public SortedList GridTableColumns
		{
			get { return m_tableColumns; }
			set
			{
				GridTableColumns_WithoutPopulatingComboBox = value;
				dB2ColumnGridWidget3.fillInTheComboBoxEntries();
			}
		}

		/// <summary>
		/// The names of the table's columns, offered by the mapping from the next key shown.
		/// </summary>
		public SortedList GridTableColumns_WithoutPopulatingComboBox
		{
			get { return m_tableColumns; }
			set
			{
				m_tableColumns = value == null ? new SortedList() : value;
				dB2ColumnGridWidget3.ComboBoxEntries = m_tableColumns;
			}
		}
		#endregion

		#region Hooks of a server's widget
		protected abstract void InitializeMasterDomModel(string masterDomDocument);
		protected abstract void InitializeChildren(IBMVSWidgetManager aWidgetManager, string masterDomDocument);
		public abstract void SetAccessibleNames();
		public abstract void LoadLocalizedText();
		public abstract void SaveToXml();
		public abstract void LoadFromXml();
		#endregion

		#region Set-up
		/// <summary>
		/// Makes the widget a child of a manager (a view): it shares the manager's model DOM and
		/// connection, and its texts are loaded.
		/// </summary>
		public void BecomeAChildOfManager(IBMVSWidgetManager manager, object userData, object options)
		{
			UIManager = manager;
			InitializeMasterDomModel(null);
			InitializeChildren(manager, null);
		}

		/// <summary>
		/// The widget's model DOM: the document given, else that of its manager.
		/// </summary>
		public void InitializeTheMasterDomModel(string masterDomDocument)
		{
			if (masterDomDocument == null || masterDomDocument.Trim().Length == 0)
			{
				MasterModelDOM = null;
				return;
			}
			System.Xml.XmlDocument document = new System.Xml.XmlDocument();
			document.LoadXml(masterDomDocument);
			MasterModelDOM = document;
		}

		/// <summary>
		/// Sets the child controls up for the manager: the connection's description, the texts
		/// and the accessible names.
		/// </summary>
		public void InitializeTheChildren(IBMVSWidgetManager manager, string masterDomDocument)
		{
			if (manager != null)
				InitConnectionXml(manager.DataConnectionXML);
			LoadLocalizedText();
			SetAccessibleNames();
		}

		/// <summary>
		/// The texts of the widget's own controls.
		/// </summary>
		public void NLSize()
		{
			foreignKeysLabel.Text = CNLS.loadString("FKEY_WGT_FOREIGN_KEYS");
			foreignKeysAddbutton.Text = CNLS.loadString("ADD_BUTTON");
			foreignKeysRemoveButton.Text = CNLS.loadString("REMOVE_BUTTON");
			foreignKeysSchemaNameLabel.Text = CNLS.loadString("FKEY_WGT_TABLE_SCHEMA_NAME");
			foreignKeysTableNameLabel.Text = CNLS.loadString("FKEY_WGT_TABLE_NAME");
			mappingLabel.Text = CNLS.loadString("FKEY_WGT_MAPPING");
		}
		#endregion

		#region Model DOM
		/// <summary>
		/// The key shown takes what the widget shows, then the keys go to the model DOM.
		/// </summary>
		public override void ToXML()
		{
			TakeShownKey();
			SaveToXml();
		}

		public override void FromXML()
		{
			LoadFromXml();
		}

		private void TakeShownKey()
		{
			if (m_currentForeignKey == null)
				return;
			m_currentForeignKey.SchemaName = ListedName(foreignKeysSchemaNameComboBox.SchemaBoxComboBox);
			m_currentForeignKey.TableName = ListedName(foreignKeysTableNameComboBox);
			SortedList parentColumns = dB2ColumnGridWidget3.GetTheGridColumnValues(0);
			SortedList matchingColumns = dB2ColumnGridWidget3.GetTheGridColumnValues(1);
			m_currentForeignKey.ExternalPrimaryKeys.Clear();
			m_currentForeignKey.MappedTableColumns.Clear();
			for (int i = 0; i < parentColumns.Count; i++)
			{
				m_currentForeignKey.ExternalPrimaryKeys.Add(i, parentColumns.GetByIndex(i));
				m_currentForeignKey.MappedTableColumns.Add(i, matchingColumns.GetByIndex(i));
			}
		}

		/// <summary>
		/// The name in a box: one of its list as it is listed, one typed as DB2 reads it.
		/// </summary>
		private static string ListedName(ComboBox box)
		{
			return box.Items.Contains(box.Text) ? box.Text : SQLIdentifierFormatter.FormatUserIdentifier(box.Text);
		}
		#endregion

		#region The key shown
		/// <summary>
		/// Shows the key of that name (a new one when there is none by that name yet).
		/// </summary>
		public void setUpTheFKWidgets(string keyName)
		{
			ForeignKeyClass key = m_fKeys[keyName] as ForeignKeyClass;
			if (key == null)
			{
				key = new ForeignKeyClass(MaxCharsAllowed);
				key.ForeignKeyName = keyName;
				m_fKeys[keyName] = key;
			}
			m_currentForeignKey = key;
			fillInTheChildWidgets(key);
		}

		/// <summary>
		/// Shows a key (a ForeignKeyClass): its parent table and its mapping; nothing for null.
		/// </summary>
		public void fillInTheChildWidgets(object foreignKey)
		{
			ForeignKeyClass key = foreignKey as ForeignKeyClass;
			bool ignoreSchema = m_ignoreSchemaChangeEvent, ignoreTable = m_ignoreTableNameChangeEvent;
			m_ignoreSchemaChangeEvent = m_ignoreTableNameChangeEvent = true;
			try
			{
				dB2ColumnGridWidget3.ComboBoxEntries = m_tableColumns;
				dB2ColumnGridWidget3.fillInTheComboBoxEntries();
				if (key == null)
				{
					foreignKeysSchemaNameComboBox.SchemaBoxComboBox.Text = "";
					foreignKeysTableNameComboBox.Items.Clear();
					foreignKeysTableNameComboBox.Text = "";
					dB2ColumnGridWidget3.Clear();
					return;
				}
				foreignKeysSchemaNameComboBox.SchemaBoxComboBox.Text = key.SchemaName;
				ListTables(key.SchemaName);
				foreignKeysTableNameComboBox.Text = key.TableName;
				dB2ColumnGridWidget3.SetTheGridColumnValues(key.ExternalPrimaryKeys, key.MappedTableColumns);
			}
			finally
			{
				m_ignoreSchemaChangeEvent = ignoreSchema;
				m_ignoreTableNameChangeEvent = ignoreTable;
			}
		}

		/// <summary>
		/// Lists the tables of a schema of the connection's catalog (SYSCAT.TABLES) in the table box.
		/// </summary>
		private void ListTables(string schema)
		{
			foreignKeysTableNameComboBox.Items.Clear();
			if (vsConnInst == null || schema == null || schema.Length == 0)
				return;
			VSCommand command = vsConnInst.CreateCommand("SELECT TABNAME FROM SYSCAT.TABLES WHERE TABSCHEMA = ? AND TYPE = 'T' ORDER BY TABNAME", CommandType.Text);
			command.DbCommandInst.Parameters.Add(new DB2Parameter("schema", DB2Type.VarChar) { Value = schema });
			foreach (DataRow row in command.GetDataTable(VSTransactionOption.Rollback).Rows)
				foreignKeysTableNameComboBox.Items.Add(row[0]);
		}

		private void SchemaName_TextChanged(object sender, EventArgs e)
		{
			if (m_ignoreSchemaChangeEvent)
				return;
			try
			{
				ListTables(ListedName(foreignKeysSchemaNameComboBox.SchemaBoxComboBox));
			}
			catch (Exception exc)
			{
				VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.WIDGET).TraceError, exc.Message);
			}
		}

		/// <summary>
		/// A parent table picked: the mapping gets a row for each column of its primary key,
		/// keeping the matching columns where the parent's key columns stay the same.
		/// </summary>
		private void TableName_TextChanged(object sender, EventArgs e)
		{
			if (m_ignoreTableNameChangeEvent)
				return;
			try
			{
				string schema = ListedName(foreignKeysSchemaNameComboBox.SchemaBoxComboBox);
				string table = ListedName(foreignKeysTableNameComboBox);
				TableObject parent = foreignKeysSchemaNameComboBox.GetTheTable(schema, table);
				SortedList parentKey = parent == null ? new SortedList() : parent.ReadPrimaryKeyColumns();
				SortedList before = dB2ColumnGridWidget3.GetTheGridColumnValues(0);
				SortedList matching = dB2ColumnGridWidget3.GetTheGridColumnValues(1);
				bool same = before.Count == parentKey.Count;
				for (int i = 0; same && i < before.Count; i++)
					same = Object.Equals(before.GetByIndex(i), parentKey.GetByIndex(i));
				dB2ColumnGridWidget3.SetTheGridColumnValues(parentKey, same ? matching : null);
				parentTableName = table;
				if (m_currentForeignKey != null)
					m_currentForeignKey.ExternalTable = parent;
			}
			catch (Exception exc)
			{
				VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.WIDGET).TraceError, exc.Message);
			}
		}
		#endregion
	}
}
