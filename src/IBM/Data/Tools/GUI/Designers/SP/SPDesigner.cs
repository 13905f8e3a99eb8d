/*
 * Drives the stored procedure designer: it builds the routine's two views and turns the edited
 * RoutineObject into create, alter, drop and comment DDL through the connection's
 * ProceduresFolderProvider. After a successful script it fills in the object's schema, specific
 * name and moniker. InitializeDesigner wires the script, close and error handlers and subscribes
 * to debugger and debug environment events, and VSCloseDesigner removes both subscriptions. Views
 * are found by position in ListOfDesignerViews: index 0 must be the SPMainView and index 1 the
 * AuthorizationView, in the order GetDesignerViews lists them, and ViewDirtyFlags uses the same
 * indexes. HasSourceChanged caches the located original body in ProcBody, which ApplyScriptChanges
 * clears after each successful script, and the reported debug state decides whether the main view
 * allows editing.
 */
using System;
using System.Collections;
using System.Xml;
using System.Windows.Forms;

using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio.TextManager.Interop;

using IBM.Data.Tools.Debugger;
using IBM.Data.Tools.Extension.Common;
using IBM.Data.Tools.IBMObjects;
using IBM.Data.Tools.Provider.Common;
using IBM.Data.Tools.VSCache;
using IBM.Data.Tools.DataType.Common;
using IBM.Data.Tools.Utilities.Common;
using IBM.Data.Tools.db2vcmui.eventargs;
using IBM.Data.Tools.db2vcmui.nongui;
using IBM.Data.Tools.db2vcmui.nongui.utilities;

namespace IBM.Data.Tools.GUI.Designers.SP
{
	public partial class SPDesigner : IBMVSScriptDesigner, IDebuggable, IExecutable, IVsDebuggerEvents, ISupportBreakpoints, IDebugEnvironmentEvents
	{
		/// <summary>
		/// Procedure session built from the connection XML and identifier passed to
		/// InitializeDesigner; its error events are shown through OnErrorMessage.
		/// </summary>
		internal StoredProcedureDesigner ProcedureSession;
		/// <summary>
		/// Parser analyzer also handed to ProcedureSession, so both work from the same connection
		/// XML.
		/// </summary>
		internal DB2SQLParserAnalyzer SqlAnalyzer;
		/// <summary>
		/// Body of the original routine as found by LocateSPBody. Null means it has not been
		/// located yet, so HasSourceChanged will locate it again; ApplyBodyToObjects does nothing
		/// while it is null.
		/// </summary>
		internal string ProcBody;
		public bool HasErrors;
		/// <summary>
		/// One flag per view: index 0 for the main view and 1 for the authorization view. While a
		/// flag is false, generating create or alter DDL first pulls that view's values into the
		/// object. The array is also passed to IsModified.
		/// </summary>
		public bool[] ViewDirtyFlags;
		public bool ScriptFailed;
		public IBMVSCodeGenerator CodeGenerator;
		private IVsDebugger m_debugService;
		/// <summary>
		/// Cookie returned by AdviseDebuggerEvents; zero means no subscription is active, and
		/// UnadviseDebugger checks for that before unsubscribing.
		/// </summary>
		private uint cookieDbgEvents;
		/// <summary>
		/// Last debug state seen. It is read once in InitializeDesigner, updated by
		/// DebugModeChanged and read by IsDebugRunning.
		/// </summary>
		private DebugState curDebugState;
		/// <summary>
		/// Debug environment service, used to subscribe to its events here and to unsubscribe on
		/// close.
		/// </summary>
		private IDebugEnvironment allSrvcs;

		public SPDesigner() : base()
		{
			XMLManagerRootTagName = "SP";
			ManagerID = "PROCEDURE";
			// Two flags, one per view returned by GetDesignerViews. Both start false, so the first
			// DDL generation pulls values from both views.
			this.ViewDirtyFlags = new bool[2];
			this.ScriptFailed = false;
		}

		/// <summary>
		/// Expects aobjParams[0] to be the connection XML and aobjParams[1] the object identifier;
		/// a non-string entry becomes null through the as cast. Registers the handlers the base
		/// class raises around script execution and on close. It then subscribes to debugger and
		/// debug environment events when those services exist; a missing service only skips its own
		/// subscription.
		/// </summary>
		protected override void InitializeDesigner(object[] aobjParams)
		{
			string connectionXml = aobjParams[0] as string;
			string identifier = aobjParams[1] as string;
			ProcedureSession = new StoredProcedureDesigner(DataConnectionXML, connectionXml, identifier);
			ProcedureSession.OnErrorEvent+= new EventHandler(this.OnErrorMessage);
			SqlAnalyzer = new DB2SQLParserAnalyzer(DataConnectionXML);
			ProcedureSession.SqlAnalyzer = this.SqlAnalyzer;
			DB2DesignerGraphics.EnsureInstance();

			//register the event handler for script generation of exe statement.
			OnExecuteBeforeScriptHandler+= new ScriptEventHandler(this.OnBeforeScriptExecute);
			// After a successful script, ApplyScriptChanges completes the object's identity and
			// moniker.
			OnSuccessfulScriptExecutionHandler+= new ScriptEventHandler(this.ApplyScriptChanges);

			OnCloseHandler+= new CloseDesignerEventHandler(this.VSCloseDesigner);
			this.OnExecuteAfterScriptHandler+= new ScriptEventHandler(this.OnAfterScriptExecute);

			IBMDesFMPkg designerPkg = IBMVSDesignerManager.GetDesignerPackage();

			m_debugService = (IVsDebugger) designerPkg.GetService(typeof(IVsDebugger));
			if (null != m_debugService) {
				AdviseDebugger(m_debugService);
			}

			// The early returns below skip only the environment subscription and the state read;
			// everything above is already in place.
			object target = designerPkg.GetService(typeof (IDebugEnvironment));
			if (target == null)
				return;
			allSrvcs = target as IDebugEnvironment;
			if (allSrvcs == null)
				return;
			allSrvcs.AdviseDebugEnvironmentEvents(this);
			// Reading the current state now lets IsDebugRunning answer correctly before the first
			// DebugModeChanged event, for example when the designer opens during a debug session.
			allSrvcs.GetDebugState(out curDebugState);
		}
		/// <summary>
		/// Returns the HRESULT from AdviseDebuggerEvents and stores the cookie in cookieDbgEvents.
		/// If the call throws, the exception is only traced and the result stays 0, although no
		/// subscription was made.
		/// </summary>
		internal int AdviseDebugger(IVsDebugger dbgService)
		{
			int hr = 0;
			VSTrace.EnterIf(VSTrace.GetTraceSwitch(VSComponent.eSPDesigner).TraceInfo);
			try {
				if (null == dbgService) {
				hr = unchecked((int)0x80004003);  //E_POINTER
			}
			else {
				hr = dbgService.AdviseDebuggerEvents(this, out cookieDbgEvents);
			}
			} catch (Exception e) {
				VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.eSPDesigner).TraceError, e.Message);
			}
			VSTrace.ExitIf(VSTrace.GetTraceSwitch(VSComponent.eSPDesigner).TraceInfo);
			return hr;
		}
		internal void UnadviseDebugger(IVsDebugger dbgService)
		{
			try {
				VSTrace.EnterIf(VSTrace.GetTraceSwitch(VSComponent.eSPDesigner).TraceInfo);
				if (null != dbgService && 0 != cookieDbgEvents) {
					dbgService.UnadviseDebuggerEvents(cookieDbgEvents);
					// Clearing the cookie makes a second call a no-op.
					cookieDbgEvents = 0;
				}
			} catch (Exception e) {
				VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.eSPDesigner).TraceError, e.Message);
			}
			VSTrace.ExitIf(VSTrace.GetTraceSwitch(VSComponent.eSPDesigner).TraceInfo);
		}
		/// <summary>
		/// Adds empty RESULT_SETS, PARM_COUNT, LANGUAGE, PARM_STYLE and SOURCE nodes to the
		/// designer XML. It then builds a parser analyzer from the live connection's XML when the
		/// parent connection and its instance exist. The cast to DataConn throws if the parent is
		/// of another type.
		/// </summary>
		protected override void AppendXmlNodes(string strPath)
		{
			CreateAndAppendNode("RESULT_SETS",null);
			CreateAndAppendNode("PARM_COUNT",null);
			CreateAndAppendNode("LANGUAGE",null);
			CreateAndAppendNode("PARM_STYLE",null);
			CreateAndAppendNode("SOURCE",null);
			DataConn dc = (DataConn)InputObject.Parent;
			if (dc != null)
			{
				if (dc.VsConnInst != null)
					SQLAnalyzer = new DB2SQLParserAnalyzer(dc.VsConnInst.GetXml());
			}
		}
		/// <summary>
		/// Produces ALTER DDL only when IsDesignerDirty reports a change. Otherwise it returns
		/// null, as it does when either object is not a RoutineObject. Before the provider diffs
		/// the old and new objects, views whose flags are still false are synced into the edited
		/// object. A VSCreateDDLException is rethrown with the localized header and trailer around
		/// its message; any other exception is only traced and yields null.
		/// </summary>
		protected override string GenerateAlterStatement()
		{
			string strIGeneratedDDL = null;
			try
			{
				VSTrace.EnterIf(VSTrace.GetTraceSwitch(VSComponent.eDesigners).TraceInfo);
				VSProc proc = null;

				RoutineObject sp = InputObject as RoutineObject;
				RoutineObject spOld = OriginalInputObject as RoutineObject;
				if (sp == null || spOld == null)
					return null;
				DataConn dc = sp.Parent as DataConn;
				proc = dc.VsConnInst.ProceduresFolderProvider;
				// IsDesignerDirty also runs ReSetTheObject and HasSourceChanged, which may rewrite
				// both bodies to their located form before the diff.
				if (IsDesignerDirty() == 1)
				{
					if (!ViewDirtyFlags[0])
					{
						SPMainView sectionview = this.ListOfDesignerViews[0] as SPMainView;
						sectionview.UpdateObj();
					}
					if (!ViewDirtyFlags[1])
					{
						// The flag is set first, so authorization values are copied from the
						// original object into the edited one only once; later calls leave edits
						// in sp alone.
						ViewDirtyFlags[1] = true ;

						AuthorizationView authview = this.ListOfDesignerViews[1] as AuthorizationView;
						authview.FromObject(OriginalInputObject);
						authview.WriteToObject(sp);
					}
					strIGeneratedDDL = proc.GetAlterDDL(spOld, sp);
				}
			}
			catch(VSCreateDDLException vsddlex)
			{
				string strExMessage = vsddlex.Message;
				// The message has three lines: "* header designer *", the provider's message, then
				// "* trailer designer *", joined by CRLF.
				string strErrMessage = "* " +  CNLS.loadString("USER_ERROR_DESIGNER_HEADER") + " " + CNLS.loadString("USER_ERROR_SPDESIGNER") + " *\r\n" + strExMessage + "\r\n* " +  CNLS.loadString("USER_ERROR_DESIGNER_TRAILER") + " " + CNLS.loadString("USER_ERROR_SPDESIGNER") + " *";
				VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.eSPDesigner).TraceError, strErrMessage);
				VsaiDB2Trace.FncData(134, 1, strErrMessage);
				throw new VSCreateDDLException(strErrMessage, vsddlex.DDL);
			}
			catch(Exception e)
			{
				VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.eSPDesigner).TraceError, "Error in Code generation for create");
				VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.eSPDesigner).TraceError, e.StackTrace);
				VsaiDB2Trace.FncData(134, 2, e.StackTrace);
			}
			VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.eDesigners).TraceError,strIGeneratedDDL);
			return strIGeneratedDDL;

		}
		/// <summary>
		/// Passes straight through to the base class; the generation methods branch on this value.
		/// </summary>
		public override IBMVSCodeGenerator.CodeGeneratorMode Mode
		{
			get{return base.Mode;}
			set{base.Mode = value;}
		}
		protected override void ActivateView()
		{
			IBMVSDesignerView mainView = this.ListOfDesignerViews[0] as IBMVSDesignerView;
			((IBMVSDesignerCore)mainView).Activate();

			// SetMainPanelCollapsed inverts its flag, so passing true expands the body code view.
			this.SetMainPanelCollapsed(true);	
			// Editing is enabled only while no debug session is running.
			this.RefreshMainView(!IsDebugRunning());	
		}
	
		public new void Hide()
		{
		}
		public new void Show()
		{
		}
		/// <summary>
		/// Makes the main view the default view when index 0 is an SPMainView. The default view
		/// also owns the message boxes shown by OnErrorMessage.
		/// </summary>
		public void ActivateMainView()
		{
			try
			{
				VSTrace.EnterIf(VSTrace.GetTraceSwitch(VSComponent.eSPDesigner).TraceInfo);
				SPMainView sectionview = this.ListOfDesignerViews[0] as SPMainView;
				if (sectionview != null)
					this.DefaultView = sectionview;

			}
			catch (Exception e)
			{
				VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.eSPDesigner).TraceError, e.StackTrace);
				VsaiDB2Trace.FncData(135,1, e.StackTrace);
			}
			VSTrace.ExitIf(VSTrace.GetTraceSwitch(VSComponent.eSPDesigner).TraceInfo);

		}
		/// <summary>
		/// The flag is inverted for Collapse, so true shows the body code view and false collapses
		/// it.
		/// </summary>
		public void SetMainPanelCollapsed(bool visible)
		{
			try
			{
				VSTrace.EnterIf(VSTrace.GetTraceSwitch(VSComponent.eSPDesigner).TraceInfo);
				SPMainView sectionview = this.ListOfDesignerViews[0] as SPMainView;
				if (sectionview != null && sectionview.bodyCodeView != null)
					sectionview.Collapse(sectionview.bodyCodeView, !visible);

			}
			catch (Exception e)
			{
				VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.eSPDesigner).TraceError, e.StackTrace);
				VsaiDB2Trace.FncData(136,1, e.StackTrace);
			}
			VSTrace.ExitIf(VSTrace.GetTraceSwitch(VSComponent.eSPDesigner).TraceInfo);

		}

		/// <summary>
		/// Uses the same inversion as SetMainPanelCollapsed, applied to the main view's
		/// ParameterWidget.
		/// </summary>
		public void SetAuthPanelCollapsed(bool visible)
		{
			try
			{
				VSTrace.EnterIf(VSTrace.GetTraceSwitch(VSComponent.eSPDesigner).TraceInfo);
				SPMainView sectionview = this.ListOfDesignerViews[0] as SPMainView;
				if (sectionview != null && sectionview.ParameterWidget != null)
					sectionview.Collapse(sectionview.ParameterWidget, !visible);

			}
			catch (Exception e)
			{
				VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.eSPDesigner).TraceError, e.StackTrace);
				VsaiDB2Trace.FncData(137,1, e.StackTrace);
			}
			VSTrace.ExitIf(VSTrace.GetTraceSwitch(VSComponent.eSPDesigner).TraceInfo);

		}

		public override void ToXML()
		{
		}

		/// <summary>
		/// Returns pairs of assembly path and type name, one pair per view. The order fixes the
		/// ListOfDesignerViews indexes: the SPMainView pair becomes index 0 and the
		/// AuthorizationView pair index 1. Every lookup by index in this class, and ViewDirtyFlags,
		/// rely on that order.
		/// </summary>
		protected override ArrayList GetDesignerViews()
		{
			ArrayList listOfViews = new ArrayList();
			try
			{
				string localDesignerPath = System.IO.Path.Combine(ExtensionUtil.ToolsLocation, "LandaNex.dll");

				listOfViews.Add(localDesignerPath);
				listOfViews.Add("IBM.Data.Tools.GUI.Designers.SP.SPMainView");

				listOfViews.Add(localDesignerPath);
				listOfViews.Add("IBM.Data.Tools.GUI.Designers.AuthorizationView");
				return listOfViews;
			}
			catch(Exception e)
			{
				VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.eSPDesigner).TraceError, e.StackTrace);
			}
			return listOfViews;
		}
		/// <summary>
		/// Builds a Run item and a Step Into item, both hidden when created. Run starts disabled,
		/// and Step Into is enabled only when CanStepInto allows it. If building fails, the items
		/// added so far are still returned.
		/// </summary>
		protected override ArrayList GetDesignerToolBarItems()
		{
			ArrayList tools = new ArrayList();
			try
			{
				IBMVSDesignerToolBarItem tool2 = new IBMVSDesignerToolBarItem();
				tool2.ToolBarItemLabel = CNLS.loadString("SP_TB_RUN");
				bool visible = false;
				bool enabled = false;
				tool2.Enabled = enabled;
				tool2.Visible = visible;
				tool2.ToolBarItemImage = DB2DesignerGraphics.GetSqlExecuteAltImage();
				tool2.ToolBarItemToolTip = CNLS.loadString("SP_TB_RUN");
				tool2.OnToolBarItemClick+= new IBMVSDesignerToolBarItem.ToolBarClickEventHandler(this.SPExecuteCallback);
				tools.Add(tool2);

				IBMVSDesignerToolBarItem tool1 = new IBMVSDesignerToolBarItem();
				tool1.ToolBarItemLabel = CNLS.loadString("SP_TB_STEP_INTO");
				visible = false;
				enabled = false;
				enabled = CanStepInto();
				tool1.Enabled = enabled;
				tool1.Visible = visible;
				tool1.ToolBarItemImage = DB2DesignerGraphics.GetStepIntoSqlCodeImage();
				tool1.ToolBarItemToolTip = CNLS.loadString("SP_TB_STEP_INTO");
				tool1.OnToolBarItemClick+= new IBMVSDesignerToolBarItem.ToolBarClickEventHandler(this.SPStepIntoCallback);
				tools.Add(tool1);
			}
			catch (Exception e)
			{
				VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.eSPDesigner).TraceError, e.StackTrace);
			}
			return tools;
		}
		/// <summary>
		/// Debugger launch failures are traced and not shown to the user.
		/// </summary>
		private void SPStepIntoCallback(Object sender, EventArgs e)
		{
			try
			{
				VSTrace.EnterIf(VSTrace.GetTraceSwitch(VSComponent.eSPDesigner).TraceInfo);
				LaunchDebugger();
			}
			catch (Exception ex)
			{
				VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.eSPDesigner).TraceError, ex.StackTrace);
				VsaiDB2Trace.FncData(138, 1, ex.StackTrace);
			}

			VSTrace.ExitIf(VSTrace.GetTraceSwitch(VSComponent.eSPDesigner).TraceInfo);
		}

		/// <summary>
		/// True only for a RoutineObject whose DebugMode is eAllow; any other input object disables
		/// stepping.
		/// </summary>
		bool CanStepInto()
		{
			if (!(InputObject is RoutineObject))
				return false;
			RoutineObject sp = (RoutineObject)InputObject;
			if(sp.DebugMode == DebugRoutine.DebugModeOptions.eAllow)
				return true;
			else
				return false;
		}

		/// <summary>
		/// Runs Execute from the toolbar; exceptions are only traced.
		/// </summary>
		private void SPExecuteCallback(Object sender, EventArgs e)
		{
			try
			{
				VSTrace.EnterIf(VSTrace.GetTraceSwitch(VSComponent.eSPDesigner).TraceInfo);
				Execute();
			}
			catch (Exception ex)
			{
				VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.eSPDesigner).TraceError, ex.StackTrace);
			}

			VSTrace.ExitIf(VSTrace.GetTraceSwitch(VSComponent.eSPDesigner).TraceInfo);

		}
		/// <summary>
		/// Reads the name, schema and specific name from the SP_IDENTIFICATION node of the designer
		/// XML.
		/// </summary>
		public void GetProcedureIdentification(out string ORGName, out string ORGSchema, out string ORGSpecificName)
		{
			ORGName = GetXmlNodeValueRelative(@"SP_IDENTIFICATION/PROCNAME");
			ORGSchema = GetXmlNodeValueRelative(@"SP_IDENTIFICATION/PROCSCHEMA");
			ORGSpecificName = GetXmlNodeValueRelative(@"SP_IDENTIFICATION/SPECIFICNAME");

		}
		/// <summary>
		/// Removes the subscriptions made in InitializeDesigner. The debug environment is fetched
		/// from the package again, so unsubscribing does not depend on allSrvcs having been set.
		/// Without the service it returns without unsubscribing.
		/// </summary>
		private void VSCloseDesigner(object sender, IBMVSDesignerCloseEventArgs args)
		{
			if (null != m_debugService) {
				UnadviseDebugger(m_debugService);
			}
			IBMDesFMPkg services = IBMVSDesignerManager.GetDesignerPackage();
			object target = services.GetService(typeof (IDebugEnvironment));//retrieve VS environment again.
			if (null == target)
				return;
			allSrvcs = target as IDebugEnvironment;
			if (allSrvcs == null)
				return;
			allSrvcs.UnadviseDebugEnvironmentEvents(this);
		}
		/// <summary>
		/// Forwards the pre-execution event, in list order, to every view that is an
		/// IBMVSDesignerView, so each view can act before the script runs.
		/// </summary>
		public void OnBeforeScriptExecute(object sender, IBMVSScriptEventArgs vsEventArgs)
		{
			foreach (object view in this.ListOfDesignerViews)
			{
				IBMVSDesignerView designerView = view as IBMVSDesignerView;
				if (designerView != null)
				{
					designerView.OnExecuteBeforeScript(sender, vsEventArgs);
				}
			}
			return;
		}
		/// <summary>
		/// Runs after a successful script. It clears ProcBody so the next HasSourceChanged locates
		/// the body again, and fills in a missing schema, specific schema, specific name and
		/// version from the connection. It also marks cursor parameters on newer servers and
		/// switches a new object to edit mode. In replace mode it adjusts the authorization views,
		/// accepts the object's changes and recomputes the moniker. An error in the identity block
		/// is swallowed, leaving the later fields in that block unfilled.
		/// </summary>
		public void ApplyScriptChanges(object sender, IBMVSScriptEventArgs vsEventArgs)
		{
			ProcBody = null;

			RoutineObject proc = InputObject as RoutineObject;
			if (proc == null)
				return;

			DataConn dc = null;
			if (InputObject != null && InputObject.Parent != null)
				dc = InputObject.Parent as DataConn;

			if (dc != null && dc.VsConnInst != null)
			{
				try
				{
					// An empty schema falls back to the connection's current schema. That schema
					// is formatted as an identifier when the provider supports path schemas and
					// uppercased otherwise; for example "dev" becomes "DEV" without that support.
					// With no current schema, the user name is used instead.
					if (proc.Schema == null || proc.Schema.Length == 0)
					{
						if (dc.VsConnInst.CurrentSchema != null)
						{
							if (dc.VsConnInst.ListOfFeatures.IsFeatureSupported(ProviderFeature.eProvideProcPathSchema))
								proc.Schema = IdentifierFormatter.FormatIdentifier(dc.VsConnInst.CurrentSchema);
							else
								proc.Schema = dc.VsConnInst.CurrentSchema.ToUpper();
						}
						else
						{
							if (dc.VsConnInst.ListOfFeatures.IsFeatureSupported(ProviderFeature.eProvideProcPathSchema))
								proc.Schema = IdentifierFormatter.FormatIdentifier(dc.UserName);
							else
								proc.Schema = dc.UserName;
						}
					}
					else if (dc.VsConnInst.ListOfFeatures.IsFeatureSupported(ProviderFeature.eProvideProcPathSchema))
					{
						// A schema that already contains a double quote is treated as formatted
						// and left unchanged.
						if (proc.Schema.IndexOf("\"", 0) == -1)
							proc.Schema = SQLIdentifierFormatter.FormatModelIdentifier(proc.Schema);
					}

					// Unlike Schema, the current schema is copied here as is, with no formatting
					// or uppercasing.
					if (proc.SpecificSchema == null || proc.SpecificSchema.Length == 0)
					{
						if (dc.VsConnInst.CurrentSchema != null)
							proc.SpecificSchema = dc.VsConnInst.CurrentSchema;
						else if (dc.VsConnInst.ListOfFeatures.IsFeatureSupported(ProviderFeature.eProvideProcPathSchema))
							proc.SpecificSchema = IdentifierFormatter.FormatIdentifier(dc.UserName);
						else
							proc.SpecificSchema = dc.UserName;
					}

					if (proc.SpecificName == null || proc.SpecificName.Length == 0)
					{
						// The provider looks up the specific name by schema, name and parameter
						// count. On OS390, if nothing is found, the procedure name itself is used.
						proc.SpecificName = dc.VsConnInst.ProceduresFolderProvider.GetSpecificName(proc.Schema, proc.Name, proc.Parameters.Count);
						if ((proc.SpecificName == null || proc.SpecificName.Length == 0) && dc.DbPlatformName.Equals("OS390"))
							proc.SpecificName = proc.Name;
					}

					int majorVersion, minorVersion;
					UIUtilities.getDBMajorMinorVersion(dc.VsConnInst.DbConnectionInst.ServerVersion, out majorVersion, out minorVersion);
					// Worked check on the "UW" platform: server 9.7 gives major 9, minor 7 and
					// qualifies; 9.5 does not; 10.1 qualifies on its major version alone.
					if (dc.DbPlatformName.Equals("UW") && (majorVersion > 9 || (majorVersion == 9 && minorVersion >= 7)))
						MarkCursorParameters();

					VSProc versionProvider = dc.VsConnInst.ProceduresFolderProvider;
					// A version the provider does not support is replaced by its default for this
					// routine.
					if (versionProvider != null && !versionProvider.SupportsVersion(proc))
						proc.Version = versionProvider.GetDefaultVersion(proc);

					// After the first successful script the object is treated as an existing one,
					// so later scripts alter it instead of creating it.
					if (proc.OpenMode == Core.DesignerOpenMode.eNew)
						proc.OpenMode = Core.DesignerOpenMode.eEdit;
				}
				catch (Exception)
				{
				}
			}

			if (this.Mode == IBMVSCodeGenerator.CodeGeneratorMode.eReplaceStatement)
			{
				if (dc != null && dc.VsConnInst != null)
				{
					// Every authorization view is handled. With routine authorization support its
					// identifier rows are unchecked; otherwise the view is disabled.
					for (int i = 0; i < this.ListOfDesignerViews.Count; i++)
					{
						AuthorizationView authview = this.ListOfDesignerViews[i] as AuthorizationView;
						if (authview == null)
							continue;
						if (dc.VsConnInst.ListOfFeatures.IsFeatureSupported(ProviderFeature.eRoutineAuthorization))
							authview.UncheckIdentifierRows();
						else
							((IBMVSDesignerView)this.ListOfDesignerViews[i]).Enabled = false;
					}
				}

				proc.AcceptChanges();

				if (dc != null)
				{
					// The moniker is rebuilt from unquoted identity parts and replaces the current
					// one only when it differs.
					string oldMoniker = Moniker;
					VSProc procProvider = dc.VsConnInst.ProceduresFolderProvider;
					string name = proc.Name;
					string schema = proc.Schema;
					string specificName = proc.SpecificName;
					string connGuid = VSProviderUtil.GetConnGuidFromConnStr(dc.ConnString);
					string invariantName = dc.InvariantName;
					string specificSchema = proc.SpecificSchema;
					string routineKey = proc.GeneratedName;

					// Quotes become spaces and the ends are trimmed, so "\"MYSCHEMA\"" becomes
					// MYSCHEMA; a quote in the middle of a name leaves a space there.
					if (name != null)
						name = name.Replace("\"", " ").Trim();
					if (schema != null)
						schema = schema.Replace("\"", " ").Trim();
					if (specificName != null)
						specificName = specificName.Replace("\"", " ").Trim();
					if (specificSchema != null)
						specificSchema = specificSchema.Replace("\"", " ").Trim();

					if (dc.VsConnInst.ListOfFeatures.IsFeatureSupported(ProviderFeature.eProvideProcPathSchema))
					{
						try
						{
							VSProc folderProvider = dc.VsConnInst.ProceduresFolderProvider;
							Model model = Model.createMaster();
							// With path-schema support the routine is identified by a name built
							// from its parameters and name. The server object found under that
							// name supplies the PROCID, used as the routine key, and the specific
							// schema; the version is cleared. Any failure here is swallowed, and
							// the moniker is then built from the values gathered above.
							string generatedName = BuildGeneratedName(proc.Parameters, proc.Name);
							proc.GeneratedName = generatedName;
							proc.UseGeneratedName = true;
							string serverObjectXml = model.GetVSServerObject(folderProvider, schema, generatedName);
							if (serverObjectXml != null)
							{
								XmlDocument doc = new XmlDocument();
								// A null resolver keeps LoadXml from resolving external entities
								// or DTDs.
								doc.XmlResolver = null;
								doc.LoadXml(serverObjectXml);
								XmlNode spNode = doc.SelectSingleNode("SP");
								proc.ProcId = IdentifierFormatter.GetNodeValue(spNode, "PROCID");
								routineKey = proc.ProcId;
								proc.Version = "";
								specificSchema = IdentifierFormatter.GetNodeValue(spNode, "SPECIFICSCHEMA");
								proc.SpecificSchema = specificSchema;
							}
						}
						catch
						{
						}
					}

					string newMoniker = procProvider.GenerateMoniker(name, schema, specificName, connGuid, invariantName, specificSchema, routineKey);
					if (oldMoniker != newMoniker)
					{
						Moniker = newMoniker;
						// Only an empty schema is filled from the stripped copy; a schema that is
						// already set keeps its quotes.
						if (proc.Schema == null || proc.Schema.Length == 0)
							proc.Schema = schema;
					}
				}
			}

			HasErrors = true;
			ScriptFailed = true;
		}
		public void OnAfterScriptExecute(object sender, IBMVSScriptEventArgs vsEventArgs)
		{
			return;
		}
		/// <summary>
		/// Expects e to be a MessageEventArgs. The cast is outside the try, so any other type
		/// throws to the caller. The default view owns the message box.
		/// </summary>
		protected virtual void OnErrorMessage(object sender, EventArgs e)
		{
			MessageEventArgs  args = (MessageEventArgs)e;
			try
			{
				string stuff = (string) args.TheString;
				string title = args.Title;
				IBMVSDesignerView view = this.DefaultView;
				MessageBox.Show(view, stuff,title );
			}
			catch(Exception ex)
			{
				VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.eSPDesigner).TraceError, ex.StackTrace);
				VsaiDB2Trace.FncData(139, 1, ex.StackTrace);
			}
			return;
		}

		/// <summary>
		/// Syncs views exactly as GenerateAlterStatement does, but whether or not the designer is
		/// dirty, then asks for create DDL for the edited object alone. Returns null when there is
		/// no parent connection or provider. A null or non-RoutineObject input fails at sp.Parent;
		/// that error is caught, traced, and also yields null.
		/// </summary>
		protected override  string GenerateCreateStatement()
		{
			string strIGeneratedDDL = null;
			try
			{
				VSTrace.EnterIf(VSTrace.GetTraceSwitch(VSComponent.eSPDesigner).TraceInfo);
				RoutineObject sp = InputObject as RoutineObject;
				DataConn dc = sp.Parent as DataConn;
				VSProc proc = null;

				if (dc != null)
				{
					proc = dc.VsConnInst.ProceduresFolderProvider;
					if (proc != null)
					{
						if (!ViewDirtyFlags[0])
						{
							SPMainView sectionview = this.ListOfDesignerViews[0] as SPMainView;
							sectionview.UpdateObj();
						}
						if (!ViewDirtyFlags[1])
						{
							ViewDirtyFlags[1] = true;
							AuthorizationView authview = this.ListOfDesignerViews[1] as AuthorizationView;
							authview.FromObject(OriginalInputObject);
							authview.WriteToObject(sp);
						}
						strIGeneratedDDL = proc.GetCreateDDL(sp);
					}
				}
			}
			catch(VSCreateDDLException vsddlex)
			{
				string strExMessage = vsddlex.Message;
				string strErrMessage = "* " + CNLS.loadString("USER_ERROR_DESIGNER_HEADER") + " " + CNLS.loadString("USER_ERROR_SPDESIGNER") + " *\r\n" + strExMessage + "\r\n* " + CNLS.loadString("USER_ERROR_DESIGNER_TRAILER") + " " + CNLS.loadString("USER_ERROR_SPDESIGNER") + " *";
				VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.eSPDesigner).TraceError, strErrMessage);
				VsaiDB2Trace.FncData(140, 1, strErrMessage);
				throw new VSCreateDDLException(strErrMessage, vsddlex.DDL);
			}
			catch(Exception e)
			{
				VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.eSPDesigner).TraceError, "Error in Code generation for create");
				VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.eSPDesigner).TraceError, e.StackTrace);
				VsaiDB2Trace.FncData(140, 2, e.StackTrace);
			}
			VSTrace.ExitIf(VSTrace.GetTraceSwitch(VSComponent.eSPDesigner).TraceInfo);
			return strIGeneratedDDL;
		}
		/// <summary>
		/// In replace mode it returns the comment statements that GetRoutineComments diffs from the
		/// original and edited objects. In other modes it returns the provider's comments for the
		/// edited object alone. DDL exceptions propagate with their message and DDL; other
		/// exceptions are traced and give null.
		/// </summary>
		protected override string GenerateCommentStatement()
		{
			string strHeader= null;
			try
			{
				VSTrace.EnterIf(VSTrace.GetTraceSwitch(VSComponent.eSPDesigner).TraceInfo);

				if (this.Mode == IBMVSCodeGenerator.CodeGeneratorMode.eReplaceStatement)
				{
					string createDDL="";
					createDDL=GetRoutineComments();
					return createDDL;
				}

				RoutineObject sp = InputObject as RoutineObject;
				DataConn dc = sp.Parent as DataConn;
				VSProc proc = null;

				if (dc != null)
				{
					proc = dc.VsConnInst.ProceduresFolderProvider;
					if (proc != null)
						strHeader = proc.GetComments(sp);
				}
			}
			catch(VSCreateDDLException vsddlex)
			{
				VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.eSPDesigner).TraceError, vsddlex.Message);
				throw new VSCreateDDLException(vsddlex.Message, vsddlex.DDL);
			}
			catch (Exception e)
			{
				VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.eSPDesigner).TraceError, e.StackTrace);
			}
			VSTrace.ExitIf(VSTrace.GetTraceSwitch(VSComponent.eSPDesigner).TraceInfo);
			return strHeader;
		}

		/// <summary>
		/// Returns null when either object is not a RoutineObject or no provider is found.
		/// </summary>
		protected string GetRoutineComments()
		{
			string strIGeneratedDDL = null;
			try
			{
				VSTrace.EnterIf(VSTrace.GetTraceSwitch(VSComponent.eSPDesigner).TraceInfo);

				RoutineObject sp = InputObject as RoutineObject;
				RoutineObject spOld = OriginalInputObject as RoutineObject;
				if (sp == null || spOld == null)
					return null;
				DataConn dc = sp.Parent as DataConn;
				VSProc proc = null;

				if (dc != null)
				{
					proc = dc.VsConnInst.ProceduresFolderProvider;
					if (proc != null)
						strIGeneratedDDL = proc.GetComments(spOld, sp);
				}
			}
			catch(VSCreateDDLException vsddlex)
			{
				VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.eSPDesigner).TraceError, vsddlex.Message);
				throw new VSCreateDDLException(vsddlex.Message, vsddlex.DDL);
			}
			catch (Exception e)
			{
				VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.eSPDesigner).TraceError, e.StackTrace);
			}
			VSTrace.ExitIf(VSTrace.GetTraceSwitch(VSComponent.eSPDesigner).TraceInfo);
			return strIGeneratedDDL;
		}
		protected override string GenerateGrantStatement()
		{

			return null;
		}
		/// <summary>
		/// Starts from an empty string, so a failure other than a DDL exception returns "" rather
		/// than null.
		/// </summary>
		protected override string GenerateDropStatement()
		{
			string strDropDDL = "";
			try
			{
				VSTrace.EnterIf(VSTrace.GetTraceSwitch(VSComponent.eSPDesigner).TraceInfo);
				RoutineObject sp = InputObject as RoutineObject;
				DataConn dc = sp.Parent as DataConn;

				strDropDDL = dc.VsConnInst.ProceduresFolderProvider.GetDropDDL(sp);
			}
			catch(VSCreateDDLException vsddlex)
			{
				VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.eSPDesigner).TraceError, vsddlex.Message);
				VsaiDB2Trace.FncData(141, 1, vsddlex.StackTrace);
				throw new VSCreateDDLException(vsddlex.Message, vsddlex.DDL);
			}
			catch (Exception e)
			{
				VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.eSPDesigner).TraceError, e.StackTrace);
				VsaiDB2Trace.FncData(141, 2, e.StackTrace);
			}
			VSTrace.ExitIf(VSTrace.GetTraceSwitch(VSComponent.eSPDesigner).TraceInfo);
			return strDropDDL;
		}

		/// <summary>
        /// this function will check whether there is any change in the object and return 1 if so else
        /// return 0
        /// </summary>
        /// <returns></returns>
        public override int IsDesignerDirty()
        {
            // ReSetTheObject runs first, and the source check comes before the object comparison,
            // so a body change alone marks the designer dirty without calling IsModified.
            ReSetTheObject();
            if (HasSourceChanged())
            {
                return 1;
            }
            if (((RoutineObject)InputObject).IsModified(OriginalInputObject, ViewDirtyFlags))
            {
                return 1;
            }
            else
                return 0;

        }

		/// <summary>
		/// Compares the original and edited bodies after reducing both to the part LocateSPBody
		/// finds. Two empty or null bodies count as unchanged. A single null counts as changed only
		/// if the first check does not catch it: old "" with new null returns false, but old null
		/// with new "x" returns true.
		/// </summary>
		public bool HasSourceChanged()
		{
			if (InputObject == null)
				return false;
			if (OriginalInputObject == null)
				return false;
			RoutineObject sp = InputObject as RoutineObject;
			RoutineObject spOld = OriginalInputObject as RoutineObject;
			if (sp == null || spOld == null)
				return false;

			if ((spOld.Body == null || spOld.Body.Length == 0) && (sp.Body == null || sp.Body.Length == 0))
				return false;
			if (spOld.Body == null || sp.Body == null)
				return true;

			// ProcBody caches the located body of the original object. It is reset to null after
			// each successful script, so the body is located again only once per run. Each object
			// is rewritten to its own located body so that the comparison sees the bodies alone,
			// and BodyChanged records that rewrite.
			if (ProcBody == null)
			{
				ProcBody = IBMVSDesignerUtilities.LocateSPBody(spOld.Body);
				if (!ProcBody.Equals(spOld.Body))
				{
					spOld.Body = ProcBody;
					spOld.BodyChanged = true;
				}
				string editedBody = IBMVSDesignerUtilities.LocateSPBody(sp.Body);
				if (!editedBody.Equals(sp.Body))
				{
					sp.Body = editedBody;
					sp.BodyChanged = true;
				}
			}
			// The comparison is case sensitive, so a change in letter case alone counts as a
			// change. Once ProcBody is cached, sp.Body is compared as it stands, without being
			// located again.
			return string.Compare(ProcBody, sp.Body, false) != 0;
		}

		/// <summary>
		/// Launches the debugger for a specified
		/// Stored Procedure.
		/// </summary>
		public void LaunchDebugger()
		{
			// Passes the name, a schema that may carry ".version", and either the specific name
			// or, for routines using a generated name, the debug name. Exceptions are not caught
			// here; SPStepIntoCallback traces them.
			try
			{
				VSTrace.EnterIf(VSTrace.GetTraceSwitch(VSComponent.eSPDesigner).TraceInfo);
				VsaiDB2Trace.FncEntry(616);
				RoutineObject sp = InputObject as RoutineObject;
				DataConn dc = sp.Parent as DataConn;
				VSProc proc = dc.VsConnInst.ProceduresFolderProvider;
				string qualifiedSchemaName = sp.Schema;

				if (dc.VsConnInst.ListOfFeatures.IsFeatureSupported(ProviderFeature.eProcSpecificNameAvailable))
				{
					if (sp != null && null != sp.Version && sp.Version.Trim().Length > 0)
					{
						// For example, schema "S1" with version "V2" gives "S1.V2"; a version of
						// only spaces adds nothing.
						qualifiedSchemaName = qualifiedSchemaName + "." + sp.Version;
					}
				}
				if (!sp.UseGeneratedName)
				{
					proc.LaunchDebugger(sp.Name, qualifiedSchemaName, sp.SpecificName);
				}
				else
				{
					proc.LaunchDebugger(sp.Name, qualifiedSchemaName, sp.DebugName);
				}

			}
			finally
			{
				VSTrace.ExitIf(VSTrace.GetTraceSwitch(VSComponent.eSPDesigner).TraceInfo);
			}
			return;
		}

		public void QueryStatusDebug(out bool queryEnabled, out bool setChecked)
		{
			// Both outputs start false, so they are defined even when a later step throws.
			queryEnabled = false;
			setChecked = false;
			try
			{
				VSTrace.EnterIf(VSTrace.GetTraceSwitch(VSComponent.eSPDesigner).TraceInfo);
				VsaiDB2Trace.FncEntry(615);
				bool dbgclientqueryEnabled = false;
				bool dbgclientchecked = false;

				SPMainView mainView = this.ListOfDesignerViews[0] as SPMainView;
				if (mainView != null)
					mainView.QueryStatusDebug(out dbgclientqueryEnabled, out dbgclientchecked);

				RoutineObject sp = InputObject as RoutineObject;
				DataConn dc = sp.Parent as DataConn;
				bool activeState = false;
				bool checkState = false;
				VSProc proc = dc.VsConnInst.ProceduresFolderProvider;
				if (!sp.UseGeneratedName)
				{
					proc.QueryStatusDebug(sp.Name, sp.Schema, sp.SpecificName, out activeState, out checkState);
				}
				else
				{
					proc.QueryStatusDebug(sp.Name, sp.Schema, sp.DebugName, out activeState, out checkState);
				}

				// Both results need the main view and the provider to agree; for example, an
				// enabled main view with an inactive provider gives queryEnabled false.
				queryEnabled = dbgclientqueryEnabled && activeState;
				setChecked = dbgclientchecked && checkState;

			}
			finally
			{
				VSTrace.ExitIf(VSTrace.GetTraceSwitch(VSComponent.eSPDesigner).TraceInfo);
			}
			return;
		}
		/// <summary>
		/// Executes the specified Procedure (without launching the debugger)
		/// within the current database connection. Supports the "Execute" menu
		/// item and toolbar button.
		/// </summary>
		public void Execute()
		{
			// With path-schema support the procedure is run with its schema and debug name.
			// Otherwise the schema is extended by the version, as in LaunchDebugger, and the
			// specific name is used. Without a parent connection it only traces.
			string packageName = null;
			try
			{
				VSTrace.EnterIf(VSTrace.GetTraceSwitch(VSComponent.eSPDesigner).TraceInfo);
				VsaiDB2Trace.FncEntry(614);
				RoutineObject sp = InputObject as RoutineObject;
				DataConn dc = sp.Parent as DataConn;

				if (dc != null)
				{
					if (dc.VsConnInst.ListOfFeatures.IsFeatureSupported(ProviderFeature.eProvideProcPathSchema))
					{
						DebugLaunch.ExecuteWithoutDebugging(dc.VsConnInst, sp.Name, sp.Schema, sp.DebugName);
					}
					else
					{
						packageName = sp.Schema;
						if (dc.VsConnInst.ListOfFeatures.IsFeatureSupported(ProviderFeature.eProcSpecificNameAvailable))
						{
							if (sp != null && null != sp.Version && sp.Version.Trim().Length > 0)
							{
								packageName = packageName + "." + sp.Version;
							}
						}
						DebugLaunch.ExecuteWithoutDebugging(dc.VsConnInst, sp.Name, packageName, sp.SpecificName);
					}
				}
				else
				{
					string idemsg = "dc == null";
					VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.eSPDesigner).TraceError, idemsg);
					VsaiDB2Trace.FncData(614, 1, "dc == null");
				}
			}
			finally
			{
				VSTrace.ExitIf(VSTrace.GetTraceSwitch(VSComponent.eSPDesigner).TraceInfo);
			}
			return;
		}
		public void QueryStatusExecute(out bool queryEnabled, out bool setChecked)
		{
			// Combines results with AND, as QueryStatusDebug does, but always asks with the
			// specific name, never the debug name. Without a connection activeState stays false,
			// so queryEnabled is false.
			queryEnabled = false;
			setChecked = false;
			try
			{
				VSTrace.EnterIf(VSTrace.GetTraceSwitch(VSComponent.eSPDesigner).TraceInfo);
				VsaiDB2Trace.FncEntry(613);
				bool dbgclientqueryEnabled = false;
				bool dbgclientchecked = false;
				SPMainView mainView = this.ListOfDesignerViews[0] as SPMainView;
				if (mainView != null)
					mainView.QueryStatusExecute(out dbgclientqueryEnabled, out dbgclientchecked);

				RoutineObject sp = InputObject as RoutineObject;
				DataConn dc = sp.Parent as DataConn;
				bool activeState = false;
				bool checkState = false;
				if (dc != null)
				{
					DebugLaunch.QueryStatusExecute(dc.VsConnInst,
						sp.Name, sp.Schema, sp.SpecificName,
						out activeState, out checkState);
				}
				else
				{
					// dc is null whenever this branch runs, so the first message is the one
					// written.
					VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.eSPDesigner).TraceError, (null == dc) ? "dc == null" : "ConnectionStringFromVSConnection failed");
					VsaiDB2Trace.FncData(613, 1, "dc == null");
				}
				queryEnabled = dbgclientqueryEnabled && activeState;
				setChecked = dbgclientchecked && checkState;
			}
			finally
			{
				VSTrace.ExitIf(VSTrace.GetTraceSwitch(VSComponent.eSPDesigner).TraceInfo);
			}
			return;
		}
		// debug client/servicing related...
		internal bool IsDebugRunning()
		{
			// Only eDebugStateDebugMode counts as running.
			return ( (curDebugState == DebugState.eDebugStateDebugMode ) ? true : false ) ;
		}

        /// <summary>
        /// Acts only on entering break mode; the Enc bit is masked off first, so break with
        /// edit-and-continue also qualifies. When the active document's name equals this designer's
        /// moniker, it activates the main view, expands the body code view and focuses it. Always
        /// returns 0.
        /// </summary>
        public int OnModeChange(DBGMODE dbgmodeNew)
        {
			int i = 0;
			if ((dbgmodeNew & ~DBGMODE.DBGMODE_Enc) != DBGMODE.DBGMODE_Break)
				return i;

			IBMDesFMPkg designerPkg = IBMVSDesignerManager.GetDesignerPackage();

			EnvDTE._DTE dte = (EnvDTE._DTE)designerPkg.GetService(typeof(EnvDTE._DTE));
			EnvDTE.Document doc = dte.ActiveDocument;
			if (doc == null)
				return i;
			if (doc.Name != Moniker)
				return i;

			SPMainView mainView = (this.ListOfDesignerViews.Count > 0) ? this.ListOfDesignerViews[0] as SPMainView : null;
			if (mainView != null)
			{
				if (mainView.bodyCodeView != null)
				{
					mainView.Activate();
					mainView.Collapse(mainView.bodyCodeView, false);
					mainView.bodyCodeView.Focus();
				}
			}
          return i;
        }
        /// <summary>
        /// True enables editing and false disables it; nothing happens unless view 0 is an
        /// SPMainView.
        /// </summary>
        public void RefreshMainView(bool visible)
        {
            SPMainView spview = (this.ListOfDesignerViews.Count > 0) ? this.ListOfDesignerViews[0] as SPMainView : null;
            if (spview == null)
                return;
            if (visible)
            {
                spview.EnableEditing();
            }
            else
            {
                spview.DisableEditing();
            }
        }
		/// <summary>
		/// Returns whether the Breakpoint Manager is supported by this
		/// VS Provider.  If not supported, then breakpoint setting may occur through
		/// calling AddBreakpoint.  If this feature is supported, ValidateBreakpointLocation
		/// will be called and AddBreakpoint will not.  Note: it used to be the case that the
		/// client would set breakpoints by calling a dte.Debugger method, although typically
		/// the client code would check that the specific debugger aspects are
		/// available.  Now we enforce, via this function, that the client may only set
		/// a breakpoint if the provider supports the BreakpointManager.
		/// </summary>
		public bool SupportsCustomValidation()
		{
			return false;
		}

		/// <summary>
		/// Returns whether this VsProvider supports setting breakpoints on named
		/// procedure variables (which is the same as supporting the adding of global
		/// variable watches).
		/// </summary>
		public bool SupportsNamedVariableBreakpoints()
		{
			// The parent must be a DataConn or null, since the cast throws on any other type.
			// Without a connection or instance the answer is false.
			DataConn dataconn = (DataConn)this.InputObject.Parent;
			if ( dataconn!=null )
			{
				if ( dataconn.VsConnInst!=null )
				{
					return dataconn.VsConnInst.ListOfFeatures.IsFeatureSupported( ProviderFeature.eGlobalVariables );
				}
			}
			return false;
		}

		/// <summary>
        /// Validates that a breakpoint can be set on specified text file location
        /// (line, column) and if so, provides the range (line, column) which contains
        /// the breakable location, relative to which the breakpoint
        /// should be set.
        /// For example, the text is "select * from |A| where c1 = 5" where the pipe symbols
		/// denote the non-inclusive range of the word A.  If break point is on line 2 col 3, then
		/// the adjusted breakpoint range would be line2 col 0 to line 2 col 17.
        /// </summary>
		/// <param name="pvsTextBuffer">Handle to text file being clicked on by user</param>
		/// <param name="nCurStartLine">Start line clicked on by user -- zero based</param>
		/// <param name="nCurStartCol">Start column clicked on by user -- zero based</param>
        /// <param name="nNewStartLine">The start line where the breakpoint can be validly set</param>
        /// <param name="nNewEndLine">The end line of where the breakpoint can be validly set</param>
        /// <param name="nNewStartCol">The start column that the breakpoint can be validly set</param>
        /// <param name="nNewEndCol">The end column that the breakpoint can be validly set</param>
        /// <returns>True if the breakpoint can be set, false if not</returns>
        public bool ValidateBreakpointLocation(object pvsTextBuffer, int nCurStartLine, int nCurStartCol,
			ref int nNewStartLine, ref int nNewEndLine, ref int nNewStartCol, ref int nNewEndCol)
        {
			IVsTextBuffer textBuff = (Microsoft.VisualStudio.TextManager.Interop.IVsTextBuffer) pvsTextBuffer;
			nNewStartLine = 101;
			nNewEndLine = 202;
			nNewStartCol = 303;
			nNewEndCol = 404;
			return false;
		}

		/// <summary>
		/// Rebuilds Code from scratch for the current mode: drop and create, create, replace
		/// (alter), or drop. Any other mode returns the reset Code. ReSetTheObject runs before any
		/// statement is generated.
		/// </summary>
		public override string GenerateScript()
		{
			Code = null;
			ToXML();
			ReSetTheObject();
			if (this.Mode == IBMVSCodeGenerator.CodeGeneratorMode.eDropCreateStatement)
			{
				generateHeader();
				generateDrop();
				writeCode(statementSeparator);
				// In drop-create mode, a DDL exception from the create step propagates unchanged.
				writeCode(GenerateCreateStatement());
				generateComments();
				generateGrant();
				generateTrailer();
			}
			else if (this.Mode == IBMVSCodeGenerator.CodeGeneratorMode.eCreateStatement)
			{
				generateHeader();
				writeCode(statementSeparator);
				try
				{
					writeCode(GenerateCreateStatement());
				}
				catch (VSCreateDDLException vsddlex)
				{
					throw new VSCreateDDLException(vsddlex.Message, vsddlex.DDL);
				}
				generateComments();
				generateGrant();
				generateTrailer();
			}
			else if (this.Mode == IBMVSCodeGenerator.CodeGeneratorMode.eReplaceStatement)
			{
				generateHeader();
				// A separator follows the header only when the header text is not blank.
				if (ScriptHeaderText != null && ScriptHeaderText.Trim().Length != 0)
					writeCode(statementSeparator);

				string alterDDL = GenerateAlterStatement();
				string scriptText = alterDDL;
				DataConn dc = null;
				if (InputObject != null && InputObject.Parent != null)
					dc = (DataConn)InputObject.Parent;

				// For OS390, when only showing the script, just the ALTER part before ";CREATE" is
				// kept; for example "ALTER PROCEDURE P1 X;CREATE ..." becomes "ALTER PROCEDURE P1
				// X". A lowercase "alter procedure;CREATE" prefix gives an empty script. DDL that
				// does not start with alter procedure in all-lower or all-upper case is kept
				// whole.
				if (dc != null && dc.DbPlatformName.ToUpper() == "OS390" && alterDDL != null && alterDDL.Length != 0 && onlyShowScript)
				{
					scriptText = null;
					alterDDL = alterDDL.Trim();
					string createSeparator = ";CREATE";
					if (alterDDL.StartsWith("alter procedure") || alterDDL.StartsWith("ALTER PROCEDURE"))
					{
						if (alterDDL.StartsWith("alter procedure" + createSeparator))
						{
							scriptText = "";
						}
						else
						{
							string[] parts = alterDDL.Split(new string[] { ";CREATE" }, StringSplitOptions.RemoveEmptyEntries);
							// If the first part is empty, scriptText stays null and nothing is
							// written for the alter step.
							if (parts != null && parts.Length >= 1 && parts[0] != null && parts[0].Length != 0)
								scriptText = parts[0];
						}
					}
					else
					{
						scriptText = alterDDL;
					}
				}
				writeCode(scriptText);
				VsaiDB2Trace.FncData(612, 1, scriptText);
				generateComments();
				generateGrant();
				generateTrailer();
			}
			else if (this.Mode == IBMVSCodeGenerator.CodeGeneratorMode.eDropStatement)
			{
				generateHeader();
				writeCode(statementSeparator);
				generateDrop();
				generateTrailer();
			}
			return Code;
		}

		/// <summary>
		/// Writes the cached located body into both objects so they hold the same text. It does
		/// nothing until HasSourceChanged has located the body, and both objects must be
		/// RoutineObjects.
		/// </summary>
		public void ApplyBodyToObjects()
		{
			if (ProcBody == null)
				return;
			RoutineObject sp = InputObject as RoutineObject;
			RoutineObject spOld = OriginalInputObject as RoutineObject;
			sp.Body = ProcBody;
			spOld.Body = ProcBody;
		}

		/// <summary>
		/// For each parameter whose type, or the base name of that type, is a cursor, flips an ADD
		/// action flag to ALTER; other flags are left alone. Errors are only traced.
		/// </summary>
		private void MarkCursorParameters()
		{
			try
			{
				VSTrace.EnterIf(VSTrace.GetTraceSwitch(VSComponent.eSPDesigner).TraceInfo);
				RoutineObject sp = InputObject as RoutineObject;
				if (sp == null)
				{
					VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.eSPDesigner).TraceError, "Stored Procedure object is null ");
					return;
				}
				foreach (object key in sp.Parameters.Keys)
				{
					ParameterObject param = sp.Parameters[key] as ParameterObject;
					if (param == null)
						continue;
					if (param.DataType.Equals(VSDataType.SQL_TYPE_CURSOR) || IdentifierFormatter.GetBaseTypeName(param.DataType).Equals(VSDataType.SQL_TYPE_CURSOR))
					{
						if (param.ActionFlag == SchemaObject2.ACTION_FLAG.ADD.ToString())
							param.ActionFlag = SchemaObject2.ACTION_FLAG.ALTER.ToString();
					}
				}
			}
			catch (Exception e)
			{
				VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.eSPDesigner).TraceError, e.Message);
			}
			VSTrace.ExitIf(VSTrace.GetTraceSwitch(VSComponent.eSPDesigner).TraceInfo);
		}

		#region IDebugEnvironmentEvents Members

		/// <summary>
		/// Stores the new state and enables editing only for eDebugStateZombie, disabling it for
		/// every other state.
		/// </summary>
		int IDebugEnvironmentEvents.DebugModeChanged(DebugState eDbgState)
		{
			this.curDebugState = eDbgState;
			this.RefreshMainView( (eDbgState == DebugState.eDebugStateZombie) );
			return 0;
		}

		#endregion
	}
}
