using System.Windows.Forms;
using System.Xml;

namespace IBM.Data.Tools.BravoZa
{
	/// <summary>
	/// A widget of the code generation options that writes its options into the session model's
	/// XML.
	/// </summary>
	public abstract class BRAMETIAWidgetCore : UserControl
	{
		public abstract void WriteXML(XmlTextWriter writer);
	}
}
