/*
 * Hosts a result-set definition tree widget inside a designer view and fills it from fixed slots
 * of the parent designer's UserData array. InitializeWidgets reads the command, connection, schema
 * and unique procedure name from that array and hooks the activate and close handlers, and
 * OnLoadSections turns slot 9 into connection XML for both the designer and the widget. Result
 * columns come from a DataSet in slot 8 (FromObject), from running the procedure in a dialog
 * (Discover), or from imported table mappings (OnImport, which the widget's discover button
 * triggers). Closing the designer saves the definitions through the widget, and most methods log
 * exceptions to trace instead of rethrowing them.
 */
using System;
using System.Resources;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using System.Xml;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;
using IBM.Data.Tools.db2vcmui.gui;
using IBM.Data.Tools.db2vcmui;
using IBM.Data.Tools.Provider.Common;
using IBM.Data.Tools.Utilities.Common;
using IBM.Data.Tools.Widgets;
using IBM.Data.Tools.IBMObjects;

namespace IBM.Data.Tools.GUI.Designers.DataView
{
	public class DB2ProcResultsetDefView : IBMVSDesignerView
	{
		/// <summary>
		/// Created in InitializeComponent, docked to fill the view and exposed through
		/// ResultSetDefControl; every other method works through it.
		/// </summary>
		DB2ResultsetDefWidget treeWidget;

		/// <summary>
		/// Taken from UserData slot 4 in InitializeWidgets; only its DbCommandInst is handed to the
		/// widget.
		/// </summary>
		VSCommand cmd;
		/// <summary>
		/// Cached copy of ParentDesigner.UserData, reloaded by InitializeWidgets, Discover and
		/// OnImport before they read their slots.
		/// </summary>
		object[] udata;

		public DB2ResultsetDefWidget ResultSetDefControl
		{
			get
			{
				return (treeWidget);
			}
		}

		public DB2ProcResultsetDefView()
		{
			InitializeComponent();
		}

		public override void NLSize()
		{
			this.DesignerTitle = CNLS.loadString("RESULT_DEFS_CAP");
		}

		/// <summary>
		/// Each call binds a localized shortcut to one widget control together with its localized
		/// label; the discover button uses the same resource key for both shortcut and label.
		/// </summary>
		public override void ApplyAccessibility()
		{
			// Bind the hotkeys
			AssignTheHotKey(CNLS.loadString("ADD_BUTTON_SHORTCUT"), treeWidget.AddButton, CNLS.loadString("ADD_BUTTON"));
			AssignTheHotKey(CNLS.loadString("REMOVE_BUTTON_SHORTCUT"), treeWidget.RemoveButton, CNLS.loadString("REMOVE_BUTTON"));
			AssignTheHotKey(CNLS.loadString("MOVEDOWN_BUTTON_SHORTCUT"), treeWidget.MoveDownButton, CNLS.loadString("MOVEDOWN_BUTTON"));
			AssignTheHotKey(CNLS.loadString("MOVEUP_BUTTON_SHORTCUT"), treeWidget.MoveUpButton, CNLS.loadString("MOVEUP_BUTTON"));
			AssignTheHotKey(CNLS.loadString("IMPORT_BUTTON_SHORTCUT"), treeWidget.ImportButton, CNLS.loadString("IMPORT_BUTTON"));
			AssignTheHotKey(CNLS.loadString("RESULT_DEFS_SHORTCUT"), treeWidget.ResultsetDefTree, CNLS.loadString("RESULT_DEFS"));
			AssignTheHotKey(CNLS.loadString("PROPERTIES_SHORTCUT"), treeWidget.PropertyKeys, CNLS.loadString("PROPERTIES"));
			AssignTheHotKey(CNLS.loadString("BUTTON_DISCOVER"), treeWidget.DiscoverButton, CNLS.loadString("BUTTON_DISCOVER"));
		}

		/// <summary>
		/// The widget starts with null models and connection XML; InitializeWidgets and
		/// OnLoadSections fill them in later from the designer's UserData.
		/// </summary>
		private void InitializeComponent()
		{
			treeWidget = new IBM.Data.Tools.db2vcmui.gui.DB2ResultsetDefWidget();
			this.SuspendLayout();
			// 
			// treeWidget
			// 
			treeWidget.CodeGenerator = null;
			treeWidget.DataConnectionXML = null;
			treeWidget.Dock = DockStyle.Fill;
			treeWidget.ExpandInitially = true;
			treeWidget.IncludeConnectionXML = true;
			treeWidget.ListOfDataMappingObjects = null;
			treeWidget.Location = new System.Drawing.Point(0, 0);
			treeWidget.MasterModelDOM = null;
			treeWidget.Mode = IBM.Data.Tools.Widgets.IBMVSCodeGenerator.CodeGeneratorMode.BatchCode;
			treeWidget.ModelDOMXpath = null;
			treeWidget.Name = "resultDef";
			treeWidget.OriginalMasterModelDOM = null;
			treeWidget.Sectionlize = false;
			treeWidget.Size = new System.Drawing.Size(532, 357);
			treeWidget.TabIndex = 0;
			treeWidget.UIManager = null;
			treeWidget.Value = null;
			treeWidget.XMLManagerRootTagName = "GRID_AS_LIST_WIDGET";
			treeWidget.DiscoverButtonClicked += new IBM.Data.Tools.db2vcmui.gui.DB2ResultsetDefWidget.DiscolverButtonEventHandler(resultDef_DiscoverButtonClicked);

			this.Controls.Add(treeWidget);
			this.Name = "DB2ProcResultsetDefView";
			this.Size = new System.Drawing.Size(532, 357);
			this.ResumeLayout(false);
		}

		/// <summary>
		/// Returns quietly when UserData is null or has fewer than seven entries; otherwise slot 8
		/// is read as a DataSet and loaded into the tree, with any exception logged.
		/// </summary>
		public override void FromObject(Core coreObj)
		{
			VSTrace.EnterIf(VSTrace.GetTraceSwitch(VSComponent.SQLView).TraceInfo, "FromObject");
			try
			{
				object[] userData = ParentDesigner.UserData;
				if (userData == null)
				{
					return;
				}
				if (userData.Length < 7)
				{
					return;
				}
				DataSet ds = userData[8] as DataSet;
				treeWidget.PopulateTheTreeWithDiscoveredColumns(ds);
			}
			catch(Exception e)
			{
				VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.SQLView).TraceError, e.Message);
			}
			VSTrace.ExitIf(VSTrace.GetTraceSwitch(VSComponent.SQLView).TraceInfo, "Exit: FromObject");
		}

		/// <summary>
		/// The activate and close handlers are attached before UserData is checked, so they stay in
		/// place even when the null-data exception below is thrown and then logged by the catch.
		/// </summary>
		protected override void InitializeWidgets(IBMVSWidgetManager sender, string tableName)
		{
			VSTrace.EnterIf(VSTrace.GetTraceSwitch(VSComponent.SQLView).TraceInfo, "InitializeTheChildren");
			VsaiDB2Trace.FncEntry(109);

			try
			{
				base.OnActivateHandler += new IBMVSDesignerCore.ActivateDesignerEventHandler(resultDef_OnActivateHandler);
				base.OnCloseHandler += new IBMVSDesignerCore.CloseDesignerEventHandler(resultDef_OnCloseHandler);
				udata = ParentDesigner.UserData;
				VSTrace.EnterIf(VSTrace.GetTraceSwitch(VSComponent.Designer).TraceInfo);
				if (udata == null)
				{
					VSTrace.WriteLineIf (VSTrace.GetTraceSwitch (VSComponent.DataView).TraceError, "InitializeTheChildren: this.ParentDesigner.UserData is null");
					VsaiDB2Trace.FncData(109, 1, "InitializeTheChildren: this.ParentDesigner.UserData is null");
					throw new Exception("InitializeTheChildren: this.ParentDesigner.UserData is null");
				}
				else
				{
					// Slots used here: 4 holds the command, 6 the connection, 2 the implicit
					// schema and 7 the unique procedure name.
					cmd = udata[4] as VSCommand;
					VSConnection vscon = udata[6] as VSConnection;
					// If slot 4 is not a VSCommand, cmd is null and this line throws; the catch
					// then skips all remaining widget setup.
					treeWidget.Command = cmd.DbCommandInst;
					treeWidget.PopulateDataType(vscon);
					/// set the connection all way
					treeWidget.vsConn = vscon;
					string tableObjImplicitSchema = "";
					string uniqueProcedureName = "";
					tableObjImplicitSchema = udata[2].ToString();
					uniqueProcedureName = udata[7].ToString();
					treeWidget.SchemaName = tableObjImplicitSchema;
					treeWidget.UniqueProcedureName = uniqueProcedureName;
				}
			}
			catch(Exception e)
			{
				VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.SQLView).TraceError, e.Message);
			}
			VSTrace.ExitIf(VSTrace.GetTraceSwitch(VSComponent.SQLView).TraceInfo, "Exit: InitializeTheChildren");
			VsaiDB2Trace.FncRetcode(109, 0);
		}
		
		/// <summary>
		/// Set additional property in the designer base
		/// Because the Desinger Base is Generic, we must set datasource Name
		/// and document in Polymophic method call.
		/// </summary>
		protected override void OnLoadSections()
		{
			// Runs only when the parent is a DataViewDesigner; the same connection XML is later
			// passed to the import dialog through ParentDesigner.DataConnectionXML.
			VSTrace.EnterIf(VSTrace.GetTraceSwitch(VSComponent.SQLView).TraceInfo, "PostInitialize");
			VsaiDB2Trace.FncEntry(110);
			try
			{
				DataViewDesigner designer= this.ParentDesigner as DataViewDesigner;
				if (designer != null)
				{
					// These are the user data object.
					Object[] ud = ParentDesigner.UserData;
					// ud[9] is DataConn object owns the command
					if (ud == null)
					{
						return;
					}
					if (ud.Length < 7)
					{
						return;
					}
					// A direct cast, so a slot-9 value of another type throws
					// InvalidCastException, which the catch below logs.
					DataConn dc = (DataConn)ud[9];
					if (dc != null)
					{
						XmlDocument xmDoc = XmlObjectUtil.CreateXmlDocument(dc);
						if (xmDoc != null)
						{
							// set it on designer
							ParentDesigner.DataConnectionXML = xmDoc.InnerXml;
						}
						// set it on treeWidget
						treeWidget.DataConnectionXML = xmDoc.InnerXml;
					}
				}
			}
			catch(Exception e)
			{
				VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.SQLView).TraceError, e.Message);
			}

			VSTrace.ExitIf(VSTrace.GetTraceSwitch(VSComponent.SQLView).TraceInfo, "Exit: PostInitialize");
			VsaiDB2Trace.FncRetcode(110, 0);
		}

		/// <summary>
		/// Opens the procedure run-options dialog for the connection, schema and procedure name in
		/// slots 6, 2 and 7, and reads the run's result after the modal dialog closes.
		/// </summary>
		public void Discover()
		{
			VSTrace.EnterIf(VSTrace.GetTraceSwitch(VSComponent.SQLView).TraceInfo, "Enter: discover");
			try
			{
				udata = ParentDesigner.UserData;
				VSConnection vscon = udata[6] as VSConnection;
				string tableObjImplicitSchema = "";
				string uniqueProcedureName = "";
				tableObjImplicitSchema = udata[2].ToString();
				uniqueProcedureName = udata[7].ToString();
				// Create a dialog for execution
				ProcedureRunOptionsDlg Call1 = new ProcedureRunOptionsDlg(ProcParamDataView.MODE.DB2DataViewProcedureResultSetWizard
					, vscon, tableObjImplicitSchema, uniqueProcedureName);
				ProcParamDataView procRunWnd = Call1.ProcedureRuntOptionWidget;
				Call1.ShowDialog();
				object result = procRunWnd.Result;
				// A null result leaves the tree unchanged; a result that is not a DataSet reaches
				// the widget as null.
				if (result == null)
				{
					return;
				}
				DataSet results = result as DataSet;
				treeWidget.PopulateTheTreeWithDiscoveredColumns(results);
			}
			catch(Exception e)
			{
				VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.SQLView).TraceError, e.Message);
			}
			VSTrace.ExitIf(VSTrace.GetTraceSwitch(VSComponent.SQLView).TraceInfo, "Exit: PopulateResultDefFromDataset");
		}
	
		/// <summary>
		/// The widget's discover button is routed to the table import in OnImport, not to Discover.
		/// </summary>
		private void resultDef_DiscoverButtonClicked(object sender, EventArgs e)
		{
			VSTrace.EnterIf(VSTrace.GetTraceSwitch(VSComponent.SQLView).TraceInfo, "resultDef_DiscoverButtonClicked");
			try
			{
				OnImport (sender, e);
			}
			catch(Exception ex)
			{
				VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.SQLView).TraceError, ex.Message);
			}
			VSTrace.ExitIf(VSTrace.GetTraceSwitch(VSComponent.SQLView).TraceInfo, "Exit: resultDef_DiscoverButtonClicked");
		}

		/// <summary>
		/// The import dialog shares the widget's SQL analyzer and is initialized with the
		/// designer's connection XML, a localized title and the schema from slot 2.
		/// </summary>
		public void OnImport(object sender, EventArgs e)
		{
			VSTrace.EnterIf(VSTrace.GetTraceSwitch(VSComponent.SQLView).TraceInfo, "OnImportMethod");
			try
			{

				udata = ParentDesigner.UserData;
				VSTrace.EnterIf(VSTrace.GetTraceSwitch(VSComponent.Designer).TraceInfo);
				IBMVSTblMappingImport vsTableImport = new IBMVSTblMappingImport();
				vsTableImport.SetSQLAnalyzer(treeWidget.SQLAnalyzer);
				vsTableImport.Init(ParentDesigner.DataConnectionXML
					, CNLS.loadString("IMPORT"), udata[2].ToString());

				vsTableImport.ShowDialog();
				// Cancel leaves the tree untouched; any other dialog result appends the imported
				// tables' columns to the existing definitions.
				if (vsTableImport.DialogResult == DialogResult.Cancel)
				{
					return;
				}
				ArrayList importedTables = vsTableImport.ListOfImportedTables;
				treeWidget.AddImportedResultCol(importedTables);
			}
			catch(Exception ex)
			{
				VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.SQLView).TraceError, ex.Message);
			}
			VSTrace.ExitIf(VSTrace.GetTraceSwitch(VSComponent.SQLView).TraceInfo, "Exit: OnImportMethod");
		}
		

		/// <summary>
		/// Public entry for loading a DataSet's columns into the tree, with exceptions logged
		/// instead of thrown.
		/// </summary>
		public void PopulateResultDefFromDataset(DataSet ds)
		{
			VSTrace.EnterIf(VSTrace.GetTraceSwitch(VSComponent.SQLView).TraceInfo, "PopulateResultDefFromDataset");
			try
			{
				treeWidget.PopulateTheTreeWithDiscoveredColumns(ds);
			}
			catch(Exception e)
			{
				VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.SQLView).TraceError, e.Message);
			}
			VSTrace.ExitIf(VSTrace.GetTraceSwitch(VSComponent.SQLView).TraceInfo, "Exit: PopulateResultDefFromDataset");
		}

		/// <summary>
		/// Save errors are logged here rather than passed back to the designer raising the close
		/// event.
		/// </summary>
		private void resultDef_OnCloseHandler(object sender, IBMVSDesignerCloseEventArgs e)
		{
			VSTrace.EnterIf(VSTrace.GetTraceSwitch(VSComponent.SQLView).TraceInfo, "resultDef_OnCloseHandler");
			try
			{
				this.Save ();
			}
			catch(Exception ex)
			{
				VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.SQLView).TraceError, ex.Message);
			}
			VSTrace.ExitIf(VSTrace.GetTraceSwitch(VSComponent.SQLView).TraceInfo, "Exit: resultDef_OnActivateHandler");
		}

		/// <summary>
		/// No exception handling of its own, so callers other than the close handler receive any
		/// error the widget throws.
		/// </summary>
		public void Save()
		{
			treeWidget.SaveResultSetDef();
		}

		/// <summary>
		/// fired when designer is activated.
		/// Any GUI changes that are specific the designer should be made here.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		/// <returns></returns>
		private bool resultDef_OnActivateHandler(object sender, IBMVSDesignerActivateEventArgs e)
		{
			// Toolbar items are matched by comparing their labels with localized resource strings,
			// so an item whose label does not match one of these strings exactly is left
			// unchanged.
			VSTrace.EnterIf(VSTrace.GetTraceSwitch(VSComponent.SQLView).TraceInfo, "resultDef_OnActivateHandler");
			try
			{
				DataViewDesigner designer = this.ParentDesigner as DataViewDesigner;
				ArrayList listOfToolbarButtons = designer.ListOfToolBarItems;
				
				/// disable the "Execute Script" for results designer
				foreach(IBMVSDesignerToolBarItem tb in listOfToolbarButtons)
				{
					// Discover items are made both enabled and visible; the execute-script and
					// export-data items are only disabled, and their visibility is not changed.
					if(tb.ToolBarItemLabel.Equals(CNLS.loadString("DISCOVER")) )
					{
						tb.Enabled = true;
						tb.Visible = true;
					}
					if (tb.ToolBarItemLabel.Equals(CNLS.loadString("TOOLBAR_EXECUTE_SCRIPT_CMD")) ||
						tb.ToolBarItemLabel.Equals(CNLS.loadString("EXPORT_DATA_TOOLBAR_LABEL")) )
						tb.Enabled = false;
				};
			}
			catch(Exception ex)
			{
				VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.SQLView).TraceError, ex.Message);
			}
			VSTrace.ExitIf(VSTrace.GetTraceSwitch(VSComponent.SQLView).TraceInfo, "Exit: resultDef_OnActivateHandler");

			// Returns true even after an exception, for example when the parent is not a
			// DataViewDesigner and reading its toolbar list throws.
			return true;
		}
	}
}
