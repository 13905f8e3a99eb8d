using System;
using System.Windows.Forms;

using IBM.Data.Tools.db2vcmui.eventargs;
using IBM.Data.Tools.db2vcmui.nongui.utilities;
using IBM.Data.Tools.Utilities.Common;

namespace IBM.Data.Tools.db2vcmui.gui
{
	/// <summary>
	/// The dialog of a procedure's z/OS options. Closing it hands its options
	/// (OS390NonGuiSettingObject) to OnClickCancelButton's handlers.
	/// </summary>
	public class OS390Form : Form
	{
		public event EventHandler OnClickCancelButton;

		private string connXml = "";
		private Os390SetUp settings = new Os390SetUp();

		public OS390Form()
		{
			Button close = new Button();
			close.Name = "btnClose";
			close.Text = CNLS.loadString("BUTTON_CANCEL");
			close.Dock = DockStyle.Bottom;
			close.Click += new EventHandler(Close_Click);
			Controls.Add(close);
			Text = CNLS.loadString("OS390_OPTIONS_SECTION");
			StartPosition = FormStartPosition.CenterParent;
		}

		/// <summary>
		/// The connection (its description) whose server the options are for.
		/// </summary>
		public string ConnXML
		{
			get { return connXml; }
			set { connXml = value; }
		}

		public Os390SetUp OS390NonGuiSettingObject
		{
			get { return settings; }
		}

		private void Close_Click(object sender, EventArgs e)
		{
			if (OnClickCancelButton != null)
				OnClickCancelButton(this, new MessageEventArgs(settings));
			Close();
		}
	}
}
