using IBM.Data.Tools.Extension.Common;

namespace IBM.Data.Tools.Utilities.Common
{
	/// <summary>
	/// Where the tools are installed.
	/// </summary>
	public class VSHelperFncs
	{
		/// <summary>
		/// The folder the tools are installed in: the one that holds LandaNex.dll, beside which
		/// the tools' programs (CreateWr.exe) and project templates (DSWS) are.
		/// </summary>
		public static string GetToolsInstallPath()
		{
			return ExtensionUtil.ToolsLocation;
		}
	}
}
