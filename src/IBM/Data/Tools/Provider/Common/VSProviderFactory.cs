using IBM.Data.DB2;

namespace IBM.Data.Tools.Provider.Common
{
	/// <summary>
	/// What the provider knows of a connection's server beyond its platform.
	/// </summary>
	public class VSProviderFactory
	{
		/// <summary>
		/// Whether a DB2 for z/OS server has a feature of a later release (by its name, such as
		/// CREATE_PROCEDURE_ZOS17). The database stand-in is DB2 for Linux, UNIX and Windows: it
		/// has no z/OS release, so none.
		/// </summary>
		public static bool isZOSFeatureSupported(DB2Connection connection, string featureName)
		{
			return false;
		}
	}
}
