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
	}
}
