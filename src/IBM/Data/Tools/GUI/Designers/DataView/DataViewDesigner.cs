using System;
using System.Collections;
using System.Data;
using System.IO;
using System.Windows.Forms;
using IBM.Data.Tools.Utilities.Common;
using IBM.Data.Tools.Widgets;
using IBM.Data.Tools.Extension.Common;

namespace IBM.Data.Tools.GUI.Designers.DataView
{
    /// <summary>
    /// A derivative from IBMVSScriptDesigner. This designer provides the basic 
    /// capabilities required to participate in DatabaseVS. 
    /// </summary>
    public class DataViewDesigner : IBMVSScriptDesigner
    {
        public bool IsImportInProgress;
        public IBMVSDesignerToolBarItem ExportToolBarItem;
        public IBMVSDesignerToolBarItem ImportToolBarItem;
        private int isDesignerModified = 1;
       
       public DataViewDesigner()
       {
          // Determines the root node name of this designer. All access to XML files will use this
          // property setting for the root node name
          XMLManagerRootTagName = "DATAVIEW";
          ManagerID = "DATAVIEW";
          OnCloseHandler += new CloseDesignerEventHandler(OnDesignerClose);
       }


        protected override void InitializeDesigner(object[] param)
        {
        }

        protected override void OnDesignerNameChanged(string args)
        {
        }

        /// <summary>
        /// The view shown takes the designer's activation (a procedure's results: read-only).
        /// </summary>
        protected override void ActivateView()
        {
            if (DefaultView != null)
                DefaultView.Activate();
        }

        /// <summary>
        /// At this point, users should be using DesignerView, but not Designer. 
        /// There should be no need to ovrride Initialize, but for emergency needs.  
        /// </summary>
        protected override void SetDefaultView()
        {
            VSTrace.EnterIf(VSTrace.GetTraceSwitch(VSComponent.DataViewDesigner).TraceInfo);
            VsaiDB2Trace.FncEntry(100);
            // The first view becomes the default; if it is not an IBMVSDesignerView, the null
            // check below throws.
            DefaultView = ListOfDesignerViews[0] as IBMVSDesignerView;
            // The result set definitions have no filter to focus.
            DataViewMainView mainview = ListOfDesignerViews[0] as DataViewMainView;
            if (DefaultView == null)
            {
                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.DataViewDesigner).TraceError, "PostInitialize");
                VsaiDB2Trace.FncData(100, 1, "PostInitialize : DefaultView is null");
                throw new Exception("PostInitialize : DefaultView is null");
            }

            VSTrace.ExitIf(VSTrace.GetTraceSwitch(VSComponent.DataViewDesigner).TraceInfo);
            VsaiDB2Trace.FncRetcode(100, 0);
		    ((IBMVSWidgetCore)DefaultView).ExpandInitially = true;

            // The before-save handler is attached once here, so every save first commits pending
            // grid edits.
            OnBeforeSaveHandler +=
    new IBMVSDesignerCore.BeforeSaveDesignerEventHandler(this.DataViewDesigner_OnBeforeSaveHandler);
            if (mainview != null)
                mainview.FocusFilter();

            // disable all toolbaritems in VS.NET 
            IBMVSDesignerToolBarImp.DisableAllBuiltInToolBarItems();
        }
       
        /// <summary>
        /// Returns dirty state of DataView designer.
        /// </summary>
        ///<returns>int - status of isDesignerModified</returns>
        public override int IsDesignerDirty()
        {
           return isDesignerDirty();
        }     

        /// <summary>
        /// Returns 1 if data is changed on the grid else 0, and updates the action buttons accordingly.
        /// </summary>
        /// <returns>int - State of grid</returns>
       private int isDesignerDirty() 
        {
          // With no views yet, the value stored by the last close or save is returned instead of
          // inspecting a grid; it starts at 1, so a designer that never had views reports dirty.
          if(ListOfDesignerViews.Count!=0)
            {
              DataTable dt;
              DataTable changedData;
              DataViewMainView mainF = ListOfDesignerViews[0] as DataViewMainView;
              int returnvalue = 0;

              if (mainF != null)
                {
                  dt = mainF.DataGrid.DataSource;
                  if(dt!=null)
                    {
                      // Case-sensitive comparison makes edits that change only letter case count
                      // as changes.
                      mainF.DataGrid.DataSource.CaseSensitive=true;
                      CommandButtonWidget buttons = mainF.ActionButtons;
                      // Delete and Export need at least one row; an empty table switches off every
                      // action button, and the change check below may then turn Save and Cancel
                      // back on for deleted rows.
                      if (dt.Rows.Count != 0)
                        {
                          // A read-only grid (a procedure's results) deletes no rows.
                          buttons.DeleteButton.Enabled = !mainF.DataGrid.ReadOnly;
                          if (!buttons.ExportButton.Enabled)
                            buttons.ExportButton.Enabled = true;
                        }
                      else
                        {
                          if (buttons.DeleteButton.Enabled)
                            buttons.DeleteButton.Enabled = false;
                          if (buttons.UpdateButton.Enabled)
                            buttons.UpdateButton.Enabled = false;
                          if (buttons.CancelButton.Enabled)
                            buttons.CancelButton.Enabled = false;
                          if (buttons.ExportButton.Enabled)
                            buttons.ExportButton.Enabled = false;
                        }

                       // GetChanges returns null when no row is added, modified or deleted, so a
                       // non-null result is the only signal of unsaved edits and drives both the
                       // return value and the Save and Cancel buttons.
                       changedData =  dt.GetChanges();
                       if(changedData!=null)
                        {
                          returnvalue = 1;
                          if (!buttons.UpdateButton.Enabled)
                            buttons.UpdateButton.Enabled = true;
                          if (!buttons.CancelButton.Enabled)
                            buttons.CancelButton.Enabled = true;
                        }
                       else
                        {
                          if (buttons.UpdateButton.Enabled)
                            buttons.UpdateButton.Enabled = false;
                          if (buttons.CancelButton.Enabled)
                            buttons.CancelButton.Enabled = false;
                          returnvalue = 0;
                        }

                    }
                  else
                    return 0;
                }

              if (returnvalue == 1)
                System.Diagnostics.Debugger.Log(1,"isDirthy",returnvalue.ToString());

              // ResumeLayout is called here even though this method never calls SuspendLayout.
              if (mainF != null)
                mainF.ResumeLayout();
              
		      return returnvalue;
            }
          return isDesignerModified;

        }

        private void OnDesignerClose(object sender, IBMVSDesignerCloseEventArgs e)
        {
            if(ListOfDesignerViews.Count!=0)
            {
			// The dirty state is captured while the views still exist, because later calls with an
			// empty view list fall back to this field.
			isDesignerModified  = isDesignerDirty(); 
            }
        }

        private void DataViewDesigner_OnBeforeSaveHandler
            (object cancel, IBMVSDesignerCloseEventArgs attr)
        {
            // A first view of another type (the result set definitions) has no grid to finish.
            DataViewMainView mainView =
                ListOfDesignerViews[0] as DataViewMainView;

            DataViewXmlView win =
                CurrentActiveView as DataViewXmlView;

            // The selected column is synced only when the XML view is the active one.
            if (win != null)
               {
                    mainView.SyncSelectedColumn();
               }

            if (mainView != null)
               {
                    // Pending cell edits are finished and committed before the save runs, so the
                    // last typed value is part of the data that gets saved.
                    mainView.FinishGridEditing();
                    mainView.CommitGridEdits();
               }
        }

        /// <summary>
        /// Executes the save action of DataView designer.
        /// </summary>
        ///<param name="onlyToolsSave">bool value which is set to true if save is called</param>
        public override IBMVSScriptEventArgs ExecuteScript(bool onlyToolsSave)
        {
           IBMVSScriptEventArgs retCode = new IBMVSScriptEventArgs(this);
	       // Saving clears the stored flag first, so after the views are gone the designer reports
	       // clean even when the user data matches none of the branches below.
	       isDesignerModified = 0;
           EventArgs args = new EventArgs(); 

           if (this.ListOfDesignerViews.Count != 0)
           {
              object[] param = this.UserData;
              if (param != null && param.Length > 0)
              {
                    // Only three kinds of user data lead to a save: a DataSet or DataTable goes
                    // through the grid save, and the marker string "RESULTSETDEF" saves procedure
                    // result-set definitions; anything else returns without saving.
                    if ((param[0].GetType().Name.Equals("DataSet")) || (param[0].GetType().Name.Equals("DataTable")) || param[0].Equals("RESULTSETDEF"))
                    {
                        if (param[0].Equals("RESULTSETDEF"))
                        {
			                // In the result-set case the first view must be a
			                // DB2ProcResultsetDefView, otherwise this cast throws.
			                DB2ProcResultsetDefView mainV =(DB2ProcResultsetDefView)ListOfDesignerViews[0];
			                mainV.Save();
                        }
                        else
                        {
                            saveMenu_Click(this, args);
                        }
                    }
              }
           }
            return retCode;
        }

        /// <summary>
        /// Passes command to close DataView designer.
        /// </summary>
        public override IBMVSScriptEventArgs ExecuteDefaultScript()
        {
            // The default script action is a full save, the same as an explicit save with
            // onlyToolsSave set to true.
            return ExecuteScript(true);
        }     

        /// <summary>
        /// Returns Designer views
        /// </summary>
        ///<returns>ArrayList - contains scriptType and the name of the inherited class</returns>
        protected override ArrayList GetDesignerViews()
        {
            ArrayList result = new ArrayList();
            VSTrace.EnterIf(VSTrace.GetTraceSwitch(VSComponent.DataViewDesigner).TraceInfo);
            VsaiDB2Trace.FncEntry(101);
            // Path.Combine never returns an empty string when one part is a file name, so the else
            // branch is only reached if ToolsLocation makes Combine fail first.
            string path = Path.Combine(ExtensionUtil.ToolsLocation, "LandaNex.dll");
            if (path != null && path != "")
            {
                // The list holds the assembly path first and then the full class name of the view
                // to load from it, in that order: the result set definitions of a procedure
                // ("RESULTSETDEF"), else the rows and the (hidden) XML column page.
                result.Add(path);
                if ("RESULTSETDEF".Equals(UserData[0]))
                    result.Add("IBM.Data.Tools.GUI.Designers.DataView.DB2ProcResultsetDefView");
                else
                    result.AddRange(new string[] { "IBM.Data.Tools.GUI.Designers.DataView.DataViewMainView", path, "IBM.Data.Tools.GUI.Designers.DataView.DataViewXmlView" });

            }
            else
            {
                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.DataViewDesigner).TraceError, "GetDesignerViews");
				throw new Exception("GetDesignerViews : path is null");
            }
            VSTrace.ExitIf(VSTrace.GetTraceSwitch(VSComponent.DataViewDesigner).TraceInfo);
            VsaiDB2Trace.FncRetcode(101, 0);
           
            return result;
        }

        /// <summary>
        /// Returns list of tool bar items to be included.
        /// </summary>
        ///<returns>DesignerToolbarItem - list that contains label,ontoolbarcallback,tooltip for each item</returns>
        protected override ArrayList GetDesignerToolBarItems()
        {
            IBM.Data.Tools.GUI.Designers.DB2DesignerGraphics.EnsureInstance();
            VSTrace.EnterIf(VSTrace.GetTraceSwitch(VSComponent.DataViewDesigner).TraceInfo);
            VsaiDB2Trace.FncEntry(102);
            IBMVSDesignerToolBarItem importItem = new IBMVSDesignerToolBarItem();
            if (importItem == null)
            {
                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.DataViewDesigner).TraceError, "GetDesignerToolBarItems");
                throw new Exception("GetDesignerToolBarItems : Item1 is null");
            }
            else
            {
                importItem.ToolBarItemLabel = CNLS.loadString("IMPORT_DATA_TOOLBAR_LABEL");
                importItem.Enabled = true;
                importItem.ToolBarItemToolTip = CNLS.loadString("IMPORT_DATA_TOOLBAR_TOOLTIP");
                importItem.OnToolBarItemClick += new IBMVSDesignerToolBarItem.ToolBarClickEventHandler(importMenu_Click);
                importItem.ToolBarItemImage = IBM.Data.Tools.GUI.Designers.DB2DesignerGraphics.GetImportDataAltImage();
            }

            IBMVSDesignerToolBarItem exportItem = new IBMVSDesignerToolBarItem();
            if (exportItem == null)
            {
                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.DataViewDesigner).TraceError, "GetDesignerToolBarItems");
                VsaiDB2Trace.FncData(102, 2, "GetDesignerToolBarItems : Item2 is null");
                throw new Exception("GetDesignerToolBarItems : item2 is null");
            }
            else
            {
                exportItem.ToolBarItemLabel = CNLS.loadString("EXPORT_DATA_TOOLBAR_LABEL");
                exportItem.Enabled = true;
                exportItem.ToolBarItemToolTip = CNLS.loadString("EXPORT_DATA_TOOLBAR_TOOLTIP");
                exportItem.OnToolBarItemClick += new IBMVSDesignerToolBarItem.ToolBarClickEventHandler(exportMenu_Click);
                exportItem.ToolBarItemImage = IBM.Data.Tools.GUI.Designers.DB2DesignerGraphics.GetExportDataImage();
            }

            IBMVSDesignerToolBarItem itemRefresh = new IBMVSDesignerToolBarItem();
            if (itemRefresh == null)
            {
                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.DataViewDesigner).TraceError, "GetDesignerToolBarItems");
                VsaiDB2Trace.FncData(102, 3, "GetDesignerToolBarItems : Item3 is null");
                throw new Exception("GetDesignerToolBarItems : item3 is null");
            }
            else
            {
                // The ampersand marking a mnemonic in the resource string is removed, since a
                // toolbar label and tooltip would show it literally.
                itemRefresh.ToolBarItemLabel = CNLS.loadString("BUTTON_REFRESH").Replace("&", "");
                itemRefresh.Enabled = true;
                itemRefresh.ToolBarItemToolTip = CNLS.loadString("BUTTON_REFRESH").Replace("&", "");
                itemRefresh.OnToolBarItemClick += new IBMVSDesignerToolBarItem.ToolBarClickEventHandler(refreshMenu_Click);
                itemRefresh.ToolBarItemImage = IBM.Data.Tools.GUI.Designers.DB2DesignerGraphics.GetRefreshDataImage();
            }

            // Toolbar items appear in this order: import, export, refresh.
            ArrayList groupItem = new ArrayList();
            groupItem.Add(importItem);
            groupItem.Add(exportItem);
            groupItem.Add(itemRefresh);
            VSTrace.ExitIf(VSTrace.GetTraceSwitch(VSComponent.DataViewDesigner).TraceInfo);
            VsaiDB2Trace.FncRetcode(102, 0);
            return groupItem;
        }


        private void importMenu_Click(object sender, System.EventArgs e)
        {
            // The flag is set before the import starts and then replaced by what ImportFromFile
            // returns.
            IsImportInProgress = true;
            VSTrace.EnterIf(VSTrace.GetTraceSwitch(VSComponent.DataViewDesigner).TraceInfo);
            DataViewMainView dataView = (DataViewMainView)ListOfDesignerViews[0];
            if (dataView == null)
            {
                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.DataViewDesigner).TraceError, "ImportMenu: manager is null");
                throw new Exception("Import : getmanager is null");
            }
           IsImportInProgress= dataView.ImportFromFile();
            VSTrace.ExitIf(VSTrace.GetTraceSwitch(VSComponent.DataViewDesigner).TraceInfo);
        }
        
        /// <summary>
        /// Passes command to save DataView designer.
        /// </summary>
        public override IBMVSScriptEventArgs FileSaveMenuAction()
        {
            // A menu save passes true and ends in ExecuteScript.
            return FileSaveMenuActionCallBack(true);
        }

        /// <summary>
        /// Passes command to save DataView designer
        /// </summary>
        /// <param name="file">bool - is File save.</param>
        public override IBMVSScriptEventArgs FileSaveMenuActionCallBack(bool file)
        {
            return ExecuteScript(file);
        }


        private void closeMenu_Click(object sender, System.EventArgs e)
        {
        }

        /// <summary>
        /// Discovers the result set definitions of the procedure.
        /// </summary>
        private void discoverMenu_Clicked(object sender, System.EventArgs e)
        {
           
            VSTrace.EnterIf(VSTrace.GetTraceSwitch(VSComponent.DataViewDesigner).TraceInfo);
            DB2ProcResultsetDefView mainView = (DB2ProcResultsetDefView)ListOfDesignerViews[0];
            if (mainView == null)
            {
                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.DataViewDesigner).TraceError, "Discover: manager is null");
                throw new Exception("Discover : getmanager is null");
            }
            mainView.Discover();
        }

        /// <summary>
        /// Exports the data from the grid to a file.
		/// Validates the file is valid.
		/// The return type specifies if export is success or fails.
        /// </summary>
        private void exportMenu_Click(object sender, System.EventArgs e)
        {
            VSTrace.EnterIf(VSTrace.GetTraceSwitch(VSComponent.DataViewDesigner).TraceInfo);
            DataViewMainView mainView = (DataViewMainView)ListOfDesignerViews[0];
            if (mainView == null)
            {
                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.DataViewDesigner).TraceError, "ExportMenu: manager is null");
                throw new Exception("Export : getmanager is null");
            }
            mainView.ExportTable();
            VSTrace.ExitIf(VSTrace.GetTraceSwitch(VSComponent.DataViewDesigner).TraceInfo);
        }

         /// <summary>
        /// Saves the data in grid
        /// Validates the data and correctly saves to XML
        /// The return type specifies if save is success or fails
        /// </summary>
        private void saveMenu_Click(object sender, System.EventArgs e)
        {

			bool rowExists;
            VSTrace.EnterIf(VSTrace.GetTraceSwitch(VSComponent.DataViewDesigner).TraceInfo);
            DataViewMainView mainView = (DataViewMainView)ListOfDesignerViews[0];
            if (mainView == null)
            {
                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.DataViewDesigner).TraceError, "SaveMenu: manager is null");
                throw new Exception("Save : getmanager is null");
            }
            rowExists = mainView.SaveData();
            // A successful SaveData ends the import state, so the imported rows are no longer
            // treated as pending.
            if (rowExists)
                IsImportInProgress = false;
            VSTrace.ExitIf(VSTrace.GetTraceSwitch(VSComponent.DataViewDesigner).TraceInfo);
              // Focus goes back to the grid after saving so the user can keep editing.
              mainView.DataGrid.Focus(); 
        }
        
        /// <summary>
        /// Reloads the data shown in the grid.
        /// </summary>
        private void refreshMenu_Click(object sender, System.EventArgs e)
        {
            VSTrace.EnterIf(VSTrace.GetTraceSwitch(VSComponent.DataViewDesigner).TraceInfo);
            DataViewMainView mainView = (DataViewMainView)ListOfDesignerViews[0];
            if (mainView == null)
            {
                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.DataViewDesigner).TraceError, "RefreshMenu: manager is null");
                throw new Exception("Refresh : getmanager is null");
            }
            mainView.RequestRefresh();
            VSTrace.ExitIf(VSTrace.GetTraceSwitch(VSComponent.DataViewDesigner).TraceInfo);
        }

    }
}
