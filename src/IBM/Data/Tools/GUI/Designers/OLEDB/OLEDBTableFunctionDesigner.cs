/*
 * Drives a designer for a table function reached through an OLE DB connection, built on
 * IBMVSScriptDesigner. Setup checks the arguments, reads the provider location and hooks handlers
 * for the script's before, success, show and close events; the view handlers pass each event on to
 * every designer view. The Generate methods ask the parent connection's function or privilege
 * provider for DDL text, then trace and return it. Provider DDL errors are rethrown and other
 * errors are swallowed, leaving a null result. IsDirty and grant generation both switch on Mode,
 * treating DESGNR differently from the other modes.
 */
using System;
using System.Collections;
using IBM.Data.Tools.Utilities.Common;
using IBMObj=IBM.Data.Tools.IBMObjects;
using IBM.Data.Tools.GUI.Designers.Oledb;
using CodeGeneratorMode = IBM.Data.Tools.GUI.Designers.IBMVSCodeGenerator.CodeGeneratorMode;

namespace IBM.Data.Tools.GUI.Designers.OLEDB
{
	/// <summary>
	/// This class represents the db2vcmui Table function designer
	/// </summary>
	/// 

	public class OLEDBTableFunctionDesigner : IBMVSScriptDesigner
	{
		/// <summary>
		/// Filled from the designer settings during InitializeDesigner.
		/// </summary>
		public string ProviderLocation;
		public OLEDBTableFunctionDesigner() : base() 
		{
			// Both the XML root tag and the manager ID are set to "FUNCTION".
			XMLManagerRootTagName = "FUNCTION";
			ManagerID = "FUNCTION";
		}

		protected override void InitializeDesigner(object[] args)
		{
			VSTrace.EnterIf(VSTrace.GetTraceSwitch(VSComponent.LANDANEX).TraceInfo);
			// The contents of a non-null array are not read here; only a null array is rejected.
			if (args == null)
			{
				VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.LANDANEX).TraceError,"ArgumentException: DesignerInitializer");
				throw new System.ArgumentException("DesignerInitializer");
			}

			// The hooks are attached after the null check, so a rejected initialization leaves no
			// handlers wired.
			db2vcxml.DesignerSettingsLoader.GetProviderLocation(out ProviderLocation);		
			OnExecuteBeforeScriptHandler += new ScriptEventHandler(OnBeforeScriptExecute);
			OnSuccessfulScriptExecutionHandler += new ScriptEventHandler(OnSuccessfulScriptExecution);
			OnShowScriptHandler += new ScriptEventHandler(OnShowScript);
			OnCloseHandler += new IBMVSDesignerCore.CloseDesignerEventHandler(CloseDesigner); 
			DB2DesignerGraphics.EnsureInstance();
			VSTrace.ExitIf(VSTrace.GetTraceSwitch(VSComponent.LANDANEX).TraceInfo);
		}

		protected override void InitializeSqlAnalyzer(string input)
		{
			IBMObj.DataConn _DataConnNode;
			// The SQL analyzer is built only when the input object has a parent and that
			// connection has a VsConnInst; otherwise SQLAnalyzer is left as it was. The parent is
			// cast directly, so a parent that is not a DataConn throws InvalidCastException.
			if(InputObject.Parent != null)
			{
				_DataConnNode = (IBMObj.DataConn)this.InputObject.Parent;
				if(_DataConnNode.VsConnInst != null)
				{
					SQLAnalyzer = new db2vcmui.nongui.DB2SQLParserAnalyzer(_DataConnNode.VsConnInst.GetXml()); 
				}
			}
		}

		protected override void SetDefaultView()
		{
			// Takes the first view in the list; the as-cast yields null if that entry is not an
			// IBMVSDesignerView.
			DefaultView = ListOfDesignerViews[0] as IBM.Data.Tools.GUI.Designers.IBMVSDesignerView;			
		}

		/// <summary>
		/// This method returns the IBMVsEditors
		/// </summary>
		protected override ArrayList GetDesignerViews()
		{
			// Entries come in pairs, an assembly path followed by a fully qualified type name,
			// giving three views that all load from LandaNex.dll in ToolsLocation.
			System.Collections.ArrayList	_Al = new System.Collections.ArrayList();
			VSTrace.EnterIf(VSTrace.GetTraceSwitch(VSComponent.LANDANEX).TraceInfo);
			string _DesignerLocation = System.IO.Path.Combine(IBM.Data.Tools.Extension.Common.ExtensionUtil.ToolsLocation, "LandaNex.dll");

			_Al.Add(_DesignerLocation);
			_Al.Add("IBM.Data.Tools.GUI.Designers.Oledb.OLEDBFunctionView");
			_Al.Add(_DesignerLocation);
			_Al.Add("IBM.Data.Tools.GUI.Designers.Oledb.OLEDBDataView");
			_Al.Add(_DesignerLocation);
			_Al.Add("IBM.Data.Tools.GUI.Designers.AuthorizationView");
			VSTrace.ExitIf(VSTrace.GetTraceSwitch(VSComponent.LANDANEX).TraceInfo);
			return _Al;
		}

		protected override string GenerateDropStatement()
		{
			string retval = null;
			IBMObj.ConnectionNode v_Function = null;

			try
			{
				VSTrace.EnterIf(VSTrace.GetTraceSwitch(VSComponent.LANDANEX).TraceInfo);
				v_Function = InputObject as IBMObj.ConnectionNode;
				// A null InputObject, or one that is not a ConnectionNode, gives a null statement
				// without any exception.
				if (v_Function == null)
				{
					VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.LANDANEX).TraceError,"Function object is null ");
					return null;
				}
				// The parent is not null-checked here; a missing connection raises
				// NullReferenceException, which the general catch swallows, so the method returns
				// null.
				IBMObj.DataConn v_DataConnNode = v_Function.Parent as IBMObj.DataConn;
				IBM.Data.Tools.Provider.Common.VSFunc vsProvider = v_DataConnNode.VsConnInst.FuncFolderProvider;
				retval = vsProvider.GetDropDDL((IBMObj.IFunction)v_Function);
			}
			catch(IBM.Data.Tools.Provider.Common.VSCreateDDLException e)
			{
				VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.LANDANEX).TraceError,e.Message);

				// Callers see a new VSCreateDDLException with the same message and DDL text.
				throw new IBM.Data.Tools.Provider.Common.VSCreateDDLException(e.Message, e.DDL);
				
			}
			catch(Exception e)
			{
				VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.LANDANEX).TraceError,"Error in Code generation for drop");
				VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.LANDANEX).TraceError, e.Message);
				
			}
			// The resulting text is traced on the error switch even on success; null is traced
			// when generation failed.
			VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.LANDANEX).TraceError, retval);

			return retval;
		}

		protected override string GenerateCreateStatement()
		{
			string retval = null;
			IBMObj.ConnectionNode v_Function = null;
			string trErrMsg;

			try
			{
				VSTrace.EnterIf(VSTrace.GetTraceSwitch(VSComponent.LANDANEX).TraceInfo);
				v_Function = InputObject as IBMObj.ConnectionNode;
				if (v_Function == null)
				{
					VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.LANDANEX).TraceError,"Function object is null ");
					return null;
				}
				IBMObj.DataConn v_DataConnNode = v_Function.Parent as IBMObj.DataConn;
				// Unlike the drop path, a missing connection or function provider just leaves
				// retval null.
				if (v_DataConnNode != null)
				{
					IBM.Data.Tools.Provider.Common.VSFunc vsProvider = v_DataConnNode.VsConnInst.FuncFolderProvider;
					if (vsProvider != null)
					{
						retval = vsProvider.GetCreateDDL((IBMObj.IFunction)v_Function);
					}
				}
			}
			catch(IBM.Data.Tools.Provider.Common.VSCreateDDLException e)
			{
				trErrMsg = e.Message;
				// The provider message is framed by two localized lines, as in "* <header>
				// <function header> *", CRLF, the message, CRLF, then "* <trailer> <function
				// header> *".
				String v_ErrorMsg = "* " + CNLS.loadString("USER_ERROR_DESIGNER_HEADER") + " " +
					CNLS.loadString("OLEDB_FN_ERROR_HEADER") + " *\r\n" +
					trErrMsg + "\r\n" +
					"* " + CNLS.loadString("USER_ERROR_DESIGNER_TRAILER") + " " +
					CNLS.loadString("OLEDB_FN_ERROR_HEADER") + " *";						
					
				VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.LANDANEX).TraceError, v_ErrorMsg);

				throw new IBM.Data.Tools.Provider.Common.VSCreateDDLException(v_ErrorMsg, e.DDL);
				
			}
			catch(Exception e)
			{
				VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.LANDANEX).TraceError,"Error in Code generation for create");
				VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.LANDANEX).TraceError, e.Message);
			}
			VSTrace.ExitIf(VSTrace.GetTraceSwitch(VSComponent.LANDANEX).TraceInfo);

			return retval;
		}

		protected override string GenerateGrantStatement()
		{
			string ScriptCodeGrant = null;
			IBMObj.ConnectionNode funcObj = InputObject as IBMObj.ConnectionNode;
			IBMObj.ConnectionNode funcObjOrg = OriginalInputObject as IBMObj.ConnectionNode;

			IBM.Data.Tools.Provider.Common.VSPrivilegeRoutine privProv;
			// This check runs before the try block, so a non-function input returns null without
			// any trace.
			if(funcObj == null) 
				return null;
			IBMObj.DataConn connObj = funcObj.Parent as IBMObj.DataConn;

			try
			{
				VSTrace.EnterIf(VSTrace.GetTraceSwitch(VSComponent.LANDANEX).TraceInfo);
				if(connObj != null)
				{
					privProv = connObj.VsConnInst.PrivilegeRoutineObjectProvider as IBM.Data.Tools.Provider.Common.VSPrivilegeRoutine;
					if(privProv != null)
					{
						// RAD mode builds the statement from the current privileges alone.
						if(this.Mode.Equals(CodeGeneratorMode.RAD))
						{
							ScriptCodeGrant = privProv.GetGrantRevokeStatement(((IBMObj.SchemaObject2)funcObj).Privileges(), funcObj);
						}
						else if(this.Mode.Equals(CodeGeneratorMode.DESGNR))
						{
							// DESGNR mode passes both the original and the edited privilege lists,
							// so the provider can work out the difference. Modes other than these
							// two return null.
							ScriptCodeGrant = privProv.GetGrantRevokeStatement(((IBMObj.SchemaObject2)funcObjOrg).Privileges(), ((IBMObj.SchemaObject2)funcObj).Privileges(), funcObj);
						}
					}
				}
			}
			catch(IBM.Data.Tools.Provider.Common.VSCreateDDLException e)
			{
				VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.LANDANEX).TraceError,e.Message);
				throw new IBM.Data.Tools.Provider.Common.VSCreateDDLException(e.Message, e.DDL);
			}
			catch(Exception e)
			{	VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.LANDANEX).TraceError,"Error in code generation for privileges");
				VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.LANDANEX).TraceError, e.Message);   
			}
			VSTrace.ExitIf(VSTrace.GetTraceSwitch(VSComponent.LANDANEX).TraceInfo);
			return ScriptCodeGrant;
		}

		/// <summary>
		/// The COMMENT ON FUNCTION statement of the function's comment, as the function designer
		/// makes it.
		/// </summary>
		protected override string GenerateCommentStatement()
		{
			// This method casts to FunctionObject where the others use ConnectionNode; any other
			// input, or a parent that is not a DataConn, gives null. There is no try block here,
			// so provider exceptions reach the caller.
			IBMObj.FunctionObject function = InputObject as IBMObj.FunctionObject;
			IBMObj.DataConn connection = function == null ? null : function.Parent as IBMObj.DataConn;
			return connection == null ? null : connection.VsConnInst.FuncFolderProvider.GetComments(function);
		}

		protected string SetReqViewName()
		{
			// Always returns an empty string.
			string RequestViewName = "";
			return RequestViewName;
		}



		#region Property Handlers

		public void OnSuccessfulScriptExecution(object Sender, IBMVSScriptEventArgs e)
		{
			// Success handling is done entirely by AfterScriptExecute.
			AfterScriptExecute(Sender, e);
		}

		public void AfterScriptExecute (object Sender, IBMVSScriptEventArgs e) 
		{
			foreach(object obj in ListOfDesignerViews)
			{
				IBMVSDesignerView idv = obj as IBMVSDesignerView;
				if(idv == null)
					continue;
				// Each view gets the notification first and is then disabled, so views stay
				// read-only after a successful run. Entries that are not designer views are
				// skipped.
				idv.AfterExecuteScriptMethod(Sender, e);
				idv.Enabled = false;
			}
		}

		public void OnBeforeScriptExecute(object Sender, IBMVSScriptEventArgs e)
		{
			foreach(object obj in ListOfDesignerViews)
			{
				IBMVSDesignerView idv = obj as IBMVSDesignerView;
				if(idv == null)
					continue;
				// Forwards the event to each designer view in list order, skipping other entries.
				idv.OnExecuteBeforeScript(Sender, e);
			}

		}
		
		public void OnShowScript(object Sender, IBMVSScriptEventArgs e)
		{
			foreach(object obj in ListOfDesignerViews)
			{
				IBMVSDesignerView idv = obj as IBMVSDesignerView;
				if(idv == null)
					continue;
				// Same forwarding pattern as OnBeforeScriptExecute, for the show-script event.
				idv.OnShowScriptMethod(Sender, e);
			}
		}

		private void CloseDesigner(object Sender, IBMVSDesignerCloseEventArgs e)
		{
			// The second view is expected to be the data view; if that entry is some other type,
			// the as-cast yields null and no temporary functions are cleaned up.
			OLEDBDataView v_dataview = ListOfDesignerViews[1] as OLEDBDataView;
			if( v_dataview != null )
			{
				v_dataview.CleanupTempFunctions();
			}
			
			
			return;
		}

		public override int IsDesignerDirty()
		{
			bool v_isdirty;
			// The object is reset before the comparison, so the dirty check sees its state after
			// the reset.
			ReSetTheObject();

			switch(Mode)
			{
				case CodeGeneratorMode.DESGNR:
					// In DESGNR mode the designer always reports clean (0), whatever the edits.
					return 0;

				default:
					// For other modes the result is 1 when InputObject differs from
					// OriginalInputObject, otherwise 0.
					v_isdirty = InputObject.IsDirty(OriginalInputObject);

					if((v_isdirty == true))
					{
						return 1;
					}
					else
					{
						return 0;
					}
			}//end of switch(Mode)
		}

		public delegate void DesignerEventHandler(object sender, EventArgs e);

		#endregion
	}
}
