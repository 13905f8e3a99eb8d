// A small stand-in for ComponentOne's FlexGrid (C1.Win.C1FlexGrid) that hands on to the WinForms DataGridView.
using System.Drawing;

namespace C1.Win.C1FlexGrid
{
	/// <summary>
	/// A named style of cells: their background colour and font.
	/// </summary>
	public class CellStyle
	{
		private string name;

		internal CellStyle(string name)
		{
			this.name = name;
		}

		public string Name
		{
			get { return name; }
		}

		public Color BackColor { get; set; } = SystemColors.Window;

		public Font Font { get; set; }
	}
}
