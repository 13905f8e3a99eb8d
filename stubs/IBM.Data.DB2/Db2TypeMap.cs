// Stand-in for IBM's DB2 .NET provider (IBM.Data.DB2), handing on to Npgsql: maps DB2Type to and from
// PostgreSQL types (by type name: built-in names and the DB2-named domains of stubs/setup.sql),
// NpgsqlDbType and DbType.
using System;
using System.Data;
using NpgsqlTypes;

namespace IBM.Data.DB2
{
	internal static class Db2TypeMap
	{
		/// <summary>The DB2 type for a PostgreSQL type name (pg_type.typname, or a domain's name).</summary>
		internal static DB2Type FromPostgres(string typeName)
		{
			switch (typeName)
			{
				case "int2": case "bool": return DB2Type.SmallInt;
				case "int4": return DB2Type.Integer;
				case "int8": return DB2Type.BigInt;
				case "float4": return DB2Type.Real;
				case "float8": case "DOUBLE": return DB2Type.Double;
				case "numeric": return DB2Type.Decimal;
				case "DECFLOAT": return DB2Type.DecimalFloat;
				case "date": case "DATE": return DB2Type.Date;
				case "time": case "timetz": return DB2Type.Time;
				case "timestamp": case "timestamptz": return DB2Type.Timestamp;
				case "bpchar": case "char": case "GRAPHIC": return DB2Type.Char;
				case "VARGRAPHIC": return DB2Type.VarGraphic;
				case "CLOB": case "DBCLOB": return DB2Type.Clob;
				case "bytea": case "BLOB": return DB2Type.Blob;
				case "VARBINARY": return DB2Type.VarBinary;
				case "xml": return DB2Type.Xml;
				default: return DB2Type.VarChar;
			}
		}

		internal static NpgsqlDbType ToNpgsql(DB2Type type)
		{
			switch (type)
			{
				case DB2Type.SmallInt: return NpgsqlDbType.Smallint;
				case DB2Type.Integer: return NpgsqlDbType.Integer;
				case DB2Type.BigInt: return NpgsqlDbType.Bigint;
				case DB2Type.Real: return NpgsqlDbType.Real;
				case DB2Type.Double: case DB2Type.Float: return NpgsqlDbType.Double;
				case DB2Type.Decimal: case DB2Type.Numeric: case DB2Type.DecimalFloat: return NpgsqlDbType.Numeric;
				case DB2Type.Date: return NpgsqlDbType.Date;
				case DB2Type.Time: return NpgsqlDbType.Time;
				case DB2Type.Timestamp: return NpgsqlDbType.Timestamp;
				case DB2Type.Char: return NpgsqlDbType.Char;
				case DB2Type.Clob: return NpgsqlDbType.Text;
				case DB2Type.Binary: case DB2Type.VarBinary: case DB2Type.LongVarBinary: case DB2Type.Blob: return NpgsqlDbType.Bytea;
				case DB2Type.Xml: return NpgsqlDbType.Xml;
				default: return NpgsqlDbType.Varchar;
			}
		}

		internal static DbType ToDbType(DB2Type type)
		{
			switch (type)
			{
				case DB2Type.SmallInt: return DbType.Int16;
				case DB2Type.Integer: return DbType.Int32;
				case DB2Type.BigInt: return DbType.Int64;
				case DB2Type.Real: return DbType.Single;
				case DB2Type.Double: case DB2Type.Float: return DbType.Double;
				case DB2Type.Decimal: case DB2Type.Numeric: case DB2Type.DecimalFloat: return DbType.Decimal;
				case DB2Type.Date: return DbType.Date;
				case DB2Type.Time: return DbType.Time;
				case DB2Type.Timestamp: return DbType.DateTime;
				case DB2Type.Char: return DbType.StringFixedLength;
				case DB2Type.Binary: case DB2Type.VarBinary: case DB2Type.LongVarBinary: case DB2Type.Blob: return DbType.Binary;
				case DB2Type.Xml: return DbType.Xml;
				default: return DbType.String;
			}
		}

		internal static DB2Type FromDbType(DbType type)
		{
			switch (type)
			{
				case DbType.Boolean: case DbType.Byte: case DbType.SByte: case DbType.Int16: return DB2Type.SmallInt;
				case DbType.Int32: case DbType.UInt16: return DB2Type.Integer;
				case DbType.Int64: case DbType.UInt32: case DbType.UInt64: return DB2Type.BigInt;
				case DbType.Single: return DB2Type.Real;
				case DbType.Double: return DB2Type.Double;
				case DbType.Decimal: case DbType.Currency: case DbType.VarNumeric: return DB2Type.Decimal;
				case DbType.Date: return DB2Type.Date;
				case DbType.Time: return DB2Type.Time;
				case DbType.DateTime: case DbType.DateTime2: case DbType.DateTimeOffset: return DB2Type.Timestamp;
				case DbType.AnsiStringFixedLength: case DbType.StringFixedLength: return DB2Type.Char;
				case DbType.Binary: return DB2Type.Blob;
				case DbType.Xml: return DB2Type.Xml;
				default: return DB2Type.VarChar;
			}
		}

		/// <summary>The DB2 type a value of this CLR type is sent as, when a parameter has none set.</summary>
		internal static DB2Type FromValue(object value)
		{
			if (value == null || value is DBNull)
			{
				return DB2Type.VarChar;
			}
			return FromDbType(FromClr(value.GetType()));
		}

		private static DbType FromClr(Type t)
		{
			if (t == typeof(short) || t == typeof(bool) || t == typeof(byte)) return DbType.Int16;
			if (t == typeof(int)) return DbType.Int32;
			if (t == typeof(long)) return DbType.Int64;
			if (t == typeof(float)) return DbType.Single;
			if (t == typeof(double)) return DbType.Double;
			if (t == typeof(decimal)) return DbType.Decimal;
			if (t == typeof(DateTime)) return DbType.DateTime;
			if (t == typeof(TimeSpan)) return DbType.Time;
			if (t == typeof(byte[])) return DbType.Binary;
			return DbType.String;
		}
	}
}
