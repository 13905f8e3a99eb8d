using System;
using System.Drawing;
using System.Windows.Forms;

using IBM.Data.Tools.Provider.Common;
using IBM.Data.Tools.Utilities.Common;

namespace IBM.Data.Tools.Widgets
{
	/// <summary>
	/// The dialog that runs a routine: it asks the values of its parameters (ProcParamDataView)
	/// and runs it on Run, closing with OK when it ran; a failure is shown and the dialog stays.
	/// </summary>
	public class ProcedureRunOptionsDlg : Form
	{
		private ProcParamDataView paramView;

		public ProcedureRunOptionsDlg(ProcParamDataView.MODE mode, VSConnection connection, string schema, string routineName)
			: this(new ProcParamDataView(mode, connection, schema, routineName), schema + "." + routineName)
		{
		}

		/// <summary>
		/// Runs the function whose specific name is given by its name, as a scalar function (its
		/// value) or a table function (its rows).
		/// </summary>
		public ProcedureRunOptionsDlg(ProcParamDataView.MODE mode, VSConnection connection, string schema, string specificName, bool scalar, bool table, string routineName)
			: this(new ProcParamDataView(mode, connection, schema, routineName, scalar, table), schema + "." + routineName)
		{
		}

		private ProcedureRunOptionsDlg(ProcParamDataView view, string routine)
		{
			Text = CNLS.loadString("RUN_ROUTINE_TITLE") + " " + routine;
			Size = new Size(520, 320);
			paramView = view;
			paramView.Dock = DockStyle.Fill;
			FlowLayoutPanel buttons = new FlowLayoutPanel();
			buttons.Dock = DockStyle.Bottom;
			buttons.Height = 32;
			buttons.FlowDirection = FlowDirection.RightToLeft;
			Button cancel = new Button();
			cancel.Name = "cancelButton";
			cancel.Text = CNLS.loadString("BUTTON_CANCEL");
			cancel.DialogResult = DialogResult.Cancel;
			Button run = new Button();
			run.Name = "runButton";
			run.Text = CNLS.loadString("BUTTON_RUN");
			run.Click += new EventHandler(Run_Click);
			buttons.Controls.Add(cancel);
			buttons.Controls.Add(run);
			Controls.Add(paramView);
			Controls.Add(buttons);
			CancelButton = cancel;
		}

		/// <summary>
		/// Runs the routine whose specific name is given by its name (the name a call takes).
		/// </summary>
		public ProcedureRunOptionsDlg(ProcParamDataView.MODE mode, VSConnection connection, string schema, string specificName, string routineName)
			: this(mode, connection, schema, routineName == null || routineName.Length == 0 ? specificName : routineName)
		{
		}

		public ProcParamDataView ProcedureRuntOptionWidget
		{
			get { return paramView; }
		}

		private void Run_Click(object sender, EventArgs e)
		{
			try
			{
				paramView.Run();
				DialogResult = DialogResult.OK;
			}
			catch (Exception ex)
			{
				MessageBox.Show(this, ex.Message, Text);
			}
		}
	}
}
