using System.Collections;

using IBM.Data.Tools.IBMObjects;

namespace IBM.Data.Tools.db2vcmui.gui
{
	/// <summary>
	/// A foreign key as the foreign key widget edits it: its name, the parent table
	/// (SchemaName.TableName, ExternalTable), the parent's key columns (ExternalPrimaryKeys) and
	/// the columns of the table that match them, by position (MappedTableColumns), and the rules
	/// of a delete and an update of a parent row.
	/// </summary>
	public class ForeignKeyClass
	{
		private int maxChars;
		private string foreignKeyName = "";
		private string schemaName = "";
		private string tableName = "";
		private string onDelete = "NO ACTION";
		private string onUpdate = "NO ACTION";
		private SortedList externalPrimaryKeys = new SortedList();
		private SortedList mappedTableColumns = new SortedList();
		private TableObject externalTable = null;

		/// <summary>
		/// A foreign key whose names are at most maxChars long (longer ones are cut).
		/// </summary>
		public ForeignKeyClass(int maxChars)
		{
			this.maxChars = maxChars;
		}

		public string ForeignKeyName
		{
			get { return foreignKeyName; }
			set { foreignKeyName = Cut(value); }
		}

		public string SchemaName
		{
			get { return schemaName; }
			set { schemaName = Cut(value); }
		}

		public string TableName
		{
			get { return tableName; }
			set { tableName = Cut(value); }
		}

		public string OnDelete
		{
			get { return onDelete; }
			set { onDelete = value == null ? "" : value; }
		}

		public string OnUpdate
		{
			get { return onUpdate; }
			set { onUpdate = value == null ? "" : value; }
		}

		public SortedList ExternalPrimaryKeys
		{
			get { return externalPrimaryKeys; }
		}

		public SortedList MappedTableColumns
		{
			get { return mappedTableColumns; }
		}

		public TableObject ExternalTable
		{
			get { return externalTable; }
			set { externalTable = value; }
		}

		private string Cut(string name)
		{
			if (name == null)
				return "";
			return maxChars > 0 && name.Length > maxChars ? name.Substring(0, maxChars) : name;
		}
	}
}
