/*
 * Shows the identification fields of a stored procedure designer (name, schema, specific name,
 * comment, debug mode, result sets and the OS390 options) in a three-column table and keeps them
 * in step with a StoredProcedureDesigner session and a RoutineObject. InitializeWidget reads the
 * connection's provider features and server version. From them it fills the combo boxes and
 * removes or repurposes rows, and NLSize and ApplyAccessibility then set label texts and
 * accessible names. Edits reach the designer at once through text-change, leave and lost-focus
 * handlers, and several of these raise ModifySignatureEvent. LoadFromObject and SaveToObject copy
 * the fields between the controls and a RoutineObject, with the isIdsServer and hasIdsDebugOptions
 * flags deciding which control holds which value.
 */
using System;

using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;

using IBM.Data.Tools.Utilities.Common;
using IBM.Data.Tools.Provider.Common;
using IBM.Data.Tools.IBMObjects;
using IBM.Data.Tools.IBMVSDesgnr;
using IBM.Data.Tools.db2vcmui.nongui.utilities;
using IBM.Data.Tools.db2vcmui.gui;


namespace IBM.Data.Tools.GUI.Designers.SP
{
    /// <summary>
    /// SaveToObject and SaveToDesigner read each value from a control's Text at the time they run,
    /// so the controls are the widget's only copy of the field values between loads and saves.
    /// </summary>
    public class SpIdentificationWidget :
              IBMVSWidgetManager
    {
        /// <summary>
        /// Public, and assigning Text from outside runs the same TextChanged handlers as typing, so
        /// the value is also pushed into procedureDesigner.
        /// </summary>
        public System.Windows.Forms.TextBox SpNameTextBox;
        public System.Windows.Forms.TextBox SpecificNameTextBox;
        public System.Windows.Forms.TextBox CommentTextBox;
        /// <summary>
        /// By default it lists DebugModeOptions names, but when the connection supports
        /// FeatureCLOBPre8 InitializeWidget may refill it with the routine modifiers, so its text
        /// is not always a debug mode.
        /// </summary>
        public System.Windows.Forms.ComboBox DebugModeComboBox;

        private TableLayoutPanel layoutPanel;
        private Label spNameLabel;
        private Label schemaNameLabel;
        private Label specificNameLabel;
        protected Label commentLabel;
        protected Label debugModeLabel;
        protected Label sqlDataAccessLabel;
        private IContainer components;
        /// <summary>
        /// True while the specific name should mirror the procedure name. It is set on entering or
        /// leaving either name box when both texts are equal, and OnSpNameTextChanged reads it to
        /// copy each name edit across.
        /// </summary>
        private bool specificNameFollowsName;
        /// <summary>
        /// Set only in InitializeWidget for servers whose platform name contains "IDS" at version
        /// 11.70 or later; SqlDataAccessComboBox then holds the debug mode (OFF or ALL), and
        /// LoadFromObject and SaveToObject read the debug option from it.
        /// </summary>
        private bool hasIdsDebugOptions;
        public System.Windows.Forms.TextBox WlmEnvTextBox;
        protected Label wlmEnvLabel;

        public System.Windows.Forms.ComboBox ProcedureTypeComboBox;
        public IBM.Data.Tools.db2vcmui.gui.DB2SchemaConnComboBox SchemaConnComboBox;
        protected Label numResultSetsLabel;
        public System.Windows.Forms.TextBox NumResultSetsTextBox;
        /// <summary>
        /// Designer session that the change handlers write to, taken from
        /// SPDesigner.ProcedureSession in InitializeWidget.
        /// </summary>
        private StoredProcedureDesigner procedureDesigner;
        protected Label asuTimeLimitLabel;
        protected Label procedureTypeLabel;
        public System.Windows.Forms.ComboBox SqlDataAccessComboBox;
        /// <summary>
        /// Connection whose provider feature list decides which rows and combo items appear; it
        /// stays null when the designer input has no DataConn parent.
        /// </summary>
        private DataConn dataConnection;

        private SPMainView mainView;
        public System.Windows.Forms.TextBox AsuTimeLimitTextBox;
        protected Label referencingLabel;
        private Button referencingButton;
        public System.Windows.Forms.TextBox ReferencingTextBox;
        /// <summary>
        /// Designer input cast to RoutineObject; null when the input is of another type.
        /// </summary>
        private RoutineObject routineObject;
        /// <summary>
        /// Set when the connection supports FeatureCLOBPre8. Load and save then treat
        /// DebugModeComboBox as the routine modifier and NumResultSetsTextBox as the list file, and
        /// they also carry the referencing clause.
        /// </summary>
        private bool isIdsServer;

        public delegate void DebugModeChangedDelegate();
        public delegate void ModifySignatureHandler(object sender, System.EventArgs e);
        /// <summary>
        /// Raised after the specific name, WLM environment or schema changes and when the name box
        /// is left, once the new value has been stored in procedureDesigner.
        /// </summary>
        public event ModifySignatureHandler ModifySignatureEvent;
        public delegate void ProcedureTypeChangedDelegate();
        /// <summary>
        /// Raised from DebugModeComboBox.SelectedIndexChanged, so changes made from code, such as
        /// LoadFromObject setting its Text, reach subscribers as well as user picks.
        /// </summary>
        public event DebugModeChangedDelegate OnDebugModeChangedHandler;
        /// <summary>
        /// Raised from both SelectedIndexChanged and SelectedValueChanged of ProcedureTypeComboBox,
        /// so one change of selection can call subscribers twice.
        /// </summary>
        public event ProcedureTypeChangedDelegate OnProcedureTypeChangedHandler;

        public SpIdentificationWidget()
        {
            this.InitializeComponent();
            // Root element name the base XML manager uses for this widget; AppendXmlNodes supplies
            // the child node names.
            this.XMLManagerRootTagName = "SP_IDENTIFICATION";
        }

        protected override void Dispose(bool disposing)
        {
            // Only an explicit Dispose releases the container; base.Dispose(true) then disposes
            // the child controls, including layoutPanel and everything placed in it.
            if (disposing && this.components != null)
                this.components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the grid. Column 0 is a fixed 100-pixel label column (InitializeWidget later
        /// switches it to AutoSize), column 1 takes the remaining width, and column 2 is 14 pixels
        /// wide for the "..." button. Rows are name 0, schema 1, procedure type 2, specific name 3,
        /// comment 4, debug mode 5, result sets 6, WLM environment 7, ASU time limit 8, referencing
        /// 9 and SQL data access 10. Most inputs span columns 1 and 2, but ReferencingTextBox stays
        /// in column 1 so the button fits beside it, and the OS390 and referencing rows start
        /// hidden.
        /// </summary>
        private void InitializeComponent()
        {
            this.layoutPanel = new TableLayoutPanel();
            this.schemaNameLabel = new Label();
            this.SpNameTextBox = new TextBox();
            this.spNameLabel = new Label();
            this.SchemaConnComboBox = new IBM.Data.Tools.db2vcmui.gui.DB2SchemaConnComboBox();
            this.asuTimeLimitLabel = new Label();
            this.sqlDataAccessLabel = new Label();
            this.wlmEnvLabel = new Label();
            this.WlmEnvTextBox = new TextBox();
            this.numResultSetsLabel = new Label();
            this.NumResultSetsTextBox = new TextBox();
            this.debugModeLabel = new Label();
            this.DebugModeComboBox = new ComboBox();
            this.commentLabel = new Label();
            this.CommentTextBox = new TextBox();
            this.procedureTypeLabel = new Label();
            this.specificNameLabel = new Label();
            this.ProcedureTypeComboBox = new ComboBox();
            this.SpecificNameTextBox = new TextBox();
            this.referencingLabel = new Label();
            this.ReferencingTextBox = new TextBox();
            this.referencingButton = new Button();
            this.AsuTimeLimitTextBox = new TextBox();
            this.SqlDataAccessComboBox = new ComboBox();
            this.layoutPanel.SuspendLayout();
            this.SuspendLayout();
            this.layoutPanel.Anchor = ((AnchorStyles)(AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right));
            this.layoutPanel.AutoScroll = true;
            this.layoutPanel.AutoSize = true;
            this.layoutPanel.ColumnCount = 3;
            this.layoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(SizeType.Absolute, 100f));
            this.layoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(SizeType.Percent, 100f));
            this.layoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(SizeType.Absolute, 14f));
            this.layoutPanel.Controls.Add((Control)this.schemaNameLabel, 0, 1);
            this.layoutPanel.Controls.Add((Control)this.SpNameTextBox, 1, 0);
            this.layoutPanel.Controls.Add((Control)this.spNameLabel, 0, 0);
            this.layoutPanel.Controls.Add((Control)this.SchemaConnComboBox, 1, 1);
            this.layoutPanel.Controls.Add((Control)this.asuTimeLimitLabel, 0, 8);
            this.layoutPanel.Controls.Add((Control)this.sqlDataAccessLabel, 0, 10);
            this.layoutPanel.Controls.Add((Control)this.wlmEnvLabel, 0, 7);
            this.layoutPanel.Controls.Add((Control)this.WlmEnvTextBox, 1, 7);
            this.layoutPanel.Controls.Add((Control)this.numResultSetsLabel, 0, 6);
            this.layoutPanel.Controls.Add((Control)this.NumResultSetsTextBox, 1, 6);
            this.layoutPanel.Controls.Add((Control)this.debugModeLabel, 0, 5);
            this.layoutPanel.Controls.Add((Control)this.DebugModeComboBox, 1, 5);
            this.layoutPanel.Controls.Add((Control)this.commentLabel, 0, 4);
            this.layoutPanel.Controls.Add((Control)this.CommentTextBox, 1, 4);
            this.layoutPanel.Controls.Add((Control)this.procedureTypeLabel, 0, 2);
            this.layoutPanel.Controls.Add((Control)this.specificNameLabel, 0, 3);
            this.layoutPanel.Controls.Add((Control)this.ProcedureTypeComboBox, 1, 2);
            this.layoutPanel.Controls.Add((Control)this.SpecificNameTextBox, 1, 3);
            this.layoutPanel.Controls.Add((Control)this.referencingLabel, 0, 9);
            this.layoutPanel.Controls.Add((Control)this.ReferencingTextBox, 1, 9);
            this.layoutPanel.Controls.Add((Control)this.referencingButton, 2, 9);
            this.layoutPanel.Controls.Add((Control)this.AsuTimeLimitTextBox, 1, 8);
            this.layoutPanel.Controls.Add((Control)this.SqlDataAccessComboBox, 1, 10);
            this.layoutPanel.Location = new Point(0, 0);
            this.layoutPanel.Name = "tableLayoutPanel1";
            this.layoutPanel.RowCount = 12;
            this.layoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.layoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.layoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.layoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.layoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.layoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.layoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.layoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.layoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.layoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.layoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(SizeType.Absolute, 20f));
            this.layoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(SizeType.Absolute, 20f));
            this.layoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.layoutPanel.Size = new Size(619, 303);
            this.layoutPanel.TabIndex = 0;
            this.layoutPanel.Paint += new PaintEventHandler(this.OnLayoutPanelPaint);
            this.schemaNameLabel.AutoSize = true;
            this.schemaNameLabel.Font = new Font("Arial", 8.25f);
            this.schemaNameLabel.ImeMode = ImeMode.Off;
            this.schemaNameLabel.Location = new Point(3, 26);
            this.schemaNameLabel.Name = "LabelScehmaName";
            this.schemaNameLabel.Padding = new Padding(4);
            this.schemaNameLabel.Size = new Size(83, 22);
            this.schemaNameLabel.TabIndex = 2;
            this.schemaNameLabel.Text = "Schema name";
            this.schemaNameLabel.TextAlign = ContentAlignment.MiddleLeft;
            this.SpNameTextBox.Anchor = ((AnchorStyles)(AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right));
            this.layoutPanel.SetColumnSpan((Control)this.SpNameTextBox, 2);
            this.SpNameTextBox.Font = new Font("Arial", 8.25f);
            this.SpNameTextBox.Location = new Point(103, 3);
            this.SpNameTextBox.MaxLength = 129;
            this.SpNameTextBox.Name = "ControlSPNameTextBox";
            this.SpNameTextBox.Size = new Size(513, 20);
            this.SpNameTextBox.TabIndex = 1;
            this.SpNameTextBox.TextChanged += new EventHandler(this.OnSpNameTextChanged);
            this.SpNameTextBox.Leave += new EventHandler(this.OnSpNameLeave);
            this.SpNameTextBox.Enter += new EventHandler(this.OnSpNameEnter);
            this.spNameLabel.AutoSize = true;
            this.spNameLabel.Font = new Font("Arial", 8.25f);
            this.spNameLabel.ImeMode = ImeMode.Off;
            this.spNameLabel.Location = new Point(3, 0);
            this.spNameLabel.Name = "LabelSPName";
            this.spNameLabel.Padding = new Padding(4);
            this.spNameLabel.Size = new Size(85, 22);
            this.spNameLabel.TabIndex = 0;
            this.spNameLabel.Text = "procfuncname";
            this.spNameLabel.TextAlign = ContentAlignment.MiddleLeft;
            this.SchemaConnComboBox.Anchor = ((AnchorStyles)(AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right));
            this.SchemaConnComboBox.AutoScroll = true;
            this.SchemaConnComboBox.AutoSize = true;
            this.layoutPanel.SetColumnSpan((Control)this.SchemaConnComboBox, 2);
            this.SchemaConnComboBox.CurrentConnXML = (string)null;
            this.SchemaConnComboBox.CurrentValue = "";
            this.SchemaConnComboBox.DB2SchemaName = "";
            this.SchemaConnComboBox.Location = new Point(103, 29);
            this.SchemaConnComboBox.Name = "ControlSpSchemaNameComboBox";
            this.SchemaConnComboBox.Size = new Size(513, 21);
            this.SchemaConnComboBox.TabIndex = 3;
            this.asuTimeLimitLabel.AutoSize = true;
            this.asuTimeLimitLabel.Font = new Font("Arial", 8.25f);
            this.asuTimeLimitLabel.ImeMode = ImeMode.Off;
            this.asuTimeLimitLabel.Location = new Point(3, 211);
            this.asuTimeLimitLabel.Name = "LabelAsuTimeLimit";
            this.asuTimeLimitLabel.Padding = new Padding(4);
            this.asuTimeLimitLabel.Size = new Size(86, 22);
            this.asuTimeLimitLabel.TabIndex = 14;
            this.asuTimeLimitLabel.Text = "ASU Time Limit";
            this.asuTimeLimitLabel.TextAlign = ContentAlignment.MiddleLeft;
            this.asuTimeLimitLabel.Visible = false;
            this.sqlDataAccessLabel.AutoSize = true;
            this.sqlDataAccessLabel.Font = new Font("Arial", 8.25f);
            this.sqlDataAccessLabel.ImeMode = ImeMode.Off;
            this.sqlDataAccessLabel.Location = new Point(3, 263);
            this.sqlDataAccessLabel.Name = "LabelSQLDataAccess";
            this.sqlDataAccessLabel.Padding = new Padding(4);
            this.sqlDataAccessLabel.Size = new Size(76, 20);
            this.sqlDataAccessLabel.TabIndex = 14;
            this.sqlDataAccessLabel.Text = "SQL Options";
            this.sqlDataAccessLabel.TextAlign = ContentAlignment.MiddleLeft;
            this.sqlDataAccessLabel.Visible = false;
            this.wlmEnvLabel.AutoSize = true;
            this.wlmEnvLabel.Font = new Font("Arial", 8.25f);
            this.wlmEnvLabel.ImeMode = ImeMode.Off;
            this.wlmEnvLabel.Location = new Point(3, 185);
            this.wlmEnvLabel.Name = "LabelWLMEnv";
            this.wlmEnvLabel.Padding = new Padding(4);
            this.wlmEnvLabel.Size = new Size(57, 22);
            this.wlmEnvLabel.TabIndex = 10;
            this.wlmEnvLabel.Text = "WLMEnv";
            this.wlmEnvLabel.TextAlign = ContentAlignment.MiddleLeft;
            this.wlmEnvLabel.Visible = false;
            this.wlmEnvLabel.VisibleChanged += new EventHandler(this.OnLabelVisibleChanged);
            this.WlmEnvTextBox.Anchor = ((AnchorStyles)(AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right));
            this.layoutPanel.SetColumnSpan((Control)this.WlmEnvTextBox, 2);
            this.WlmEnvTextBox.Font = new Font("Arial", 8.25f);
            this.WlmEnvTextBox.ImeMode = ImeMode.NoControl;
            this.WlmEnvTextBox.Location = new Point(103, 188);
            this.WlmEnvTextBox.Name = "ControlWLMEnvTextBox";
            this.WlmEnvTextBox.Size = new Size(513, 20);
            this.WlmEnvTextBox.TabIndex = 9;
            this.WlmEnvTextBox.Visible = false;
            this.WlmEnvTextBox.TextChanged += new EventHandler(this.OnWlmEnvTextChanged);
            this.numResultSetsLabel.AutoSize = true;
            this.numResultSetsLabel.Font = new Font("Arial", 8.25f);
            this.numResultSetsLabel.ImeMode = ImeMode.Off;
            this.numResultSetsLabel.Location = new Point(3, 159);
            this.numResultSetsLabel.Name = "LabelNumResultSets";
            this.numResultSetsLabel.Padding = new Padding(4);
            this.numResultSetsLabel.Size = new Size(64, 22);
            this.numResultSetsLabel.TabIndex = 12;
            this.numResultSetsLabel.Text = "resultSets";
            this.numResultSetsLabel.TextAlign = ContentAlignment.MiddleLeft;
            this.NumResultSetsTextBox.Anchor = ((AnchorStyles)(AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right));
            this.layoutPanel.SetColumnSpan((Control)this.NumResultSetsTextBox, 2);
            this.NumResultSetsTextBox.Font = new Font("Arial", 8.25f);
            this.NumResultSetsTextBox.ImeMode = ImeMode.NoControl;
            this.NumResultSetsTextBox.Location = new Point(103, 162);
            this.NumResultSetsTextBox.Name = "ControlNumResultSets";
            this.NumResultSetsTextBox.Size = new Size(513, 20);
            this.NumResultSetsTextBox.TabIndex = 8;
            this.debugModeLabel.AutoSize = true;
            this.debugModeLabel.Font = new Font("Arial", 8.25f);
            this.debugModeLabel.ImeMode = ImeMode.Off;
            this.debugModeLabel.Location = new Point(3, 132);
            this.debugModeLabel.Name = "DebugModeLabel";
            this.debugModeLabel.Padding = new Padding(4);
            this.debugModeLabel.Size = new Size(74, 22);
            this.debugModeLabel.TabIndex = 8;
            this.debugModeLabel.Text = "debug mode";
            this.debugModeLabel.TextAlign = ContentAlignment.MiddleLeft;
            this.debugModeLabel.VisibleChanged += new EventHandler(this.OnLabelVisibleChanged);
            this.DebugModeComboBox.Anchor = ((AnchorStyles)(AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right));
            this.layoutPanel.SetColumnSpan((Control)this.DebugModeComboBox, 2);
            this.DebugModeComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            this.DebugModeComboBox.FormattingEnabled = true;
            this.DebugModeComboBox.Location = new Point(103, 135);
            this.DebugModeComboBox.Name = "DebugModeComboBox";
            this.DebugModeComboBox.Size = new Size(513, 21);
            this.DebugModeComboBox.TabIndex = 7;
            this.DebugModeComboBox.SelectedIndexChanged += new EventHandler(this.OnDebugModeSelectedIndexChanged);
            this.commentLabel.AutoSize = true;
            this.commentLabel.Font = new Font("Arial", 8.25f);
            this.commentLabel.ImeMode = ImeMode.Off;
            this.commentLabel.Location = new Point(3, 106);
            this.commentLabel.Name = "LabelComment";
            this.commentLabel.Padding = new Padding(4);
            this.commentLabel.Size = new Size(59, 22);
            this.commentLabel.TabIndex = 6;
            this.commentLabel.Text = "Comment";
            this.commentLabel.TextAlign = ContentAlignment.MiddleLeft;
            this.commentLabel.Click += new EventHandler(this.OnCommentLabelClick);
            this.CommentTextBox.Anchor = ((AnchorStyles)(AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right));
            this.layoutPanel.SetColumnSpan((Control)this.CommentTextBox, 2);
            this.CommentTextBox.Font = new Font("Arial", 8.25f);
            this.CommentTextBox.ImeMode = ImeMode.NoControl;
            this.CommentTextBox.Location = new Point(103, 109);
            this.CommentTextBox.Name = "ControlSPCommentTextBox";
            this.CommentTextBox.ScrollBars = ScrollBars.Both;
            this.CommentTextBox.Size = new Size(513, 20);
            this.CommentTextBox.TabIndex = 6;
            this.CommentTextBox.TextChanged += new EventHandler(this.OnCommentTextChanged);
            this.procedureTypeLabel.AutoSize = true;
            this.procedureTypeLabel.Font = new Font("Arial", 8.25f);
            this.procedureTypeLabel.ImeMode = ImeMode.Off;
            this.procedureTypeLabel.Location = new Point(3, 53);
            this.procedureTypeLabel.Name = "LabelProcedureType";
            this.procedureTypeLabel.Padding = new Padding(4);
            this.procedureTypeLabel.Size = new Size(92, 22);
            this.procedureTypeLabel.TabIndex = 17;
            this.procedureTypeLabel.Text = "Procedure Type";
            this.procedureTypeLabel.TextAlign = ContentAlignment.MiddleLeft;
            this.procedureTypeLabel.Visible = false;
            this.specificNameLabel.AutoSize = true;
            this.specificNameLabel.Font = new Font("Arial", 8.25f);
            this.specificNameLabel.ImeMode = ImeMode.Off;
            this.specificNameLabel.Location = new Point(3, 80);
            this.specificNameLabel.Name = "LabelSpecificName";
            this.specificNameLabel.Padding = new Padding(4);
            this.specificNameLabel.RightToLeft = RightToLeft.No;
            this.specificNameLabel.Size = new Size(84, 22);
            this.specificNameLabel.TabIndex = 4;
            this.specificNameLabel.Text = "Specific Name";
            this.specificNameLabel.TextAlign = ContentAlignment.MiddleLeft;
            this.ProcedureTypeComboBox.Anchor = ((AnchorStyles)(AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right));
            this.layoutPanel.SetColumnSpan((Control)this.ProcedureTypeComboBox, 2);
            this.ProcedureTypeComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            this.ProcedureTypeComboBox.FormattingEnabled = true;
            this.ProcedureTypeComboBox.Location = new Point(103, 56);
            this.ProcedureTypeComboBox.Name = "ControlProcedureTypeComboBox";
            this.ProcedureTypeComboBox.Size = new Size(513, 21);
            this.ProcedureTypeComboBox.TabIndex = 4;
            this.ProcedureTypeComboBox.Visible = false;
            this.ProcedureTypeComboBox.SelectionChangeCommitted += new EventHandler(this.OnProcedureTypeSelectionChangeCommitted);
            this.ProcedureTypeComboBox.SelectedIndexChanged += new EventHandler(this.OnProcedureTypeSelectedIndexChanged);
            this.ProcedureTypeComboBox.SelectedValueChanged += new EventHandler(this.OnProcedureTypeSelectedValueChanged);
            this.SpecificNameTextBox.Anchor = ((AnchorStyles)(AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right));
            this.layoutPanel.SetColumnSpan((Control)this.SpecificNameTextBox, 2);
            this.SpecificNameTextBox.Font = new Font("Arial", 8.25f);
            this.SpecificNameTextBox.Location = new Point(103, 83);
            this.SpecificNameTextBox.MaxLength = 129;
            this.SpecificNameTextBox.Name = "ControlSPSpecificNameTextBox";
            this.SpecificNameTextBox.Size = new Size(513, 20);
            this.SpecificNameTextBox.TabIndex = 5;
            this.SpecificNameTextBox.TextChanged += new EventHandler(this.OnSpecificNameTextChanged);
            this.SpecificNameTextBox.Leave += new EventHandler(this.OnSpecificNameLeave);
            this.referencingLabel.AutoSize = true;
            this.referencingLabel.Font = new Font("Arial", 8.25f);
            this.referencingLabel.ImeMode = ImeMode.Off;
            this.referencingLabel.Location = new Point(3, 237);
            this.referencingLabel.Name = "LabelReferencing";
            this.referencingLabel.Padding = new Padding(4);
            this.referencingLabel.Size = new Size(74, 22);
            this.referencingLabel.TabIndex = 18;
            this.referencingLabel.Text = "Referencing";
            this.referencingLabel.TextAlign = ContentAlignment.MiddleLeft;
            this.referencingLabel.Visible = false;
            this.ReferencingTextBox.Anchor = ((AnchorStyles)(AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right));
            this.ReferencingTextBox.Font = new Font("Arial", 8.25f);
            this.ReferencingTextBox.ImeMode = ImeMode.NoControl;
            this.ReferencingTextBox.Location = new Point(103, 240);
            this.ReferencingTextBox.Name = "ControlReferencingTextBox";
            this.ReferencingTextBox.Size = new Size(482, 20);
            this.ReferencingTextBox.TabIndex = 19;
            this.ReferencingTextBox.Visible = false;
            this.ReferencingTextBox.TextChanged += new EventHandler(this.OnReferencingTextChanged);
            this.referencingButton.Dock = DockStyle.Fill;
            this.referencingButton.Location = new Point(591, 240);
            this.referencingButton.Name = "btnReferencing";
            this.referencingButton.Size = new Size(25, 20);
            this.referencingButton.TabIndex = 20;
            this.referencingButton.Text = "...";
            this.referencingButton.UseVisualStyleBackColor = true;
            this.referencingButton.Visible = false;
            this.referencingButton.Click += new EventHandler(this.OnReferencingButtonClick);
            this.AsuTimeLimitTextBox.Anchor = ((AnchorStyles)(AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right));
            this.layoutPanel.SetColumnSpan((Control)this.AsuTimeLimitTextBox, 2);
            this.AsuTimeLimitTextBox.Font = new Font("Arial", 8.25f);
            this.AsuTimeLimitTextBox.ImeMode = ImeMode.NoControl;
            this.AsuTimeLimitTextBox.Location = new Point(103, 214);
            this.AsuTimeLimitTextBox.Name = "ControlAsuTimeLimitTextBox";
            this.AsuTimeLimitTextBox.Size = new Size(513, 20);
            this.AsuTimeLimitTextBox.TabIndex = 10;
            this.AsuTimeLimitTextBox.Visible = false;
            this.SqlDataAccessComboBox.Anchor = ((AnchorStyles)(AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right));
            this.layoutPanel.SetColumnSpan((Control)this.SqlDataAccessComboBox, 2);
            this.SqlDataAccessComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            this.SqlDataAccessComboBox.FormattingEnabled = true;
            this.SqlDataAccessComboBox.Location = new Point(103, 266);
            this.SqlDataAccessComboBox.Name = "ComboBoxSQLDataAccess";
            this.SqlDataAccessComboBox.Size = new Size(513, 21);
            this.SqlDataAccessComboBox.TabIndex = 4;
            this.SqlDataAccessComboBox.Visible = false;
            this.AutoSize = true;
            this.Controls.Add((Control)this.layoutPanel);
            this.Name = "SPIDWidget";
            this.Size = new Size(622, 325);
            this.layoutPanel.ResumeLayout(false);
            this.layoutPanel.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Declares four nodes, PROCNAME, PROCSCHEMA, SPECIFICNAME and COMMENT, each created with a
        /// null node argument; the debug, result-set and OS390 fields get no node here.
        /// </summary>
        protected override void AppendXmlNodes(string rootTagName)
        {
            this.CreateAndAppendNode("PROCNAME", (XmlNode)null);
            this.CreateAndAppendNode("PROCSCHEMA", (XmlNode)null);
            this.CreateAndAppendNode("SPECIFICNAME", (XmlNode)null);
            this.CreateAndAppendNode("COMMENT", (XmlNode)null);
        }

        /// <summary>
        /// Reads the view and designer from UIManager and the connection from the input object's
        /// parent. It then uses provider features and the server version to choose combo items and
        /// which rows stay.
        /// </summary>
        protected override void InitializeWidget(IBMVSWidgetManager parentManager, string xmlData)
        {
            // Any exception ends setup at the step where it happened and is only traced, so later
            // steps, such as the AutoSize styles at the end, are then skipped.
            try
            {
                this.mainView = this.UIManager as SPMainView;
                SPDesigner spDesigner = this.mainView.ParentDesigner as SPDesigner;
                this.procedureDesigner = spDesigner.ProcedureSession;
                // The connection and routine are taken only when the whole chain from UIManager to
                // the input object's parent exists; otherwise both stay null.
                if (this.UIManager != null && this.mainView != null && this.mainView.ParentDesigner != null
                    && this.mainView.ParentDesigner.InputObject != null
                    && this.mainView.ParentDesigner.InputObject.Parent != null)
                {
                    this.dataConnection = this.mainView.ParentDesigner.InputObject.Parent as DataConn;
                    this.routineObject = this.mainView.ParentDesigner.InputObject as RoutineObject;
                }
                if (this.dataConnection != null && this.dataConnection.VsConnInst != null)
                {
                    // Schema choices come from the live connection, so the combo lists the schemas
                    // on that server.
                    this.SchemaConnComboBox.PopulateTheSchemaComboBox(this.dataConnection.VsConnInst);
                    // FeatureCLOBPre8 is the test this class uses for the IDS paths: NLSize and
                    // the lost-focus handlers check it directly, and load and save check it
                    // through isIdsServer.
                    if (this.dataConnection.VsConnInst.ListOfFeatures.IsFeatureSupported(ProviderFeature.FeatureCLOBPre8))
                        this.isIdsServer = true;
                }
                // These handlers are attached here, not in InitializeComponent, so they act only
                // once InitializeWidget has got this far; the Leave, Enter and TextChanged
                // handlers are attached from construction.
                this.SchemaConnComboBox.OnDB2SchemaChanged += new DB2SchemaConnComboBox.DB2SchemaChangedDelegate(this.OnSchemaChanged);
                // SpNameTextBox now has both a Leave and a LostFocus handler, and each one formats
                // the name and writes it to procedureDesigner.
                this.SpNameTextBox.LostFocus += new EventHandler(this.OnSpNameLostFocus);
                this.SpecificNameTextBox.LostFocus += new EventHandler(this.OnSpecificNameLostFocus);
                this.WlmEnvTextBox.LostFocus += new EventHandler(this.OnWlmEnvLostFocus);
                // Default debug choices, OFF and ALL; the feature branches below may clear and
                // replace them.
                this.DebugModeComboBox.Items.AddRange(new object[2]
                {
                    (object) DebugRoutine.DebugModeOptions.DEBUG_MODE_OFF.ToString(),
                    (object) DebugRoutine.DebugModeOptions.DEBUG_MODE_ALL.ToString()
                });
                // Native procedures are offered only when FeatureReferencingClause is supported;
                // otherwise ExternalType is the only item.
                if (this.dataConnection.VsConnInst.ListOfFeatures.IsFeatureSupported(ProviderFeature.FeatureReferencingClause))
                {
                    this.ProcedureTypeComboBox.Items.AddRange(new object[2]
                    {
                        (object) Os390SetUp.NativeType,
                        (object) Os390SetUp.ExternalType
                    });
                }
                else
                {
                    this.ProcedureTypeComboBox.Items.AddRange(new object[1]
                    {
                        (object) Os390SetUp.ExternalType
                    });
                }
                // Three SQL data access levels; on IDS 11.70 or later the combo is cleared below
                // and reused for the debug mode.
                this.SqlDataAccessComboBox.Items.AddRange(new object[3]
                {
                    (object) Os390SetUp.ModifiesSqlData,
                    (object) Os390SetUp.ReadsSqlData,
                    (object) Os390SetUp.ContainsSql
                });
                if (this.dataConnection != null && this.dataConnection.VsConnInst != null)
                {
                    // checkIdsVersion stays true unless the debug row is removed, so the version
                    // test runs for every connection that keeps a debug combo.
                    bool checkIdsVersion = true;
                    // Three cases. Without FeatureFunctios_WLM and without FeatureCLOBPre8, the
                    // debug row is removed. Without FeatureFunctios_WLM but with FeatureCLOBPre8,
                    // the combo lists notVariantModifier, variantModifier and then
                    // DEBUG_MODE_SOURCE. With FeatureFunctios_WLM and
                    // FeatureFunctionsBuildingSQLStoredProcedure, SOURCE is appended after OFF and
                    // ALL.
                    if (!this.dataConnection.VsConnInst.ListOfFeatures.IsFeatureSupported(ProviderFeature.FeatureFunctios_WLM))
                    {
                        if (!this.dataConnection.VsConnInst.ListOfFeatures.IsFeatureSupported(ProviderFeature.FeatureCLOBPre8))
                        {
                            this.debugModeLabel.Visible = false;
                            this.DebugModeComboBox.Visible = false;
                            this.layoutPanel.Controls.Remove((Control)this.debugModeLabel);
                            this.layoutPanel.Controls.Remove((Control)this.DebugModeComboBox);
                            // Removing style 5 moves each later style down one index, so the
                            // AutoSize settings at indices 5 and 6 at the end then apply to the
                            // styles that began as 6 and 7.
                            this.layoutPanel.RowStyles.RemoveAt(5);
                            checkIdsVersion = false;
                        }
                        else
                        {
                            this.DebugModeComboBox.Items.Clear();
                            this.DebugModeComboBox.Items.AddRange(new object[2]
                            {
                                (object) RoutineObject.notVariantModifier,
                                (object) RoutineObject.variantModifier
                            });
                            this.DebugModeComboBox.Items.Add((object)DebugRoutine.DebugModeOptions.DEBUG_MODE_SOURCE.ToString());
                        }
                    }
                    else if (this.dataConnection.VsConnInst.ListOfFeatures.IsFeatureSupported(ProviderFeature.FeatureFunctionsBuildingSQLStoredProcedure))
                    {
                        this.DebugModeComboBox.Items.Add((object)DebugRoutine.DebugModeOptions.DEBUG_MODE_SOURCE.ToString());
                    }
                    if (checkIdsVersion)
                    {
                        string platformName = this.dataConnection.DbPlatformName;
                        int majorVersion = 0;
                        int minorVersion = 0;
                        // Splits ServerVersion into two integers, which start at zero before the
                        // call.
                        UIUtilities.getDBMajorMinorVersion(this.dataConnection.ServerVersion, out majorVersion, out minorVersion);
                        // For example, a platform name containing "IDS" with major 11 and minor 70
                        // passes, minor 50 fails because 50 < 70, and major 12 passes whatever the
                        // minor.
                        if (platformName.IndexOf("IDS") > -1
                            && (majorVersion > 11 || (majorVersion == 11 && minorVersion >= 70)))
                        {
                            // On these servers DebugModeComboBox holds only the two modifiers, and
                            // DEBUG_MODE_SOURCE is dropped even if the branch above added it.
                            this.DebugModeComboBox.Items.Clear();
                            this.DebugModeComboBox.Items.AddRange(new object[2]
                            {
                                (object) RoutineObject.notVariantModifier,
                                (object) RoutineObject.variantModifier
                            });
                            // The SQL data access row is reused for the debug mode: its label is
                            // set to the SP_DEBUG_MODE string here, it is made visible, and its
                            // items become OFF and ALL.
                            this.sqlDataAccessLabel.Text = CNLS.loadString("SP_DEBUG_MODE");
                            this.sqlDataAccessLabel.Visible = true;
                            this.SqlDataAccessComboBox.Visible = true;
                            this.SqlDataAccessComboBox.Items.Clear();
                            this.SqlDataAccessComboBox.Items.AddRange(new object[2]
                            {
                                (object) DebugRoutine.DebugModeOptions.DEBUG_MODE_OFF.ToString(),
                                (object) DebugRoutine.DebugModeOptions.DEBUG_MODE_ALL.ToString()
                            });
                            this.hasIdsDebugOptions = true;
                        }
                    }
                    // On OS390 the layout changes again, and only controls still in layoutPanel
                    // are shown in the grid.
                    if (this.procedureDesigner.OS390)
                    {
                        // With FeatureReferencingClause only the referencing row is taken out.
                        if (this.dataConnection.VsConnInst.ListOfFeatures.IsFeatureSupported(ProviderFeature.FeatureReferencingClause))
                        {
                            this.layoutPanel.Controls.Remove((Control)this.referencingLabel);
                            this.layoutPanel.Controls.Remove((Control)this.ReferencingTextBox);
                            this.layoutPanel.Controls.Remove((Control)this.referencingButton);
                        }
                        else
                        {
                            // Without it, the specific name and referencing rows go, and the SQL
                            // data access label and combo are placed in columns 0 and 1 of row 9,
                            // the cells the referencing controls held.
                            this.specificNameLabel.Visible = false;
                            this.SpecificNameTextBox.Visible = false;
                            this.layoutPanel.Controls.Remove((Control)this.specificNameLabel);
                            this.layoutPanel.Controls.Remove((Control)this.SpecificNameTextBox);
                            this.layoutPanel.Controls.Remove((Control)this.referencingLabel);
                            this.layoutPanel.Controls.Remove((Control)this.ReferencingTextBox);
                            this.layoutPanel.Controls.Remove((Control)this.referencingButton);
                            this.layoutPanel.Controls.Add((Control)this.sqlDataAccessLabel, 0, 9);
                            this.layoutPanel.Controls.Add((Control)this.SqlDataAccessComboBox, 1, 9);
                        }
                    }
                }
                // Column 0 and the first seven row styles switch to AutoSize, so the label column
                // widens to fit its longest label text; the remaining styles keep what
                // InitializeComponent set.
                this.layoutPanel.ColumnStyles[0].SizeType = SizeType.AutoSize;
                this.layoutPanel.RowStyles[0].SizeType = SizeType.AutoSize;
                this.layoutPanel.RowStyles[1].SizeType = SizeType.AutoSize;
                this.layoutPanel.RowStyles[2].SizeType = SizeType.AutoSize;
                this.layoutPanel.RowStyles[3].SizeType = SizeType.AutoSize;
                this.layoutPanel.RowStyles[4].SizeType = SizeType.AutoSize;
                this.layoutPanel.RowStyles[5].SizeType = SizeType.AutoSize;
                this.layoutPanel.RowStyles[6].SizeType = SizeType.AutoSize;
            }
            catch (Exception ex)
            {
                // The failure is written to VSTrace and, with the message and stack trace as
                // separate entries, to VsaiDB2Trace; the widget stays in whatever partial state it
                // had reached.
                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.COMPONENT_WIDGETMANAGER).TraceError, ex.StackTrace);
                VsaiDB2Trace.FncData(8, 1, ex.Message);
                VsaiDB2Trace.FncData(8, 2, ex.StackTrace);
            }
        }

        /// <summary>
        /// Loads the localized label texts. dataConnection and procedureDesigner must already be
        /// set by InitializeWidget, otherwise the exception is traced and later labels keep their
        /// designer text.
        /// </summary>
        public override void NLSize()
        {
            string text = (string)null;
            try
            {
                this.TitleCaption = CNLS.loadString("SP_BASIC_INFO_WIDGET_TITLE");
                this.spNameLabel.Text = CNLS.loadString("SP_ID_PROC_NAME");
                this.commentLabel.Text = CNLS.loadString("SP_ID_COMMENT");
                this.wlmEnvLabel.Text = CNLS.loadString("OS390_WLMENV_OPTION");
                this.procedureTypeLabel.Text = CNLS.loadString("OS390_PROC_TYPE");
                this.asuTimeLimitLabel.Text = CNLS.loadString("OS390_ASU_TIME_LIMIT");
                this.sqlDataAccessLabel.Text = CNLS.loadString("OS390_SQL_DATA_ACCESS");
                // With FeatureCLOBPre8, the schema, debug-mode, result-set and referencing labels
                // get the SP_IDS_OWNER, SP_ROUT_MODIFIER, SP_LIST_FILE_NAME and SP_REFERENCING
                // strings, in line with what LoadFromObject puts in those controls on IDS; other
                // servers get an empty referencing label.
                if (this.dataConnection.VsConnInst.ListOfFeatures.IsFeatureSupported(ProviderFeature.FeatureCLOBPre8))
                {
                    this.schemaNameLabel.Text = CNLS.loadString("SP_IDS_OWNER");
                    this.debugModeLabel.Text = CNLS.loadString("SP_ROUT_MODIFIER");
                    this.numResultSetsLabel.Text = CNLS.loadString("SP_LIST_FILE_NAME");
                    this.referencingLabel.Text = CNLS.loadString("SP_REFERENCING");
                }
                else
                {
                    this.schemaNameLabel.Text = CNLS.loadString("SP_ID_SCH_NAME");
                    this.debugModeLabel.Text = CNLS.loadString("SP_DEBUG_MODE");
                    this.numResultSetsLabel.Text = CNLS.loadString("SP_NUM_RESULT_SETS");
                    this.referencingLabel.Text = "";
                }
                // On OS390 the specific-name row is labeled with the OS390_VERSION string; on
                // other servers it uses SP_ID_SPEC_NAME.
                if (this.procedureDesigner.OS390)
                    text = CNLS.loadString("OS390_VERSION");
                else
                    text = CNLS.loadString("SP_ID_SPEC_NAME");
                this.specificNameLabel.Text = text;
            }
            catch (Exception ex)
            {
                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.COMPONENT_WIDGETMANAGER).TraceError, ex.StackTrace);
            }
        }

        /// <summary>
        /// Copies each label's current text into its control's accessible name and description and
        /// derives the hot key from that text, so the names are localized only if NLSize ran first.
        /// The schema text goes to both the wrapper and its inner SchemaBoxComboBox, and the hot
        /// key is bound to the inner combo.
        /// </summary>
        public override void ApplyAccessibility()
        {
            this.SpNameTextBox.AccessibleName = this.spNameLabel.Text;
            this.SpNameTextBox.AccessibleDescription = this.spNameLabel.Text;
            base.AssignTheHotKey(this.spNameLabel.Text, (Control)this.SpNameTextBox);
            this.SchemaConnComboBox.AccessibleName = this.schemaNameLabel.Text;
            this.SchemaConnComboBox.AccessibleDescription = this.schemaNameLabel.Text;
            this.SchemaConnComboBox.SchemaBoxComboBox.AccessibleName = this.schemaNameLabel.Text;
            this.SchemaConnComboBox.SchemaBoxComboBox.AccessibleDescription = this.schemaNameLabel.Text;
            base.AssignTheHotKey(this.schemaNameLabel.Text, (Control)this.SchemaConnComboBox.SchemaBoxComboBox);
            this.CommentTextBox.AccessibleName = this.commentLabel.Text;
            this.CommentTextBox.AccessibleDescription = this.commentLabel.Text;
            base.AssignTheHotKey(this.commentLabel.Text, (Control)this.CommentTextBox);
            this.WlmEnvTextBox.AccessibleName = this.wlmEnvLabel.Text;
            this.WlmEnvTextBox.AccessibleDescription = this.wlmEnvLabel.Text;
            base.AssignTheHotKey(this.wlmEnvLabel.Text, (Control)this.WlmEnvTextBox);
            this.DebugModeComboBox.AccessibleName = this.debugModeLabel.Text;
            this.DebugModeComboBox.AccessibleDescription = this.debugModeLabel.Text;
            base.AssignTheHotKey(this.debugModeLabel.Text, (Control)this.DebugModeComboBox);
            this.SpecificNameTextBox.AccessibleName = this.specificNameLabel.Text;
            this.SpecificNameTextBox.AccessibleDescription = this.specificNameLabel.Text;
            base.AssignTheHotKey(this.specificNameLabel.Text, (Control)this.SpecificNameTextBox);
            this.NumResultSetsTextBox.AccessibleName = this.numResultSetsLabel.Text;
            this.NumResultSetsTextBox.AccessibleDescription = this.numResultSetsLabel.Text;
            base.AssignTheHotKey(this.numResultSetsLabel.Text, (Control)this.NumResultSetsTextBox);
            this.ProcedureTypeComboBox.AccessibleName = this.procedureTypeLabel.Text;
            this.ProcedureTypeComboBox.AccessibleDescription = this.procedureTypeLabel.Text;
            base.AssignTheHotKey(this.procedureTypeLabel.Text, (Control)this.ProcedureTypeComboBox);
            this.AsuTimeLimitTextBox.AccessibleName = this.asuTimeLimitLabel.Text;
            this.AsuTimeLimitTextBox.AccessibleDescription = this.asuTimeLimitLabel.Text;
            base.AssignTheHotKey(this.asuTimeLimitLabel.Text, (Control)this.AsuTimeLimitTextBox);
            this.ReferencingTextBox.AccessibleName = this.referencingLabel.Text;
            this.ReferencingTextBox.AccessibleDescription = this.referencingLabel.Text;
            base.AssignTheHotKey(this.referencingLabel.Text, (Control)this.ReferencingTextBox);
            this.SqlDataAccessComboBox.AccessibleName = this.sqlDataAccessLabel.Text;
            this.SqlDataAccessComboBox.AccessibleDescription = this.sqlDataAccessLabel.Text;
            base.AssignTheHotKey(this.sqlDataAccessLabel.Text, (Control)this.SqlDataAccessComboBox);
        }

        public override void ToXML()
        {
        }

        public override void Reset()
        {
        }

        /// <summary>
        /// Pushes every field into the designer at once. On the mainframe, a non-numeric ASU time
        /// limit is not written, and the designer keeps its limit.
        /// </summary>
        private void SaveToDesigner()
        {
            try
            {
                // The schema comes from DB2SchemaName, not from the combo's display text.
                this.procedureDesigner.SPName = this.SpNameTextBox.Text;
                this.procedureDesigner.Comment = this.CommentTextBox.Text;
                this.procedureDesigner.SchemaName = this.SchemaConnComboBox.DB2SchemaName;
                // On OS390 the procedure type, ASU time limit, WLM environment and data access are
                // written to OS390SetUpObject, and only the other branch writes the specific name.
                if (this.procedureDesigner.OS390)
                {
                    this.procedureDesigner.OS390SetUpObject.ProcedureType(this.ProcedureTypeComboBox.Text);
                    int asuTimeLimit;
                    if (int.TryParse(this.AsuTimeLimitTextBox.Text, out asuTimeLimit))
                        this.procedureDesigner.OS390SetUpObject.AsuTimeLimit(asuTimeLimit);
                    this.procedureDesigner.OS390SetUpObject.WlmEnvironment(this.WlmEnvTextBox.Text);
                    this.procedureDesigner.OS390SetUpObject.DataAccess(this.SqlDataAccessComboBox.Text);
                }
                else
                    this.procedureDesigner.SpecificName = this.SpecificNameTextBox.Text;
            }
            catch (Exception ex)
            {
                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.COMPONENT_WIDGETMANAGER).TraceError, ex.StackTrace);
            }
        }

        /// <summary>
        /// Runs when the name box loses focus, alongside OnSpNameLeave. Unlike that handler, it
        /// applies the FormatInformixName step and raises no ModifySignatureEvent.
        /// </summary>
        private void OnSpNameLostFocus(object sender, EventArgs e)
        {
            try
            {
                // The name is normalized with FormatSqlName, and on IDS additionally with
                // FormatInformixName, before it is stored. The text box therefore shows the stored
                // form.
                this.SpNameTextBox.Text = IdentifierFormatter.FormatSqlName(this.SpNameTextBox.Text);
                if (this.dataConnection != null && this.dataConnection.VsConnInst != null
                    && this.dataConnection.VsConnInst.ListOfFeatures.IsFeatureSupported(ProviderFeature.FeatureCLOBPre8))
                {
                    this.SpNameTextBox.Text = IdentifierFormatter.FormatInformixName(this.SpNameTextBox.Text);
                }
                // If formatting changed the text, TextChanged has already stored it; this
                // assignment covers the case where the text was already in stored form.
                this.procedureDesigner.SPName = this.SpNameTextBox.Text;
            }
            catch (Exception ex)
            {
                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.COMPONENT_WIDGETMANAGER).TraceError, ex.StackTrace);
            }
        }

        /// <summary>
        /// Formats and stores the specific name the same way the name box is handled.
        /// ModifySignatureEvent is raised only if the formatting and the store did not throw.
        /// </summary>
        private void OnSpecificNameLostFocus(object sender, EventArgs e)
        {
            try
            {
                this.SpecificNameTextBox.Text = IdentifierFormatter.FormatSqlName(this.SpecificNameTextBox.Text);
                if (this.dataConnection != null && (this.dataConnection.VsConnInst != null && this.dataConnection.VsConnInst.ListOfFeatures.IsFeatureSupported(ProviderFeature.FeatureCLOBPre8)))
                    this.SpecificNameTextBox.Text = IdentifierFormatter.FormatInformixName(this.SpecificNameTextBox.Text);
                this.procedureDesigner.SpecificName = this.SpecificNameTextBox.Text;
                if (this.ModifySignatureEvent == null)
                    return;
                this.ModifySignatureEvent((object)this, EventArgs.Empty);
            }
            catch (Exception ex)
            {
                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.COMPONENT_WIDGETMANAGER).TraceError, ex.StackTrace);
            }
        }

        /// <summary>
        /// Writing the formatted text back raises TextChanged when the text changes, so
        /// OnWlmEnvTextChanged also runs, and ModifySignatureEvent can then fire from both
        /// handlers.
        /// </summary>
        private void OnWlmEnvLostFocus(object sender, EventArgs e)
        {
            try
            {
                this.WlmEnvTextBox.Text = IdentifierFormatter.FormatSqlName(this.WlmEnvTextBox.Text);
                this.procedureDesigner.OS390SetUpObject.WlmEnvironment(this.WlmEnvTextBox.Text);
                if (this.ModifySignatureEvent == null)
                    return;
                this.ModifySignatureEvent((object)this, EventArgs.Empty);
            }
            catch (Exception ex)
            {
                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.COMPONENT_WIDGETMANAGER).TraceError, ex.StackTrace);
            }
        }

        /// <summary>
        /// Records whether the two names match when editing starts. Example: name ORDERS and
        /// specific ORDERS give true, so typing ORDERS2 rewrites the specific name too; with
        /// specific SQL1 the flag is false and the specific name stays.
        /// </summary>
        private void OnSpNameEnter(object sender, EventArgs e)
        {
            try
            {
                if (this.SpecificNameTextBox.Text.Equals(this.SpNameTextBox.Text))
                    this.specificNameFollowsName = true;
                else
                    this.specificNameFollowsName = false;
            }
            catch (Exception ex)
            {
                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.COMPONENT_WIDGETMANAGER).TraceError, ex.StackTrace);
            }
        }

        /// <summary>
        /// Formats and stores the name, recomputes the follow flag from the final texts and then
        /// raises ModifySignatureEvent.
        /// </summary>
        private void OnSpNameLeave(object sender, EventArgs e)
        {
            try
            {
                // If formatting changes the text, TextChanged runs here, and while the flag from
                // OnSpNameEnter is still true it copies the formatted name into the specific name
                // before the comparison below.
                this.SpNameTextBox.Text = IdentifierFormatter.FormatSqlName(this.SpNameTextBox.Text);
                this.procedureDesigner.SPName = this.SpNameTextBox.Text;
                // With an empty specific name on the mainframe, CollectionId is called on the setup object
                // before the follow state is recomputed.
                if (this.SpecificNameTextBox == null || this.SpecificNameTextBox.Text.Trim().Length == 0)
                {
                    if (this.procedureDesigner.OS390)
                        this.procedureDesigner.OS390SetUpObject.CollectionId();
                }
                // The flag is recomputed after formatting, so it reflects what both boxes show on
                // leaving rather than what they showed on entering.
                if (!this.SpecificNameTextBox.Text.Equals(this.SpNameTextBox.Text))
                    this.specificNameFollowsName = false;
                else
                    this.specificNameFollowsName = true;
                this.SpecificNameTextBox.Text = IdentifierFormatter.FormatSqlName(this.SpecificNameTextBox.Text);
                if (this.ModifySignatureEvent != null)
                    this.ModifySignatureEvent((object)this, EventArgs.Empty);
            }
            catch (Exception ex)
            {
                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.COMPONENT_WIDGETMANAGER).TraceError, ex.StackTrace);
            }
        }

        /// <summary>
        /// Runs on every keystroke and on every Text assignment from code, including the formatting
        /// write-backs of the leave and lost-focus handlers.
        /// </summary>
        private void OnSpNameTextChanged(object sender, EventArgs e)
        {
            try
            {
                IdentifierFormatter.FormatModelIdentifier(IdentifierFormatter.FormatSqlName(this.SpNameTextBox.Text));
                // The name text is copied as it stands, so the specific name gets exactly what the
                // name box shows, formatted or not.
                if (this.specificNameFollowsName)
                    this.SpecificNameTextBox.Text = this.SpNameTextBox.Text;
                this.procedureDesigner.SPName = this.SpNameTextBox.Text;
            }
            catch (Exception ex)
            {
                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.COMPONENT_WIDGETMANAGER).TraceError, ex.StackTrace);
            }
        }

        /// <summary>
        /// Formats the specific name on leaving and updates the follow flag from the two texts.
        /// </summary>
        private void OnSpecificNameLeave(object sender, EventArgs e)
        {
            try
            {
                this.SpecificNameTextBox.Text = IdentifierFormatter.FormatSqlName(this.SpecificNameTextBox.Text);
                // Only an emptied specific name on OS390 is stored here; other values reach the
                // designer through OnSpecificNameTextChanged and OnSpecificNameLostFocus.
                if (this.SpecificNameTextBox.Text == null || this.SpecificNameTextBox.Text == "")
                {
                    if (this.procedureDesigner.OS390)
                        this.procedureDesigner.SpecificName = this.SpecificNameTextBox.Text;
                }
                // Leaving the specific name equal to the procedure name turns following back on,
                // so later name edits carry over again; any other text turns it off.
                if (this.SpecificNameTextBox.Text.Equals(this.SpNameTextBox.Text))
                    this.specificNameFollowsName = true;
                else
                    this.specificNameFollowsName = false;
            }
            catch (Exception ex)
            {
                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.COMPONENT_WIDGETMANAGER).TraceError, ex.StackTrace);
            }
        }

        /// <summary>
        /// Stores the typed text on every change; the leave and lost-focus handlers later turn it
        /// into the stored form.
        /// </summary>
        private void OnSpecificNameTextChanged(object sender, EventArgs e)
        {
            try
            {
                IdentifierFormatter.FormatSqlName(this.SpecificNameTextBox.Text);
                this.procedureDesigner.SpecificName = this.SpecificNameTextBox.Text;
            }
            catch (Exception ex)
            {
                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.COMPONENT_WIDGETMANAGER).TraceError, ex.StackTrace);
            }
        }

        /// <summary>
        /// The comment is stored as typed, with no formatting, on every change.
        /// </summary>
        private void OnCommentTextChanged(object sender, EventArgs e)
        {
            this.procedureDesigner.Comment = this.CommentTextBox.Text;
        }

        /// <summary>
        /// The setup object receives the formatted value while the box keeps the typed text until
        /// lost focus writes the formatted form back. Without an OS390SetUpObject nothing is stored
        /// and no ModifySignatureEvent is raised.
        /// </summary>
        private void OnWlmEnvTextChanged(object sender, EventArgs e)
        {
            try
            {
                if (this.procedureDesigner.OS390SetUpObject != null)
                {
                    this.procedureDesigner.OS390SetUpObject.WlmEnvironment(IdentifierFormatter.FormatSqlName(this.WlmEnvTextBox.Text));
                    if (this.ModifySignatureEvent != null)
                        this.ModifySignatureEvent((object)this, EventArgs.Empty);
                }
            }
            catch (Exception ex)
            {
                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.COMPONENT_WIDGETMANAGER).TraceError, ex.StackTrace);
            }
        }

        /// <summary>
        /// Raised by SchemaConnComboBox through OnDB2SchemaChanged, attached in InitializeWidget;
        /// the new schema is stored before listeners are told.
        /// </summary>
        private void OnSchemaChanged(object sender, string schemaName)
        {
            try
            {
                this.procedureDesigner.SchemaName = schemaName;
                if (this.ModifySignatureEvent != null)
                    this.ModifySignatureEvent((object)this, EventArgs.Empty);
            }
            catch (Exception ex)
            {
                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.COMPONENT_WIDGETMANAGER).TraceError, ex.StackTrace);
            }
        }

        private void OnLabelVisibleChanged(object sender, EventArgs e)
        {
        }

        public void LoadFromObject(object dataObject)
        {
            try
            {
                // Entry and exit traces bracket the load, but the return for a non-RoutineObject
                // leaves from inside the try, so the exit trace calls after the catch do not run
                // in that case.
                VsaiDB2Trace.FncEntry(10);
                VSTrace.EnterIf(VSTrace.GetTraceSwitch(VSComponent.COMPONENT_WIDGETMANAGER).TraceInfo);
                RoutineObject routine = dataObject as RoutineObject;
                if (routine == null)
                    return;
                // Setting Text runs the same TextChanged handlers as typing, so each field is also
                // written into procedureDesigner as it loads, and the name may be copied into the
                // specific name if the follow flag is set.
                this.SpNameTextBox.Text = routine.Name;
                // When OS390Options() is null, the routine has no mainframe setup. The specific name then
                // comes from RoutineSpecificName(); otherwise it comes from OS390SpecificName() and the mainframe fields are filled.
                if (routine.OS390Options() == null)
                {
                    this.SpecificNameTextBox.Text = routine.RoutineSpecificName();
                }
                else
                {
                    this.SpecificNameTextBox.Text = routine.OS390SpecificName();
                    this.ProcedureTypeComboBox.Text = routine.OS390Options().ProcedureType();
                    this.AsuTimeLimitTextBox.Text = routine.OS390Options().AsuTimeLimit().ToString();
                    this.WlmEnvTextBox.Text = routine.OS390Options().WlmEnvironment();
                    this.ProcedureTypeComboBox.Text = routine.OS390Options().ProcedureType();
                    // A routine that has OS390 options keeps its procedure type: the combo and its
                    // label are disabled after loading.
                    this.SetProcedureTypeEnabled(false);
                    this.SqlDataAccessComboBox.Text = routine.OS390Options().DataAccess();
                }
                this.CommentTextBox.Text = routine.Comment;
                this.SchemaConnComboBox.DB2SchemaName = routine.ObjectSchema();
                // Casts the routine to DebugRoutine; if it is not one, the InvalidCastException is
                // caught and traced, and the fields after this point are not loaded.
                this.DebugModeComboBox.Text = ((DebugRoutine)routine).DebugOption.ToString();
                // A routine in DEBUG_MODE_SOURCE gets its debug label and combo disabled, so the
                // mode cannot be changed here.
                if (((DebugRoutine)routine).DebugOption == DebugRoutine.DebugModeOptions.DEBUG_MODE_SOURCE)
                {
                    this.debugModeLabel.Enabled = false;
                    this.DebugModeComboBox.Enabled = false;
                }
                // The result-set count is shown as text; on IDS the box is overwritten below with
                // the list file.
                this.NumResultSetsTextBox.Text = routine.ResultSets().ToString();
                // On IDS, the debug combo shows the routine modifier (default variantModifier when RoutineModifier() is null),
                // and the result-sets box shows the text from ListFile() in place of the count.
                if (this.isIdsServer)
                {
                    // On IDS this replaces the debug mode text set above, and SetDebugMode values
                    // move to SqlDataAccessComboBox only when hasIdsDebugOptions is set.
                    if (routine.RoutineModifier() != null)
                        this.DebugModeComboBox.Text = routine.RoutineModifier();
                    else
                        this.DebugModeComboBox.Text = RoutineObject.variantModifier;
                    this.ReferencingTextBox.Text = routine.Referencing();
                    this.NumResultSetsTextBox.Text = routine.ListFile();
                    if (this.hasIdsDebugOptions)
                        this.SqlDataAccessComboBox.Text = ((DebugRoutine)routine).DebugOption.ToString();
                }
            }
            catch (Exception ex)
            {
                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.COMPONENT_WIDGETMANAGER).TraceError, ex.StackTrace);
                VsaiDB2Trace.FncData(10, 1, ex.Message);
                VsaiDB2Trace.FncData(10, 2, ex.StackTrace);
            }
            VSTrace.ExitIf(VSTrace.GetTraceSwitch(VSComponent.COMPONENT_WIDGETMANAGER).TraceInfo);
            VsaiDB2Trace.FncRetcode(10, 0);
        }

        /// <summary>
        /// Writes the fields back to a RoutineObject. Nothing is written for a new procedure or for
        /// a non-RoutineObject. A non-numeric ASU time limit in the mainframe branch is not
        /// written, and the routine keeps its stored limit.
        /// </summary>
        public void SaveToObject(object dataObject)
        {
            try
            {
                // The same trace pairing as LoadFromObject, with its own code; both early returns
                // skip the exit trace calls.
                VsaiDB2Trace.FncEntry(11);
                VSTrace.EnterIf(VSTrace.GetTraceSwitch(VSComponent.COMPONENT_WIDGETMANAGER).TraceInfo);
                SPMainView spMainView = this.UIManager as SPMainView;
                if (spMainView != null && spMainView.isNewProcedure)
                    return;
                RoutineObject routine = dataObject as RoutineObject;
                if (routine == null)
                    return;
                // The schema is written before the name, both from the controls as they stand,
                // whether or not the leave handlers have formatted them yet.
                routine.SchemaName(this.SchemaConnComboBox.DB2SchemaName);
                routine.Name = this.SpNameTextBox.Text;
                // Uses the same OS390Options() split as LoadFromObject, so the specific name goes
                // back to the accessor it was read from.
                if (routine.OS390Options() == null)
                {
                    routine.RoutineSpecificName(this.SpecificNameTextBox.Text);
                }
                else
                {
                    routine.OS390SpecificName(this.SpecificNameTextBox.Text);
                    routine.OS390Options().ProcedureType(this.ProcedureTypeComboBox.Text);
                    int asuTimeLimit;
                    if (int.TryParse(this.AsuTimeLimitTextBox.Text, out asuTimeLimit))
                        routine.OS390Options().AsuTimeLimit(asuTimeLimit);
                    routine.OS390Options().WlmEnvironment(this.WlmEnvTextBox.Text);
                    routine.OS390Options().DataAccess(this.SqlDataAccessComboBox.Text);
                }
                routine.Comment = this.CommentTextBox.Text;
                // On servers other than IDS the box is parsed as a count; text that is not an
                // integer, such as "" or "two", leaves numResultSets at 0, and 0 is written.
                int numResultSets = 0;
                if (!this.isIdsServer)
                {
                    int.TryParse(this.NumResultSetsTextBox.Text, out numResultSets);
                    routine.ResultSets(numResultSets);
                }
                // Maps the combo text to the debug mode. Text that matches no mode falls back to
                // ALL, except on IDS, where the combo holds the routine modifier and the mode is
                // kept, or on IDS 11.70+ decided from the SQL data access combo below.
                if (this.DebugModeComboBox.Text.Equals(DebugRoutine.DebugModeOptions.DEBUG_MODE_OFF.ToString()))
                    ((DebugRoutine)routine).DebugOption = DebugRoutine.DebugModeOptions.DEBUG_MODE_OFF;
                else if (this.DebugModeComboBox.Text.Equals(DebugRoutine.DebugModeOptions.DEBUG_MODE_ALL.ToString()))
                    ((DebugRoutine)routine).DebugOption = DebugRoutine.DebugModeOptions.DEBUG_MODE_ALL;
                else if (this.DebugModeComboBox.Text.Equals(DebugRoutine.DebugModeOptions.DEBUG_MODE_SOURCE.ToString()))
                    ((DebugRoutine)routine).DebugOption = DebugRoutine.DebugModeOptions.DEBUG_MODE_SOURCE;
                else if (!this.hasIdsDebugOptions && !this.isIdsServer)
                    ((DebugRoutine)routine).DebugOption = DebugRoutine.DebugModeOptions.DEBUG_MODE_ALL;
                // On IDS the modifier, referencing clause and list file are saved from the
                // repurposed controls. Example: DebugModeComboBox showing variantModifier matches
                // no mode, so DebugOption is left as it was, and with hasIdsDebugOptions a
                // SqlDataAccessComboBox showing DEBUG_MODE_OFF then sets OFF.
                if (this.isIdsServer)
                {
                    routine.RoutineModifier(this.DebugModeComboBox.Text);
                    routine.Referencing(this.ReferencingTextBox.Text);
                    routine.ListFile(this.NumResultSetsTextBox.Text);
                    if (this.hasIdsDebugOptions)
                    {
                        if (this.SqlDataAccessComboBox.Text.Equals(DebugRoutine.DebugModeOptions.DEBUG_MODE_OFF.ToString()))
                            ((DebugRoutine)routine).DebugOption = DebugRoutine.DebugModeOptions.DEBUG_MODE_OFF;
                        else if (this.SqlDataAccessComboBox.Text.Equals(DebugRoutine.DebugModeOptions.DEBUG_MODE_ALL.ToString()))
                            ((DebugRoutine)routine).DebugOption = DebugRoutine.DebugModeOptions.DEBUG_MODE_ALL;
                    }
                }
            }
            catch (Exception ex)
            {
                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.COMPONENT_WIDGETMANAGER).TraceError, ex.StackTrace);
                VsaiDB2Trace.FncData(11, 1, ex.Message);
                VsaiDB2Trace.FncData(11, 2, ex.StackTrace);
            }
            VSTrace.ExitIf(VSTrace.GetTraceSwitch(VSComponent.COMPONENT_WIDGETMANAGER).TraceInfo);
            VsaiDB2Trace.FncRetcode(11, 0);
        }

        /// <summary>
        /// Forwards every SelectedIndexChanged, including those caused from code.
        /// </summary>
        private void OnDebugModeSelectedIndexChanged(object sender, EventArgs e)
        {
            if (this.OnDebugModeChangedHandler != null)
                this.OnDebugModeChangedHandler();
        }

        private void OnLayoutPanelPaint(object sender, System.Windows.Forms.PaintEventArgs e)
        {
        }

        /// <summary>
        /// Enables or disables the name box together with its label; exceptions are traced under
        /// the designer switch, not the widget manager one.
        /// </summary>
        public void SetSpNameEnabled(bool enabled)
        {
            try
            {
                this.SpNameTextBox.Enabled = enabled;
                this.spNameLabel.Enabled = enabled;
            }
            catch (Exception ex)
            {
                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.COMPONENT_DESIGNER).TraceError, ex.StackTrace);
            }
        }

        /// <summary>
        /// Enables or disables the whole SchemaConnComboBox wrapper together with the schema label.
        /// </summary>
        public void SetSchemaEnabled(bool enabled)
        {
            try
            {
                this.SchemaConnComboBox.Enabled = enabled;
                this.schemaNameLabel.Enabled = enabled;
            }
            catch (Exception ex)
            {
                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.COMPONENT_DESIGNER).TraceError, ex.StackTrace);
            }
        }

        /// <summary>
        /// Toggles the specific name box and label; it has no effect on the grid when
        /// InitializeWidget has already removed that row on OS390.
        /// </summary>
        public void SetSpecificNameEnabled(bool enabled)
        {
            try
            {
                this.SpecificNameTextBox.Enabled = enabled;
                this.specificNameLabel.Enabled = enabled;
            }
            catch (Exception ex)
            {
                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.COMPONENT_DESIGNER).TraceError, ex.StackTrace);
            }
        }

        /// <summary>
        /// Toggles the WLM environment box and label, whatever their visibility.
        /// </summary>
        public void SetWlmEnvEnabled(bool enabled)
        {
            try
            {
                this.WlmEnvTextBox.Enabled = enabled;
                this.wlmEnvLabel.Enabled = enabled;
            }
            catch (Exception ex)
            {
                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.COMPONENT_DESIGNER).TraceError, ex.StackTrace);
            }
        }

        /// <summary>
        /// Toggles the ASU time limit box and label; SaveToObject still reads the box when it is
        /// disabled.
        /// </summary>
        public void SetAsuTimeLimitEnabled(bool enabled)
        {
            try
            {
                this.AsuTimeLimitTextBox.Enabled = enabled;
                this.asuTimeLimitLabel.Enabled = enabled;
            }
            catch (Exception ex)
            {
                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.COMPONENT_DESIGNER).TraceError, ex.StackTrace);
            }
        }

        /// <summary>
        /// LoadFromObject calls this with false for routines that have OS390 options, so loaded
        /// procedures keep their type.
        /// </summary>
        public void SetProcedureTypeEnabled(bool enabled)
        {
            try
            {
                this.ProcedureTypeComboBox.Enabled = enabled;
                this.procedureTypeLabel.Enabled = enabled;
            }
            catch (Exception ex)
            {
                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.COMPONENT_DESIGNER).TraceError, ex.StackTrace);
            }
        }

        /// <summary>
        /// When hasIdsDebugOptions is set, this combo holds the debug mode, so disabling it
        /// disables that choice.
        /// </summary>
        public void SetSqlDataAccessEnabled(bool enabled)
        {
            try
            {
                this.SqlDataAccessComboBox.Enabled = enabled;
                this.sqlDataAccessLabel.Enabled = enabled;
            }
            catch (Exception ex)
            {
                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.COMPONENT_DESIGNER).TraceError, ex.StackTrace);
            }
        }

        private void OnCommentLabelClick(object sender, EventArgs e)
        {
        }

        private void OnProcedureTypeSelectedIndexChanged(object sender, EventArgs e)
        {
            if (this.OnProcedureTypeChangedHandler != null)
                this.OnProcedureTypeChangedHandler();
            // DoEvents processes pending window messages after subscribers have run, so other
            // queued events, including user input, can be handled before this handler returns.
            Application.DoEvents();
        }

        private void OnProcedureTypeSelectedValueChanged(object sender, EventArgs e)
        {
            if (this.OnProcedureTypeChangedHandler != null)
                this.OnProcedureTypeChangedHandler();
            // Same forwarding and message pumping as the SelectedIndexChanged handler, for the
            // value-changed notification.
            Application.DoEvents();
        }

        private void OnProcedureTypeSelectionChangeCommitted(object sender, EventArgs e)
        {
        }

        private void OnReferencingTextChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Opens the referencing clause dialog prefilled with the current text. When the designer
        /// input's parent is a DataConn, that connection supplies the dialog's owner schema list.
        /// </summary>
        private void OnReferencingButtonClick(object sender, EventArgs e)
        {
            IBM.Data.Tools.db2vcmui.gui.ReferencingClauseForm referencingClauseForm = new ReferencingClauseForm();
            IBMVSDesignerView designerView = this.UIManager as IBMVSDesignerView;
            DataConn dataConn = (DataConn)null;
            dataConn = designerView.ParentDesigner.InputObject.Parent as DataConn;
            if (dataConn != null)
            {
                referencingClauseForm.comboTblOwner.PopulateTheSchemaComboBox(dataConn.VsConnInst);
                referencingClauseForm.VsConnInst = dataConn.VsConnInst;
            }
            referencingClauseForm.setRefClause(this.ReferencingTextBox.Text);
            DialogResult dialogResult = referencingClauseForm.ShowDialog();
            // OK or Yes copies the edited clause back into the box; any other result leaves the
            // box unchanged.
            if (dialogResult == DialogResult.OK || dialogResult == DialogResult.Yes)
                this.ReferencingTextBox.Text = referencingClauseForm.getRefClause();
        }
    }
}
