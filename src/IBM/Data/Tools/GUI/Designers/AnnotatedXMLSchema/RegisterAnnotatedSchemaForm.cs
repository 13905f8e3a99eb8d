using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

using IBM.Data.Tools.GUI.Designers.XMLSchema;
using IBM.Data.Tools.Provider.Common;
using IBM.Data.Tools.Utilities.Common;
using IBM.Data.Tools.Widgets;

namespace IBM.Data.Tools.GUI.Designers.AnnotatedXMLSchema
{
	/// <summary>
	/// Registers an annotated XML schema (FileName) in the XML schema repository, enabled for
	/// decomposition: the XML schema designer's view, in a dialog of its own, takes the object's
	/// name, its schema (DefaultSchema unless another is given), a comment and the documents the
	/// schema names, and OK registers them as that view does. XSRName and XSRSchemaName name the
	/// object registered; null when none was.
	/// </summary>
	public class RegisterAnnotatedSchemaForm : Form
	{
		public string FileName = "";
		public string DefaultSchema = "";
		public EnvDTE._DTE DteObject = null;
		public Microsoft.VisualStudio.Data.DataViewHierarchyAccessor DataViewAccessor = null;
		public VSConnection Connection = null;
		public string XSRName = null;
		public string XSRSchemaName = null;
		private XSRMainView registration;
		private Button okButton;
		private Button cancelButton;

		public RegisterAnnotatedSchemaForm()
		{
			registration = new XSRMainView();
			registration.Dock = DockStyle.Fill;
			okButton = new Button();
			okButton.Name = "okButton";
			okButton.Text = CNLS.loadString("OK_BUTTON");
			okButton.Click += new EventHandler(OkButton_Click);
			cancelButton = new Button();
			cancelButton.Text = CNLS.loadString("CANCEL_BUTTON");
			cancelButton.DialogResult = DialogResult.Cancel;
			FlowLayoutPanel buttons = new FlowLayoutPanel();
			buttons.FlowDirection = FlowDirection.RightToLeft;
			buttons.Dock = DockStyle.Bottom;
			buttons.Height = 34;
			buttons.Controls.Add(cancelButton);
			buttons.Controls.Add(okButton);
			Controls.Add(registration);
			Controls.Add(buttons);
			AcceptButton = okButton;
			CancelButton = cancelButton;
			Text = CNLS.loadString("AXSM_REGISTER");
			ClientSize = new Size(480, 420);
			StartPosition = FormStartPosition.CenterParent;
			ShowInTaskbar = false;
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			registration.Connection = Connection;
			registration.Dte = DteObject;
			registration.DataViewAccessor = DataViewAccessor;
			XSRObjectNameWidget header = registration.ObjectHeader;
			header.Initialize(registration, null);
			header.txtObjectSchema.PopulateTheSchemaComboBox(Connection);
			header.ObjectSchema = DefaultSchema;
			header.decomposeControl.Text = "True";
			header.OpenXSR(FileName);
			header.fileSelectionWidget1.ObjectSelection.Enabled = false;
			okButton.Enabled = File.Exists(FileName);
		}

		private void OkButton_Click(object sender, EventArgs e)
		{
			if (!registration.SaveObject())
				return;
			XSRObjectNameWidget header = registration.ObjectHeader;
			XSRName = header.txtObjectID.Text;
			XSRSchemaName = header.ObjectSchema.Trim().Length > 0 ? header.ObjectSchema.Trim() : Connection.CurrentSchema;
			DialogResult = DialogResult.OK;
		}
	}
}
