/*
 * Builds a strip of six auto-sized buttons in a flow panel that fills the widget, and turns each
 * button's click into its own event. The button fields are created before the constructor runs, so
 * the constructor and the read-only properties always work on the same instances. Every button's
 * Click goes to one shared handler, which finds the button by reference and raises the matching
 * event.
 */
using System;
using System.Windows.Forms;

using IBM.Data.Tools.GUI.Designers;

namespace IBM.Data.Tools.Widgets
{
	/// <summary>
	/// The buttons under the data view's grid: Refresh, Update, Cancel, Delete, Import and Export,
	/// each raising its event when clicked.
	/// </summary>
	public class CommandButtonWidget : IBMVSWidgetManager
	{
		/// <summary>
		/// The six delegate types all have the EventHandler signature; each event gets its own
		/// type.
		/// </summary>
		public delegate void ButtonRefreshClickedEventHandler(object sender, EventArgs e);
		public delegate void ButtonDeleteClickedEventHandler(object sender, EventArgs e);
		public delegate void ButtonCancelClickedEventHandler(object sender, EventArgs e);
		public delegate void ButtonUpdateClickedEventHandler(object sender, EventArgs e);
		public delegate void ButtonImportClickedEventHandler(object sender, EventArgs e);
		public delegate void ButtonExportClickedEventHandler(object sender, EventArgs e);

		public event ButtonRefreshClickedEventHandler ButtonRefreshClicked;
		public event ButtonDeleteClickedEventHandler ButtonDelClicked;
		public event ButtonCancelClickedEventHandler ButtonCancelClicked;
		public event ButtonUpdateClickedEventHandler ButtonUpdateClicked;
		public event ButtonImportClickedEventHandler ButtonImportClicked;
		public event ButtonExportClickedEventHandler ButtonExportClicked;

		private Button refreshButton = new Button();
		private Button updateButton = new Button();
		private Button cancelButton = new Button();
		private Button deleteButton = new Button();
		private Button importButton = new Button();
		private Button exportButton = new Button();

		public CommandButtonWidget()
		{
			FlowLayoutPanel panel = new FlowLayoutPanel();
			panel.Name = "buttons";
			panel.Dock = DockStyle.Fill;
			Button[] buttons = { refreshButton, updateButton, cancelButton, deleteButton, importButton, exportButton };
			// These names line up by index with the buttons above. Each name becomes both the
			// control name and the visible text, so a button reads "refreshButton" until a caller
			// relabels it.
			string[] names = { "refreshButton", "updateButton", "cancelButton", "deleteButton", "importButton", "exportButton" };
			for (int i = 0; i < buttons.Length; i++)
			{
				buttons[i].Name = names[i];
				buttons[i].Text = names[i];
				buttons[i].AutoSize = true;
				buttons[i].Click += new EventHandler(Button_Click);
				panel.Controls.Add(buttons[i]);
			}
			Controls.Add(panel);
			Name = "CommandButtonWidget";
			Height = 32;
		}

		/// <summary>
		/// The properties return the buttons themselves, so callers can relabel, enable or hide
		/// them while clicks still route through Button_Click.
		/// </summary>
		public Button RefreshButton
		{
			get { return refreshButton; }
		}

		public Button UpdateButton
		{
			get { return updateButton; }
		}

		public Button CancelButton
		{
			get { return cancelButton; }
		}

		public Button DeleteButton
		{
			get { return deleteButton; }
		}

		public Button ImportButton
		{
			get { return importButton; }
		}

		public Button ExportButton
		{
			get { return exportButton; }
		}

		private void Button_Click(object sender, EventArgs e)
		{
			// The sender matches exactly one button, so at most one event fires. If that event has
			// no subscribers, the later tests fail too and nothing is raised. Subscribers get this
			// widget as sender, not the button.
			if (sender == refreshButton && ButtonRefreshClicked != null)
				ButtonRefreshClicked(this, e);
			else if (sender == updateButton && ButtonUpdateClicked != null)
				ButtonUpdateClicked(this, e);
			else if (sender == cancelButton && ButtonCancelClicked != null)
				ButtonCancelClicked(this, e);
			else if (sender == deleteButton && ButtonDelClicked != null)
				ButtonDelClicked(this, e);
			else if (sender == importButton && ButtonImportClicked != null)
				ButtonImportClicked(this, e);
			else if (sender == exportButton && ButtonExportClicked != null)
				ButtonExportClicked(this, e);
		}
	}
}
