/*
 * Lays out the return-type grid and a properties pane side by side in a two-by-two table, with
 * their labels in the top row. The constructor only builds and places the controls. The grid and
 * the pane get their parent, and the pane is registered with the grid as its property control,
 * only when the widget manager calls InitializeWidget.
 */
using System.Windows.Forms;

using IBM.Data.Tools.GUI.Designers;
using IBM.Data.Tools.Widgets;

namespace IBM.Data.Tools.gui
{
	/// <summary>
	/// The return type section of the function designer: what the function returns in a grid
	/// (returnTypeGridWidget1) and the properties of the current row beside it, each under its
	/// label.
	/// </summary>
	public class ReturnTypeWidget : IBMVSWidgetManager
	{
		public ReturnTypeGridWidget returnTypeGridWidget1 = new ReturnTypeGridWidget();
		public Label LabelParameterGrid = new Label();
		public Label labelParamProperties = new Label();
		private ColumnPropertiesWidget columnPropertiesWidget = new ColumnPropertiesWidget();

		public ReturnTypeWidget()
		{
			TableLayoutPanel layout = new TableLayoutPanel();
			layout.Dock = DockStyle.Fill;
			layout.ColumnCount = 2;
			// The grid column is fixed at 350 pixels, and the properties column uses a default
			// column style.
			layout.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 350F));
			layout.ColumnStyles.Add(new ColumnStyle());
			layout.RowCount = 2;
			// The labels get a fixed 27-pixel row, and the row holding the grid and the pane takes
			// all the remaining height.
			layout.RowStyles.Add(new RowStyle(SizeType.Absolute, 27F));
			layout.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
			LabelParameterGrid.AutoSize = true;
			labelParamProperties.AutoSize = true;
			returnTypeGridWidget1.Name = "returnTypeGridWidget1";
			returnTypeGridWidget1.Dock = DockStyle.Fill;
			columnPropertiesWidget.Name = "returnTypePropertiesWidget";
			columnPropertiesWidget.Dock = DockStyle.Fill;
			layout.Controls.Add(LabelParameterGrid, 0, 0);
			layout.Controls.Add(labelParamProperties, 1, 0);
			layout.Controls.Add(returnTypeGridWidget1, 0, 1);
			layout.Controls.Add(columnPropertiesWidget, 1, 1);
			Controls.Add(layout);
			Size = new System.Drawing.Size(501, 270);
		}

		protected override void InitializeWidget(IBMVSWidgetManager parent, string dataConnectionXml)
		{
			// Both children are initialized before RegisterPropertyControl, so the grid is linked
			// to a pane that has already been set up. Null is passed in place of the
			// dataConnectionXml this method receives.
			returnTypeGridWidget1.Initialize(this, null);
			columnPropertiesWidget.Initialize(this, null);
			returnTypeGridWidget1.RegisterPropertyControl(columnPropertiesWidget);
		}
	}
}
