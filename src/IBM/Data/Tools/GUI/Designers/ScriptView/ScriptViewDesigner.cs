/*
 * Hosts a script editor designer backed by a database connection. XMLParsing loads the input
 * script's text into the code view of the first designer view and creates the results handler.
 * GetDesignerViews names the view assembly and type, and GetDesignerToolBarItems builds one
 * Execute button. That button runs ExecuteMethod, which sends the editor text over the hierarchy's
 * connection without committing and shows the returned data sets. ScriptResultsHandler binds data
 * sets from result-set events to the same view, which several members assume is a ScriptViewMain
 * at index 0.
 */
using System;
using System.IO;
using System.Data;
using System.Windows.Forms;
using System.Collections;

using IBM.Data.Tools.IBMObjects;
using IBM.Data.Tools.Extension.Common;
using IBM.Data.Tools.Utilities.Common;
using IBM.Data.Tools.Task.Common;
using IBM.Data.Tools.Provider.Common;

namespace IBM.Data.Tools.GUI.Designers.ScriptView
{
	public class ScriptViewDesigner : IBMVSDesigner
	{
		public IBMVSDesignerToolBarItem ExecuteToolBarItem = null;
		/// <summary>
		/// Set in XMLParsing and kept for the designer's lifetime.
		/// </summary>
		private ScriptResultsHandler mTaskRequestor = null;

		public ScriptViewDesigner()
		{
		}

		protected override void XMLParsing()
		{
			try
			{
				// When the input is not a ScriptObj the editor is left unchanged, but the results
				// handler is still created.
				ScriptObj lvScriptObj = InputObject as ScriptObj;
				if(null != lvScriptObj)
				{
					((ScriptViewMain)ListOfDesignerViews[0]).codeView.SetText(lvScriptObj.ScriptText);
				}
				mTaskRequestor = new ScriptResultsHandler(this);
			}
			catch(Exception e)
			{
				// Writes the stack trace to both trace outputs, then rethrows so the caller still
				// sees the failure.
				VSTrace.WriteLineIf( VSTrace.GetTraceSwitch(VSComponent.Designer).TraceError, e.StackTrace);
				VsaiDB2Trace.FncData( 131, 1, e.StackTrace);
				throw(e);
			}
		}

		//Additional Configuration - start
		protected override ArrayList GetDesignerViews()
		{
			string path = null;
			ArrayList sList = new ArrayList();

			try
			{
				VSTrace.EnterIf(VSTrace.GetTraceSwitch(VSComponent.Designer).TraceInfo);
				// The returned list holds the view assembly path followed by the view's type name.
				path = System.IO.Path.Combine(ExtensionUtil.ToolsLocation, @"LandaNex.dll");
				if(path == null || path == "")
				{
					VSTrace.WriteLineIf( VSTrace.GetTraceSwitch(VSComponent.Designer).TraceError,"GetDesignerViews");
					throw new Exception("GetDesignerViews : path is null");
				}
				sList.Add(path);
				sList.Add(@"IBM.Data.Tools.GUI.Designers.ScriptViewMain");
				VSTrace.ExitIf(VSTrace.GetTraceSwitch(VSComponent.Designer).TraceInfo);
			}
			catch(Exception e)
			{
				VSTrace.WriteLineIf( VSTrace.GetTraceSwitch(VSComponent.Designer).TraceError, e.StackTrace);
				VsaiDB2Trace.FncData( 132, 1, e.StackTrace);
				throw(e);
			}
			return sList;
		}
		//Additional Configuration - end

		protected override ArrayList GetDesignerToolBarItems()
		{
			// Runs before GetSqlExecuteImage below so the graphics helper exists when the image is
			// requested.
			DB2DesignerGraphics.EnsureInstance();
			ArrayList sList = new ArrayList();
	
			IBMVSDesignerToolBarItem Item1 = new IBMVSDesignerToolBarItem();
				
			if(Item1 == null)
			{	
				VSTrace.WriteLineIf( VSTrace.GetTraceSwitch(VSComponent.Designers).TraceError,"GetDesignerToolBarItems");
				throw new Exception("GetDesignerToolBarItems : Item1 is null"); 
			}
			Item1.ToolBarItemLabel = CNLS.loadString("BUTTON_EXECUTE");
			Item1.Enabled = true;
			Item1.ToolBarItemToolTip = CNLS.loadString("BUTTON_EXECUTE_SCRIPT_TOOLTIP");
			// Clicking the button runs ExecuteMethod.
			Item1.OnToolBarItemClick += new IBMVSDesignerToolBarItem.ToolBarClickEventHandler(ExecuteMethod);
			Item1.ToolBarItemImage = DB2DesignerGraphics.GetSqlExecuteImage();
			sList.Add(Item1);
			return sList;
		}

		private void ButtonClick2(object sender,EventArgs e)
		{
		}

		/// <summary>
		/// Runs the whole editor text as a script and pushes any DataSet results to the main view,
		/// showing a wait cursor meanwhile.
		/// </summary>
		private void ExecuteMethod(object sender, EventArgs e)
		{
			string lvDelimiter = null;
			System.Collections.ArrayList vmResultSets = null;
			DataSet[] lvDataSetArray = null;
			int lvResults = 0;
			DataSet lvDataSet = null;

			// Saved so the finally block can restore it on every exit path, including the early
			// returns.
			Cursor lvCursor = Cursor.Current;
			try
			{
				Cursor.Current = Cursors.WaitCursor;
				//From the hierarchy connection object form the connection
				DataConn lvConn = getDataConnectionFromHierarchy();	
				// With no connection the method returns without a message.
				if(lvConn == null)
					return;
				//Execute the script
				lvConn.VsConnInst.vsDbCommandInstOption = VSDbCommandInstOption.Execute;
				vmResultSets = lvConn.VsConnInst.ExecuteScript
					(((ScriptViewMain)ListOfDesignerViews[0]).codeView.GetText(),VSTransactionOption.NoCommit,out lvDelimiter);
				// A non-empty delimiter output stops the method after a message, and no results
				// are displayed.
				if(lvDelimiter != null && lvDelimiter.Length != 0)
				{
					MessageBox.Show(CNLS.loadString("MSG_PASS_SYNTAX")
						,CNLS.loadString("DATA_VIEW_ERROR"));
					return;
				}
				// The array has one slot per result. Results that are not DataSets leave their
				// slot null, so three results with a non-DataSet in the middle give [ds0, null,
				// ds2]. The view is refreshed on each pass with the slots filled so far.
				lvDataSetArray = new DataSet[vmResultSets.Count];						
				for(lvResults=0;lvResults<vmResultSets.Count;lvResults++)
				{
					lvDataSet = vmResultSets[lvResults] as  DataSet;
					if(lvDataSet != null)
						lvDataSetArray[lvResults] = lvDataSet;
					//Set the dataset in resultdesigner
					((ScriptViewMain)ListOfDesignerViews[0]).DisplayDataSets(lvDataSetArray);
				}
			}
			catch(Exception err)
			{
				// Any failure gets one generic message box.
				Cursor.Current = lvCursor;//Reset Cursor
				VSTrace.WriteLineIf( VSTrace.GetTraceSwitch(VSComponent.Designer).TraceError, err.StackTrace);
				MessageBox.Show(CNLS.loadString("ScriptDesignerExecError"));
				return;
			}
			finally
			{
				Cursor.Current = lvCursor;
			}
		}
		
		public override int IsDesignerDirty()
		{
			return 0;
		}

		// Determine whether dirty
		private int GetIsDirty()
		{
			// Returns 1 only when the editor text differs from the input script text in a
			// case-sensitive comparison. Returns 0 when the texts match, when the input is not a
			// ScriptObj, or when an exception is swallowed.
			int change = 0;
			try
			{
				string sDesignerText= ((ScriptViewMain)ListOfDesignerViews[0]).codeView.GetText();

				ScriptObj lvScriptObj = InputObject as ScriptObj;
				if(null != lvScriptObj)
				{

					if (String.Compare(sDesignerText, lvScriptObj.ScriptText, false) != 0)
					{
						change = 1;
					}
					else
					{
						change = 0;
					}
				}
			}
			catch {}
			return(change);
		}


		/// <summary>
		/// Does nothing if the first view is not a ScriptViewMain.
		/// </summary>
		public void UpdateMainView(bool isDirty)
		{
			ScriptViewMain main = (ListOfDesignerViews[0] as ScriptViewMain);
			if (main != null)
				main.SetReadOnly(isDirty);
		}
		
	}

	/// <summary>
	/// Receives result-set events for the designer and shows each DataSet in the designer's first
	/// view.
	/// </summary>
	public class ScriptResultsHandler : TaskRequestor
	{
		private ScriptViewDesigner mDesigner = null;

		public ScriptResultsHandler(ScriptViewDesigner designer)
		{
			this.mDesigner = designer;
		}
		public override bool OnResultSetEvent(object sender, ResultsetEventArgs e)
		{
			try
			{
				ScriptViewMain scriptViewMain = mDesigner.GetView(0) as ScriptViewMain;

				if (scriptViewMain != null)
				{
					DataSet dataSet = e.Result;
					if (dataSet != null)
					{
						string results;
						// A single table's name becomes the label. Zero or several tables give an
						// empty label.
						if (dataSet.Tables.Count == 1)
							results = e.Result.Tables[0].TableName;
						else
							results = "";
						scriptViewMain.SetDataSource(dataSet,results);
					}
				}
			}
			catch (Exception exp)
			{
				// Errors are logged and swallowed, and the method returns true either way.
				VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.Designer).TraceError, exp.StackTrace);
				VsaiDB2Trace.FncData(133, 1, exp.StackTrace);
			}
			return true;
		}
	}

}
