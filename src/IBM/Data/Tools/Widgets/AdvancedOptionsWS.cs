using System.Windows.Forms;

using IBM.Data.Tools.GUI.Designers;

namespace IBM.Data.Tools.Widgets
{
	/// <summary>
	/// The advanced options of a web service function: late binding (the address of the service
	/// given when the function is called), and how long a response it takes (two exclusive
	/// choices).
	/// </summary>
	public class AdvancedOptionsWS : IBMVSWidgetManager
	{
		public CheckBox latebindingCheckBox = new CheckBox();
		public RadioButton wsSOAPEnvRdBtn1 = new RadioButton();
		public RadioButton wsSOAPEnvRdBtn2 = new RadioButton();

		public AdvancedOptionsWS()
		{
			FlowLayoutPanel layout = new FlowLayoutPanel();
			layout.Dock = DockStyle.Fill;
			layout.FlowDirection = FlowDirection.TopDown;
			foreach (ButtonBase option in new ButtonBase[] { latebindingCheckBox, wsSOAPEnvRdBtn1, wsSOAPEnvRdBtn2 })
			{
				option.AutoSize = true;
				layout.Controls.Add(option);
			}
			Controls.Add(layout);
		}
	}
}
