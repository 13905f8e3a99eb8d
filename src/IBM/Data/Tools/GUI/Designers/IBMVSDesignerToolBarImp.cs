using System;

namespace IBM.Data.Tools.GUI.Designers
{
	/// <summary>
	/// The framework's own toolbar items that a designer shows beside its own, by number: show the
	/// script (0), run it (1), drop the object (2).
	/// </summary>
	public class IBMVSDesignerToolBarImp
	{
		/// <summary>
		/// The item that shows the designer's script.
		/// </summary>
		public static int m_showScript = 0;

		/// <summary>
		/// The item that drops the designer's object.
		/// </summary>
		public static int m_dropScript = 2;

		/// <summary>
		/// The designer being set up (see IBMVSDesigner.Setup), or null.
		/// </summary>
		internal static IBMVSDesigner DesignerInSetup = null;

		/// <summary>
		/// Hides the framework's items of the designer being set up: a designer that deploys no
		/// script calls it while it is set up.
		/// </summary>
		public static void DisableAllBuiltInToolBarItems()
		{
			if (DesignerInSetup == null)
				return;
			for (int item = 0; item < DesignerInSetup.BuiltInToolBarItems.Count; item++)
				enableTooBarItem(false, false, item, DesignerInSetup);
		}

		/// <summary>
		/// Enables or disables the designer's own toolbar item of that label, if it has one.
		/// </summary>
		public static void TempToolbarEnabled(IBMVSDesigner designer, string label, bool enabled)
		{
			foreach (IBMVSDesignerToolBarItem item in designer.ListOfToolBarItems)
			{
				if (item.ToolBarItemLabel == label)
					item.Enabled = enabled;
			}
		}

		/// <summary>
		/// Shows or hides, and enables or disables, one of the framework's items of a designer;
		/// a designer without that item is left alone.
		/// </summary>
		public static void enableTooBarItem(bool visible, bool enabled, int item, IBMVSDesigner designer)
		{
			if (designer == null || item < 0 || item >= designer.BuiltInToolBarItems.Count)
				return;
			IBMVSDesignerToolBarItem toolBarItem = (IBMVSDesignerToolBarItem)designer.BuiltInToolBarItems[item];
			toolBarItem.Visible = visible;
			toolBarItem.Enabled = enabled;
		}
	}
}
