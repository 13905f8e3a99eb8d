using System.Collections;
using System.ComponentModel;

namespace IBM.Data.Tools.Property
{
	/// <summary>
	/// The properties of a foreign key of a table: its columns (Columns) match, by position, the
	/// key columns of its parent table (ExternalPrimaryKeys); the foreign key widget of the keys
	/// view edits them, with the rules of a delete and an update of a parent row.
	/// </summary>
	public class ForeignKeyProperties : TableKeyProperties
	{
		private string actionOnDelete = "NO ACTION";
		private string actionOnUpdate = "NO ACTION";
		private SortedList externalPrimaryKeys = new SortedList();
		private string foreignKeyTableName = "";
		private string foreignKeyTableSchema = "";

		[Category("KEY_PROP_PARENT")]
		[DisplayName("KEY_PROP_PARENT_SCHEMA")]
		[Description("KEY_PROP_PARENT_SCHEMA_DESC")]
		[ReadOnly(true)]
		public string ForeignKeyTableSchema
		{
			get { return foreignKeyTableSchema; }
			set { foreignKeyTableSchema = value == null ? "" : value; }
		}

		[Category("KEY_PROP_PARENT")]
		[DisplayName("KEY_PROP_PARENT_TABLE")]
		[Description("KEY_PROP_PARENT_TABLE_DESC")]
		[ReadOnly(true)]
		public string ForeignKeyTableName
		{
			get { return foreignKeyTableName; }
			set { foreignKeyTableName = value == null ? "" : value; }
		}

		/// <summary>
		/// The names of the parent's key columns, in the order of the foreign key's columns.
		/// </summary>
		[Browsable(false)]
		public SortedList ExternalPrimaryKeys
		{
			get { return externalPrimaryKeys; }
			set { externalPrimaryKeys = value == null ? new SortedList() : value; }
		}

		[Category("KEY_PROP_PARENT")]
		[DisplayName("KEY_PROP_PARENT_COLUMNS")]
		[Description("KEY_PROP_PARENT_COLUMNS_DESC")]
		[ReadOnly(true)]
		public string ParentColumnNames
		{
			get { return Join(externalPrimaryKeys); }
		}

		[Category("KEY_PROP_PARENT")]
		[DisplayName("KEY_PROP_ON_DELETE")]
		[Description("KEY_PROP_ON_DELETE_DESC")]
		[ReadOnly(true)]
		public string ActionOnDelete
		{
			get { return actionOnDelete; }
			set { actionOnDelete = value; }
		}

		[Category("KEY_PROP_PARENT")]
		[DisplayName("KEY_PROP_ON_UPDATE")]
		[Description("KEY_PROP_ON_UPDATE_DESC")]
		[ReadOnly(true)]
		public string ActionOnUpdate
		{
			get { return actionOnUpdate; }
			set { actionOnUpdate = value; }
		}
	}
}
