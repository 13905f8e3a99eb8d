using System;
using System.Data;
using System.IO;
using System.Windows.Forms;

using IBM.Data.Tools.Extension.Common;
using IBM.Data.Tools.IBMObjects;
using IBM.Data.Tools.Utilities.Common;

namespace IBM.Data.Tools.Widgets
{
	/// <summary>
	/// The advanced options of a data web service: where and how it is deployed. They are a
	/// DataSet of five tables (ds): SERVERS (product, server id, install folder, host), PORT,
	/// USER (user, password), PARAMETERS (name, value: the context root's suffix, the data
	/// source, the data source's group) and TESTCLIENT (name, description, Y when the test
	/// client opens after a deploy). OK keeps what the fields show in ds.
	/// </summary>
	public class WebSvceAdvOptionsWidget : Form
	{
		/// <summary>
		/// The application servers a service can be deployed to, the default first.
		/// </summary>
		public static readonly string[] Products = { "WebSphere Application Server Community Edition v1.1", "Apache Tomcat v5.5" };

		public DataSet ds;
		private ComboBox cmbServer = new ComboBox();
		private TextBox txtInstallDir = new TextBox();
		private TextBox txtHost = new TextBox();
		private TextBox txtPort = new TextBox();
		private TextBox txtUser = new TextBox();
		private TextBox txtPassword = new TextBox();
		private TextBox txtContextRoot = new TextBox();
		private TextBox txtDataSource = new TextBox();
		private TextBox txtDataSourceGroup = new TextBox();
		private CheckBox chkTestClient = new CheckBox();
		private TableLayoutPanel layout = new TableLayoutPanel();

		public WebSvceAdvOptionsWidget()
		{
			Text = CNLS.loadString("WEBSVC_ADV_OPTIONS_TITLE");
			Size = new System.Drawing.Size(520, 420);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MinimizeBox = false;
			MaximizeBox = false;
			StartPosition = FormStartPosition.CenterParent;
			layout.Dock = DockStyle.Fill;
			layout.ColumnCount = 2;
			layout.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 170));
			layout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
			cmbServer.DropDownStyle = ComboBoxStyle.DropDownList;
			txtPassword.PasswordChar = '*';
			AddRow("WEBSVC_ADV_SERVER", cmbServer, "cmbServer");
			AddRow("WEBSVC_ADV_INSTALLDIR", txtInstallDir, "txtInstallDir");
			AddRow("WEBSVC_ADV_HOST", txtHost, "txtHost");
			AddRow("WEBSVC_ADV_PORT", txtPort, "txtPort");
			AddRow("DeployUser", txtUser, "txtUser");
			AddRow("DeployPassword", txtPassword, "txtPassword");
			AddRow("WEBSVC_ADV_CONTEXTROOT", txtContextRoot, "txtContextRoot");
			AddRow("WEBSVC_ADV_DATASOURCE", txtDataSource, "txtDataSource");
			AddRow("WEBSVC_ADV_DATASOURCEGROUP", txtDataSourceGroup, "txtDataSourceGroup");
			chkTestClient.Text = CNLS.loadString("WEBSERVICE_OPENTESTCLIENT");
			chkTestClient.AutoSize = true;
			layout.Controls.Add(chkTestClient, 1, layout.RowCount++);
			FlowLayoutPanel buttons = new FlowLayoutPanel();
			buttons.FlowDirection = FlowDirection.RightToLeft;
			buttons.Dock = DockStyle.Bottom;
			buttons.Height = 36;
			Button cancel = new Button();
			cancel.Text = CNLS.loadString("CANCEL_BUTTON");
			cancel.DialogResult = DialogResult.Cancel;
			Button ok = new Button();
			ok.Text = CNLS.loadString("OK_BUTTON");
			ok.Click += new EventHandler(Ok_Click);
			buttons.Controls.Add(cancel);
			buttons.Controls.Add(ok);
			AcceptButton = ok;
			CancelButton = cancel;
			Controls.Add(layout);
			Controls.Add(buttons);
		}

		private void AddRow(string labelKey, Control field, string name)
		{
			Label label = new Label();
			label.Text = CNLS.loadString(labelKey);
			label.AutoSize = true;
			label.Anchor = AnchorStyles.Left;
			field.Name = name;
			field.Dock = DockStyle.Fill;
			layout.Controls.Add(label, 0, layout.RowCount);
			layout.Controls.Add(field, 1, layout.RowCount++);
		}

		/// <summary>
		/// The default options: the first server, the application server of this machine (the
		/// one in the tools' AppServer folder, on localhost:8080), no user, the test client not
		/// opened.
		/// </summary>
		public static DataSet CreateOptions()
		{
			DataSet options = new DataSet("ADVOPTIONS");
			AddTable(options, "SERVERS", new string[] { "PRODUCT", "ID", "INSTALLDIR", "HOST" },
				new object[] { Products[0], "1", Path.Combine(ExtensionUtil.ToolsLocation, "AppServer"), "localhost" });
			AddTable(options, "PORT", new string[] { "PORT" }, new object[] { "8080" });
			AddTable(options, "USER", new string[] { "USERID", "PASSWORD" }, new object[] { "", "" });
			DataTable parameters = AddTable(options, "PARAMETERS", new string[] { "NAME", "VALUE" }, new object[] { "contextRoot", "" });
			parameters.Rows.Add(new object[] { "dataSource", "" });
			parameters.Rows.Add(new object[] { "dataSourceGroup", "console.dbpool" });
			AddTable(options, "TESTCLIENT", new string[] { "NAME", "DESCRIPTION", "VALUE" },
				new object[] { "openTestClient", CNLS.loadString("WEBSERVICE_OPENTESTCLIENT"), "N" });
			return options;
		}

		private static DataTable AddTable(DataSet options, string name, string[] columns, object[] row)
		{
			DataTable table = options.Tables.Add(name);
			foreach (string column in columns)
				table.Columns.Add(column, typeof(string));
			table.Rows.Add(row);
			return table;
		}

		/// <summary>
		/// The options that follow from the service and its connection: the context root's suffix
		/// is the service's name, the data source the connection's database.
		/// </summary>
		public static void SetServiceOptions(DataSet options, string serviceName, DataConn connection)
		{
			options.Tables["PARAMETERS"].Rows[0][1] = serviceName;
			if (connection != null)
				options.Tables["PARAMETERS"].Rows[1][1] = connection.Name;
		}

		/// <summary>
		/// Starts from the default options of the service.
		/// </summary>
		public void initParamGrid(string serviceName, DataConn connection)
		{
			ds = CreateOptions();
			SetServiceOptions(ds, serviceName, connection);
		}

		/// <summary>
		/// Lists the application servers to choose from.
		/// </summary>
		public void populateServersFromDB()
		{
			cmbServer.Items.Clear();
			cmbServer.Items.AddRange(Products);
		}

		/// <summary>
		/// Shows the options in the fields.
		/// </summary>
		public void populateDefaultAdvOptionsFromDB()
		{
			DataRow server = ds.Tables["SERVERS"].Rows[0];
			cmbServer.SelectedItem = server[0].ToString();
			txtInstallDir.Text = server[2].ToString();
			txtHost.Text = server[3].ToString();
			txtPort.Text = ds.Tables["PORT"].Rows[0][0].ToString();
			txtUser.Text = ds.Tables["USER"].Rows[0][0].ToString();
			txtPassword.Text = ds.Tables["USER"].Rows[0][1].ToString();
			txtContextRoot.Text = ds.Tables["PARAMETERS"].Rows[0][1].ToString();
			txtDataSource.Text = ds.Tables["PARAMETERS"].Rows[1][1].ToString();
			txtDataSourceGroup.Text = ds.Tables["PARAMETERS"].Rows[2][1].ToString();
			chkTestClient.Checked = ds.Tables["TESTCLIENT"].Rows[0][2].ToString() == "Y";
		}

		private void Ok_Click(object sender, EventArgs e)
		{
			DataRow server = ds.Tables["SERVERS"].Rows[0];
			server[0] = cmbServer.Text;
			server[2] = txtInstallDir.Text;
			server[3] = txtHost.Text;
			ds.Tables["PORT"].Rows[0][0] = txtPort.Text;
			ds.Tables["USER"].Rows[0][0] = txtUser.Text;
			ds.Tables["USER"].Rows[0][1] = txtPassword.Text;
			ds.Tables["PARAMETERS"].Rows[0][1] = txtContextRoot.Text;
			ds.Tables["PARAMETERS"].Rows[1][1] = txtDataSource.Text;
			ds.Tables["PARAMETERS"].Rows[2][1] = txtDataSourceGroup.Text;
			ds.Tables["TESTCLIENT"].Rows[0][2] = chkTestClient.Checked ? "Y" : "N";
			DialogResult = DialogResult.OK;
		}
	}
}
