// A small stand-in for ComponentOne's FlexGrid (C1.Win.C1FlexGrid) that hands on to the WinForms DataGridView.
using System.Collections;

namespace C1.Win.C1FlexGrid
{
	/// <summary>
	/// The named cell styles of a grid.
	/// </summary>
	public class CellStyleCollection
	{
		private Hashtable styles = new Hashtable();

		/// <summary>
		/// The style of that name, or null.
		/// </summary>
		public CellStyle this[string name]
		{
			get { return (CellStyle)styles[name]; }
		}

		/// <summary>
		/// Adds a style of that name (in place of one of the same name).
		/// </summary>
		public CellStyle Add(string name)
		{
			CellStyle style = new CellStyle(name);
			styles[name] = style;
			return style;
		}
	}
}
