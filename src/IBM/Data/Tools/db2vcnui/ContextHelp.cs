using System.Windows.Forms;

using IBM.Data.Tools.Provider.Package.Common;

namespace IBM.Data.Tools.db2vcnui
{
	/// <summary>
	/// The IDE's context help of the designers' controls.
	/// </summary>
	public class ContextHelp
	{
		/// <summary>
		/// F1 on the control (or one inside it) shows the help topic of the keyword.
		/// </summary>
		public static void SetHelpKeyword(Control control, string helpKeyword)
		{
			control.HelpRequested += delegate(object sender, HelpEventArgs e)
			{
				VSServiceProvider.HelpDisplayHelpFromKeyword(helpKeyword);
				e.Handled = true;
			};
		}
	}
}
