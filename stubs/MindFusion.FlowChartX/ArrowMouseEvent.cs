// A small stand-in for MindFusion's FlowChart diagram control (MindFusion.FlowChartX), drawn with plain WinForms.
namespace MindFusion.FlowChartX
{
	/// <summary>
	/// Handles a click on an arrow (ArrowClicked).
	/// </summary>
	public delegate void ArrowMouseEvent(object sender, ArrowMouseArgs e);

	/// <summary>
	/// The arrow clicked and where, in the chart's window.
	/// </summary>
	public class ArrowMouseArgs : ArrowEventArgs
	{
		private float x;
		private float y;

		public ArrowMouseArgs(Arrow arrow, float x, float y) : base(arrow)
		{
			this.x = x;
			this.y = y;
		}

		public float X
		{
			get { return x; }
		}

		public float Y
		{
			get { return y; }
		}
	}
}
