using System;

namespace IBM.Data.Tools.Utilities.Common
{
	public class UIUtilities
	{
		/// <summary>
		/// The major and minor numbers of a server version such as "09.07.0000" (0 where a part
		/// is missing or not a number).
		/// </summary>
		public static void getDBMajorMinorVersion(string version, out int major, out int minor)
		{
			string[] parts = (version ?? "").Split('.');
			if (!Int32.TryParse(parts[0], out major))
				major = 0;
			if (parts.Length < 2 || !Int32.TryParse(parts[1], out minor))
				minor = 0;
		}

		/// <summary>
		/// The names of the schemas of the connection's database (SYSCAT.SCHEMATA), in order of
		/// name; an empty list when they can't be read.
		/// </summary>
		public static void GetListOfSchemas(IBM.Data.Tools.IBMObjects.DataConn dataConn, out System.Collections.ArrayList schemas)
		{
			schemas = ReadNames(dataConn, "SELECT SCHEMANAME FROM SYSCAT.SCHEMATA ORDER BY SCHEMANAME", "GetListOfSchemas");
		}

		/// <summary>
		/// The names of the table spaces of the connection's database that hold the data of
		/// tables (SYSCAT.TABLESPACES, DATATYPE A any or L large), in order of name; an empty list
		/// when they can't be read.
		/// </summary>
		public static void GetListOfTablespaces(IBM.Data.Tools.IBMObjects.DataConn dataConn, out System.Collections.ArrayList tablespaces)
		{
			tablespaces = ReadNames(dataConn, "SELECT TBSPACE FROM SYSCAT.TABLESPACES WHERE DATATYPE IN ('A', 'L') ORDER BY TBSPACE", "GetListOfTablespaces");
		}

		/// <summary>
		/// The first column of a catalog query's rows, trimmed; an empty list (and a trace line
		/// naming the caller) when they can't be read.
		/// </summary>
		private static System.Collections.ArrayList ReadNames(IBM.Data.Tools.IBMObjects.DataConn dataConn, string query, string caller)
		{
			System.Collections.ArrayList names = new System.Collections.ArrayList();
			if (dataConn == null || dataConn.VsConnInst == null)
				return names;
			try
			{
				System.Data.Common.DbCommand command = dataConn.VsConnInst.DbConnectionInst.CreateCommand();
				command.CommandText = query;
				using (System.Data.Common.DbDataReader reader = command.ExecuteReader())
				{
					while (reader.Read())
						names.Add(reader.GetString(0).Trim());
				}
			}
			catch (Exception e)
			{
				VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.Designers).TraceError, caller + ": " + e.Message);
			}
			return names;
		}
	}
}
