using System.Collections;

using IBM.Data.DB2;

namespace IBM.Data.Tools.Util
{
	/// <summary>
	/// Reads DB2 data types as a type text writes them (VARCHAR(40), DECIMAL(9,2), CHAR(16) FOR
	/// BIT DATA): the type's code (DB2Type, -1 for a type it does not know), and what the type
	/// is written with.
	/// </summary>
	public class DataTypeParser
	{
		private static readonly Hashtable codes = new Hashtable();

		static DataTypeParser()
		{
			object[] names = {
				"SMALLINT", DB2Type.SmallInt, "INTEGER", DB2Type.Integer, "INT", DB2Type.Integer, "BIGINT", DB2Type.BigInt,
				"REAL", DB2Type.Real, "DOUBLE", DB2Type.Double, "DOUBLE PRECISION", DB2Type.Double, "FLOAT", DB2Type.Float,
				"DECIMAL", DB2Type.Decimal, "DEC", DB2Type.Decimal, "NUMERIC", DB2Type.Numeric, "DECFLOAT", DB2Type.DecimalFloat,
				"DATE", DB2Type.Date, "TIME", DB2Type.Time, "TIMESTAMP", DB2Type.Timestamp,
				"CHAR", DB2Type.Char, "CHARACTER", DB2Type.Char, "VARCHAR", DB2Type.VarChar, "LONG VARCHAR", DB2Type.LongVarChar,
				"BINARY", DB2Type.Binary, "VARBINARY", DB2Type.VarBinary, "GRAPHIC", DB2Type.VarGraphic, "VARGRAPHIC", DB2Type.VarGraphic,
				"CLOB", DB2Type.Clob, "DBCLOB", DB2Type.Clob, "BLOB", DB2Type.Blob, "XML", DB2Type.Xml };
			for (int i = 0; i < names.Length; i += 2)
				codes[names[i]] = (int)(DB2Type)names[i + 1];
		}

		/// <summary>
		/// The code of a type (its text, any size in parentheses after its name), the name of the
		/// type without its size, and whether it is FOR BIT DATA (written so, or forBitData).
		/// precScale (a precision and scale written apart) does not change these.
		/// </summary>
		public static ArrayList ParseType(string type, string precScale, bool forBitData)
		{
			string text = type == null ? "" : type.Trim().ToUpperInvariant();
			if (text.EndsWith("FOR BIT DATA"))
			{
				forBitData = true;
				text = text.Substring(0, text.Length - "FOR BIT DATA".Length).TrimEnd();
			}
			int size = text.IndexOf('(');
			string name = (size < 0 ? text : text.Substring(0, size)).Trim();
			object code = codes[name];
			return new ArrayList(new object[] { code == null ? -1 : (int)code, name, forBitData });
		}

		/// <summary>
		/// What a type of that code is written with: a precision and scale, a length, and whether
		/// it can be FOR BIT DATA.
		/// </summary>
		public static bool[] GetTypeOptions(int code)
		{
			DB2Type type = (DB2Type)code;
			bool precisionScale = type == DB2Type.Decimal || type == DB2Type.Numeric;
			bool bitData = type == DB2Type.Char || type == DB2Type.VarChar || type == DB2Type.LongVarChar;
			bool length = bitData && type != DB2Type.LongVarChar || type == DB2Type.Binary || type == DB2Type.VarBinary
				|| type == DB2Type.VarGraphic || type == DB2Type.Clob || type == DB2Type.Blob;
			return new bool[] { precisionScale, length, bitData };
		}
	}
}
