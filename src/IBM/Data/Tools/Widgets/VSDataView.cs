using System;
using System.Windows.Forms;

using IBM.Data.Tools.GUI.Designers;

namespace IBM.Data.Tools.Widgets
{
	/// <summary>
	/// The data view's result section: the grid of rows, a label that tells which record is
	/// current, and the command buttons under them.
	/// </summary>
	public class VSDataView : IBMVSWidgetManager
	{
		private GridControlWidget dataGrid = new GridControlWidget();
		private CommandButtonWidget commandButtons = new CommandButtonWidget();
		private Label recordLabel = new Label();

		public VSDataView()
		{
			dataGrid.Name = "dataGrid";
			dataGrid.Dock = DockStyle.Fill;
			recordLabel.Name = "recordLabel";
			recordLabel.Dock = DockStyle.Bottom;
			recordLabel.Height = 18;
			commandButtons.Name = "commandButtons";
			commandButtons.Dock = DockStyle.Bottom;
			Controls.Add(dataGrid);
			Controls.Add(recordLabel);
			Controls.Add(commandButtons);
			Name = "VSDataView";
		}

		public GridControlWidget DataGrid
		{
			get { return dataGrid; }
		}

		public CommandButtonWidget CommandButtons
		{
			get { return commandButtons; }
		}

		public Label RecordLabel
		{
			get { return recordLabel; }
		}
	}
}
