using IBM.Data.Tools.DataType.Common;

namespace IBM.Data.Tools.IBMObjects
{
	/// <summary>
	/// A column of a table or view: its name (Name), data type and whether it takes nulls, and
	/// whether it is a column of the table's primary key (the rest of it: ColumnEntry).
	/// </summary>
	public class ColumnObject : ColumnEntry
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

		/// <summary>
		/// The name of the column's data type (the same as GetDataType).
		/// </summary>
		public string DataTypeName()
		{
			return GetDataType();
		}

		public bool IsNullable()
		{
			return nullable;
		}

		/// <summary>
		/// Gives the column the data type of that name (INTEGER, VARCHAR, ...).
		/// </summary>
		public void SetDataType(string typeName)
		{
			dataType = new VSDataType(typeName);
		}

		public void SetNullable(bool nullable)
		{
			this.nullable = nullable;
		}

		/// <summary>
		/// Whether the column is one of the primary key's.
		/// </summary>
		public bool IsKeySelected()
		{
			return keySelected;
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
