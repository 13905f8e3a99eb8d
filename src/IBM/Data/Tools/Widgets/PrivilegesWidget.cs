using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

using IBM.Data.Tools.GUI.Designers;
using IBM.Data.Tools.Utilities.Common;

namespace IBM.Data.Tools.Widgets
{
	/// <summary>
	/// The privileges section of the authorization view: the identifier grid lists the grantees
	/// (type and name), the privileges grid the privileges of the grantee picked there (each
	/// grantee's privileges are a table kept as the user data of its identifier row). The owner
	/// adds and fills the rows; this widget shows each row's privileges, takes a removed row away
	/// and tells the owner of each button.
	/// </summary>
	public class PrivilegesWidget : IBMVSWidgetManager
	{
		public delegate void AddGridRowEventHandler();
		public delegate void RemoveGridRowEventHandler();
		public delegate void GrantAllButtonClickEventHandler(object sender, EventArgs e);
		public delegate void RevokeAllButtonClickEventHandler(object sender, EventArgs e);
		public delegate void AllowAllButtonClickEventHandler(object sender, EventArgs e);

		/// <summary>
		/// Add was clicked: the owner adds an identifier row.
		/// </summary>
		public event AddGridRowEventHandler OnAddGridRowHandler;

		/// <summary>
		/// Remove was clicked: raised before the current identifier row is taken away.
		/// </summary>
		public event RemoveGridRowEventHandler OnRemoveGridRowHandler;

		public event GrantAllButtonClickEventHandler OnGrantAllBtnClickHandler;
		public event RevokeAllButtonClickEventHandler OnRevokeAllBtnClickHandler;
		public event AllowAllButtonClickEventHandler OnAllowAllBtnClickHandler;

		#region Fields
		private SplitContainer split;
		private Label lblIdentifiers;
		private Label lblPrivileges;
		private GridControlWidget identifierGrid;
		private GridControlWidget privilegesGrid;
		private FlowLayoutPanel identifierButtons;
		private FlowLayoutPanel privilegeButtons;
		public Button btnAdd;
		public Button btnRemove;
		public Button btnGrantAll;
		public Button btnRevokeAll;
		public Button btnAllowAll;
		#endregion

		#region Constructor
		public PrivilegesWidget()
		{
			InitializeComponent();
		}

		private void InitializeComponent()
		{
			split = new SplitContainer();
			lblIdentifiers = new Label();
			lblPrivileges = new Label();
			identifierGrid = new GridControlWidget();
			privilegesGrid = new GridControlWidget();
			identifierButtons = new FlowLayoutPanel();
			privilegeButtons = new FlowLayoutPanel();
			btnAdd = new Button();
			btnRemove = new Button();
			btnGrantAll = new Button();
			btnRevokeAll = new Button();
			btnAllowAll = new Button();
			split.SuspendLayout();
			SuspendLayout();
			//
			// labels
			//
			lblIdentifiers.Name = "lblIdentifiers";
			lblIdentifiers.Dock = DockStyle.Top;
			lblIdentifiers.Height = 18;
			lblPrivileges.Name = "lblPrivileges";
			lblPrivileges.Dock = DockStyle.Top;
			lblPrivileges.Height = 18;
			//
			// identifierGrid: type, identifier and a hidden "editable" column
			//
			identifierGrid.Name = "IdentifierGrid";
			identifierGrid.Dock = DockStyle.Fill;
			identifierGrid.AllowSorting = false;
			identifierGrid.TabIndex = 1;
			identifierGrid.GridEnterCell += new GridControlWidget.EnterEventHandler(IdentifierGrid_EnterCell);
			//
			// privilegesGrid: privilege and value; only the value is edited
			//
			privilegesGrid.Name = "PrivilegesGrid";
			privilegesGrid.Dock = DockStyle.Fill;
			privilegesGrid.AllowSorting = false;
			privilegesGrid.TabIndex = 1;
			privilegesGrid.GridBeforeEdit += new GridControlWidget.BeforeEditEventHandler(PrivilegesGrid_BeforeEdit);
			//
			// buttons
			//
			SetUpButton(btnAdd, "btnAdd", "ADD_BUTTON", new EventHandler(BtnAdd_Click));
			SetUpButton(btnRemove, "btnRemove", "REMOVE_BUTTON", new EventHandler(BtnRemove_Click));
			SetUpButton(btnGrantAll, "btnGrantAll", "PRIVILEGES_GRANT_ALL", new EventHandler(BtnGrantAll_Click));
			SetUpButton(btnRevokeAll, "btnRevokeAll", "PRIVILEGES_REVOKE_ALL", new EventHandler(BtnRevokeAll_Click));
			SetUpButton(btnAllowAll, "btnAllowAll", "PRIVILEGES_ALLOW_ALL", new EventHandler(BtnAllowAll_Click));
			identifierButtons.Name = "identifierButtons";
			identifierButtons.Dock = DockStyle.Bottom;
			identifierButtons.AutoSize = true;
			identifierButtons.TabIndex = 2;
			identifierButtons.Controls.AddRange(new Control[] { btnAdd, btnRemove });
			privilegeButtons.Name = "privilegeButtons";
			privilegeButtons.Dock = DockStyle.Bottom;
			privilegeButtons.AutoSize = true;
			privilegeButtons.TabIndex = 2;
			privilegeButtons.Controls.AddRange(new Control[] { btnGrantAll, btnRevokeAll, btnAllowAll });
			//
			// split: identifiers on the left, privileges on the right
			//
			split.Name = "split";
			split.Dock = DockStyle.Fill;
			split.Orientation = Orientation.Vertical;
			// Docked controls added later lie further out: the title on top, the buttons below.
			split.Panel1.Controls.Add(identifierGrid);
			split.Panel1.Controls.Add(identifierButtons);
			split.Panel1.Controls.Add(lblIdentifiers);
			split.Panel2.Controls.Add(privilegesGrid);
			split.Panel2.Controls.Add(privilegeButtons);
			split.Panel2.Controls.Add(lblPrivileges);
			//
			// PrivilegesWidget
			//
			Controls.Add(split);
			Name = "PrivilegesWidget";
			Size = new Size(448, 219);
			split.ResumeLayout(false);
			ResumeLayout(false);
		}

		private void SetUpButton(Button button, string name, string label, EventHandler click)
		{
			button.Name = name;
			button.Text = CNLS.loadString(label);
			button.AutoSize = true;
			button.Click += click;
		}
		#endregion

		#region Properties
		/// <summary>
		/// The grantees: type, identifier and whether the row may be edited.
		/// </summary>
		public GridControlWidget IdentifierGrid
		{
			get { return identifierGrid; }
		}

		/// <summary>
		/// The privileges of the grantee picked in the identifier grid.
		/// </summary>
		public GridControlWidget PrivilegesGrid
		{
			get { return privilegesGrid; }
		}

		public string IdentifierGridTitle
		{
			get { return lblIdentifiers.Text; }
			set { lblIdentifiers.Text = value; }
		}

		public string PrivilegesGridTitle
		{
			get { return lblPrivileges.Text; }
			set { lblPrivileges.Text = value; }
		}
		#endregion

		#region Methods
		/// <summary>
		/// Shows a table of grantees (its columns define the identifier grid).
		/// </summary>
		public void SetIdentifierGridColumnsDefinition(DataTable table)
		{
			identifierGrid.DataSource = table;
		}

		/// <summary>
		/// Shows a table of privileges (its columns define the privileges grid).
		/// </summary>
		public void SetPrivilegesGridColumnsDefinition(DataTable table)
		{
			privilegesGrid.DataSource = table;
		}

		/// <summary>
		/// Names the grids and buttons for accessibility tools.
		/// </summary>
		public override void Accesselize()
		{
			base.Accesselize();
			identifierGrid.AccessibleName = lblIdentifiers.Text.Replace("&", "");
			privilegesGrid.AccessibleName = lblPrivileges.Text.Replace("&", "");
			identifierGrid.Accesselize();
			privilegesGrid.Accesselize();
			foreach (Button button in new Button[] { btnAdd, btnRemove, btnGrantAll, btnRevokeAll, btnAllowAll })
				button.AccessibleName = button.Text.Replace("&", "");
		}
		#endregion

		#region Event handlers
		/// <summary>
		/// The privileges grid shows the privileges of the grantee picked.
		/// </summary>
		private void IdentifierGrid_EnterCell(object sender, EventArgs e)
		{
			ShowPrivilegesOf(identifierGrid.Row);
		}

		private void ShowPrivilegesOf(int row)
		{
			DataTable privileges = row >= identifierGrid.Grid.Rows.Fixed ? identifierGrid.UserData(row) as DataTable : null;
			if (privileges != privilegesGrid.DataSource)
				privilegesGrid.DataSource = privileges;
		}

		/// <summary>
		/// The privilege names are not edited, only their values.
		/// </summary>
		private void PrivilegesGrid_BeforeEdit(object sender, C1.Win.C1FlexGrid.RowColEventArgs e)
		{
			if (e.Col == privilegesGrid.Grid.Cols.Fixed)
				e.Cancel = true;
		}

		private void BtnAdd_Click(object sender, EventArgs e)
		{
			if (OnAddGridRowHandler != null)
				OnAddGridRowHandler();
		}

		/// <summary>
		/// Takes the current grantee away, after telling the owner.
		/// </summary>
		private void BtnRemove_Click(object sender, EventArgs e)
		{
			int row = identifierGrid.Row;
			if (row < identifierGrid.Grid.Rows.Fixed)
				return;
			if (OnRemoveGridRowHandler != null)
				OnRemoveGridRowHandler();
			identifierGrid.RemoveRow(row);
			ShowPrivilegesOf(identifierGrid.Row);
		}

		private void BtnGrantAll_Click(object sender, EventArgs e)
		{
			if (OnGrantAllBtnClickHandler != null)
				OnGrantAllBtnClickHandler(sender, e);
		}

		private void BtnRevokeAll_Click(object sender, EventArgs e)
		{
			if (OnRevokeAllBtnClickHandler != null)
				OnRevokeAllBtnClickHandler(sender, e);
		}

		private void BtnAllowAll_Click(object sender, EventArgs e)
		{
			if (OnAllowAllBtnClickHandler != null)
				OnAllowAllBtnClickHandler(sender, e);
		}
		#endregion
	}
}
