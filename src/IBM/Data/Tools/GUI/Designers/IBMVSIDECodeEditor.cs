using System;
using System.Drawing;
using System.Windows.Forms;

namespace IBM.Data.Tools.GUI.Designers
{
	/// <summary>
	/// The code editor widget: a text editor in a fixed-width font, reached through its CodeView.
	/// </summary>
	public class IBMVSIDECodeEditor : IBMVSWidgetManager
	{
		private TextBox editor;
		private CodeView codeView;

		public IBMVSIDECodeEditor()
		{
			editor = new TextBox();
			editor.Name = "editor";
			editor.Multiline = true;
			editor.AcceptsReturn = true;
			editor.AcceptsTab = true;
			editor.WordWrap = false;
			editor.ScrollBars = ScrollBars.Both;
			editor.Font = new Font(FontFamily.GenericMonospace, 10f);
			editor.Dock = DockStyle.Fill;
			Controls.Add(editor);
			codeView = new CodeView(editor);
		}

		public CodeView CodeView
		{
			get { return codeView; }
		}
	}
}
