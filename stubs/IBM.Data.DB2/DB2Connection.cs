// Stand-in for IBM's DB2 .NET provider (IBM.Data.DB2), handing on to Npgsql: a connection to the DB2
// database server stand-in (PostgreSQL, started by stubs/db.sh).
// It reads a DB2-style connection string (Server=host:port;Database=SAMPLE;UID=..;PWD=..;
// CurrentSchema=..; keys case-insensitive) and, on Open, makes the current schema the user's name in
// upper case (or CurrentSchema), as on DB2: CREATE SCHEMA IF NOT EXISTS, then search_path to it.
using System;
using System.Data;
using System.Data.Common;
using Npgsql;

namespace IBM.Data.DB2
{
	public class DB2Connection : DbConnection
	{
		private string connectionString = "";
		private string server = "";
		private string database = "";
		private string currentSchema = "";
		private string user = "";
		private string password = "";
		internal NpgsqlConnection Inner;

		public DB2Connection()
		{
		}

		public DB2Connection(string connectionString)
		{
			ConnectionString = connectionString;
		}

		public override string ConnectionString
		{
			get { return connectionString; }
			set
			{
				connectionString = value ?? "";
				Parse();
			}
		}

		/// <summary>The database name as given in the connection string (e.g. SAMPLE).</summary>
		public override string Database
		{
			get { return database; }
		}

		/// <summary>The server as given in the connection string (e.g. 127.0.0.1:50432).</summary>
		public override string DataSource
		{
			get { return server; }
		}

		/// <summary>A DB2 LUW 9.7 style version string, "VV.RR.MMMM".</summary>
		public override string ServerVersion
		{
			get { return "09.07.0000"; }
		}

		public override ConnectionState State
		{
			get
			{
				if (Inner == null)
				{
					return ConnectionState.Closed;
				}
				if ((Inner.FullState & ConnectionState.Broken) != 0)
				{
					return ConnectionState.Broken;
				}
				return Inner.State;
			}
		}

		public override void Open()
		{
			if (Inner != null && Inner.State != ConnectionState.Closed)
			{
				throw new InvalidOperationException("The connection is already open.");
			}
			Inner = new NpgsqlConnection(ToNpgsqlConnectionString());
			try
			{
				Inner.Open();
				Db2SqlText.LoadWords(Inner);
				string quoted = "\"" + currentSchema.Replace("\"", "\"\"") + "\"";
				using (NpgsqlCommand cmd = new NpgsqlCommand("CREATE SCHEMA IF NOT EXISTS " + quoted + "; SET search_path TO " + quoted + ", public", Inner))
				{
					cmd.ExecuteNonQuery();
				}
			}
			catch (NpgsqlException e)
			{
				Inner.Close();
				throw DB2Exception.Wrap(e);
			}
			OnStateChange(new StateChangeEventArgs(ConnectionState.Closed, ConnectionState.Open));
		}

		public override void Close()
		{
			if (Inner != null && Inner.State != ConnectionState.Closed)
			{
				Inner.Close();
				OnStateChange(new StateChangeEventArgs(ConnectionState.Open, ConnectionState.Closed));
			}
		}

		public override void ChangeDatabase(string databaseName)
		{
			Close();
			database = databaseName;
			Open();
		}

		public new DB2Command CreateCommand()
		{
			return new DB2Command(null, this);
		}

		protected override DbCommand CreateDbCommand()
		{
			return CreateCommand();
		}

		public new DB2Transaction BeginTransaction()
		{
			return BeginTransaction(IsolationLevel.ReadCommitted);
		}

		public new DB2Transaction BeginTransaction(IsolationLevel isolationLevel)
		{
			if (State != ConnectionState.Open)
			{
				throw new InvalidOperationException("The connection is not open.");
			}
			try
			{
				return new DB2Transaction(this, Inner.BeginTransaction(isolationLevel));
			}
			catch (NpgsqlException e)
			{
				throw DB2Exception.Wrap(e);
			}
		}

		protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel)
		{
			return BeginTransaction(isolationLevel);
		}

		/// <summary>
		/// ADO.NET's DbCommandBuilder asks for DataSourceInformation when it builds commands with
		/// parameters named after columns; an empty table makes it keep to positional ? markers,
		/// which is how this stand-in binds parameters. Other collections are not supported.
		/// </summary>
		public override DataTable GetSchema(string collectionName)
		{
			if (string.Equals(collectionName, DbMetaDataCollectionNames.DataSourceInformation, StringComparison.OrdinalIgnoreCase))
			{
				return new DataTable(DbMetaDataCollectionNames.DataSourceInformation);
			}
			return base.GetSchema(collectionName);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && Inner != null)
			{
				Close();
				Inner.Dispose();
				Inner = null;
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Reads the DB2-style connection string: Server host[:port], Database, UID (or User ID),
		/// PWD (or Password), CurrentSchema. Other keys are ignored.
		/// </summary>
		private void Parse()
		{
			DbConnectionStringBuilder db2 = new DbConnectionStringBuilder();
			db2.ConnectionString = connectionString;
			server = Get(db2, "Server");
			database = Get(db2, "Database");
			user = Get(db2, "UID", "User ID", "UserID", "User");
			password = Get(db2, "PWD", "Password");
			currentSchema = Get(db2, "CurrentSchema");
			if (currentSchema.Length == 0)
			{
				currentSchema = user.ToUpperInvariant();
			}
		}

		/// <summary>
		/// The Npgsql connection string: host and port from Server (port 50432 when missing),
		/// Database lower-cased, UID lower-cased (DB2 user IDs ignore case, PostgreSQL role names
		/// do not), PWD.
		/// </summary>
		private string ToNpgsqlConnectionString()
		{
			string host = server;
			int port = 50432;
			int colon = server.LastIndexOf(':');
			if (colon >= 0)
			{
				host = server.Substring(0, colon);
				port = int.Parse(server.Substring(colon + 1));
			}
			NpgsqlConnectionStringBuilder pg = new NpgsqlConnectionStringBuilder();
			pg.Host = host.Length == 0 ? "127.0.0.1" : host;
			pg.Port = port;
			pg.Database = database.ToLowerInvariant();
			pg.Username = user.ToLowerInvariant();
			pg.Password = password;
			return pg.ConnectionString;
		}

		private static string Get(DbConnectionStringBuilder builder, params string[] keys)
		{
			foreach (string key in keys)
			{
				object value;
				if (builder.TryGetValue(key, out value) && value != null)
				{
					return value.ToString().Trim();
				}
			}
			return "";
		}
	}
}
