/*
 * Picks which control in a collection should take find commands, and passes open, find-next and
 * result queries to that control's find dialog. GetSearchHost scans the collection once. Each Try
 * method calls it and returns false when no control in the collection is a host.
 */
using System.Windows.Forms;

namespace IBM.Data.Tools.GUI.Designers.AnnotatedXMLSchema;

public class FindDialogHelper
{
	public static IFindDialogHost GetSearchHost(Control.ControlCollection controls)
	{
		IFindDialogHost result = null;
		foreach (Control control in controls)
		{
			IFindDialogHost host = control as IFindDialogHost;
			if (host == null)
			{
				continue;
			}
			if (control.Focused)
			{
				return host;
			}
			// A focused host is returned at once; otherwise the lowest TabIndex wins, and on a tie
			// the first host seen is kept. For example, unfocused hosts with TabIndex 3 then 1
			// give the second one.
			if (result == null || control.TabIndex < ((Control)(object)result).TabIndex)
			{
				result = host;
			}
		}
		return result;
	}

	public static bool TryOpenFind(Control.ControlCollection controls)
	{
		IFindDialogHost host = GetSearchHost(controls);
		if (host != null)
		{
			host.FindDialog.ShowFindDialog();
			return true;
		}
		return false;
	}

	public static bool TryExecuteFind(Control.ControlCollection controls)
	{
		IFindDialogHost host = GetSearchHost(controls);
		if (host != null)
		{
			host.FindDialog.FindNext();
			return true;
		}
		return false;
	}

	public static bool TryGetFindResult(Control.ControlCollection controls)
	{
		IFindDialogHost host = GetSearchHost(controls);
		if (host != null)
		{
			return host.FindDialog.Found();
		}
		return false;
	}
}
