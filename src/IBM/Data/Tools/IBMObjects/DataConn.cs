using IBM.Data.Tools.Provider.Common;

namespace IBM.Data.Tools.IBMObjects
{
	/// <summary>
	/// A data connection of the IDE: the root of the objects of one database.
	/// </summary>
	public class DataConn : Core
	{
		private VSConnection vsConnInst;
		private string connString;

		public DataConn(string name, string connectionString)
		{
			Name = name;
			connString = connectionString;
			vsConnInst = new VSConnection(this, connectionString);
		}

		/// <summary>
		/// The connection string of the data connection.
		/// </summary>
		public string ConnString
		{
			get { return connString; }
		}

		/// <summary>
		/// The name of the ADO.NET provider of the data connection.
		/// </summary>
		public string InvariantName
		{
			get { return "IBM.Data.DB2"; }
		}

		/// <summary>
		/// The user the connection logs on as (UID), in upper case as DB2 names users.
		/// </summary>
		public string UserName
		{
			get
			{
				System.Data.Common.DbConnectionStringBuilder values = new System.Data.Common.DbConnectionStringBuilder();
				values.ConnectionString = connString;
				return values.ContainsKey("UID") ? values["UID"].ToString().ToUpperInvariant() : "";
			}
		}

		/// <summary>
		/// The version of a z/OS server ("DB_VERSION_7", ...); "" for other platforms.
		/// </summary>
		public string DbPlatformVersion
		{
			get { return ""; }
		}

		public VSConnection VsConnInst
		{
			get { return vsConnInst; }
		}

		/// <summary>
		/// The platform of the server: "UW" (Linux, UNIX and Windows), "OS390", "AS400" or "IDS".
		/// </summary>
		public string DbPlatformName
		{
			get { return vsConnInst.DbPlatformName; }
		}

		public string ServerVersion
		{
			get { return vsConnInst.ServerVersion; }
		}
	}
}
