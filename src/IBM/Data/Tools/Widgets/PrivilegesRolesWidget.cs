using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

using IBM.Data.Tools.GUI.Designers;
using IBM.Data.Tools.Utilities.Common;

namespace IBM.Data.Tools.Widgets
{
	/// <summary>
	/// The roles section of the authorization view: a grid of role names (one column, "Name")
	/// that the user adds to and removes from.
	/// </summary>
	public class PrivilegesRolesWidget : IBMVSWidgetManager
	{
		#region Fields
		private Label lblRoles;
		private GridControlWidget rolesGrid;
		private FlowLayoutPanel buttons;
		private Button btnAdd;
		private Button btnRemove;
		#endregion

		#region Constructor
		public PrivilegesRolesWidget()
		{
			InitializeComponent();
			DataTable roles = new DataTable("RolesTable");
			roles.Columns.Add("Name", typeof(string));
			rolesGrid.DataSource = roles;
		}

		private void InitializeComponent()
		{
			lblRoles = new Label();
			rolesGrid = new GridControlWidget();
			buttons = new FlowLayoutPanel();
			btnAdd = new Button();
			btnRemove = new Button();
			SuspendLayout();
			lblRoles.Name = "lblRoles";
			lblRoles.Dock = DockStyle.Top;
			lblRoles.Height = 18;
			rolesGrid.Name = "RolesGrid";
			rolesGrid.Dock = DockStyle.Fill;
			rolesGrid.AllowSorting = false;
			rolesGrid.TabIndex = 1;
			btnAdd.Name = "btnAdd";
			btnAdd.Text = CNLS.loadString("ADD_BUTTON");
			btnAdd.AutoSize = true;
			btnAdd.Click += new EventHandler(BtnAdd_Click);
			btnRemove.Name = "btnRemove";
			btnRemove.Text = CNLS.loadString("REMOVE_BUTTON");
			btnRemove.AutoSize = true;
			btnRemove.Click += new EventHandler(BtnRemove_Click);
			buttons.Name = "buttons";
			buttons.Dock = DockStyle.Bottom;
			buttons.AutoSize = true;
			buttons.TabIndex = 2;
			buttons.Controls.AddRange(new Control[] { btnAdd, btnRemove });
			// Docked controls added later lie further out: the title on top, the buttons below.
			Controls.Add(rolesGrid);
			Controls.Add(buttons);
			Controls.Add(lblRoles);
			Name = "PrivilegesRolesWidget";
			Size = new Size(150, 114);
			ResumeLayout(false);
		}
		#endregion

		#region Properties
		/// <summary>
		/// The roles, one a row, in the column "Name".
		/// </summary>
		public GridControlWidget RolesGrid
		{
			get { return rolesGrid; }
		}

		public string RolesGridTitle
		{
			get { return lblRoles.Text; }
			set { lblRoles.Text = value; }
		}
		#endregion

		#region Event handlers
		/// <summary>
		/// A new empty row, with the cursor in it.
		/// </summary>
		private void BtnAdd_Click(object sender, EventArgs e)
		{
			rolesGrid.AddRow(new object[] { "" });
			rolesGrid.Row = rolesGrid.Rows - 1;
		}

		private void BtnRemove_Click(object sender, EventArgs e)
		{
			if (rolesGrid.Row >= rolesGrid.Grid.Rows.Fixed)
				rolesGrid.RemoveRow(rolesGrid.Row);
		}
		#endregion
	}
}
