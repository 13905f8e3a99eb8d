/*
 * Tests one web service operation through vsConn's web service consumer. When the form loads, it
 * reads the description at wsURL and lists the operations. Each change of operation refills the
 * parameter grid from the consumer's parameter info. Invoke passes the grid's values, in row
 * order, to the consumer and shows the reply or the error message in resultTxtBox. The caller must
 * set vsConn and wsURL before the form loads, since OnLoad uses both.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using IBM.Data.Tools.Provider.Common;
using IBM.Data.Tools.Utilities.Common;

namespace IBM.Data.Tools.Widgets
{
	/// <summary>
	/// Tests a web service: it reads the WSDL at wsURL (through the connection's web service
	/// consumer), lists its operations, takes values for the chosen operation's input
	/// parameters, calls it and shows the reply in resultTxtBox.
	/// </summary>
	public class webServiceInvocationDlgWindow : Form
	{
		public VSConnection vsConn;
		public string wsURL;
		public TextBox resultTxtBox = new TextBox();
		private TextBox txtUrl = new TextBox();
		private ComboBox cmbOperations = new ComboBox();
		private DataGridView gridParams = new DataGridView();
		private Button btnInvoke = new Button();

		public webServiceInvocationDlgWindow()
		{
			Text = CNLS.loadString("WEBSVC_TEST_TITLE");
			Size = new System.Drawing.Size(640, 520);
			// Five rows, filled in the same order as the calls below: URL, operation, parameter
			// grid (40%), Invoke button, result (60%).
			TableLayoutPanel layout = new TableLayoutPanel();
			layout.Dock = DockStyle.Fill;
			layout.ColumnCount = 2;
			layout.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 110));
			layout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
			layout.RowStyles.Add(new RowStyle(SizeType.AutoSize));
			layout.RowStyles.Add(new RowStyle(SizeType.AutoSize));
			layout.RowStyles.Add(new RowStyle(SizeType.Percent, 40));
			layout.RowStyles.Add(new RowStyle(SizeType.AutoSize));
			layout.RowStyles.Add(new RowStyle(SizeType.Percent, 60));
			txtUrl.ReadOnly = true;
			txtUrl.Name = "txtUrl";
			cmbOperations.Name = "cmbOperations";
			cmbOperations.DropDownStyle = ComboBoxStyle.DropDownList;
			cmbOperations.SelectedIndexChanged += new EventHandler(Operations_SelectedIndexChanged);
			gridParams.Name = "gridParams";
			gridParams.AllowUserToAddRows = false;
			gridParams.RowHeadersVisible = false;
			gridParams.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
			gridParams.Columns.Add("name", CNLS.loadString("WSFuncParamName"));
			gridParams.Columns.Add("type", CNLS.loadString("WSFuncWebMethodParamType"));
			gridParams.Columns.Add("value", CNLS.loadString("WEBSVC_TEST_VALUE"));
			// Only the value column can be edited.
			gridParams.Columns[0].ReadOnly = true;
			gridParams.Columns[1].ReadOnly = true;
			btnInvoke.Name = "btnInvoke";
			btnInvoke.Text = CNLS.loadString("WEBSVC_TEST_INVOKE");
			btnInvoke.AutoSize = true;
			btnInvoke.Click += new EventHandler(Invoke_Click);
			resultTxtBox.Name = "resultTxtBox";
			resultTxtBox.Multiline = true;
			resultTxtBox.ReadOnly = true;
			resultTxtBox.ScrollBars = ScrollBars.Both;
			AddRow(layout, "WEBSERVICE_WSDLLOCATION", txtUrl);
			AddRow(layout, "WEBSERVICE_OPERATION", cmbOperations);
			AddRow(layout, "WEBSVC_TEST_PARAMETERS", gridParams);
			// The button takes its own row in the field column, and the increment keeps the result
			// row after it.
			layout.Controls.Add(btnInvoke, 1, layout.RowCount++);
			AddRow(layout, "WEBSVC_TEST_RESULT", resultTxtBox);
			Button close = new Button();
			close.Text = CNLS.loadString("CLOSE_BUTTON");
			close.DialogResult = DialogResult.Cancel;
			close.Dock = DockStyle.Bottom;
			CancelButton = close;
			// The layout is added before the bottom-docked close button, so the button keeps the
			// bottom edge and the filling layout takes the rest.
			Controls.Add(layout);
			Controls.Add(close);
		}

		/// <summary>
		/// Puts the label in column 0 and the field in column 1 of the row at RowCount, then
		/// advances RowCount, so each call adds the next row.
		/// </summary>
		private static void AddRow(TableLayoutPanel layout, string labelKey, Control field)
		{
			Label label = new Label();
			label.Text = CNLS.loadString(labelKey);
			label.AutoSize = true;
			field.Dock = DockStyle.Fill;
			layout.Controls.Add(label, 0, layout.RowCount);
			layout.Controls.Add(field, 1, layout.RowCount++);
		}

		/// <summary>
		/// Reads the service's WSDL and lists its operations, the first one chosen.
		/// </summary>
		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			txtUrl.Text = wsURL;
			try
			{
				// Initialize has to run before GetOperations. On failure the message goes to the
				// result box, no operation is listed and Invoke stays disabled.
				vsConn.IBMWebServiceConsumer.Initialize(wsURL);
				foreach (string operation in vsConn.IBMWebServiceConsumer.GetOperations())
					cmbOperations.Items.Add(operation);
				if (cmbOperations.Items.Count > 0)
					cmbOperations.SelectedIndex = 0;
			}
			catch (Exception ex)
			{
				resultTxtBox.Text = ex.Message;
			}
			btnInvoke.Enabled = cmbOperations.Items.Count > 0;
		}

		/// <summary>
		/// Lists the chosen operation's input parameters, each with an empty value.
		/// </summary>
		private void Operations_SelectedIndexChanged(object sender, EventArgs e)
		{
			gridParams.Rows.Clear();
			IBMWebServiceConsumer consumer = vsConn.IBMWebServiceConsumer;
			// Loads the parameter names, modes and types for this operation, which the loop below
			// reads.
			consumer.InitializeParamInfo(cmbOperations.Text);
			foreach (string name in consumer.ParamNames)
			{
				// OUT parameters get no row. For parameters a (IN), b (OUT) and c (INOUT), the
				// grid shows a and c.
				if (consumer.ParamNameWsdlModeList[name] != "OUT")
					gridParams.Rows.Add(new object[] { name, consumer.ParamNameWsdlTypeList[name], "" });
			}
		}

		/// <summary>
		/// Calls the operation with the values given and shows its reply (or why it failed).
		/// </summary>
		private void Invoke_Click(object sender, EventArgs e)
		{
			// Commits a cell still being edited, so its text is included in the values.
			gridParams.EndEdit();
			List<string> values = new List<string>();
			foreach (DataGridViewRow row in gridParams.Rows)
				values.Add(Convert.ToString(row.Cells[2].Value));
			try
			{
				resultTxtBox.Text = vsConn.IBMWebServiceConsumer.Invoke(cmbOperations.Text, values);
			}
			catch (Exception ex)
			{
				resultTxtBox.Text = ex.Message;
			}
		}
	}
}
