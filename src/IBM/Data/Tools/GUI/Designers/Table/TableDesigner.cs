/*
 * Runs a table designer: it names seven editor views, asks the connection's providers for DROP,
 * CREATE, ALTER, GRANT/REVOKE and COMMENT DDL for the edited table, and updates the in-memory
 * table after a script succeeds. The edited object (InputObject) and its unedited copy
 * (OriginalInputObject) are handled as TableObject2 values, and their parent DataConn supplies the
 * providers through VsConnInst. ViewChanged is shared state indexed in the same order as the
 * views. When a view's flag is still false, CREATE and ALTER generation first pull that view's
 * data into the table. InitializeDesigner wires the script events so the views are told before a
 * script, when it is shown, and after it succeeds; a success also drops deleted items from the
 * model and resets added ones.
 */
using System;
using System.Collections;
using System.IO;
using System.Windows.Forms;
using IBM.Data.Tools.db2vcmui;
using IBM.Data.Tools.db2vcmui.nongui;
using IBM.Data.Tools.db2vcxml;
using IBM.Data.Tools.Utilities.Common;
using IBM.Data.Tools.Extension.Common;
using IBM.Data.Tools.Provider.Common;
using IBM.Data.Tools.IBMObjects;
using IBM.Data.Tools.GUI.Designers;
using IBM.Data.Tools.GUI.Designers.Triggers;
namespace IBM.Data.Tools.GUI.Designers.Table
{
    /// <summary>
    /// Fills in the table-specific hooks of IBMVSScriptDesigner. The fixed view indices used
    /// throughout follow the pair order returned by GetDesignerViews.
    /// </summary>
    public class TableDesigner : IBMVSScriptDesigner
    {

        #region Defintion Area

        public delegate void GenericEventHandler(
            Object sender,
            EventArgs e);

        /// <summary>
        /// Receives the out value of DesignerSettingsLoader.GetStatementTerminator during
        /// InitializeDesigner.
        /// </summary>
        public string ConfigPath;
        /// <summary>
        /// One flag per designer view, indexed like ListOfDesignerViews (0 columns, 1 keys, 2
        /// indexes, 3 XML indexes, 4 check constraints, 5 triggers, 6 authorization). It is also
        /// handed to IsModified in IsDesignerDirty. A false flag makes the Generate methods load
        /// that view's data into the table. For views 2 to 6 they then set the flag, so the load
        /// happens once.
        /// </summary>
        public bool[] ViewChanged;
        /// <summary>
        /// Set to true at the end of HandleSuccessfulScriptExecution, unless that method returns
        /// early for a non-table input.
        /// </summary>
        public bool ScriptApplied;

        #endregion Defintion Area

        #region Constructor Area
        public TableDesigner()
        {

            // The XML root tag and the manager ID are the same literal.
            this.XMLManagerRootTagName = "TABLE";
            this.ManagerID = "TABLE";
            // Seven entries, one for each view pair in GetDesignerViews. All start false, so the
            // first generation loads every view it checks.
            ViewChanged = new bool[7];
            ScriptApplied = false;
        }
        #endregion Constructor Area

        #region protected circuit Area

        protected override void InitializeDesigner(object[] pInitializeObject)
        {
            VSTrace.EnterIf(VSTrace.GetTraceSwitch(VSComponent.Designer).TraceInfo);

            #region parameter checkiing
            // A null argument is rejected before any handler is wired, so in that case the
            // designer has no script event handlers.
            if (pInitializeObject == null)
            {
                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.Designer).TraceError, "ArgumentException: DesignerInitializer");
                throw new ArgumentException("DesignerInitializer");
            }
            #endregion parameter checking

            // Only the out parameter is used; it lands in the public ConfigPath field.
            DesignerSettingsLoader.GetStatementTerminator(out this.ConfigPath);

            // Four events are routed here: after-execute to the empty HandleScriptExecuteAfter,
            // before-execute and show-script to the view fan-outs, and successful execution to the
            // model update. Each is added with +=.
            this.OnExecuteAfterScriptHandler += new ScriptEventHandler(
                HandleScriptExecuteAfter);
            this.OnExecuteBeforeScriptHandler += new ScriptEventHandler(
                NotifyViewsBeforeScript);
            this.OnSuccessfulScriptExecutionHandler += new ScriptEventHandler(
                HandleSuccessfulScriptExecution);
            this.OnShowScriptHandler += new ScriptEventHandler(
                NotifyViewsShowScript);

            // Makes sure DB2DesignerGraphics has its instance once the designer is initialized.
            DB2DesignerGraphics.EnsureInstance();

            VSTrace.ExitIf(VSTrace.GetTraceSwitch(VSComponent.Designer).TraceInfo);
        }

        protected override void InitializeSqlAnalyzer(string srvrType)
        {
            // The parent is cast directly, so a parent of another type throws
            // InvalidCastException. A null parent passes the cast and is caught by the check
            // below.
            DataConn dataConn = (DataConn)this.InputObject.Parent;
            if (dataConn == null)
            {
                // With no connection or no VsConnInst, SQLAnalyzer is left as it was and no error
                // is raised.
                return;
            }
            if (dataConn.VsConnInst == null)
            {
                return;
            }
            // The analyzer is built from the XML description of the connection instance.
            this.SQLAnalyzer =
                new DB2SQLParserAnalyzer(dataConn.VsConnInst.GetXml());
        }

        protected override void SetDefaultView()
        {
            // Index 0 holds the columns view, the first pair in GetDesignerViews. The as cast
            // gives null if that entry is not an IBMVSDesignerView.
            this.DefaultView = this.ListOfDesignerViews[0] as IBMVSDesignerView;
        }

        protected override ArrayList GetDesignerViews()
        {
            // The list is flat and alternates assembly path and type name, so seven views give
            // fourteen entries.
            ArrayList al = new ArrayList();

            VSTrace.EnterIf(VSTrace.GetTraceSwitch(VSComponent.Designer).TraceInfo);

            // Every view type is loaded from the same assembly in the tools folder.
            string sAssemblyPath = Path.Combine(
                ExtensionUtil.ToolsLocation,
                "LandaNex.dll");

            al.Add(sAssemblyPath);
            // Keep this order in step with the fixed indices: the Generate methods cast
            // ListOfDesignerViews[0] to TableColumnsView, [1] to TableKeysView, and so on up to
            // [6] for AuthorizationView, and ViewChanged uses the same positions.
            al.Add("IBM.Data.Tools.GUI.Designers.Table.TableColumnsView");
            al.Add(sAssemblyPath);
            al.Add("IBM.Data.Tools.GUI.Designers.Table.TableKeysView");
            al.Add(sAssemblyPath);
            al.Add("IBM.Data.Tools.GUI.Designers.Table.TableIndexView");
            al.Add(sAssemblyPath);
            al.Add("IBM.Data.Tools.GUI.Designers.Table.TableXMLIndexView");
            al.Add(sAssemblyPath);
            al.Add("IBM.Data.Tools.GUI.Designers.Table.TableCheckConstraintsView");
            al.Add(sAssemblyPath);
            al.Add("IBM.Data.Tools.GUI.Designers.Triggers.TriggersView");
            al.Add(sAssemblyPath);
            al.Add("IBM.Data.Tools.GUI.Designers.AuthorizationView");

            VSTrace.ExitIf(VSTrace.GetTraceSwitch(VSComponent.Designer).TraceInfo);
            return al;
        }

        /// <summary>
        /// Asks the connection's TablesFolderProvider for DROP DDL of the edited table. A
        /// VSCreateDDLException is logged and thrown again as a new exception carrying the same
        /// message and DDL. Any other exception is logged and swallowed, and the caller gets null.
        /// </summary>
        protected override string GenerateDropStatement()
        {
            string sResult;
            sResult = null;
            try
            {
                VSTrace.EnterIf(VSTrace.GetTraceSwitch(VSComponent.Designer).TraceInfo);

                TableObject2 refTable = this.InputObject as TableObject2;
                // A non-table input returns null before the exit trace is written.
                if (refTable == null)
                {
                    VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.Designer).TraceError, "Table object is null ");
                    return null;
                }

                // The parent and VsConnInst are used without a null check here. A failure on
                // either lands in the general catch, and the method returns null.
                DataConn dataConn = refTable.Parent as DataConn;

                VSTable refTableProvider = dataConn.VsConnInst.TablesFolderProvider;
                sResult = refTableProvider.GetDropDDL(refTable);
            }
            catch (VSCreateDDLException e)
            {
                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.Designer).TraceError, e.Message);
                VsaiDB2Trace.FncData(161, 1, e.Message);
                throw new VSCreateDDLException(e.Message, e.DDL);
            }
            catch (Exception e)
            {
                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.Designer).TraceError, "Error in Code generation for drop");
                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.Designer).TraceError, e.Message);
                VsaiDB2Trace.FncData(161, 2, e.Message);
            }
            // The result, null included, is written under the error trace switch.
            VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.Designer).TraceError, sResult);
            return sResult;
        }

        /// <summary>
        /// Pushes view data not yet applied into the edited table, asks the provider for CREATE
        /// DDL, then turns any pending keys-view validation text into a VSCreateDDLException. It
        /// returns null when the input is not a TableObject2, when the parent is not a DataConn, or
        /// when the provider is null. Other exceptions are logged and also leave null.
        /// </summary>
        protected override string GenerateCreateStatement()
        {
            string sResult;

            DataConn dataConn;
            TableObject2 refTable;
            TableColumnsView tblView;
            AuthorizationView AuView;

            sResult = null;
            try
            {
                VSTrace.EnterIf(VSTrace.GetTraceSwitch(VSComponent.Designer).TraceInfo);

                refTable = this.InputObject as TableObject2;
                if (refTable == null)
                {
                    VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.Designer).TraceError, "Table object is null ");
                    return null;
                }

                dataConn = refTable.Parent as DataConn;
                if (dataConn != null)
                {
                    VSTable tProvider = dataConn.VsConnInst.TablesFolderProvider;
                    if (tProvider != null)
                    {
                        // The columns view is applied and saved into the table whenever flag 0 is
                        // false. This method never sets that flag, so the columns are pushed again
                        // on each call until ViewChanged[0] becomes true.
                        if (!ViewChanged[0])
                        {
                            tblView = this.ListOfDesignerViews[0] as TableColumnsView;
                            tblView.ApplyColumnChanges(new object());
                            tblView.SaveColumnsToTable(refTable);
                        }
                        // Authorization is read from the original object and written into the
                        // edited table once. The flag is set before the calls, so it stays true
                        // even if FromObject or WriteToObject throws.
                        if (!ViewChanged[6])
                        {
                            ViewChanged[6] = true;
                            AuView = this.ListOfDesignerViews[6] as AuthorizationView;
                            AuView.FromObject(this.OriginalInputObject);
                            AuView.WriteToObject(refTable);
                        }
                        // The DDL is built only after the column and authorization data have been
                        // copied into refTable.
                        sResult = tProvider.GetCreateDDL(refTable);
                    }
                }
            }
            catch (VSCreateDDLException e)
            {
                string errorMessage = e.Message;
                // The Count check guards the read of index 1, the keys view. The as cast gives
                // null if that slot holds another view type.
                if (this.ListOfDesignerViews.Count > 2)
                {
                    TableKeysView tkv = this.ListOfDesignerViews[1] as TableKeysView;
                    if (tkv != null)
                    {
                        // Keys-view errors are appended to the provider's message and then
                        // cleared. That way they are reported once, and the check after the try
                        // does not throw them a second time.
                        if ((tkv.ValidationErrors_KeysView != null) && tkv.ValidationErrors_KeysView.Trim().Length != 0)
                        {
                            errorMessage += " \r\n " + tkv.ValidationErrors_KeysView.Trim() + " \r\n ";
                            tkv.ValidationErrors_KeysView = "";
                        }
                    }
                }

                // Wraps the message in localized banner lines. With message M the text reads "* H
                // T *", a line break, M, a line break, then "* R T *", where H, R and T are the
                // header, trailer and table-designer strings from CNLS.
                string uErrorMessage = "* "
                    + CNLS.loadString("USER_ERROR_DESIGNER_HEADER") + " " + CNLS.loadString("USER_ERROR_TABLEDESIGNER") + " *\r\n"
                    + errorMessage
                    + "\r\n* " + CNLS.loadString("USER_ERROR_DESIGNER_TRAILER")
                    + " " + CNLS.loadString("USER_ERROR_TABLEDESIGNER") + " *";

                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.Designer).TraceError, uErrorMessage);
                VsaiDB2Trace.FncData(162, 1, uErrorMessage);
                // The DDL carried by the caught exception travels with the new one, so the caller
                // still sees the partial script.
                throw new VSCreateDDLException(uErrorMessage, e.DDL);
            }
            catch (Exception e)
            {
                // Other exceptions are only logged. sResult keeps whatever it held, which is null
                // unless GetCreateDDL had already returned.
                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.Designer).TraceError, "Error in Code generation for create");
                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.Designer).TraceError, e.Message);
                VsaiDB2Trace.FncData(162, 2, e.Message);
            }

            // This check runs even when the try succeeded. Pending keys-view errors make the call
            // throw, with the generated DDL attached, after the text has been cleared, so the next
            // call starts clean.
            if (this.ListOfDesignerViews.Count > 2)
            {
                TableKeysView tkv = this.ListOfDesignerViews[1] as TableKeysView;
                if (tkv != null && tkv.ValidationErrors_KeysView != null && tkv.ValidationErrors_KeysView.Trim().Length != 0)
                {
                    // For error text "  A  " the message becomes " \r\n A \r\n ", the same form
                    // used when merging into a provider error.
                    string sError = " \r\n " + tkv.ValidationErrors_KeysView.Trim() + " \r\n ";
                    VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.Designer).TraceError, "Error in Keys View: ");
                    VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.Designer).TraceError, sError);
                    tkv.ValidationErrors_KeysView = "";
                    throw new VSCreateDDLException(sError, sResult);
                }
            }

            VSTrace.ExitIf(VSTrace.GetTraceSwitch(VSComponent.Designer).TraceInfo);
            return sResult;
        }

        /// <summary>
        /// Produces ALTER DDL by comparing OriginalInputObject with the edited InputObject, but
        /// only when IsDesignerDirty returns 1; otherwise sResult stays null. Before the
        /// comparison, each view whose flag is still false is loaded from the original object and
        /// copied into the edited table. Error handling and the keys-view post-check match
        /// GenerateCreateStatement.
        /// </summary>
        protected override string GenerateAlterStatement()
        {
            string sResult;

            DataConn dataConn;
            TableObject2 originalTable;
            TableObject2 modifiedTable;
            TableColumnsView tblView;
            AuthorizationView AuView;

            TableIndexView indView;
            TableXMLIndexView xmlView;
            TableCheckConstraintsView checkView;
            TableKeysView tkv;
            TriggersView Tview;

            sResult = null;
            try
            {
                VSTrace.EnterIf(VSTrace.GetTraceSwitch(VSComponent.Designer).TraceInfo);

                modifiedTable = this.InputObject as TableObject2;
                originalTable = this.OriginalInputObject as TableObject2;
                // Both objects must be tables. If either is missing, the method returns null
                // without tracing an exit.
                if (modifiedTable == null || originalTable == null)
                {
                    return null;
                }

                dataConn = modifiedTable.Parent as DataConn;
                VSTable tProvider = dataConn.VsConnInst.TablesFolderProvider;

                // IsDesignerDirty calls base.ReSetTheObject before comparing, so that reset
                // happens before any view data is copied below.
                if (IsDesignerDirty() == 1)
                {
                    // Unlike the create path, the columns view is only applied here;
                    // SaveColumnsToTable is not called, and flag 0 is again left unset.
                    if (!ViewChanged[0])
                    {
                        tblView = this.ListOfDesignerViews[0] as TableColumnsView;
                        tblView.ApplyColumnChanges(new object());
                    }
                    if (!ViewChanged[6])
                    {
                        ViewChanged[6] = true;
                        AuView = this.ListOfDesignerViews[6] as AuthorizationView;
                        AuView.FromObject(this.OriginalInputObject);
                        AuView.WriteToObject(modifiedTable);
                    }
                    // Indexes, XML indexes, check constraints and triggers follow one pattern: set
                    // the flag, load the view from the original object, then copy into the edited
                    // table through that view's own method.
                    if (!ViewChanged[2])
                    {
                        ViewChanged[2] = true;
                        indView = this.ListOfDesignerViews[2] as TableIndexView;
                        indView.FromObject(this.OriginalInputObject);
                        indView.LoadIndexes(modifiedTable);
                    }
                    if (!ViewChanged[3])
                    {
                        ViewChanged[3] = true;
                        xmlView = this.ListOfDesignerViews[3] as TableXMLIndexView;
                        xmlView.FromObject(this.OriginalInputObject);
                        xmlView.LoadFromObject(modifiedTable);
                    }
                    if (!ViewChanged[4])
                    {
                        ViewChanged[4] = true;
                        checkView = this.ListOfDesignerViews[4] as TableCheckConstraintsView;
                        checkView.FromObject(this.OriginalInputObject);
                        checkView.CloneConstraints(modifiedTable);
                    }
                    if (!ViewChanged[5])
                    {
                        ViewChanged[5] = true;
                        Tview = this.ListOfDesignerViews[5] as TriggersView;
                        Tview.FromObject(this.OriginalInputObject);
                        Tview.SaveTriggers(modifiedTable);
                    }
                    // The provider receives the original and edited tables together.
                    sResult = tProvider.GetAlterDDL(originalTable, modifiedTable);
                }
            }
            catch (VSCreateDDLException e)
            {
                string errorMessage = e.Message;
                // This is the same keys-view merge and banner wrapping as in
                // GenerateCreateStatement.
                if (this.ListOfDesignerViews.Count > 2)
                {
                    tkv = this.ListOfDesignerViews[1] as TableKeysView;
                    if (tkv != null)
                    {
                        if ((tkv.ValidationErrors_KeysView != null) && tkv.ValidationErrors_KeysView.Trim().Length != 0)
                        {
                            errorMessage += " \r\n " + tkv.ValidationErrors_KeysView.Trim() + " \r\n ";
                            tkv.ValidationErrors_KeysView = "";
                        }
                    }
                }

                string uErrorMessage = "* "
                    + CNLS.loadString("USER_ERROR_DESIGNER_HEADER")
                    + " "
                    + CNLS.loadString("USER_ERROR_TABLEDESIGNER")
                    + " *\r\n"
                    + errorMessage
                    + "\r\n* "
                    + CNLS.loadString("USER_ERROR_DESIGNER_TRAILER")
                    + " "
                    + CNLS.loadString("USER_ERROR_TABLEDESIGNER")
                    + " *";

                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.Designer).TraceError, uErrorMessage);
                VsaiDB2Trace.FncData(163, 1, uErrorMessage);
                throw new VSCreateDDLException(uErrorMessage, e.DDL);

            }
            catch (Exception e)
            {
                // Non-DDL exceptions, including a null connection reached through dataConn, are
                // logged and give null.
                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.Designer).TraceError, "Error in code generation for alter");
                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.Designer).TraceError, e.Message);
                VsaiDB2Trace.FncData(163, 2, e.Message);
            }

            // This is the same post-check as in GenerateCreateStatement. Pending keys-view errors
            // are thrown with the ALTER DDL attached after being cleared.
            if (this.ListOfDesignerViews.Count > 2)
            {
                tkv = this.ListOfDesignerViews[1] as TableKeysView;
                if (tkv != null && tkv.ValidationErrors_KeysView != null && tkv.ValidationErrors_KeysView.Trim().Length != 0)
                {
                    string sError = " \r\n " + tkv.ValidationErrors_KeysView.Trim() + " \r\n ";
                    VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.Designer).TraceError, "Error in Keys View: ");
                    VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.Designer).TraceError, sError);
                    tkv.ValidationErrors_KeysView = "";
                    throw new VSCreateDDLException(sError, sResult);
                }
            }

            VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.Designer).TraceError, sResult);
            return sResult;
        }

        /// <summary>
        /// Builds grant and revoke statements through the connection's PrivilegeTableObjectProvider
        /// when it is a VSPrivilegeTable. In CREATE mode only the edited table's privileges are
        /// passed. In ALTER mode the original and edited privilege sets are passed together. In any
        /// other mode the result is null.
        /// </summary>
        protected override string GenerateGrantStatement()
        {
            string sResult;

            TableObject2 table = this.InputObject as TableObject2;
            TableObject2 originalTable = this.OriginalInputObject as TableObject2;
            // Only the edited table is checked here. A null originalTable in ALTER mode fails
            // inside the try, is logged, and gives null.
            if (table == null)
            {
                return null;
            }
            DataConn dataConn = table.Parent as DataConn;

            sResult = null;
            try
            {
                VSTrace.EnterIf(VSTrace.GetTraceSwitch(VSComponent.Designer).TraceInfo);

                if (dataConn != null)
                {
                    // The as cast gives null for a provider of another type, and then no statement
                    // is produced.
                    VSPrivilegeTable tProvider = dataConn.VsConnInst.PrivilegeTableObjectProvider as VSPrivilegeTable;
                    if (tProvider != null)
                    {
                        if (this.Mode == IBMVSCodeGenerator.CodeGeneratorMode.CREATE)
                        {
                            sResult = tProvider.GetGrantRevokeStatement(((SchemaObject2)table).Privileges(), table);
                        }
                        else if (this.Mode == IBMVSCodeGenerator.CodeGeneratorMode.ALTER)
                        {
                            sResult = tProvider.GetGrantRevokeStatement(((SchemaObject2)originalTable).Privileges(), ((SchemaObject2)table).Privileges(), table);
                        }
                    }
                }
            }
            catch (VSCreateDDLException e)
            {
                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.Designer).TraceError, e.Message);
                VsaiDB2Trace.FncData(164, 1, e.Message);
                throw new VSCreateDDLException(e.Message, e.DDL);
            }
            catch (System.Exception e)
            {
                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.Designer).TraceError, "Error in code generation for privileges");
                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.Designer).TraceError, e.Message);
                VsaiDB2Trace.FncData(164, 2, e.Message);
            }

            VSTrace.ExitIf(VSTrace.GetTraceSwitch(VSComponent.Designer).TraceInfo);
            return sResult;
        }

        /// <summary>
        /// In ALTER mode the work goes to GenerateAlterComments. Its value is returned from inside
        /// the try, so this method's exit trace is skipped. Otherwise comments are generated for
        /// the edited table alone.
        /// </summary>
        protected override string GenerateCommentStatement()
        {
            string sResult;

            sResult = null;
            try
            {
                VSTrace.EnterIf(VSTrace.GetTraceSwitch(VSComponent.Designer).TraceInfo);

                if (this.Mode == IBMVSCodeGenerator.CodeGeneratorMode.ALTER)
                {
                    return GenerateAlterComments();
                }

                TableObject2 table = this.InputObject as TableObject2;
                // table is not checked for null. A non-table input throws inside the try, the
                // general catch logs it, and the method returns null.
                DataConn dataConn = table.Parent as DataConn;
                if (dataConn != null)
                {
                    VSTable tProvider = dataConn.VsConnInst.TablesFolderProvider;
                    if (tProvider != null)
                    {
                        sResult = tProvider.GetComments(table);
                    }
                }
            }
            catch (VSCreateDDLException e)
            {
                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.Designer).TraceError, e.Message);
                VsaiDB2Trace.FncData(165, 1, e.Message);
                throw new VSCreateDDLException(e.Message, e.DDL);
            }
            catch (System.Exception e)
            {
                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.Designer).TraceError, e.StackTrace);
                VsaiDB2Trace.FncData(165, 2, e.Message);
            }

            VSTrace.ExitIf(VSTrace.GetTraceSwitch(VSComponent.Designer).TraceInfo);
            return sResult;
        }

        /// <summary>
        /// Asks the provider for comment statements from the original and edited tables together.
        /// If either table is missing, the method returns null and skips the exit trace. Non-DDL
        /// failures are logged by stack trace and give null.
        /// </summary>
        protected string GenerateAlterComments()
        {
            string sResult;

            sResult = null;
            try
            {
                VSTrace.EnterIf(VSTrace.GetTraceSwitch(VSComponent.Designer).TraceInfo);

                TableObject2 table = this.InputObject as TableObject2;
                TableObject2 originalTable = this.OriginalInputObject as TableObject2;
                if (table == null || originalTable == null)
                {
                    return null;
                }

                DataConn dataConn = table.Parent as DataConn;
                if (dataConn != null)
                {
                    VSTable tProvider = dataConn.VsConnInst.TablesFolderProvider;
                    if (tProvider != null)
                    {
                        sResult = tProvider.GetComments(originalTable, table);
                    }
                }
            }
            catch (VSCreateDDLException e)
            {
                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.Designer).TraceError, e.Message);
                VsaiDB2Trace.FncData(166, 1, e.Message);
                throw new VSCreateDDLException(e.Message, e.DDL);
            }
            catch (System.Exception e)
            {
                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.Designer).TraceError, e.StackTrace);
                VsaiDB2Trace.FncData(166, 2, e.StackTrace);
            }

            VSTrace.ExitIf(VSTrace.GetTraceSwitch(VSComponent.Designer).TraceInfo);
            return sResult;
        }

        #endregion protected circuit Area

        #region private circuit Area

        /// <summary>
        /// Searches the views by type rather than by fixed index, and reloads only the first
        /// TableIndexView from the edited table. A null table, or no such view, does nothing.
        /// </summary>
        private void UpdateIndexView()
        {
            TableObject2 table = this.InputObject as TableObject2;
            if (table == null)
            {
                return;
            }
            for (int i = 0; i < this.ListOfDesignerViews.Count; i++)
            {
                TableIndexView indView = this.ListOfDesignerViews[i] as TableIndexView;
                if (indView != null)
                {
                    indView.LoadIndexes(table);
                    return;
                }
            }
        }

        /// <summary>
        /// This is the same search as UpdateIndexView, but for the first TableXMLIndexView, which
        /// is refreshed through RefreshIndexes.
        /// </summary>
        private void UpdateXMLIndexView()
        {
            TableObject2 table = this.InputObject as TableObject2;
            if (table == null)
            {
                return;
            }
            for (int i = 0; i < this.ListOfDesignerViews.Count; i++)
            {
                TableXMLIndexView xmlView = this.ListOfDesignerViews[i] as TableXMLIndexView;
                if (xmlView != null)
                {
                    xmlView.RefreshIndexes(table);
                    return;
                }
            }
        }

        /// <summary>
        /// Hooked to the after-execute event in InitializeDesigner. Its body is empty; the
        /// post-script work runs in HandleSuccessfulScriptExecution.
        /// </summary>
        public void HandleScriptExecuteAfter(Object sender, IBMVSScriptEventArgs e)
        {
        }

        /// <summary>
        /// After a successful CREATE or ALTER, this brings the in-memory model up to the state of
        /// the database (the designer goes on in Alter mode after a CREATE, so that the next change
        /// deploys alone). Deleted items are dropped, added items are reset to no pending action, and
        /// the index views are reloaded. The views are then notified and ScriptApplied is set, in
        /// every mode.
        /// </summary>
        public void HandleSuccessfulScriptExecution(Object sender, IBMVSScriptEventArgs e)
        {
            // Only CREATE and ALTER update the model. In any other mode, only the view
            // notification and the ScriptApplied flag run.
            if (this.Mode == IBMVSCodeGenerator.CodeGeneratorMode.ALTER || this.Mode == IBMVSCodeGenerator.CodeGeneratorMode.CREATE)
            {
                TableObject2 table = this.InputObject as TableObject2;
                if (table == null)
                {
                    // A non-table input returns here. That skips NotifyViewsAfterScript and leaves
                    // ScriptApplied unchanged.
                    return;
                }

                // Columns and constraints are cleaned up before the views reload. The keys and
                // index views then read a model where deleted entries are gone and added ones
                // carry ACTION_NONE.
                MarkColumnsForDeletion();
                MarkConstraintsForDeletion();
                // The keys view shows the keys as they now are on the server, as after reopening.
                this.GetView(1).FromObject(table);
                // The index views are found by type, so they reload even if their list position
                // shifts.
                UpdateIndexView();
                UpdateXMLIndexView();
                ((TableWithColumns)table).MarkColumnsAndTriggersDeployed();
                ((SchemaObject2)table).MarkDeployed();

                DataConn dataConn = null;
                if (this.InputObject != null && this.InputObject.Parent != null)
                {
                    dataConn = this.InputObject.Parent as DataConn;
                }

                // A missing connection or VsConnInst skips the privilege step entirely.
                if (dataConn != null && dataConn.VsConnInst != null)
                {
                    for (int i = 0; i < this.ListOfDesignerViews.Count; i++)
                    {
                        AuthorizationView authView = this.ListOfDesignerViews[i] as AuthorizationView;
                        if (authView == null)
                        {
                            continue;
                        }
                        // If the connection supports FeaturePrivileges, each authorization view
                        // clears its identifier row checks. Otherwise the view is disabled
                        // instead.
                        if (dataConn.VsConnInst.ListOfFeatures.IsFeatureSupported(ProviderFeature.FeaturePrivileges))
                        {
                            authView.UncheckIdentifierRows();
                        }
                        else
                        {
                            ((IBMVSDesignerView)this.ListOfDesignerViews[i]).Enabled = false;
                        }
                    }
                }
            }
            // This runs after the model update, so each view's AfterExecuteScriptMethod sees the
            // cleaned table.
            NotifyViewsAfterScript(sender, e);
            this.ScriptApplied = true;
        }

        /// <summary>
        /// Walks the column map once. Entries flagged ACTION_DELETE are collected by key,
        /// ACTION_ADD entries are reset to ACTION_NONE, other flags are left alone, and null
        /// entries are skipped. Flags are compared as enum name strings, for example
        /// "ACTION_DELETE". Any exception is logged and swallowed, and the caller goes on.
        /// </summary>
        private void MarkColumnsForDeletion()
        {
            try
            {
                VSTrace.EnterIf(VSTrace.GetTraceSwitch(VSComponent.Designer).TraceInfo);

                TableObject2 table = this.InputObject as TableObject2;
                if (table == null)
                {
                    VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.Designer).TraceError, "Table object is null ");
                    return;
                }

                IEnumerator etr = table.ListOfColumns.Keys.GetEnumerator();
                // Keys are only collected during the walk, so the key collection is not changed
                // while it is being enumerated.
                ArrayList removedColumnNamesArr = new ArrayList();

                while (etr.MoveNext())
                {
                    ColumnObject column = table.ListOfColumns[etr.Current] as ColumnObject;
                    if (column == null)
                    {
                        continue;
                    }
                    if (((ColumnEntry)column).ActionFlagName() == SchemaObject2.ACTION_FLAG.ACTION_DELETE.ToString())
                    {
                        removedColumnNamesArr.Add(etr.Current);
                    }
                    else if (((ColumnEntry)column).ActionFlagName() == SchemaObject2.ACTION_FLAG.ACTION_ADD.ToString())
                    {
                        ((ColumnEntry)column).ActionFlagName(SchemaObject2.ACTION_FLAG.ACTION_NONE.ToString());
                    }
                }

                // Removal happens after the walk. If the map held columns A (delete), B (add) and
                // C (none), A is removed, B becomes ACTION_NONE and C is untouched.
                for (int i = 0; i < removedColumnNamesArr.Count; i++)
                {
                    table.ListOfColumns.Remove(removedColumnNamesArr[i]);
                }
            }
            catch (Exception e)
            {
                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.Designer).TraceError, e.Message);
                VsaiDB2Trace.FncData(167, 1, e.StackTrace);
            }

            VSTrace.ExitIf(VSTrace.GetTraceSwitch(VSComponent.Designer).TraceInfo);
        }

        /// <summary>
        /// Applies the same delete and add cleanup as MarkColumnsForDeletion to three maps in turn:
        /// keys, foreign keys, then check constraints. Flags are read through GetActionFlag and
        /// SetActionFlag. All three share one try, so an exception in an earlier map stops the
        /// later ones from being processed.
        /// </summary>
        private void MarkConstraintsForDeletion()
        {
            try
            {
                VSTrace.EnterIf(VSTrace.GetTraceSwitch(VSComponent.Designer).TraceInfo);

                TableObject2 table = this.InputObject as TableObject2;
                if (table == null)
                {
                    VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.Designer).TraceError, "Table object is null ");
                    return;
                }

                IEnumerator etr = table.listOfKeys.Keys.GetEnumerator();
                ArrayList removedKeyNamesArr = new ArrayList();
                while (etr.MoveNext())
                {
                    KeyDefinition key = table.listOfKeys[etr.Current] as KeyDefinition;
                    if (key == null)
                    {
                        continue;
                    }
                    if (((SchemaObject2)key).GetActionFlag() == SchemaObject2.ACTION_FLAG.ACTION_DELETE.ToString())
                    {
                        removedKeyNamesArr.Add(etr.Current);
                    }
                    else if (((SchemaObject2)key).GetActionFlag() == SchemaObject2.ACTION_FLAG.ACTION_ADD.ToString())
                    {
                        ((SchemaObject2)key).SetActionFlag(SchemaObject2.ACTION_FLAG.ACTION_NONE.ToString());
                    }
                }
                // Each map gets its own key list, and its removals run before the next map is
                // walked.
                for (int i = 0; i < removedKeyNamesArr.Count; i++)
                {
                    table.listOfKeys.Remove(removedKeyNamesArr[i]);
                }

                IEnumerator etr1 = table.listOfForeignKeys.Keys.GetEnumerator();
                ArrayList removedForeignKeyNamesArr = new ArrayList();
                while (etr1.MoveNext())
                {
                    ForeignKeyObject fkInTable = table.listOfForeignKeys[etr1.Current] as ForeignKeyObject;
                    if (fkInTable == null)
                    {
                        continue;
                    }
                    if (((SchemaObject2)fkInTable).GetActionFlag() == SchemaObject2.ACTION_FLAG.ACTION_DELETE.ToString())
                    {
                        removedForeignKeyNamesArr.Add(etr1.Current);
                    }
                    else if (((SchemaObject2)fkInTable).GetActionFlag() == SchemaObject2.ACTION_FLAG.ACTION_ADD.ToString())
                    {
                        ((SchemaObject2)fkInTable).SetActionFlag(SchemaObject2.ACTION_FLAG.ACTION_NONE.ToString());
                    }
                }
                for (int i = 0; i < removedForeignKeyNamesArr.Count; i++)
                {
                    table.listOfForeignKeys.Remove(removedForeignKeyNamesArr[i]);
                }

                IEnumerator etr2 = table.listOfCheckConstraints.Keys.GetEnumerator();
                ArrayList removedConstraintNamesArr = new ArrayList();
                while (etr2.MoveNext())
                {
                    ConstraintDefinition constraint = table.listOfCheckConstraints[etr2.Current] as ConstraintDefinition;
                    if (constraint == null)
                    {
                        continue;
                    }
                    if (((SchemaObject2)constraint).GetActionFlag() == SchemaObject2.ACTION_FLAG.ACTION_DELETE.ToString())
                    {
                        removedConstraintNamesArr.Add(etr2.Current);
                    }
                    else if (((SchemaObject2)constraint).GetActionFlag() == SchemaObject2.ACTION_FLAG.ACTION_ADD.ToString())
                    {
                        ((SchemaObject2)constraint).SetActionFlag(SchemaObject2.ACTION_FLAG.ACTION_NONE.ToString());
                    }
                }
                for (int i = 0; i < removedConstraintNamesArr.Count; i++)
                {
                    table.listOfCheckConstraints.Remove(removedConstraintNamesArr[i]);
                }
            }
            catch (Exception e)
            {
                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.Designer).TraceError, e.Message);
                VsaiDB2Trace.FncData(168, 1, e.StackTrace);
            }

            VSTrace.ExitIf(VSTrace.GetTraceSwitch(VSComponent.Designer).TraceInfo);
        }

        /// <param name="sender">object Sending this event action</param>
        /// <param name="e">Event Action Arguments</param>
        public void NotifyViewsAfterScript(Object sender, IBMVSScriptEventArgs e)
        {
            // Fans the event out, in list order, to each entry that is an IBMVSDesignerView; other
            // entries are skipped.
            IBMVSDesignerView dataView = null;
            System.Collections.IEnumerator etr = this.ListOfDesignerViews.GetEnumerator();
            while (etr.MoveNext())
            {
                dataView = etr.Current as IBMVSDesignerView;
                if (dataView != null)
                {
                    dataView.AfterExecuteScriptMethod(sender, e);
                }
            }
        }

        /// <param name="sender">object Sending this event action</param>
        /// <param name="e">Event Action Arguments</param>
        public void NotifyViewsBeforeScript(Object sender, IBMVSScriptEventArgs e)
        {
            // This is the same fan-out as NotifyViewsAfterScript, but it calls
            // OnExecuteBeforeScript; it is wired to the before-execute event.
            IBMVSDesignerView dataView = null;
            System.Collections.IEnumerator etr = this.ListOfDesignerViews.GetEnumerator();
            while (etr.MoveNext())
            {
                dataView = etr.Current as IBMVSDesignerView;
                if (dataView != null)
                {
                    dataView.OnExecuteBeforeScript(sender, e);
                }
            }
        }

        /// <summary>
        /// This is the same fan-out again, calling OnShowScriptMethod for the show-script event.
        /// </summary>
        public void NotifyViewsShowScript(Object sender, IBMVSScriptEventArgs e)
        {
            IBMVSDesignerView dataView = null;
            System.Collections.IEnumerator etr = this.ListOfDesignerViews.GetEnumerator();
            while (etr.MoveNext())
            {
                dataView = etr.Current as IBMVSDesignerView;
                if (dataView != null)
                {
                    dataView.OnShowScriptMethod(sender, e);
                }
            }
        }
        #endregion private circuit Area

        #region Public Circuit Area
        /// <summary>
        /// Resets the object through the base class, then asks the edited table whether it differs
        /// from OriginalInputObject, passing ViewChanged as well. It returns 1 when modified and 0
        /// otherwise. InputObject is cast directly, so a non-table input throws
        /// InvalidCastException.
        /// </summary>
        public override int IsDesignerDirty()
        {
            base.ReSetTheObject();
            if (!((TableObject2)this.InputObject).IsModified(this.OriginalInputObject, this.ViewChanged))
            {
                return 0;
            }
            return 1;
        }
        #endregion Public Circuit Area

    }

}
