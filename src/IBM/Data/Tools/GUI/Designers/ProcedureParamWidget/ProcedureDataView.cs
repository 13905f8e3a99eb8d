/*
 * A designer view that combines a parameter grid, an execute button and a commit check box, and
 * loads its texts through CNLS. A click on the execute button reaches OnExecuteClick, which
 * forwards it to the ButtonClicked subscribers. Hosts read CommitAfterExecution, and get the grid
 * and button through read-only properties. The constructor must run InitializeComponent first,
 * because every other member uses the controls it creates.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using IBM.Data.Tools.Utilities.Common;
using IBM.Data.Tools.Widgets;

namespace IBM.Data.Tools.GUI.Designers.ProcedureParamWidget
{
    public class ProcedureDataView : IBMVSDesignerView
    {
        public delegate void ButtonClickedHandler(object sender, EventArgs e);

        private IContainer components;
        private Button executeButton;
        private GridControlWidget paramDataGrid;
        private CheckBox commitCheckBox;
        private ImageList imageList;

        public event ButtonClickedHandler ButtonClicked;

        public bool CommitAfterExecution
        {
            get { return commitCheckBox.Checked; }
        }

        public GridControlWidget ParamDataGrid
        {
            get { return paramDataGrid; }
        }

        public Button ExecuteButton
        {
            get { return executeButton; }
        }

        public ProcedureDataView()
        {
            InitializeComponent();
            // This must follow InitializeComponent, which sets the check box text to a placeholder
            // that this localized string overwrites.
            commitCheckBox.Text = CNLS.loadString("PROC_COMMIT");
        }

        public override void ApplyAccessibility()
        {
            paramDataGrid.AccessibleName = CNLS.loadString("PARAM_INPUT_GRID");
            paramDataGrid.AccessibleDescription = CNLS.loadString("PARAM_INPUT_GRID");
            executeButton.AccessibleName = CNLS.loadString("BUTTON_EXECUTE");
            executeButton.AccessibleDescription = CNLS.loadString("BUTTON_EXECUTE");
            commitCheckBox.AccessibleDescription = CNLS.loadString("PROC_COMMIT");
            commitCheckBox.AccessibleName = CNLS.loadString("PROC_COMMIT");
        }

        public override void NLSize()
        {
        }

        public void FocusGrid()
        {
            paramDataGrid.Grid.Focus();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ProcedureDataView));
            this.imageList = new ImageList(this.components);
            this.executeButton = new Button();
            this.paramDataGrid = new GridControlWidget();
            this.commitCheckBox = new CheckBox();
            this.SuspendLayout();
            //
            // imageList
            //
            this.imageList.ImageSize = new Size(16, 16);
            this.imageList.ImageStream = ((ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList.TransparentColor = SystemColors.ButtonFace;
            this.imageList.Images.SetKeyName(0, "checkSyntax.bmp");
            this.imageList.Images.SetKeyName(1, "execute.bmp");
            //
            // executeButton
            //
            this.executeButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.executeButton.BackColor = SystemColors.Control;
            this.executeButton.Font = new Font("Wingdings", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(2)));
            this.executeButton.ImageKey = "execute.bmp";
            this.executeButton.ImageList = this.imageList;
            this.executeButton.Location = new Point(-1000, -1000);
            this.executeButton.Margin = new Padding(1, 3, 3, 3);
            this.executeButton.Name = "cmdExecute";
            this.executeButton.Size = new Size(25, 24);
            this.executeButton.TabIndex = 1;
            this.executeButton.Click += new EventHandler(this.OnExecuteClick);
            //
            // paramDataGrid
            //
            this.paramDataGrid.AllowAddNew = false;
            this.paramDataGrid.AllowSorting = true;
            this.paramDataGrid.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.paramDataGrid.CodeGenerator = null;
            this.paramDataGrid.Col = -1;
            this.paramDataGrid.ColumnHeader = true;
            this.paramDataGrid.CurrentValue = "";
            this.paramDataGrid.DataConnectionXML = null;
            this.paramDataGrid.DataSource = ((System.Data.DataTable)(resources.GetObject("m_ParamDataGrid.DataSource")));
            this.paramDataGrid.ExpandInitially = true;
            this.paramDataGrid.GridContextMenu = null;
            this.paramDataGrid.GridLine = true;
            this.paramDataGrid.IncludeConnectionXML = true;
            this.paramDataGrid.Location = new Point(0, 20);
            this.paramDataGrid.MasterModelDOM = null;
            this.paramDataGrid.Mode = IBMVSCodeGenerator.CodeGeneratorMode.Design;
            this.paramDataGrid.ModelDOMXpath = null;
            this.paramDataGrid.Name = "m_ParamDataGrid";
            this.paramDataGrid.OriginalMasterModelDOM = null;
            this.paramDataGrid.ReadOnly = false;
            this.paramDataGrid.RecordIndicator = true;
            this.paramDataGrid.Row = -1;
            this.paramDataGrid.Rows = 1;
            this.paramDataGrid.Sectionlize = true;
            this.paramDataGrid.Size = new Size(617, 228);
            this.paramDataGrid.TabIndex = 0;
            this.paramDataGrid.UIManager = null;
            this.paramDataGrid.Value = null;
            this.paramDataGrid.XMLManagerRootTagName = "IBM_VS_WIDGET_MANAGER";
            //
            // commitCheckBox
            //
            this.commitCheckBox.AutoSize = true;
            this.commitCheckBox.Location = new Point(4, 1);
            this.commitCheckBox.Name = "chkCommit";
            this.commitCheckBox.Size = new Size(76, 18);
            this.commitCheckBox.TabIndex = 2;
            this.commitCheckBox.Text = "checkBox1";
            //
            // ProcedureDataView
            //
            this.Controls.Add(this.commitCheckBox);
            this.Controls.Add(this.paramDataGrid);
            this.Controls.Add(this.executeButton);
            this.Name = "ProcedureDataViewWidget";
            this.Size = new Size(620, 251);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private void OnExecuteClick(object sender, EventArgs e)
        {
            // Any exception a subscriber throws is caught and discarded here, so it never leaves
            // the button's Click dispatch.
            try
            {
                // An event with no subscribers is null, so the call is skipped.
                if (ButtonClicked != null)
                {
                    ButtonClicked(sender, e);
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
