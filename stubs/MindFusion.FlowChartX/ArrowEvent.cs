// A small stand-in for MindFusion's FlowChart diagram control (MindFusion.FlowChartX), drawn with plain WinForms.
using System;

namespace MindFusion.FlowChartX
{
	/// <summary>
	/// Handles the chart's events about one arrow: ArrowActivated, ArrowDeleted.
	/// </summary>
	public delegate void ArrowEvent(object sender, ArrowEventArgs e);

	public class ArrowEventArgs : EventArgs
	{
		private Arrow arrow;

		public ArrowEventArgs(Arrow arrow)
		{
			this.arrow = arrow;
		}

		public Arrow Arrow
		{
			get { return arrow; }
		}
	}
}
