/*
 * A WinForms control that edits a stored procedure's parameters: a list box of parameter objects,
 * each shown under its name, plus detail fields for name, mode, data type, comment and position.
 * Parameters enter the list from the XML model (FromXML), from a routine object (LoadParameters),
 * from a sorted list (LoadSortedParameters), from the Add button, or from table columns picked in
 * an import dialog. CurrentParam holds the parameter being edited and also feeds the data type
 * widget. The name, mode and comment handlers write edits back into it through the Db2SqlFormatter
 * cast. ToXML writes Model.ParametersList back into the master DOM as a COLUMNS element. Two
 * flags, ImportingColumns and Rendering, suppress duplicate-name dialogs during imports and nested
 * refreshes.
 */
using IBM.Data.Tools.IBMObjects;
using System;
using System.Collections;
using System.IO;
using System.Text;
using System.Windows.Forms;
using IBM.Data.Tools.Utilities.Common;
using IBM.Data.Tools.db2vcmui.nongui;
using IBM.Data.Tools.db2vcmui.nongui.utilities;
using IBM.Data.Tools.db2vcmui.eventargs;
using IBM.Data.Tools.db2vcmui.gui;
using IBM.Data.Tools.db2vcnui;
using System.Runtime.InteropServices;
using System.Xml;

namespace IBM.Data.Tools.GUI.Designers.SP
{
	[Guid("96E9BE4F-5BDF-4949-85B2-ACB00161994D")]
	public partial class ParameterDefinitionWidget : IBMVSWidgetManager
	{
		#region WIndow Component Stuff

		private System.Windows.Forms.Button ImportButton;
		private System.Windows.Forms.GroupBox ParamParameterGroupBox;
		private System.Windows.Forms.Label ParamCommentLabel;
		private System.Windows.Forms.TextBox ParamCommentField;
		private IBM.Data.Tools.db2vcmui.gui.IBMDB2DataTypeWidget ParameterType;
		private System.Windows.Forms.Label ParamModeLabel;
		protected System.Windows.Forms.ComboBox modeComboBox;
		private System.Windows.Forms.Label ParamOrderLabel;
		private System.Windows.Forms.NumericUpDown ParamPositionField;
		protected System.Windows.Forms.TextBox nameField;
		private System.Windows.Forms.Label ParamNameLabel;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		#endregion

		#region Instance Variables
		/// <summary>
		/// Designer that owns the parameter collection and name limits; it is taken from UserData
		/// in InitializeWidget and stays null until then.
		/// </summary>
		private StoredProcedureDesigner	Model;
		/// <summary>
		/// Backing store for CurrentParam; assign through the property so the data type widget
		/// stays bound to the same object.
		/// </summary>
		private ParameterObject2 ActiveParam;
		private IBM.Data.Tools.db2vcmui.gui.IBMVSListBoxSmallButtons ParamListBox;
		/// <summary>
		/// True only while ImportTables runs, so duplicate names met during an import are passed
		/// over without a message box.
		/// </summary>
		private bool ImportingColumns;
		/// <summary>
		/// Re-entrance guard held for the duration of Render, so a nested call returns at once
		/// instead of refilling the fields.
		/// </summary>
		private bool Rendering;
		#endregion

        public ParameterDefinitionWidget() : base()
        {
            InitializeComponent();
            // Matches the root element that ToXML writes, so the node this widget reads and
            // replaces is the COLUMNS element.
            XMLManagerRootTagName = "COLUMNS";
        }

        #region Code to manage ModelDOM and the assocition of the model to the listbox

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		protected void ApplyStringValue(string xstr) 
		{
		}

		/// <summary>
		/// UserData must be an object array whose first element is the designer; with any other
		/// first element the 'as' cast leaves Model null. LostFocus commits a typed name, while the
		/// KeyUp handler wired in InitializeComponent only truncates it and updates the list entry.
		/// Registering the position field lets the list box drive the order shown there.
		/// </summary>
		protected override void InitializeWidget(IBMVSWidgetManager WidgetCallingThisWidget, string PEID)
		{
		    Model = ((Object[])UserData)[0] as StoredProcedureDesigner;
		    ContextHelp.SetHelpKeyword(this, "vs.ibmdb.spcreate");
		    this.nameField.LostFocus += new EventHandler(ParamNameField_LostFocus);
			(this.ParamListBox as IBMVSNetListBox).RegisterNumericUpDownControl(ParamPositionField);

		}

		/// <summary>
		/// Binds the list box to the model's own parameter collection, then passes the platform
		/// flags to the type widget before AdjustForOS390 so the adjustment sees the current
		/// values.
		/// </summary>
		protected void RefreshParameterList()
		{
			(this.ParamListBox as IBMVSNetListBox).ListBoxItemObjectCollection = Model.ParametersList;
			this.ParameterType.OS390 = Model.OS390;
			this.ParameterType.AS400 = Model.AS400;
			ParameterType.AdjustForOS390();
		}
		#endregion

		#region Code to set all the labels according to the language 
		/// <summary>
		/// The three mode entries are appended in the order IN, OUT, IN_OUT to whatever the combo
		/// box already holds; ParamModeComboBox_TextChanged stores the selected string as the mode.
		/// </summary>
		public override void NLSize()
		{
			this.TitleCaption = CNLS.loadString("SP_PARAMETERS_SECTION_TITLE");
			(ParamListBox as IBMVSNetListBox).ListBoxLabel = CNLS.loadString("WIZ_PARAMETERS_LABEL");
			ParamParameterGroupBox.Text = CNLS.loadString("WIZ_PARAMETER_DETAILS");
			(ParamListBox as IBMVSNetListBox).AddButtonText = CNLS.loadString("WIZ_ADD_PRM_BUTTON_T");
			(ParamListBox as IBMVSNetListBox).RemoveButtonText = CNLS.loadString("WIZ_REMOVE_PRM_BUTTON_T");
			ParamNameLabel.Text = CNLS.loadString("WIZ_PARAM_NAME");
			ImportButton.Text = CNLS.loadString("TABLE_IMPORTING");
			ParamModeLabel.Text = CNLS.loadString("WIZ_PARAM_MODE");
			ParamOrderLabel.Text = CNLS.loadString("WIZ_PARAM_ORDER");
			ParamCommentLabel.Text = CNLS.loadString("WIZ_PARAM_COMMENT");
			modeComboBox.Items.Add(CNLS.loadString("PARAM_TYPE_IN"));
			modeComboBox.Items.Add(CNLS.loadString("PARAM_TYPE_OUT"));
			modeComboBox.Items.Add(CNLS.loadString("PARAM_TYPE_IN_OUT"));
		}
		#endregion

		#region Code to Initialize and load the tool from the DOM node 
		/// <summary>
		/// Copies the visible label texts into accessible names; after NLSize has run, these are
		/// the localized strings.
		/// </summary>
		public override void ApplyAccessibility()
		{
		
			ParamListBox.AccessibleDescription = (ParamListBox as IBMVSNetListBox).ListBoxLabel;
			ParamListBox.AccessibleName = (ParamListBox as IBMVSNetListBox).ListBoxLabel;
			(ParamListBox as IBMVSNetListBox).m_IBMVSListBox.AccessibleDescription = ParamListBox.AccessibleName;
			(ParamListBox as IBMVSNetListBox).m_IBMVSListBox.AccessibleName = ParamListBox.AccessibleName;
			nameField.AccessibleDescription = this.ParamNameLabel.Text;
			nameField.AccessibleName = this.ParamNameLabel.Text;
			ParamPositionField.AccessibleDescription = this.ParamOrderLabel.Text;
			ParamPositionField.AccessibleName = this.ParamOrderLabel.Text;
			modeComboBox.AccessibleDescription = ParamModeLabel.Text;
			modeComboBox.AccessibleName = ParamModeLabel.Text;
			ParamCommentField.AccessibleDescription = ParamCommentLabel.Text;
			ParamCommentField.AccessibleName = ParamCommentLabel.Text;
			ImportButton.AccessibleDescription = ImportButton.Text;
			ImportButton.AccessibleName = ImportButton.Text;
		}

		/// <summary>
		/// Rebuilds this widget's part of the master DOM. It empties its node, detaches the node
		/// from its parent, and writes a new COLUMNS element with one child per parameter, in the
		/// enumeration order of ParametersList' keys. The resulting string is then imported under
		/// the same parent. With no master DOM, nothing is written.
		/// </summary>
		public override void ToXML()
		{
			if (this.MasterModelDOM == null)
				return;			
			XmlNode CurrSubConstraint = base.GetXMLNodeAbsolute();
			CurrSubConstraint.RemoveAll();			
			StringBuilder StringBuilder1 = new StringBuilder();
			StringWriter StringWriter1 = new StringWriter(StringBuilder1);
			XmlTextWriter XmlTestWriter1 = new XmlTextWriter(StringWriter1);
			XmlNode DomParentNode = CurrSubConstraint.ParentNode; 
			CurrSubConstraint = DomParentNode.RemoveChild(CurrSubConstraint);
			XmlTestWriter1.WriteStartElement("COLUMNS");
			IEnumerator Enum = Model.ParametersList.Keys.GetEnumerator();
			while(Enum.MoveNext())
			{
				ParameterObject2 DdmParam = Model.ParametersList[Enum.Current] as ParameterObject2;
				((Db2SqlFormatter)DdmParam).WriteXml(XmlTestWriter1);
			}
			XmlTestWriter1.WriteEndElement();
			string xstr = StringBuilder1.ToString();
			base.ImportIntoTheXMLModel(xstr, DomParentNode); // add the parent
		}

		/// <summary>
		/// Saves the current selection, then refills the list box from each COLUMN child of this
		/// widget's node with selection events turned off, so no Render runs per item. Afterwards
		/// it restores the saved item or selects the first one; an empty list is left with nothing
		/// selected.
		/// </summary>
		public override void FromXML()
		{
			// 1. Get Current selection in ListBox, if any
			object objSelected;

			objSelected = (ParamListBox as IBMVSNetListBox).m_IBMVSListBox.SelectedItem;

			(ParamListBox as IBMVSNetListBox).IgnoreSelectedIndexChanged = true;
			(ParamListBox as IBMVSNetListBox).Clear();

			XmlNode ParamsNode = GetXMLNodeAbsolute();
			XmlNodeList ParamNodes = ParamsNode.SelectNodes("COLUMN");
			IEnumerator Enumerator = ParamNodes.GetEnumerator();
			while(Enumerator.MoveNext())
			{
				XmlNode ParameterNode = (XmlNode)Enumerator.Current;
				// Each created parameter passes through the CurrentParam setter, so after the loop
				// the type widget holds the last one until a selection changes it.
				CurrentParam = Model.CreateParameter(ParameterNode);
				(ParamListBox as IBMVSNetListBox).AddToTheListBox(CurrentParam, ((Db2SqlFormatter)CurrentParam).ParameterName());
			}

			(ParamListBox as IBMVSNetListBox).IgnoreSelectedIndexChanged = false;

			// Return if list box is empty 
			if ((ParamListBox as IBMVSNetListBox).NumberOfItemsInTheListBox <= 0)
				return;

			if (objSelected != null)
				(ParamListBox as IBMVSNetListBox).m_IBMVSListBox.SelectedItem = objSelected;
			else
				(ParamListBox as IBMVSNetListBox).SelectedListBoxItemIndex = 0;
		}

		/// <summary>
		/// Same refill pattern as FromXML, but the source is a routine's Parameters collection;
		/// anything that is not a RoutineObject is ignored.
		/// </summary>
		public void LoadParameters(object routineObject)
		{
			RoutineObject Routine = routineObject as RoutineObject;
			if (Routine == null)
				return;

			object objSelected = (ParamListBox as IBMVSNetListBox).m_IBMVSListBox.SelectedItem;

			(ParamListBox as IBMVSNetListBox).IgnoreSelectedIndexChanged = true;
			(ParamListBox as IBMVSNetListBox).Clear();

			// The explicit cast throws InvalidCastException if the routine is a RoutineObject that
			// is not a DebugRoutine.
			IEnumerator Enumerator = ((DebugRoutine)Routine).Parameters.Keys.GetEnumerator();
			while(Enumerator.MoveNext())
			{
				CurrentParam = ((DebugRoutine)Routine).Parameters[Enumerator.Current] as ParameterObject2;
				(ParamListBox as IBMVSNetListBox).AddToTheListBox(CurrentParam, ((Db2SqlFormatter)CurrentParam).ParameterName());
			}

			(ParamListBox as IBMVSNetListBox).IgnoreSelectedIndexChanged = false;

			// Return if list box is empty 
			if ((ParamListBox as IBMVSNetListBox).NumberOfItemsInTheListBox <= 0)
				return;

			if (objSelected != null)
				(ParamListBox as IBMVSNetListBox).m_IBMVSListBox.SelectedItem = objSelected;
			else
				(ParamListBox as IBMVSNetListBox).SelectedListBoxItemIndex = 0;
		}
		#endregion

		#region Current parameter
		/// <summary>
		/// The setter hands the same object to the type widget as a ColumnEntry, so type edits land
		/// directly on the current parameter; a value that is not a ColumnEntry throws on the cast.
		/// </summary>
		protected ParameterObject2 CurrentParam
		{
			set
			{
				ParameterType.IBMDB2DataTypeObject = (ColumnEntry)value;
				ActiveParam = value;
			}
			get
			{
				return ActiveParam;
			}
		}
		#endregion

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() 
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(ParameterDefinitionWidget));
			this.ImportButton = new Button();
			this.ParamParameterGroupBox = new System.Windows.Forms.GroupBox();
			this.ParamCommentLabel = new System.Windows.Forms.Label();
			this.ParamCommentField = new System.Windows.Forms.TextBox();
			this.ParameterType = new IBM.Data.Tools.db2vcmui.gui.IBMDB2DataTypeWidget();
			this.ParamModeLabel = new System.Windows.Forms.Label();
			this.modeComboBox = new System.Windows.Forms.ComboBox();
			this.ParamOrderLabel = new System.Windows.Forms.Label();
			this.ParamPositionField = new System.Windows.Forms.NumericUpDown();
			this.nameField = new System.Windows.Forms.TextBox();
			this.ParamNameLabel = new System.Windows.Forms.Label();
			this.ParamListBox = new IBMVSListBoxSmallButtons();
			this.ParamParameterGroupBox.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)this.ParamPositionField).BeginInit();
			this.SuspendLayout();
			// 
			// ImportButton
			// 
			this.ImportButton.AccessibleDescription = resources.GetString("ImportButton.AccessibleDescription");
			this.ImportButton.AccessibleName = resources.GetString("ImportButton.AccessibleName");
			this.ImportButton.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("ImportButton.Anchor")));
			this.ImportButton.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("ImportButton.BackgroundImage")));
			this.ImportButton.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("ImportButton.Dock")));
			this.ImportButton.Enabled = ((bool)(resources.GetObject("ImportButton.Enabled")));
			this.ImportButton.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("ImportButton.FlatStyle")));
			this.ImportButton.Font = ((System.Drawing.Font)(resources.GetObject("ImportButton.Font")));
			this.ImportButton.Image = ((System.Drawing.Image)(resources.GetObject("ImportButton.Image")));
			this.ImportButton.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("ImportButton.ImageAlign")));
			this.ImportButton.ImageIndex = ((int)(resources.GetObject("ImportButton.ImageIndex")));
			this.ImportButton.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("ImportButton.ImeMode")));
			this.ImportButton.Location = ((System.Drawing.Point)(resources.GetObject("ImportButton.Location")));
			this.ImportButton.Name = "ImportButton";
			this.ImportButton.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("ImportButton.RightToLeft")));
			this.ImportButton.Size = ((System.Drawing.Size)(resources.GetObject("ImportButton.Size")));
			this.ImportButton.TabIndex = ((int)(resources.GetObject("ImportButton.TabIndex")));
			this.ImportButton.Text = resources.GetString("ImportButton.Text");
			this.ImportButton.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("ImportButton.TextAlign")));
			this.ImportButton.Visible = ((bool)(resources.GetObject("ImportButton.Visible")));
			this.ImportButton.Click += new EventHandler(ImportButton_Click);
			// 
			// ParamParameterGroupBox
			// 
			this.ParamParameterGroupBox.AccessibleDescription = resources.GetString("ParamParameterGroupBox.AccessibleDescription");
			this.ParamParameterGroupBox.AccessibleName = resources.GetString("ParamParameterGroupBox.AccessibleName");
			this.ParamParameterGroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("ParamParameterGroupBox.Anchor")));
			this.ParamParameterGroupBox.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("ParamParameterGroupBox.BackgroundImage")));
			this.ParamParameterGroupBox.Controls.Add(this.ParamCommentLabel);
			this.ParamParameterGroupBox.Controls.Add(this.ParamCommentField);
			this.ParamParameterGroupBox.Controls.Add(this.ParameterType);
			this.ParamParameterGroupBox.Controls.Add(this.ParamModeLabel);
			this.ParamParameterGroupBox.Controls.Add(this.modeComboBox);
			this.ParamParameterGroupBox.Controls.Add(this.ParamOrderLabel);
			this.ParamParameterGroupBox.Controls.Add(this.ParamPositionField);
			this.ParamParameterGroupBox.Controls.Add(this.nameField);
			this.ParamParameterGroupBox.Controls.Add(this.ParamNameLabel);
			this.ParamParameterGroupBox.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("ParamParameterGroupBox.Dock")));
			this.ParamParameterGroupBox.Enabled = ((bool)(resources.GetObject("ParamParameterGroupBox.Enabled")));
			this.ParamParameterGroupBox.Font = ((System.Drawing.Font)(resources.GetObject("ParamParameterGroupBox.Font")));
			this.ParamParameterGroupBox.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("ParamParameterGroupBox.ImeMode")));
			this.ParamParameterGroupBox.Location = ((System.Drawing.Point)(resources.GetObject("ParamParameterGroupBox.Location")));
			this.ParamParameterGroupBox.Name = "ParamParameterGroupBox";
			this.ParamParameterGroupBox.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("ParamParameterGroupBox.RightToLeft")));
			this.ParamParameterGroupBox.Size = ((System.Drawing.Size)(resources.GetObject("ParamParameterGroupBox.Size")));
			this.ParamParameterGroupBox.TabIndex = ((int)(resources.GetObject("ParamParameterGroupBox.TabIndex")));
			this.ParamParameterGroupBox.TabStop = false;
			this.ParamParameterGroupBox.Text = resources.GetString("ParamParameterGroupBox.Text");
			this.ParamParameterGroupBox.Visible = ((bool)(resources.GetObject("ParamParameterGroupBox.Visible")));
			// 
			// ParamCommentLabel
			// 
			this.ParamCommentLabel.AccessibleDescription = resources.GetString("ParamCommentLabel.AccessibleDescription");
			this.ParamCommentLabel.AccessibleName = resources.GetString("ParamCommentLabel.AccessibleName");
			this.ParamCommentLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("ParamCommentLabel.Anchor")));
			this.ParamCommentLabel.AutoSize = ((bool)(resources.GetObject("ParamCommentLabel.AutoSize")));
			this.ParamCommentLabel.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("ParamCommentLabel.Dock")));
			this.ParamCommentLabel.Enabled = ((bool)(resources.GetObject("ParamCommentLabel.Enabled")));
			this.ParamCommentLabel.Font = ((System.Drawing.Font)(resources.GetObject("ParamCommentLabel.Font")));
			this.ParamCommentLabel.Image = ((System.Drawing.Image)(resources.GetObject("ParamCommentLabel.Image")));
			this.ParamCommentLabel.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("ParamCommentLabel.ImageAlign")));
			this.ParamCommentLabel.ImageIndex = ((int)(resources.GetObject("ParamCommentLabel.ImageIndex")));
			this.ParamCommentLabel.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("ParamCommentLabel.ImeMode")));
			this.ParamCommentLabel.Location = ((System.Drawing.Point)(resources.GetObject("ParamCommentLabel.Location")));
			this.ParamCommentLabel.Name = "ParamCommentLabel";
			this.ParamCommentLabel.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("ParamCommentLabel.RightToLeft")));
			this.ParamCommentLabel.Size = ((System.Drawing.Size)(resources.GetObject("ParamCommentLabel.Size")));
			this.ParamCommentLabel.TabIndex = ((int)(resources.GetObject("ParamCommentLabel.TabIndex")));
			this.ParamCommentLabel.Text = resources.GetString("ParamCommentLabel.Text");
			this.ParamCommentLabel.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("ParamCommentLabel.TextAlign")));
			this.ParamCommentLabel.Visible = ((bool)(resources.GetObject("ParamCommentLabel.Visible")));
			// 
			// ParamCommentField
			// 
			this.ParamCommentField.AccessibleDescription = resources.GetString("ParamCommentField.AccessibleDescription");
			this.ParamCommentField.AccessibleName = resources.GetString("ParamCommentField.AccessibleName");
			this.ParamCommentField.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("ParamCommentField.Anchor")));
			this.ParamCommentField.AutoSize = ((bool)(resources.GetObject("ParamCommentField.AutoSize")));
			this.ParamCommentField.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("ParamCommentField.BackgroundImage")));
			this.ParamCommentField.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("ParamCommentField.Dock")));
			this.ParamCommentField.Enabled = ((bool)(resources.GetObject("ParamCommentField.Enabled")));
			this.ParamCommentField.Font = ((System.Drawing.Font)(resources.GetObject("ParamCommentField.Font")));
			this.ParamCommentField.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("ParamCommentField.ImeMode")));
			this.ParamCommentField.Location = ((System.Drawing.Point)(resources.GetObject("ParamCommentField.Location")));
			this.ParamCommentField.MaxLength = ((int)(resources.GetObject("ParamCommentField.MaxLength")));
			this.ParamCommentField.Multiline = ((bool)(resources.GetObject("ParamCommentField.Multiline")));
			this.ParamCommentField.Name = "ParamCommentField";
			this.ParamCommentField.PasswordChar = ((char)(resources.GetObject("ParamCommentField.PasswordChar")));
			this.ParamCommentField.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("ParamCommentField.RightToLeft")));
			this.ParamCommentField.ScrollBars = ((System.Windows.Forms.ScrollBars)(resources.GetObject("ParamCommentField.ScrollBars")));
			this.ParamCommentField.Size = ((System.Drawing.Size)(resources.GetObject("ParamCommentField.Size")));
			this.ParamCommentField.TabIndex = ((int)(resources.GetObject("ParamCommentField.TabIndex")));
			this.ParamCommentField.Text = resources.GetString("ParamCommentField.Text");
			this.ParamCommentField.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("ParamCommentField.TextAlign")));
			this.ParamCommentField.Visible = ((bool)(resources.GetObject("ParamCommentField.Visible")));
			this.ParamCommentField.WordWrap = ((bool)(resources.GetObject("ParamCommentField.WordWrap")));
			this.ParamCommentField.TextChanged += new EventHandler(ParamCommentField_TextChanged);
			// 
			// ParameterType
			// 
			this.ParameterType.AccessibleDescription = resources.GetString("ParameterType.AccessibleDescription");
			this.ParameterType.AccessibleName = resources.GetString("ParameterType.AccessibleName");
			this.ParameterType.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("ParameterType.Anchor")));
			this.ParameterType.AS400 = false;
			this.ParameterType.AutoScroll = ((bool)(resources.GetObject("ParameterType.AutoScroll")));
			this.ParameterType.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("ParameterType.AutoScrollMargin")));
			this.ParameterType.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("ParameterType.AutoScrollMinSize")));
			this.ParameterType.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("ParameterType.BackgroundImage")));
			this.ParameterType.DecimalPrecisionMaximumValue = new System.Decimal(new int[] {1,
																							   0,
																							   0,
																							   -2147483648});
			this.ParameterType.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("ParameterType.Dock")));
			this.ParameterType.Enabled = ((bool)(resources.GetObject("ParameterType.Enabled")));
			this.ParameterType.Font = ((System.Drawing.Font)(resources.GetObject("ParameterType.Font")));
			this.ParameterType.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("ParameterType.ImeMode")));
			this.ParameterType.Location = ((System.Drawing.Point)(resources.GetObject("ParameterType.Location")));
			this.ParameterType.Name = "ParameterType";
			this.ParameterType.OS390 = false;
			this.ParameterType.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("ParameterType.RightToLeft")));
			this.ParameterType.Size = ((System.Drawing.Size)(resources.GetObject("ParameterType.Size")));
			this.ParameterType.TabIndex = ((int)(resources.GetObject("ParameterType.TabIndex")));
			this.ParameterType.Type = "";
			this.ParameterType.Visible = ((bool)(resources.GetObject("ParameterType.Visible")));
			// 
			// ParamModeLabel
			// 
			this.ParamModeLabel.AccessibleDescription = resources.GetString("ParamModeLabel.AccessibleDescription");
			this.ParamModeLabel.AccessibleName = resources.GetString("ParamModeLabel.AccessibleName");
			this.ParamModeLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("ParamModeLabel.Anchor")));
			this.ParamModeLabel.AutoSize = ((bool)(resources.GetObject("ParamModeLabel.AutoSize")));
			this.ParamModeLabel.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("ParamModeLabel.Dock")));
			this.ParamModeLabel.Enabled = ((bool)(resources.GetObject("ParamModeLabel.Enabled")));
			this.ParamModeLabel.Font = ((System.Drawing.Font)(resources.GetObject("ParamModeLabel.Font")));
			this.ParamModeLabel.Image = ((System.Drawing.Image)(resources.GetObject("ParamModeLabel.Image")));
			this.ParamModeLabel.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("ParamModeLabel.ImageAlign")));
			this.ParamModeLabel.ImageIndex = ((int)(resources.GetObject("ParamModeLabel.ImageIndex")));
			this.ParamModeLabel.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("ParamModeLabel.ImeMode")));
			this.ParamModeLabel.Location = ((System.Drawing.Point)(resources.GetObject("ParamModeLabel.Location")));
			this.ParamModeLabel.Name = "ParamModeLabel";
			this.ParamModeLabel.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("ParamModeLabel.RightToLeft")));
			this.ParamModeLabel.Size = ((System.Drawing.Size)(resources.GetObject("ParamModeLabel.Size")));
			this.ParamModeLabel.TabIndex = ((int)(resources.GetObject("ParamModeLabel.TabIndex")));
			this.ParamModeLabel.Text = resources.GetString("ParamModeLabel.Text");
			this.ParamModeLabel.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("ParamModeLabel.TextAlign")));
			this.ParamModeLabel.Visible = ((bool)(resources.GetObject("ParamModeLabel.Visible")));
			// 
			// modeComboBox
			// 
			this.modeComboBox.AccessibleDescription = resources.GetString("ParamModeComboBox.AccessibleDescription");
			this.modeComboBox.AccessibleName = resources.GetString("ParamModeComboBox.AccessibleName");
			this.modeComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("ParamModeComboBox.Anchor")));
			this.modeComboBox.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("ParamModeComboBox.BackgroundImage")));
			this.modeComboBox.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("ParamModeComboBox.Dock")));
			this.modeComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.modeComboBox.Enabled = ((bool)(resources.GetObject("ParamModeComboBox.Enabled")));
			this.modeComboBox.Font = ((System.Drawing.Font)(resources.GetObject("ParamModeComboBox.Font")));
			this.modeComboBox.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("ParamModeComboBox.ImeMode")));
			this.modeComboBox.IntegralHeight = ((bool)(resources.GetObject("ParamModeComboBox.IntegralHeight")));
			this.modeComboBox.ItemHeight = ((int)(resources.GetObject("ParamModeComboBox.ItemHeight")));
			this.modeComboBox.Location = ((System.Drawing.Point)(resources.GetObject("ParamModeComboBox.Location")));
			this.modeComboBox.MaxDropDownItems = ((int)(resources.GetObject("ParamModeComboBox.MaxDropDownItems")));
			this.modeComboBox.MaxLength = ((int)(resources.GetObject("ParamModeComboBox.MaxLength")));
			this.modeComboBox.Name = "ParamModeComboBox";
			this.modeComboBox.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("ParamModeComboBox.RightToLeft")));
			this.modeComboBox.Size = ((System.Drawing.Size)(resources.GetObject("ParamModeComboBox.Size")));
			this.modeComboBox.TabIndex = ((int)(resources.GetObject("ParamModeComboBox.TabIndex")));
			this.modeComboBox.Text = resources.GetString("ParamModeComboBox.Text");
			this.modeComboBox.Visible = ((bool)(resources.GetObject("ParamModeComboBox.Visible")));
			this.modeComboBox.TextChanged += new EventHandler(ParamModeComboBox_TextChanged);
			this.modeComboBox.SelectedIndexChanged += new EventHandler(ParamModeComboBox_TextChanged);
			// 
			// ParamOrderLabel
			// 
			this.ParamOrderLabel.AccessibleDescription = resources.GetString("ParamOrderLabel.AccessibleDescription");
			this.ParamOrderLabel.AccessibleName = resources.GetString("ParamOrderLabel.AccessibleName");
			this.ParamOrderLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("ParamOrderLabel.Anchor")));
			this.ParamOrderLabel.AutoSize = ((bool)(resources.GetObject("ParamOrderLabel.AutoSize")));
			this.ParamOrderLabel.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("ParamOrderLabel.Dock")));
			this.ParamOrderLabel.Enabled = ((bool)(resources.GetObject("ParamOrderLabel.Enabled")));
			this.ParamOrderLabel.Font = ((System.Drawing.Font)(resources.GetObject("ParamOrderLabel.Font")));
			this.ParamOrderLabel.Image = ((System.Drawing.Image)(resources.GetObject("ParamOrderLabel.Image")));
			this.ParamOrderLabel.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("ParamOrderLabel.ImageAlign")));
			this.ParamOrderLabel.ImageIndex = ((int)(resources.GetObject("ParamOrderLabel.ImageIndex")));
			this.ParamOrderLabel.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("ParamOrderLabel.ImeMode")));
			this.ParamOrderLabel.Location = ((System.Drawing.Point)(resources.GetObject("ParamOrderLabel.Location")));
			this.ParamOrderLabel.Name = "ParamOrderLabel";
			this.ParamOrderLabel.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("ParamOrderLabel.RightToLeft")));
			this.ParamOrderLabel.Size = ((System.Drawing.Size)(resources.GetObject("ParamOrderLabel.Size")));
			this.ParamOrderLabel.TabIndex = ((int)(resources.GetObject("ParamOrderLabel.TabIndex")));
			this.ParamOrderLabel.Text = resources.GetString("ParamOrderLabel.Text");
			this.ParamOrderLabel.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("ParamOrderLabel.TextAlign")));
			this.ParamOrderLabel.Visible = ((bool)(resources.GetObject("ParamOrderLabel.Visible")));
			// 
			// ParamPositionField
			// 
			this.ParamPositionField.AccessibleDescription = resources.GetString("ParamPositionField.AccessibleDescription");
			this.ParamPositionField.AccessibleName = resources.GetString("ParamPositionField.AccessibleName");
			this.ParamPositionField.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("ParamPositionField.Anchor")));
			this.ParamPositionField.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("ParamPositionField.Dock")));
			this.ParamPositionField.Enabled = ((bool)(resources.GetObject("ParamPositionField.Enabled")));
			this.ParamPositionField.Font = ((System.Drawing.Font)(resources.GetObject("ParamPositionField.Font")));
			this.ParamPositionField.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("ParamPositionField.ImeMode")));
			this.ParamPositionField.Location = ((System.Drawing.Point)(resources.GetObject("ParamPositionField.Location")));
			this.ParamPositionField.Name = "ParamPositionField";
			this.ParamPositionField.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("ParamPositionField.RightToLeft")));
			this.ParamPositionField.Size = ((System.Drawing.Size)(resources.GetObject("ParamPositionField.Size")));
			this.ParamPositionField.TabIndex = ((int)(resources.GetObject("ParamPositionField.TabIndex")));
			this.ParamPositionField.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("ParamPositionField.TextAlign")));
			this.ParamPositionField.ThousandsSeparator = ((bool)(resources.GetObject("ParamPositionField.ThousandsSeparator")));
			this.ParamPositionField.UpDownAlign = ((System.Windows.Forms.LeftRightAlignment)(resources.GetObject("ParamPositionField.UpDownAlign")));
			this.ParamPositionField.Visible = ((bool)(resources.GetObject("ParamPositionField.Visible")));
			// 
			// nameField
			// 
			this.nameField.AccessibleDescription = resources.GetString("ParamNameField.AccessibleDescription");
			this.nameField.AccessibleName = resources.GetString("ParamNameField.AccessibleName");
			this.nameField.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("ParamNameField.Anchor")));
			this.nameField.AutoSize = ((bool)(resources.GetObject("ParamNameField.AutoSize")));
			this.nameField.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("ParamNameField.BackgroundImage")));
			this.nameField.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("ParamNameField.Dock")));
			this.nameField.Enabled = ((bool)(resources.GetObject("ParamNameField.Enabled")));
			this.nameField.Font = ((System.Drawing.Font)(resources.GetObject("ParamNameField.Font")));
			this.nameField.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("ParamNameField.ImeMode")));
			this.nameField.Location = ((System.Drawing.Point)(resources.GetObject("ParamNameField.Location")));
			this.nameField.MaxLength = ((int)(resources.GetObject("ParamNameField.MaxLength")));
			this.nameField.Multiline = ((bool)(resources.GetObject("ParamNameField.Multiline")));
			this.nameField.Name = "ParamNameField";
			this.nameField.PasswordChar = ((char)(resources.GetObject("ParamNameField.PasswordChar")));
			this.nameField.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("ParamNameField.RightToLeft")));
			this.nameField.ScrollBars = ((System.Windows.Forms.ScrollBars)(resources.GetObject("ParamNameField.ScrollBars")));
			this.nameField.Size = ((System.Drawing.Size)(resources.GetObject("ParamNameField.Size")));
			this.nameField.TabIndex = ((int)(resources.GetObject("ParamNameField.TabIndex")));
			this.nameField.Text = resources.GetString("ParamNameField.Text");
			this.nameField.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("ParamNameField.TextAlign")));
			this.nameField.Visible = ((bool)(resources.GetObject("ParamNameField.Visible")));
			this.nameField.WordWrap = ((bool)(resources.GetObject("ParamNameField.WordWrap")));
			this.nameField.KeyUp += new System.Windows.Forms.KeyEventHandler(this.OnNameFieldKeyUp);
			// 
			// ParamNameLabel
			// 
			this.ParamNameLabel.AccessibleDescription = resources.GetString("ParamNameLabel.AccessibleDescription");
			this.ParamNameLabel.AccessibleName = resources.GetString("ParamNameLabel.AccessibleName");
			this.ParamNameLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("ParamNameLabel.Anchor")));
			this.ParamNameLabel.AutoSize = ((bool)(resources.GetObject("ParamNameLabel.AutoSize")));
			this.ParamNameLabel.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("ParamNameLabel.Dock")));
			this.ParamNameLabel.Enabled = ((bool)(resources.GetObject("ParamNameLabel.Enabled")));
			this.ParamNameLabel.Font = ((System.Drawing.Font)(resources.GetObject("ParamNameLabel.Font")));
			this.ParamNameLabel.Image = ((System.Drawing.Image)(resources.GetObject("ParamNameLabel.Image")));
			this.ParamNameLabel.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("ParamNameLabel.ImageAlign")));
			this.ParamNameLabel.ImageIndex = ((int)(resources.GetObject("ParamNameLabel.ImageIndex")));
			this.ParamNameLabel.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("ParamNameLabel.ImeMode")));
			this.ParamNameLabel.Location = ((System.Drawing.Point)(resources.GetObject("ParamNameLabel.Location")));
			this.ParamNameLabel.Name = "ParamNameLabel";
			this.ParamNameLabel.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("ParamNameLabel.RightToLeft")));
			this.ParamNameLabel.Size = ((System.Drawing.Size)(resources.GetObject("ParamNameLabel.Size")));
			this.ParamNameLabel.TabIndex = ((int)(resources.GetObject("ParamNameLabel.TabIndex")));
			this.ParamNameLabel.Text = resources.GetString("ParamNameLabel.Text");
			this.ParamNameLabel.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("ParamNameLabel.TextAlign")));
			this.ParamNameLabel.Visible = ((bool)(resources.GetObject("ParamNameLabel.Visible")));
			// 
			// ParamListBox
			// 
			this.ParamListBox.AccessibleDescription = resources.GetString("ParamListBox.AccessibleDescription");
			this.ParamListBox.AccessibleName = resources.GetString("ParamListBox.AccessibleName");
			(this.ParamListBox as IBMVSNetListBox).AddButtonText = "";
			this.ParamListBox.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("ParamListBox.Anchor")));
			this.ParamListBox.AutoScroll = ((bool)(resources.GetObject("ParamListBox.AutoScroll")));
			this.ParamListBox.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("ParamListBox.AutoScrollMargin")));
			this.ParamListBox.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("ParamListBox.AutoScrollMinSize")));
			this.ParamListBox.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("ParamListBox.BackgroundImage")));
			this.ParamListBox.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("ParamListBox.Dock")));
			(this.ParamListBox as IBMVSNetListBox).DontTouchTheEnability = false;
			(this.ParamListBox as IBMVSNetListBox).DuplicateNotAllowed = true;
			this.ParamListBox.Enabled = ((bool)(resources.GetObject("ParamListBox.Enabled")));
			this.ParamListBox.Font = ((System.Drawing.Font)(resources.GetObject("ParamListBox.Font")));
			(this.ParamListBox as IBMVSNetListBox).IgnoreSelectedIndexChanged = false;
			this.ParamListBox.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("ParamListBox.ImeMode")));
			(this.ParamListBox as IBMVSNetListBox).ListBoxLabel = "Add Your Label text Here";
			this.ParamListBox.Location = ((System.Drawing.Point)(resources.GetObject("ParamListBox.Location")));
			this.ParamListBox.Name = "ParamListBox";
			(this.ParamListBox as IBMVSNetListBox).RemoveButtonText = "&Remove";
			this.ParamListBox.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("ParamListBox.RightToLeft")));
			(this.ParamListBox as IBMVSNetListBox).SelectedListBoxItemIndex = -1;
			this.ParamListBox.Size = ((System.Drawing.Size)(resources.GetObject("ParamListBox.Size")));
			this.ParamListBox.TabIndex = ((int)(resources.GetObject("ParamListBox.TabIndex")));
			this.ParamListBox.Visible = ((bool)(resources.GetObject("ParamListBox.Visible")));
			(this.ParamListBox as IBMVSNetListBox).OnSelectedItemChanged += new EventHandler(ParamListBox_OnSelectedItemChanged);
			(this.ParamListBox as IBMVSNetListBox).OnMoveUpListItemBefore += new EventHandler(IBMSPParamDefinitionWidget_OnMoveUpListItemBefore);
			(this.ParamListBox as IBMVSNetListBox).OnAddClickButton += new EventHandler(this.AddClickButton);
			(this.ParamListBox as IBMVSNetListBox).OnRemoveShuffleUp += new EventHandler(IBMSPParamDefinitionWidget_OnRemoveShuffleUp);
			(this.ParamListBox as IBMVSNetListBox).OnAddListItem += new EventHandler(this.IBMVSListBox_OnAddListItem);
			(this.ParamListBox as IBMVSNetListBox).OnRemoveListItemAfter += new EventHandler(ParamListBox_OnRemoveListItemAfter);
			(this.ParamListBox as IBMVSNetListBox).OnDuplcateItemEncountered += new IBMVSNetListBox.DuplcateItemEncountered(this.IBMVSListBox_OnDuplicateItemEncountered);
			(this.ParamListBox as IBMVSNetListBox).OnMoveDownListItemAfter += new EventHandler(this.IBMVSListBox_OnMoveDownListItemAfter);
			(this.ParamListBox as IBMVSNetListBox).OnMoveUpListItemAfter += new EventHandler(this.IBMVSListBox_OnMoveDownListItemAfter);
			(this.ParamListBox as IBMVSNetListBox).OnReplaceItemAfter += new EventHandler(IBMSPParamDefinitionWidget_OnReplaceItem);
			(this.ParamListBox as IBMVSNetListBox).OnMoveDownListItemBefore += new EventHandler(IBMSPParamDefinitionWidget_OnMoveUpListItemBefore);
			// 
			// $this
			// 
			this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
			this.AccessibleName = resources.GetString("$this.AccessibleName");
			this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
			this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
			this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
			this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
			this.Controls.Add(this.ImportButton);
			this.Controls.Add(this.ParamParameterGroupBox);
			this.Controls.Add(this.ParamListBox);
			this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
			this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
			this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
			this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
			this.Name = "IBMSPParamDefinitionWidget";
			this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
			this.Size = ((System.Drawing.Size)(resources.GetObject("$this.Size")));
			this.ParamParameterGroupBox.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)this.ParamPositionField).EndInit();
			this.ResumeLayout(false);
		}
		#endregion

		#region Event Handling

		/// <summary>
		/// Normalizes the typed name with FormatSqlName. A blank result restores the stored name.
		/// Otherwise the list entry is renamed, and the parameter is updated only if the list box
		/// accepts the new name. For example, renaming parameter P2 to an existing P1 fails in
		/// ReplaceTheListBoxEntry, and the field reverts to P2.
		/// </summary>
		private void ParamNameField_LostFocus(object sender, EventArgs e)
		{
			this.nameField.Text = IdentifierFormatter.FormatSqlName(this.nameField.Text);
			if (this.nameField.Text == null || this.nameField.Text.Trim().Equals(""))
			{
				this.nameField.Text = ((Db2SqlFormatter)CurrentParam).ParameterName();
				(this.ParamListBox as IBMVSNetListBox).ReplaceTheListBoxEntry(nameField.Text, null, true);
				return;
			}
			string OldName = ((Db2SqlFormatter)CurrentParam).ParameterName();
			if ((this.ParamListBox as IBMVSNetListBox).ReplaceTheListBoxEntry(nameField.Text, OldName, false))
			{
				((Db2SqlFormatter)CurrentParam).ParameterName(nameField.Text);
			}
			else // name duplicated, put back to old value
			{
				nameField.Text = ((Db2SqlFormatter)CurrentParam).ParameterName();
			}
		}


		#region List Box Events

		// Event Handler invoked each time the "Add" Button Is Clicked
		private void AddClickButton(object sender, EventArgs e) 
		{
			// The new parameter is made current first, so IBMVSListBox_OnAddListItem, which
			// positions CurrentParam, acts on it.
			CurrentParam = Model.CreateParameter(null, null);
			(this.ParamListBox as IBMVSNetListBox).AddToTheListBox(CurrentParam, ((Db2SqlFormatter)CurrentParam).ParameterName());
		}

		/// <summary>
		/// Position is one-based and equals the item count, so a parameter added as the third entry
		/// gets position 3.
		/// </summary>
		private void IBMVSListBox_OnAddListItem(object sender, EventArgs e)
		{
			((Db2SqlFormatter)CurrentParam).Position((this.ParamListBox as IBMVSNetListBox).NumberOfItemsInTheListBox);
		}

        /// <summary>
        /// Returns true in both cases; only the message box depends on whether an import is
        /// running.
        /// </summary>
        private bool IBMVSListBox_OnDuplicateItemEncountered(object sender, string Name)
        {
            if (ImportingColumns)
                return true;

            string[] MyArray = new string[] {Name};
            MessageBox.Show(CNLS.loadString("WIZ_DUPLICATE_PARAM", MyArray), CNLS.loadString("WIZ_DUP_MSG_TITLE"));
            return true;
        }

		/// <summary>
		/// Args[0] is the moved parameter and Args[2] its zero-based index, stored one-based: a
		/// parameter moved to index 0 gets position 1. The moved item also becomes current. This
		/// handler is wired to both the move-up and move-down after-events.
		/// </summary>
		private void IBMVSListBox_OnMoveDownListItemAfter(object sender, EventArgs e)
		{
			MessageEventArgs Args = (MessageEventArgs)e;
			ParameterObject2 Param = CurrentParam = (ParameterObject2)Args.Args[0];
			((Db2SqlFormatter)Param).Position(((int)Args.Args[2]) + 1);
		}


		private void ImportButton_Click(object sender, System.EventArgs e) 
		{
			IBMVSTblMappingImport ImportList = new IBMVSTblMappingImport();
            ImportList.SetSQLAnalyzer(Model.SqlAnalyzer);
			ImportList.Init(DataConnectionXML, CNLS.loadString("IMPORT"), Model.SchemaName);
			ImportList.ShowDialog();
			// A cancelled dialog leaves the list untouched; otherwise the chosen columns are
			// converted in ImportTables.
			if (ImportList.DialogResult == DialogResult.Cancel) // user cancelled the matching or input
			{
				return;
			}
			ArrayList Cols = ImportList.ListOfImportedTables;
			ImportTables(Cols); // Import the output into the SP Definition List
		}

		/// <summary>
		/// Turns each imported column into a new ParameterObject2 through MapColumnToParameter and
		/// adds it under its mapped name. Selection events and duplicate messages stay off for the
		/// whole loop, and afterwards the earlier selection, or else the first item, is selected
		/// again.
		/// </summary>
		private void ImportTables(ArrayList Cols)
		{
			(this.ParamListBox as IBMVSNetListBox).IgnoreSelectedIndexChanged = true;
			ImportingColumns = true;
			// Save It
			string OldSelection = (string)(this.ParamListBox as IBMVSNetListBox).m_IBMVSListBox.SelectedItem;

			IEnumerator Enumerator = Cols.GetEnumerator();
			while(Enumerator.MoveNext())
			{
				DataMapColumnObject pCol = (DataMapColumnObject)Enumerator.Current;
                String ParentTableName = pCol.ParentTable;
				CurrentParam = new ParameterObject2();
				MapColumnToParameter(pCol, (TableParameter)CurrentParam); // this will map column to Parameter
				(this.ParamListBox as IBMVSNetListBox).AddToTheListBox(CurrentParam, ((Db2SqlFormatter)CurrentParam).ParameterName());
			}
			ImportingColumns = false;
			(this.ParamListBox as IBMVSNetListBox).IgnoreSelectedIndexChanged = false;

			// reset the selection to what it was, if any
			if (OldSelection != null)
			{
				(this.ParamListBox as IBMVSNetListBox).m_IBMVSListBox.SelectedItem = OldSelection;
				return;
			}

			// Return if list box is empty 
			if ((this.ParamListBox as IBMVSNetListBox).NumberOfItemsInTheListBox <= 0)
				return;

			(this.ParamListBox as IBMVSNetListBox).m_IBMVSListBox.SelectedIndex = 0;
		}

		/// <summary>
		/// Wired to both TextChanged and SelectedIndexChanged, so any mode change, including the
		/// one Render makes, stores the selected string on the current parameter.
		/// </summary>
		private void ParamModeComboBox_TextChanged(object sender, EventArgs e)
		{
			((Db2SqlFormatter)CurrentParam).ParameterMode((string)modeComboBox.SelectedItem);
		}

		private void ParamCommentField_TextChanged(object sender, EventArgs e)
		{
			// Comments are capped at 255 characters; a 256-character entry shows an error and the
			// field is reset to the stored comment. That reset raises this handler again and
			// stores the same value.
			if(ParamCommentField.Text.Length > 255)
			{
				MessageBox.Show(CNLS.loadString("ERR_PARAM_COMMENT_TOO_LONG"), CNLS.loadString("ERR_PARAM_COMM_TITLE"));
				this.ParamCommentField.Text = ((Db2SqlFormatter)CurrentParam).ParameterComment();
				return;
			}
			else
				((Db2SqlFormatter)CurrentParam).ParameterComment(ParamCommentField.Text);
		}

		/// <summary>
		/// Handle Parameter Name KeyUp event
		/// </summary>
		protected virtual void OnNameFieldKeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// Tab is skipped so moving focus out of the field does not revalidate it; LostFocus
			// handles the commit.
			if (e.KeyCode.Equals(System.Windows.Forms.Keys.Tab)) return;

			ValidateNameField(nameField,ParamListBox as IBMVSNetListBox,CNLS.loadString("ERR_PARAM_NAME_TOO_LONG"), CNLS.loadString("ERR_TITLE_PARAM_NAME_LONG"));
		}

		/// <summary>
		/// Does nothing when the list is empty. Otherwise it truncates the text box to the model
		/// limit, then updates the selected list entry's text with no old name and the same flag
		/// LostFocus uses for a blank name.
		/// </summary>
		protected void ValidateNameField(System.Windows.Forms.TextBox textOldName
			,IBMVSNetListBox ListBoxWithFocus
			,string MsgToUser
			,string TitleText)
		{
			if (ListBoxWithFocus.NumberOfItemsInTheListBox == 0) // No Entities - Return
				return;

			TruncateToMaxLength(textOldName,MsgToUser,TitleText);

			ListBoxWithFocus.ReplaceTheListBoxEntry(textOldName.Text, null, true);
		}

		/// <summary>
		/// Trimmed text that is empty or within Model.MaxGeneralNameLength leaves the box
		/// untouched, untrimmed text included. Only longer text is rewritten, trimmed and cut: with
		/// a limit of 8, "PARAMETER1" becomes "PARAMETE" and the message is shown.
		/// </summary>
		protected virtual void TruncateToMaxLength(System.Windows.Forms.TextBox textOldName, string MsgToUser, string TitleText)
		{
			string objectName = textOldName.Text;

			if (objectName == null)
				return;

			// Remove any non-trimmed spaces...
			objectName = objectName.Trim();

			if (objectName == "")
				return; // Valid

			int maxLength = Model.MaxGeneralNameLength;

			if (objectName.Length <= maxLength)
				return;	// Valid

			// Fall thru means we have to truncate the string.
			textOldName.Text = objectName.Substring(0, maxLength);

			MessageBox.Show(MsgToUser, TitleText);
		}

		private void ParamListBox_OnSelectedItemChanged(object sender, EventArgs e)
		{
			// An index of -1 means no selection, and a null Args[0] means no item object, so both
			// leave the fields unchanged.
			if ((ParamListBox as IBMVSNetListBox).SelectedListBoxItemIndex == -1) return;
			MessageEventArgs Args = (MessageEventArgs)e;
			if (Args.Args[0] == null) return;
			CurrentParam = (ParameterObject2)Args.Args[0];
			Render();
		}

		/// <summary>
		/// Clears the detail fields; Render calls this once the list is empty.
		/// </summary>
		private void ParamListBox_OnRemoveListItemAfter()
		{
			// Also Coordinate removing the items
			ParameterType.Type = null;
			nameField.Text = null;
			ParamCommentField.Text = null;
			modeComboBox.Text = null;
		}

		/// <summary>
		/// After a removal, the current parameter takes the one-based position of the selected
		/// index, and the fields are redrawn.
		/// </summary>
		private void ParamListBox_OnRemoveListItemAfter(object sender, EventArgs e)
		{
			((Db2SqlFormatter)CurrentParam).Position((this.ParamListBox as IBMVSNetListBox).SelectedListBoxItemIndex + 1);
			Render();
		}

		private void Render()
		{
			if (Rendering)
				return;

			Rendering = true;

			// With no parameters left, the fields are cleared and the group box disabled, so there
			// is nothing to edit until an item is added.
			if ((this.ParamListBox as IBMVSNetListBox).NumberOfItemsInTheListBox == 0)	// There are no parameters to modify...
			{
				ParamListBox_OnRemoveListItemAfter();
				ParamParameterGroupBox.Enabled = false;
				Rendering = false;
				return;
			}
			ParamParameterGroupBox.Enabled = true;
			// Assigning the mode and comment fields raises their change handlers, which write the
			// same values back into CurrentParam.
			modeComboBox.SelectedItem = ((Db2SqlFormatter)CurrentParam).ModeItem();
			ParameterType.SetTheParamTypeAttrs(false);
			nameField.Text = ((Db2SqlFormatter)CurrentParam).ParameterName();
			ParamCommentField.Text = ((Db2SqlFormatter)CurrentParam).ParameterComment();
			Rendering = false;
		}

		/// <summary>
		/// Rename references are updated with the name currently in nameField; Args[0] must be the
		/// renamed parameter.
		/// </summary>
		private void IBMSPParamDefinitionWidget_OnReplaceItem(object sender, EventArgs e)
		{
			MessageEventArgs Args = (MessageEventArgs)e;
			if (Args.Args[0] == null)
				return;
			ParameterObject2 Param = (ParameterObject2)Args.Args[0];
			string OldName = (string)Args.Args[1];
			// get rid of old name, use new name
			Model.RenameParameterReferences(Param, nameField.Text);
		}

		/// <summary>
		/// Parameters shifted by a removal receive their new zero-based index plus one as position.
		/// </summary>
		private void IBMSPParamDefinitionWidget_OnRemoveShuffleUp(object sender, EventArgs e)
		{
			MessageEventArgs Args = (MessageEventArgs)e;
			if (Args.Args[0] == null)
				return;
			ParameterObject2 Param = (ParameterObject2)Args.Args[0];
			((Db2SqlFormatter)Param).Position(((int)Args.Args[2]) + 1);
		}

		/// <summary>
		/// Wired to both the move-up and move-down before-events; it stores the one-based position
		/// from Args[2] on Args[0].
		/// </summary>
		private void IBMSPParamDefinitionWidget_OnMoveUpListItemBefore(object sender, EventArgs e)
		{
			MessageEventArgs Args = (MessageEventArgs)e;
			ParameterObject2 Param = (ParameterObject2)Args.Args[0];
			((Db2SqlFormatter)Param).Position(((int)Args.Args[2]) + 1);
		}
		#endregion

		#region Object Browser events
		/// <summary>
		/// Adds parameters from the sorted list in key order and skips any name the list box
		/// already holds. Selection events are not suppressed here, unlike in the other bulk loads.
		/// </summary>
		internal void LoadSortedParameters(SortedList importItems)
		{
			if (Model == null || importItems == null || importItems.Count == 0)
				return;

            IEnumerator Enumer = importItems.Keys.GetEnumerator();
			while (Enumer.MoveNext())
			{
				String objectName = (String) Enumer.Current;                    
				if ((this.ParamListBox as IBMVSNetListBox).CheckForDuplicate(objectName))
					continue;

				CurrentParam = (ParameterObject2) importItems[objectName];
				(this.ParamListBox as IBMVSNetListBox).AddToTheListBox(CurrentParam, ((Db2SqlFormatter)CurrentParam).ParameterName());
			}
		}
		#endregion
		#endregion
	}
}
