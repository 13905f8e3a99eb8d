/*
 * A console view built around one code editor control. The constructor lays out the editor,
 * subscribes OnActivate to the designer's activation event and turns on the editor's initial
 * expansion and caption. On activation, every toolbar item of the parent designer is hidden and
 * disabled. SetupEditor looks up the editor's CodeView by the control's name, sets its text to
 * "=>" and gives it focus.
 */
using System;
using IBM.Data.Tools.Utilities.Common;
using IBM.Data.Tools.GUI.Designers.CmdConsoleDesign;

namespace IBM.Data.Tools.GUI.Designers
{
    public class CmdConsole : ScriptCodeEditorView
    {
        #region Windows forms designer support code

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ImageList imageList1;
        private IBMVSIDECodeEditor ibmvsideCodeEditor1;
        internal CodeView ActiveCodeView;

        public CmdConsole()
        {
            InitializeComponent();
            OnActivateHandler += new IBMVSDesignerCore.ActivateDesignerEventHandler(OnActivate);
            // These settings follow InitializeComponent, so they override its defaults, for
            // example ExpandInitially false becoming true.
            ibmvsideCodeEditor1.ExpandInitially = true;
            ibmvsideCodeEditor1.TitleCaption = CNLS.loadString("CMDCONSOLE_CAPTION");
            ibmvsideCodeEditor1.Enabled = true;
        }

        /// <summary>
        /// This call is required by the Windows Forms Designer.
        /// Do not modify the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            ibmvsideCodeEditor1 = new IBMVSIDECodeEditor();
            imageList1 = new System.Windows.Forms.ImageList(this.components);
            SuspendLayout();

            ibmvsideCodeEditor1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            ibmvsideCodeEditor1.CodeGenerator = null;
            ibmvsideCodeEditor1.CollapseExpandButton = null;
            ibmvsideCodeEditor1.DataConnectionXML = null;
            ibmvsideCodeEditor1.ExpandInitially = false;
            ibmvsideCodeEditor1.IncludeConnectionXML = true;
            ibmvsideCodeEditor1.Location = new System.Drawing.Point(3, 0);
            ibmvsideCodeEditor1.MasterModelDOM = null;
            ibmvsideCodeEditor1.Mode = IBMVSCodeGenerator.CodeGeneratorMode.EXPRESSIONS;
            ibmvsideCodeEditor1.ModelDOMXpath = null;
            ibmvsideCodeEditor1.Name = "ibmvsideCodeEditor1";
            ibmvsideCodeEditor1.OriginalMasterModelDOM = null;
            ibmvsideCodeEditor1.Sectionlize = false;
            ibmvsideCodeEditor1.Size = new System.Drawing.Size(510, 300);
            ibmvsideCodeEditor1.TabIndex = 0;
            ibmvsideCodeEditor1.UIManager = null;
            ibmvsideCodeEditor1.Value = null;
            ibmvsideCodeEditor1.XMLManagerRootTagName = "IBM_VS_WIDGET_MANAGER";
            imageList1.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            imageList1.ImageSize = new System.Drawing.Size(16, 16);
            imageList1.TransparentColor = System.Drawing.Color.Transparent;
            Controls.Add(ibmvsideCodeEditor1);
            Name = "CmdConsole";
            Size = new System.Drawing.Size(516, 341);
            ResumeLayout(false);
        }
        #endregion

        #region Private methods
        private bool OnActivate(object senderobj, IBMVSDesignerActivateEventArgs e)
        {
            // Any failure here, including a parent designer that is not a CmdConsoleDesigner, is
            // only traced, and activation still reports true.
            try
            {
                IBMVSDesignerToolBarImp.enableTooBarItem(false, false, IBMVSDesignerToolBarImp.m_showScript, ParentDesigner);
                CmdConsoleDesigner designer = ParentDesigner as CmdConsoleDesigner;
                foreach (IBMVSDesignerToolBarItem toolBarItem in designer.ListOfToolBarItems)
                {
                    toolBarItem.Visible = false;
                    toolBarItem.Enabled = false;
                }
            }
            catch (Exception e2)
            {
                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.SHELLTEMPDESIGNER).TraceError, e2.StackTrace);
            }

            return true;
        }
        #endregion

        protected override void SetupEditor()
        {
            try
            {
                // Get Common Code Editor Reference
                ActiveCodeView = GetCodeEditor(ibmvsideCodeEditor1.Name);

                // GetCodeEditor may find no view for the name, in which case the editor is left as
                // it is.
                if (ActiveCodeView != null)
                {
                    ActiveCodeView.SetText("=>");
                    ActiveCodeView.Focus();
                }
            }
            catch (Exception e)
            {
                // The exception is traced with its stack and then passed on to the caller.
                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.CMDCONSOLE).TraceError, e.StackTrace);
                throw e;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }
    }
}
