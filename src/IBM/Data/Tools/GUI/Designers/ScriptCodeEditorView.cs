using System;
using System.Windows.Forms;

using IBM.Data.Tools.IBMObjects;

namespace IBM.Data.Tools.GUI.Designers
{
	/// <summary>
	/// A designer view built around a code editor widget.
	/// </summary>
	public class ScriptCodeEditorView : IBMVSDesignerView
	{
		protected ISqlAnalyzer m_sqlAnalyzer = null;

		/// <summary>
		/// The analyzer of the SQL of the view's editor.
		/// </summary>
		public virtual ISqlAnalyzer Analyzer
		{
			get { return m_sqlAnalyzer; }
			set { m_sqlAnalyzer = value; }
		}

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
		/// Collapses or expands the section of the code editor widget of that editor.
		/// </summary>
		public void Collapse(CodeView codeView, bool collapse)
		{
			foreach (Control control in Controls)
			{
				IBMVSIDECodeEditor editor = control as IBMVSIDECodeEditor;
				if (editor != null && editor.CodeView == codeView)
					Collapse(editor, collapse);
			}
		}

		/// <summary>
		/// Writes what the view shows into the designer's object.
		/// </summary>
		public void UpdateObj()
		{
			ToObject(ParentDesigner.InputObject);
		}

		/// <summary>
		/// The user can edit the view again (a debug session ended).
		/// </summary>
		public void EnableEditing()
		{
			Enabled = true;
		}

		/// <summary>
		/// The user can't edit the view (while a debug session runs).
		/// </summary>
		public void DisableEditing()
		{
			Enabled = false;
		}

		/// <summary>
		/// The IDE's Step Into command can be offered for the view: it can be edited (no debug
		/// session runs).
		/// </summary>
		public void QueryStatusDebug(out bool enabled, out bool isChecked)
		{
			enabled = Enabled;
			isChecked = false;
		}

		/// <summary>
		/// The IDE's Execute command can be offered for the view (as QueryStatusDebug).
		/// </summary>
		public void QueryStatusExecute(out bool enabled, out bool isChecked)
		{
			QueryStatusDebug(out enabled, out isChecked);
		}

		/// <summary>
		/// Hook: binds the view to its code editor once the view is initialized.
		/// </summary>
		protected virtual void SetupEditor()
		{
		}
	}
}
