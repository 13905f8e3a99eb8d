using System;
using System.Collections;
using System.Data;
using System.Data.Common;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;

using IBM.Data.DB2;
using IBM.Data.Tools.IBMObjects;
using IBM.Data.Tools.Provider.Package.Common;

namespace IBM.Data.Tools.Provider.Common
{
	/// <summary>
	/// The provider's connection to a DB2 database, for the designers: it runs scripts and
	/// commands and reads their results.
	/// </summary>
	public class VSConnection
	{
		/// <summary>
		/// The name of the result table that holds the row count of a statement with no result set.
		/// </summary>
		public const string RowsAffectedTable = "SQLROWSAFFECTED";

		private DataConn dataConn;
		private DB2Connection connection;
		private VSDbCommandInstOption commandInstOption = VSDbCommandInstOption.Execute;
		private ListOfFeatures features;
		private VSDbProvider provider = new VSDbProvider();
		private VSView viewsFolderProvider = new VSView();
		private VSTable tablesFolderProvider = new VSTable();
		private VSPrivilegeTable privilegeTableObjectProvider = new VSPrivilegeTable();
		private VSPrivilegeRoutine privilegeRoutineObjectProvider = new VSPrivilegeRoutine();
		private VSConnFilterInfo connFilterInfo = null;
		private VSWebService webServiceFolderProvider = new VSWebService();
		private IBMWebServiceConsumer webServiceConsumer = new IBMWebServiceConsumer();
		private VSFunc funcFolderProvider;
		private VSProc proceduresFolderProvider;

		public VSConnection(DataConn dataConn, string connectionString)
		{
			this.dataConn = dataConn;
			connection = new DB2Connection(connectionString);
			features = new ListOfFeatures(DbPlatformName);
			funcFolderProvider = new VSFunc(this);
			proceduresFolderProvider = new VSProc(this);
		}

		#region Properties
		public DataConn DataConn
		{
			get { return dataConn; }
		}

		/// <summary>
		/// The open connection.
		/// </summary>
		public DbConnection DbConnectionInst
		{
			get
			{
				if (connection.State != ConnectionState.Open)
					connection.Open();
				return connection;
			}
		}

		/// <summary>
		/// The platform of the server: the database stand-in is DB2 for Linux, UNIX and Windows.
		/// </summary>
		public string DbPlatformName
		{
			get { return "UW"; }
		}

		public string ServerVersion
		{
			get { return DbConnectionInst.ServerVersion; }
		}

		public ListOfFeatures ListOfFeatures
		{
			get { return features; }
		}

		/// <summary>
		/// The schema that unqualified names of the connection's statements are in.
		/// </summary>
		public string CurrentSchema
		{
			get
			{
				DbCommand command = DbConnectionInst.CreateCommand();
				command.CommandText = "SELECT CURRENT_SCHEMA FROM SYSIBM.SYSDUMMY1";
				return (string)command.ExecuteScalar();
			}
		}

		/// <summary>
		/// The DDL generator of views.
		/// </summary>
		public VSView ViewsFolderProvider
		{
			get { return viewsFolderProvider; }
		}

		/// <summary>
		/// The DDL generator of tables (and of the triggers of tables and views).
		/// </summary>
		public VSTable TablesFolderProvider
		{
			get { return tablesFolderProvider; }
		}

		/// <summary>
		/// The DDL generator of procedures.
		/// </summary>
		public VSProc ProceduresFolderProvider
		{
			get { return proceduresFolderProvider; }
		}

		/// <summary>
		/// The GRANT and REVOKE generator of table and view privileges.
		/// </summary>
		public VSPrivilegeTable PrivilegeTableObjectProvider
		{
			get { return privilegeTableObjectProvider; }
		}

		/// <summary>
		/// The GRANT and REVOKE generator of routine privileges.
		/// </summary>
		public VSPrivilegeRoutine PrivilegeRoutineObjectProvider
		{
			get { return privilegeRoutineObjectProvider; }
		}

		/// <summary>
		/// The IDE's filters of the connection's object folders and schemas; null when none are
		/// set (the host sets none).
		/// </summary>
		public VSConnFilterInfo ConnFilterInfo
		{
			get { return connFilterInfo; }
			set { connFilterInfo = value; }
		}

		/// <summary>
		/// The definition of data web services.
		/// </summary>
		public VSWebService WebServiceFolderProvider
		{
			get { return webServiceFolderProvider; }
		}

		/// <summary>
		/// The statements of user-defined functions.
		/// </summary>
		public VSFunc FuncFolderProvider
		{
			get { return funcFolderProvider; }
		}

		/// <summary>
		/// The reader of web services' WSDL (and caller of their operations).
		/// </summary>
		public IBMWebServiceConsumer IBMWebServiceConsumer
		{
			get { return webServiceConsumer; }
		}

		public VSDbCommandInstOption vsDbCommandInstOption
		{
			get { return commandInstOption; }
			set { commandInstOption = value; }
		}
		#endregion

		/// <summary>
		/// The connection described for the designers' editors: database, server, user, platform
		/// and current schema.
		/// </summary>
		public string GetXml()
		{
			DB2Connection open = (DB2Connection)DbConnectionInst;
			XmlDocument document = new XmlDocument();
			XmlElement root = document.CreateElement("CONNECTION");
			document.AppendChild(root);
			string[,] values = { { "DATABASE", open.Database }, { "SERVER", open.DataSource }, { "PLATFORM", DbPlatformName },
				{ "VERSION", open.ServerVersion }, { "SCHEMA", CurrentSchema } };
			for (int i = 0; i < values.GetLength(0); i++)
				root.AppendChild(document.CreateElement(values[i, 0])).InnerText = values[i, 1];
			return document.OuterXml;
		}

		/// <summary>
		/// The names of the server's data types (those a column can have).
		/// </summary>
		public System.Collections.Generic.List<string> GetSupportedDataTypes()
		{
			return new System.Collections.Generic.List<string>(IBM.Data.Tools.DataType.Common.VSColumnTypes.TableColumnTypes);
		}

		/// <summary>
		/// The IDE's language service of the connection's SQL, for the editors that show it; the
		/// host (the IDE's stand-in) has none.
		/// </summary>
		public object GetDefaultLangService
		{
			get { return null; }
		}

		/// <summary>
		/// The provider of the connection: its factory of parameters and data adapters.
		/// </summary>
		public VSDbProvider VsProviderInst
		{
			get { return provider; }
		}

		/// <summary>
		/// A command for an SQL statement on this connection.
		/// </summary>
		public VSCommand CreateCommand(string statement)
		{
			return CreateCommand(statement, CommandType.Text);
		}

		/// <summary>
		/// A data adapter that fills tables with the rows of a command's query.
		/// </summary>
		public VSDataAdapter CreateDataAdapter(VSCommand command)
		{
			return new VSDataAdapter(new DB2DataAdapter((DB2Command)command.DbCommandInst), provider);
		}

		/// <summary>
		/// A command for a statement on this connection.
		/// </summary>
		public VSCommand CreateCommand(string statement, CommandType type)
		{
			DbCommand command = DbConnectionInst.CreateCommand();
			command.CommandText = statement;
			command.CommandType = type;
			return new VSCommand(command);
		}

		#region Scripts
		/// <summary>
		/// Runs the statements of a script (separated by ";") in order, and returns a DataSet for
		/// each: its result sets, or a SQLROWSAFFECTED table with the row count. The first failing
		/// statement stops the script; its server message, with the number and first line of the
		/// statement, comes back in errorMessage (empty when all ran) and goes to the output pane.
		/// </summary>
		public ArrayList ExecuteScript(string script, VSTransactionOption option, out string errorMessage)
		{
			ArrayList results = new ArrayList();
			errorMessage = "";
			DbConnection open = DbConnectionInst;
			DbTransaction transaction = null;
			if (option == VSTransactionOption.TransactionOnIfSuccess || option == VSTransactionOption.Rollback)
				transaction = open.BeginTransaction();
			ArrayList statements = SplitStatements(script);
			int index = 0;
			try
			{
				for (index = 0; index < statements.Count; index++)
				{
					DbCommand command = open.CreateCommand();
					command.CommandText = ((Statement)statements[index]).Text;
					command.Transaction = transaction;
					using (DbDataReader reader = command.ExecuteReader())
						results.Add(ReadResults(reader));
				}
				if (transaction != null)
				{
					if (option == VSTransactionOption.Rollback)
						transaction.Rollback();
					else
						transaction.Commit();
				}
			}
			catch (DbException e)
			{
				if (transaction != null)
					transaction.Rollback();
				Statement failed = (Statement)statements[index];
				errorMessage = e.Message + ": statement " + (index + 1) + ": line " + failed.Line;
				VSServiceProvider.OutputManagerInst.AddMessage(errorMessage);
			}
			return results;
		}

		/// <summary>
		/// The result sets of a reader as one DataSet. A column of XML type is marked with the
		/// extended property "xmldatatype".
		/// </summary>
		private static DataSet ReadResults(DbDataReader reader)
		{
			DataSet dataSet = new DataSet();
			do
			{
				if (reader.FieldCount == 0)
					continue;
				DataTable table = dataSet.Tables.Add();
				for (int i = 0; i < reader.FieldCount; i++)
				{
					string name = reader.GetName(i);
					while (table.Columns.Contains(name))
						name += "_";
					table.Columns.Add(name, reader.GetFieldType(i));
				}
				MarkXmlColumns(table, reader.GetSchemaTable());
				object[] values = new object[reader.FieldCount];
				while (reader.Read())
				{
					reader.GetValues(values);
					table.Rows.Add(values);
				}
			}
			while (reader.NextResult());
			if (dataSet.Tables.Count == 0)
			{
				DataTable rowsAffected = dataSet.Tables.Add(RowsAffectedTable);
				rowsAffected.Columns.Add("ROWSAFFECTED", typeof(int));
				rowsAffected.Rows.Add(new object[] { reader.RecordsAffected });
			}
			return dataSet;
		}

		/// <summary>
		/// Marks the columns of a result table whose type the reader's schema table gives as XML
		/// with the extended property "xmldatatype" (column i of the table is row i of the schema).
		/// </summary>
		internal static void MarkXmlColumns(DataTable table, DataTable schema)
		{
			if (schema == null || !schema.Columns.Contains("ProviderType"))
				return;
			for (int i = 0; i < table.Columns.Count && i < schema.Rows.Count; i++)
			{
				if (Convert.ToInt32(schema.Rows[i]["ProviderType"]) == (int)DB2Type.Xml)
					table.Columns[i].ExtendedProperties["xmldatatype"] = "XML";
			}
		}

		private class Statement
		{
			public string Text;
			public int Line;

			public Statement(string text, int line)
			{
				Text = text;
				Line = line;
			}
		}

		// The IDE's script option comment that names the terminator of the statements after it.
		private static readonly Regex ScriptOption = new Regex("<ScriptOptions\\s+statementSeparator\\s*=\\s*\"([^\"]+)\"\\s*/>");

		/// <summary>
		/// The statements of a script, split on ";" outside string literals, quoted names and
		/// comments (or on the terminator that a comment -- &lt;ScriptOptions
		/// statementSeparator="@"/&gt; names, from there on); blank ones are left out. Each keeps
		/// the line (from 1) it starts on.
		/// </summary>
		private static ArrayList SplitStatements(string script)
		{
			ArrayList statements = new ArrayList();
			StringBuilder current = new StringBuilder();
			int line = 1, startLine = 1;
			char quote = '\0';
			string terminator = ";";
			string text = script == null ? "" : script;
			for (int i = 0; i < text.Length; i++)
			{
				char c = text[i];
				if (c == '\n')
					line++;
				if (quote != '\0')
				{
					if (c == quote)
						quote = '\0';
				}
				else if (c == '\'' || c == '"')
					quote = c;
				else if (c == '-' && i + 1 < text.Length && text[i + 1] == '-')
				{
					int start = i;
					while (i < text.Length && text[i] != '\n')
						i++;
					Match option = ScriptOption.Match(text.Substring(start, i - start));
					if (option.Success)
						terminator = option.Groups[1].Value;
					if (i < text.Length)
						line++;
					current.Append('\n');
					continue;
				}
				else if (String.CompareOrdinal(text, i, terminator, 0, terminator.Length) == 0)
				{
					i += terminator.Length - 1;
					AddStatement(statements, current.ToString(), startLine);
					current.Length = 0;
					startLine = line;
					continue;
				}
				if (current.ToString().Trim().Length == 0)
					startLine = line;
				current.Append(c);
			}
			AddStatement(statements, current.ToString(), startLine);
			return statements;
		}

		private static void AddStatement(ArrayList statements, string text, int line)
		{
			if (text.Trim().Length > 0)
				statements.Add(new Statement(text.Trim(), line));
		}
		#endregion
	}
}
