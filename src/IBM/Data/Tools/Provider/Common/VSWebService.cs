using System.Text;

using IBM.Data.Tools.IBMObjects;

namespace IBM.Data.Tools.Provider.Common
{
	/// <summary>
	/// The definition of data web services: what a service runs on the database.
	/// </summary>
	public class VSWebService
	{
		/// <summary>
		/// The statements of the service's operations, one a line after the operation's name
		/// ("name: statement"); a service with no name can't be deployed.
		/// </summary>
		public string GetCreateDDL(ServiceObject service)
		{
			if (service.Name == null || service.Name.Trim().Length == 0)
				throw new VSCreateDDLException(Utilities.Common.CNLS.loadString("TABCOLS_NO_TABLE_NAME"), null);
			StringBuilder ddl = new StringBuilder();
			foreach (string[] operation in service.methodToCode.Values)
				ddl.Append(operation[0]).Append(": ").Append(operation[1]).Append('\n');
			return ddl.ToString();
		}
	}
}
