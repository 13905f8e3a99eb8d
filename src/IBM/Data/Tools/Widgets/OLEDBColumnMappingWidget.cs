using System.Windows.Forms;

using IBM.Data.Tools.GUI.Designers;
using IBM.Data.Tools.Utilities.Common;

namespace IBM.Data.Tools.Widgets
{
	/// <summary>
	/// The columns an OLE DB table function returns (OLEDBColumnGridWidget1), with the properties
	/// of the current one beside them.
	/// </summary>
	public class OLEDBColumnMappingWidget : IBMVSWidgetManager
	{
		public OLEDBColumnGridWidget OLEDBColumnGridWidget1 = new OLEDBColumnGridWidget();
		public ColumnPropertiesWidget columnPropertiesWidget1 = new ColumnPropertiesWidget();

		public OLEDBColumnMappingWidget()
		{
			columnPropertiesWidget1.Name = "columnPropertiesWidget1";
			columnPropertiesWidget1.Dock = DockStyle.Right;
			columnPropertiesWidget1.Width = 220;
			OLEDBColumnGridWidget1.Name = "OLEDBColumnGridWidget1";
			OLEDBColumnGridWidget1.Dock = DockStyle.Fill;
			// The properties widget first: the grid finds it among its siblings (ColProperties).
			Controls.Add(columnPropertiesWidget1);
			Controls.Add(OLEDBColumnGridWidget1);
			OLEDBColumnGridWidget1.RegisterPropertyControl(columnPropertiesWidget1);
		}

		/// <summary>
		/// The size its section gives it (the grid in it has no size of its own to grow or
		/// shrink to).
		/// </summary>
		public override System.Drawing.Size GetPreferredSize(System.Drawing.Size proposedSize)
		{
			return Size;
		}

		/// <summary>
		/// Shows no columns.
		/// </summary>
		public void clearTheWidget()
		{
			OLEDBColumnGridWidget1.gridColumns.ClearAll(GridControlWidget.CLEAR_OPTION.ROWS_ONLY);
			columnPropertiesWidget1.PropertyClass = null;
		}
	}
}
