using System;
using System.Drawing;
using System.Windows.Forms;

using IBM.Data.Tools.GUI.Designers;
using IBM.Data.Tools.Utilities.Common;

namespace IBM.Data.Tools.Widgets
{
	/// <summary>
	/// The properties of the current column of a columns grid (ColumnsGridWidget), in a property
	/// grid (ColumnProperty); the columns grid of the same view shows its current column here.
	/// </summary>
	public class ColumnPropertiesWidget : IBMVSWidgetManager
	{
		public PropertyControlWidget ColumnProperty;

		public ColumnPropertiesWidget()
		{
			ColumnProperty = new PropertyControlWidget();
			ColumnProperty.Name = "ColumnProperty";
			ColumnProperty.Dock = DockStyle.Fill;
			ColumnProperty.TabIndex = 0;
			Controls.Add(ColumnProperty);
			Name = "ColumnPropertiesWidget";
			Size = new Size(282, 201);
			TitleCaption = CNLS.loadString("TABLE_COLUMNS_VIEW_COL_PROP_SEC");
		}

		/// <summary>
		/// The properties shown (those of the current column), or null.
		/// </summary>
		public object PropertyClass
		{
			get { return ColumnProperty.PropertyClass; }
			set { ColumnProperty.PropertyClass = value; }
		}

		public override void Accesselize()
		{
			base.Accesselize();
			ColumnProperty.PropertyGrid.AccessibleName = TitleCaption;
		}
	}
}
