using System;
using System.Collections;

namespace IBM.Data.Tools.DataType.Common
{
	/// <summary>
	/// The DB2 data types a column of a table can have, by their catalog names (SYSCAT.COLUMNS
	/// TYPENAME), and how a column definition writes them: a string or LOB type with its
	/// length, CHARACTER(10), CLOB(1048576); DECIMAL with its precision and scale,
	/// DECIMAL(7,2); DECFLOAT with its precision (16 or 34); any other by its name.
	/// </summary>
	public class VSColumnTypes
	{
		/// <summary>
		/// The types offered for a column, by name.
		/// </summary>
		public static readonly string[] TableColumnTypes = {
			"BIGINT", "BLOB", "CHARACTER", "CLOB", "DATE", "DBCLOB", "DECFLOAT", "DECIMAL", "DOUBLE", "GRAPHIC",
			"INTEGER", "REAL", "SMALLINT", "TIME", "TIMESTAMP", "VARCHAR", "VARGRAPHIC", "XML"
		};

		// Types written with a length (or precision), and the length a new column of the type gets.
		private static readonly Hashtable defaultLengths = new Hashtable();

		static VSColumnTypes()
		{
			defaultLengths["CHARACTER"] = 1;
			defaultLengths["CHAR"] = 1;
			defaultLengths["VARCHAR"] = 20;
			defaultLengths["GRAPHIC"] = 1;
			defaultLengths["VARGRAPHIC"] = 20;
			defaultLengths["CLOB"] = 1048576;
			defaultLengths["BLOB"] = 1048576;
			defaultLengths["DBCLOB"] = 1048576;
			defaultLengths["DECIMAL"] = 5;
			defaultLengths["DEC"] = 5;
			defaultLengths["NUMERIC"] = 5;
			defaultLengths["DECFLOAT"] = 34;
		}

		private static string Key(string typeName)
		{
			return typeName == null ? "" : typeName.Trim().ToUpperInvariant();
		}

		/// <summary>
		/// Whether a column of the type has a length (or precision).
		/// </summary>
		public static bool HasLength(string typeName)
		{
			return defaultLengths.ContainsKey(Key(typeName));
		}

		/// <summary>
		/// Whether a column of the type has a scale (DECIMAL).
		/// </summary>
		public static bool HasScale(string typeName)
		{
			string key = Key(typeName);
			return key == "DECIMAL" || key == "DEC" || key == "NUMERIC";
		}

		/// <summary>
		/// The length a new column of the type gets; 0 for a type without one.
		/// </summary>
		public static int DefaultLength(string typeName)
		{
			object length = defaultLengths[Key(typeName)];
			return length == null ? 0 : (int)length;
		}

		/// <summary>
		/// The type as a column definition writes it; a length (or precision) of 0 is left out,
		/// the server then taking its default.
		/// </summary>
		public static string TypeText(string typeName, int length, int scale)
		{
			string name = Key(typeName);
			if (!HasLength(name) || length <= 0)
				return name;
			if (HasScale(name))
				return name + "(" + length + "," + Math.Max(0, scale) + ")";
			return name + "(" + length + ")";
		}
	}
}
