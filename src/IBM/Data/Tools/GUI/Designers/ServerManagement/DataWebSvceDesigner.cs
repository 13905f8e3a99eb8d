/*
 * Edits and deploys one data web service that belongs to a DB2 connection. It hooks the base
 * designer's script events and passes each one on to its views. It builds the create DDL through
 * the connection's web service provider. Its one view is named by assembly path and type name, and
 * the designer then reaches that view as entry 0 of ListOfDesignerViews. ExecuteScript checks the
 * input, asks for confirmation at most once, checks that a new service's name is free, deploys,
 * saves or updates the stored record, and then switches Mode to Alter, which makes the Run toolbar
 * item open the invocation dialog.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.ComponentModel;
using IBM.Data.Tools.Utilities.Common;
using IBM.Data.Tools.Extension.Common;
using IBM.Data.Tools.IBMObjects;
using IBM.Data.Tools.Provider.Common;
using IBM.Data.Tools.Provider.Package.Common;
using IBM.Data.Tools.Widgets;

namespace IBM.Data.Tools.GUI.Designers.ServerManagement
{
    /// <summary>
    /// Designer for a data web service.
    /// </summary>
    public class DataWebSvceDesigner : IBMVSScriptDesigner
    {
        #region "Fields"

            /// <summary>
            /// Filled by the settings loader during InitializeDesigner.
            /// </summary>
            public string ServiceName;
            /// <summary>
            /// Holds the framed error text of the last failed step, not DDL; ExecuteScript clears
            /// it first and writes it to the output window when deployment fails.
            /// </summary>
            private String _createDDL = null;
            /// <summary>
            /// Set only after a successful deployment; GetRunVisAndEn reads it so that Run appears
            /// even before Mode becomes Alter.
            /// </summary>
            private bool _reloaded = false;

        /// <summary>
        /// Set by HandleSuccessfulScript after the views have been notified.
        /// </summary>
        public bool ScriptExecuted = false;
        /// <summary>
        /// Stays false until the user answers Yes in ConfirmExecute, and is never reset for this
        /// designer instance.
        /// </summary>
        bool executeConfirmed;
        #endregion



        #region "constructor/initilaizer"
		public DataWebSvceDesigner()
		{
			// The XML root tag and the manager ID use the same WEBSERVICE key.
			this.XMLManagerRootTagName = "WEBSERVICE";
			this.ManagerID = "WEBSERVICE";
        }

        protected override void InitializeDesigner(object[] args)
        {
            VSTrace.EnterIf(VSTrace.GetTraceSwitch(VSComponent.DWS).TraceInfo);
            // Only a null array is refused; the entries of args are not read here.
            if (args == null)
            {
                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.DWS).TraceError, "ArgumentException: DesignerInitializer");
                VsaiDB2Trace.FncData(702, 1, "ArgumentException: DesignerInitializer");
                throw new System.ArgumentException("DesignerInitializer");
            }

            // The service name comes from the designer settings, not from the input object.
            db2vcxml.DesignerSettingsLoader.GetServiceName(out ServiceName);
            // Before-execute and show-script events go to every view. The success event goes to
            // every view and also sets ScriptExecuted.
            this.OnExecuteBeforeScriptHandler += new ScriptEventHandler(NotifyViewsBeforeExecute);
            this.OnSuccessfulScriptExecutionHandler += new ScriptEventHandler(HandleSuccessfulScript);
            this.OnShowScriptHandler += new ScriptEventHandler(NotifyViewsOnShowScript);

            // Makes sure the shared graphics exist before GetDesignerToolBarItems asks for the
            // execute image.
            DB2DesignerGraphics.EnsureInstance();

            VSTrace.ExitIf(VSTrace.GetTraceSwitch(VSComponent.DWS).TraceInfo);
        }
        #endregion

        #region SQLAnalyzer code
        protected override void InitializeSqlAnalyzer(string iaObj)
        {
            // This is a hard cast, so a parent that is not a DataConn throws InvalidCastException;
            // a null parent passes the cast and is caught just below.
            DataConn conn = (DataConn)this.InputObject.Parent;
            // Without a live connection the method returns early and SQLAnalyzer is left
            // unassigned.
            if (conn == null || conn.VsConnInst == null)
            {
                return;
            }
            // The parser is built from the connection's XML description.
            this.SQLAnalyzer = new IBM.Data.Tools.db2vcmui.nongui.DB2SQLParserAnalyzer(conn.VsConnInst.GetXml());
        }
        #endregion

        #region VSDesignerInterface overrides

        protected override void SetDefaultView()
        {
            // The first view becomes the default; if it is not an IBMVSDesignerView, the as cast
            // gives null.
            this.DefaultView = ListOfDesignerViews[0] as IBMVSDesignerView;
        }

        #region Designer View Helpers
        protected override ArrayList GetDesignerViews()
        {
            ArrayList webServiceDesignerMenuItems = new ArrayList();
            // The view assembly is looked up in the tools install folder.
            String assemblyPath = System.IO.Path.Combine(ExtensionUtil.ToolsLocation, "LandaNex.dll");

            VSTrace.EnterIf(VSTrace.GetTraceSwitch(VSComponent.DWS).TraceInfo);

            // The order is assembly path, then the full type name of the view; entry 0 of
            // ListOfDesignerViews is later cast to WebSvceInfoView.
            webServiceDesignerMenuItems.Add(assemblyPath);
            webServiceDesignerMenuItems.Add("IBM.Data.Tools.GUI.Designers.ServerManagement.WebSvceInfoView");
            VSTrace.ExitIf(VSTrace.GetTraceSwitch(VSComponent.DWS).TraceInfo);



            return webServiceDesignerMenuItems;
        }

        /// <summary>
        /// Shows the message carried by the event arguments.
        /// </summary>
        protected virtual void OnShowMessage(object sender, System.EventArgs e)
        {
            // This cast is outside the try, so EventArgs of any other type throw
            // InvalidCastException to the caller.
            db2vcmui.eventargs.MessageEventArgs eventArgs = (db2vcmui.eventargs.MessageEventArgs)e;
            try
            {
                string messagetext = (string)eventArgs.GetMessageText();
                string caption = eventArgs.GetCaption();
                MessageBox.Show(messagetext, caption);
            }
            catch (System.Exception ex)
            {
                // A failure while showing the message is only traced, never rethrown.
                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.DWS).TraceError, ex.StackTrace);
                VsaiDB2Trace.FncData(701, 1, ex.StackTrace);
            }
        }
        #endregion

        #region CodeGenerator methods

        /// <summary>
        /// GenerateCreateStatement overrides the CodeGenerator.GenerateCreateStatement
        /// </summary>
        protected override string GenerateCreateStatement()
        {
            string createStmt = null;
            try
            {
                VSTrace.EnterIf(VSTrace.GetTraceSwitch(VSComponent.DWS).TraceInfo);

                // Any input that is not a ServiceObject gives a null statement after a trace
                // entry.
                ServiceObject webServiceObject = this.InputObject as ServiceObject;

                if (webServiceObject == null)
                {
                    VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.DWS).TraceError, "Web Service object is null ");
                    VsaiDB2Trace.FncData(700, 1, "Web Service object is null ");
                    return null;
                }

                // If the parent is not a DataConn, or the connection has no web service provider,
                // the method returns null without an error.
                DataConn dataConn = webServiceObject.Parent as DataConn;
                if (dataConn != null)
                {
                    // VsConnInst is not checked here; if it is null, the general catch below logs
                    // the error and the method returns null.
                    VSWebService webServiceProvider = dataConn.VsConnInst.WebServiceFolderProvider;

                    if (webServiceProvider != null)
                    {
                        createStmt = webServiceProvider.GetCreateDDL(webServiceObject);
                    }
                }

            }
            catch (VSCreateDDLException cDDLex)
            {
                // The provider's message is framed between header and trailer lines. For example,
                // message M becomes "* header title *", M, "* trailer title *" on three lines. The
                // framed text is kept in _createDDL and rethrown with the provider's DDL.
                string title = cDDLex.Message;
                string errString = "* " + CNLS.loadString("USER_ERROR_DESIGNER_HEADER") + " " + CNLS.loadString("WEBSVCE_ERROR_HEADER") + " *\r\n" + title + "\r\n* " + CNLS.loadString("USER_ERROR_DESIGNER_TRAILER") + " " + CNLS.loadString("WEBSVCE_ERROR_HEADER") + " *";
                // put it in the error log as well
                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.DWS).TraceError, errString);
                VsaiDB2Trace.FncData(700, 1, errString);
                this._createDDL = errString;
                throw new VSCreateDDLException(errString, cDDLex.DDL);
            }
            catch (System.Exception ex)
            {
                // Any other exception is traced and swallowed, so the caller gets null instead of
                // an exception.
                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.DWS).TraceError, "Error in Code generation for create");
                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.DWS).TraceError, ex.Message);
                VsaiDB2Trace.FncData(700, 2, ex.Message);
            }
            VSTrace.ExitIf(VSTrace.GetTraceSwitch(VSComponent.DWS).TraceInfo);
            return createStmt;
        }

        /// <summary>
        /// Declared as a nested public delegate type, separate from ScriptEventHandler.
        /// </summary>
        public delegate void ServiceEventHandler(object sender, System.EventArgs e);

        public void HandleSuccessfulScript(object sender, IBMVSScriptEventArgs evnt)
        {
            // The views are notified before the flag is set.
            NotifyViewsAfterExecute(sender, evnt);
            ScriptExecuted = true;
        }

        /// <summary>
        /// Event Handler for the event After Executing the script. Calls the appropriate Event handler
        /// in each Design view and enables the view
        /// </summary>
        /// <param name="designer"></param>
        /// <param name="evnt"></param>
        public void NotifyViewsAfterExecute(object designer, IBMVSScriptEventArgs evnt)
        {
            // Entries that are not IBMVSDesignerView are skipped.
            foreach (object tabViewControl in this.ListOfDesignerViews)
            {
                IBMVSDesignerView tabView = tabViewControl as IBMVSDesignerView;

                if (tabView != null)
                {
                    tabView.AfterExecuteScriptMethod(designer, evnt);
                    // Each view is enabled again once the script has succeeded.
                    tabView.Enabled = true;
                }
            }
        }
        
        /// <summary>
        /// Event Handler for the event Before Executing the script. This Event Handler is called from web service designer and 
        /// call the appropriate Event handler In the Design view which is interested in this Event
        /// </summary>
        /// <param name="designer"></param>
        /// <param name="evnt"></param>
        public void NotifyViewsBeforeExecute(object designer, IBMVSScriptEventArgs evnt)
        {
            foreach (object tabViewControl in this.ListOfDesignerViews)
            {
                IBMVSDesignerView tabView = tabViewControl as IBMVSDesignerView;

                if (tabView != null)
                {
                    tabView.OnExecuteBeforeScript(designer, evnt);
                }
            }
        }

        /// <summary>
        /// Returns the generated WSDL of the info view, or null for an unchanged existing web service
        /// </summary>
        public override string GetScript()
        {
            // In Create mode the WSDL is always returned. In Alter mode it is returned only when
            // IsDesignerDirty reports a change, and that check also calls ReSetTheObject.
            if (this.Mode != IBMVSCodeGenerator.CodeGeneratorMode.Alter || IsDesignerDirty() != 0)
            {
                WebSvceInfoView view = this.ListOfDesignerViews[0] as WebSvceInfoView;
                return view.GeneratedWsdl;
            }
            return null;
        }
              
        public void NotifyViewsOnShowScript(object designer, IBMVSScriptEventArgs evnt)
        {
            foreach (object tabViewControl in this.ListOfDesignerViews)
            {
                IBMVSDesignerView tabView = tabViewControl as IBMVSDesignerView;

                if (tabView != null)
                {
                    tabView.OnShowScriptMethod(designer, evnt);
                }
            }
        }
        #endregion

        #region "Misc. methods"

        /// <summary>
        /// Returns 1 for dirty and 0 for clean, comparing the refreshed input object with the
        /// original.
        /// </summary>
        public override int IsDesignerDirty()
        {
            this.ReSetTheObject();
            if (this.InputObject.IsDirty(this.OriginalInputObject))
            {
                return 1;
            }
            return 0;
        }

        /// <summary>
        /// GenerateAlterStatement overrides the CodeGenerator.GenerateAlterStatement
        /// </summary>
        protected override string GenerateAlterStatement()
        {
            // Changes to an existing service produce no DDL; ExecuteScript redeploys instead.
            return null;
        }

        #endregion

        #endregion
        #region execute method
        /// <summary>
        /// Deploys the web service, asking the user first when required.
        /// Errors are shown to the user and written to the output window.
        /// </summary>
        public override IBMVSScriptEventArgs ExecuteScript(bool executeOnlyFlag)
        {

            // The returned event only signals cancellation through Cancel; a deployment failure
            // does not set it.
            IBMVSScriptEventArgs evnt = new IBMVSScriptEventArgs((IBMVSDesigner)this);

            // A name that can't name the service's project, archive and URL is refused before
            // anything is packed.
            if (!((WebSvceInfoView)this.ListOfDesignerViews[0]).IsValidInput_FinishCommand())
            {
                evnt.Cancel = true;
                return evnt;
            }

            // Confirmation is asked only when executeOnlyFlag is true; otherwise the deployment
            // goes ahead without a prompt.
            if (executeOnlyFlag && !ConfirmExecute())
            {
                evnt.Cancel = true;
                return evnt;
            }

            try
            {
                string errString = null;
                // Cleared so that a message from an earlier run is not reported again.
                this._createDDL = null;

                // The returned DDL is discarded. The call matters because a provider DDL error is
                // framed into _createDDL and rethrown into the catch below, while other errors are
                // swallowed inside it and the deployment continues.
                this.GenerateCreateStatement();
                WebSvceInfoView view = this.ListOfDesignerViews[0] as WebSvceInfoView;
                // An existing name is refused only in Create mode, because in Alter mode the
                // service is expected to exist.
                if (view.ServiceExists() && this.Mode == IBMVSCodeGenerator.CodeGeneratorMode.Create)
                {
                    errString =  "* " + CNLS.loadString("USER_ERROR_DESIGNER_HEADER") + " " + CNLS.loadString("WEBSVCE_ERROR_HEADER") + " *\r\n" + CNLS.loadString("USER_ERROR_WEBSERVICE_NAME_EXISTS") + "\r\n* " + CNLS.loadString("USER_ERROR_DESIGNER_TRAILER") + " " + CNLS.loadString("WEBSVCE_ERROR_HEADER") + " *";
                    // put it in the error log as well
                    VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.DWS).TraceError, errString);
                    VsaiDB2Trace.FncData(699, 1, errString);
                    this._createDDL = errString;
                    // Thrown only to reach the catch below, which reports the stored text.
                    throw new VSCreateDDLException(errString, null);
                }

                // A false result from the view is turned into the same framed-error path with the
                // deploy message.
                if (!view.DeployWebService())
                {
                    errString =  "* " + CNLS.loadString("USER_ERROR_DESIGNER_HEADER") + " " + CNLS.loadString("WEBSVCE_ERROR_HEADER") + " *\r\n" + CNLS.loadString("USER_ERROR_WEBSERVICE_DEPLOY_ERROR") + "\r\n* " + CNLS.loadString("USER_ERROR_DESIGNER_TRAILER") + " " + CNLS.loadString("WEBSVCE_ERROR_HEADER") + " *";
                    // put it in the error log as well
                    VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.DWS).TraceError, errString);
                    VsaiDB2Trace.FncData(699, 2, errString);
                    this._createDDL = errString;
                    throw new VSCreateDDLException(errString, null);
                }

                //The deployment was successful
                this.ApplyViewState();
                // ApplyViewState must run before Mode becomes Alter: a new service is saved, and
                // only an existing one is updated. Setting _reloaded and Mode then enables Run the
                // next time the toolbar state is read.
                this._reloaded = true;
                this.Mode = IBMVSCodeGenerator.CodeGeneratorMode.Alter;
                this.AcceptInputObject();
            }
            catch
            {
                // Every failure, including one from ApplyViewState, gets the same generic dialog.
                // In that last case _createDDL is still null when it is written to the output
                // window.
                MessageBox.Show(CNLS.loadString("DesignerExecError") + "\r\n" + CNLS.loadString("DesignerExecErrorp"), CNLS.loadString("DB2_GENERAL_ERROR"));
                VSServiceProvider.OutputManagerInst.AddMessage(this._createDDL);
            }

            // The same event is returned whether the deployment succeeded or failed.
            return evnt;
        }

        private bool ConfirmExecute()
        {
            // The user is asked only on the first run of this designer instance.
            if (executeConfirmed)
            {
                return true;
            }
            else
            {
                String message = CNLS.loadString("DES_ASK_IF_OK_TO_EXECUTE_SCRIPT_LINE1") + "\r\n" +
                                    CNLS.loadString("DES_ASK_IF_OK_TO_EXECUTE_SCRIPT_LINE2") + "\r\n" +
                                    CNLS.loadString("DES_ASK_IF_OK_TO_EXECUTE_SCRIPT_LINE3") + "\r\n" +
                                    CNLS.loadString("DES_ASK_IF_OK_TO_EXECUTE_SCRIPT_LINE4");
                DialogResult response = MessageBox.Show(message, CNLS.loadString("DES_EXECUTE_SCRPT_TITLE"), MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                // The dialog has only Yes and No, so every answer except No counts as consent.
                if (response.Equals(DialogResult.No))
                {
                    return false;
                }
                else
                {
                    // once they said yes - no more prompting for this session
                    executeConfirmed = true;
                    return true;
                }
            }
        }

        public void ApplyViewState()
        {
            // Mode decides whether the view updates the existing record or saves a new one.
            WebSvceInfoView view = this.ListOfDesignerViews[0] as WebSvceInfoView;
            if (this.Mode == IBMVSCodeGenerator.CodeGeneratorMode.Alter)
            {
                view.UpdateDatabase();
                return;
            }
            view.SaveToDatabase();
        }



        #endregion
        /// <summary>
        /// Returns the tool bar items of this designer.
        /// </summary>
        /// <returns></returns>
        protected override ArrayList GetDesignerToolBarItems()
        {
            // A failure while building the item leaves the list empty, and the designer shows no
            // Run button.
            ArrayList toolBarItems = new ArrayList();
            try
            {
                //create a new toolbar item
                IBMVSDesignerToolBarItem itemRun = new IBMVSDesignerToolBarItem();
                //label it
                itemRun.ToolBarItemLabel = CNLS.loadString("cmdidWebServiceRun");

                // determine if we should be disabled
                bool vis;
                bool en;
                // Visibility and enabled state are read when the toolbar items are built, and read
                // again by the framework when the mode changes, so they follow the mode.
                this.GetRunVisAndEn(out vis, out en);

                itemRun.Enabled = en;
                itemRun.Visible = vis;

                // Needs the graphics instance created in InitializeDesigner.
                itemRun.ToolBarItemImage = DB2DesignerGraphics.GetSqlExecuteAltImage();
                
                //tool tip
                itemRun.ToolBarItemToolTip = CNLS.loadString("cmdidWebServiceRun");

				//subscribe to the delegate
				itemRun.OnToolBarItemClick += new IBMVSDesignerToolBarItem.ToolBarClickEventHandler(itemRun_OnToolBarItemClick);
                //add it to the list
                toolBarItems.Add(itemRun);
            }
            catch (System.Exception ex)
            {
                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.DWS).TraceError, ex.StackTrace);
                VsaiDB2Trace.FncData(698, 1, ex.StackTrace); 
            }
            return toolBarItems;
        }

        /// <summary>
        /// looks at the this.Mode of the designer to determine if RUN should be visible and enabled
        /// </summary>
        private void GetRunVisAndEn(out bool vis, out bool en)
        {
            //default both to false
            vis = false;
            // Both stay false for a service in Create mode that has not been deployed yet.
            en = false;

            //was the web service deployed, or does it exist already ?
            if (this._reloaded || this.Mode.Equals(IBMVSCodeGenerator.CodeGeneratorMode.Alter))
            {
                vis = true;
                en = true;
            }
            
            VSTrace.ExitIf(VSTrace.GetTraceSwitch(VSComponent.DWS).TraceInfo);
        }


        /// <summary>
        /// Opens the web service invocation dialog
        /// </summary>
        private void itemRun_OnToolBarItemClick(object sender, System.EventArgs root)
        {
            try
            {
                VSTrace.EnterIf(VSTrace.GetTraceSwitch(VSComponent.DWS).TraceInfo);
                VsaiDB2Trace.FncEntry(697);

                // Any error from the dialog is traced here and not rethrown.
                this.ShowInvocationDialog();
            }
            catch (System.Exception ex)
            {
                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.DWS).TraceError, ex.StackTrace);
                VsaiDB2Trace.FncData(697, 1, ex.StackTrace);
            }

            VSTrace.ExitIf(VSTrace.GetTraceSwitch(VSComponent.DWS).TraceInfo);
        }

        public void ShowInvocationDialog()
        {
            try
            {
                // The dialog gets the connection and the WSDL URL before it is shown.
                webServiceInvocationDlgWindow dlgInvokeSP = new webServiceInvocationDlgWindow();
                DataConn conn = null;
                // The service and its connection come from this designer's input object, and the
                // WSDL URL from its info view.
                ServiceObject webService = this.InputObject as ServiceObject;
                // If the input object is not a ServiceObject, or its parent is not a DataConn, a
                // NullReferenceException follows, the empty catch swallows it, and no dialog
                // appears.
                conn = webService.Parent as DataConn;
                dlgInvokeSP.vsConn = conn.VsConnInst;
                WebSvceInfoView view = this.ListOfDesignerViews[0] as WebSvceInfoView;
                dlgInvokeSP.wsURL = view.WsdlUrl;

                dlgInvokeSP.StartPosition = FormStartPosition.CenterScreen;
                // Shown modally, centred on the screen, and the result is not read.
                dlgInvokeSP.ShowDialog();
            }
            catch
            {
            }
        }
    }
}
