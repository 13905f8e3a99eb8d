// Stand-in for the IDE's designer package (IBMDesFMPkg): the text box of its XML editor.
using System.Drawing;
using System.Windows.Forms;

namespace IBM.Data.Tools.GUI.Designers
{
	/// <summary>
	/// An editable, multi-line box of XML text.
	/// </summary>
	public class XmlEditorControl : TextBox
	{
		public XmlEditorControl()
		{
			Multiline = true;
			AcceptsReturn = true;
			AcceptsTab = true;
			ScrollBars = ScrollBars.Both;
			WordWrap = false;
			Font = new Font(FontFamily.GenericMonospace, 10f);
		}

		public string GetText()
		{
			return Text;
		}
	}
}
