// Stand-in for IBM's DB2 .NET provider (IBM.Data.DB2), handing on to Npgsql: builds the insert,
// update and delete DB2Commands of a DB2DataAdapter from its select command (ADO.NET's
// DbCommandBuilder does the work on the schema table of DB2DataReader; markers are ?), and derives
// the parameters of a command from the PostgreSQL catalog.
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using Npgsql;

namespace IBM.Data.DB2
{
	public class DB2CommandBuilder : DbCommandBuilder
	{
		public DB2CommandBuilder()
		{
		}

		public DB2CommandBuilder(DB2DataAdapter adapter)
		{
			DataAdapter = adapter;
		}

		protected override void ApplyParameterInfo(DbParameter parameter, DataRow row, System.Data.StatementType statementType, bool whereClause)
		{
			object providerType = row["ProviderType"];
			if (providerType is int)
			{
				((DB2Parameter)parameter).DB2Type = (DB2Type)(int)providerType;
			}
		}

		protected override string GetParameterName(int parameterOrdinal)
		{
			return "p" + parameterOrdinal;
		}

		protected override string GetParameterName(string parameterName)
		{
			return parameterName;
		}

		protected override string GetParameterPlaceholder(int parameterOrdinal)
		{
			return "?";
		}

		protected override void SetRowUpdatingHandler(DbDataAdapter adapter)
		{
			DB2DataAdapter db2Adapter = (DB2DataAdapter)adapter;
			if (adapter == DataAdapter)
			{
				db2Adapter.RowUpdating -= OnRowUpdating;
			}
			else
			{
				db2Adapter.RowUpdating += OnRowUpdating;
			}
		}

		private void OnRowUpdating(object sender, RowUpdatingEventArgs e)
		{
			RowUpdatingHandler(e);
		}

		/// <summary>
		/// Fills command.Parameters (after clearing them) as the server describes them. For a stored
		/// procedure (CommandText SCHEMA.NAME or NAME): the routine's arguments from pg_proc, in order,
		/// with their names, directions (IN, OUT, INOUT) and DB2 types; arguments of a PostgreSQL
		/// function's result table are not parameters. For SQL text: one input parameter per ? marker,
		/// named PARAM1.., typed as PostgreSQL infers it (PREPARE, then pg_prepared_statements).
		/// The connection must be open.
		/// </summary>
		public static void DeriveParameters(DB2Command command)
		{
			DB2Connection connection = command.Connection;
			if (connection == null || connection.State != ConnectionState.Open)
			{
				throw new InvalidOperationException("The command's connection is not open.");
			}
			command.Parameters.Clear();
			try
			{
				if (command.CommandType == CommandType.StoredProcedure)
				{
					DeriveRoutineParameters(command);
				}
				else
				{
					DeriveStatementParameters(command);
				}
			}
			catch (NpgsqlException e)
			{
				throw DB2Exception.Wrap(e);
			}
		}

		private static void DeriveRoutineParameters(DB2Command command)
		{
			string[] routine = FindRoutine(command.Connection, command.CommandText);
			if (routine == null)
			{
				throw new DB2Exception("No routine named " + command.CommandText + " was found.", "42884", null);
			}
			const string sql =
				"SELECT coalesce(p.proargnames[a.ord], ''), coalesce(p.proargmodes[a.ord]::text, 'i'), t.typname " +
				"FROM pg_proc p CROSS JOIN LATERAL unnest(coalesce(p.proallargtypes, p.proargtypes::oid[])) WITH ORDINALITY AS a(typ, ord) " +
				"JOIN pg_type t ON t.oid = a.typ WHERE p.oid = @oid::oid ORDER BY a.ord";
			using (NpgsqlCommand cmd = new NpgsqlCommand(sql, command.Connection.Inner))
			{
				cmd.Parameters.AddWithValue("oid", long.Parse(routine[3]));
				using (NpgsqlDataReader reader = cmd.ExecuteReader())
				{
					while (reader.Read())
					{
						string mode = reader.GetString(1);
						if (mode == "t")
						{
							continue;
						}
						DB2Parameter parameter = new DB2Parameter();
						parameter.ParameterName = reader.GetString(0).Length > 0 ? reader.GetString(0) : "PARAM" + (command.Parameters.Count + 1);
						parameter.Direction = mode == "o" ? ParameterDirection.Output
							: mode == "b" ? ParameterDirection.InputOutput : ParameterDirection.Input;
						parameter.DB2Type = Db2TypeMap.FromPostgres(reader.GetString(2));
						parameter.IsNullable = true;
						command.Parameters.Add(parameter);
					}
				}
			}
		}

		private static void DeriveStatementParameters(DB2Command command)
		{
			NpgsqlConnection connection = command.Connection.Inner;
			int markers;
			string sql = Db2SqlText.Rewrite(command.CommandText, "$", out markers);
			using (NpgsqlCommand prepare = new NpgsqlCommand("PREPARE landanex_derive AS " + sql, connection))
			{
				prepare.ExecuteNonQuery();
			}
			try
			{
				const string types =
					"SELECT t.typname FROM pg_prepared_statements s CROSS JOIN LATERAL unnest(s.parameter_types) WITH ORDINALITY AS a(typ, ord) " +
					"JOIN pg_type t ON t.oid = a.typ::oid WHERE s.name = 'landanex_derive' ORDER BY a.ord";
				using (NpgsqlCommand cmd = new NpgsqlCommand(types, connection))
				using (NpgsqlDataReader reader = cmd.ExecuteReader())
				{
					while (reader.Read())
					{
						DB2Parameter parameter = new DB2Parameter();
						parameter.ParameterName = "PARAM" + (command.Parameters.Count + 1);
						parameter.DB2Type = Db2TypeMap.FromPostgres(reader.GetString(0));
						parameter.IsNullable = true;
						command.Parameters.Add(parameter);
					}
				}
			}
			finally
			{
				using (NpgsqlCommand deallocate = new NpgsqlCommand("DEALLOCATE landanex_derive", connection))
				{
					deallocate.ExecuteNonQuery();
				}
			}
		}

		/// <summary>
		/// Finds a routine (procedure or function) by its DB2 name: SCHEMA.NAME, or NAME looked up
		/// along the search path (the current schema first). Returns { schema, name, prokind ("p" for
		/// a procedure, "f" for a function), oid }, or null when there is none.
		/// </summary>
		internal static string[] FindRoutine(DB2Connection connection, string routineName)
		{
			List<string> parts = Db2SqlText.SplitName(routineName);
			if (parts.Count == 0)
			{
				return null;
			}
			const string sql =
				"SELECT n.nspname, p.proname, p.prokind::text, p.oid::text FROM pg_proc p JOIN pg_namespace n ON n.oid = p.pronamespace " +
				"WHERE p.proname = @name AND (n.nspname = @schema OR (@schema = '' AND n.nspname = ANY (current_schemas(false)))) " +
				"ORDER BY array_position(current_schemas(false), n.nspname::text), p.oid LIMIT 1";
			using (NpgsqlCommand cmd = new NpgsqlCommand(sql, connection.Inner))
			{
				cmd.Parameters.AddWithValue("name", parts[parts.Count - 1]);
				cmd.Parameters.AddWithValue("schema", parts.Count > 1 ? parts[parts.Count - 2] : "");
				using (NpgsqlDataReader reader = cmd.ExecuteReader())
				{
					if (!reader.Read())
					{
						return null;
					}
					return new string[] { reader.GetString(0), reader.GetString(1), reader.GetString(2), reader.GetString(3) };
				}
			}
		}
	}
}
