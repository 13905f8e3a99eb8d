// A small stand-in for MindFusion's FlowChart diagram control (MindFusion.FlowChartX), drawn with plain WinForms.
using System.Drawing;

namespace MindFusion.FlowChartX
{
	/// <summary>
	/// An arrow from a point of the chart's window (Origin: it stays there as the chart scrolls)
	/// to a row of a table.
	/// </summary>
	public class Arrow
	{
		private PointF origin;
		private Table destination;
		private int destinationRow;
		private object tag = null;

		internal Arrow(PointF origin, Table destination, int destinationRow)
		{
			this.origin = origin;
			this.destination = destination;
			this.destinationRow = destinationRow;
		}

		public PointF Origin
		{
			get { return origin; }
			set { origin = value; }
		}

		public Table Destination
		{
			get { return destination; }
		}

		public int DestinationRow
		{
			get { return destinationRow; }
		}

		/// <summary>
		/// What the chart's user keeps with the arrow.
		/// </summary>
		public object Tag
		{
			get { return tag; }
			set { tag = value; }
		}
	}
}
