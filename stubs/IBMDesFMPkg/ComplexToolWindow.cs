// Stand-in for the IDE's designer package (IBMDesFMPkg): its XML tool window.
using System.Drawing;
using System.Windows.Forms;

namespace IBM.Data.Tools.GUI.Designers
{
	/// <summary>
	/// A tool window of the IDE that holds a composite control: here the XML editor.
	/// </summary>
	public class ComplexToolWindow : Form
	{
		private CompositeControl compositeControl;

		public ComplexToolWindow(string title, string text)
		{
			Text = title;
			Size = new Size(500, 400);
			ShowInTaskbar = false;
			compositeControl = new CompositeControl(text);
			compositeControl.Dock = DockStyle.Fill;
			compositeControl.OnWindowClose += (sender, e) => Close();
			Controls.Add(compositeControl);
			FormClosing += (sender, e) => compositeControl.RaiseClose();
		}

		public CompositeControl CompositeControl
		{
			get { return compositeControl; }
		}
	}
}
