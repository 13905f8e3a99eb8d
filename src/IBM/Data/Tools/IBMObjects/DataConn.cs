using IBM.Data.Tools.Provider.Common;

namespace IBM.Data.Tools.IBMObjects
{
	/// <summary>
	/// A data connection of the IDE: the root of the objects of one database.
	/// </summary>
	public class DataConn : Core
	{
		private VSConnection vsConnInst;

		public DataConn(string name, string connectionString)
		{
			Name = name;
			vsConnInst = new VSConnection(this, connectionString);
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
