namespace IBM.Data.Tools.DataType.Common
{
	/// <summary>
	/// A data type of DB2, as a column has it.
	/// </summary>
	public class VSDataType
	{
		private string typeName;

		public VSDataType(string typeName)
		{
			this.typeName = typeName == null ? "" : typeName;
		}

		/// <summary>
		/// The name of the type, as the catalog writes it (INTEGER, VARCHAR, XML, ...).
		/// </summary>
		public string GetTypeName()
		{
			return typeName;
		}
	}
}
