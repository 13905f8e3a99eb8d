using System;
using System.Windows.Forms;

namespace IBM.Data.Tools.GUI.Designers
{
	/// <summary>
	/// A designer view built around a code editor widget.
	/// </summary>
	public class ScriptCodeEditorView : IBMVSDesignerView
	{
		/// <summary>
		/// The editor of the code editor widget of that name in this view, or null.
		/// </summary>
		public CodeView GetCodeEditor(string widgetName)
		{
			Control[] found = Controls.Find(widgetName, true);
			foreach (Control control in found)
			{
				IBMVSIDECodeEditor editor = control as IBMVSIDECodeEditor;
				if (editor != null)
					return editor.CodeView;
			}
			return null;
		}

		protected override void InitializeWidgets(IBMVSWidgetManager parent, string dataConnectionXml)
		{
			base.InitializeWidgets(parent, dataConnectionXml);
			SetupEditor();
		}

		/// <summary>
		/// Hook: binds the view to its code editor once the view is initialized.
		/// </summary>
		protected virtual void SetupEditor()
		{
		}
	}
}
