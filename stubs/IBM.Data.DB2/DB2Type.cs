// Stand-in for IBM's DB2 .NET provider (IBM.Data.DB2): the DB2 data types the project names.
// The commands hand on to Npgsql (PostgreSQL); Db2TypeMap maps these to PostgreSQL types.
namespace IBM.Data.DB2
{
	public enum DB2Type
	{
		SmallInt = 1,
		Integer = 2,
		BigInt = 3,
		Real = 4,
		Double = 5,
		Float = 6,
		Decimal = 7,
		Numeric = 8,
		Date = 9,
		Time = 10,
		Timestamp = 11,
		Char = 12,
		VarChar = 13,
		LongVarChar = 14,
		Binary = 15,
		VarBinary = 16,
		LongVarBinary = 17,
		VarGraphic = 19,
		LongVarGraphic = 20,
		Clob = 21,
		Blob = 22,
		Xml = 26,
		DecimalFloat = 28
	}
}
