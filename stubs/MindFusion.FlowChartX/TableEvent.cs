// A small stand-in for MindFusion's FlowChart diagram control (MindFusion.FlowChartX), drawn with plain WinForms.
using System;

namespace MindFusion.FlowChartX
{
	/// <summary>
	/// Handles the chart's events about one table: TableDeleted.
	/// </summary>
	public delegate void TableEvent(object sender, TableEventArgs e);

	public class TableEventArgs : EventArgs
	{
		private Table table;

		public TableEventArgs(Table table)
		{
			this.table = table;
		}

		public Table Table
		{
			get { return table; }
		}
	}
}
