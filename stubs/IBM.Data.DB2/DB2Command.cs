// Stand-in for IBM's DB2 .NET provider (IBM.Data.DB2), handing on to Npgsql: a DB2 SQL statement or
// stored procedure call. Before it is sent, the text goes through Db2SqlText (upper-case names,
// ? markers to positional @p1..@pN parameters).
// CommandType.StoredProcedure: CommandText is the routine name (SYSPROC.XSR_REGISTER, or NAME for one
// in the current schema's search path), and the command becomes "CALL "S"."N"(?,?..)" for a
// PostgreSQL procedure or "SELECT * FROM "S"."N"(?,?..)" for a function, one marker per parameter that
// is not a ReturnValue. Values of Output, InputOutput and ReturnValue parameters are read from the row
// the call returns, in order. A CommandText already starting with CALL is sent as it is.
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using Npgsql;

namespace IBM.Data.DB2
{
	public class DB2Command : DbCommand
	{
		private string commandText = "";
		private int commandTimeout = 30;
		private CommandType commandType = CommandType.Text;
		private DB2Connection connection;
		private DB2Transaction transaction;
		private readonly DB2ParameterCollection parameters = new DB2ParameterCollection();

		public DB2Command()
		{
		}

		public DB2Command(string commandText, DB2Connection connection)
		{
			CommandText = commandText;
			this.connection = connection;
		}

		public override string CommandText
		{
			get { return commandText; }
			set { commandText = value ?? ""; }
		}

		public override int CommandTimeout
		{
			get { return commandTimeout; }
			set { commandTimeout = value; }
		}

		public override CommandType CommandType
		{
			get { return commandType; }
			set { commandType = value; }
		}

		public override bool DesignTimeVisible { get; set; }

		public override UpdateRowSource UpdatedRowSource { get; set; } = UpdateRowSource.None;

		public new DB2Connection Connection
		{
			get { return connection; }
			set { connection = value; }
		}

		protected override DbConnection DbConnection
		{
			get { return connection; }
			set { connection = (DB2Connection)value; }
		}

		public new DB2ParameterCollection Parameters
		{
			get { return parameters; }
		}

		protected override DbParameterCollection DbParameterCollection
		{
			get { return parameters; }
		}

		public new DB2Transaction Transaction
		{
			get { return transaction; }
			set { transaction = value; }
		}

		protected override DbTransaction DbTransaction
		{
			get { return transaction; }
			set { transaction = (DB2Transaction)value; }
		}

		public override void Cancel()
		{
		}

		/// <summary>
		/// Has the server compile the statement, as DB2 does; a statement that does not compile
		/// throws its error.
		/// </summary>
		public override void Prepare()
		{
			try
			{
				using (NpgsqlCommand cmd = Build())
				{
					cmd.Prepare();
					cmd.Unprepare();
				}
			}
			catch (NpgsqlException e)
			{
				throw DB2Exception.Wrap(e);
			}
		}

		protected override DbParameter CreateDbParameter()
		{
			return new DB2Parameter();
		}

		public override int ExecuteNonQuery()
		{
			List<DB2Parameter> outputs = parameters.ToList().FindAll(p => p.Direction != ParameterDirection.Input);
			try
			{
				using (NpgsqlCommand cmd = Build())
				{
					if (commandType != CommandType.StoredProcedure || outputs.Count == 0)
					{
						return cmd.ExecuteNonQuery();
					}
					using (NpgsqlDataReader reader = cmd.ExecuteReader())
					{
						if (reader.Read())
						{
							for (int i = 0; i < outputs.Count && i < reader.FieldCount; i++)
							{
								outputs[i].Value = reader.GetValue(i);
							}
						}
						return reader.RecordsAffected;
					}
				}
			}
			catch (NpgsqlException e)
			{
				throw DB2Exception.Wrap(e);
			}
		}

		public override object ExecuteScalar()
		{
			try
			{
				using (NpgsqlCommand cmd = Build())
				{
					return cmd.ExecuteScalar();
				}
			}
			catch (NpgsqlException e)
			{
				throw DB2Exception.Wrap(e);
			}
		}

		public new DB2DataReader ExecuteReader()
		{
			return ExecuteReader(CommandBehavior.Default);
		}

		public new DB2DataReader ExecuteReader(CommandBehavior behavior)
		{
			NpgsqlCommand cmd = null;
			try
			{
				cmd = Build();
				// Key info makes Npgsql's schema table carry base table, key and declared (domain) types.
				DB2DataReader reader = new DB2DataReader(cmd.ExecuteReader(behavior | CommandBehavior.KeyInfo), cmd);
				reader.SchemaOnly = (behavior & CommandBehavior.SchemaOnly) != 0;
				return reader;
			}
			catch (NpgsqlException e)
			{
				if (cmd != null)
				{
					cmd.Dispose();
				}
				throw DB2Exception.Wrap(e);
			}
		}

		protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior)
		{
			return ExecuteReader(behavior);
		}

		/// <summary>
		/// The NpgsqlCommand to run: the rewritten text, with the parameters bound by position to the
		/// markers (ReturnValue parameters take no marker).
		/// </summary>
		private NpgsqlCommand Build()
		{
			if (connection == null || connection.State != ConnectionState.Open)
			{
				throw new InvalidOperationException("The command's connection is not open.");
			}
			List<DB2Parameter> bound = parameters.ToList().FindAll(p => p.Direction != ParameterDirection.ReturnValue);
			string text = commandType == CommandType.StoredProcedure ? CallText(bound.Count) : commandText;
			int markers;
			string sql = Db2SqlText.Rewrite(text, out markers);
			if (markers > bound.Count)
			{
				throw new DB2Exception("The statement has " + markers + " parameter markers but " + bound.Count + " parameters are given.", "07004", null);
			}
			NpgsqlCommand cmd = new NpgsqlCommand(sql, connection.Inner, transaction == null ? null : transaction.Inner);
			cmd.CommandTimeout = commandTimeout;
			for (int i = 0; i < markers; i++)
			{
				cmd.Parameters.Add(bound[i].ToNpgsql(i + 1));
			}
			return cmd;
		}

		/// <summary>The DB2 text calling the stored procedure named by CommandText.</summary>
		private string CallText(int markerCount)
		{
			string name = commandText.Trim();
			if (name.StartsWith("CALL ", StringComparison.OrdinalIgnoreCase))
			{
				return name;
			}
			string[] markers = new string[markerCount];
			for (int i = 0; i < markerCount; i++)
			{
				markers[i] = "?";
			}
			string args = "(" + string.Join(",", markers) + ")";
			string[] routine = DB2CommandBuilder.FindRoutine(connection, name);
			if (routine == null)
			{
				return "CALL " + name + args;
			}
			string qualified = Db2SqlText.Quote(routine[0]) + "." + Db2SqlText.Quote(routine[1]);
			return (routine[2] == "p" ? "CALL " : "SELECT * FROM ") + qualified + args;
		}
	}
}
