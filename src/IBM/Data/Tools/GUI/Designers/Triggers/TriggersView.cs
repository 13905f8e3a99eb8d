/*
 * Provides a designer page that lists a table's triggers in an editable grid, with an SQL editor
 * for the selected trigger's statement and a column picker for triggers that use columns.
 * FromObject copies the table's triggers, wraps each one in a TriggerProperties object and stores
 * it as a grid row's user data. SaveTriggers later rebuilds the table's trigger list from those
 * rows, keeps triggers flagged for removal, and marks unchanged triggers behind a reordered one to
 * be re-created. Grid events load the selected row into the editor and picker, while the editor
 * and picker write edits back into that row's trigger. The shared bDirty flag lets add, remove and
 * move actions skip the next property update, and nMaxTriggerSeq numbers the rows so reordering
 * can be detected.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;

using IBM.Data.Tools.db2vcxml;
using IBM.Data.Tools.IBMObjects;
using IBM.Data.Tools.Property;
using IBM.Data.Tools.Utilities.Common;
using IBM.Data.Tools.Utilities.Editors.Properties;
using IBM.Data.Tools.Widgets;

namespace IBM.Data.Tools.GUI.Designers.Triggers
{
	/// <summary>
	/// Handlers assume the parent designer's input object is a TableWithColumns. They reach the
	/// current trigger through the grid's property class or its row user data, where grid row 0
	/// holds no trigger and grid row n matches data-table row n-1.
	/// </summary>
	public class TriggersView : IBMVSDesignerView
	{
		/// <summary>
		/// Holds the trigger name/type grid together with a property editor; each trigger row's
		/// user data is its TriggerProperties.
		/// </summary>
		private IBM.Data.Tools.Widgets.KeysListWidget         keysListWidget1;
        private IBM.Data.Tools.db2vcmui.gui.ColumnsSelectorWidget columnsSelectorWidget1;
        private IBM.Data.Tools.db2vcmui.gui.IBMVSSQLEditor ibmvssqlEditor1;
		private System.ComponentModel.IContainer components;
        /// <summary>
        /// Working copy of the table's triggers, made by FromObject or AfterExecuteScriptMethod.
        /// The remove handler flags entries here as REMOVE, and SaveTriggers writes those flagged
        /// entries back to the table.
        /// </summary>
        private System.Collections.Generic.List<ITrigger>         liTriggers;
		/// <summary>
		/// One-shot flag: add, remove and move actions set it, so the next call of the
		/// property-update handler returns without reading the grid and clears it again.
		/// </summary>
		bool                             bDirty;
		/// <summary>
		/// Last sequence number handed out. Each new TriggerProperties gets this value plus one, so
		/// from the initial -1 the first trigger gets 0; SaveTriggers compares these numbers with
		/// the grid order to find moved triggers.
		/// </summary>
		int                              nMaxTriggerSeq = -1;
		/// <summary>
		/// Template whose GetPropertyClass supplies a fresh TriggerProperties for each row;
		/// ApplyManagerReference creates it anew, and FromObject calls that before building rows.
		/// </summary>
		TriggerObject                    BlankTrigger;
		
		public TriggersView()
		{
            InitializeComponent();
		}
		// constructor

		protected override void Dispose( bool disposing )
		{
			// The container is released only on an explicit dispose; base.Dispose runs in both
			// cases.
			if (disposing)
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose (disposing);
		}
		// Dispose

		#region Native Code
        private void InitializeComponent()
        {
            this.keysListWidget1 = new IBM.Data.Tools.Widgets.KeysListWidget();
            this.columnsSelectorWidget1 = new IBM.Data.Tools.db2vcmui.gui.ColumnsSelectorWidget();
            this.ibmvssqlEditor1 = new IBM.Data.Tools.db2vcmui.gui.IBMVSSQLEditor();
            this.SuspendLayout();
            // 
            // keysListWidget1
            // 
            this.keysListWidget1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.keysListWidget1.CodeGenerator = null;
            this.keysListWidget1.CollapseExpandButton = null;
            this.keysListWidget1.DataConnectionXML = null;
            this.keysListWidget1.ExpandInitially = false;
            this.keysListWidget1.GridDescription = "Enter the description for the list";
            this.keysListWidget1.IncludeConnectionXML = true;
            this.keysListWidget1.Location = new System.Drawing.Point(32, 36);
            this.keysListWidget1.MasterModelDOM = null;
            this.keysListWidget1.Mode = Widgets.IBMVSCodeGenerator.CodeGeneratorMode.Create;
            this.keysListWidget1.ModelDOMXpath = null;
            this.keysListWidget1.Name = "keysListWidget1";
            this.keysListWidget1.OriginalMasterModelDOM = null;
            this.keysListWidget1.PropertiesDescription = "Editing properties";
            this.keysListWidget1.Sectionlize = true;
            this.keysListWidget1.Size = new System.Drawing.Size(518, 272);
            this.keysListWidget1.TabIndex = 0;
            this.keysListWidget1.UIManager = null;
            this.keysListWidget1.Value = null;
            this.keysListWidget1.XMLManagerRootTagName = "GRID_AS_LIST_WIDGET";
            // 
            // columnsSelectorWidget1
            // 
            this.columnsSelectorWidget1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.columnsSelectorWidget1.CodeGenerator = null;
            this.columnsSelectorWidget1.CollapseExpandButton = null;
            this.columnsSelectorWidget1.DataConnectionXML = null;
            this.columnsSelectorWidget1.ExpandInitially = false;
            this.columnsSelectorWidget1.IncludeConnectionXML = true;
            this.columnsSelectorWidget1.Location = new System.Drawing.Point(32, 520);
            this.columnsSelectorWidget1.MasterModelDOM = null;
            this.columnsSelectorWidget1.Mode = Widgets.IBMVSCodeGenerator.CodeGeneratorMode.Create;
            this.columnsSelectorWidget1.ModelDOMXpath = null;
            this.columnsSelectorWidget1.Name = "columnsSelectorWidget1";
            this.columnsSelectorWidget1.OriginalMasterModelDOM = null;
            this.columnsSelectorWidget1.Sectionlize = true;
            this.columnsSelectorWidget1.Size = new System.Drawing.Size(563, 127);
            this.columnsSelectorWidget1.TabIndex = 2;
            this.columnsSelectorWidget1.UIManager = null;
            this.columnsSelectorWidget1.Value = null;
            this.columnsSelectorWidget1.XMLManagerRootTagName = "COLUMNS_SELECTOR";
            this.columnsSelectorWidget1.Leave += new System.EventHandler(this.columnsSelectorWidget1_Validated);
            // 
            // ibmvssqlEditor1
            // 
            this.ibmvssqlEditor1.AccessibleRole = System.Windows.Forms.AccessibleRole.Text;
            this.ibmvssqlEditor1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.ibmvssqlEditor1.CodeGenerator = null;
            this.ibmvssqlEditor1.CollapseExpandButton = null;
            this.ibmvssqlEditor1.DataConnectionXML = null;
            this.ibmvssqlEditor1.DB2SQLAnalyzer = null;
            this.ibmvssqlEditor1.DontDisplaySQLError = false;
            this.ibmvssqlEditor1.ExpandInitially = false;
            this.ibmvssqlEditor1.Font = new System.Drawing.Font("Arial", 8.25F);
            this.ibmvssqlEditor1.IncludeConnectionXML = true;
            this.ibmvssqlEditor1.Location = new System.Drawing.Point(32, 315);
            this.ibmvssqlEditor1.MasterModelDOM = null;
            this.ibmvssqlEditor1.Mode = Widgets.IBMVSCodeGenerator.CodeGeneratorMode.Create;
            this.ibmvssqlEditor1.ModelDOMXpath = null;
            this.ibmvssqlEditor1.Name = "ibmvssqlEditor1";
            this.ibmvssqlEditor1.OriginalMasterModelDOM = null;
            this.ibmvssqlEditor1.ReadOnly = false;
            this.ibmvssqlEditor1.Sectionlize = true;
            this.ibmvssqlEditor1.Size = new System.Drawing.Size(518, 198);
            this.ibmvssqlEditor1.SQLValidateButton = null;
            this.ibmvssqlEditor1.TabIndex = 1;
            this.ibmvssqlEditor1.UIManager = null;
            this.ibmvssqlEditor1.Value = null;
            this.ibmvssqlEditor1.XMLManagerRootTagName = "IBM_VS_WIDGET_MANAGER";
            this.ibmvssqlEditor1.Validated += new System.EventHandler(this.ibmvssqlEditor1_Validated);
            // 
            // TriggersView
            // 
            this.Controls.Add(this.ibmvssqlEditor1);
            this.Controls.Add(this.columnsSelectorWidget1);
            this.Controls.Add(this.keysListWidget1);
            this.Name = "TriggersView";
            this.Size = new System.Drawing.Size(722, 687);
            this.ResumeLayout(false);
        }
        #endregion
		// InitializeComponent

        protected override void InitializeWidgets(IBMVSWidgetManager aParent, string strTitle)
        {
            // Sets up the three widgets first; ShowTriggerSettings, registered afterwards, reads
            // the grid and the columns selector whenever the page is activated.
            try
            {
                InitializeEditBoxGrid();
                InitializeTriggerText();
                InitializeColumnsSelector();

                base.OnActivateHandler += new ActivateDesignerEventHandler(ShowTriggerSettings);
                base.ToolbarActivateImage = DB2DesignerGraphics.GetTriggerImage();
                base.OnDeActivateHandler += new ActivateDesignerEventHandler(HideTriggerSettings);
            }
            catch (Exception e)
            {
                // A failure is only traced, so the view keeps whatever widgets were set up before
                // the exception.
                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.MAIN).TraceError, e.StackTrace);
                VsaiDB2Trace.FncData(194, 1, e.StackTrace);
            }
        }
        // InitializeDesigner

        protected override void SetHelpKeyword()
        {
            F1HelpKeyword = "vs.ibmdb.dsgnr.triggers";
        }
        // SetHelpKeyword

        private void InitializeEditBoxGrid()
        {
            try
            {
                keysListWidget1.Initialize(this, null);
                // The first data column is the trigger name and the second its type;
                // GridBeforeEditHandler refers to them as grid columns 1 and 2.
                DataTable dtGrid = CreateGridKeyDefinition();

                keysListWidget1.SetGridColumnsDefinition(dtGrid);
                
                ((IBMVSWidgetCore)keysListWidget1).Sectionlize = true;
                ((IBMVSWidgetCore)keysListWidget1).ExpandInitially = true;
                // Property edits reach EditGrid(sender, e), which re-evaluates the row, while
                // selection and property updates reach the two-argument
                // keysListWidget1_OnUpdatePropertyHandler.
                keysListWidget1.OnUpdateGridHandler += new KeysListWidget.UpdateGridEventHandler(EditGrid);
                keysListWidget1.OnUpdatePropertyHandler += new KeysListWidget.UpdatePropertyEventHandler(keysListWidget1_OnUpdatePropertyHandler);
                keysListWidget1.OnAddGridRowHandler += new KeysListWidget.AddGridRowEventHandler(keysListWidget1_OnAddGridRowHandler);
                // Removal is handled in two steps: before the row goes, the trigger is flagged for
                // dropping; after it goes, the editor is reloaded from the newly selected row.
                keysListWidget1.OnRemoveGridRowHandler += new KeysListWidget.RemoveGridRowEventHandler(keysListWidget1_OnRemoveGridRowHandler);
                keysListWidget1.OnAfterRemoveGridRowHandler += new KeysListWidget.AfterRemoveGridRowEventHandler(keysListWidget1_OnAfterRemoveGridRowHandler);
                keysListWidget1.MoveUpButtonClicked += new KeysListWidget.MoveUpEventHandler(keysListWidget1_MoveUpEventHandler);
                keysListWidget1.MoveDownButtonClicked += new KeysListWidget.MoveDownEventHandler(keysListWidget1_MoveDownEventHandler);
                // Both move directions set bDirty before the move (upward through the
                // parameterless overload), so the property update caused by the move is skipped;
                // after the move EditGrid reloads the selected row.
                keysListWidget1.OnBeforeMoveUpGridRowHandler += new KeysListWidget.BeforeMoveUpGridRowHandler(keysListWidget1_OnUpdatePropertyHandler);
                keysListWidget1.OnBeforeMoveDownGridRowHandler += new KeysListWidget.BeforeMoveDownGridRowHandler(keysListWidget1_OnBeforeMoveDownGridRowHandler);
                // Limits cell editing: names only when allowed, types never.
                keysListWidget1.gridKeys.GridBeforeEdit += new GridControlWidget.BeforeEditEventHandler(GridBeforeEditHandler);
            }
            catch (Exception e)
            {
                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.MAIN).TraceError, e.StackTrace);
                VsaiDB2Trace.FncData(196, 1, e.StackTrace);
            }
        }
        // InitializeEditBoxGrid

        private DataTable CreateGridKeyDefinition()
        {
            // Created outside the try so that even after a failure a table is returned, possibly
            // with fewer columns.
            DataTable dtGrid = new DataTable();

            try
            {
                // The localized header texts also become the DataTable column names.
                string cnlsName = CNLS.loadString("TRIG_VIEW_TRIGGER_GRID_NAME");
                string cnlsType = CNLS.loadString("TRIG_VIEW_TRIGGER_GRID_TYPE");

                dtGrid.TableName = "TriggerNameList";
                dtGrid.Columns.Add(cnlsName, System.Type.GetType("System.String"));
                dtGrid.Columns.Add(cnlsType, System.Type.GetType("System.String"));
            }
            catch (Exception e)
            {
                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.MAIN).TraceError, e.StackTrace);
            }
            return dtGrid;
        }
        // CreateGridKeyDefinition

        private void InitializeTriggerText()
        {
            try
            {
                // The editor is attached to this view first and then given the view's data
                // connection XML.
                ibmvssqlEditor1.Initialize(this, null);
                ibmvssqlEditor1.Initialize(DataConnectionXML);
                ((IBMVSWidgetCore)ibmvssqlEditor1).Sectionlize = true;
                ((IBMVSWidgetCore)ibmvssqlEditor1).ExpandInitially = true;
            }
            catch (Exception e)
            {
                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.MAIN).TraceError, e.StackTrace);
            }
        }
        // InitializeTriggerText

        private void InitializeColumnsSelector()
        {
            try
            {
                object[] objarrPropList = new object[1];
                objarrPropList[0] = false;
                // The selector receives a one-entry property list holding false.
                columnsSelectorWidget1.Initialize(this, objarrPropList);
                columnsSelectorWidget1.ShowUpAndDownButtons(false);
                ((IBMVSWidgetCore)columnsSelectorWidget1).Sectionlize = true;
                // Stays disabled until a row is shown whose ColumnsSectionVisible is true.
                columnsSelectorWidget1.Enabled = false;
            }
            catch (Exception e)
            {
                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.MAIN).TraceError, e.StackTrace);
            }
        }
        // InitializeColumnsSelector

        void keysListWidget1_OnAddGridRowHandler()
        {
            // Passing null makes EnableDisableProperties build a brand-new trigger from
            // BlankTrigger instead of wrapping an existing one.
            EnableDisableProperties(null);
        }
        // keysListWidget1_OnAddGridRowHandler

        void EnableDisableProperties(TriggerProperties trigProps)
        {
            VSTrace.EnterIf(VSTrace.GetTraceSwitch(VSComponent.MAIN).TraceInfo);
            try
            {
                // Set before the row is appended, so the property-update event that follows the
                // new row returns early instead of treating it as a rename.
                bDirty = true;
                TriggerProperties tpProps = null;

                // New trigger: it gets the next sequence number and default values. For example,
                // after three loaded triggers numbered 0 to 2, an added one gets 3.
                if (trigProps == null)
                {
                    /* Create a new trigger property class from the blank trigger */
                    tpProps = ((SchemaObject2)BlankTrigger).GetPropertyClass() as TriggerProperties;
                    nMaxTriggerSeq = nMaxTriggerSeq + 1;
                    tpProps.TriggerSeq = nMaxTriggerSeq;
                    // Defaults depend on the parent designer's manager ID.
                    tpProps.SetDefaults(ParentDesigner.ManagerID);
                    tpProps.EnableDisableProperties_Initialize();
                }
                else
                {
                    tpProps = trigProps;
                }

                // When the columns section does not apply, the picker is disabled and emptied
                // through the null overload.
                columnsSelectorWidget1.Enabled = tpProps.ColumnsSectionVisible;
                if (columnsSelectorWidget1.Enabled)
                {
                    UpdateColumnsSection(tpProps);
                }
                else
                {
                    UpdateColumnsSection((TriggerProperties)null);
                }

                ibmvssqlEditor1.ReadOnly = tpProps.SQLEditorReadOnly;
                // The row is appended at the end, so its index is Rows-1, which is where the
                // properties are attached below.
                keysListWidget1.gridKeys.AddRow(tpProps.GetDataForGridRow());
                // Name and type columns are resized to fit the new text.
                keysListWidget1.gridKeys.Grid.AutoSizeCol(1);
                keysListWidget1.gridKeys.Grid.AutoSizeCol(2);
                int rows = keysListWidget1.gridKeys.Rows;
                // The editor shows the statement of the row just added, matching the properties
                // put into the property editor below.
                ibmvssqlEditor1.Text = ((TriggerObject)tpProps.ContainedObject).ITRIGSTATEMENT;
                keysListWidget1.gridKeys.UserData(rows - 1, tpProps);
                keysListWidget1.propertyKeys.PropertyClass = tpProps;
            }
            catch (Exception e)
            {
                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.MAIN).TraceError, e.StackTrace);
            }
            VSTrace.ExitIf(VSTrace.GetTraceSwitch(VSComponent.MAIN).TraceInfo);
        }
        // EnableDisableProperties

        public override void AfterExecuteScriptMethod(object sender, IBMVSScriptEventArgs e)
        {
            TriggerObject aTrigger = null;
            try
            {
                // After a script runs, the table's triggers are copied afresh, and each row whose
                // trigger is no longer unchanged receives the re-read trigger.
                liTriggers = new List<ITrigger>();
                TableWithColumns aTable = ParentDesigner.InputObject as TableWithColumns;
                TableWithColumns.CloneTriggers(aTable.ListOfTriggers, ref liTriggers);
                // The grid's first row is not a trigger: the table's triggers are in grid rows 1
                // to Rows-1, in their order.
                int nRow = 0;
                TriggerProperties tpProps = null;
                foreach (ITrigger trigger in liTriggers)
                {
                    // Rows and triggers are paired by position only. A row without user data is
                    // skipped but still uses up a position.
                    aTrigger = (TriggerObject)trigger;
                    tpProps = (TriggerProperties)keysListWidget1.gridKeys.UserData(++nRow);
                    if (tpProps == null)
                        continue;
                    // A row's sequence is its position: the trigger of row 1 gets 0, the next 1,
                    // and so on. nMaxTriggerSeq ends up as the last position used, so a trigger
                    // added afterwards gets the next number.
                    tpProps.TriggerSeq = nRow - 1;
                    // Rows whose trigger is still unchanged (NOP) keep their current object; the
                    // others take the re-read trigger and have their enabled properties
                    // recomputed.
                    if (((TriggerObject)tpProps.ContainedObject).ACTION.Equals(SchemaObject2.ACTION_FLAG.NOP.ToString()))
                        continue;
                    tpProps.ContainedObject = (ITrigger)aTrigger;
                    tpProps.EnableDisableProperties_Initialize();
                    keysListWidget1.gridKeys.UserData(nRow, tpProps);
                }
                // With no triggers nRow stays 0, so nMaxTriggerSeq goes back to -1, the initial
                // value.
                nMaxTriggerSeq = nRow - 1;
                keysListWidget1.propertyKeys.RefreshProperty();
            }
            catch (Exception ex)
            {
                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.MAIN).TraceError, ex.StackTrace);
                VsaiDB2Trace.FncData(197, 1, ex.StackTrace);
            }
        }
        // AfterExecuteScriptMethod

        void keysListWidget1_OnRemoveGridRowHandler()
        {
            TriggerObject aTrigger;
            VSTrace.EnterIf(VSTrace.GetTraceSwitch(VSComponent.MAIN).TraceInfo);
            try
            {
                // Runs before the row is removed, so the property editor still holds the row being
                // deleted.
                bDirty = true;
                TriggerProperties tpProps = (TriggerProperties)keysListWidget1.propertyKeys.PropertyClass;

                if (tpProps != null)
                {
                    // A trigger with the ADD action exists only in this editor and disappears with
                    // its row. Any other trigger flags its counterpart in liTriggers instead.
                    if (((TriggerObject)tpProps.ContainedObject).ACTION.Equals(SchemaObject2.ACTION_FLAG.ADD.ToString()) == false)
                    {
                        /* a trigger that exists in the database is flagged to be dropped */
                        foreach (ITrigger trigger in liTriggers)
                        {
                            aTrigger = (TriggerObject)trigger;
                            // The counterpart must have the same schema and name and still be
                            // unchanged (NOP); only the first match is flagged.
                            if ((aTrigger != null) && (tpProps != null)
                                && (tpProps.SchemaName == aTrigger.SCHEMA) && (tpProps.Name == aTrigger.Name)
                                && aTrigger.ACTION.Equals(SchemaObject2.ACTION_FLAG.NOP.ToString()))
                            {
                                // SaveTriggers copies this entry back ahead of the grid rows, so
                                // the drop stays in the table's list after the row is gone.
                                aTrigger.ACTION = SchemaObject2.ACTION_FLAG.REMOVE.ToString();
                                break;
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.MAIN).TraceError, e.StackTrace);
            }
            VSTrace.ExitIf(VSTrace.GetTraceSwitch(VSComponent.MAIN).TraceInfo);
        }
        // keysListWidget1_OnRemoveGridRowHandler

        void keysListWidget1_OnAfterRemoveGridRowHandler()
        {
            VSTrace.EnterIf(VSTrace.GetTraceSwitch(VSComponent.MAIN).TraceInfo);
            try
            {
                // Clears the flag set by the remove handler, so the next property update is
                // processed normally.
                bDirty = false;
                // Unlocked first so that, if no trigger row remains, the empty editor stays
                // editable.
                ibmvssqlEditor1.ReadOnly = false;
                // Reads the row the grid selected after the removal.
                TriggerProperties tpProps = (TriggerProperties)keysListWidget1.gridKeys.UserData(keysListWidget1.gridCurIndex);

                if (tpProps != null)
                {
                    ibmvssqlEditor1.Text = ((TriggerObject)tpProps.ContainedObject).ITRIGSTATEMENT;
                    ibmvssqlEditor1.ReadOnly = tpProps.SQLEditorReadOnly;
                    columnsSelectorWidget1.Enabled = tpProps.ColumnsSectionVisible;
                    if (columnsSelectorWidget1.Enabled)
                    {
                        UpdateColumnsSection(tpProps);
                    }
                    else
                    {
                        UpdateColumnsSection((TriggerProperties)null);
                    }
                }
                else
                {
                    // No trigger remains selected: the editor and both column lists are emptied.
                    ibmvssqlEditor1.Text = "";
                    columnsSelectorWidget1.SetAvailableColumns(null);
                    columnsSelectorWidget1.SetSelectedColumns(null);
                }
            }
            catch (Exception e)
            {
                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.MAIN).TraceError, e.StackTrace);
            }
            VSTrace.ExitIf(VSTrace.GetTraceSwitch(VSComponent.MAIN).TraceInfo);
        }
        // keysListWidget1_OnAfterRemoveGridRowHandler

        void keysListWidget1_OnBeforeMoveDownGridRowHandler()
        {
            // Set before the row moves down, so the property update the move causes is ignored.
            bDirty = true;
        }
        // keysListWidget1_OnBeforeMoveDownGridRowHandler

        void keysListWidget1_MoveUpEventHandler(object sender, IBM.Data.Tools.Widgets.GridControlWidget GridWidget)
        {
            // After the move, the editor and picker are reloaded from whichever row is now
            // selected.
            EditGrid();
        }
        // keysListWidget1_MoveUpEventHandler

        void keysListWidget1_MoveDownEventHandler(object sender, IBM.Data.Tools.Widgets.GridControlWidget GridWidget)
        {
            EditGrid();
        }
        // keysListWidget1_MoveDownEventHandler

        void EditGrid()
        {
            VSTrace.EnterIf(VSTrace.GetTraceSwitch(VSComponent.MAIN).TraceInfo);
            try
            {
                // Reloads the selected row into the editor, the picker and the property editor,
                // and clears any pending bDirty so later property updates are handled.
                bDirty = false;
                TriggerProperties tpProps = (TriggerProperties)keysListWidget1.gridKeys.UserData(keysListWidget1.gridCurIndex);
                if (tpProps != null)
                {
                    ibmvssqlEditor1.Text = ((TriggerObject)tpProps.ContainedObject).ITRIGSTATEMENT;
                    ibmvssqlEditor1.ReadOnly = tpProps.SQLEditorReadOnly;
                    columnsSelectorWidget1.Enabled = tpProps.ColumnsSectionVisible;
                    if (columnsSelectorWidget1.Enabled)
                    {
                        UpdateColumnsSection(tpProps);
                    }
                    else
                    {
                        UpdateColumnsSection((TriggerProperties)null);
                    }
                    keysListWidget1.propertyKeys.PropertyClass = tpProps;
                    keysListWidget1.propertyKeys.RefreshProperty();
                }
            }
            catch (Exception e)
            {
                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.MAIN).TraceError, e.StackTrace);
            }
            VSTrace.ExitIf(VSTrace.GetTraceSwitch(VSComponent.MAIN).TraceInfo);
        }
        // EditGrid

        void EditGrid(object sender, System.EventArgs e)
        {
            TriggerProperties trigProps = null;
            VSTrace.EnterIf(VSTrace.GetTraceSwitch(VSComponent.MAIN).TraceInfo);
            try
            {
                // A grid with no more than the default rows holds no trigger, so there is nothing
                // to update.
                if (keysListWidget1.gridKeys.Rows <= keysListWidget1.DEFAULT_NUM_ROWS)
                    return;

                trigProps = keysListWidget1.propertyKeys.PropertyClass as TriggerProperties;
                if (trigProps != null)
                {
                    // Recomputes the trigger's enabled properties from the edited values, then
                    // stores the properties back into the selected row.
                    trigProps.EnableDisableProperties();
                    int nCurrentRow = keysListWidget1.gridCurIndex;
                    keysListWidget1.gridKeys.UserData(nCurrentRow, trigProps);
                    DataTable dtGridAsDataTable = keysListWidget1.gridKeys.DataSource;
                    // Grid row n is data-table row n-1. For example, selected grid row 2 rewrites
                    // DataTable row 1, so the shown name and type follow the property edit.
                    dtGridAsDataTable.Rows[nCurrentRow - 1].ItemArray = trigProps.GetDataForGridRow();
                    columnsSelectorWidget1.Enabled = trigProps.ColumnsSectionVisible;
                    if (columnsSelectorWidget1.Enabled)
                    {
                        UpdateColumnsSection(trigProps);
                    }
                    else
                    {
                        UpdateColumnsSection((TriggerProperties)null);
                    }
                    keysListWidget1.propertyKeys.RefreshProperty();
                }
            }
            catch (Exception ex)
            {
                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.MAIN).TraceError, ex.StackTrace);
                VsaiDB2Trace.FncData(198, 1, ex.StackTrace);
            }
            VSTrace.ExitIf(VSTrace.GetTraceSwitch(VSComponent.MAIN).TraceInfo);
        }
        // EditGrid

        private void UpdateColumnsSection(TriggerProperties trigProps)
        {
            try
            {
                System.Collections.SortedList slSelectedColumns = null, slTmp = null, slAvailableColumns = null;

                if (trigProps != null)
                {
                    // Selected columns come from the trigger itself. The available columns are
                    // copied into a new SortedList, so the widget gets its own list instance
                    // rather than the table's.
                    slSelectedColumns = ((TriggerObject)trigProps.ContainedObject).COLUMNS;
                    TableWithColumns tableObj = ParentDesigner.InputObject as TableWithColumns;
                    slTmp = tableObj.ListOfColumns;
                    slAvailableColumns = new System.Collections.SortedList();
                    TableWithColumns.CloneSortedListOfColumns(slTmp, ref slAvailableColumns);
                    // Lists are reconciled only when both exist; a trigger without COLUMNS leaves
                    // the picker with no selected columns.
                    if ((slAvailableColumns != null) && (slSelectedColumns != null))
                    {
                        columnsSelectorWidget1.UpdateColumnsList(slTmp, ref slAvailableColumns, ref slSelectedColumns);
                    }
                }
                else
                {
                    // A null trigger means an empty picker; the return skips the setters below.
                    columnsSelectorWidget1.SetAvailableColumns(null);
                    columnsSelectorWidget1.SetSelectedColumns(null);
                    return;
                }

                columnsSelectorWidget1.SetAvailableColumns(slAvailableColumns);
                columnsSelectorWidget1.SetSelectedColumns(slSelectedColumns);
            }
            catch (Exception e)
            {
                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.MAIN).TraceError, e.StackTrace);
            }
        }
        // UpdateColumnsSection

        private System.Collections.SortedList UpdateColumnsSection(System.Collections.SortedList SelectedColumnList)
        {
            try
            {
                // Used by SaveTriggers to reconcile a trigger's saved columns with the table's
                // current columns. It returns the list, which UpdateColumnsList may replace
                // through ref, or the argument unchanged on failure.
                TableWithColumns tableObj = ParentDesigner.InputObject as TableWithColumns;
                System.Collections.SortedList slTmp = tableObj.ListOfColumns;
                System.Collections.SortedList slCloneSortedListOfColumns = new System.Collections.SortedList();
                TableWithColumns.CloneSortedListOfColumns(slTmp, ref slCloneSortedListOfColumns);
                if ((slCloneSortedListOfColumns != null) && (SelectedColumnList != null))
                {
                    columnsSelectorWidget1.UpdateColumnsList(slTmp, ref slCloneSortedListOfColumns, ref SelectedColumnList);
                }
                return SelectedColumnList;
            }
            catch (Exception e)
            {
                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.MAIN).TraceError, e.StackTrace);
            }
            return SelectedColumnList;
        }
        // UpdateColumnsSection

        private void keysListWidget1_OnUpdatePropertyHandler(object sender, System.EventArgs e)
        {
            object[] objarrModifiedRowInfo = null;
            DataTable dtGridAsDataTable = null;
            TriggerProperties tpProps = null;
            VSTrace.EnterIf(VSTrace.GetTraceSwitch(VSComponent.MAIN).TraceInfo);
            try
            {
                // Skipped when no trigger rows exist or when an add, remove or move just set
                // bDirty; clearing the flag here makes that skip happen only once.
                if ((keysListWidget1.gridKeys.Rows <= keysListWidget1.DEFAULT_NUM_ROWS) || (bDirty == true))
                {
                    bDirty = false;
                    return;
                }

                // The row being left is gridPrevIndex; its data-table row sits at gridPrevIndex-1.
                dtGridAsDataTable = keysListWidget1.gridKeys.DataSource;
                if (dtGridAsDataTable.Rows[keysListWidget1.gridPrevIndex - 1] != null)
                {
                    objarrModifiedRowInfo = dtGridAsDataTable.Rows[keysListWidget1.gridPrevIndex - 1].ItemArray;
                }
                tpProps = (TriggerProperties)keysListWidget1.propertyKeys.PropertyClass;
                // When the name typed in the grid differs from the trimmed property name, it is
                // formatted as an SQL identifier, written back to the grid row and copied into the
                // properties.
                if ((tpProps != null) && (objarrModifiedRowInfo != null) && (objarrModifiedRowInfo[0] != null)
                    && (tpProps.Name.Trim().Equals((string)objarrModifiedRowInfo[0]) == false))
                {
                    objarrModifiedRowInfo[0] = SQLIdentifierFormatter.FormatUserIdentifier(((string)objarrModifiedRowInfo[0]));
                    dtGridAsDataTable.Rows[keysListWidget1.gridPrevIndex - 1].ItemArray = objarrModifiedRowInfo;
                    tpProps.Name = (string)objarrModifiedRowInfo[0];
                    keysListWidget1.gridKeys.UserData(keysListWidget1.gridPrevIndex, tpProps);
                }

                // If the selection moved, the newly selected row's statement, read-only state and
                // columns are loaded.
                if (keysListWidget1.gridCurIndex != keysListWidget1.gridPrevIndex)
                {
                    tpProps = (TriggerProperties)keysListWidget1.gridKeys.UserData(keysListWidget1.gridCurIndex);
                    if (tpProps != null)
                    {
                        ibmvssqlEditor1.Text = ((TriggerObject)tpProps.ContainedObject).ITRIGSTATEMENT;
                        ibmvssqlEditor1.ReadOnly = tpProps.SQLEditorReadOnly;
                        columnsSelectorWidget1.Enabled = tpProps.ColumnsSectionVisible;
                        if (columnsSelectorWidget1.Enabled)
                        {
                            UpdateColumnsSection(tpProps);
                        }
                        else
                        {
                            UpdateColumnsSection((TriggerProperties)null);
                        }
                    }
                }

                // The property editor shows the new row's properties when the selection moved, and
                // otherwise the row just edited.
                if (tpProps != null)
                {
                    keysListWidget1.propertyKeys.PropertyClass = tpProps;
                    keysListWidget1.propertyKeys.RefreshProperty();
                }
            }
            catch (Exception ex)
            {
                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.MAIN).TraceError, ex.StackTrace);
                VsaiDB2Trace.FncData(199, 1, ex.StackTrace);
            }
            VSTrace.ExitIf(VSTrace.GetTraceSwitch(VSComponent.MAIN).TraceInfo);
        }
        // keysListWidget1_OnUpdatePropertyHandler

        private void keysListWidget1_OnUpdatePropertyHandler()
        {
			// Used by the before-move-up event: it only sets bDirty so the next property update is
			// skipped.
			bDirty = true;
		}
		// keysListWidget1_OnUpdatePropertyHandler

        /// <summary>
        /// Set up the widgets from defined object 
        /// </summary>
        /// <param name="obj"> the core object passed to view</param>
        public override void FromObject(Core obj)
        {
            // A table designer reloads only after its trigger page was activated (ViewChanged[5])
            // or a script was applied. An SQL view designer needs dirtyFlags[0] or a mode change;
            // any other designer always reloads.
            if (this.ParentDesigner.GetType().ToString().ToLower().Equals("ibm.data.tools.gui.designers.table.tabledesigner"))
            {
                Designers.Table.TableDesigner td = (Designers.Table.TableDesigner)this.ParentDesigner;
                if (!td.ViewChanged[5] && !td.ScriptApplied)
                    return;
            }
            else if (this.ParentDesigner.GetType().ToString().ToLower().Equals("ibm.data.tools.gui.designers.sqlview.sqlviewdesigner"))
            {
                Designers.SQLView.SQLViewDesigner crv = (Designers.SQLView.SQLViewDesigner)this.ParentDesigner;
                if (!crv.dirtyFlags[0] && !crv.modeChanged)
                    return;
            }

            if (obj == null)
                return;

			try
			{
                VSTrace.EnterIf(VSTrace.GetTraceSwitch(VSComponent.MAIN).TraceInfo);
				// Must run before the loop, since it creates the BlankTrigger that supplies each
				// row's properties.
				ApplyManagerReference();

				TableWithColumns aOrigTriggerList = obj as TableWithColumns;
				if (aOrigTriggerList == null)
					return;

				// Clears the old data rows so a reload does not append to them.
				keysListWidget1.gridKeys.ClearAll(GridControlWidget.CLEAR_OPTION.CLEAR_DATA);
				liTriggers = new List<ITrigger>();
				TableWithColumns.CloneTriggers(aOrigTriggerList.ListOfTriggers, ref liTriggers);

				TriggerObject aCurTrigger;
				TriggerProperties tpProp;
				// nMaxTriggerSeq is not reset here, so numbering continues from its current value
				// while relative order still follows the list. For example, a first load of A and
				// B numbers them 0 and 1.
				foreach (ITrigger trigger in liTriggers)
				{
					aCurTrigger = (TriggerObject)trigger;
					tpProp = ((SchemaObject2)BlankTrigger).GetPropertyClass() as TriggerProperties;
					nMaxTriggerSeq = nMaxTriggerSeq + 1;
					tpProp.TriggerSeq = nMaxTriggerSeq;
					tpProp.ContainedObject = (ITrigger)aCurTrigger;
					tpProp.EnableDisableProperties_Initialize();
					// Appends the row and sets bDirty; after the loop the editor shows the last
					// trigger loaded.
					EnableDisableProperties(tpProp);
				}
			}
			catch (Exception e)
			{
				VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.MAIN).TraceError, e.StackTrace);
				VsaiDB2Trace.FncData(200, 1, e.StackTrace);
			}

			VSTrace.ExitIf(VSTrace.GetTraceSwitch(VSComponent.MAIN).TraceInfo);
		}
        // FromObject

        private void ApplyManagerReference()
        {
            try
            {
                DataConn dataConnObj = null;
                if ((ParentDesigner != null) && (ParentDesigner.InputObject != null) && (ParentDesigner.InputObject.Parent != null))
                {
                    dataConnObj = ParentDesigner.InputObject.Parent as DataConn;
                }
                // A new template is made on every call and is tied to the connection only when a
                // connection instance exists.
                BlankTrigger = new TriggerObject();
                if ((null != dataConnObj) && (dataConnObj.VsConnInst != null))
                {
                    ((IBMObjects.Core)BlankTrigger).Parent = dataConnObj;
                    // Up and down buttons appear only when the provider reports the scripting
                    // feature.
                    keysListWidget1.ShowUpAndDownButtons(dataConnObj.VsConnInst.ListOfFeatures.IsFeatureSupported(Provider.Common.ProviderFeature.Has_Scripting));
                }
            }
            catch (Exception e)
            {
                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.MAIN).TraceError, e.StackTrace);
                VsaiDB2Trace.FncData(201, 1, e.StackTrace);
            }
        }
        // ApplyManagerReference

        public override void ToObject(Core obj)
        {
            SaveTriggers(obj);
        }
        // ToObject

        /// <summary>
        /// Writes the triggers of the grid back to the table object
        /// </summary>
        public void SaveTriggers(Core obj)
        {
			VSTrace.EnterIf(VSTrace.GetTraceSwitch(VSComponent.MAIN).TraceInfo);
			try
			{
				if (obj == null)
					return;
				TableWithColumns aTable = obj as TableWithColumns;
				if (aTable == null)
					return;

				// The table's list is emptied and refilled: first the entries flagged REMOVE, then
				// one entry per grid row in grid order.
				List<ITrigger> liNewTriggers = aTable.ListOfTriggers;
				liNewTriggers.Clear();

				/* triggers flagged to be dropped are kept */
				if (liTriggers != null)
				{
					foreach (ITrigger trigger in liTriggers)
					{
						TriggerObject aTrigger = (TriggerObject)trigger;
						if (aTrigger.ACTION.Equals(SchemaObject2.ACTION_FLAG.REMOVE.ToString()))
						{
							liNewTriggers.Add((ITrigger)aTrigger);
						}
					}
				}

				/* find the first row whose trigger order has changed */
				int nGridRow = keysListWidget1.gridKeys.Rows;
				bool bOrderChanged = false;
				int nFirstChangedRow = 0;
				// The outer loop stops before the last row because that row has no later row. For
				// example, with A (seq 0) and B (seq 1) both NOP, moving B up puts B in row 1 and
				// A in row 2; since 1 > 0, nFirstChangedRow becomes 1.
				for (int nRow = 1; nRow < nGridRow - 1; nRow++)
				{
					TriggerProperties tpRow = (TriggerProperties)keysListWidget1.gridKeys.UserData(nRow);
					TriggerObject aRowTrigger = (TriggerObject)tpRow.ContainedObject;
					for (int nNext = nRow + 1; nNext < nGridRow; nNext++)
					{
						TriggerProperties tpNext = (TriggerProperties)keysListWidget1.gridKeys.UserData(nNext);
						TriggerObject aNextTrigger = (TriggerObject)tpNext.ContainedObject;
						// A pair counts only when at least one trigger already exists unchanged;
						// two newly added triggers out of order do not mark a change.
						if ((aRowTrigger.ACTION.Equals(SchemaObject2.ACTION_FLAG.NOP.ToString())
							|| aNextTrigger.ACTION.Equals(SchemaObject2.ACTION_FLAG.NOP.ToString()))
							&& (tpRow.TriggerSeq > tpNext.TriggerSeq))
						{
							bOrderChanged = true;
							break;
						}
					}
					if (bOrderChanged)
					{
						nFirstChangedRow = nRow;
						break;
					}
				}

				// Covers every trigger row from 1 to Rows-1; row 0 holds no trigger.
				for (int nCount = 1; nCount < nGridRow; nCount++)
				{
					TriggerProperties tpFromGrid = (TriggerProperties)keysListWidget1.gridKeys.UserData(nCount);
					// Each row contributes a clone of its trigger, and only that clone is changed
					// below.
					TriggerObject aClone = (TriggerObject)((Core)(TriggerObject)tpFromGrid.ContainedObject).Clone();
					// Saved columns are reconciled with the current table columns only for
					// triggers that use the columns section.
					if (tpFromGrid.ColumnsSectionVisible)
					{
						aClone.COLUMNS = UpdateColumnsSection(aClone.COLUMNS);
					}
					/* unchanged triggers behind a reordered one are recreated to keep the order */
					if (bOrderChanged && aClone.ACTION.Equals(SchemaObject2.ACTION_FLAG.NOP.ToString()) && (nCount >= nFirstChangedRow))
					{
						// In the A/B example, both rows from row 1 on become ALTER, while
						// unchanged rows before the first changed row stay NOP.
						aClone.ACTION = SchemaObject2.ACTION_FLAG.ALTER.ToString();
					}
					// Every saved trigger is pointed at the table's current schema and name.
					aClone.TABSCHEMA = aTable.SCHEMA;
					aClone.TABNAME = aTable.Name;
					liNewTriggers.Add((ITrigger)aClone);
				}

				aTable.ListOfTriggers = liNewTriggers;
			}
			catch (Exception e)
			{
				VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.MAIN).TraceError, e.StackTrace);
				VsaiDB2Trace.FncData(202, 1, e.StackTrace);
			}

			VSTrace.ExitIf(VSTrace.GetTraceSwitch(VSComponent.MAIN).TraceInfo);
		}
		// SaveTriggers

        /// <summary>
        /// Checks the trigger names in the grid before save/compile/execute
        /// </summary>
        public bool ValidateTriggerNames()
        {
            object[] objarrModifiedRow;
            DataTable dtGridAsDataTable;
            int nCnt;
            bool bRet = true;

            try
            {
                // The first column of each row holds the trigger name checked below.
                dtGridAsDataTable = keysListWidget1.gridKeys.DataSource;

                // The data table has no header row, so every data row is a trigger. On the first
                // invalid name an error box is shown and the check stops there.
                for (nCnt = 0; nCnt < dtGridAsDataTable.Rows.Count; ++nCnt)
                {
                    objarrModifiedRow = dtGridAsDataTable.Rows[nCnt].ItemArray;

                    if (objarrModifiedRow == null)
                        continue;
                    if (NameValidator.IsValidName((string)objarrModifiedRow[0]))
                        continue;
                    else
                    {
                        MessageBox.Show(CNLS.loadString("TRIG_VIEW_USER_ERRORS"), "Error");
                        bRet = false;
                        break;
                    }
                }

            }
            catch (Exception e)
            {
                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.MAIN).TraceError, e.StackTrace);
                VsaiDB2Trace.FncData(203, 1, e.StackTrace);
            }


            // Also returns true when the check fails with an exception.
            return bRet;
        }
        // ValidateTriggerNames

        public override void NLSize()
        {
            try
            {
                // Sets the localized titles, descriptions and accessible names. ProcessCmdKey
                // looks up the same title strings to find access-key letters.
                keysListWidget1.TitleCaption = CNLS.loadString("TRIG_VIEW_TRIGGER_DEFINITION");
                keysListWidget1.PropertiesDescription = CNLS.loadString("TRIG_VIEW_TRIGGER_PROPERTY_DESC");
                keysListWidget1.GridDescription = CNLS.loadString("TRIG_VIEW_TRIGGER_GRID_DESC");
                ibmvssqlEditor1.TitleCaption = CNLS.loadString("TRIG_VIEW_TRIGGER_TEXT_TITLE");
                columnsSelectorWidget1.TitleCaption = CNLS.loadString("TRIG_VIEW_TRIGGER_COL_SECTION_TITLE");
                columnsSelectorWidget1.lblAvailableColumns.Text = CNLS.loadString("TRIG_VIEW_TRIGGER_COL_SECTION_AVAIL_COLS");
                columnsSelectorWidget1.lblSelectedColumns.Text = CNLS.loadString("TRIG_VIEW_TRIGGER_COL_SECTION_SEL_COLS");
                DesignerTitle = CNLS.loadString("TRIG_VIEW_TITLE");
                ToolbarActivateToolTip = CNLS.loadString("TRIG_VIEW_TOOLTIP");
                string cnlsStr = "";
                cnlsStr = CNLS.loadString("TRIG_VIEW_ADD");
                keysListWidget1.btnAdd.AccessibleName = cnlsStr;
                keysListWidget1.btnAdd.AccessibleDescription = cnlsStr;
                cnlsStr = CNLS.loadString("TRIG_VIEW_DELETE");
                keysListWidget1.btnRemove.AccessibleName = cnlsStr;
                keysListWidget1.btnRemove.AccessibleDescription = cnlsStr;
                cnlsStr = CNLS.loadString("TRIG_VIEW_MOVE_UP");
                keysListWidget1.btnUp.AccessibleName = cnlsStr;
                keysListWidget1.btnUp.AccessibleDescription = cnlsStr;
                cnlsStr = CNLS.loadString("TRIG_VIEW_MOVE_DOWN");
                keysListWidget1.btnDown.AccessibleName = cnlsStr;
                keysListWidget1.btnDown.AccessibleDescription = cnlsStr;
                cnlsStr = CNLS.loadString("TRIG_VIEW_MOVE_FORWARD");
                columnsSelectorWidget1.btnForward.AccessibleName = cnlsStr;
                columnsSelectorWidget1.btnForward.AccessibleDescription = cnlsStr;
                cnlsStr = CNLS.loadString("TRIG_VIEW_MOVE_BACK");
                columnsSelectorWidget1.btnBack.AccessibleName = cnlsStr;
                columnsSelectorWidget1.btnBack.AccessibleDescription = cnlsStr;
            }
            catch (Exception e)
            {
                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.MAIN).TraceError, e.StackTrace);
            }
            return;
        }
        // NLSize

        public override void ApplyAccessibility()
        {
            try
            {
                ((IBMVSWidgetCore)keysListWidget1).Accesselize();
                ((IBMVSWidgetCore)columnsSelectorWidget1).Accesselize();
            }
            catch (Exception e)
            {
                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.MAIN).TraceError, e.StackTrace);
            }
        }
        // ApplyAccessibility

        // on the view, pass the keystroke to the object for alt+key
        private string MapKeyToValue(Keys aKey)
        {
            string KeyCode;
            try
            {
                // Keys.ToString lists the key before its modifiers. For example, Alt+T gives "T,
                // ALT", and the text before the comma, "T", is returned; input with no comma
                // yields null.
                KeyCode = ((Object)aKey).ToString().Trim().ToUpper();
                int ci = KeyCode.IndexOf(",");
                if (ci == -1)
                    KeyCode = null;
                else
                    KeyCode = KeyCode.Substring(0, ci);
            }
            catch (Exception e)
            {
                VSTrace.WriteLineIf(IBM.Data.Tools.Utilities.Common.VSTrace.GetTraceSwitch(VSComponent.MAIN).TraceError, e.StackTrace);
                KeyCode = null;
            }
            return KeyCode;
        }
        //MapKeyToValue


        protected override bool ProcessCmdKey(ref Message msg, Keys aKey)
        {
            string sKeyCharacter;
            try
            {
                // Because modifiers follow the key in the text, "ALT" appears after index 0
                // whenever Alt is held with another key.
                if ((aKey.ToString()).ToUpper().IndexOf("ALT") > 0)
                {
                    sKeyCharacter = MapKeyToValue(aKey);
                    sKeyCharacter = "&" + sKeyCharacter;
                    System.Diagnostics.Trace.WriteLine(sKeyCharacter);

                    // The first section, checked in the order definition, columns, then text,
                    // whose title contains "&" plus the letter gets its collapse/expand button
                    // focused. Continuing the example, "&T" is searched for.
                    if (CNLS.loadString("TRIG_VIEW_TRIGGER_DEFINITION").ToUpper().IndexOf(sKeyCharacter.ToUpper()) > 0)
                    {
                        ((IBMVSWidgetCore)keysListWidget1).CollapseExpandButton.Focus();
                    }
                    else if (CNLS.loadString("TRIG_VIEW_TRIGGER_COL_SECTION_TITLE").ToUpper().IndexOf(sKeyCharacter.ToUpper()) > 0)
                    {
                        ((IBMVSWidgetCore)columnsSelectorWidget1).CollapseExpandButton.Focus();
                    }
                    else if (CNLS.loadString("TRIG_VIEW_TRIGGER_TEXT_TITLE").ToUpper().IndexOf(sKeyCharacter.ToUpper()) > 0)
                    {
                        ((IBMVSWidgetCore)ibmvssqlEditor1).CollapseExpandButton.Focus();
                    }
                }
            }
            catch (Exception e)
            {
                VSTrace.WriteLineIf(IBM.Data.Tools.Utilities.Common.VSTrace.GetTraceSwitch(VSComponent.MAIN).TraceError, e.StackTrace);
            }
            // The key is always passed on, so normal command-key handling still runs.
            return base.ProcessCmdKey(ref msg, aKey);
        }


        private bool ShowTriggerSettings(object sender, IBMVSDesignerActivateEventArgs e)
        {
            TriggerProperties trigProps;
            VSTrace.EnterIf(VSTrace.GetTraceSwitch(VSComponent.MAIN).TraceInfo);

            if (this.ParentDesigner.GetType().ToString().ToLower().Equals("ibm.data.tools.gui.designers.table.tabledesigner"))
            {
                Designers.Table.TableDesigner td = (Designers.Table.TableDesigner)this.ParentDesigner;
                // On the first activation, the keys view (view 1) is activated and the flag is set
                // before FromObject. Without the flag, FromObject would return early because
                // ViewChanged[5] is false and no script was applied.
                if (td.ViewChanged[5] == false)
                {
                    ((Designers.Table.TableKeysView)ParentDesigner.GetView(1)).ActivateKeysView(sender);
                    td.ViewChanged[5] = true;
                    FromObject(ParentDesigner.OriginalInputObject);
                }
            }
            else if (this.ParentDesigner.GetType().ToString().ToLower().Equals("ibm.data.tools.gui.designers.sqlview.sqlviewdesigner"))
            {
                Designers.SQLView.SQLViewDesigner crv = (Designers.SQLView.SQLViewDesigner)ParentDesigner;
                // Same order for the SQL view designer: dirtyFlags[0] must be true before
                // FromObject, or the reload is skipped.
                if (crv.dirtyFlags[0] == false)
                {
                    crv.dirtyFlags[0] = true;
                    FromObject(ParentDesigner.OriginalInputObject);
                }
            }

            try
            {
                // With trigger rows present, the picker is refreshed for the trigger in the
                // property editor.
                if (keysListWidget1.gridKeys.Rows > keysListWidget1.DEFAULT_NUM_ROWS)
                {
                    trigProps = (TriggerProperties)keysListWidget1.propertyKeys.PropertyClass;
                    if (trigProps.ColumnsSectionVisible)
                    {
                        UpdateColumnsSection(trigProps);
                    }
                }
            }
            catch (Exception exp)
            {
               VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.MAIN).TraceError, exp.StackTrace);
            }
            VSTrace.ExitIf(VSTrace.GetTraceSwitch(VSComponent.MAIN).TraceInfo);
            return true;
        }

     
        private bool HideTriggerSettings(object sender, IBMVSDesignerActivateEventArgs e)
        {
            // Deactivation keeps all state and only reports success.
            return true;
        }

        
        private void GridBeforeEditHandler(object sender, C1.Win.C1FlexGrid.RowColEventArgs e)
        {
            try
            {

                // The check uses the trigger in the property editor, not the row named in the
                // event arguments.
                TriggerProperties prop = (TriggerProperties)keysListWidget1.propertyKeys.PropertyClass;
                if (prop != null)
                {
                    // The name column is editable only when the trigger allows renaming in the
                    // grid.
                    if (e.Col == 1)
                    {
                        e.Cancel = prop.NameInGridReadOnly;
                    }
                }
                if (e.Col == 2)
                {
                    // The type column is never edited in place; a type change goes through the
                    // property editor.
                    e.Cancel = true;
                }
            }
            catch (Exception exp)
            {
                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.MAIN).TraceError, exp.StackTrace);
            }
        }

        private void ibmvssqlEditor1_Validated(object sender, EventArgs e)
        {
			TriggerProperties prop = null;
			try
			{
				// Copies the edited statement into the selected trigger and stores its properties
				// back on the current row; with no trigger rows nothing is saved.
				if (keysListWidget1.gridKeys.Rows > keysListWidget1.DEFAULT_NUM_ROWS)
				{
					prop = (TriggerProperties)keysListWidget1.propertyKeys.PropertyClass;
					if (prop != null)
					{
						((TriggerObject)(prop.ContainedObject)).ITRIGSTATEMENT = ibmvssqlEditor1.Text;
						keysListWidget1.gridKeys.UserData(keysListWidget1.gridCurIndex, prop);
					}
				}
			}
			catch (Exception exp)
			{
				VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.MAIN).TraceError, exp.StackTrace);
			}
        }

        private void columnsSelectorWidget1_Validated(object sender, EventArgs e)
        {
			TriggerProperties prop = null;
			try
			{
				// Wired to the picker's Leave event. It stores the selected columns only when a
				// trigger row exists and the connection instance is available, since
				// GetSelectedColumns needs that instance.
				if (keysListWidget1.gridKeys.Rows > keysListWidget1.DEFAULT_NUM_ROWS)
				{
					DataConn dataConnObj = null;
					if ((ParentDesigner != null) && (ParentDesigner.InputObject != null) && (ParentDesigner.InputObject.Parent != null))
					{
						dataConnObj = ParentDesigner.InputObject.Parent as DataConn;
					}
					if ((dataConnObj != null) && (dataConnObj.VsConnInst != null))
					{
						prop = (TriggerProperties)keysListWidget1.propertyKeys.PropertyClass;
						if (prop != null)
						{
							((TriggerObject)(prop.ContainedObject)).COLUMNS = columnsSelectorWidget1.GetSelectedColumns(dataConnObj.VsConnInst);
							keysListWidget1.gridKeys.UserData(keysListWidget1.gridCurIndex, prop);
						}
					}
				}
			}
			catch (Exception exp)
			{
				VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.MAIN).TraceError, exp.StackTrace);
			}
        }
	}
	// class TriggersView
}
// namespace IBM.Data.Tools.GUI.Designers.Triggers
