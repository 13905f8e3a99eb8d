using System;
using System.Collections;
using IBM.Data.Tools.GUI.Designers;
using IBM.Data.Tools.Utilities.Common;
using IBM.Data.Tools.Provider.Common;
using IBM.Data.Tools.Common;
using IBM.Data.Tools.Extension.Common;

namespace IBM.Data.Tools.GUI.Designers.AnnotatedXMLSchema 
{	
	/// <summary>
	/// Designer for the annotated XML schema view. Its first designer view must be an
	/// AnnotatedXSRMainView, because ExecuteScript casts ListOfDesignerViews[0] to that type.
	/// </summary>
	public class AnnotatedXSRDesigner : IBMVSScriptDesigner
	{
		/// <summary>
		/// Constructor
		/// </summary>
		public AnnotatedXSRDesigner() 
		{
			// The root tag name and the manager ID are set to the same value.
			XMLManagerRootTagName = "AnnotatedXSR";
			ManagerID = "AnnotatedXSR";
		}

		#region Overridden methods 
		/// <summary>
		/// Do anything that needs to be done after designer creation
		/// </summary>
		protected override void InitializeDesigner(object[] args) 
		{
			// Handlers are attached here instead of in the constructor, so they are added each
			// time InitializeDesigner runs.
			OnExecuteAfterScriptHandler += new IBMVSScriptDesigner.ScriptEventHandler(this.OnScriptAfterExecute);
			OnSuccessfulScriptExecutionHandler += new IBMVSScriptDesigner.ScriptEventHandler(this.OnScriptSuccess);
			// Loads the shared graphics before the toolbar asks for its images.
			DB2DesignerGraphics.EnsureInstance();
		}

		/// <summary>
		/// Left empty so the base class applies no title from the interim file.
		/// </summary>
		protected void ApplyTitle(string interimFile) 	
		{
		}

		public void OnScriptSuccess(object sender, IBMVSScriptEventArgs e)
		{
		    System.Windows.Forms.MessageBox.Show("DS2");
		}

		/// <summary>
		/// Nothing is read back from the database; the view's content comes from the mapping
		/// widget.
		/// </summary>
		protected void RetrieveFromDB()
		{
		}

		public void OnScriptAfterExecute(object sender, IBMVSScriptEventArgs e)
		{
		}


		/// <summary>
		/// The Import button: the annotation test of the object the annotated schema was
		/// registered as, which decomposes a sample XML document into the tables it maps onto.
		/// </summary>
		private void AnnotatedXSRDesignerToolBarClick(System.Object sender, System.EventArgs e)
		{
			GraphGenerator mapping = ((AnnotatedXSRMainView)ListOfDesignerViews[0]).mappingWidget;
			IBM.Data.Tools.GUI.Designers.XMLSchema.AnnotationTestForm.ShowFor(getDataConnectionFromHierarchy().VsConnInst, mapping.currentSchemaName,
				mapping.currentXSRName);
		}
		#endregion
				
		#region Toolbar Implementation
		/// <summary>
		/// Construct the toolbar
		/// </summary>
		protected override ArrayList GetDesignerToolBarItems() 
		{
			// Called again here because the toolbar can be built before InitializeDesigner has run,
			// and GetImportDataAltImage needs the instance.
			DB2DesignerGraphics.EnsureInstance();
			VSTrace.EnterIf(VSTrace.GetTraceSwitch(VSComponent.DESIGNER).TraceInfo);
			VsaiDB2Trace.FncEntry(710);
			ArrayList designerToolbarItemList = new ArrayList();

			// create tool bar items
			IBMVSDesignerToolBarItem item1;

			// populating items

			item1 = new IBMVSDesignerToolBarItem(); 

			// A newly constructed object is never null, so this branch never runs.
			if(item1 == null) 
			{
				VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.DESIGNER).TraceError,
					"GetDesignerToolBarItems");
				VsaiDB2Trace.FncData(710, 1, "GetDesignerToolBarItems");
				throw new Exception("GetDesignerToolBarItems : Item1 is null");
			}
			item1.ToolBarItemLabel = CNLS.loadString("IMPORT_DATA_TOOLBAR_LABEL");
			item1.Enabled = true;
			item1.ToolBarItemToolTip = CNLS.loadString("IMPORT_DATA_TOOLBAR_TOOLTIP");
			item1.OnToolBarItemClick += new IBMVSDesignerToolBarItem.ToolBarClickEventHandler(this.AnnotatedXSRDesignerToolBarClick);
			item1.ToolBarItemImage = DB2DesignerGraphics.GetImportDataAltImage();
			
			designerToolbarItemList.Add(item1);

			// The list holds exactly one item.
			return designerToolbarItemList;
		}
		#endregion

		#region ObjectHandling - Export
		/// <summary>
		/// The argument is ignored. Export always runs the same path: it shows the registration
		/// dialog through LoadConnectionData and returns args with Cancel set.
		/// </summary>
		public override IBMVSScriptEventArgs ExecuteScript(bool isRunScriptToBeExecuted)
		{
			IBMVSScriptEventArgs scriptEventArgs = new IBMVSScriptEventArgs(this);
			System.EventArgs e = new EventArgs();
			//Ignore Visual Studio Generic Dialog
			scriptEventArgs.Cancel = true;
			VSTrace.EnterIf(VSTrace.GetTraceSwitch(VSComponent.DESIGNER).TraceInfo);
			VsaiDB2Trace.FncEntry(709);
			// The cast throws InvalidCastException for any other view type and ArgumentOutOfRange
			// when there are no views, so the null check below only catches a null entry.
			AnnotatedXSRMainView mgr = (AnnotatedXSRMainView)ListOfDesignerViews[0];
			if( mgr == null ) 
			{
				VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.DESIGNER).TraceError,
					"ExportMenu: manager is null");
				VsaiDB2Trace.FncData(709, 1, "ExportMenu: manager is null" );
				throw new Exception("Export : getmanager is null");
			}
			
			mgr.LoadConnectionData();
			// This exit trace is skipped when LoadConnectionData throws.
			VSTrace.ExitIf(VSTrace.GetTraceSwitch(VSComponent.DESIGNER).TraceInfo);
			return scriptEventArgs;
		}
		
		public IBMVSScriptEventArgs Export() 
		{
			return ExecuteScript(true);
		}	
		
		#endregion

		#region IXSLRManifest Members

		/// <summary>
		/// Return the manifest representing the view, for loading by 
		/// domain model desginer while verifyig if this vs designer can be
		/// launched
		/// </summary>
		/// <returns></returns>
		protected override ArrayList GetDesignerViews()
		{
			// Get the assembly and view type name
			ArrayList manifest = new ArrayList();
			
			// The view type named below must live in this file under the tools location, or the
			// designer cannot be launched.
			string dllPath = System.IO.Path.Combine (ExtensionUtil.ToolsLocation, "LandaNex.dll");
			manifest.Add(dllPath);
			manifest.Add("IBM.Data.Tools.GUI.Designers.AnnotatedXMLSchema.AnnotatedXSRMainView");

			return manifest;
		}
        
		#endregion

		/// <summary>
		/// Normally, code generators handle saving of interim files, but since we are using a non-Code
		/// generator as the main widget, we need to do the save ourselves when the user closes the 
		/// document window.  
		/// </summary>
		public override int IsDesignerDirty() 
		{
			// Always reports the designer as dirty, so closing the window always goes through the
			// save path.
			return 1;
		}

		/// <summary>
		/// We use CreateAlterDelete designers to get a context menu which
		/// we can use for our own purposes. Since we don't support publishing, we 
		/// must return an empty string from GenerateXXXStatements. 
		/// </summary>
		/// <returns></returns>
		protected override string GenerateGrantStatement()
		{
			return "";
		}

		/// <summary>
		/// We use CreateAlterDelete designers to get a context menu which
		/// we can use for our own purposes. Since we don't support publishing, we 
		/// must return an empty string from GenerateXXXStatements. 
		/// </summary>
		/// <returns></returns>
		protected override string GenerateCreateStatement()
		{
			return "";
		}

		/// <summary>
		/// We use CreateAlterDelete designers to get a context menu which
		/// we can use for our own purposes. Since we don't support publishing, we 
		/// must return an empty string from GenerateXXXStatements. 
		/// </summary>
		/// <returns></returns>
		protected override string GenerateAlterStatement()
		{
			return "";
		}


		/// <summary>
		/// We use CreateAlterDelete designers to get a context menu which
		/// we can use for our own purposes. Since we don't support publishing, we 
		/// must return an empty string from GenerateXXXStatements. 
		/// </summary>
		/// <returns></returns>
		protected override string GenerateDropStatement()
		{
			return "";
		}

		public string GetEmptyText()
		{
			return "";
		}		
	}
}
