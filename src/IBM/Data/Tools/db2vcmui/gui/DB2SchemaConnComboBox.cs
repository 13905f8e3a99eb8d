using System;
using System.Data;
using System.Windows.Forms;

using IBM.Data.Tools.Provider.Common;

namespace IBM.Data.Tools.db2vcmui.gui
{
	/// <summary>
	/// A box to type a schema name in or pick one of the schemas of a connection.
	/// </summary>
	public class DB2SchemaConnComboBox : UserControl
	{
		public delegate void DB2SchemaChangedDelegate(object sender, string schemaName);

		/// <summary>
		/// The schema typed or picked changed (to that name).
		/// </summary>
		public event DB2SchemaChangedDelegate OnDB2SchemaChanged;

		private ComboBox schemaBox = new ComboBox();
		private string currentConnXml = null;

		public DB2SchemaConnComboBox()
		{
			schemaBox.Dock = DockStyle.Fill;
			schemaBox.TextChanged += new EventHandler(SchemaBox_TextChanged);
			Controls.Add(schemaBox);
			Height = schemaBox.Height;
		}

		/// <summary>
		/// Lists the schemas of the IDE's data connection that the connection XML describes.
		/// </summary>
		public void PopulateTheSchemaComboBox(string connectionXml)
		{
			CurrentConnXML = connectionXml;
			if (IBM.Data.Tools.GUI.Designers.IBMVSDesignerManager.DataConnection != null)
				PopulateTheSchemaComboBox(IBM.Data.Tools.GUI.Designers.IBMVSDesignerManager.DataConnection.VsConnInst);
		}

		/// <summary>
		/// As high as its box, however wide it is laid out.
		/// </summary>
		public override System.Drawing.Size GetPreferredSize(System.Drawing.Size proposedSize)
		{
			return new System.Drawing.Size(Math.Max(proposedSize.Width, schemaBox.PreferredSize.Width), schemaBox.PreferredSize.Height);
		}

		private void SchemaBox_TextChanged(object sender, EventArgs e)
		{
			if (OnDB2SchemaChanged != null)
				OnDB2SchemaChanged(this, schemaBox.Text);
		}

		/// <summary>
		/// The description of the connection whose schemas are listed.
		/// </summary>
		public string CurrentConnXML
		{
			get { return currentConnXml; }
			set { currentConnXml = value; }
		}

		/// <summary>
		/// The schema typed or picked (the same as DB2SchemaName).
		/// </summary>
		public string CurrentValue
		{
			get { return DB2SchemaName; }
			set { DB2SchemaName = value; }
		}

		public ComboBox SchemaBoxComboBox
		{
			get { return schemaBox; }
		}

		/// <summary>
		/// The schema typed or picked.
		/// </summary>
		public string DB2SchemaName
		{
			get { return schemaBox.Text; }
			set { schemaBox.Text = value; }
		}

		/// <summary>
		/// Lists the schemas of the connection's database (SYSCAT.SCHEMATA), keeping the text.
		/// </summary>
		public void PopulateTheSchemaComboBox(VSConnection connection)
		{
			string text = schemaBox.Text;
			DataTable schemas = connection.CreateCommand("SELECT SCHEMANAME FROM SYSCAT.SCHEMATA ORDER BY SCHEMANAME", CommandType.Text)
				.GetDataTable(VSTransactionOption.Rollback);
			schemaBox.Items.Clear();
			foreach (DataRow row in schemas.Rows)
				schemaBox.Items.Add(row[0]);
			schemaBox.Text = text;
			schemasConnection = connection;
		}

		// The connection whose schemas are listed.
		private VSConnection schemasConnection = null;

		/// <summary>
		/// The schemas listed, in their order (keys 0, 1, ...).
		/// </summary>
		public System.Collections.SortedList ListOfSchemaObjects
		{
			get
			{
				System.Collections.SortedList schemas = new System.Collections.SortedList();
				foreach (object schema in schemaBox.Items)
					schemas.Add(schemas.Count, schema);
				return schemas;
			}
		}

		/// <summary>
		/// Lists a schema too (once).
		/// </summary>
		public void AddSchema(string schema)
		{
			if (schema != null && !schemaBox.Items.Contains(schema))
				schemaBox.Items.Add(schema);
		}

		/// <summary>
		/// The table of that schema and name of the listed schemas' connection, with its columns
		/// (SYSCAT.TABLES, SYSCAT.COLUMNS); null when there is no such table.
		/// </summary>
		public IBM.Data.Tools.IBMObjects.TableObject GetTheTable(string schema, string name)
		{
			if (schemasConnection == null || schema == null || name == null)
				return null;
			VSCommand command = schemasConnection.CreateCommand("SELECT TABNAME FROM SYSCAT.TABLES WHERE TABSCHEMA = ? AND TABNAME = ? AND TYPE = 'T'", CommandType.Text);
			command.DbCommandInst.Parameters.Add(new IBM.Data.DB2.DB2Parameter("schema", IBM.Data.DB2.DB2Type.VarChar) { Value = schema });
			command.DbCommandInst.Parameters.Add(new IBM.Data.DB2.DB2Parameter("name", IBM.Data.DB2.DB2Type.VarChar) { Value = name });
			if (command.GetDataTable(VSTransactionOption.Rollback).Rows.Count == 0)
				return null;
			IBM.Data.Tools.IBMObjects.TableObject table = new IBM.Data.Tools.IBMObjects.TableObject(schema, name);
			table.Parent = schemasConnection.DataConn;
			table.RefreshColumns();
			return table;
		}
	}
}
