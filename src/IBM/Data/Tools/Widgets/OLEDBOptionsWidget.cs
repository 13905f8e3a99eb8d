using System.Windows.Forms;

using IBM.Data.Tools.GUI.Designers;
using IBM.Data.Tools.Utilities.Common;

namespace IBM.Data.Tools.Widgets
{
	/// <summary>
	/// The options of an OLE DB table function: whether its source sorts and compares characters
	/// as the database does (COLLATING_SEQUENCE of its external name).
	/// </summary>
	public class OLEDBOptionsWidget : IBMVSWidgetManager
	{
		public CheckBox chkCollatingSequence = new CheckBox();

		public OLEDBOptionsWidget()
		{
			chkCollatingSequence.Name = "chkCollatingSequence";
			chkCollatingSequence.AutoSize = true;
			chkCollatingSequence.Location = new System.Drawing.Point(3, 3);
			Controls.Add(chkCollatingSequence);
		}

		public override void NLSize()
		{
			chkCollatingSequence.Text = CNLS.loadString("OLEDBOPTIONS_WGT_COLLATING_SEQUENCE");
			TitleCaption = CNLS.loadString("OLEDBOPTIONS_WGT_SECTION_TITLE");
		}
	}
}
