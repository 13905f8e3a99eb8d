namespace IBM.Data.Tools.GUI.Designers.XMLSchema
{
    using System;
	using System.IO;
	using System.Collections;
    using System.ComponentModel;
    using System.Windows.Forms;
	using System.ComponentModel.Design;

	using EnvDTE;
	using Microsoft.VisualStudio.Shell;

    using IBM.Data.Tools.Utilities.Common;
    using IBM.Data.Tools.Extension.Common;
    using IBM.Data.Tools.GUI.Designers.Product;
    using IBM.Data.Tools.GUI.Designers.Common;

    /// <summary>Script designer for XML schema repository objects.</summary>
    public class XSRDesigner : IBMVSScriptDesigner
    {
		#region Constructor
		/**
		<summary>Initializes a new instance of the XSRDesigner object</summary>
		*/
		public XSRDesigner()
			: base()
		{
			// The root tag name and the manager ID must both be "XSR" for this designer to match
			// its manager.
			this.XMLManagerRootTagName = "XSR";
            ManagerID = "XSR";
        }
		#endregion

		#region protected methods

		/// <summary>
		/// Registers the script event handlers of this designer.
		/// </summary>
		/// <param name="args"> can be null</param>
		protected override void InitializeDesigner(object[] args)
		{
            //Here we add an additional event handlers to the base class event handlers.

            //This additional event handler will be invoked AFTER existing event handlers
            OnExecuteAfterScriptHandler += 
				new ScriptEventHandler( OnExecuteAfterScript );
			//This additional event handler will be invoked AFTER existing event handlers
			OnSuccessfulScriptExecutionHandler +=
				new ScriptEventHandler( ShowSuccessMessage );
            // Creating the graphics instance here lets the toolbar image lookups find it later.
            DB2DesignerGraphics.EnsureInstance();
        }

		protected void ProcessText(string info)
        {
            
        }

		public void OnExecuteAfterScript(object sender, IBMVSScriptEventArgs args)
		{

		}

		protected void ClearState()
		{

		}

		/// <summary>
		/// Shows a notice after the script was executed successfully.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="args"></param>
		public void ShowSuccessMessage(object sender, IBMVSScriptEventArgs args)
		{
			// This runs after the base success handlers, because it is added to the end of the
			// handler chain.
			MessageBox.Show("DS2");
		}

		/// <summary>
		/// Handles a click on the import data toolbar button: the annotation test, which imports a
		/// sample XML document into the tables that the object's annotations name.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="args"></param>
		private void ToolBarItem_Click(object sender, EventArgs args)
		{
			XSRMainView view = (XSRMainView)this.ListOfDesignerViews[0];
			AnnotationTestForm.ShowFor(getDataConnectionFromHierarchy().VsConnInst, view.ObjectNameWidget.txtObjectSchema.DB2SchemaName,
				view.ObjectNameWidget.txtObjectID.Text);
		}

		#endregion

		/// <summary>
		/// Returns the additional toolbar buttons of this designer.
		/// </summary>
		/// <returns>ArrayList of IBMVSDesignerToolBarItem objects</returns>
		protected override ArrayList GetDesignerToolBarItems()
        {
			// The graphics instance must exist before the import image is fetched further down.
			DB2DesignerGraphics.EnsureInstance();
			VSTrace.EnterIf(VSTrace.GetTraceSwitch(VSComponent.XSR).TraceInfo);
			VsaiDB2Trace.FncEntry(728);
            IBMVSDesignerToolBarItem toolBarItem =
                new IBMVSDesignerToolBarItem();

            // A freshly constructed object is never null, so this branch does not run in practice.
            if (toolBarItem == null)
            {
                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.XSR).TraceError,
                    "GetDesignerToolBarItems" );
				VsaiDB2Trace.FncData(728, 1, "GetDesignerToolBarItems" );
				throw new Exception("GetDesignerToolBarItems : Item1 is null");
            }

			toolBarItem.ToolBarItemLabel = CNLS.loadString("IMPORT_DATA_TOOLBAR_LABEL");						
			toolBarItem.Enabled = true;
			toolBarItem.ToolBarItemToolTip = CNLS.loadString("IMPORT_DATA_TOOLBAR_TOOLTIP");
            toolBarItem.OnToolBarItemClick +=
                new IBMVSDesignerToolBarItem.ToolBarClickEventHandler(
                    ToolBarItem_Click);
            toolBarItem.ToolBarItemImage = DB2DesignerGraphics.GetImportDataAltImage();

            System.Collections.ArrayList toolBarItems =
                new System.Collections.ArrayList();
            toolBarItems.Add(toolBarItem);

            return toolBarItems;
        }

		/// <summary>
		/// Execute script from Designer
		/// </summary>
		/// <param name="isCreateButton"></param>
		/// <returns></returns>
		public override IBMVSScriptEventArgs ExecuteScript(bool isCreateButton)
		{
			IBMVSScriptEventArgs args = new IBMVSScriptEventArgs(this);

			EventArgs eventArgs = new EventArgs();

			// Cancel is set before anything runs and never cleared here, so callers always receive
			// a cancelled result even after SaveObject succeeds.
			args.Cancel= true;
            VSTrace.EnterIf(VSTrace.GetTraceSwitch(VSComponent.XSR).TraceInfo);
            VsaiDB2Trace.FncEntry(727);

            // The first view is assumed to be an XSRMainView; the cast throws InvalidCastException
            // for any other type, so the null check below only covers a null entry.
            XSRMainView manager = (XSRMainView)this.ListOfDesignerViews[0];
			if (manager == null)
			{
				VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.XSR).TraceError,
					"ExportMenu: manager is null");
				VsaiDB2Trace.FncData(727, 1, "ExportMenu: manager is null");
				throw new Exception("Export : getmanager is null");
			}

			// Saving the schema object is the only work done; no SQL text is produced, since the
			// Generate methods below all return an empty string.
			manager.SaveObject();
            VSTrace.ExitIf(VSTrace.GetTraceSwitch(VSComponent.XSR).TraceInfo);
            return args;
		}


		/// <summary>
		/// </summary>
		/// <returns></returns>  
		public IBMVSScriptEventArgs RunScript()
		{
         
			// Always passes true, so running the script behaves like pressing the create button.
			return ExecuteScript(true);
		}

		/// <summary>
		/// Returns the assembly path and the type name of the designer view.
		/// </summary>
		protected override ArrayList GetDesignerViews()
        {
		   ArrayList list = new ArrayList();

		   // The view assembly is resolved relative to the tools folder, so the file must sit
		   // there for the view to load.
		   string fullPlugInName = System.IO.Path.Combine(ExtensionUtil.ToolsLocation, "LandaNex.dll");

		   // Order matters: the assembly path comes first and the view type name second.
		   list.Add(fullPlugInName); 
		   list.Add("IBM.Data.Tools.GUI.Designers.XMLSchema.XSRMainView");
		   
		   return list;	
        } // end of GetDesignerViews 
        

		public override int IsDesignerDirty()
		{
			XSRMainView view = null;
			int retVal = 1;

			view = ( XSRMainView ) this.ListOfDesignerViews[ 0 ];
			// The designer counts as clean once its object is registered (read-only) with the comment
			// text equal to the saved comment; otherwise it reports dirty (1).
			if ( Mode == IBMVSCodeGenerator.CodeGeneratorMode.ReadOnly
				&& view.ObjectNameWidget.ObjectCommentControl.Text == view.SavedComment )
			{
				retVal = 0;
			}

			return retVal;
		}

        protected string GetScriptHeader()
        {
            string sPrefix = "";
            return sPrefix;
        }

        protected override string GenerateAlterStatement()
        {
            string sAlterStatement="";
            return sAlterStatement;
        }
        
        protected override string GenerateCreateStatement()
        {
            string sCreateStatement="";
            return sCreateStatement;
        }

        protected override string GenerateGrantStatement()
        {
            return "";
        }

        public string GetDisplayName()
        {
            return "";
        }
    // class
    }
} 
