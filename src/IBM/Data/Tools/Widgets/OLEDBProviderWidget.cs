using System;
using System.Collections;
using System.Data;
using System.Windows.Forms;

using IBM.Data.Tools.GUI.Designers;
using IBM.Data.Tools.Provider.Common;
using IBM.Data.Tools.Utilities.Common;

namespace IBM.Data.Tools.Widgets
{
	/// <summary>
	/// The OLE DB source of a table function: a connection string typed in, or one of the existing
	/// connections (an option its view enables where the database server is this machine), and
	/// the button that tests it. The server reaches the source (the OLEDBTESTCONNECT and
	/// OLEDBListTables functions of the connection, vsConn).
	/// </summary>
	public class OLEDBProviderWidget : IBMVSWidgetManager
	{
		/// <summary>
		/// The data connection whose server reaches the source.
		/// </summary>
		public VSConnection vsConn;

		public RadioButton rbtnSpecOLEDBCS = new RadioButton();
		public TextBox txtSpecOLEDBCS = new TextBox();
		public RadioButton rbtnSelOLEDBConn = new RadioButton();
		public Label lblChooseExistingConn = new Label();
		public ComboBox comboChooseExistingConn = new ComboBox();
		public Button btnTestOLEDBConn = new Button();
		private TableLayoutPanel layout = new TableLayoutPanel();

		public OLEDBProviderWidget()
		{
			layout.Dock = DockStyle.Fill;
			layout.ColumnCount = 1;
			rbtnSpecOLEDBCS.Name = "rbtnSpecOLEDBCS";
			rbtnSpecOLEDBCS.Checked = true;
			txtSpecOLEDBCS.Name = "txtSpecOLEDBCS";
			rbtnSelOLEDBConn.Name = "rbtnSelOLEDBConn";
			rbtnSelOLEDBConn.Enabled = false;
			lblChooseExistingConn.Name = "lblChooseExistingConn";
			lblChooseExistingConn.Enabled = false;
			comboChooseExistingConn.Name = "comboChooseExistingConn";
			comboChooseExistingConn.DropDownStyle = ComboBoxStyle.DropDownList;
			comboChooseExistingConn.Enabled = false;
			btnTestOLEDBConn.Name = "btnTestOLEDBConn";
			btnTestOLEDBConn.AutoSize = true;
			btnTestOLEDBConn.Enabled = false;
			foreach (Control control in new Control[] { rbtnSpecOLEDBCS, txtSpecOLEDBCS, rbtnSelOLEDBConn, lblChooseExistingConn, comboChooseExistingConn, btnTestOLEDBConn })
			{
				if (control is TextBox || control is ComboBox)
					control.Dock = DockStyle.Fill;
				else
					control.AutoSize = true;
				layout.Controls.Add(control);
			}
			rbtnSpecOLEDBCS.CheckedChanged += new EventHandler(Option_CheckedChanged);
			Controls.Add(layout);
		}

		public override void NLSize()
		{
			rbtnSpecOLEDBCS.Text = CNLS.loadString("OLEDBPROVIDER_WGT_SPECIFY");
			rbtnSelOLEDBConn.Text = CNLS.loadString("OLEDBPROVIDER_WGT_EXISTING");
			lblChooseExistingConn.Text = CNLS.loadString("OLEDBPROVIDER_WGT_CHOOSE");
			btnTestOLEDBConn.Text = CNLS.loadString("OLEDB_FN_CONN_SUCCESS");
			TitleCaption = CNLS.loadString("OLEDBPROVIDER_WGT_SECTION_TITLE");
		}

		/// <summary>
		/// The chosen option's field takes the input, the other's not.
		/// </summary>
		private void Option_CheckedChanged(object sender, EventArgs e)
		{
			txtSpecOLEDBCS.Enabled = rbtnSpecOLEDBCS.Checked;
			comboChooseExistingConn.Enabled = !rbtnSpecOLEDBCS.Checked;
			btnTestOLEDBConn.Enabled = ConnectionString().Length > 0;
		}

		/// <summary>
		/// Lists the existing connections: the data connection's database as an OLE DB source.
		/// </summary>
		public void populateCombo()
		{
			comboChooseExistingConn.Items.Clear();
			if (vsConn != null && vsConn.DataConn != null)
				comboChooseExistingConn.Items.Add("Data Source=" + vsConn.DataConn.Name);
			if (comboChooseExistingConn.Items.Count > 0)
				comboChooseExistingConn.SelectedIndex = 0;
		}

		/// <summary>
		/// The connection string of the chosen option.
		/// </summary>
		private string ConnectionString()
		{
			return (rbtnSpecOLEDBCS.Checked ? txtSpecOLEDBCS.Text : comboChooseExistingConn.Text).Trim();
		}

		/// <summary>
		/// The connection string of the chosen option as an SQL string literal.
		/// </summary>
		public string GetConnString()
		{
			return "'" + ConnectionString().Replace("'", "''") + "'";
		}

		/// <summary>
		/// The tables (and views) of the source, as SCHEMA.NAME; none when the server can't
		/// reach it.
		/// </summary>
		public ArrayList GetTblsInConn()
		{
			ArrayList tables = new ArrayList();
			if (vsConn == null || ConnectionString().Length == 0)
				return tables;
			try
			{
				VSCommand command = vsConn.CreateCommand("SELECT NAME FROM TABLE(OLEDBListTables(?)) AS T ORDER BY NAME");
				IDbDataParameter source = command.DbCommandInst.CreateParameter();
				source.Value = ConnectionString();
				command.DbCommandInst.Parameters.Add(source);
				foreach (DataRow row in command.GetDataTable().Rows)
					tables.Add(row[0].ToString());
			}
			catch (VSCommandException e)
			{
				IBMVSDesigner.WriteOutput(e.Message);
			}
			return tables;
		}
	}
}
