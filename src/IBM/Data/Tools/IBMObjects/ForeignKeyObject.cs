using System.Collections;

using IBM.Data.Tools.Property;

namespace IBM.Data.Tools.IBMObjects
{
	/// <summary>
	/// A foreign key of a table: its columns (ListOfColumns, ColumnObject by position), the
	/// parent table (ReferencedSchema.ReferencedTable) and the parent's key columns that they
	/// match, by position (ReferencedColumns, names), and what a delete or update of a parent row
	/// does (DeleteRule NO ACTION, RESTRICT, CASCADE or SET NULL; UpdateRule NO ACTION or
	/// RESTRICT).
	/// </summary>
	public class ForeignKeyObject : TableWithColumns, IForeignKey
	{
		private string referencedSchema = "";
		private string referencedTable = "";
		private SortedList referencedColumns = new SortedList();
		private string deleteRule = "NO ACTION";
		private string updateRule = "NO ACTION";

		public string ReferencedSchema
		{
			get { return referencedSchema; }
			set { referencedSchema = value == null ? "" : value; }
		}

		public string ReferencedTable
		{
			get { return referencedTable; }
			set { referencedTable = value == null ? "" : value; }
		}

		public SortedList ReferencedColumns
		{
			get { return referencedColumns; }
			set { referencedColumns = value == null ? new SortedList() : value; }
		}

		public string DeleteRule
		{
			get { return deleteRule; }
			set { deleteRule = value; }
		}

		public string UpdateRule
		{
			get { return updateRule; }
			set { updateRule = value; }
		}

		public override object Clone()
		{
			ForeignKeyObject copy = (ForeignKeyObject)base.Clone();
			copy.referencedColumns = new SortedList(referencedColumns);
			return copy;
		}

		/// <summary>
		/// Properties for a new foreign key: their key is a copy of this one with no columns, to
		/// be added.
		/// </summary>
		public override object GetPropertyClass()
		{
			ForeignKeyObject key = (ForeignKeyObject)Clone();
			key.ListOfColumns = null;
			key.ReferencedColumns = null;
			key.SetActionFlag(ACTION_FLAG.ACTION_ADD.ToString());
			ForeignKeyProperties properties = new ForeignKeyProperties();
			properties.ContainedObject = key;
			return properties;
		}
	}
}
