namespace IBM.Data.Tools.Provider.Package.Common
{
	/// <summary>
	/// The IDE's services that the designers use.
	/// </summary>
	public class VSServiceProvider
	{
		private static OutputManager outputManager = new OutputManager();

		/// <summary>
		/// The registry key (under HKEY_LOCAL_MACHINE) of the IDE's installation.
		/// </summary>
		public static string RegistryRootProductInstall
		{
			get { return @"Software\Microsoft\VisualStudio\8.0"; }
		}

		/// <summary>
		/// The IDE's output pane.
		/// </summary>
		public static OutputManager OutputManagerInst
		{
			get { return outputManager; }
		}

		/// <summary>
		/// The IDE's help for a keyword; the host has no help viewer, so the output pane names the
		/// topic asked for.
		/// </summary>
		public static void HelpDisplayHelpFromKeyword(string keyword)
		{
			outputManager.AddMessage("Help: " + keyword);
		}
	}
}
