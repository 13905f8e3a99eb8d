using IBM.Data.Tools.DataType.Common;

namespace IBM.Data.Tools.IBMObjects
{
	/// <summary>
	/// A column of a table or view: its name (Name), data type and whether it takes nulls, and
	/// whether it is a column of the table's primary key.
	/// </summary>
	public class ColumnObject : Core
	{
		private VSDataType dataType = new VSDataType("");
		private bool nullable = true;
		private bool keySelected = false;

		public ColumnObject()
		{
		}

		public ColumnObject(string name, string dataType, bool nullable)
		{
			Name = name;
			this.dataType = new VSDataType(dataType);
			this.nullable = nullable;
		}

		public VSDataType DataType
		{
			get { return dataType; }
		}

		/// <summary>
		/// The name of the column's data type, as the catalog writes it (INTEGER, VARCHAR, ...).
		/// </summary>
		public string GetDataType()
		{
			return dataType.GetTypeName();
		}

		public bool IsNullable()
		{
			return nullable;
		}

		/// <summary>
		/// Marks the column as one of the primary key's, or not.
		/// </summary>
		public void SetKeySelected(bool selected)
		{
			keySelected = selected;
		}
	}
}
