using System;
using System.Windows.Forms;
using IBM.Data.Tools.Utilities.Common;
using System.Collections;
using System.Xml;
using System.ComponentModel;
using IBM.Data.Tools.db2vcmui.nongui.utilities;
using IBM.Data.Tools.Widgets;
using IBM.Data.Tools.Property;
using IBM.Data.Tools.db2vcmui.gui;
using IBM.Data.Tools.IBMObjects;

namespace LandaNex
{

	/// <summary>
	/// The DB2 specific implementation for the Foreign Key widget.
	/// The abstract methods in IBMVSDb2ForeignKeyWidget are implemented here.
	/// </summary>
	public class ForeignKeyWidget : IBMVSDb2ForeignKeyWidget
	{
		#region Instance Variables - Private
		public const string ForeignKeySuffix = "_FK";

		public const string NoAction = "NO ACTION";

		public const string Restrict = "RESTRICT";

		public const string Cascade = "CASCADE";

		public const string SetNull = "SET NULL";

		private System.ComponentModel.IContainer components = null;
		public System.Windows.Forms.Label OnUpdateLabel;
		public System.Windows.Forms.Label OnDeleteLabel;
		public System.Windows.Forms.ComboBox OnUpdateComboBox;
		public System.Windows.Forms.ComboBox OnDeleteComboBox;
		#endregion

		/// <summary>
		/// Constructor to initilize the components.
		/// </summary>
		public ForeignKeyWidget() : base()
		{
			InitializeComponent();
			//Hide the controls for selecting between several foreign keys
			this.foreignKeysLabel.Visible = false;
			this.foreignKeysComboBox.Visible = false;
			this.foreignKeysAddbutton.Visible = false;
			this.foreignKeysRemoveButton.Visible = false;
			this.advancedOptionsbutton.Visible = false;
			InitializeForDB2abilities();
		}

		protected override void InitializeMasterDomModel(string masterDomDocument)
		{
#if TRACE_ON	
			Console.WriteLine("Entering ForeignKeyWidget.InitializeMasterDomModel");
#endif

			if (this.UIManager == null)
			{
#if TRACE_ON	
			Console.WriteLine("Exiting ForeignKeyWidget.InitializeMasterDomModel. Returning without calling the base because there is no UI manager");
#endif

				return;
			}

			base.InitializeTheMasterDomModel(masterDomDocument);
#if TRACE_ON	
			Console.WriteLine("Exiting ForeignKeyWidget.InitializeMasterDomModel");
#endif

		}

		protected override void InitializeChildren(IBM.Data.Tools.GUI.Designers.IBMVSWidgetManager aWidgetManager, string masterDomDocument)
		{
#if TRACE_ON	
			Console.WriteLine("Entering ForeignKeyWidget.InitializeChildren");
#endif
			base.InitializeTheChildren(aWidgetManager, masterDomDocument);

			ConnectionStringXML = aWidgetManager.DataConnectionXML;
#if TRACE_ON	
			Console.WriteLine("Exiting ForeignKeyWidget.InitializeChildren");
#endif

		}



		public override void SetAccessibleNames()
		{
#if TRACE_ON	
			Console.WriteLine("Entering ForeignKeyWidget.SetAccessibleNames");
#endif
			this.OnDeleteComboBox.AccessibleName = OnDeleteLabel.Text;			
			this.OnDeleteComboBox.AccessibleDescription = OnDeleteLabel.Text;			
			this.OnDeleteComboBox.AccessibleRole = AccessibleRole.ComboBox;

			this.OnUpdateComboBox.AccessibleName = OnUpdateLabel.Text;
			this.OnUpdateComboBox.AccessibleDescription = OnUpdateLabel.Text;
			this.OnUpdateComboBox.AccessibleRole = AccessibleRole.ComboBox;

			this.foreignKeysTableNameComboBox.AccessibleName = this.foreignKeysTableNameLabel.Text;			
			this.foreignKeysTableNameComboBox.AccessibleDescription = this.foreignKeysTableNameLabel.Text;			
			this.foreignKeysTableNameComboBox.AccessibleRole = AccessibleRole.ComboBox;

			this.foreignKeysSchemaNameComboBox.AccessibleName = this.foreignKeysSchemaNameLabel.Text;			
			this.foreignKeysSchemaNameComboBox.AccessibleDescription = this.foreignKeysSchemaNameLabel.Text;			
			this.foreignKeysSchemaNameComboBox.AccessibleRole = AccessibleRole.ComboBox;
#if TRACE_ON	
			Console.WriteLine("Exiting ForeignKeyWidget.SetAccessibleNames");
#endif

		}

		public override void LoadLocalizedText()
		{
#if TRACE_ON
			Console.WriteLine("Entering ForeignKeyWidget.LoadLocalizedText");
#endif
			base.NLSize();
			this.OnDeleteLabel.Text = CNLS.loadString("FKEY_WGT_ON_DELETE");
			this.OnUpdateLabel.Text = CNLS.loadString("FKEY_WGT_ON_UPDATE");
			this.foreignKeysSchemaNameLabel.Text = CNLS.loadString("FKEY_WGT_TABLE_SCHEMA_NAME");

			this.foreignKeysSchemaNameComboBox.AccessibleName = this.foreignKeysSchemaNameLabel.Text;			
			this.foreignKeysSchemaNameComboBox.AccessibleDescription = this.foreignKeysSchemaNameLabel.Text;			
			this.foreignKeysSchemaNameComboBox.AccessibleRole = AccessibleRole.ComboBox;

			this.foreignKeysSchemaNameComboBox.SchemaBoxComboBox.AccessibleName = this.foreignKeysSchemaNameLabel.Text;			
			this.foreignKeysSchemaNameComboBox.SchemaBoxComboBox.AccessibleDescription = this.foreignKeysSchemaNameLabel.Text;			
			this.foreignKeysSchemaNameComboBox.SchemaBoxComboBox.AccessibleRole = AccessibleRole.ComboBox;

			this.foreignKeysTableNameLabel.Text = CNLS.loadString("FKEY_WGT_TABLE_NAME");

			this.foreignKeysTableNameComboBox.AccessibleName = this.foreignKeysTableNameLabel.Text;			
			this.foreignKeysTableNameComboBox.AccessibleDescription = this.foreignKeysTableNameLabel.Text;			
			this.foreignKeysTableNameComboBox.AccessibleRole = AccessibleRole.ComboBox;
#if TRACE_ON
			Console.WriteLine("Exiting ForeignKeyWidget.LoadLocalizedText");
#endif
		}

		#region Component Designer generated code
		/// <summary>
		/// Method to initialize the form components.
		/// </summary>
		private void InitializeComponent()
		{
			this.fkTableMappingDetailsGroupBox.SuspendLayout();
			this.SuspendLayout();
			this.fkTableMappingDetailsGroupBox.Enter += new System.EventHandler(this.fkTableMappingDetailsGroupBox_Enter);
			this.advancedOptionsbutton.Click += new System.EventHandler(this.advancedOptionsbutton_Click);
			this.Name = "DerivedForeignKeyWidget";
			this.Load += new System.EventHandler(this.ForeignKeyWidget_Load);
			this.fkTableMappingDetailsGroupBox.ResumeLayout(false);
			this.fkTableMappingDetailsGroupBox.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		/// <summary>
		/// Creates and lays out the controls for the DB2 actions.
		/// </summary>
		private void InitializeForDB2abilities()
		{
#if TRACE_ON
			Console.WriteLine("Entering ForeignKeyWidget.InitializeForDB2abilities");
#endif
			this.tableLayoutPanel1.SuspendLayout();
			this.fkTableMappingDetailsGroupBox.SuspendLayout();
			this.tableLayoutPanel4.SuspendLayout();
			this.tableLayoutPanel2.SuspendLayout();
			this.SuspendLayout();
			this.OnUpdateLabel = new System.Windows.Forms.Label();
			this.OnDeleteLabel = new System.Windows.Forms.Label();
			this.OnUpdateComboBox = new System.Windows.Forms.ComboBox();
			this.OnDeleteComboBox = new System.Windows.Forms.ComboBox();
			// 
			// onUpdateLabel
			// 
			this.OnUpdateLabel.AutoSize = true;
			this.OnUpdateLabel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.OnUpdateLabel.Location = new System.Drawing.Point(8, 258);
			this.OnUpdateLabel.Margin = new System.Windows.Forms.Padding(3, 3, 3, 1);
			this.OnUpdateLabel.Name = "onUpdateLabel";
			this.OnUpdateLabel.Size = new System.Drawing.Size(80, 14);
			this.OnUpdateLabel.TabIndex = 10;
			this.OnUpdateLabel.Text = "On &update GUI";
			this.OnUpdateLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// onDeleteLabel
			//
			this.OnDeleteLabel.AutoSize = true;
			this.OnDeleteLabel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.OnDeleteLabel.Location = new System.Drawing.Point(8, 224);
			this.OnDeleteLabel.Margin = new System.Windows.Forms.Padding(3, 3, 3, 1);
			this.OnDeleteLabel.Name = "onDeleteLabel";
			this.OnDeleteLabel.Size = new System.Drawing.Size(76, 14);
			this.OnDeleteLabel.TabIndex = 8;
			this.OnDeleteLabel.Text = "On &delete GUI";
			this.OnDeleteLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// onUpdateComboBox
			//
			this.OnUpdateComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.OnUpdateComboBox.FormattingEnabled = true;
			this.OnUpdateComboBox.ItemHeight = 13;
			this.OnUpdateComboBox.Location = new System.Drawing.Point(200, 258);
			this.OnUpdateComboBox.Margin = new System.Windows.Forms.Padding(3, 1, 3, 3);
			this.OnUpdateComboBox.Name = "onUpdateComboBox";
			this.OnUpdateComboBox.Size = new System.Drawing.Size(336, 21);
			this.OnUpdateComboBox.TabIndex = 11;
			this.OnUpdateComboBox.AutoSize = true;
			this.OnUpdateComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			//
			//onDeleteComboBox
			//
			this.OnDeleteComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.OnDeleteComboBox.FormattingEnabled = true;
			this.OnDeleteComboBox.ItemHeight = 13;
			this.OnDeleteComboBox.Location = new System.Drawing.Point(200, 224);
			this.OnDeleteComboBox.Margin = new System.Windows.Forms.Padding(3, 1, 3, 3);
			this.OnDeleteComboBox.Name = "onDeleteComboBox";
			this.OnDeleteComboBox.Size = new System.Drawing.Size(336, 21);
			this.OnDeleteComboBox.TabIndex = 9;
			
			this.OnDeleteComboBox.AutoSize = true;
			this.OnDeleteComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			//
			//tableLayoutPanel1
			//
			this.tableLayoutPanel1.RowStyles[0].SizeType = SizeType.Absolute;
			this.tableLayoutPanel1.RowStyles[1].SizeType = SizeType.Absolute;
			this.tableLayoutPanel1.RowStyles[2].SizeType = SizeType.Absolute;
			this.tableLayoutPanel1.RowStyles[0].Height = 0;	
			this.tableLayoutPanel1.RowStyles[1].Height = 0;	
			this.tableLayoutPanel1.RowStyles[2].Height = 0;
			//
			//tableLayoutPanel4
			//
			this.tableLayoutPanel4.RowCount = 6;
			this.tableLayoutPanel4.RowStyles.Add(new RowStyle(SizeType.Absolute, 26));
			this.tableLayoutPanel4.RowStyles.Add(new RowStyle(SizeType.Absolute, 26));
			this.tableLayoutPanel4.Controls.Add(this.OnDeleteLabel, 0, 4);
			this.tableLayoutPanel4.Controls.Add(this.OnDeleteComboBox, 1, 4);
			this.tableLayoutPanel4.Controls.Add(this.OnUpdateLabel, 0, 5);
			this.tableLayoutPanel4.Controls.Add(this.OnUpdateComboBox, 1, 5);
			this.tableLayoutPanel4.RowStyles[4].SizeType = SizeType.Absolute;
			this.tableLayoutPanel4.RowStyles[5].SizeType = SizeType.Absolute;
			this.tableLayoutPanel4.AutoScroll = false;
			this.tableLayoutPanel4.AutoSize = false;


			//
			//fkTableMappingDetailsGroupBox
			//
			this.fkTableMappingDetailsGroupBox.AutoSize = false;
			this.fkTableMappingDetailsGroupBox.TabIndex = 1;
			//
			//foreignKeysSchemaNameLabel
			//
			this.foreignKeysSchemaNameLabel.TabIndex = 2;
			//
			//foreignKeysSchemaNameComboBox
			//
			this.foreignKeysSchemaNameComboBox.TabIndex = 3;
			//
			//foreignKeysTableNameLabel
			//
			this.foreignKeysTableNameLabel.TabIndex = 4;
			//
			//foreignKeysTableNameComboBox
			//
			this.foreignKeysTableNameComboBox.TabIndex = 5;
			//

			this.dB2ColumnGridWidget3.TabIndex = 6;
			this.OnDeleteLabel.TabIndex = 7;
			this.OnDeleteComboBox.TabIndex = 8;
			this.OnUpdateLabel.TabIndex = 9;
			this.OnUpdateComboBox.TabIndex = 10;

			this.foreignKeysLabel.TabIndex = 90;
			this.foreignKeysComboBox.TabIndex = 91;
			this.foreignKeysAddbutton.TabIndex = 92;
			this.foreignKeysRemoveButton.TabIndex = 93;
			this.advancedOptionsbutton.TabIndex = 94;


			this.tableLayoutPanel1.ResumeLayout(false);
			this.tableLayoutPanel1.PerformLayout();
			this.fkTableMappingDetailsGroupBox.ResumeLayout(false);
			this.fkTableMappingDetailsGroupBox.PerformLayout();
			this.tableLayoutPanel4.ResumeLayout(false);
			this.tableLayoutPanel4.PerformLayout();
			this.tableLayoutPanel2.ResumeLayout(false);
			this.tableLayoutPanel2.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
			this.OnDeleteComboBox.Items.Add(ForeignKeyWidget.NoAction);
			this.OnDeleteComboBox.Items.Add(ForeignKeyWidget.Restrict);
			this.OnDeleteComboBox.Items.Add(ForeignKeyWidget.Cascade);
			this.OnDeleteComboBox.Items.Add(ForeignKeyWidget.SetNull);
			this.OnUpdateComboBox.Items.Add(ForeignKeyWidget.NoAction);
			this.OnUpdateComboBox.Items.Add(ForeignKeyWidget.Restrict);
			this.ShowProperties(null);

#if TRACE_ON
			Console.WriteLine("Exiting ForeignKeyWidget.InitializeForDB2abilities");
#endif
		}

		public void ResetControls()
		{
			//Clear the key list and the mapping grid and select the first actions.
			m_fKeys.Clear();
			this.foreignKeysComboBox.Items.Clear();
			this.foreignKeysSchemaNameComboBox.SchemaBoxComboBox.Text = "";
			this.foreignKeysTableNameComboBox.Items.Clear();
			this.dB2ColumnGridWidget3.Clear();
			if(this.OnDeleteComboBox.Items.Count != 0)
			{
				this.OnDeleteComboBox.SelectedIndex=0;
			}

			if(this.OnUpdateComboBox.Items.Count != 0)
			{
				this.OnUpdateComboBox.SelectedIndex=0;
			}

		}

		/// <summary>
		/// Release all the objects.
		/// </summary>
		/// <param name="disposing"> Flag to indicate whether to release the objects or not.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		#endregion

		#region DB2 event handlers

		private void ForeignKeyWidget_Load(object sender, System.EventArgs e)
		{
		}

		private void fkTableMappingDetailsGroupBox_Enter(object sender, System.EventArgs e)
		{
		}

		private void advancedOptionsbutton_Click(object sender, System.EventArgs e)
		{
		}
		#endregion

		#region DB2 properties and functions

		public override void SaveToXml()
		{
#if TRACE_ON
			Console.WriteLine("Entering ForeignKeyWidget.SaveToXml");
#endif
			if (this.UIManager == null)
			{
#if TRACE_ON
				Console.WriteLine("Returning from ForeignKeyWidget.SaveToXml because there is no UI manager");
#endif
				return;
			}
			XmlNode aNode, foreignKeyNode;
			IDictionaryEnumerator aForeignKeyEnum;
			ForeignKeyClass aForeignKey;
			aNode = this.GetXmlNodeRelative("LIST_OF_FOREIGN_KEYS");

			if (aNode == null)
				return;

			//Remove all the child nodes first
			aNode.RemoveAll();

			//Create nodes for each FOREIGN KEY
			aForeignKeyEnum = m_fKeys.GetEnumerator();
			while (aForeignKeyEnum.MoveNext())
			{
				aForeignKey = (ForeignKeyClass)aForeignKeyEnum.Value;
				//create this foreign key node
				foreignKeyNode = CreateAndAppendNode("FOREIGN_KEY", aNode);
				XmlNode nameNode, schemaNode, tableNode, updateNode, deleteNode;
				//create children of this foreign key node
				nameNode = CreateAndAppendNode("NAME", foreignKeyNode);
				nameNode.InnerText = IdentifierFormatter.GetDB2EncodedString(aForeignKey.ForeignKeyName);
				schemaNode =CreateAndAppendNode("FOREIGN_KEY_SCHEMA_NAME", foreignKeyNode);
				schemaNode.InnerText = IdentifierFormatter.GetDB2EncodedString(aForeignKey.SchemaName);
				tableNode = CreateAndAppendNode("FOREIGN_KEY_TABLE_NAME", foreignKeyNode);
				tableNode.InnerText = aForeignKey.TableName;
				deleteNode = CreateAndAppendNode("ACTION_ON_DELETE", foreignKeyNode);
				deleteNode.InnerText = IdentifierFormatter.GetDB2EncodedString(aForeignKey.OnDelete);
				updateNode = CreateAndAppendNode("ACTION_ON_UPDATE", foreignKeyNode);
				updateNode.InnerText = IdentifierFormatter.GetDB2EncodedString(aForeignKey.OnUpdate);
				XmlNode externalPrimaryKeyfMappedWithTableColumnsfkMappingNode;
				string externalPrimaryKey, mappedTableColumn;
				//Create nodes for table column foreign key mapping
				for (int aCounter = 0; aCounter < aForeignKey.ExternalPrimaryKeys.Count; aCounter++)
				{
					//Create the FKEY_MAPPING element
					XmlNode aMappedTableColumnsfkMappingNode = CreateAndAppendNode("FKEY_MAPPING", foreignKeyNode);
					//Obtain the key/value pair for the mapping
					externalPrimaryKey = (string)aForeignKey.ExternalPrimaryKeys.GetByIndex(aCounter);
					mappedTableColumn = (string)aForeignKey.MappedTableColumns.GetByIndex(aCounter);
					//Create nodes for the EXTERNAL_TABLE_PRIMARY_KEY and COLUMN element
					externalPrimaryKeyfMappedWithTableColumnsfkMappingNode = CreateAndAppendNode("EXTERNAL_TABLE_PRIMARY_KEY", aMappedTableColumnsfkMappingNode);
					externalPrimaryKeyfMappedWithTableColumnsfkMappingNode.InnerText = IdentifierFormatter.GetDB2EncodedString(externalPrimaryKey);
					externalPrimaryKeyfMappedWithTableColumnsfkMappingNode = CreateAndAppendNode("COLUMN", aMappedTableColumnsfkMappingNode);
					externalPrimaryKeyfMappedWithTableColumnsfkMappingNode.InnerText = IdentifierFormatter.GetDB2EncodedString(mappedTableColumn);
				}
			}

#if TRACE_ON
			Console.WriteLine("Exiting ForeignKeyWidget.SaveToXml");
#endif
		}

		/// <summary>
		/// This method initializes all the values in the property page.Get the values in the target XML
		/// and set the value for each corresponding IBMVSWidget.
		/// </summary>
		public override void LoadFromXml()
		{
#if TRACE_ON
			Console.WriteLine("Entering ForeignKeyWidget.LoadFromXml");
#endif

			if (this.UIManager == null)
			{
#if TRACE_ON
            Console.WriteLine("Returning ForeignKeyWidget.LoadFromXml because there is no UI manager");
#endif
				return;
			}

			m_fKeys.Clear();
			XmlNode aNode = this.GetXmlNodeRelative("LIST_OF_FOREIGN_KEYS");

			if (aNode == null)
			{
#if TRACE_ON
            Console.WriteLine("Exiting ForeignKeyWidget.LoadFromXml because there is no definition of keys");
#endif
				return;
			}

			XmlNodeList keyNodeList = aNode.SelectNodes("FOREIGN_KEY");
			if (keyNodeList == null || keyNodeList.Count == 0)
			{
				base.fillInTheChildWidgets(null);
				return;
			}

			foreignKeysComboBox.Items.Clear();
			System.Xml.XmlNodeList keyMappingNodeList;
			ForeignKeyClass aForeignKey;
			string schemaName, tableName, actionOnDelete, actionOnUpdate;
			string aPrimaryKey, qualifier;
			int columnNumber;
			//For each foreignkey in the LIST_OF_FOREIGN_KEYS read the keyname, type, mapping etc and set the properties
			foreach (XmlNode keyNode in keyNodeList) 
			{
				aForeignKey = new ForeignKeyClass(this.MaxCharsAllowed);
				m_currentForeignKey = aForeignKey;
				//Retrieve the foreign key name
				aForeignKey.ForeignKeyName = IdentifierFormatter.GetDB2DecodedString(keyNode,"NAME");
				//Retrieve the foreign key schema name
				schemaName = IdentifierFormatter.GetDB2DecodedString(keyNode,"FOREIGN_KEY_SCHEMA_NAME");
				if (schemaName != null && schemaName.Length != 0)
					aForeignKey.SchemaName = SQLIdentifierFormatter.FormatModelIdentifier(schemaName);
				//Retrieve the foreign key table name
				tableName  = IdentifierFormatter.GetDB2DecodedString(keyNode,"FOREIGN_KEY_TABLE_NAME");
				aForeignKey.TableName = tableName;
				actionOnDelete = IdentifierFormatter.GetDB2DecodedString(keyNode,"ACTION_ON_DELETE");
				if (actionOnDelete != null && actionOnDelete.Length != 0)
					aForeignKey.OnDelete = SQLIdentifierFormatter.FormatModelIdentifier(actionOnDelete);
				actionOnUpdate = IdentifierFormatter.GetDB2DecodedString(keyNode,"ACTION_ON_UPDATE");
				if (actionOnUpdate != null && actionOnUpdate.Length != 0)
					aForeignKey.OnUpdate = SQLIdentifierFormatter.FormatModelIdentifier(actionOnUpdate);

				foreignKeysTableNameComboBox.ResetText();
				this.foreignKeysSchemaNameComboBox.ResetText();
				if (this.foreignKeysSchemaNameComboBox.ListOfSchemaObjects.Count == 0
					&& aForeignKey.SchemaName != null && aForeignKey.SchemaName.Length != 0)
				{
					this.foreignKeysSchemaNameComboBox.AddSchema(aForeignKey.SchemaName);
				}

				//Get the mapping nodes that map external primary key with external table column
				//This is of the form FKEY_MAPPING
				keyMappingNodeList = keyNode.SelectNodes("FKEY_MAPPING");
				aForeignKey.MappedTableColumns.Clear();
				aForeignKey.ExternalPrimaryKeys.Clear();
				this.dB2ColumnGridWidget3.SetTheGridColumnValues(aForeignKey.ExternalPrimaryKeys, aForeignKey.MappedTableColumns);
				columnNumber = 0;
				foreach (XmlNode foreignKeyMappingNode in keyMappingNodeList)
				{
					//Obtain the external primary key name
					aPrimaryKey = SQLIdentifierFormatter.FormatModelIdentifier(
						IdentifierFormatter.GetDB2DecodedString(foreignKeyMappingNode, "EXTERNAL_TABLE_PRIMARY_KEY"));
					qualifier = SQLIdentifierFormatter.FormatModelIdentifier(
						IdentifierFormatter.GetDB2DecodedString(foreignKeyMappingNode, "COLUMN"));
					aForeignKey.MappedTableColumns.Add(columnNumber, qualifier);
					aForeignKey.ExternalPrimaryKeys.Add(columnNumber++, aPrimaryKey);
				}
				//Add the foreignkey object to the m_fkeys dictionary	
				m_fKeys.Add(aForeignKey.ForeignKeyName, aForeignKey);
				if (!foreignKeysComboBox.Items.Contains(aForeignKey.ForeignKeyName))
				{
					foreignKeysComboBox.Items.Add(aForeignKey.ForeignKeyName);
				}

				aForeignKey.ExternalTable = this.foreignKeysSchemaNameComboBox.GetTheTable(aForeignKey.SchemaName, aForeignKey.TableName);
				if (aForeignKey.ExternalTable == null)
				{
					aForeignKey.ExternalTable = new TableObject(aForeignKey.SchemaName, aForeignKey.TableName);
				}
			}
#if TRACE_ON
			Console.WriteLine("Exiting ForeignKeyWidget.LoadFromXml");
#endif
		}

		/// <summary>
		/// Shows the actions of the given foreign key, or the default actions when there is none.
		/// </summary>
		public void ShowProperties(ForeignKeyProperties aForeignKeyProps)
		{
			if (aForeignKeyProps == null)
			{
				this.OnDeleteComboBox.Text = ForeignKeyWidget.NoAction;
				this.OnUpdateComboBox.Text = ForeignKeyWidget.NoAction;
				return;
			}
			this.OnDeleteComboBox.Text = aForeignKeyProps.ActionOnDelete;
			this.OnUpdateComboBox.Text = aForeignKeyProps.ActionOnUpdate;
		}

		public void ApplyToProperties(ref ForeignKeyProperties aForeignKeyProps)
		{
			try
			{
				if (aForeignKeyProps != null)
				{
					ForeignKeyObject aForeignKeyObject = (ForeignKeyObject)aForeignKeyProps.ContainedObject;
					if (aForeignKeyObject == null)
						return;
					this.ToXML();
					if (this.UIManager == null)
						return;
					XmlNode xTableListNode = this.GetXmlNodeRelative("LIST_OF_FOREIGN_KEYS");
					if (xTableListNode == null)
						return;
					XmlNodeList xForeignKeys = xTableListNode.SelectNodes("FOREIGN_KEY");
					ForeignKeyClass aForeignKey = null;
					foreach(XmlNode xForeignKeyNode in xForeignKeys)
					{
						ForeignKeyClass aCandidate = new ForeignKeyClass(this.MaxCharsAllowed);
						m_currentForeignKey = aCandidate;
						aCandidate.ForeignKeyName = IdentifierFormatter.GetDB2DecodedString(xForeignKeyNode, "NAME");
						if (string.Compare(aCandidate.ForeignKeyName, aForeignKeyProps.Name, false) != 0
							&& string.Compare(aCandidate.ForeignKeyName.Replace("\"", " ").Trim(), aForeignKeyProps.Name, false) != 0)
						{
							continue;
						}

						//set properties
						string tableSchema = IdentifierFormatter.GetDB2DecodedString(xForeignKeyNode, "FOREIGN_KEY_SCHEMA_NAME");
						aCandidate.SchemaName = SQLIdentifierFormatter.FormatModelIdentifier(tableSchema);
						string tableName= IdentifierFormatter.GetDB2DecodedString(xForeignKeyNode, "FOREIGN_KEY_TABLE_NAME");
						aCandidate.TableName = tableName;
						string onDelete = IdentifierFormatter.GetDB2DecodedString(xForeignKeyNode, "ACTION_ON_DELETE");
						if (onDelete != null && onDelete.Length != 0)
							aCandidate.OnDelete = SQLIdentifierFormatter.FormatModelIdentifier(onDelete);
						string onUpdate = IdentifierFormatter.GetDB2DecodedString(xForeignKeyNode, "ACTION_ON_UPDATE");
						if (onUpdate != null && onUpdate.Length != 0)
							aCandidate.OnUpdate = SQLIdentifierFormatter.FormatModelIdentifier(onUpdate);

						//Table column mapping
						XmlNodeList xFKTableMappingList = xForeignKeyNode.SelectNodes("FKEY_MAPPING");
						int aCounter = 0;
						foreach(XmlNode xColumnMapping in xFKTableMappingList)
						{
							string externalPrimaryKeyName = SQLIdentifierFormatter.FormatModelIdentifier(IdentifierFormatter.GetDB2DecodedString(xColumnMapping,
								"EXTERNAL_TABLE_PRIMARY_KEY"));
					
							string externalTableColumnName = SQLIdentifierFormatter.FormatModelIdentifier(IdentifierFormatter.GetDB2DecodedString(
								xColumnMapping,
								"COLUMN"));

							aCandidate.MappedTableColumns.Add(aCounter,externalTableColumnName);
							aCandidate.ExternalPrimaryKeys.Add(aCounter,externalPrimaryKeyName);
							aCounter++;
						}

						if (m_fKeys.Contains(aCandidate.ForeignKeyName))
						{
							m_fKeys[aCandidate.ForeignKeyName] = aCandidate;
						}
						if (!foreignKeysComboBox.Items.Contains(aCandidate.ForeignKeyName))
						{
							foreignKeysComboBox.Items.Add(aCandidate.ForeignKeyName);
						}
						aCandidate.ExternalTable = this.foreignKeysSchemaNameComboBox.GetTheTable(aCandidate.SchemaName, aCandidate.TableName);
						if (aCandidate.ExternalTable == null)
						{
							aCandidate.ExternalTable = new TableObject(aCandidate.SchemaName, aCandidate.TableName);
						}
						aForeignKey = aCandidate;
						break;
					}

					if(aForeignKey != null)
					{
						//plug in foreign key mapping
						aForeignKeyProps.ForeignKeyTableName = this.foreignKeysTableNameComboBox.Text;
						aForeignKeyProps.ForeignKeyTableSchema = aForeignKey.SchemaName;
						aForeignKeyProps.ActionOnDelete = aForeignKey.OnDelete;
						aForeignKeyProps.ActionOnUpdate = aForeignKey.OnUpdate;
						aForeignKeyProps.Columns = aForeignKey.MappedTableColumns;
						aForeignKeyProps.ExternalPrimaryKeys = aForeignKey.ExternalPrimaryKeys;
						aForeignKeyProps.ActionOnDelete = this.OnDeleteComboBox.Text;
						aForeignKeyProps.ActionOnUpdate = this.OnUpdateComboBox.Text;
					}
				}
			}
			catch(Exception ex)
			{
				VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.UV).TraceError, ex.StackTrace);
				VsaiDB2Trace.FncData(111, 1, ex.StackTrace);
			}
			VSTrace.ExitIf(VSTrace.GetTraceSwitch(VSComponent.UV).TraceInfo);
		}

		/// <summary>
		/// Refreshes the mapped table columns after the columns of the table have changed.
		/// Mapped columns that no longer exist are replaced by the new, unmatched columns.
		/// </summary>
		public void RefreshColumnMappings(SortedList newColumns, ref SortedList mappedColumns)
		{
			try
			{
				VSTrace.EnterIf(VSTrace.GetTraceSwitch(VSComponent.UV).TraceInfo);
				if (newColumns == null || mappedColumns == null)
					return;

				SortedList updatedMappings = null;
				TableWithColumns.CloneSortedListByReflection(mappedColumns, ref updatedMappings);
				SortedList unmatchedColumns = null;
				TableWithColumns.CloneSortedListByReflection(newColumns, ref unmatchedColumns);
				m_tableColumns = this.CopyMatchingEntries(unmatchedColumns);
				if (this.AreTableColumnsChanged(m_tableColumns))
				{
					this.dB2ColumnGridWidget3.ComboBoxEntries = m_tableColumns;
					this.dB2ColumnGridWidget3.fillInTheComboBoxEntries();
				}

				int aPosition = -1;
				ArrayList unmatchedRows = new ArrayList();
				for (int aRow = 0; aRow < mappedColumns.Count; aRow++)
				{
					aPosition = -1;
					if (Core.ContainsMatch(newColumns, mappedColumns.GetByIndex(aRow), out aPosition))
					{
						unmatchedColumns.Remove(aPosition);
					}
					else
					{
						unmatchedRows.Add(aRow);
					}
				}

				int nextColumn = 0;
				foreach (int aRow in unmatchedRows)
				{
					ColumnObject aColumn = null;
					string newName = null;
					if (unmatchedColumns.Count > 0)
					{
						if (nextColumn < unmatchedColumns.Count)
						{
							aColumn = unmatchedColumns.GetByIndex(nextColumn++) as ColumnObject;
						}
						else
						{
							aColumn = newColumns.GetByIndex(0) as ColumnObject;
						}
					}

					if (aColumn != null && aColumn.Name != null)
					{
						newName = aColumn.Name;
					}
					else if (unmatchedColumns.Count == 0)
					{
						newName = "";
					}

					if (newName != null)
					{
						updatedMappings.SetByIndex(aRow, newName);
						this.dB2ColumnGridWidget3.SetTheValueForAGridCell(aRow, 1, newName);
					}
				}
				mappedColumns = updatedMappings;
			}
			catch(Exception ex)
			{
				VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.UV).TraceError, ex.StackTrace);
				VsaiDB2Trace.FncData(112, 1, ex.StackTrace);
			}
			VSTrace.ExitIf(VSTrace.GetTraceSwitch(VSComponent.UV).TraceInfo);
		}

		/// <summary>
		/// This method returns the input columns in the form of a SortedList from a sortedList of Column objects.
		/// </summary>
		/// <param name="sortedList"></param>
		/// <returns></returns>
		public SortedList CopyMatchingEntries(SortedList sortedList)
		{
			SortedList newSortedList = null;
			try
			{
				if(sortedList != null)
				{
					if(sortedList.Count == 0)
					{
						return null;
					}
					ColumnObject tempColumn = null;
					newSortedList = new SortedList();
					IEnumerator keys = sortedList.Keys.GetEnumerator();
					while(keys.MoveNext())
					{
						tempColumn = sortedList[keys.Current] as ColumnObject;
						if(tempColumn != null)
						{
							newSortedList.Add(keys.Current, (object)tempColumn.Name);
						}
					}
			    }
			}
			catch(Exception ex)
			{
				VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.IBMVSDC).TraceError, ex.Message);
				VsaiDB2Trace.FncData(113, 1, ex.Message);
			}
			return newSortedList;
		}


		/// <summary>
		/// Checks whether the given columns differ from the entries shown in the mapping grid.
		/// </summary>
		/// <returns>return <code>true</code> if the columns have changed, 
		/// <code> false </code>otherwise.</returns>
		private bool AreTableColumnsChanged(SortedList inputColumns)
		{
			
			IEnumerator inputEnumeratorTag  = null;
			string currentValue  = null;
			string previousValue  = null;
			bool flag  =false;
			
			try
			{
				SortedList outputColumns = this.dB2ColumnGridWidget3.ComboBoxEntries;
				if(outputColumns == null || inputColumns == null)
				{
					return false;
				}

				if(outputColumns.Count == 0 && inputColumns.Count == 0)
				{
					return false;
				}
				
				if(inputColumns.Count != outputColumns.Count)
				{
					return true;
				}
				inputEnumeratorTag = inputColumns.Keys.GetEnumerator();
				while(inputEnumeratorTag.MoveNext())
				{
					previousValue = (string)inputColumns[inputEnumeratorTag.Current];
					if(previousValue == null)
					{
						continue;
					}

					if(!outputColumns.ContainsKey(inputEnumeratorTag.Current))
					{
						flag = true;
						break;
					}
						
					currentValue = (string)outputColumns[inputEnumeratorTag.Current];
						
					if(string.Compare(currentValue, previousValue, false) != 0)
					{
						flag = true;
						break;
					}
				}
			}
			catch(Exception ex)
			{
				VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.IBMVSDC).TraceError
					, ex.Message);
				VsaiDB2Trace.FncData(114, 1,
					ex.Message);
			}
			
			return flag;
		}		
		#endregion
	}
}
