using IBM.Data.Tools.db2vcmui;
using IBM.Data.Tools.db2vcmui.gui;
using IBM.Data.Tools.db2vcmui.gui.apptuning;
using IBM.Data.Tools.db2vcmui.gui.mq;
using IBM.Data.Tools.db2vcmui.gui.stprocs;
using IBM.Data.Tools.db2vcutl;
using IBM.Data.Tools.db2vcutl.xml;
using IBM.Data.Tools.Extension.Common;
using IBM.Data.Tools.GUI.Designers;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace IBM.Data.Tools.GUI.Designers.DSWS
{
	public class DeployWebServiceDialog : Form
	{
		public DeployWebServiceDialog()
		{
			this.InitializeComponent();
		}

		private void OnOkButtonClick(object sender, EventArgs e)
		{
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.serverTableLayoutPanel = new TableLayoutPanel();
			this.locationLabel = new Label();
			this.webServerComboBox = new ComboBox();
			this.serverTypeComboBox = new ComboBox();
			this.webServerLabel = new Label();
			this.serverTypeLabel = new Label();
			this.locationTableLayoutPanel = new TableLayoutPanel();
			this.locationTextBox = new TextBox();
			this.browseLocationButton = new Button();
			this.okButton = new Button();
			this.cancelButton = new Button();
			this.bindingTypeGroupBox = new GroupBox();
			this.soapCheckBox = new CheckBox();
			this.restCheckBox = new CheckBox();
			this.webServerGroupBox = new GroupBox();
			this.parametersGroupBox = new GroupBox();
			this.paramsGrid = new DataGridView();
			this.paramNameColumn = new DataGridViewTextBoxColumn();
			this.paramValueColumn = new DataGridViewTextBoxColumn();
			this.setDefaultCheckBox = new CheckBox();
			this.serverTableLayoutPanel.SuspendLayout();
			this.locationTableLayoutPanel.SuspendLayout();
			this.bindingTypeGroupBox.SuspendLayout();
			this.webServerGroupBox.SuspendLayout();
			this.parametersGroupBox.SuspendLayout();
			((ISupportInitialize)this.paramsGrid).BeginInit();
			base.SuspendLayout();
			this.serverTableLayoutPanel.Anchor = (AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right);
			this.serverTableLayoutPanel.AutoSize = true;
			this.serverTableLayoutPanel.ColumnCount = 2;
			this.serverTableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 123f));
			this.serverTableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 345f));
			this.serverTableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 20f));
			this.serverTableLayoutPanel.Controls.Add(this.locationLabel, 0, 4);
			this.serverTableLayoutPanel.Controls.Add(this.webServerComboBox, 1, 3);
			this.serverTableLayoutPanel.Controls.Add(this.serverTypeComboBox, 1, 2);
			this.serverTableLayoutPanel.Controls.Add(this.webServerLabel, 0, 3);
			this.serverTableLayoutPanel.Controls.Add(this.serverTypeLabel, 0, 2);
			this.serverTableLayoutPanel.Controls.Add(this.locationTableLayoutPanel, 1, 4);
			this.serverTableLayoutPanel.Location = new Point(3, 19);
			this.serverTableLayoutPanel.Name = "tableLayoutPanel2";
			this.serverTableLayoutPanel.RowCount = 5;
			this.serverTableLayoutPanel.RowStyles.Add(new RowStyle());
			this.serverTableLayoutPanel.RowStyles.Add(new RowStyle());
			this.serverTableLayoutPanel.RowStyles.Add(new RowStyle());
			this.serverTableLayoutPanel.RowStyles.Add(new RowStyle());
			this.serverTableLayoutPanel.RowStyles.Add(new RowStyle());
			this.serverTableLayoutPanel.Size = new Size(468, 84);
			this.serverTableLayoutPanel.TabIndex = 4;
			this.locationLabel.AutoSize = true;
			this.locationLabel.Dock = DockStyle.Top;
			this.locationLabel.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.locationLabel.ImeMode = ImeMode.NoControl;
			this.locationLabel.Location = new Point(3, 54);
			this.locationLabel.Name = "lblLocation";
			this.locationLabel.Padding = new Padding(4);
			this.locationLabel.Size = new Size(117, 21);
			this.locationLabel.TabIndex = 12;
			this.locationLabel.Text = "Artifact Location";
			this.locationLabel.TextAlign = ContentAlignment.MiddleLeft;
			this.webServerComboBox.Anchor = (AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right);
			this.webServerComboBox.FormattingEnabled = true;
			this.webServerComboBox.Items.AddRange(new object[]
			{
				"Community Edition 1.1"
			});
			this.webServerComboBox.Location = new Point(126, 30);
			this.webServerComboBox.Name = "cmbWebServer";
			this.webServerComboBox.Size = new Size(339, 21);
			this.webServerComboBox.TabIndex = 11;
			this.webServerComboBox.Tag = "4";
			this.serverTypeComboBox.Anchor = (AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right);
			this.serverTypeComboBox.FormattingEnabled = true;
			this.serverTypeComboBox.Items.AddRange(new object[]
			{
				"WebSphere Application Server Community Edition v1.1",
				"WebSphere Application Server Enterprise Edition v7.0"
			});

			this.serverTypeComboBox.Location = new Point(126, 3);
			this.serverTypeComboBox.Name = "cmbServerType";
			this.serverTypeComboBox.Size = new Size(339, 21);
			this.serverTypeComboBox.TabIndex = 10;
			this.serverTypeComboBox.Tag = "4";
			this.webServerLabel.AutoSize = true;
			this.webServerLabel.Dock = DockStyle.Top;
			this.webServerLabel.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.webServerLabel.ImeMode = ImeMode.NoControl;
			this.webServerLabel.Location = new Point(3, 27);
			this.webServerLabel.Name = "lblWebServer";
			this.webServerLabel.Padding = new Padding(4);
			this.webServerLabel.Size = new Size(117, 21);
			this.webServerLabel.TabIndex = 3;
			this.webServerLabel.Text = "Server";
			this.webServerLabel.TextAlign = ContentAlignment.MiddleLeft;
			this.serverTypeLabel.AutoSize = true;
			this.serverTypeLabel.Dock = DockStyle.Top;
			this.serverTypeLabel.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.serverTypeLabel.ImeMode = ImeMode.NoControl;
			this.serverTypeLabel.Location = new Point(3, 0);
			this.serverTypeLabel.Name = "lblServerType";
			this.serverTypeLabel.Padding = new Padding(4);
			this.serverTypeLabel.Size = new Size(117, 21);
			this.serverTypeLabel.TabIndex = 2;
			this.serverTypeLabel.Text = "Type";
			this.serverTypeLabel.TextAlign = ContentAlignment.MiddleLeft;
			this.locationTableLayoutPanel.ColumnCount = 2;
			this.locationTableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 89.9705f));
			this.locationTableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 10.0295f));
			this.locationTableLayoutPanel.Controls.Add(this.locationTextBox, 0, 0);
			this.locationTableLayoutPanel.Controls.Add(this.browseLocationButton, 1, 0);
			this.locationTableLayoutPanel.Location = new Point(126, 57);
			this.locationTableLayoutPanel.Name = "tableLayoutPanel1";
			this.locationTableLayoutPanel.RowCount = 1;
			this.locationTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100f));
			this.locationTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 24f));
			this.locationTableLayoutPanel.Size = new Size(339, 24);
			this.locationTableLayoutPanel.TabIndex = 13;
			this.locationTextBox.Anchor = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
			this.locationTextBox.Location = new Point(3, 3);
			this.locationTextBox.Name = "textBox1";
			this.locationTextBox.Size = new Size(298, 20);
			this.locationTextBox.TabIndex = 13;
			this.locationTextBox.Tag = "0";
			this.browseLocationButton.Dock = DockStyle.Fill;
			this.browseLocationButton.Location = new Point(307, 3);
			this.browseLocationButton.Name = "btnLocation";
			this.browseLocationButton.Size = new Size(29, 18);
			this.browseLocationButton.TabIndex = 14;
			this.browseLocationButton.Text = ". . .";
			this.browseLocationButton.UseVisualStyleBackColor = true;
			this.okButton.Location = new Point(315, 430);
			this.okButton.Name = "btnOK";
			this.okButton.Size = new Size(75, 23);
			this.okButton.TabIndex = 6;
			this.okButton.Text = "OK";
			this.okButton.UseVisualStyleBackColor = true;
			this.okButton.Click += this.OnOkButtonClick;
			this.cancelButton.Location = new Point(414, 430);
			this.cancelButton.Name = "btnCancel";
			this.cancelButton.Size = new Size(75, 23);
			this.cancelButton.TabIndex = 7;
			this.cancelButton.Text = "Cancel";
			this.cancelButton.UseVisualStyleBackColor = true;
			this.bindingTypeGroupBox.Controls.Add(this.soapCheckBox);
			this.bindingTypeGroupBox.Controls.Add(this.restCheckBox);
			this.bindingTypeGroupBox.Location = new Point(18, 133);
			this.bindingTypeGroupBox.Name = "groupBox1";
			this.bindingTypeGroupBox.Size = new Size(471, 81);
			this.bindingTypeGroupBox.TabIndex = 8;
			this.bindingTypeGroupBox.TabStop = false;
			this.bindingTypeGroupBox.Text = "Server binding type";
			this.soapCheckBox.AutoSize = true;
			this.soapCheckBox.Location = new Point(6, 48);
			this.soapCheckBox.Name = "checkBox2";
			this.soapCheckBox.Size = new Size(124, 17);
			this.soapCheckBox.TabIndex = 1;
			this.soapCheckBox.Text = "Web &service (SOAP)";
			this.soapCheckBox.UseVisualStyleBackColor = true;
			this.restCheckBox.AutoSize = true;
			this.restCheckBox.Location = new Point(6, 25);
			this.restCheckBox.Name = "checkBox1";
			this.restCheckBox.Size = new Size(124, 17);
			this.restCheckBox.TabIndex = 0;
			this.restCheckBox.Text = "Web &access (REST)";
			this.restCheckBox.UseVisualStyleBackColor = true;
			this.webServerGroupBox.Controls.Add(this.serverTableLayoutPanel);
			this.webServerGroupBox.Location = new Point(18, 12);
			this.webServerGroupBox.Name = "groupBox2";
			this.webServerGroupBox.Size = new Size(471, 106);
			this.webServerGroupBox.TabIndex = 9;
			this.webServerGroupBox.TabStop = false;
			this.webServerGroupBox.Text = "Web server";
			this.parametersGroupBox.Controls.Add(this.paramsGrid);
			this.parametersGroupBox.Location = new Point(18, 230);
			this.parametersGroupBox.Name = "groupBox3";
			this.parametersGroupBox.Size = new Size(471, 184);
			this.parametersGroupBox.TabIndex = 10;
			this.parametersGroupBox.TabStop = false;
			this.parametersGroupBox.Text = "Parameters";
			this.paramsGrid.AllowUserToResizeRows = false;

			this.paramsGrid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
			this.paramsGrid.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.paramsGrid.Columns.AddRange(new DataGridViewColumn[]
			{
				this.paramNameColumn,
				this.paramValueColumn
			});
			this.paramsGrid.Dock = DockStyle.Fill;
			this.paramsGrid.Location = new Point(3, 16);
			this.paramsGrid.Name = "ParamsGrid";
			this.paramsGrid.RowHeadersWidth = 24;
			this.paramsGrid.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
			this.paramsGrid.Size = new Size(465, 165);
			this.paramsGrid.TabIndex = 2;
			this.paramNameColumn.HeaderText = "Name";
			this.paramNameColumn.Name = "paramName";
			this.paramValueColumn.HeaderText = "Value";
			this.paramValueColumn.Name = "paramValue";
			this.setDefaultCheckBox.AutoSize = true;
			this.setDefaultCheckBox.Location = new Point(18, 430);
			this.setDefaultCheckBox.Name = "checkBox3";
			this.setDefaultCheckBox.Size = new Size(203, 17);
			this.setDefaultCheckBox.TabIndex = 11;
			this.setDefaultCheckBox.Text = "Set as default Web service properties";
			this.setDefaultCheckBox.UseVisualStyleBackColor = true;
			base.AutoScaleDimensions = new SizeF(6f, 13f);
			base.AutoScaleMode = AutoScaleMode.Font;
			base.ClientSize = new Size(507, 466);
			base.Controls.Add(this.setDefaultCheckBox);
			base.Controls.Add(this.parametersGroupBox);
			base.Controls.Add(this.webServerGroupBox);
			base.Controls.Add(this.bindingTypeGroupBox);
			base.Controls.Add(this.cancelButton);
			base.Controls.Add(this.okButton);
			base.Name = "DSWSDeployDialog";
			this.Text = "Deploy Web Service";
			this.serverTableLayoutPanel.ResumeLayout(false);
			this.serverTableLayoutPanel.PerformLayout();
			this.locationTableLayoutPanel.ResumeLayout(false);
			this.locationTableLayoutPanel.PerformLayout();
			this.bindingTypeGroupBox.ResumeLayout(false);
			this.bindingTypeGroupBox.PerformLayout();
			this.webServerGroupBox.ResumeLayout(false);
			this.webServerGroupBox.PerformLayout();
			this.parametersGroupBox.ResumeLayout(false);
			((ISupportInitialize)this.paramsGrid).EndInit();
			base.ResumeLayout(false);
			base.PerformLayout();
		}

		private IContainer components;

		private TableLayoutPanel serverTableLayoutPanel;

		public TextBox locationTextBox;

		private Label locationLabel;

		public ComboBox webServerComboBox;

		public ComboBox serverTypeComboBox;

		private Label webServerLabel;

		private Label serverTypeLabel;

		private Button browseLocationButton;

		private Button okButton;

		private Button cancelButton;

		private GroupBox bindingTypeGroupBox;

		private CheckBox soapCheckBox;

		private CheckBox restCheckBox;

		private GroupBox webServerGroupBox;

		private GroupBox parametersGroupBox;

		private CheckBox setDefaultCheckBox;

		private TableLayoutPanel locationTableLayoutPanel;

		private DataGridView paramsGrid;

		private DataGridViewTextBoxColumn paramNameColumn;

		private DataGridViewTextBoxColumn paramValueColumn;

		public delegate void DialogClickHandler(object sender, EventArgs e);
	}
}
