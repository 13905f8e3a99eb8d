/*
 * Holds a panel where the user picks a web service operation: a WSDL location box, a button, a
 * drop-down of operations and a parameter grid, laid out as a four-row table. The widget does no
 * loading itself. The button's click and a change of the chosen operation are passed on as its own
 * two events, and listeners fill the combo box and hand a parameter table to
 * SetGridColumnsDefinition. Accesselize copies the labels' current texts, so it only gives useful
 * names once they are set.
 */
using System;
using System.Data;
using System.Windows.Forms;

using IBM.Data.Tools.GUI.Designers;

namespace IBM.Data.Tools.Widgets
{
	/// <summary>
	/// The web service a function calls: the URL (or path) of its WSDL, a button that lists the
	/// WSDL's operations, the operation chosen, and a grid of the chosen operation's parameters.
	/// </summary>
	public class WSDLWidget : IBMVSWidgetManager
	{
		public delegate void WSDLOpSelChangedEventHandler(object sender, EventArgs e);
		public delegate void GetOpBtnClickEventHandler(object sender, EventArgs e);

		/// <summary>
		/// Another operation was chosen.
		/// </summary>
		public event WSDLOpSelChangedEventHandler OnWSDLOpSelChangedHandler;

		/// <summary>
		/// The button that lists the operations was clicked.
		/// </summary>
		public event GetOpBtnClickEventHandler GetOperationsBtnClickHandler;

		public Label wsdlurlLbl = new Label();
		public TextBox wsdlURLTxtBox = new TextBox();
		public Button browseBtn = new Button();
		public Label wsdlOperationsLbl = new Label();
		public ComboBox wsdlOpeartionsComboBox = new ComboBox();
		public Label gridTitleLbl = new Label();
		public GridControlWidget gridControlWidget1 = new GridControlWidget();
		private TableLayoutPanel layout = new TableLayoutPanel();

		public WSDLWidget()
		{
			wsdlURLTxtBox.Name = "wsdlURLTxtBox";
			browseBtn.Name = "browseBtn";
			browseBtn.AutoSize = true;
			// The sender passed on is the widget, not the button, so handlers can reach its public
			// fields. With no subscriber, the click does nothing.
			browseBtn.Click += delegate (object sender, EventArgs e)
			{
				if (GetOperationsBtnClickHandler != null)
					GetOperationsBtnClickHandler(this, e);
			};
			wsdlOpeartionsComboBox.Name = "wsdlOpeartionsComboBox";
			// DropDownList lets the user pick only listed operations; no text can be typed.
			wsdlOpeartionsComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
			wsdlOpeartionsComboBox.SelectedIndexChanged += delegate (object sender, EventArgs e)
			{
				if (OnWSDLOpSelChangedHandler != null)
					OnWSDLOpSelChangedHandler(this, e);
			};
			gridControlWidget1.Name = "gridControlWidget1";
			gridControlWidget1.Dock = DockStyle.Fill;
			layout.Dock = DockStyle.Fill;
			// The middle column takes all width left after the label and button columns fit their
			// content. The last row takes all remaining height, so the grid grows with the widget.
			layout.ColumnCount = 3;
			layout.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
			layout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
			layout.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
			layout.RowStyles.Add(new RowStyle(SizeType.AutoSize));
			layout.RowStyles.Add(new RowStyle(SizeType.AutoSize));
			layout.RowStyles.Add(new RowStyle(SizeType.AutoSize));
			layout.RowStyles.Add(new RowStyle(SizeType.Percent, 100));
			foreach (Label label in new Label[] { wsdlurlLbl, wsdlOperationsLbl, gridTitleLbl })
			{
				label.AutoSize = true;
				label.Anchor = AnchorStyles.Left;
			}
			wsdlURLTxtBox.Dock = DockStyle.Fill;
			wsdlOpeartionsComboBox.Dock = DockStyle.Fill;
			layout.Controls.Add(wsdlurlLbl, 0, 0);
			layout.Controls.Add(wsdlURLTxtBox, 1, 0);
			layout.Controls.Add(browseBtn, 2, 0);
			layout.Controls.Add(wsdlOperationsLbl, 0, 1);
			layout.Controls.Add(wsdlOpeartionsComboBox, 1, 1);
			layout.Controls.Add(gridTitleLbl, 0, 2);
			// The title and grid span all three columns, giving them the full width under the rows
			// above.
			layout.SetColumnSpan(gridTitleLbl, 3);
			layout.Controls.Add(gridControlWidget1, 0, 3);
			layout.SetColumnSpan(gridControlWidget1, 3);
			Controls.Add(layout);
		}

		/// <summary>
		/// Shows that table of parameters in the grid.
		/// </summary>
		public void SetGridColumnsDefinition(DataTable table)
		{
			// The columns and rows shown are whatever the caller's table defines; this widget adds
			// none.
			gridControlWidget1.DataSource = table;
		}

		public override void Accesselize()
		{
			base.Accesselize();
			// Names are taken from the label texts at call time; a label still empty gives an
			// empty name.
			wsdlURLTxtBox.AccessibleName = wsdlurlLbl.Text;
			wsdlOpeartionsComboBox.AccessibleName = wsdlOperationsLbl.Text;
			gridControlWidget1.AccessibleName = gridTitleLbl.Text;
			gridControlWidget1.Accesselize();
		}
	}
}
