// Stand-in for IBM's DB2 .NET provider (IBM.Data.DB2), handing on to Npgsql: reads the rows of a
// DB2Command, wrapping an NpgsqlDataReader. GetSchemaTable is Npgsql's, with ProviderType holding the
// column's DB2Type as an int.
using System;
using System.Collections;
using System.Data;
using System.Data.Common;
using Npgsql;
using Npgsql.Schema;

namespace IBM.Data.DB2
{
	public class DB2DataReader : DbDataReader
	{
		private readonly NpgsqlDataReader inner;
		private readonly NpgsqlCommand command;

		internal DB2DataReader(NpgsqlDataReader inner, NpgsqlCommand command)
		{
			this.inner = inner;
			this.command = command;
		}

		public override bool Read()
		{
			try
			{
				return inner.Read();
			}
			catch (NpgsqlException e)
			{
				throw DB2Exception.Wrap(e);
			}
		}

		/// <summary>
		/// The reader describes its statement's result without running it (CommandBehavior.SchemaOnly).
		/// </summary>
		internal bool SchemaOnly;

		public override bool NextResult()
		{
			// Npgsql waits in vain for the next result of a schema-only reader whose statement
			// returns no rows (an INSERT, UPDATE or DELETE): there is none.
			if (SchemaOnly && inner.FieldCount == 0)
			{
				return false;
			}
			try
			{
				return inner.NextResult();
			}
			catch (NpgsqlException e)
			{
				throw DB2Exception.Wrap(e);
			}
		}

		public override void Close()
		{
			inner.Close();
			command.Dispose();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				Close();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Npgsql's schema table (ColumnName, ColumnOrdinal, DataType, AllowDBNull, BaseSchemaName,
		/// BaseTableName, BaseColumnName, IsKey, ...; DB2Command always asks for key info) with
		/// ProviderType replaced by the DB2Type of the column as an int: a table column of a DB2-named
		/// domain (CLOB, BLOB, ...) reports that DB2 type. BaseCatalogName is left empty, as DB2 names
		/// have no catalog part (a command builder would otherwise prefix it).
		/// </summary>
		public override DataTable GetSchemaTable()
		{
			DataTable table;
			System.Collections.ObjectModel.ReadOnlyCollection<NpgsqlDbColumn> columns;
			try
			{
				table = inner.GetSchemaTable();
				columns = inner.GetColumnSchema();
			}
			catch (NpgsqlException e)
			{
				throw DB2Exception.Wrap(e);
			}
			if (table == null)
			{
				return null;
			}
			int ordinal = table.Columns.Count;
			if (table.Columns.Contains("ProviderType"))
			{
				ordinal = table.Columns["ProviderType"].Ordinal;
				table.Columns.Remove("ProviderType");
			}
			DataColumn providerType = table.Columns.Add("ProviderType", typeof(int));
			providerType.SetOrdinal(ordinal);
			for (int i = 0; i < table.Rows.Count && i < columns.Count; i++)
			{
				table.Rows[i]["ProviderType"] = (int)Db2TypeMap.FromPostgres(columns[i].PostgresType.InternalName);
				table.Rows[i]["BaseCatalogName"] = DBNull.Value;
			}
			return table;
		}

		public override object this[int ordinal] { get { return GetValue(ordinal); } }
		public override object this[string name] { get { return GetValue(GetOrdinal(name)); } }
		public override int Depth { get { return inner.Depth; } }
		public override int FieldCount { get { return inner.FieldCount; } }
		public override bool HasRows { get { return inner.HasRows; } }
		public override bool IsClosed { get { return inner.IsClosed; } }
		public override int RecordsAffected { get { return inner.RecordsAffected; } }
		public override bool GetBoolean(int ordinal) { return inner.GetBoolean(ordinal); }
		public override byte GetByte(int ordinal) { return inner.GetByte(ordinal); }
		public override long GetBytes(int ordinal, long dataOffset, byte[] buffer, int bufferOffset, int length) { return inner.GetBytes(ordinal, dataOffset, buffer, bufferOffset, length); }
		public override char GetChar(int ordinal) { return inner.GetChar(ordinal); }
		public override long GetChars(int ordinal, long dataOffset, char[] buffer, int bufferOffset, int length) { return inner.GetChars(ordinal, dataOffset, buffer, bufferOffset, length); }
		public override string GetDataTypeName(int ordinal) { return inner.GetDataTypeName(ordinal); }
		public override DateTime GetDateTime(int ordinal) { return inner.GetDateTime(ordinal); }
		public override decimal GetDecimal(int ordinal) { return inner.GetDecimal(ordinal); }
		public override double GetDouble(int ordinal) { return inner.GetDouble(ordinal); }
		public override IEnumerator GetEnumerator() { return new DbEnumerator(this); }
		public override Type GetFieldType(int ordinal) { return inner.GetFieldType(ordinal); }
		public override float GetFloat(int ordinal) { return inner.GetFloat(ordinal); }
		public override Guid GetGuid(int ordinal) { return inner.GetGuid(ordinal); }
		public override short GetInt16(int ordinal) { return inner.GetInt16(ordinal); }
		public override int GetInt32(int ordinal) { return inner.GetInt32(ordinal); }
		public override long GetInt64(int ordinal) { return inner.GetInt64(ordinal); }
		public override string GetName(int ordinal) { return inner.GetName(ordinal); }
		public override int GetOrdinal(string name) { return inner.GetOrdinal(name); }
		public override string GetString(int ordinal) { return inner.GetString(ordinal); }
		public override object GetValue(int ordinal) { return inner.GetValue(ordinal); }
		public override int GetValues(object[] values) { return inner.GetValues(values); }
		public override bool IsDBNull(int ordinal) { return inner.IsDBNull(ordinal); }
	}
}
