/*
 * Supplies DDL text for a web-service function to the script-designer base class, which reads
 * InputObject, OriginalInputObject and Mode. Create, drop and comment text come from the
 * connection's function-folder provider, and grant text comes from its routine privilege provider
 * according to the mode. InitializeDesigner must receive non-null args; it reads the statement
 * terminator into ScriptText and hooks base script events to handlers that pass each event on to
 * every designer view. Views are listed as assembly-path and type-name pairs, and the first view
 * becomes the default.
 */
using System;
using System.Collections;
using System.IO;
using IBM.Data.Tools.db2vcmui.nongui;
using IBM.Data.Tools.db2vcxml;
using IBM.Data.Tools.Extension.Common;
using IBM.Data.Tools.IBMObjects;
using IBM.Data.Tools.Provider.Common;
using IBM.Data.Tools.Utilities.Common;

namespace IBM.Data.Tools.GUI.Designers.WebService
{
	public class WSUDFDesigner : IBMVSScriptDesigner
	{
		/// <summary>
		/// Receives the value that DesignerSettingsLoader.GetStatementTerminator writes out during
		/// InitializeDesigner.
		/// </summary>
		public string ScriptText;

		public WSUDFDesigner()
		{
			// The XML root tag and the base manager ID are both set to FUNCTION before any
			// initialization runs.
			XMLManagerRootTagName = "FUNCTION";
			base.ManagerID = "FUNCTION";
		}

		protected override void InitializeDesigner(object[] args)
		{
			VSTrace.EnterIf(VSTrace.GetTraceSwitch(VSComponent.Designers).TraceInfo);
			// A null args array is rejected after the trace entry. Its contents are not read here.
			if (args == null)
			{
				VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.Designers).TraceError, "ArgumentException: DesignerInitializer");
				throw new ArgumentException("DesignerInitializer");
			}
			DesignerSettingsLoader.GetStatementTerminator(out ScriptText);
			// The before-execute and show-script handlers pass events on to the views. The
			// after-execute and success handlers have empty bodies.
			base.OnExecuteAfterScriptHandler += OnExecuteAfterScript;
			base.OnExecuteBeforeScriptHandler += NotifyViewsBeforeExecute;
			base.OnSuccessfulScriptExecutionHandler += OnSuccessfulScriptExecution;
			base.OnShowScriptHandler += NotifyViewsShowScript;
			DB2DesignerGraphics.EnsureInstance();
			VSTrace.ExitIf(VSTrace.GetTraceSwitch(VSComponent.Designers).TraceInfo);
		}

		protected override void InitializeSqlAnalyzer(string text)
		{
			// The cast throws if the parent is not a DataConn. A null parent or a null connection
			// instance returns early and leaves SQLAnalyzer as it was.
			DataConn connection = (DataConn)base.InputObject.Parent;
			if (connection == null)
			{
				return;
			}
			if (connection.VsConnInst == null)
			{
				return;
			}
			base.SQLAnalyzer = new DB2SQLParserAnalyzer(connection.VsConnInst.GetXml());
		}

		protected override void SetDefaultView()
		{
			// The `as` cast gives a null DefaultView if the first entry is not an
			// IBMVSDesignerView.
			base.DefaultView = base.ListOfDesignerViews[0] as IBMVSDesignerView;
		}

		protected override ArrayList GetDesignerViews()
		{
			// The list is flat, alternating assembly path then type name, so these two views from
			// one assembly make four entries. Pair order decides which view is first.
			ArrayList views = new ArrayList();
			VSTrace.EnterIf(VSTrace.GetTraceSwitch(VSComponent.Designers).TraceInfo);
			string assemblyPath = Path.Combine(ExtensionUtil.ToolsLocation, "LandaNex.dll");
			views.Add(assemblyPath);
			views.Add("IBM.Data.Tools.GUI.Designers.WebService.WSUDFView");
			views.Add(assemblyPath);
			views.Add("IBM.Data.Tools.GUI.Designers.AuthorizationView");
			VSTrace.ExitIf(VSTrace.GetTraceSwitch(VSComponent.Designers).TraceInfo);
			return views;
		}

		protected override string GenerateDropStatement()
		{
			string statement = null;
			try
			{
				VSTrace.EnterIf(VSTrace.GetTraceSwitch(VSComponent.Designers).TraceInfo);
				// A null or non-WebServiceFunction input gives null, with no provider call.
				WebServiceFunction function = base.InputObject as WebServiceFunction;
				if (function == null)
				{
					VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.Designers).TraceError, "Function object is null ");
					return null;
				}
				// A DDL exception is rethrown as a new exception with the same message and DDL.
				// Any other exception is traced and swallowed, so the caller gets null because
				// statement was never assigned.
				DataConn connection = function.Parent as DataConn;
				VSFunc funcProvider = connection.VsConnInst.FuncFolderProvider;
				statement = funcProvider.GetDropDDL(function);
			}
			catch (VSCreateDDLException ex)
			{
				VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.Designers).TraceError, ex.Message);
				VsaiDB2Trace.FncData(204, 1, ex.Message);
				throw new VSCreateDDLException(ex.Message, ex.DDL);
			}
			catch (Exception ex)
			{
				VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.Designers).TraceError, "Error in Code generation for drop");
				VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.Designers).TraceError, ex.Message);
				VsaiDB2Trace.FncData(204, 2, ex.Message);
			}
			VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.Designers).TraceError, statement);
			return statement;
		}

		protected override string GenerateCreateStatement()
		{
			string statement = null;
			try
			{
				VSTrace.EnterIf(VSTrace.GetTraceSwitch(VSComponent.Designers).TraceInfo);
				WebServiceFunction function = base.InputObject as WebServiceFunction;
				if (function == null)
				{
					VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.Designers).TraceError, "Function object is null ");
					return null;
				}
				// A missing connection or provider leaves statement null instead of throwing.
				DataConn connection = function.Parent as DataConn;
				if (connection != null)
				{
					VSFunc funcProvider = connection.VsConnInst.FuncFolderProvider;
					if (funcProvider != null)
					{
						statement = funcProvider.GetCreateDDL(function);
					}
				}
			}
			catch (VSCreateDDLException ex)
			{
				// Wraps the provider message between localized header and trailer lines, producing
				// three lines: "* header fn *", the message, then "* trailer fn *".
				string text = "* " + CNLS.loadString("USER_ERROR_DESIGNER_HEADER") + " " + CNLS.loadString("OLEDB_FN_ERROR_HEADER") + " *\r\n" + ex.Message + "\r\n* " + CNLS.loadString("USER_ERROR_DESIGNER_TRAILER") + " " + CNLS.loadString("OLEDB_FN_ERROR_HEADER") + " *";
				VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.CodeGeneration).TraceError, text);
				VsaiDB2Trace.FncData(205, 1, text);
				// Only DDL exceptions reach the caller. Other failures are logged under code 205
				// and return null.
				throw new VSCreateDDLException(text, ex.DDL);
			}
			catch (Exception ex)
			{
				VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.CodeGeneration).TraceError, "Error in Code generation for create");
				VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.CodeGeneration).TraceError, ex.Message);
				VsaiDB2Trace.FncData(205, 2, ex.Message);
			}
			VSTrace.ExitIf(VSTrace.GetTraceSwitch(VSComponent.CodeGeneration).TraceInfo);
			return statement;
		}

		protected override string GenerateGrantStatement()
		{
			WebServiceFunction function = base.InputObject as WebServiceFunction;
			// The original object is read only in Alter mode, where both privilege sets go to the
			// provider.
			WebServiceFunction originalFunction = base.OriginalInputObject as WebServiceFunction;
			if (function == null)
			{
				return null;
			}
			DataConn connection = function.Parent as DataConn;
			string statement = null;
			try
			{
				VSTrace.EnterIf(VSTrace.GetTraceSwitch(VSComponent.Privileges).TraceInfo);
				if (connection != null)
				{
					VSPrivilegeRoutine privilegeProvider = connection.VsConnInst.PrivilegeRoutineObjectProvider as VSPrivilegeRoutine;
					if (privilegeProvider != null)
					{
						// In Create mode the provider builds statements from the current privilege
						// set alone. Any mode other than Create or Alter returns null.
						if (this.Mode == IBMVSCodeGenerator.CodeGeneratorMode.Create)
						{
							statement = privilegeProvider.GetGrantRevokeStatement(((SchemaObject2)function).Privileges(), function);
						}
						else if (this.Mode == IBMVSCodeGenerator.CodeGeneratorMode.Alter)
						{
							statement = privilegeProvider.GetGrantRevokeStatement(((SchemaObject2)originalFunction).Privileges(), ((SchemaObject2)function).Privileges(), function);
						}
					}
				}
			}
			catch (VSCreateDDLException ex)
			{
				VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.Privileges).TraceError, ex.Message);
				// Unlike the drop and create paths, this rethrow does not call
				// VsaiDB2Trace.FncData. The catch below logs code 206.
				throw new VSCreateDDLException(ex.Message, ex.DDL);
			}
			catch (Exception ex)
			{
				VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.Privileges).TraceError, "Error in code generation for privileges");
				VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.Privileges).TraceError, ex.Message);
				VsaiDB2Trace.FncData(206, 2, ex.Message);
			}
			VSTrace.ExitIf(VSTrace.GetTraceSwitch(VSComponent.Privileges).TraceInfo);
			return statement;
		}

		/// <summary>
		/// The COMMENT ON FUNCTION statement of the function's comment, as the function designer
		/// makes it.
		/// </summary>
		protected override string GenerateCommentStatement()
		{
			WebServiceFunction function = base.InputObject as WebServiceFunction;
			DataConn connection = function == null ? null : function.Parent as DataConn;
			// No try/catch, so provider exceptions propagate. A missing function or a non-DataConn
			// parent gives null.
			return connection == null ? null : connection.VsConnInst.FuncFolderProvider.GetComments(function);
		}

		protected override string GenerateAlterStatement()
		{
			// statement is never assigned, so this returns null. The try only traces entry.
			string statement = null;
			try
			{
				VSTrace.EnterIf(VSTrace.GetTraceSwitch(VSComponent.Designers).TraceInfo);
			}
			catch (VSCreateDDLException)
			{
			}
			catch (Exception ex)
			{
				VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.Designers).TraceError, "Error in code generation for alter");
				VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.Designers).TraceError, ex.Message);
			}
			VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.Designers).TraceError, statement);
			return statement;
		}

		protected string GenerateRevokeStatement()
		{
			// As with alter, the try only traces, and null is returned.
			string statement = null;
			try
			{
				VSTrace.EnterIf(VSTrace.GetTraceSwitch(VSComponent.Designers).TraceInfo);
			}
			catch (VSCreateDDLException)
			{
			}
			catch (Exception ex)
			{
				VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.Designers).TraceError, ex.StackTrace);
			}
			VSTrace.ExitIf(VSTrace.GetTraceSwitch(VSComponent.Designers).TraceInfo);
			return statement;
		}

		protected string GenerateTrailerStatement()
		{
			// Returns null after tracing entry and exit.
			string statement = null;
			try
			{
				VSTrace.EnterIf(VSTrace.GetTraceSwitch(VSComponent.Designers).TraceInfo);
			}
			catch (VSCreateDDLException)
			{
			}
			catch (Exception ex)
			{
				VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.Designers).TraceError, ex.StackTrace);
			}
			VSTrace.ExitIf(VSTrace.GetTraceSwitch(VSComponent.Designers).TraceInfo);
			return statement;
		}

		public void OnExecuteAfterScript(object sender, IBMVSScriptEventArgs e)
		{
		}

		public void OnSuccessfulScriptExecution(object sender, IBMVSScriptEventArgs e)
		{
		}

		public void NotifyViewsAfterExecute(object sender, IBMVSScriptEventArgs e)
		{
			// Entries that are not IBMVSDesignerView are skipped, so a mixed list still notifies
			// the rest in list order.
			foreach (object item in base.ListOfDesignerViews)
			{
				IBMVSDesignerView view = item as IBMVSDesignerView;
				if (view != null)
				{
					view.AfterExecuteScriptMethod(sender, e);
				}
			}
		}

		public void NotifyViewsBeforeExecute(object sender, IBMVSScriptEventArgs e)
		{
			// Registered as OnExecuteBeforeScriptHandler. Each view gets the same sender and event
			// args in list order.
			foreach (object item in base.ListOfDesignerViews)
			{
				IBMVSDesignerView view = item as IBMVSDesignerView;
				if (view != null)
				{
					view.OnExecuteBeforeScript(sender, e);
				}
			}
		}

		public void NotifyViewsShowScript(object sender, IBMVSScriptEventArgs e)
		{
			// Registered as OnShowScriptHandler. Non-view entries are skipped as in the other
			// notifiers.
			foreach (object item in base.ListOfDesignerViews)
			{
				IBMVSDesignerView view = item as IBMVSDesignerView;
				if (view != null)
				{
					view.OnShowScriptMethod(sender, e);
				}
			}
		}

		public override int IsDesignerDirty()
		{
			// Returns 1 whatever the state of the input object or views.
			return 1;
		}

		public delegate void DesignerEventHandler(object sender, EventArgs e);
	}
}
