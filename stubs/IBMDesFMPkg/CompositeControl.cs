// Stand-in for the IDE's designer package (IBMDesFMPkg): the XML editor of its tool window.
using System;
using System.Windows.Forms;

namespace IBM.Data.Tools.GUI.Designers
{
	/// <summary>
	/// The XML editor of the tool window: the text in an editable box, with OK and Cancel. When it
	/// closes (OK, Cancel or the window closed) it raises OnWindowClose once, its Tag "OK" when
	/// the text is to be taken.
	/// </summary>
	public class CompositeControl : UserControl
	{
		public delegate void CloseEventHandler(object sender, EventArgs e);

		public event CloseEventHandler OnWindowClose;

		/// <summary>
		/// The editor of the text.
		/// </summary>
		public XmlEditorControl coreEditorControl;
		private bool closed = false;

		public CompositeControl(string text)
		{
			coreEditorControl = new XmlEditorControl();
			coreEditorControl.Name = "coreEditorControl";
			coreEditorControl.Dock = DockStyle.Fill;
			coreEditorControl.Text = text == null ? "" : text;
			FlowLayoutPanel buttons = new FlowLayoutPanel();
			buttons.Dock = DockStyle.Bottom;
			buttons.FlowDirection = FlowDirection.RightToLeft;
			buttons.Height = 32;
			Button cancel = new Button();
			cancel.Name = "cancelButton";
			cancel.Text = "Cancel";
			cancel.Click += (sender, e) => RaiseClose();
			Button ok = new Button();
			ok.Name = "okButton";
			ok.Text = "OK";
			ok.Click += (sender, e) =>
			{
				Tag = "OK";
				RaiseClose();
			};
			buttons.Controls.Add(cancel);
			buttons.Controls.Add(ok);
			Controls.Add(coreEditorControl);
			Controls.Add(buttons);
		}

		internal void RaiseClose()
		{
			if (closed)
				return;
			closed = true;
			if (OnWindowClose != null)
				OnWindowClose(this, EventArgs.Empty);
		}
	}
}
