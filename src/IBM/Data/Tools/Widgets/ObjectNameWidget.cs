using System;
using System.Drawing;
using System.Windows.Forms;

using IBM.Data.Tools.db2vcmui.gui;
using IBM.Data.Tools.GUI.Designers;
using IBM.Data.Tools.Utilities.Common;

namespace IBM.Data.Tools.Widgets
{
	/// <summary>
	/// The name, schema, comment and table space of a database object, each under its label.
	/// </summary>
	public class ObjectNameWidget : IBMVSWidgetManager
	{
		public TextBox txtObjectName = new TextBox();
		public DB2SchemaConnComboBox txtObjectSchema = new DB2SchemaConnComboBox();
		public TextBox txtObjectComment = new TextBox();
		public ComboBox cmbObjectTablespace = new ComboBox();
		private Label lblName = new Label();
		private Label lblSchema = new Label();
		private Label lblComment = new Label();
		private Label lblTableSpace = new Label();
		private TableLayoutPanel layout = new TableLayoutPanel();

		public ObjectNameWidget()
		{
			layout.Dock = DockStyle.Fill;
			layout.ColumnCount = 2;
			layout.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 120));
			layout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
			AddRow(lblName, txtObjectName);
			AddRow(lblSchema, txtObjectSchema);
			AddRow(lblComment, txtObjectComment);
			AddRow(lblTableSpace, cmbObjectTablespace);
			Controls.Add(layout);
		}

		protected void AddRow(Label label, Control field)
		{
			AddRow(layout, label, field);
		}

		/// <summary>
		/// Adds a row of a label and its field to a layout of two columns.
		/// </summary>
		internal static void AddRow(TableLayoutPanel layout, Label label, Control field)
		{
			label.AutoSize = true;
			label.Anchor = AnchorStyles.Left;
			field.Dock = DockStyle.Fill;
			layout.Controls.Add(label);
			layout.Controls.Add(field);
		}

		/// <summary>
		/// Labels the fields in the user's language when the widget joins its view.
		/// </summary>
		public override void Initialize(IBMVSWidgetManager parent, string dataConnectionXml)
		{
			base.Initialize(parent, dataConnectionXml);
			ObjectName_Label = CNLS.loadString("OBJNAME_WGT_NAME");
			ObjectSchema_Label = CNLS.loadString("OBJNAME_WGT_SCHEMA");
			ObjectComment_Label = CNLS.loadString("OBJNAME_WGT_COMMENT");
			ObjectTableSpace_Label = CNLS.loadString("OBJNAME_WGT_TABLESPACE");
		}

		/// <summary>
		/// Shows or hides the table space row (objects that have no table space hide it).
		/// </summary>
		protected void ShowTableSpace(bool show)
		{
			lblTableSpace.Visible = show;
			cmbObjectTablespace.Visible = show;
		}

		/// <summary>
		/// The fields that EnableField turns on and off.
		/// </summary>
		public enum OBJECT_FIELDS
		{
			NAME, SCHEMA, COMMENT, TABLESPACE
		}

		/// <summary>
		/// Labels the fields in the user's language; a widget with no caption of its own gets that
		/// of a table's definition.
		/// </summary>
		public void NLSize()
		{
			ObjectName_Label = CNLS.loadString("OBJNAME_WGT_NAME");
			ObjectSchema_Label = CNLS.loadString("OBJNAME_WGT_SCHEMA");
			ObjectComment_Label = CNLS.loadString("OBJNAME_WGT_COMMENT");
			ObjectTableSpace_Label = CNLS.loadString("OBJNAME_WGT_TABLESPACE");
			if (TitleCaption == null || TitleCaption.Length == 0)
				TitleCaption = CNLS.loadString("TABLE_COLUMNS_VIEW_TABLE_DEF_SEC");
		}

		/// <summary>
		/// Shows or hides the comment row (servers whose objects have no comment hide it).
		/// </summary>
		public void ShowObjectComment(bool show)
		{
			lblComment.Visible = show;
			txtObjectComment.Visible = show;
		}

		/// <summary>
		/// Lets a field be changed, or not.
		/// </summary>
		public void EnableField(OBJECT_FIELDS field, bool enable)
		{
			switch (field)
			{
				case OBJECT_FIELDS.NAME:
					txtObjectName.Enabled = enable;
					break;
				case OBJECT_FIELDS.SCHEMA:
					txtObjectSchema.Enabled = enable;
					break;
				case OBJECT_FIELDS.COMMENT:
					txtObjectComment.Enabled = enable;
					break;
				case OBJECT_FIELDS.TABLESPACE:
					cmbObjectTablespace.Enabled = enable;
					break;
			}
		}

		#region Fields
		public string ObjectName
		{
			get { return txtObjectName.Text; }
			set { txtObjectName.Text = value; }
		}

		public string ObjectSchema
		{
			get { return txtObjectSchema.DB2SchemaName; }
			set { txtObjectSchema.DB2SchemaName = value; }
		}

		public string ObjectComment
		{
			get { return txtObjectComment.Text; }
			set { txtObjectComment.Text = value; }
		}

		public string ObjectTableSpace
		{
			get { return cmbObjectTablespace.Text; }
			set { cmbObjectTablespace.Text = value; }
		}

		public Control ObjectNameControl
		{
			get { return txtObjectName; }
		}

		public ComboBox ObjectSchemaControl
		{
			get { return txtObjectSchema.SchemaBoxComboBox; }
		}
		#endregion

		#region Labels
		public string ObjectName_Label
		{
			get { return lblName.Text; }
			set { lblName.Text = value; }
		}

		public string ObjectSchema_Label
		{
			get { return lblSchema.Text; }
			set { lblSchema.Text = value; }
		}

		public string ObjectComment_Label
		{
			get { return lblComment.Text; }
			set { lblComment.Text = value; }
		}

		public string ObjectTableSpace_Label
		{
			get { return lblTableSpace.Text; }
			set { lblTableSpace.Text = value; }
		}
		#endregion
	}
}
