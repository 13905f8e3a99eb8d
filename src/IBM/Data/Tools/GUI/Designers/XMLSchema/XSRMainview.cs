/*
 * Provides a DB2 designer view that registers an XML schema document and its included documents in
 * the XML schema repository. The header widget supplies the primary schema file, object ID,
 * schema, namespace, comment and decomposition flag. The dependency grid lists included documents,
 * each with a location and a file path. SaveObject runs XSR_REGISTER, then RegisterSchema adds
 * each grid row with XSR_ADDSCHEMADOC, then XSR_COMPLETE, all in one transaction held in
 * objInstallTxn, and adds any comment afterwards. A new schema can also be authored in an embedded
 * XML Schema editor window; when that document is saved, activating the designer reloads the view
 * from it. The TRACE symbol keeps the Trace.WriteLine call in ProcessCmdKey compiled in.
 */
#define TRACE

namespace IBM.Data.Tools.GUI.Designers.XMLSchema
{
    using IBM.Data.DB2;
    using IBM.Data.Tools;
    using IBM.Data.Tools.Provider.Common;
    using IBM.Data.Tools.Utilities.Common;
    using IBM.Data.Tools.Widgets;
    using IBM.Data.Tools.db2vcmui.nongui.utilities;
    using C1.Win.C1FlexGrid;
    using System;
    using System.Collections;
    using System.ComponentModel;
    using System.Data;
    using System.Diagnostics;
    using System.Drawing;
    using System.IO;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;
    using System.Xml;
    using EnvDTE;
    using Microsoft.VisualStudio.Data;

    /// <summary>
    /// Designer view made of two sections: the object-name header and the dependency grid. It reads
    /// its connection, DTE object and editor window from slots of ParentDesigner.UserData.
    /// </summary>
    public class XSRMainView : IBMVSDesignerView
    {
        /// <summary>
        /// Header section holding the schema file selector and the object ID, schema, namespace,
        /// comment and decomposition controls; SaveObject and FromObject read and lock these
        /// controls.
        /// </summary>
        public XSRObjectNameWidget ObjectNameWidget;
        /// <summary>
        /// Connection that SaveObject uses only when the view has no ParentDesigner; otherwise it
        /// uses slot 1 of UserData.
        /// </summary>
        public VSConnection Connection;
        /// <summary>
        /// Grid of included documents: data column 0 is the location and column 1 is the file path
        /// that RegisterSchema reads for each row.
        /// </summary>
        private GridControlWidget objectDependencies;
        /// <summary>
        /// Automation object used by RefreshServerExplorer when there is no ParentDesigner, and set
        /// from UserData slot 2 by openXMLSChemaZone.
        /// </summary>
        public _DTE Dte;
        /// <summary>
        /// Hierarchy accessor used by RefreshServerExplorer to add the new object node when there
        /// is no ParentDesigner.
        /// </summary>
        public DataViewHierarchyAccessor DataViewAccessor;
        public IBMVSCodeGenerator.CodeGeneratorMode GeneratorMode = IBMVSCodeGenerator.CodeGeneratorMode.Source;
        /// <summary>
        /// Comment text as last saved or loaded; SaveObject and FromObject set it.
        /// </summary>
        public string SavedComment = "";
        /// <summary>
        /// Transaction opened by SaveObject and attached to every command in RegisterSchema, so
        /// RegisterSchema must run after BeginTransaction for its rows to commit or roll back
        /// together with XSR_REGISTER.
        /// </summary>
        private DB2Transaction objInstallTxn;
        private string tempXmlSchema = "";
        /// <summary>
        /// Editor window of the schema being authored; openXMLSChemaZone creates it, or
        /// OnLoadSections takes it from UserData slot 3. loadEditedSchema and OnCloseDesignerView
        /// read it.
        /// </summary>
        private EnvDTE.Window windowState;
        /// <summary>
        /// True only when the editor window came from UserData in OnLoadSections.
        /// OnCloseDesignerView then leaves the window open instead of closing it with a save
        /// prompt.
        /// </summary>
        private bool IsDesignerActivated;

        /// <summary>
        /// Win32 SetParent, used to re-parent the new schema editor window into this view's handle.
        /// </summary>
        [DllImport("user32", EntryPoint = "SetParent")]
        public static extern int SetParent(IntPtr hWndChild, IntPtr hWndNewParent);

        /// <summary>
        /// After the designer layout, turns on adding and deleting rows in the grid but keeps it
        /// read-only and collapsed, then wires the grid's cell-entry and cell-button events.
        /// </summary>
        public XSRMainView() : base()
        {
            this.InitializeComponent();
            this.objectDependencies.AllowAddNew = true;
            this.objectDependencies.Grid.AllowDelete = true;
            this.ObjectNameWidget.ExpandInitially = true;
            this.objectDependencies.ExpandInitially = false;
            this.objectDependencies.ReadOnly = true;
            this.objectDependencies.Grid.EnterCell += new EventHandler(this.OnEnterCell);
            this.objectDependencies.Grid.CellButtonClick += new RowColEventHandler(this.browseButtonClicked);
        }

        public XSRObjectNameWidget ObjectHeader
        {
            get
            {
                return this.ObjectNameWidget;
            }
        }

        /// <summary>
        /// Sets the grid's accessible name and description from the result-data string and orders
        /// tabbing so the header comes before the grid.
        /// </summary>
        public override void ApplyAccessibility()
        {
            this.objectDependencies.Accesselize();
            this.objectDependencies.Grid.AccessibleName = CNLS.loadString("OBJNAME_WGT_VIEW_SECTION_RESULTDATA");
            this.objectDependencies.Grid.AccessibleDescription = CNLS.loadString("OBJNAME_WGT_VIEW_SECTION_RESULTDATA");
            this.ObjectNameWidget.TabIndex = 0;
            this.objectDependencies.TabIndex = 1;
        }

        /// <summary>
        /// Returns the text before the first comma of the key combination's name, upper-cased.
        /// Because Keys is a flags enum, Alt+S formats as "S, Alt", which yields "S". A name
        /// without a comma yields null.
        /// </summary>
        private string arrowNumToHexExpQuery(Keys strKeyWord)
        {
            string str = strKeyWord.ToString().Trim().ToUpper();
            int index = str.IndexOf(",");
            if (index == -1)
            {
                return null;
            }
            return str.Substring(0, index);
        }

        /// <summary>
        /// Moves the focus to each field whose label holds the pressed Alt short-cut key.
        /// </summary>
        ///<param name="msg">System.Windows.Forms.Message</param>
        ///<param name="keyData">System.Windows.Forms.Keys</param>
        ///<returns>bool</returns>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // For Alt+S the command becomes "&S", the mnemonic marker form used in label text.
            // Every label containing it gets its field focused, in the order below, so the last
            // match keeps focus. A match on the object-name label also runs the file-selection
            // button's click.
            string strCommand;
            if ((keyData.ToString().ToUpper().IndexOf("ALT") >= 0))
            {
                strCommand = this.arrowNumToHexExpQuery(keyData);
                strCommand = "&" + strCommand;
                System.Diagnostics.Trace.WriteLine(strCommand);
                if (ObjectNameWidget.lblObjectName.Text.ToUpper().IndexOf(strCommand.ToUpper()) >= 0)
                {
                    ObjectNameWidget.fileSelectionWidget1.btnFileSelection_Click(this, new EventArgs());
                    ObjectNameWidget.fileSelectionWidget1.btnFileSelection.Focus();
                }
                if (ObjectNameWidget.tblObjectID.Text.ToUpper().IndexOf(strCommand.ToUpper()) >= 0)
                {
                    ObjectNameWidget.txtObjectID.Focus();
                }
                if (ObjectNameWidget.lblObjectSchema.Text.ToUpper().IndexOf(strCommand.ToUpper()) >= 0)
                {
                    ((Control)ObjectNameWidget.txtObjectSchema).Focus();
                }
                if (ObjectNameWidget.lblObjectComment.Text.ToUpper().IndexOf(strCommand.ToUpper()) >= 0)
                {
                    ObjectNameWidget.txtObjectComment.Focus();
                }
                if (ObjectNameWidget.lblNameSpace.Text.ToUpper().IndexOf(strCommand.ToUpper()) >= 0)
                {
                    ObjectNameWidget.txtNameSpace.Focus();
                }
                if (ObjectNameWidget.lblDecompose.Text.ToUpper().IndexOf(strCommand.ToUpper()) >= 0)
                {
                    ObjectNameWidget.decomposeControl.Focus();
                }
            }
            // The key is always passed on to the base handler, so matching a mnemonic here does
            // not consume it.
            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// Handles the grid's ellipsis cell button by letting the user pick a file. The path goes
        /// into grid column 2 of the current row and is also stored as that row's user data. A
        /// cancelled dialog or blank name changes nothing, and any exception is swallowed.
        /// </summary>
        private void browseButtonClicked(object sender, RowColEventArgs e)
        {
            OpenFileDialog dialog;
            DialogResult result;
            try
            {
                dialog = new OpenFileDialog();
                dialog.FileName = "";
                dialog.Filter = "XML Schema file|*.xsd|All files|*.*";
                result = dialog.ShowDialog();
                if (!result.Equals(DialogResult.Cancel) && dialog.CheckPathExists && (dialog.FileName.Trim().Length > 0))
                {
                    this.objectDependencies.SetValue(2, this.objectDependencies.Row, dialog.FileName);
                    this.objectDependencies.UserData(this.objectDependencies.Row, dialog.FileName);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Empty hook for the grid's EnterCell event; being virtual, a subclass can react to cell
        /// entry.
        /// </summary>
        public virtual void OnEnterCell(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Builds the two sections and places them: the header at the top, the grid below it at y
        /// 0xae. The constructor later overrides some grid settings made here, such as AllowAddNew.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager manager = new ComponentResourceManager(typeof(XSRMainView));
            this.ObjectNameWidget = new XSRObjectNameWidget();
            this.objectDependencies = new GridControlWidget();
            base.SuspendLayout();
            this.ObjectNameWidget.Anchor = AnchorStyles.None;
            this.ObjectNameWidget.AutoScroll = true;
            this.ObjectNameWidget.AutoSize = true;
            this.ObjectNameWidget.CodeGenerator = null;
            this.ObjectNameWidget.CollapseExpandButton = null;
            this.ObjectNameWidget.DataConnectionXML = null;
            this.ObjectNameWidget.ExpandInitially = true;
            this.ObjectNameWidget.IncludeConnectionXML = true;
            this.ObjectNameWidget.Location = new Point(3, 3);
            this.ObjectNameWidget.MasterModelDOM = null;
            this.ObjectNameWidget.Mode = IBMVSCodeGenerator.CodeGeneratorMode.Source;
            this.ObjectNameWidget.ModelDOMXpath = null;
            this.ObjectNameWidget.Name = "viewObjectHeaderName1";
            this.ObjectNameWidget.ObjectComment = "";
            this.ObjectNameWidget.ObjectComment_Label = "";
            this.ObjectNameWidget.ObjectName = "";
            this.ObjectNameWidget.ObjectName_Label = "";
            this.ObjectNameWidget.ObjectSchema = "";
            this.ObjectNameWidget.ObjectSchema_Label = "";
            this.ObjectNameWidget.ObjectTableSpace = "";
            this.ObjectNameWidget.ObjectTableSpace_Label = "";
            this.ObjectNameWidget.OriginalMasterModelDOM = null;
            this.ObjectNameWidget.Sectionlize = true;
            this.ObjectNameWidget.Size = new Size(0x179, 0xad);
            this.ObjectNameWidget.TabIndex = 0;
            this.ObjectNameWidget.UIManager = null;
            this.ObjectNameWidget.Value = null;
            this.ObjectNameWidget.XMLManagerRootTagName = "OBJECT_NAME_WIDGET";
            this.ObjectNameWidget.XSRFileSelected += new XSRObjectNameWidget.XSRFileSelectedEventHandler(this.updateView);
            this.ObjectNameWidget.XSDDocumentSelected += new XSRObjectNameWidget.XSDDocumentSelectedEventHandler(this.openXMLSChemaZone);
            this.objectDependencies.AccessibleDescription = "Data Grid";
            this.objectDependencies.AccessibleName = "Data Grid";
            this.objectDependencies.AllowAddNew = false;
            this.objectDependencies.AllowSorting = true;
            this.objectDependencies.Anchor = AnchorStyles.None;
            this.objectDependencies.CodeGenerator = null;
            this.objectDependencies.Col = -1;
            this.objectDependencies.CollapseExpandButton = null;
            this.objectDependencies.ColumnHeader = true;
            this.objectDependencies.CurrentValue = "";
            this.objectDependencies.DataConnectionXML = null;
            this.objectDependencies.ExpandInitially = true;
            this.objectDependencies.GridCaption = null;
            this.objectDependencies.GridContextMenu = null;
            this.objectDependencies.GridLine = true;
            this.objectDependencies.IncludeConnectionXML = true;
            this.objectDependencies.Location = new Point(3, 0xae);
            this.objectDependencies.MasterModelDOM = null;
            this.objectDependencies.Mode = IBMVSCodeGenerator.CodeGeneratorMode.Source;
            this.objectDependencies.ModelDOMXpath = null;
            this.objectDependencies.Name = "gridControlWidget1";
            this.objectDependencies.OriginalMasterModelDOM = null;
            this.objectDependencies.ReadOnly = true;
            this.objectDependencies.RecordIndicator = true;
            this.objectDependencies.Row = -1;
            this.objectDependencies.Rows = 1;
            this.objectDependencies.Sectionlize = true;
            this.objectDependencies.Size = new Size(374, 0xaf);
            this.objectDependencies.TabIndex = 1;
            this.objectDependencies.UIManager = null;
            this.objectDependencies.Value = null;
            this.objectDependencies.XMLManagerRootTagName = "IBM_VS_WIDGET_MANAGER";
            base.Controls.Add(this.ObjectNameWidget);
            base.Controls.Add(this.objectDependencies);
            base.Name = "XSRMainView";
            base.Size = new Size(380, 0x160);
            base.ResumeLayout(false);
            base.PerformLayout();
        }

        protected override void OnDesignerNameChanged(string newName)
        {
        }

        /// <summary>
        /// Prepares both sections, loads captions and connection XML, and hooks the activate,
        /// deactivate and close events. UserData slot 1 must hold the VSConnection. On the OS390
        /// platform the schema field is disabled, which later makes SaveObject send XSR_COMPLETE a
        /// null schema.
        /// </summary>
        protected override void InitializeWidgets(IBMVSWidgetManager manager, string connectionXml)
        {
            object[] objectArray;
            VSConnection connection;
            objectArray = base.ParentDesigner.UserData;
            this.ObjectNameWidget.Initialize(this, null);
            this.objectDependencies.Initialize(this, null);
            this.ObjectNameWidget.TitleCaption = CNLS.loadString("XSRINFO");
            this.ObjectNameWidget.DataConnectionXML = base.DataConnectionXML;
            this.ObjectNameWidget.InitConnectionXml(base.DataConnectionXML);
            this.objectDependencies.TitleCaption = CNLS.loadString("XSRDEP");
            connection = objectArray[1] as VSConnection;
            this.objectDependencies.Grid.ShowCursor = true;
            if (connection.DataConn.DbPlatformName.ToUpper() == "OS390")
            {
                this.ObjectNameWidget.ObjectSchemaControl.Enabled = false;
            }
            base.OnActivateHandler += new IBMVSDesignerCore.ActivateDesignerEventHandler(this.onActivateDesignerView);
            base.OnDeActivateHandler += new IBMVSDesignerCore.ActivateDesignerEventHandler(this.onDeactivateDesignerView);
            base.OnCloseHandler += new IBMVSDesignerCore.CloseDesignerEventHandler(this.OnCloseDesignerView);
            base.ToolbarActivateImage = DB2DesignerGraphics.GetIndexesAltImage();
        }

        /// <summary>
        /// Adds each grid row as a document of the object being registered, calling
        /// XSR_ADDSCHEMADOC once per row. The same five parameters are reused, and only their
        /// values change per row. The object ID is read from the header after SaveObject has filled
        /// it in from XSR_REGISTER when it was blank.
        /// </summary>
        internal void RegisterSchema(VSConnection inputConnObj)
        {
            DB2Command cmd;
            DB2Parameter schemaParam;
            DB2Parameter objectIDParam;
            DB2Parameter locationParam;
            DB2Parameter docParam;
            DB2Parameter propertiesParam;
            string fileName;
            byte[] byDoc;

            cmd = new DB2Command();
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.CommandText = "SYSPROC.XSR_ADDSCHEMADOC";
            cmd.Connection = inputConnObj.DbConnectionInst as DB2Connection;
            schemaParam = new DB2Parameter();
            schemaParam.DB2Type = DB2Type.VarChar;
            schemaParam.Direction = ParameterDirection.Input;
            objectIDParam = new DB2Parameter();
            objectIDParam.DB2Type = DB2Type.VarChar;
            objectIDParam.Direction = ParameterDirection.Input;
            locationParam = new DB2Parameter();
            locationParam.DB2Type = DB2Type.VarChar;
            locationParam.Direction = ParameterDirection.Input;
            docParam = new DB2Parameter();
            docParam.DB2Type = DB2Type.Blob;
            docParam.Direction = ParameterDirection.Input;
            propertiesParam = new DB2Parameter();
            propertiesParam.DB2Type = DB2Type.Blob;
            propertiesParam.Direction = ParameterDirection.Input;
            cmd.Parameters.Add(schemaParam);
            cmd.Parameters.Add(objectIDParam);
            cmd.Parameters.Add(locationParam);
            cmd.Parameters.Add(docParam);
            cmd.Parameters.Add(propertiesParam);
            // Row values: column 1 is the document's file path and column 0 its location, with a
            // blank location sent as null. Any failing call throws to SaveObject, which rolls back
            // the whole registration.
            for (int num = 0; num < this.objectDependencies.DataSource.Rows.Count; num++)
            {
                fileName = this.objectDependencies.DataSource.Rows[num][1].ToString();
                if (this.ObjectNameWidget.ObjectSchemaControl.Text.Trim().Length != 0)
                {
                    schemaParam.Value = this.ObjectNameWidget.ObjectSchemaControl.Text;
                }
                else
                {
                    schemaParam.Value = null;
                }
                objectIDParam.Value = this.ObjectNameWidget.txtObjectID.Text;
                if (this.objectDependencies.DataSource.Rows[num][0].ToString().Trim().Length != 0)
                {
                    locationParam.Value = this.objectDependencies.DataSource.Rows[num][0].ToString();
                }
                else
                {
                    locationParam.Value = null;
                }
                // Rows already executed stay in the open transaction if the loop returns here.
                byDoc = this.ReadFileContent(fileName);
                if (byDoc == null)
                {
                    return;
                }
                docParam.Value = byDoc;
                propertiesParam.Value = null;
                if (this.objInstallTxn != null)
                {
                    cmd.Transaction = this.objInstallTxn;
                }
                cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Registers the header's schema file and the grid's documents, adds the comment, then
        /// locks the form. Returns false if no schema file is named or any step fails, with errors
        /// shown in a message box and the output pane. When the designer is already ReadOnly,
        /// registration is skipped and only the comment is applied.
        /// </summary>
        internal bool SaveObject()
        {
            string objectName = "";
            DB2Command commentCommand = null;
            VSConnection connection = null;
            object[] objectArray;
            DB2Command registerCommand;
            DB2Parameter schemaParam;
            DB2Parameter objectIDParam;
            DB2Parameter nameSpaceParam;
            DB2Parameter docParam;
            DB2Parameter propertiesParam;
            DB2Parameter completeSchemaParam;
            DB2Parameter completeNameParam;
            DB2Parameter schemaPropertiesParam;
            DB2Parameter decompositionParam;
            byte[] byDoc;
            int decomposition;
            string qualifiedName;
            string commentSql;

            if (this.ObjectNameWidget.ObjectNameControl.Text.Trim().Length == 0)
            {
                return false;
            }
            if (base.ParentDesigner == null)
            {
                connection = this.Connection;
            }
            else
            {
                objectArray = base.ParentDesigner.UserData;
                connection = objectArray[1] as VSConnection;
            }
            if ((base.ParentDesigner == null) || (base.ParentDesigner.Mode != IBMVSCodeGenerator.CodeGeneratorMode.ReadOnly))
            {
                try
                {
                    // A failure to open the connection is ignored here; it then surfaces as an
                    // exception from BeginTransaction and goes to the error path below.
                    if (connection.DbConnectionInst.State == ConnectionState.Closed)
                    {
                        connection.DbConnectionInst.Open();
                    }
                }
                catch
                {
                }
                try
                {
                    // Everything up to Commit runs in this transaction: XSR_REGISTER, each
                    // XSR_ADDSCHEMADOC, and XSR_COMPLETE.
                    this.objInstallTxn = (connection.DbConnectionInst as DB2Connection).BeginTransaction();
                    registerCommand = new DB2Command();
                    registerCommand.CommandType = CommandType.StoredProcedure;
                    registerCommand.CommandText = "SYSPROC.XSR_REGISTER";
                    registerCommand.Connection = connection.DbConnectionInst as DB2Connection;
                    schemaParam = new DB2Parameter();
                    schemaParam.DB2Type = DB2Type.VarChar;
                    // Schema and object ID are InputOutput so XSR_REGISTER can return the names it
                    // assigned when they were sent as null.
                    schemaParam.Direction = ParameterDirection.InputOutput;
                    objectIDParam = new DB2Parameter();
                    objectIDParam.DB2Type = DB2Type.VarChar;
                    objectIDParam.Direction = ParameterDirection.InputOutput;
                    nameSpaceParam = new DB2Parameter();
                    nameSpaceParam.DB2Type = DB2Type.VarChar;
                    nameSpaceParam.Direction = ParameterDirection.Input;
                    docParam = new DB2Parameter();
                    docParam.DB2Type = DB2Type.Blob;
                    docParam.Direction = ParameterDirection.Input;
                    propertiesParam = new DB2Parameter();
                    propertiesParam.DB2Type = DB2Type.Blob;
                    propertiesParam.Direction = ParameterDirection.Input;
                    if (this.ObjectNameWidget.ObjectSchemaControl.Text.Trim().Length != 0)
                    {
                        schemaParam.Value = this.ObjectNameWidget.ObjectSchemaControl.Text;
                    }
                    else
                    {
                        schemaParam.Value = null;
                    }
                    if (this.ObjectNameWidget.txtObjectID.Text.Trim().Length != 0)
                    {
                        objectIDParam.Value = this.ObjectNameWidget.txtObjectID.Text;
                    }
                    else
                    {
                        objectIDParam.Value = null;
                    }
                    if (this.ObjectNameWidget.txtNameSpace.Text.Trim().Length != 0)
                    {
                        nameSpaceParam.Value = this.ObjectNameWidget.txtNameSpace.Text;
                    }
                    else
                    {
                        nameSpaceParam.Value = null;
                    }
                    // Reads the primary schema document named in the header; a missing file
                    // throws, and the catch rolls the transaction back.
                    byDoc = this.ReadFileContent(this.ObjectNameWidget.ObjectNameControl.Text);
                    if (byDoc == null)
                    {
                        return false;
                    }
                    docParam.Value = byDoc;
                    propertiesParam.Value = null;
                    registerCommand.Parameters.Add(schemaParam);
                    registerCommand.Parameters.Add(objectIDParam);
                    registerCommand.Parameters.Add(nameSpaceParam);
                    registerCommand.Parameters.Add(docParam);
                    registerCommand.Parameters.Add(propertiesParam);
                    if (this.objInstallTxn != null)
                    {
                        registerCommand.Transaction = this.objInstallTxn;
                    }
                    registerCommand.ExecuteNonQuery();
                    // From here schemaParam carries the schema used for XSR_COMPLETE: the
                    // connection's current schema when the field is empty, else the typed text.
                    if ((connection.DataConn != null) && (this.ObjectNameWidget.ObjectSchemaControl.Text.Length == 0))
                    {
                        schemaParam.Value = connection.CurrentSchema;
                    }
                    else
                    {
                        schemaParam.Value = this.ObjectNameWidget.ObjectSchemaControl.Text;
                    }
                    // A blank object ID had XSR_REGISTER name the object: the rest of the
                    // registration and the comment go to that name.
                    if (this.ObjectNameWidget.txtObjectID.Text.Trim().Length == 0)
                    {
                        this.ObjectNameWidget.txtObjectID.Text = objectIDParam.Value.ToString();
                    }
                    objectIDParam.Value = this.ObjectNameWidget.txtObjectID.Text;
                    registerCommand = null;
                    this.RegisterSchema(connection);
                    commentCommand = new DB2Command();
                    commentCommand.CommandType = CommandType.Text;
                    commentCommand.Connection = connection.DbConnectionInst as DB2Connection;
                    decomposition = 0;
                    // The decomposition flag becomes 1 only when the control's text is "true" in
                    // any letter case, otherwise 0.
                    if (this.ObjectNameWidget.decomposeControl.Text.ToUpper() == "TRUE")
                    {
                        decomposition = 1;
                    }
                    commentCommand.CommandText = "CALL SYSPROC.XSR_COMPLETE(?,?,?,?)";
                    completeSchemaParam = commentCommand.Parameters.Add("RSCHEMA", DB2Type.VarChar);
                    completeNameParam = commentCommand.Parameters.Add("NAME", DB2Type.VarChar, 0x80);
                    // When the schema field is disabled, for example on OS390 or after a save,
                    // XSR_COMPLETE gets DBNull instead of a schema.
                    if (this.ObjectNameWidget.ObjectSchemaControl.Enabled)
                    {
                        completeSchemaParam.Value = schemaParam.Value;
                    }
                    else
                    {
                        completeSchemaParam.Value = System.DBNull.Value;
                    }
                    completeNameParam.Value = objectIDParam.Value;
                    schemaPropertiesParam = commentCommand.Parameters.Add("SCHEMAPROPERTIES", DB2Type.Blob);
                    schemaPropertiesParam.Value = System.DBNull.Value;
                    decompositionParam = commentCommand.Parameters.Add("USEDFORDECOMPOSITION", DB2Type.Integer);
                    decompositionParam.Value = decomposition;
                    if (this.objInstallTxn != null)
                    {
                        commentCommand.Transaction = this.objInstallTxn;
                    }
                    commentCommand.ExecuteNonQuery();
                    // Name used only in messages: schema "S1" and ID "PO" give "S1.PO"; with no
                    // schema it is just "PO". Errors raised before this point report an empty
                    // name.
                    if (this.ObjectNameWidget.ObjectSchemaControl.Text.Trim().Length > 0)
                    {
                        objectName = this.ObjectNameWidget.ObjectSchemaControl.Text.Trim() + "." + this.ObjectNameWidget.txtObjectID.Text.Trim();
                    }
                    else
                    {
                        objectName = this.ObjectNameWidget.txtObjectID.Text.Trim();
                    }
                    IBMVSDesigner.WriteOutput("DB2 XML Schema Repository:\n\rsuccesfully registered XML schema repository object " + objectName);
                    if (this.objInstallTxn != null)
                    {
                        this.objInstallTxn.Commit();
                    }
                }
                catch (Exception exception)
                {
                    MessageBox.Show(exception.Message + "\r\nError registering XML schema repository object " + objectName, "DB2 XML Schema Repository");
                    IBMVSDesigner.WriteOutput(exception.Message + "\n\rError registering XML schema repository object " + objectName);
                    try
                    {
                        // Rollback errors are reported separately so they do not hide the original
                        // failure, which is already shown.
                        if (this.objInstallTxn != null)
                        {
                            this.objInstallTxn.Rollback();
                        }
                    }
                    catch (Exception rollbackException)
                    {
                        MessageBox.Show(rollbackException.Message, "DB2 XML Schema Repository");
                        IBMVSDesigner.WriteOutput(rollbackException.Message);
                    }
                    return false;
                }
            }
            // The comment runs outside the transaction, after Commit, so a failure here leaves the
            // object registered but still returns false.
            try
            {
                if (this.ObjectNameWidget.ObjectComment.Trim().Length > 0)
                {
                    commentCommand = new DB2Command();
                    commentCommand.CommandType = CommandType.Text;
                    commentCommand.Connection = connection.DbConnectionInst as DB2Connection;
                    // The object is named through IdentifierFormatter and the text through
                    // FormatUserComment before it is quoted into the COMMENT statement, which is
                    // also written to the output pane.
                    qualifiedName = IdentifierFormatter.FormatQualifiedName(this.ObjectNameWidget.ObjectSchemaControl.Text, this.ObjectNameWidget.txtObjectID.Text, null);
                    commentSql = "COMMENT ON XSROBJECT ";
                    commentSql = commentSql + qualifiedName;
                    commentSql = commentSql + " IS '" + SQLIdentifierFormatter.FormatUserComment(this.ObjectNameWidget.ObjectCommentControl.Text) + "'";
                    commentCommand.CommandText = commentSql;
                    IBMVSDesigner.WriteOutput(commentSql);
                    commentCommand.ExecuteNonQuery();
                }
            }
            catch (Exception exception)
            {
                MessageBox.Show(exception.Message + "\r\nError adding comment to XML schema repository Object " + objectName, "DB2 XML Schema Repository");
                IBMVSDesigner.WriteOutput(exception.Message + "\n\rError adding comment to XML schema repository object " + objectName);
                return false;
            }
            // After a successful save, every registration input is disabled, the comment is
            // remembered, and the designer is switched to ReadOnly, so later saves only update the
            // comment.
            this.ObjectNameWidget.txtObjectID.Enabled = false;
            this.ObjectNameWidget.ObjectSchemaControl.Enabled = false;
            this.ObjectNameWidget.txtNameSpace.Enabled = false;
            this.ObjectNameWidget.fileSelectionWidget1.ObjectSelection.Enabled = false;
            this.objectDependencies.Enabled = false;
            this.ObjectNameWidget.decomposeControl.Enabled = false;
            this.SavedComment = this.ObjectNameWidget.ObjectCommentControl.Text;
            if (base.ParentDesigner != null)
            {
                base.ParentDesigner.Mode = IBMVSCodeGenerator.CodeGeneratorMode.ReadOnly;
            }
            this.RefreshServerExplorer();
            this.ObjectNameWidget.ObjectCommentControl.Focus();
            return true;
        }

        /// <summary>
        /// Shows the new object in Server Explorer and refreshes the connection there. With a
        /// ParentDesigner it uses that designer's hierarchy and DTE, and does nothing if the
        /// hierarchy is null. Without one it uses the DataViewAccessor and Dte fields. Command
        /// failures are swallowed, and the result is always 0.
        /// </summary>
        public int RefreshServerExplorer()
        {
            _DTE dte;
            if (base.ParentDesigner != null)
            {
                if (base.ParentDesigner.DataViewHierarchy != null)
                {
                    base.ParentDesigner.DataViewHierarchy.CreateObjectNode();
                    try
                    {
                        dte = base.ParentDesigner.GetTheDTEObject();
                        dte.ExecuteCommand("View.ServerExplorer", "");
                        dte.ExecuteCommand("OtherContextMenus.DatabaseConnection.Refresh", "");
                    }
                    catch
                    {
                    }
                }
                return 0;
            }
            if (this.DataViewAccessor != null)
            {
                this.DataViewAccessor.CreateObjectNode();
            }
            try
            {
                this.Dte.ExecuteCommand("View.ServerExplorer", "");
                this.Dte.ExecuteCommand("OtherContextMenus.DatabaseConnection.Refresh", "");
            }
            catch
            {
            }
            return 0;
        }

        /// <summary>
        /// Reads the whole file into one array sized from the stream length; the contents become
        /// the BLOB document parameter. A missing or unreadable path throws from the FileStream
        /// constructor.
        /// </summary>
        private byte[] ReadFileContent(string fileName)
        {
            byte[] content = null;
            FileStream stream = new FileStream(fileName, FileMode.Open, FileAccess.Read);
            content = new byte[stream.Length];
            stream.Read(content, 0, content.Length);
            stream.Close();
            return content;
        }

        /// <summary>
        /// Sets the help keyword, caches the parent connection's XML, and fills the schema list
        /// from the connection. When UserData slot 3 holds an editor window and the designer is not
        /// ReadOnly, it adopts that window and loads its saved schema. It also assigns hotkeys to
        /// both sections.
        /// </summary>
        protected override void OnLoadSections()
        {
            XSRDesigner designer;
            IBM.Data.Tools.IBMObjects.DataConn parentConnection;
            XmlDocument connectionDocument;
            object[] objectArray = null;
            VSConnection connection;
            ArrayList schemaList;
            IBM.Data.Tools.IBMObjects.DataConn dataConn;
            EnvDTE.Window schemaWindow;

            this.F1HelpKeyword = "vs.ibmdb.dsgnr.xmlschemareg";
            designer = base.ParentDesigner as XSRDesigner;
            if (designer != null)
            {
                parentConnection = (IBM.Data.Tools.IBMObjects.DataConn)designer.InputObject.Parent;
                if (parentConnection != null)
                {
                    connectionDocument = XmlObjectUtil.CreateXmlDocument(parentConnection);
                    if (connectionDocument != null)
                    {
                        this.tempXmlSchema = connectionDocument.InnerXml;
                    }
                }
            }
            objectArray = base.ParentDesigner.UserData;
            connection = objectArray[1] as VSConnection;
            schemaList = new ArrayList();
            dataConn = connection.DataConn;
            if ((dataConn != null) && (dataConn.VsConnInst != null))
            {
                // Schemas are listed only when the connection has a Visual Studio connection
                // instance; otherwise the schema list stays empty and the user types a schema.
                UIUtilities.GetListOfSchemas(dataConn, out schemaList);
                if (schemaList != null)
                {
                    for (int num = 0; num < schemaList.Count; num++)
                    {
                        this.ObjectNameWidget.ObjectSchemaControl.Items.Add(schemaList[num]);
                    }
                }
            }
            try
            {
                if (objectArray != null)
                {
                    schemaWindow = objectArray[3] as EnvDTE.Window;
                    // Taking the window from UserData sets IsDesignerActivated, so
                    // OnCloseDesignerView will not close this window.
                    if ((schemaWindow != null) && (base.ParentDesigner.Mode != IBMVSCodeGenerator.CodeGeneratorMode.ReadOnly))
                    {
                        this.IsDesignerActivated = true;
                        this.windowState = objectArray[3] as EnvDTE.Window;
                        this.loadEditedSchema();
                    }
                }
            }
            catch
            {
            }
            base.AssignTheSectionHotKey(CNLS.loadString("OBJNAME_WGT_VIEW_SECTION_RESULTDATA"), this.objectDependencies.CollapseExpandButton);
            base.AssignTheSectionHotKey(CNLS.loadString("OBJNAME_WGT_VIEW_SECTION_TITLE"), this.ObjectNameWidget.CollapseExpandButton);
        }

        public override void NLSize()
        {
            this.DesignerTitle = "XSR Registration";
        }

        private void onActivateChildWindow(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Fills the form from an existing repository object described by UserData. It does nothing
        /// when UserData is null or the designer is in Source mode. Slots used: 0 file, 2 object
        /// ID, 3 schema, 4 comment, 5 decomposition, 7 namespace and 8 decomposition. Slots 7 and 8
        /// are optional; if they are absent, the exception is swallowed.
        /// </summary>
        public override void FromObject(IBM.Data.Tools.IBMObjects.Core inputCoreObject)
        {
            object[] objectArray;
            objectArray = base.ParentDesigner.UserData;
            if (objectArray == null)
            {
                return;
            }
            if (base.ParentDesigner.Mode == IBMVSCodeGenerator.CodeGeneratorMode.Source)
            {
                return;
            }
            this.ObjectNameWidget.fileSelectionWidget1.FileName = objectArray[0].ToString();
            this.ObjectNameWidget.txtObjectID.Text = objectArray[2].ToString();
            this.ObjectNameWidget.ObjectSchemaControl.Text = objectArray[3].ToString();
            this.ObjectNameWidget.ObjectCommentControl.Text = objectArray[4].ToString();
            this.ObjectNameWidget.decomposeControl.Text = objectArray[5].ToString();
            this.ObjectNameWidget.OpenXSR(objectArray[0].ToString());
            this.ObjectNameWidget.txtObjectID.Enabled = false;
            this.ObjectNameWidget.ObjectSchemaControl.Enabled = false;
            this.ObjectNameWidget.txtNameSpace.Enabled = false;
            this.ObjectNameWidget.fileSelectionWidget1.ObjectSelection.Enabled = false;
            this.objectDependencies.Enabled = false;
            this.ObjectNameWidget.decomposeControl.Enabled = false;
            this.SavedComment = this.ObjectNameWidget.ObjectCommentControl.Text;
            this.ObjectNameWidget.decomposeControl.Enabled = false;
            try
            {
                // Slot 8, when present, overrides the decomposition value taken from slot 5.
                this.ObjectNameWidget.decomposeControl.Text = objectArray[8].ToString();
            }
            catch
            {
            }
            // ReadOnly mode makes a later SaveObject skip registration and only apply a changed
            // comment.
            base.ParentDesigner.Mode = IBMVSCodeGenerator.CodeGeneratorMode.ReadOnly;
            try
            {
                this.ObjectNameWidget.txtNameSpace.Text = objectArray[7].ToString();
            }
            catch
            {
            }
        }

        public void ResetView()
        {
        }

        public override void ToObject(IBM.Data.Tools.IBMObjects.Core inputCoreObject)
        {
        }

        /// <summary>
        /// Closes the editor window, with a save prompt, only when this view created it through
        /// openXMLSChemaZone; a window taken from UserData is left open.
        /// </summary>
        private void OnCloseDesignerView(object sender, IBMVSDesignerCloseEventArgs e)
        {
            if (windowState == null)
            {
                return;
            }
            if (IsDesignerActivated)
            {
                return;
            }
            windowState.Close(vsSaveChanges.vsSaveChangesPrompt);
        }

        private bool onDeactivateDesignerView(object sender, IBMVSDesignerActivateEventArgs newState)
        {
            return true;
        }

        /// <summary>
        /// Loads the schema being edited into the view, but only once its document has been saved.
        /// It returns early when there is no window or document, when the document is unsaved, or
        /// when the file's XML is empty. Otherwise it points the file selector at the document,
        /// repopulates the header and rebuilds the grid.
        /// </summary>
        private void loadEditedSchema()
        {
            XmlDocument document;
            string fullName;
            if (windowState == null)
            {
                return;
            }
            if (this.windowState.Document == null)
            {
                return;
            }
            if (!this.windowState.Document.Saved)
            {
                return;
            }
            fullName = "";
            fullName = this.windowState.Document.FullName;
            document = new XmlDocument();
            // A null XmlResolver keeps Load from fetching external resources referenced by the
            // document.
            document.XmlResolver = null;
            document.Load(fullName);
            if (document.InnerXml.Length == 0)
            {
                return;
            }
            this.ObjectNameWidget.fileSelectionWidget1.FileName = this.windowState.Document.FullName;
            this.ObjectNameWidget.PopulateComponent();
            this.updateView(this, new EventArgs());
        }

        /// <summary>
        /// Each activation of the designer retries loadEditedSchema, so a schema saved in the
        /// editor is picked up when the user returns to this view.
        /// </summary>
        private bool onActivateDesignerView(object sender, IBMVSDesignerActivateEventArgs newState)
        {
            this.loadEditedSchema();
            return true;
        }

        /// <summary>
        /// Opens a new XML Schema editor file through the DTE in UserData slot 2 and marks it
        /// unsaved, so loadEditedSchema ignores it until the user saves. Its window is then
        /// re-parented into this view.
        /// </summary>
        private void openXMLSChemaZone(object sender, EventArgs e)
        {
            object[] objectArray;
            objectArray = base.ParentDesigner.UserData;
            if (objectArray == null)
            {
                return;
            }
            this.Dte = objectArray[2] as _DTE;
            this.windowState = this.Dte.ItemOperations.NewFile(@"General\XML Schema", "", "");
            this.windowState.Document.Saved = false;
            XSRMainView.SetParent(this.windowState.HWnd, base.Handle);
        }

        /// <summary>
        /// Binds the grid to the header's included documents. The file-path column is writable in
        /// the data but not typed in the grid. Grid column 2 gets an ellipsis button, whose click
        /// goes to browseButtonClicked. The section is passed to Collapse with false only when
        /// there are rows.
        /// </summary>
        private void updateView(object sender, EventArgs e)
        {
            this.objectDependencies.DataSource = this.ObjectNameWidget.IncludedDocuments;
            this.objectDependencies.Grid.ExtendLastCol = true;
            this.objectDependencies.DataSource.Columns[1].ReadOnly = false;
            this.objectDependencies.Grid.AllowEditing = true;
            this.objectDependencies.Grid.Cols[1].AllowEditing = false;
            this.objectDependencies.Grid.Cols[2].AllowEditing = true;
            this.objectDependencies.Grid.Cols[2].ComboList = "...";
            if (this.objectDependencies.DataSource.Rows.Count > 0)
            {
                base.Collapse(this.objectDependencies, false);
            }
        }

        public delegate void SimpleEventHandler(object sender, EventArgs e);
    }
}
