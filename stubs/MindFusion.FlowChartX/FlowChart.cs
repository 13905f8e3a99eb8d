// A small stand-in for MindFusion's FlowChart diagram control (MindFusion.FlowChartX), drawn with plain WinForms.
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace MindFusion.FlowChartX
{
	/// <summary>
	/// A diagram of tables and of arrows that end at a row of a table. Tables scroll with the
	/// chart; an arrow's origin is a point of the window. A click activates the arrow or table
	/// under the mouse (the row under it becomes the table's current row); Delete deletes the
	/// active one, a table with the arrows that end at it.
	/// </summary>
	public class FlowChart : ScrollableControl
	{
		private const float HitDistance = 4f;
		private const int ScrollMargin = 20;

		private ArrayList tables = new ArrayList();
		private ArrayList arrows = new ArrayList();
		private object activeObject = null;

		public event ArrowMouseEvent ArrowClicked;
		public event ArrowEvent ArrowActivated;
		public event ArrowEvent ArrowDeleted;
		public event TableEvent TableDeleted;

		public FlowChart()
		{
			SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint |
				ControlStyles.ResizeRedraw | ControlStyles.Selectable, true);
			BackColor = Color.White;
			AutoScroll = true;
			TabStop = true;
		}

		public ArrayList Tables
		{
			get { return ArrayList.ReadOnly(tables); }
		}

		public ArrayList Arrows
		{
			get { return ArrayList.ReadOnly(arrows); }
		}

		/// <summary>
		/// The table or arrow last clicked, or null; an arrow made active raises ArrowActivated.
		/// </summary>
		public object ActiveObject
		{
			get { return activeObject; }
			set
			{
				activeObject = value;
				Invalidate();
				Arrow arrow = value as Arrow;
				if (arrow != null && ArrowActivated != null)
					ArrowActivated(this, new ArrowEventArgs(arrow));
			}
		}

		/// <summary>
		/// A new table at that place of the chart, of that width, with no rows yet.
		/// </summary>
		public Table CreateTable(float x, float y, float width)
		{
			Table table = new Table(this, x, y, width);
			tables.Add(table);
			Changed();
			return table;
		}

		public Arrow CreateArrow(PointF origin, Table destination, int row)
		{
			Arrow arrow = new Arrow(origin, destination, row);
			arrows.Add(arrow);
			Invalidate();
			return arrow;
		}

		/// <summary>
		/// Deletes a table (with its arrows) or an arrow, and raises TableDeleted or ArrowDeleted.
		/// </summary>
		public void DeleteObject(object item)
		{
			if (item == activeObject)
				activeObject = null;
			Table table = item as Table;
			if (table != null && tables.Contains(table))
			{
				foreach (Arrow arrow in new ArrayList(arrows))
				{
					if (arrow.Destination == table)
						DeleteObject(arrow);
				}
				tables.Remove(table);
				if (TableDeleted != null)
					TableDeleted(this, new TableEventArgs(table));
			}
			Arrow deleted = item as Arrow;
			if (deleted != null && arrows.Contains(deleted))
			{
				arrows.Remove(deleted);
				if (ArrowDeleted != null)
					ArrowDeleted(this, new ArrowEventArgs(deleted));
			}
			Changed();
		}

		/// <summary>
		/// The tables changed: the scrolled area follows them and the chart is drawn again.
		/// </summary>
		internal void Changed()
		{
			Size size = Size.Empty;
			foreach (Table table in tables)
				size = new Size(Math.Max(size.Width, (int)table.Bounds.Right + ScrollMargin), Math.Max(size.Height, (int)table.Bounds.Bottom + ScrollMargin));
			AutoScrollMinSize = size;
			Invalidate();
		}

		/// <summary>
		/// Where an arrow ends in the window: the left of its row.
		/// </summary>
		private PointF End(Arrow arrow)
		{
			RectangleF row = arrow.Destination.RowBounds(arrow.DestinationRow);
			return new PointF(row.Left + AutoScrollPosition.X, row.Top + row.Height / 2 + AutoScrollPosition.Y);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			Graphics g = e.Graphics;
			foreach (Table table in tables)
				table.Draw(g, Font, AutoScrollPosition.X, AutoScrollPosition.Y, table == activeObject);
			g.SmoothingMode = SmoothingMode.AntiAlias;
			foreach (Arrow arrow in arrows)
			{
				bool active = arrow == activeObject;
				PointF end = End(arrow);
				using (Pen pen = new Pen(active ? Color.Red : Color.RoyalBlue, active ? 2f : 1f))
					g.DrawLine(pen, arrow.Origin, end);
				// The head: a triangle at the end, along the line.
				float dx = end.X - arrow.Origin.X, dy = end.Y - arrow.Origin.Y;
				float length = (float)Math.Sqrt(dx * dx + dy * dy);
				if (length < 1)
					continue;
				dx /= length;
				dy /= length;
				PointF[] head = { end, new PointF(end.X - 9 * dx - 4 * dy, end.Y - 9 * dy + 4 * dx), new PointF(end.X - 9 * dx + 4 * dy, end.Y - 9 * dy - 4 * dx) };
				g.FillPolygon(active ? Brushes.Red : Brushes.RoyalBlue, head);
			}
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			Focus();
			foreach (Arrow arrow in arrows)
			{
				if (Distance(e.Location, arrow.Origin, End(arrow)) <= HitDistance)
				{
					ActiveObject = arrow;
					if (ArrowClicked != null)
						ArrowClicked(this, new ArrowMouseArgs(arrow, e.X, e.Y));
					return;
				}
			}
			PointF point = new PointF(e.X - AutoScrollPosition.X, e.Y - AutoScrollPosition.Y);
			for (int i = tables.Count - 1; i >= 0; i--)
			{
				Table table = (Table)tables[i];
				if (table.Bounds.Contains(point))
				{
					table.CurrentRow = table.RowAt(point.Y);
					ActiveObject = table;
					return;
				}
			}
			ActiveObject = null;
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e);
			if (e.KeyCode == Keys.Delete && activeObject != null)
				DeleteObject(activeObject);
		}

		/// <summary>
		/// The distance from a point to the segment from a to b.
		/// </summary>
		private static float Distance(PointF p, PointF a, PointF b)
		{
			float dx = b.X - a.X, dy = b.Y - a.Y;
			float lengths = dx * dx + dy * dy;
			float t = lengths == 0 ? 0 : Math.Max(0, Math.Min(1, ((p.X - a.X) * dx + (p.Y - a.Y) * dy) / lengths));
			float x = a.X + t * dx - p.X, y = a.Y + t * dy - p.Y;
			return (float)Math.Sqrt(x * x + y * y);
		}
	}
}
