namespace IBM.Data.Tools.IBMObjects
{
	/// <summary>
	/// A column of an existing table or view, taken to define another object (the import of
	/// columns): the column, and the table it is taken from (ParentTable, SCHEMA.NAME).
	/// </summary>
	public class DataMapColumnObject : ColumnObject
	{
		private string parentTable = "";

		public DataMapColumnObject(string parentTable, ColumnObject column) : base(column.Name, column.GetDataType(), column.IsNullable())
		{
			this.parentTable = parentTable == null ? "" : parentTable;
			Length = column.Length;
			Scale = column.Scale;
			DefaultValue = column.DefaultValue;
			Comment = column.Comment;
		}

		/// <summary>
		/// The table or view the column is taken from, as SCHEMA.NAME.
		/// </summary>
		public string ParentTable
		{
			get { return parentTable; }
		}
	}
}
