using System.Windows.Forms;

using IBM.Data.Tools.Provider.Package.Common;

namespace IBM.Data.Tools.db2vcmui.gui
{
	/// <summary>
	/// The IDE's help for the controls of the designers.
	/// </summary>
	public class ContextHelp
	{
		/// <summary>
		/// F1 on the control shows the help topic of that keyword.
		/// </summary>
		public static void a(Control control, string keyword)
		{
			control.HelpRequested += delegate (object sender, HelpEventArgs e)
			{
				VSServiceProvider.HelpDisplayHelpFromKeyword(keyword);
				e.Handled = true;
			};
		}
	}
}
