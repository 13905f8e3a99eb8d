namespace IBM.Data.Tools.DataType.Common
{
	/// <summary>
	/// A data type of DB2, as a column has it.
	/// </summary>
	public class VSDataType
	{
		/// <summary>
		/// The type of a cursor parameter (DB2 9.7 and later).
		/// </summary>
		public const string SQL_TYPE_CURSOR = "CURSOR";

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
