using System.Windows.Forms;
using System.Xml;

using IBM.Data.Tools.BravoZa;

namespace IBM.Data.Tools.db2vcmui.gui
{
	/// <summary>
	/// The script options of the procedure script generator: the statement terminator of the
	/// script.
	/// </summary>
	public class BRAMETIAScriptOptionsWidget : BRAMETIAWidgetCore
	{
		private TextBox terminator = new TextBox();

		public BRAMETIAScriptOptionsWidget()
		{
			terminator.Name = "terminator";
			terminator.Text = "@";
			terminator.Dock = DockStyle.Top;
			Controls.Add(terminator);
		}

		public override void WriteXML(XmlTextWriter writer)
		{
			writer.WriteStartElement("SCRIPT_OPTIONS");
			writer.WriteElementString("STATEMENT_TERMINATOR", terminator.Text);
			writer.WriteEndElement();
		}
	}
}
