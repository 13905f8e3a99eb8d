/*
 * Drives the designer for a database user-defined function. It builds two views, turns the edited
 * function object into create, alter, drop, grant and comment SQL through the connection's
 * function provider, and reacts to the base designer's script events. InitializeDesigner must run
 * first, because it creates SpEngine and wires the handlers that the later methods rely on. Dirty
 * checks compare InputObject with OriginalInputObject, using the body text cached in SpBody and
 * the ViewsCreated flags, which the generators also read and set. The run toolbar item opens a
 * parameter dialog and passes its result to a second designer that is found or launched under a
 * fixed identifier.
 */
using System;
using System.Collections;
using System.Data;
using System.IO;
using System.Windows.Forms;
using IBM.Data.Tools.GUI.Designers.SP;
using IBM.Data.Tools.db2vcmui.eventargs;
using IBM.Data.Tools.db2vcmui.nongui;
using IBM.Data.Tools.db2vcmui.nongui.utilities;
using IBM.Data.Tools.db2vcxml;
using IBM.Data.Tools.Debugger;
using IBM.Data.Tools.Extension.Common;
using IBM.Data.Tools.GUI.Designers;
using IBM.Data.Tools.IBMObjects;
using IBM.Data.Tools.Provider.Common;
using IBM.Data.Tools.Utilities.Common;
using IBM.Data.Tools.Widgets;

namespace IBM.Data.Tools.GUI.Designers.Function
{
	/// <summary> IBMVSDesigner for Routine object</summary>
	public class FunctionDesigner : IBMVSScriptDesigner
	{
		/// <summary>
		/// Built from the two initializer strings. Its OnErrorEvent shows message boxes, and
		/// through a StoredProcedureDesigner cast its OS390, AS400 and IDS flags choose platform
		/// paths in comment generation and in the body comparison.
		/// </summary>
		internal UdfDesigner SpEngine;
		/// <summary>
		/// Given to SpEngine as its SqlAnalyzer. It is a separate instance from base.SQLAnalyzer,
		/// which InitializeSqlAnalyzer sets.
		/// </summary>
		internal DB2SQLParserAnalyzer Analyzer;
		/// <summary>
		/// Cached body of the original function, as extracted by IsBodyChanged. Null means it is
		/// recomputed on the next check, and RefreshAfterScriptExecution clears it so the next
		/// comparison starts fresh.
		/// </summary>
		internal string SpBody;
		/// <summary>
		/// Filled by DesignerSettingsLoader.GetStatementTerminator in InitializeDesigner, so
		/// despite its name it holds the configured statement terminator.
		/// </summary>
		public string ResourceLabel;
		/// <summary>
		/// Set to true only by OnSuccessfulScriptExecution. OnExecuteAfterScript closes the
		/// designer only while it is true, and nothing here resets it.
		/// </summary>
		public bool ScriptExecuted;
		/// <summary>
		/// Flags indexed by view position: 0 is the main view and 1 is the authorization view,
		/// matching the order in GetDesignerViews. They are passed to IsModified. The create and
		/// alter generators check them before copying view contents into the function.
		/// </summary>
		public bool[] ViewsCreated;
		/// <summary>
		/// Starts false and is set together with ScriptExecuted after a successful run.
		/// </summary>
		public bool ScriptDone;

		public FunctionDesigner()
		{
			// The root tag and the manager id are both "FUNCTION". The three flags start false, so
			// no view counts as applied yet.
			this.XMLManagerRootTagName = "FUNCTION";
			base.ManagerID = "FUNCTION";
			this.ViewsCreated = new bool[3];
			this.ScriptDone = false;
		}

		protected override void InitializeDesigner(object[] designerInitializer)
		{
			VSTrace.EnterIf(VSTrace.GetTraceSwitch(VSComponent.DB2DesignersUtil).TraceInfo);
			// Index 0 and index 1 are each read with an as-cast, so an item that is not a string
			// reaches UdfDesigner as null. An array shorter than two items throws
			// IndexOutOfRangeException.
			if (designerInitializer == null) {
				VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.DB2DesignersUtil).TraceError, "ArgumentException: DesignerInitializer");
				throw new ArgumentException("DesignerInitializer");
			}
			string text = designerInitializer[0] as string;
			string text2 = designerInitializer[1] as string;
			this.SpEngine = new UdfDesigner(base.DataConnectionXML, text, text2);
			this.SpEngine.OnErrorEvent += new EventHandler(this.OnSpEngineError);
			this.Analyzer = new DB2SQLParserAnalyzer(base.DataConnectionXML);
			this.SpEngine.SqlAnalyzer = this.Analyzer;
			DesignerSettingsLoader.GetStatementTerminator(out ResourceLabel);
			// These handlers are invoked by the base designer around script display and execution.
			// Each one fans the event out to the views or updates this designer's state.
			base.OnExecuteBeforeScriptHandler += new ScriptEventHandler(OnExecuteBeforeScript);
			base.OnSuccessfulScriptExecutionHandler += new ScriptEventHandler(OnSuccessfulScriptExecution);
			base.OnShowScriptHandler += new ScriptEventHandler(OnShowScript);
			base.OnCloseHandler += new IBMVSDesignerCore.CloseDesignerEventHandler(OnDesignerClose);
			base.OnExecuteAfterScriptHandler += new ScriptEventHandler(OnExecuteAfterScript);
			DB2DesignerGraphics.EnsureInstance();
			VSTrace.ExitIf(VSTrace.GetTraceSwitch(VSComponent.DB2DesignersUtil).TraceInfo);
		}

		protected override void InitializeSqlAnalyzer(string connectionXml)
		{
			// Builds the base analyzer from the XML of the parent connection, not from the
			// connectionXml argument. It returns quietly when there is no DataConn parent or that
			// parent has no VsConnInst.
			DataConn dataConn = (DataConn)base.InputObject.Parent;
			if (dataConn == null) {
				return;
			}
			if (dataConn.VsConnInst == null) {
				return;
			}
			base.SQLAnalyzer = new DB2SQLParserAnalyzer(dataConn.VsConnInst.GetXml());
		}

		protected override void SetDefaultView()
		{
			// The first list entry is FunctionMainView, because GetDesignerViews lists it first.
			base.DefaultView = base.ListOfDesignerViews[0] as IBMVSDesignerView;
		}

		protected override ArrayList GetDesignerViews()
		{
			// The list is flat, with an assembly path followed by a full type name for each view.
			// Four entries therefore give two views. Their order fixes the indices that
			// ListOfDesignerViews[0], ListOfDesignerViews[1] and ViewsCreated use elsewhere.
			ArrayList list = new ArrayList();
			VSTrace.EnterIf(VSTrace.GetTraceSwitch(VSComponent.DB2DesignersUtil).TraceInfo);
			string assemblyPath = Path.Combine(ExtensionUtil.ToolsLocation, "LandaNex.dll");
			list.Add(assemblyPath);
			list.Add("IBM.Data.Tools.GUI.Designers.Function.FunctionMainView");
			list.Add(assemblyPath);
			list.Add("IBM.Data.Tools.GUI.Designers.AuthorizationView");
			VSTrace.ExitIf(VSTrace.GetTraceSwitch(VSComponent.DB2DesignersUtil).TraceInfo);
			return list;
		}

		protected override string GenerateDropStatement()
		{
			// Returns null when the input is not a FunctionObject. A VSCreateDDLException is
			// logged and rethrown with the same message and DDL. Any other exception is logged and
			// null is returned.
			string result = null;
			try {
				VSTrace.EnterIf(VSTrace.GetTraceSwitch(VSComponent.DB2DesignersUtil).TraceInfo);
				FunctionObject function = base.InputObject as FunctionObject;
				if (function == null) {
					VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.DB2DesignersUtil).TraceError, "Function object is null ");
					return null;
				}
				DataConn dataConn = ((Core)function).Parent as DataConn;
				VSFunc vsFunc = dataConn.VsConnInst.FuncFolderProvider;
				result = vsFunc.GetDropDDL((IFunction)function);
			} catch (VSCreateDDLException ex) {
				VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.DB2DesignersUtil).TraceError, ex.Message);
				VsaiDB2Trace.FncData(115, 1, ex.Message);
				throw new VSCreateDDLException(ex.Message, ex.DDL);
			} catch (Exception ex2) {
				VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.DB2DesignersUtil).TraceError, "Error in Code generation for drop");
				VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.DB2DesignersUtil).TraceError, ex2.Message);
				VsaiDB2Trace.FncData(115, 2, "Error in Code generation for drop " + ex2.Message);
			}
			VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.DB2DesignersUtil).TraceError, result);
			return result;
		}

		protected virtual void OnSpEngineError(object sender, EventArgs e)
		{
			// The cast sits outside the try, so event args that are not MessageEventArgs throw
			// InvalidCastException to the raiser. Failures while showing the box are only traced.
			MessageEventArgs messageEventArgs = (MessageEventArgs)e;
			try {
				string text = (string)messageEventArgs.Message();
				string caption = messageEventArgs.GetCaption();
				MessageBox.Show(text, caption);
			} catch (Exception ex) {
				VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.DB2DesignersUtil).TraceError, ex.StackTrace);
				VsaiDB2Trace.FncData(116, 1, ex.Message);
			}
		}

		protected override string GenerateCreateStatement()
		{
			// Before requesting DDL, this copies the views into the function object so that the
			// generated SQL reflects the user's edits. Provider DDL errors are wrapped in
			// localized header and trailer lines and rethrown. Other errors are logged and null is
			// returned.
			string result = null;
			try {
				VSTrace.EnterIf(VSTrace.GetTraceSwitch(VSComponent.DB2DesignersUtil).TraceInfo);
				FunctionObject function = base.InputObject as FunctionObject;
				if (function == null) {
					VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.DB2DesignersUtil).TraceError, "Function object is null ");
					return null;
				}
				DataConn dataConn = ((Core)function).Parent as DataConn;
				if (dataConn != null) {
					VSFunc vsFunc = dataConn.VsConnInst.FuncFolderProvider;
					if (vsFunc != null) {
						// While flag 0 is false, the main view reloads its parameters and writes
						// them into the function on every call.
						if (!ViewsCreated[0]) {
							FunctionMainView functionMainView = base.ListOfDesignerViews[0] as FunctionMainView;
							functionMainView.LoadParameters();
							functionMainView.ToObject(function);
						}
						if (!ViewsCreated[1]) {
							// The flag is set before the view is read, so even if FromObject or
							// WriteToObject throws, later calls skip this step. The authorization
							// view is filled from the original object and then written into the
							// edited one.
							ViewsCreated[1] = true;
							AuthorizationView authorizationView = base.ListOfDesignerViews[1] as AuthorizationView;
							authorizationView.FromObject(base.OriginalInputObject);
							authorizationView.WriteToObject(function);
						}
						result = vsFunc.GetCreateDDL((IFunction)function);
					}
				}
			} catch (VSCreateDDLException ex) {
				// For a message M this builds "* H F *\r\nM\r\n* T F *", where H, T and F are the
				// localized designer header, designer trailer and function error header strings.
				string text = "* " + CNLS.loadString("USER_ERROR_DESIGNER_HEADER") + " " + CNLS.loadString("OLEDB_FN_ERROR_HEADER") + " *\r\n"
					+ ex.Message
					+ "\r\n* " + CNLS.loadString("USER_ERROR_DESIGNER_TRAILER") + " " + CNLS.loadString("OLEDB_FN_ERROR_HEADER") + " *";
				VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.DB2DesignersUtil).TraceError, text);
				VsaiDB2Trace.FncData(117, 1, text);
				VsaiDB2Trace.FncData(117, 2, ex.Message);
				throw new VSCreateDDLException(text, ex.DDL);
			} catch (Exception ex2) {
				VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.DB2DesignersUtil).TraceError, "Error in Code generation for create");
				VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.DB2DesignersUtil).TraceError, ex2.Message);
				VsaiDB2Trace.FncData(117, 3, ex2.Message);
			}
			VSTrace.ExitIf(VSTrace.GetTraceSwitch(VSComponent.DB2DesignersUtil).TraceInfo);
			return result;
		}

		protected override string GenerateGrantStatement()
		{
			string result = null;
			FunctionObject function = base.InputObject as FunctionObject;
			FunctionObject originalFunction = base.OriginalInputObject as FunctionObject;
			if (function == null) {
				return null;
			}
			// The same error policy as the other generators applies: DDL exceptions are rethrown,
			// other exceptions are logged, and null is returned.
			DataConn dataConn = ((Core)function).Parent as DataConn;
			try {
				VSTrace.EnterIf(VSTrace.GetTraceSwitch(VSComponent.DB2DesignersUtil).TraceInfo);
				if (dataConn != null) {
					VSPrivilegeRoutine vSPrivilegeRoutine = dataConn.VsConnInst.PrivilegeRoutineObjectProvider as VSPrivilegeRoutine;
					if (vSPrivilegeRoutine != null) {
						// In AddModify mode the grants come from the edited function alone. In
						// Alter mode the original and edited privileges are compared to produce
						// grant and revoke statements (all but the creator's grants for a function
						// dropped and made again). Any other mode returns null.
						if (this.Mode == IBMVSCodeGenerator.CodeGeneratorMode.AddModify) {
							result = vSPrivilegeRoutine.GetGrantRevokeStatement(((SchemaObject2)function).Privileges(), (IServerCore)function);
						} else if (this.Mode == IBMVSCodeGenerator.CodeGeneratorMode.Alter) {
							// Here the privilege provider only acts as a gate. The statement
							// itself comes from FuncFolderProvider, which compares the original
							// function with the edited one.
							result = dataConn.VsConnInst.FuncFolderProvider.GetGrantRevokeStatement((IFunction)originalFunction, (IFunction)function);
						}
					}
				}
			} catch (VSCreateDDLException ex) {
				VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.DB2DesignersUtil).TraceError, ex.Message);
				VsaiDB2Trace.FncData(118, 1, ex.Message);
				throw new VSCreateDDLException(ex.Message, ex.DDL);
			} catch (Exception ex2) {
				VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.DB2DesignersUtil).TraceError, "Error in code generation for privileges");
				VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.DB2DesignersUtil).TraceError, ex2.Message);
				VsaiDB2Trace.FncData(118, 1, ex2.Message);
			}
			VSTrace.ExitIf(VSTrace.GetTraceSwitch(VSComponent.DB2DesignersUtil).TraceInfo);
			return result;
		}

		protected override string GenerateCommentStatement()
		{
			// The default is an empty string, not null. It is returned for IDS, when no provider
			// is found, and after an ordinary exception has been logged. Alter mode returns
			// whatever GenerateAlterComments gives, which may be null.
			string result = "";
			try {
				VSTrace.EnterIf(VSTrace.GetTraceSwitch(VSComponent.DB2DesignersUtil).TraceInfo);
				if (((StoredProcedureDesigner)SpEngine).IDS) {
					return result;
				}
				if (this.Mode == IBMVSCodeGenerator.CodeGeneratorMode.Alter) {
					return GenerateAlterComments();
				}
				FunctionObject function = base.InputObject as FunctionObject;
				DataConn dataConn = ((Core)function).Parent as DataConn;
				if (dataConn != null) {
					VSFunc vsFunc = dataConn.VsConnInst.FuncFolderProvider;
					if (vsFunc != null) {
						result = vsFunc.GetComments((IFunction)function);
					}
				}
			} catch (VSCreateDDLException ex) {
				VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.DB2DesignersUtil).TraceError, ex.Message);
				VsaiDB2Trace.FncData(119, 1, ex.Message);
				throw new VSCreateDDLException(ex.Message, ex.DDL);
			} catch (Exception ex2) {
				VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.DB2DesignersUtil).TraceError, ex2.StackTrace);
				VsaiDB2Trace.FncData(119, 2, ex2.StackTrace);
			}
			VSTrace.ExitIf(VSTrace.GetTraceSwitch(VSComponent.DB2DesignersUtil).TraceInfo);
			return result;
		}

		protected string GenerateAlterComments()
		{
			// Needs both the edited and the original objects to be FunctionObject, and returns
			// null otherwise. The two-argument GetComments receives the original first, then the
			// edited function.
			string result = null;
			try {
				VSTrace.EnterIf(VSTrace.GetTraceSwitch(VSComponent.DB2DesignersUtil).TraceInfo);
				FunctionObject function = base.InputObject as FunctionObject;
				FunctionObject originalFunction = base.OriginalInputObject as FunctionObject;
				if (function == null || originalFunction == null) {
					return null;
				}
				DataConn dataConn = ((Core)function).Parent as DataConn;
				if (dataConn != null) {
					VSFunc vSFunc = dataConn.VsConnInst.FuncFolderProvider;
					if (vSFunc != null) {
						result = vSFunc.GetComments((IFunction)originalFunction, (IFunction)function);
					}
				}
			} catch (VSCreateDDLException ex) {
				VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.DB2DesignersUtil).TraceError, ex.Message);
				VsaiDB2Trace.FncData(120, 1, ex.Message);
				throw new VSCreateDDLException(ex.Message, ex.DDL);
			} catch (Exception ex2) {
				VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.DB2DesignersUtil).TraceError, ex2.StackTrace);
				VsaiDB2Trace.FncData(120, 1, ex2.Message);
			}
			VSTrace.ExitIf(VSTrace.GetTraceSwitch(VSComponent.DB2DesignersUtil).TraceInfo);
			return result;
		}

		public void OnSuccessfulScriptExecution(object sender, IBMVSScriptEventArgs e)
		{
			// The refresh runs before the flags are set. OnExecuteAfterScript reads ScriptExecuted
			// to decide whether to close.
			RefreshAfterScriptExecution(sender, e);
			ScriptExecuted = true;
			ScriptDone = true;
		}

		public void RefreshAfterScriptExecution(object sender, IBMVSScriptEventArgs e)
		{
			// Clearing the cache makes the next IsBodyChanged rebuild SpBody from the original
			// body. Every view is then told about the execution and re-enabled.
			SpBody = null;
			IEnumerator enumerator = base.ListOfDesignerViews.GetEnumerator();
			while (enumerator.MoveNext()) {
				IBMVSDesignerView iBMVSDesignerView = enumerator.Current as IBMVSDesignerView;
				if (iBMVSDesignerView != null) {
					iBMVSDesignerView.AfterExecuteScriptMethod(sender, e);
					((Control)iBMVSDesignerView).Enabled = true;
				}
			}
			FunctionObject function = base.InputObject as FunctionObject;
			if (function == null) {
				return;
			}
			SchemaObject2 schemaObject = function;
			DebugRoutine routine = function;
			DataConn dataConn = null;
			if (base.InputObject != null && base.InputObject.Parent != null) {
				dataConn = base.InputObject.Parent as DataConn;
			}
			if (dataConn != null && dataConn.VsConnInst != null) {
				try {
					// A missing schema is taken from the connection's current schema. It is
					// formatted by SQLIdentifierFormatter when delimited identifiers are
					// supported; otherwise it is upper-cased, so "myschema" becomes "MYSCHEMA".
					if (schemaObject.ObjectSchema() == null || schemaObject.ObjectSchema().Length == 0) {
						if (dataConn.VsConnInst.CurrentSchema != null) {
							if (dataConn.VsConnInst.ListOfFeatures.IsFeatureSupported(ProviderFeature.DelimitedIdentifiers)) {
								schemaObject.Schema = (SQLIdentifierFormatter.FormatModelIdentifier(dataConn.VsConnInst.CurrentSchema));
							} else {
								schemaObject.Schema = (dataConn.VsConnInst.CurrentSchema.ToUpper());
							}
						}
					}
					// The specific name is looked up with a count equal to the parameter list size
					// plus the getRTN_DEFINE() size, so 2 parameters and 1 entry give 3. Any
					// exception in this block is swallowed, and the Alter steps below still run.
					if (function.FunctionSpecificName == null || function.FunctionSpecificName.Length == 0) {
						function.FunctionSpecificName = dataConn.VsConnInst.FuncFolderProvider.GetSpecificName(schemaObject.ObjectSchema(), ((Core)function).Name, function.getParmList().Count + function.getRTN_DEFINE().Count);
					}
				} catch {
				}
			}
			// Outside Alter mode the method stops here, so MarkDeployed is reached only in Alter
			// mode.
			if (this.Mode != IBMVSCodeGenerator.CodeGeneratorMode.Alter) {
				return;
			}
			if (dataConn != null && dataConn.VsConnInst != null) {
				for (int num = 0; num < base.ListOfDesignerViews.Count; num++) {
					AuthorizationView authorizationView = base.ListOfDesignerViews[num] as AuthorizationView;
					if (authorizationView != null) {
						// When privileges are supported, the identifier rows in the authorization
						// view are unchecked. Otherwise the view is disabled, overriding the
						// re-enable done above.
						if (dataConn.VsConnInst.ListOfFeatures.IsFeatureSupported(ProviderFeature.Privileges)) {
							authorizationView.UncheckIdentifierRows();
						} else {
							((Control)(IBMVSDesignerView)base.ListOfDesignerViews[num]).Enabled = false;
						}
					}
				}
			}
			// Runs in Alter mode even when no connection was found and the authorization loop was
			// skipped.
			schemaObject.MarkDeployed();
		}

		public void OnExecuteBeforeScript(object sender, IBMVSScriptEventArgs e)
		{
			// Entries that are not IBMVSDesignerView are skipped. The others receive the event in
			// list order.
			IEnumerator enumerator = base.ListOfDesignerViews.GetEnumerator();
			while (enumerator.MoveNext()) {
				IBMVSDesignerView iBMVSDesignerView = enumerator.Current as IBMVSDesignerView;
				if (iBMVSDesignerView != null) {
					iBMVSDesignerView.OnExecuteBeforeScript(sender, e);
				}
			}
		}

		public void OnShowScript(object sender, IBMVSScriptEventArgs e)
		{
			// Same fan-out as OnExecuteBeforeScript, but it calls each view's OnShowScriptMethod.
			IEnumerator enumerator = base.ListOfDesignerViews.GetEnumerator();
			while (enumerator.MoveNext()) {
				IBMVSDesignerView iBMVSDesignerView = enumerator.Current as IBMVSDesignerView;
				if (iBMVSDesignerView != null) {
					iBMVSDesignerView.OnShowScriptMethod(sender, e);
				}
			}
		}

		public void OnExecuteAfterScript(object sender, IBMVSScriptEventArgs e)
		{
			// The designer closes only when the input has a DataConn with a VsConnInst, the
			// provider supports delimited identifiers, and a script has succeeded in this
			// designer's lifetime. The first failing check returns without closing.
			DataConn dataConn = null;
			if (base.InputObject != null && base.InputObject.Parent != null) {
				dataConn = base.InputObject.Parent as DataConn;
			}
			if (dataConn == null) {
				return;
			}
			if (dataConn.VsConnInst == null) {
				return;
			}
			if (!dataConn.VsConnInst.ListOfFeatures.IsFeatureSupported(ProviderFeature.DelimitedIdentifiers)) {
				return;
			}
			if (!ScriptExecuted) {
				return;
			}
			base.Close();
		}

		private void OnDesignerClose(object sender, IBMVSDesignerCloseEventArgs e)
		{
		}

		public override int IsDesignerDirty()
		{
			// Returns 1 for dirty and 0 for clean, and calls base.ReSetTheObject before either
			// comparison. A body difference alone is enough; otherwise IsModified compares the
			// objects, taking ViewsCreated into account. The cast throws when InputObject is not a
			// FunctionObject.
			base.ReSetTheObject();
			if (IsBodyChanged()) {
				return 1;
			}
			if (((FunctionObject)base.InputObject).IsModified(base.OriginalInputObject, ViewsCreated)) {
				return 1;
			}
			return 0;
		}

		public bool IsBodyChanged()
		{
			// Returns false when either object is missing or is not a FunctionObject.
			if (base.InputObject == null || base.OriginalInputObject == null) {
				return false;
			}
			FunctionObject function = base.InputObject as FunctionObject;
			FunctionObject originalFunction = base.OriginalInputObject as FunctionObject;
			if (function == null || originalFunction == null) {
				return false;
			}
			DebugRoutine routine = function;
			DebugRoutine originalRoutine = originalFunction;
			// An empty original body with a null edited body counts as unchanged. A null original
			// body with an edited body of "x" returns true at the next check. An empty original
			// body with an edited body of "x" goes on to the text comparison.
			if (string.IsNullOrEmpty(originalRoutine.GetBody()) && string.IsNullOrEmpty(routine.GetBody())) {
				return false;
			}
			if (originalRoutine.GetBody() == null || routine.GetBody() == null) {
				return true;
			}
			// Runs on the first check after load or after a script run. For OS390, AS400 or IDS,
			// the main view strips the return prefix and SetBody stores the result back into the
			// original object.
			if (SpBody == null) {
				StoredProcedureDesigner spDesigner = (StoredProcedureDesigner)SpEngine;
				if (spDesigner.OS390 || spDesigner.AS400 || spDesigner.IDS) {
					FunctionMainView functionMainView = base.ListOfDesignerViews[0] as FunctionMainView;
					if (functionMainView != null) {
						originalRoutine.SetBody(functionMainView.StripReturnPrefix(originalRoutine.GetBody()));
					}
				}
				SpBody = IBMVSDesignerUtilities.LocateSPBody(originalRoutine.GetBody());
				// The StartsWith check is case-sensitive. A body that does not start with "CREATE"
				// is cached whole, while a full statement is reduced to its body by LocateSPBody.
				if (!originalRoutine.GetBody().StartsWith("CREATE")) {
					SpBody = originalRoutine.GetBody();
				} else {
					SpBody = IBMVSDesignerUtilities.LocateSPBody(originalRoutine.GetBody());
				}
			}
			// The comparison is case-sensitive, so a change of letter case or whitespace alone
			// marks the body as changed.
			return string.Compare(SpBody, routine.GetBody(), false) != 0;
		}

		protected override ArrayList GetDesignerToolBarItems()
		{
			// Builds a single run item. Its visibility and enabled state come from UpdateRunState,
			// and a click goes to OnRunClick. If construction throws, the error is traced and an
			// empty list is returned.
			ArrayList list = new ArrayList();
			try {
				IBMVSDesignerToolBarItem toolBarItem = new IBMVSDesignerToolBarItem();
				toolBarItem.ToolBarItemLabel = CNLS.loadString("cmdidFunctionRun");
				bool visible = false;
				bool enabled = false;
				UpdateRunState(out visible, out enabled);
				toolBarItem.Enabled = enabled;
				toolBarItem.Visible = visible;
				toolBarItem.ToolBarItemImage = DB2DesignerGraphics.GetSqlExecuteAltImage();
				toolBarItem.ToolBarItemToolTip = CNLS.loadString("cmdidFunctionRun");
				toolBarItem.OnToolBarItemClick += new IBMVSDesignerToolBarItem.ToolBarClickEventHandler(OnRunClick);
				list.Add(toolBarItem);
			} catch (Exception ex) {
				VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.DB2DesignersUtil).TraceError, ex.StackTrace);
			}
			return list;
		}

		protected override string GenerateAlterStatement()
		{
			// Returns null unless IsDesignerDirty reports 1, so an unchanged function produces no
			// ALTER text. The view copying and error wrapping match GenerateCreateStatement, and
			// the provider receives the original function first.
			string result = null;
			try {
				VSTrace.EnterIf(VSTrace.GetTraceSwitch(VSComponent.DB2DesignersUtil).TraceInfo);
				FunctionObject function = base.InputObject as FunctionObject;
				FunctionObject originalFunction = base.OriginalInputObject as FunctionObject;
				if (function == null || originalFunction == null) {
					return null;
				}
				DataConn dataConn = ((Core)function).Parent as DataConn;
				VSFunc vsFunc = dataConn.VsConnInst.FuncFolderProvider;
				if (IsDesignerDirty() == 1) {
					if (!ViewsCreated[0]) {
						FunctionMainView functionMainView = base.ListOfDesignerViews[0] as FunctionMainView;
						functionMainView.LoadParameters();
						functionMainView.ToObject(function);
					}
					if (!ViewsCreated[1]) {
						ViewsCreated[1] = true;
						AuthorizationView authorizationView = base.ListOfDesignerViews[1] as AuthorizationView;
						authorizationView.FromObject(base.OriginalInputObject);
						authorizationView.WriteToObject(function);
					}
					result = vsFunc.GetAlterDDL((IFunction)originalFunction, (IFunction)function);
				}
			} catch (VSCreateDDLException ex) {
				string text = "* " + CNLS.loadString("USER_ERROR_DESIGNER_HEADER") + " " + CNLS.loadString("OLEDB_FN_ERROR_HEADER") + " *\r\n"
					+ ex.Message
					+ "\r\n* " + CNLS.loadString("USER_ERROR_DESIGNER_TRAILER") + " " + CNLS.loadString("OLEDB_FN_ERROR_HEADER") + " *";
				VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.DB2DesignersUtil).TraceError, text);
				VsaiDB2Trace.FncData(121, 1, text);
				throw new VSCreateDDLException(text, ex.DDL);
			} catch (Exception ex2) {
				VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.DB2DesignersUtil).TraceError, "Error in Code generation for create");
				VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.DB2DesignersUtil).TraceError, ex2.Message);
				VsaiDB2Trace.FncData(121, 2, ex2.Message);
			}
			VSTrace.ExitIf(VSTrace.GetTraceSwitch(VSComponent.DB2DesignersUtil).TraceInfo);
			return result;
		}

		private void UpdateRunState(out bool visible, out bool enabled)
		{
			// Both outputs start false and are then filled by QueryRunStatus. The enabled result
			// is also written to the shared connection's feature list as RoutineExecution
			// Supported or NotSupported. Exceptions are traced, and the outputs keep whatever was
			// set before the failure.
			visible = false;
			enabled = false;
			try {
				VSTrace.EnterIf(VSTrace.GetTraceSwitch(VSComponent.DB2DesignersUtil).TraceInfo);
				QueryRunStatus(out visible, out enabled);
				FunctionObject function = base.InputObject as FunctionObject;
				DataConn dataConn = null;
				if (function != null && ((Core)function).Parent != null) {
					dataConn = ((Core)function).Parent as DataConn;
				}
				if (dataConn != null) {
					if (enabled) {
						dataConn.VsConnInst.ListOfFeatures.SetFeature(ProviderFeature.RoutineExecution, SupportEnum.Supported);
					} else {
						dataConn.VsConnInst.ListOfFeatures.SetFeature(ProviderFeature.RoutineExecution, SupportEnum.NotSupported);
					}
				}
			} catch (Exception ex) {
				VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.DB2DesignersUtil).TraceError, ex.StackTrace);
				VsaiDB2Trace.FncData(122, 1, ex.StackTrace);
			}
			VSTrace.ExitIf(VSTrace.GetTraceSwitch(VSComponent.DB2DesignersUtil).TraceInfo);
		}

		private void OnRunClick(object sender, EventArgs e)
		{
			// Errors from RunFunction that escape it are traced, and return code 0 is traced in
			// every case.
			try {
				VSTrace.EnterIf(VSTrace.GetTraceSwitch(VSComponent.DB2DesignersUtil).TraceInfo);
				VsaiDB2Trace.FncEntry(123);
				RunFunction();
			} catch (Exception ex) {
				VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.DB2DesignersUtil).TraceError, ex.StackTrace);
				VsaiDB2Trace.FncData(123, 1, ex.StackTrace);
			}
			VSTrace.ExitIf(VSTrace.GetTraceSwitch(VSComponent.DB2DesignersUtil).TraceInfo);
			VsaiDB2Trace.FncRetcode(123, 0);
		}

		public void QueryRunStatus(out bool visible, out bool enabled)
		{
			// Exceptions are not caught here; the finally block only traces the exit, and
			// UpdateRunState catches them. When no DataConn is found, both outputs stay false.
			visible = false;
			enabled = false;
			try {
				VSTrace.EnterIf(VSTrace.GetTraceSwitch(VSComponent.DB2DesignersUtil).TraceInfo);
				VsaiDB2Trace.FncEntry(124);
				FunctionObject function = base.InputObject as FunctionObject;
				DataConn dataConn = ((Core)function).Parent as DataConn;
				if (dataConn == null) {
					VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.DB2DesignersUtil).TraceError, (dataConn == null) ? "dc == null" : "ConnectionStringFromVSConnection failed");
					VsaiDB2Trace.FncData(124, 1, "ConnectionStringFromVSConnection failed");
				} else {
					DebugLaunch.QueryStatusExecute(dataConn.VsConnInst, ((Core)function).Name, ((SchemaObject2)function).ObjectSchema(), function.FunctionSpecificName, out visible, out enabled);
				}
			} finally {
				VSTrace.ExitIf(VSTrace.GetTraceSwitch(VSComponent.DB2DesignersUtil).TraceInfo);
			}
		}

		public void RunFunction()
		{
			try {
				// Fills a missing schema from the connection's current schema, unformatted and not
				// upper-cased, unlike RefreshAfterScriptExecution.
				DataConn dataConn = (DataConn)base.InputObject.Parent;
				if (dataConn == null) {
					return;
				}
				ProcedureRunOptionsDlg runOptionsDlg = null;
				FunctionObject function = base.InputObject as FunctionObject;
				SchemaObject2 schemaObject = function;
				if (schemaObject.ObjectSchema() == null || schemaObject.ObjectSchema().Length == 0) {
					if (dataConn.VsConnInst.CurrentSchema != null) {
						schemaObject.Schema = (dataConn.VsConnInst.CurrentSchema);
					}
				}
				string schemaName = schemaObject.ObjectSchema();
				string specificName = function.FunctionSpecificName;
				// With module support and a non-blank module, the module name is appended to the
				// dialog's schema name, so "S" and "M" give "S.M". The userData below still uses
				// the plain schema.
				if (dataConn.VsConnInst.ListOfFeatures.IsFeatureSupported(ProviderFeature.Modules)) {
					if (function != null && function.FunctionModule() != null && function.FunctionModule().Trim().Length > 0) {
						schemaName = schemaName + "." + function.FunctionModule();
					}
				}
				// On "UW", double quotes are removed, so "\"FN1\"" becomes "FN1". "IDS" takes its
				// name from a separate accessor on the function, and other platforms keep the
				// specific name unchanged.
				if (dataConn.DbPlatformName.Equals("UW")) {
					specificName = specificName.Replace("\"", "");
				} else if (dataConn.DbPlatformName.Equals("IDS")) {
					specificName = function.InformixSpecificName();
				}
				// The output type text is compared with the localized scalar type label. Scalar
				// functions pass true, false to the dialog; all other output types pass false,
				// true.
				if (function.OutputTypeText.Equals(CNLS.loadString("WIS_UDF_OUT_SCALAR_TYPE"))) {
					runOptionsDlg = new ProcedureRunOptionsDlg(ProcParamDataView.MODE.EXECUTE, dataConn.VsConnInst, schemaName, specificName, true, false, ((Core)function).Name);
				} else {
					runOptionsDlg = new ProcedureRunOptionsDlg(ProcParamDataView.MODE.EXECUTE, dataConn.VsConnInst, schemaName, specificName, false, true, ((Core)function).Name);
				}
				ProcParamDataView procParamDataView = runOptionsDlg.ProcedureRuntOptionWidget;
				runOptionsDlg.ShowDialog();
				// Cancel ends the run. Otherwise a null result is replaced by an empty DataTable,
				// so the receiving designer always gets a result object.
				if (runOptionsDlg.DialogResult == DialogResult.Cancel) {
					return;
				}
				object result = procParamDataView.Result;
				VSCommand vsCommand = procParamDataView.vsCmd;
				if (result == null) {
					result = new DataTable();
				}
				if (schemaObject.ObjectSchema() == null || schemaObject.ObjectSchema().Length == 0) {
					if (dataConn.VsConnInst.CurrentSchema != null) {
						schemaObject.Schema = (dataConn.VsConnInst.CurrentSchema);
					}
				}
				// This is a nine-item positional array that the receiving designer reads by index.
				// The specific name appears twice, and the entry after the result is the literal
				// "PROC".
				object[] userData = new object[] {
					result,
					"PROC",
					schemaObject.ObjectSchema(),
					function.FunctionSpecificName,
					vsCommand,
					((Core)dataConn.VsConnInst.DataConn).Name,
					dataConn.VsConnInst,
					function.FunctionSpecificName,
					((Core)function).Name
				};
				// The target designer is keyed by schema, a dot and the specific name, such as
				// "S.F1". An existing designer is reused: its user data is replaced, its first
				// view is refreshed and activated, and errors while taking focus are ignored.
				// Otherwise a new one is launched with userData.
				IBMVSDesigner designer = IBMVSDesignerManager.FindDesigner("68E2DA2F-D1D4-48f3-9DA5-A4660DBD9B9D", schemaObject.ObjectSchema() + "." + function.FunctionSpecificName);
				if (designer == null) {
					designer = IBMVSDesignerManager.LaunchDesigner("68E2DA2F-D1D4-48f3-9DA5-A4660DBD9B9D", schemaObject.ObjectSchema() + "." + function.FunctionSpecificName, (Core)null, "", userData, "");
				} else {
					designer.UserData = userData;
					IBMVSDesignerView designerView = designer.ListOfDesignerViews[0] as IBMVSDesignerView;
					designerView.RefreshViewData();
					((IBMVSDesignerCore)designerView).Activate();
					designer.Activate();
					try {
						((Control)designerView).Focus();
					} catch (Exception) {
					}
				}
			} catch (Exception ex) {
				// Messages beginning with "Proc" show the not-supported text. Any other failure
				// shows the general execution error.
				if (ex.Message.StartsWith("Proc")) {
					MessageBox.Show(CNLS.loadString("RoutineExecNotSupp"));
				} else {
					MessageBox.Show(CNLS.loadString("RoutineExecError"));
				}
			}
		}

		public delegate void GenericEventHandler(object sender, EventArgs e);
	}
}
