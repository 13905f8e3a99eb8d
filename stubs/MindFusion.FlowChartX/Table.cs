// A small stand-in for MindFusion's FlowChart diagram control (MindFusion.FlowChartX), drawn with plain WinForms.
using System;
using System.Collections;
using System.Drawing;

namespace MindFusion.FlowChartX
{
	/// <summary>
	/// A box of a chart with a caption and a row a line, each row of one or more cells side by
	/// side. Its height follows its rows.
	/// </summary>
	public class Table
	{
		internal const float CaptionHeight = 20f;
		internal const float RowHeight = 18f;

		private FlowChart chart;
		private PointF location;
		private float width;
		private ArrayList rows = new ArrayList();
		private string caption = "";
		private int currentRow = -1;
		private object tag = null;

		internal Table(FlowChart chart, float x, float y, float width)
		{
			this.chart = chart;
			location = new PointF(x, y);
			this.width = width;
		}

		public string Caption
		{
			get { return caption; }
			set { caption = value; chart.Changed(); }
		}

		/// <summary>
		/// What the chart's user keeps with the table.
		/// </summary>
		public object Tag
		{
			get { return tag; }
			set { tag = value; }
		}

		/// <summary>
		/// The row last clicked, or -1.
		/// </summary>
		public int CurrentRow
		{
			get { return currentRow; }
			set { currentRow = value; chart.Changed(); }
		}

		public int RowCount
		{
			get { return rows.Count; }
		}

		/// <summary>
		/// Where the table is in the chart (unscrolled).
		/// </summary>
		public RectangleF Bounds
		{
			get { return new RectangleF(location.X, location.Y, width, CaptionHeight + rows.Count * RowHeight); }
		}

		/// <summary>
		/// Adds a row of these cells; its index.
		/// </summary>
		public int AddRow(params string[] cells)
		{
			rows.Add(cells);
			chart.Changed();
			return rows.Count - 1;
		}

		internal RectangleF RowBounds(int row)
		{
			return new RectangleF(location.X, location.Y + CaptionHeight + row * RowHeight, width, RowHeight);
		}

		/// <summary>
		/// The row at that height of the chart, or -1 (the caption).
		/// </summary>
		internal int RowAt(float y)
		{
			int row = (int)Math.Floor((y - location.Y - CaptionHeight) / RowHeight);
			return row >= 0 && row < rows.Count ? row : -1;
		}

		internal void Draw(Graphics g, Font font, float dx, float dy, bool active)
		{
			RectangleF box = Bounds;
			box.Offset(dx, dy);
			RectangleF head = new RectangleF(box.X, box.Y, box.Width, CaptionHeight);
			g.FillRectangle(Brushes.White, box);
			g.FillRectangle(active ? Brushes.SteelBlue : Brushes.LightSteelBlue, head);
			using (Font bold = new Font(font, FontStyle.Bold))
				g.DrawString(caption, bold, active ? Brushes.White : Brushes.Black, head);
			for (int i = 0; i < rows.Count; i++)
			{
				RectangleF line = RowBounds(i);
				line.Offset(dx, dy);
				if (i == currentRow)
					g.FillRectangle(Brushes.LightBlue, line);
				string[] cells = (string[])rows[i];
				for (int c = 0; c < cells.Length; c++)
				{
					RectangleF cell = new RectangleF(line.X + 3 + c * line.Width / cells.Length, line.Y + 2, line.Width / cells.Length - 3, line.Height - 2);
					g.DrawString(cells[c], font, Brushes.Black, cell);
				}
				g.DrawLine(Pens.LightGray, line.Left, line.Top, line.Right, line.Top);
			}
			g.DrawRectangle(Pens.DimGray, box.X, box.Y, box.Width, box.Height);
		}
	}
}
