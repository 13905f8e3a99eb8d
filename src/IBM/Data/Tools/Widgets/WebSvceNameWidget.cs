using System;
using System.Data;
using System.Windows.Forms;

using IBM.Data.Tools.GUI.Designers;
using IBM.Data.Tools.IBMObjects;
using IBM.Data.Tools.Utilities.Common;

namespace IBM.Data.Tools.Widgets
{
	/// <summary>
	/// The name and target namespace of a data web service, each under its label, and the button
	/// of its deploy options (the advanced options).
	/// </summary>
	public class WebSvceNameWidget : IBMVSWidgetManager
	{
		public TextBox txtWebSvceName = new TextBox();
		public TextBox txtNamespaceURI = new TextBox();
		public Button btnAdvOptions = new Button();
		private Label lblName = new Label();
		private Label lblNamespace = new Label();
		private TableLayoutPanel layout = new TableLayoutPanel();

		/// <summary>
		/// The deploy options used while the user chose none (see getDefaultAdvOptions).
		/// </summary>
		public DataSet defaultDs;

		public WebSvceNameWidget()
		{
			layout.Dock = DockStyle.Fill;
			layout.ColumnCount = 2;
			layout.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 120));
			layout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
			ObjectNameWidget.AddRow(layout, lblName, txtWebSvceName);
			ObjectNameWidget.AddRow(layout, lblNamespace, txtNamespaceURI);
			btnAdvOptions.Name = "btnAdvOptions";
			btnAdvOptions.AutoSize = true;
			layout.Controls.Add(btnAdvOptions, 1, 2);
			txtWebSvceName.Name = "txtWebSvceName";
			txtNamespaceURI.Name = "txtNamespaceURI";
			Controls.Add(layout);
		}

		/// <summary>
		/// Labels the fields in the user's language.
		/// </summary>
		public void NLSize()
		{
			WebSvceName_Label = CNLS.loadString("WEBSVCENAME_WGT_NAME");
			NamespaceURI_Label = CNLS.loadString("WEBSVCENAME_WGT_NAMESPACE");
			btnAdvOptions.Text = CNLS.loadString("WEBSVCENAME_WGT_ADV_OPTIONS");
		}

		/// <summary>
		/// The deploy options that hold while the user chose none in the advanced options: the
		/// options' first values (see WebSvceAdvOptionsWidget.CreateOptions).
		/// </summary>
		public DataSet getDefaultAdvOptions()
		{
			if (defaultDs == null)
				defaultDs = WebSvceAdvOptionsWidget.CreateOptions();
			return defaultDs;
		}

		/// <summary>
		/// Sets the options that follow from the service and its connection (its context root and
		/// data source) in the default options.
		/// </summary>
		public void initParamGrid(string serviceName, DataConn connection)
		{
			WebSvceAdvOptionsWidget.SetServiceOptions(getDefaultAdvOptions(), serviceName, connection);
		}

		#region Fields
		public string WebSvceName
		{
			get { return txtWebSvceName.Text; }
			set { txtWebSvceName.Text = value; }
		}

		public string NamespaceURI
		{
			get { return txtNamespaceURI.Text; }
			set { txtNamespaceURI.Text = value; }
		}

		public string WebSvceName_Label
		{
			get { return lblName.Text; }
			set { lblName.Text = value; }
		}

		public string NamespaceURI_Label
		{
			get { return lblNamespace.Text; }
			set { lblNamespace.Text = value; }
		}
		#endregion
	}
}
