/*
 * A WinForms control that pairs a SQL code editor section with a result grid section.
 * SetDataSource or DisplayDataSets binds results, expands the grid section and moves the cursor to
 * the first data cell. Entering a cell turns grid editing on only for columns whose bound
 * DataColumn has an "xmldatatype" extended property, and gives them a "..." button. ValidateEdit
 * cancels every edit. Clicking the button parses the cell as XML, saves it to a temp file and
 * shows it in a popup placed under the cell. Alt key mnemonics move focus to a section's collapse
 * button.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Resources;
using System.Xml;
using System.Data;
using C1.Win.C1FlexGrid;
using IBM.Data.Tools.Widgets;
using IBM.Data.Tools.GUI.Designers.DataView;
using IBM.Data.Tools.Utilities.Common;
using IBM.Data.Tools.Provider.Package.Common;
using IBM.Data.Tools.GUI.Designers.ScriptView;

namespace IBM.Data.Tools.GUI.Designers
{
    /// <summary>
    /// This is the main user control of the script view.
    /// </summary>
    public class ScriptViewMain : ScriptCodeEditorView
    {
        #region Window Form 
        private System.ComponentModel.IContainer components;
        private ImageList imageList;
        private IBMVSIDECodeEditor ibmvsideCodeEditor1;
        internal CodeView codeView = null;
        /// <summary>
        /// Holds the open preview popup; the cell button handler closes it and clears it before
        /// opening a new one.
        /// </summary>
        private HtmlVisualizerForm cellEditor = null;
        private DataSet displayDataSet;
        private IBM.Data.Tools.Widgets.GridControlWidget gridControlWidget1;
        private string mDataView;

        public static string GetTempFolder()
        {
            // GetTempPath returns a path that ends with a directory separator, so callers append a
            // file name directly.
            string path = System.IO.Path.GetTempPath();
            return path;
        }
        public IBM.Data.Tools.Widgets.GridControlWidget GridControlWidget1
        {
            get { return this.gridControlWidget1; }
            set { this.gridControlWidget1 = value; }
        }
        public void ShowPreviewPopup(Form f)
        {
            try
            {
                // Passing true clips the cell rectangle to the grid's visible area; it is in grid
                // client coordinates until RectangleToScreen converts it.
                Rectangle rcCell = this.gridControlWidget1.Grid.GetCellRect
                    (this.gridControlWidget1.Grid.Row, this.gridControlWidget1.Grid.Col, true);
                rcCell = this.gridControlWidget1.Grid.RectangleToScreen(rcCell);
                // If f is not an HtmlVisualizerForm, cellEditor becomes null and nothing is shown.
                cellEditor = f as HtmlVisualizerForm;
                if (null != cellEditor)
                {
                    cellEditor.StartPosition = FormStartPosition.Manual;
                    // Right-aligns the popup with the cell and places its top at the cell bottom,
                    // e.g. screen cell right 500, bottom 220 and popup width 300 give location
                    // (200, 220).
                    cellEditor.Location = new Point(rcCell.Right - cellEditor.Width,rcCell.Bottom);
                    cellEditor.Show(this) ;
                    f = null;
                    
                }     
            }
            catch(Exception  e)
            {
                MessageBox.Show(e.Message, "Script View");
            }
        }

        private XmlDocument GetXmlDocumentFromCell()
        {
            XmlDocument doc = new XmlDocument();
            try
            {
                // The value is read from the grid cell itself, so the row shown after a sort is the
                // row used.
                string s = this.gridControlWidget1.Grid[this.gridControlWidget1.Grid.Row, this.gridControlWidget1.Grid.Col] as string;
                //remove the three dirty characters, which result in a non-XML document.
                string xmlprefix = "<?xml version=\"1.0\" encoding=\"utf-8\" ?>";
                // A null cell value, or a string shorter than three characters, throws here, and
                // the catch returns the empty document. For example, "???<root/>" becomes
                // "<root/>".
                if (s.Substring(0, 3) == "???")
                {
                    s = s.Substring(3, s.Length - 3); // drop the first three chars because they are the bad ones
                }
                // Adds the UTF-8 declaration only when the text has none, so "<root/>" becomes the
                // prefix followed by "<root/>".
                if (s.IndexOf("<?xml version=") < 0)
                {
                    s = xmlprefix + s;
                }
                doc.PreserveWhitespace = true;
                // With a null resolver, LoadXml does not fetch external DTDs or entities.
                doc.XmlResolver = null;
                doc.LoadXml(s);
            }
            catch
            {
                // Any failure returns the document as it stands; the caller treats an empty
                // InnerXml as nothing to show.
                return doc;
            }

            return doc;
        }

        private void gridControlWidget1_CellButtonClick(object sender, RowColEventArgs e)
        {
            if (null != cellEditor)
            {
                cellEditor.Close();
            }
            cellEditor = null;
            XmlDocument doc = GetXmlDocumentFromCell();
            // GetXmlDocumentFromCell never returns null, so the InnerXml length check is what
            // filters out unreadable cells.
            if (doc == null) return;
            if (doc.InnerXml.Length == 0)
            {
                return;
            }
            cellEditor = new HtmlVisualizerForm();
            cellEditor.SourceDocument = doc;
            // Each click overwrites the same file in the temp folder, and the popup then navigates
            // to that file.
            doc.Save(GetTempFolder() + "vsnetout.xml");
            cellEditor.NavigateTo(GetTempFolder() + "vsnetout.xml");
            this.ShowPreviewPopup(cellEditor);
        }

        /// <summary>
        /// The "..." button still opens the preview, but because of this cancellation no typed
        /// value is committed to the grid.
        /// </summary>
        private void gridControlWidget1_ValidateEdit(object sender, ValidateEditEventArgs e)
        {
            // cancels all updates from the grid.
            e.Cancel = true;
        }

        /// <summary>
        /// Runs on EnterCell. Editing is switched on first and then switched off again unless the
        /// current column has an XML data type. With no data source, the method returns from inside
        /// the try before that reset, so the grid stays editable.
        /// </summary>
        public virtual void UpdateEditState(object sender, System.EventArgs e)
        {

            bool autoEditing = false;
            try
            {
                this.gridControlWidget1.ReadOnly = false;
                this.gridControlWidget1.Grid.AllowEditing = true;
                if ((this.gridControlWidget1.DataSource == null) || (this.gridControlWidget1.Grid.DataSource == null))
                {
                    return;
                }

                // The DataTable column index is the grid column minus one, so grid column 1 reads
                // table column 0. Grid column 0 or -1 gives a negative index, which throws; the
                // empty catch then leaves autoEditing false.
                if (this.gridControlWidget1.DataSource.Columns[this.gridControlWidget1.Col - 1].ExtendedProperties["xmldatatype"] != null)
                {
                    autoEditing = true;
                    this.gridControlWidget1.Grid.Cols[this.gridControlWidget1.Col].AllowEditing = true;
                    // In C1FlexGrid, a ComboList of "..." shows an ellipsis button in the cell,
                    // which raises CellButtonClick.
                    this.gridControlWidget1.Grid.Cols[this.gridControlWidget1.Col].ComboList = "...";
                }
            }
            catch { }
            if (!autoEditing)
            {
                this.gridControlWidget1.ReadOnly = true;
                this.gridControlWidget1.Grid.AllowEditing = false;
            }
            return;
        }
        #endregion
        #region Constructors

        /// <summary>
        /// The handlers are attached after InitializeComponent because the grid and editor are
        /// created there.
        /// </summary>
        public ScriptViewMain()
        {
            InitializeComponent();

            this.gridControlWidget1.RecordIndicator = true;
            this.gridControlWidget1.Grid.ShowCursor = true;
            this.gridControlWidget1.Grid.ExtendLastCol = false;
            this.gridControlWidget1.AllowColAutoSize = false;
            gridControlWidget1.Grid.EnterCell += new EventHandler(this.UpdateEditState);
            this.gridControlWidget1.Grid.CellButtonClick += new RowColEventHandler(this.gridControlWidget1_CellButtonClick);
            this.gridControlWidget1.Grid.ValidateEdit += new ValidateEditEventHandler(gridControlWidget1_ValidateEdit);
            this.OnActivateHandler += new IBMVSDesignerCore.ActivateDesignerEventHandler(this.OnActivate);

            // Overrides the Sectionlize and ExpandInitially values of false set in
            // InitializeComponent.
            this.ibmvsideCodeEditor1.Sectionlize = true;
            this.ibmvsideCodeEditor1.ExpandInitially = true;
            this.ibmvsideCodeEditor1.TitleCaption = CNLS.loadString("COMMAND_SQL_CAPTION");
            this.ibmvsideCodeEditor1.Enabled = true;
            this.gridControlWidget1.TitleCaption = CNLS.loadString("DATA_VIEW_RESULT_SECTION_LABEL");
        }

        protected override void SetupEditor()
        {
            try
            {
                // Finds the code view by the editor's Name; SetReadOnly does nothing until this
                // has found one.
                codeView = this.GetCodeEditor(ibmvsideCodeEditor1.Name);
                if (this.codeView != null)
                {
                    this.codeView.SetText(null);
                    this.codeView.Focus();
                }
                this.gridControlWidget1.CollapseExpandButton.TabIndex = 0;
                this.gridControlWidget1.TabIndex = 1;

                this.F1HelpKeyword = "vs.ibmdb.dsgnr.script";
            }
            catch (Exception exception)
            {
                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.SCRIPTVIEWER).TraceError, exception.StackTrace);
                VsaiDB2Trace.FncData(130, 1, exception.StackTrace);
                // After writing the stack trace to both trace outputs, the exception is rethrown,
                // so a setup failure reaches the caller.
                throw exception;
            }
        }

        /// <summary>
        /// Dispose resources used by this control.
        /// </summary>
        /// <param name="disposing">True if managed resources should be disposed.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (this.components != null)
                {
                    this.components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        #endregion Constructors
        #region Public methods

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ScriptViewMain));
            this.imageList = new System.Windows.Forms.ImageList(this.components);
            this.ibmvsideCodeEditor1 = new IBMVSIDECodeEditor();
            this.gridControlWidget1 = new IBM.Data.Tools.Widgets.GridControlWidget();
            this.SuspendLayout();
            // 
            // imageList
            // 
            this.imageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            this.imageList.ImageSize = new System.Drawing.Size(16, 16);
            this.imageList.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // ibmvsideCodeEditor1
            // 
            this.ibmvsideCodeEditor1.CodeGenerator = null;
            this.ibmvsideCodeEditor1.CollapseExpandButton = null;
            this.ibmvsideCodeEditor1.DataConnectionXML = null;
            this.ibmvsideCodeEditor1.ExpandInitially = false;
            this.ibmvsideCodeEditor1.IncludeConnectionXML = true;
            this.ibmvsideCodeEditor1.Location = new System.Drawing.Point(3, 0);
            this.ibmvsideCodeEditor1.MasterModelDOM = null;
            this.ibmvsideCodeEditor1.Mode = IBMVSCodeGenerator.CodeGeneratorMode.CONTROLLER;
            this.ibmvsideCodeEditor1.ModelDOMXpath = null;
            this.ibmvsideCodeEditor1.Name = "ibmvsideCodeEditor1";
            this.ibmvsideCodeEditor1.OriginalMasterModelDOM = null;
            this.ibmvsideCodeEditor1.Sectionlize = false;
            this.ibmvsideCodeEditor1.Size = new System.Drawing.Size(271, 329);
            this.ibmvsideCodeEditor1.TabIndex = 0;
            this.ibmvsideCodeEditor1.UIManager = null;
            this.ibmvsideCodeEditor1.Value = null;
            this.ibmvsideCodeEditor1.XMLManagerRootTagName = "IBM_VS_WIDGET_MANAGER";
            // 
            // gridControlWidget1
            // 
            this.gridControlWidget1.AllowAddNew = false;
            this.gridControlWidget1.AllowSorting = true;
            this.gridControlWidget1.CodeGenerator = null;
            this.gridControlWidget1.Col = -1;
            this.gridControlWidget1.CollapseExpandButton = null;
            this.gridControlWidget1.ColumnHeader = true;
            this.gridControlWidget1.CurrentValue = "";
            this.gridControlWidget1.DataConnectionXML = null;
            this.gridControlWidget1.ExpandInitially = false;
            this.gridControlWidget1.GridCaption = null;
            this.gridControlWidget1.GridContextMenu = null;
            this.gridControlWidget1.GridLine = true;
            this.gridControlWidget1.IncludeConnectionXML = true;
            this.gridControlWidget1.Location = new System.Drawing.Point(18, 335);
            this.gridControlWidget1.MasterModelDOM = null;
            this.gridControlWidget1.Mode = IBMVSCodeGenerator.CodeGeneratorMode.CONTROLLER;
            this.gridControlWidget1.ModelDOMXpath = null;
            this.gridControlWidget1.Name = "gridControlWidget1";
            this.gridControlWidget1.OriginalMasterModelDOM = null;
            this.gridControlWidget1.ReadOnly = false;
            this.gridControlWidget1.RecordIndicator = true;
            this.gridControlWidget1.Row = -1;
            this.gridControlWidget1.Rows = 1;
            this.gridControlWidget1.Sectionlize = true;
            this.gridControlWidget1.Size = new System.Drawing.Size(256, 34);
            this.gridControlWidget1.TabIndex = 1;
            this.gridControlWidget1.UIManager = null;
            this.gridControlWidget1.Value = null;
            this.gridControlWidget1.XMLManagerRootTagName = "IBM_VS_WIDGET_MANAGER";
            // 
            // ScriptViewMain
            // 
            this.Controls.Add(this.gridControlWidget1);
            this.Controls.Add(this.ibmvsideCodeEditor1);
            this.Name = "ScriptViewMain";
            this.Size = new System.Drawing.Size(667, 1041);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.OnHelpRequest);
            this.ResumeLayout(false);

        }

        /// <summary>
        /// If ParentDesigner is not a ScriptViewDesigner, designer is null and the loop throws; the
        /// catch only traces it. The method returns true in both cases.
        /// </summary>
        private bool OnActivate(object o, IBMVSDesignerActivateEventArgs e)
        {
            try
            {
                IBMVSDesignerToolBarImp.enableTooBarItem(false, false, IBMVSDesignerToolBarImp.m_showScript, this.ParentDesigner);
                IBM.Data.Tools.GUI.Designers.ScriptView.ScriptViewDesigner designer = this.ParentDesigner as IBM.Data.Tools.GUI.Designers.ScriptView.ScriptViewDesigner;
                System.Collections.ArrayList listOfToolBarItems = designer.ListOfToolBarItems;
                foreach (IBMVSDesignerToolBarItem itm in listOfToolBarItems)
                {
                    itm.Visible = false;
                    itm.Enabled = false;
                }

            }
            catch (Exception exception)
            {
                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.SCRIPTVIEWER).TraceError, exception.StackTrace);
            }
            return true;
        }

       

        /// <summary>
        /// Keeps the data set and view name in fields, binds the grid and expands its section.
        /// </summary>
        public void SetDataSource(DataSet dataSet, string dataView)
        {
            this.displayDataSet = dataSet;
            this.mDataView = dataView;

            this.gridControlWidget1.SetDataBinding(dataSet);
            base.Collapse(this.gridControlWidget1, false);
            // Row 0 is the header row, so a count above 1 means there is at least one data row to
            // select.
            if (this.gridControlWidget1.Grid.Rows.Count > 1)
            {
                gridControlWidget1.SetFocus();
                this.gridControlWidget1.Grid.Row = 1;
                this.gridControlWidget1.Grid.Col = 1;
            }
            // Writes the XML of the whole data set to the output window on every call.
            VSServiceProvider.OutputManagerInst.AddMessage("Result to display in Grid:" + dataSet.GetXml());
        }

        /// <summary>
        /// Null input throws ArgumentException. When there are no data rows, setting Col or Row can
        /// throw, and the catch ignores it.
        /// </summary>
        public void DisplayDataSets(System.Data.DataSet[] dataSet)
        {
            if (dataSet != null)
            {
                this.gridControlWidget1.SetDataBinding(dataSet);
                base.Collapse(this.gridControlWidget1, false);
                try
                {
                    this.gridControlWidget1.Grid.Col = 1;
                    this.gridControlWidget1.Grid.Row = 1;
                    return;
                }
                catch (Exception )
                {
                    return;
                }
            }
            else
            {
                throw new System.ArgumentException("DisplayDataSet");
            }
        }

        /// <summary>
        /// Keys.ToString lists the key before its modifiers, e.g. Alt+S gives "S, Alt", which
        /// becomes "S". With no modifier there is no comma, and the method returns null.
        /// </summary>
        private string GetKeyString(System.Windows.Forms.Keys xKeys)
        {
            string result = xKeys.ToString().Trim().ToUpper();

            int nPos = result.IndexOf(",");
            if (nPos == -1)
            {
                return null;
            }

            result = result.Substring(0, nPos);
            return result;
        }

        protected override bool ProcessCmdKey(ref Message m, Keys keyData)
        {            
            string charCode;
            // The check is IndexOf > 0 rather than >= 0 because "Alt" follows the key name in the
            // flag string, e.g. "S, Alt".
            if (keyData.ToString().ToUpper().IndexOf("ALT") > 0)
            {
                charCode = GetKeyString(keyData);
                // Prefixing "&" matches the WinForms mnemonic marker in the captions, so Alt+S
                // looks for "&S".
                charCode = "&" + charCode;
                Trace.WriteLine(charCode);
                // A match at index 0 is not counted because of the > 0 test.
                if (CNLS.loadString("COMMAND_SQL_CAPTION").ToUpper().IndexOf(charCode.ToUpper()) > 0)
                {
                    this.ibmvsideCodeEditor1.CollapseExpandButton.Focus();
                }
                if (CNLS.loadString("DATA_VIEW_RESULT_SECTION_LABEL").ToUpper().IndexOf(charCode.ToUpper()) > 0)
                {
                    this.gridControlWidget1.CollapseExpandButton.Focus();
                }
            }
            // The base call runs for every key, so normal command key handling still happens after
            // the focus change.
            return base.ProcessCmdKey(ref m, keyData);
        }

        #endregion Public methods
        #region private methods

        /// <summary>
        /// Handles HelpRequested without doing anything, and leaves hlpevent unchanged.
        /// </summary>
        private void OnHelpRequest(object sender, System.Windows.Forms.HelpEventArgs hlpevent)
        {
            return;
        }

        #endregion private methods
        #region protected methods
        internal void SetReadOnly(bool readOnly)
        {
		
            // Before SetupEditor has found a code view, the call does nothing.
            if (codeView == null)
                return;
            codeView.SetReadOnly(readOnly);
        }
        #endregion protected methods
    }
}
