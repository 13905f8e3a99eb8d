using System.ComponentModel;
using System.Windows.Forms;

namespace IBM.Data.Tools.GUI.Designers.DataView
{
	/// <summary>
	/// What the XML column page shows of the cell it edits: its table, column and row, and the
	/// schemas of the database (whose XML schemas can validate it).
	/// </summary>
	public class XMLValidationProperties
	{
		private ListBox schemaList = null;
		private string tableName = "";
		private string tableSchema = "";
		private string columnName = "";
		private string row = "";

		[Browsable(false)]
		public ListBox SchemaList
		{
			get { return schemaList; }
			set { schemaList = value; }
		}

		[ReadOnly(true)]
		public string TableSchema
		{
			get { return tableSchema; }
			set { tableSchema = value; }
		}

		[ReadOnly(true)]
		public string TableName
		{
			get { return tableName; }
			set { tableName = value; }
		}

		[ReadOnly(true)]
		public string ColumnName
		{
			get { return columnName; }
			set { columnName = value; }
		}

		[ReadOnly(true)]
		public string Row
		{
			get { return row; }
			set { row = value; }
		}
	}
}
