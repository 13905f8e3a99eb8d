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

		/// <summary>
		/// DB2 for z/OS's timestamp with a time zone, and its length in bytes (that of
		/// TIMESTAMP(6), 10, and 2 of the time zone).
		/// </summary>
		public const string SQL_TYPE_TIMESTAMP_WITH_TIMEZONE = "TIMESTAMP WITH TIME ZONE";
		public const int SQL_DEFAULT_TIMESTAMP_WITH_TIMEZONE_LENGTH = 12;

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
