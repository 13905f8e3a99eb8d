using System;
using System.Collections;
using System.Windows.Forms;

using IBM.Data.Tools.IBMObjects;

namespace IBM.Data.Tools.GUI.Designers
{
	/// <summary>
	/// One view of a designer: a page of widgets that the designer creates from its view list and
	/// shows one at a time. The designer fills it from its input object (FromObject) and reads it
	/// back (ToObject); its text is the text of its editor (GetEditorText, SetEditorText).
	/// </summary>
	public class IBMVSDesignerView : IBMVSDesignerCore
	{
		private IBMVSDesigner parentDesigner = null;
		private string f1HelpKeyword = "";
		// Section captions by the access key (upper case) that moves the focus to them.
		private Hashtable hotKeys = new Hashtable();
		private bool hidden = false;

		public IBMVSDesigner ParentDesigner
		{
			get { return parentDesigner; }
			set { parentDesigner = value; }
		}

		/// <summary>
		/// The user data of the view's designer (its initializer).
		/// </summary>
		public object[] UserData
		{
			get { return parentDesigner == null ? null : parentDesigner.UserData; }
		}

		/// <summary>
		/// The help keyword of the view, given to the IDE's help when the view is active.
		/// </summary>
		public string F1HelpKeyword
		{
			get { return f1HelpKeyword; }
			set { f1HelpKeyword = value; }
		}

		/// <summary>
		/// A hidden view has no toolbar button: the designer shows it when it needs it.
		/// </summary>
		public bool Hidden
		{
			get { return hidden; }
			set { hidden = value; }
		}

		/// <summary>
		/// The view's text is the text of its editor.
		/// </summary>
		public override string Text
		{
			get { return GetEditorText(); }
			set { SetEditorText(value); }
		}

		#region Initialization
		/// <summary>
		/// Joins the view to its designer, then runs its hooks: InitializeWidgets, OnLoadSections,
		/// NLSize, ApplyAccessibility and SetHelpKeyword.
		/// </summary>
		public override void Initialize(IBMVSWidgetManager parent, string dataConnectionXml)
		{
			base.Initialize(parent, dataConnectionXml);
			SetHelpKeyword();
		}

		protected override void InitializeWidget(IBMVSWidgetManager parent, string dataConnectionXml)
		{
			if (ParentDesigner == null)
				ParentDesigner = parent as IBMVSDesigner;
			InitializeWidgets(parent, dataConnectionXml);
			ReloadSections();
			OnLoadSections();
		}

		/// <summary>
		/// Hook: sets up the view's widgets once the view is joined to its designer.
		/// </summary>
		protected virtual void InitializeWidgets(IBMVSWidgetManager parent, string dataConnectionXml)
		{
		}

		/// <summary>
		/// Hook: fills and arranges the sections once the widgets are set up.
		/// </summary>
		protected virtual void OnLoadSections()
		{
		}

		/// <summary>
		/// Hook: the help keyword of the view.
		/// </summary>
		protected virtual void SetHelpKeyword()
		{
		}
		#endregion

		#region Object and editor
		/// <summary>
		/// Hook: shows an object in the view.
		/// </summary>
		public virtual void FromObject(Core obj)
		{
		}

		/// <summary>
		/// Hook: writes what the view shows into an object.
		/// </summary>
		public virtual void ToObject(Core obj)
		{
		}

		/// <summary>
		/// Hook: the designer was given new user data (a routine run again); the view shows it.
		/// </summary>
		public virtual void RefreshViewData()
		{
		}

		public virtual string GetEditorText()
		{
			return base.Text;
		}

		public virtual void SetEditorText(string value)
		{
			base.Text = value;
		}
		#endregion

		#region Script events
		/// <summary>
		/// Hook: the designer is about to run its script.
		/// </summary>
		public virtual void OnExecuteBeforeScript(object sender, IBMVSScriptEventArgs e)
		{
		}

		/// <summary>
		/// Hook: the designer shows its script.
		/// </summary>
		public virtual void OnShowScriptMethod(object sender, IBMVSScriptEventArgs e)
		{
		}

		/// <summary>
		/// Hook: the designer has run its script.
		/// </summary>
		public virtual void AfterExecuteScriptMethod(object sender, IBMVSScriptEventArgs e)
		{
		}
		#endregion

		#region Sections
		/// <summary>
		/// Alt and the letter after the "&amp;" of a caption moves the focus to that section's button.
		/// </summary>
		public void AssignTheSectionHotKey(string caption, Control sectionButton)
		{
			int marker = caption == null ? -1 : caption.IndexOf('&');
			if (sectionButton != null && marker >= 0 && marker + 1 < caption.Length)
				hotKeys[Char.ToUpper(caption[marker + 1])] = sectionButton;
		}

		/// <summary>
		/// Alt and the letter after the "&amp;" of a label moves the focus to the control it labels.
		/// </summary>
		public override void AssignTheHotKey(string label, Control control)
		{
			AssignTheSectionHotKey(label, control);
		}

		/// <summary>
		/// Alt and the letter after the "&amp;" of a shortcut text moves the focus to a control
		/// whose caption is the label.
		/// </summary>
		public void AssignTheHotKey(string shortcut, Control control, string label)
		{
			AssignTheSectionHotKey(shortcut, control);
		}

		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			return ProcessShortcut(ref msg, keyData) || base.ProcessCmdKey(ref msg, keyData);
		}

		/// <summary>
		/// Hook: a key of the view's own shortcuts; true when it was handled. The view's section
		/// hot keys unless overridden.
		/// </summary>
		protected virtual bool ProcessShortcut(ref Message msg, Keys keyData)
		{
			if ((keyData & Keys.Alt) == Keys.Alt)
			{
				Control section = hotKeys[(char)(keyData & Keys.KeyCode)] as Control;
				if (section != null && section.Visible)
				{
					section.Focus();
					return true;
				}
			}
			return false;
		}
		#endregion
	}
}
