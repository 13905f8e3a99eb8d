/*
 * Hosts the parameter editor of a stored procedure or function designer. It places a grid of
 * parameters beside a property panel for the selected parameter, in a two-by-two table with
 * captions on top. InitializeWidget attaches both child widgets to this manager, registers the
 * panel as the grid's property control and subscribes to the grid's import and signature-change
 * events. It also reads the database connection from the designer's input object, and disables
 * everything when the connection supports stored procedures and the input has a module name.
 * PopulateParameterGrid loads a routine's parameters into the grid and SaveParameterGrid writes
 * them back. Import requests open a table-mapping dialog on that connection, signature changes are
 * passed on through OnParamChange, and most failures are traced and swallowed rather than thrown.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Data;
using System.ComponentModel;
using IBM.Data.Tools.Widgets;
using IBM.Data.Tools.IBMObjects;
using IBM.Data.Tools.Utilities.Common;
using IBM.Data.Tools.Property;
using IBM.Data.Tools.db2vcmui.gui;
using IBM.Data.Tools.Utilities.Common.Exceptions;
using IBM.Data.Tools.db2vcmui.nongui.utilities;
using IBM.Data.Tools.DataType.Common;
using IBM.Data.Tools.Provider.Common;

using Microsoft.VisualStudio.Shell.Interop;

namespace IBM.Data.Tools.GUI.Designers.SP
{
    /// <summary>
    /// Passes itself to each child widget's Initialize call in InitializeWidget and reads the
    /// designer view from its own UIManager.
    /// </summary>
    public class SPParamWidget : IBMVSWidgetManager
    {
        #region Private Members
        private TableLayoutPanel tableLayoutPanel;
        /// <summary>
        /// Set in InitializeWidget from the input object's parent. It stays null when the input is
        /// neither exactly a RoutineObject nor a FunctionObject, or when the parent is not a
        /// DataConn. ImportColumns checks it before use.
        /// </summary>
        private DataConn dataConnection;
        #endregion

        #region Members
        public Label parameterGridLabel;
        public Label paramPropertiesLabel;
        public SPParamGridWidget paramGridWidget;
        public ColumnPropertiesWidget columnPropertiesWidget;
        #endregion

        #region Dispose
        private IContainer components = null;
        #endregion

        #region Construction
        public SPParamWidget()
        {
            // Only creates and lays out the child controls; the connection lookup and event wiring
            // wait for InitializeWidget.
            this.Initialize_GUI();
        }

        protected override void Dispose(bool disposing)
        {
            // Managed resources are released only on an explicit Dispose, where disposing is true.
            // base.Dispose runs in both cases, so the hosted controls still go through the base
            // class teardown.
            if (disposing
                && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Initialize_GUI
        private void Initialize_GUI()
        {
            tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.columnPropertiesWidget = new ColumnPropertiesWidget();
            this.parameterGridLabel = new System.Windows.Forms.Label();
            this.paramPropertiesLabel = new System.Windows.Forms.Label();
            this.paramGridWidget = new SPParamGridWidget();
            // Layout is suspended on both the table and this control while the children are
            // configured, so no intermediate layout passes run. ResumeLayout(false) followed by
            // PerformLayout at the end applies one pass.
            this.tableLayoutPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel.AutoSize = true;
            // Column 0 is fixed at 350 pixels for the grid. Column 1 gets a default ColumnStyle,
            // which is AutoSize, so the property panel takes the width its contents need.
            this.tableLayoutPanel.ColumnCount = 2;
            this.tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 350F));
            this.tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            // Cells are given as (column, row): the grid and the properties panel sit in row 1,
            // under their captions in row 0.
            this.tableLayoutPanel.Controls.Add(this.columnPropertiesWidget, 1, 1);
            this.tableLayoutPanel.Controls.Add(this.parameterGridLabel, 0, 0);
            this.tableLayoutPanel.Controls.Add(this.paramPropertiesLabel, 1, 0);
            this.tableLayoutPanel.Controls.Add(this.paramGridWidget, 0, 1);
            this.tableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel.Name = "tableLayoutPanel1";
            this.tableLayoutPanel.RowCount = 2;
            // Row 0 is a 27-pixel caption strip and row 1 takes all that remains. At 270 pixels
            // tall that leaves 243, and the 237-pixel heights below are that less the 3-pixel
            // margin above and below.
            this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 27F));
            this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel.Size = new System.Drawing.Size(501, 270);
            this.tableLayoutPanel.TabIndex = 0;
            this.tableLayoutPanel.Paint += new System.Windows.Forms.PaintEventHandler(this.tableLayoutPanel_Paint);
            // 
            // columnPropertiesWidget1
            // 
            this.columnPropertiesWidget.CodeGenerator = null;
            this.columnPropertiesWidget.CollapseExpandButton = null;
            this.columnPropertiesWidget.DataConnectionXML = null;
            this.columnPropertiesWidget.Dock = System.Windows.Forms.DockStyle.Fill;
            this.columnPropertiesWidget.ExpandInitially = false;
            this.columnPropertiesWidget.IncludeConnectionXML = true;
            // 353 is the 350-pixel first column plus a 3-pixel margin, and 30 is the 27-pixel
            // caption row plus 3.
            this.columnPropertiesWidget.Location = new System.Drawing.Point(353, 30);
            this.columnPropertiesWidget.MasterModelDOM = null;
            this.columnPropertiesWidget.Mode = IBMVSCodeGenerator.CodeGeneratorMode.table;
            this.columnPropertiesWidget.ModelDOMXpath = null;
            this.columnPropertiesWidget.Name = "columnPropertiesWidget1";
            this.columnPropertiesWidget.OriginalMasterModelDOM = null;
            this.columnPropertiesWidget.Sectionlize = true;
            this.columnPropertiesWidget.Size = new System.Drawing.Size(145, 237);
            this.columnPropertiesWidget.TabIndex = 1;
            this.columnPropertiesWidget.UIManager = null;
            this.columnPropertiesWidget.Value = null;
            this.columnPropertiesWidget.XMLManagerRootTagName = "IBM_VS_WIDGET_MANAGER";
            this.columnPropertiesWidget.Load += new System.EventHandler(this.columnPropertiesWidget_Load);
            // 
            // LabelParameterGrid
            // 
            this.parameterGridLabel.AutoSize = true;
            this.parameterGridLabel.Location = new System.Drawing.Point(3, 0);
            this.parameterGridLabel.Name = "LabelParameterGrid";
            this.parameterGridLabel.Size = new System.Drawing.Size(31, 13);
            this.parameterGridLabel.TabIndex = 2;
            // Placeholder caption; NLSize replaces both label texts with localized strings.
            this.parameterGridLabel.Text = "label1";
            // 
            // labelParamProperties
            // 
            this.paramPropertiesLabel.AutoSize = true;
            this.paramPropertiesLabel.Location = new System.Drawing.Point(353, 0);
            this.paramPropertiesLabel.Name = "labelParamProperties";
            this.paramPropertiesLabel.Size = new System.Drawing.Size(31, 13);
            this.paramPropertiesLabel.TabIndex = 3;
            this.paramPropertiesLabel.Text = "label1";
            // 
            // spParamGridWidget1
            // 
            this.paramGridWidget.AutoSize = true;
            this.paramGridWidget.CodeGenerator = null;
            this.paramGridWidget.CollapseExpandButton = null;
            this.paramGridWidget.DataConnectionXML = null;
            this.paramGridWidget.Dock = System.Windows.Forms.DockStyle.Fill;
            this.paramGridWidget.ExpandInitially = false;
            this.paramGridWidget.IncludeConnectionXML = true;
            this.paramGridWidget.Location = new System.Drawing.Point(3, 30);
            this.paramGridWidget.MasterModelDOM = null;
            this.paramGridWidget.Mode = IBMVSCodeGenerator.CodeGeneratorMode.table;
            this.paramGridWidget.ModelDOMXpath = null;
            this.paramGridWidget.Name = "spParamGridWidget1";
            this.paramGridWidget.OriginalMasterModelDOM = null;
            this.paramGridWidget.Sectionlize = true;
            // 344 is the 350-pixel column less a 3-pixel margin on each side.
            this.paramGridWidget.Size = new System.Drawing.Size(344, 237);
            // Starts cleared; PopulateParameterGrid sets it only for the duration of ClearAll.
            this.paramGridWidget.SkipEnterCell_And_AfterRowColChange = false;
            this.paramGridWidget.TabIndex = 0;
            this.paramGridWidget.UIManager = null;
            this.paramGridWidget.Value = null;
            this.paramGridWidget.XMLManagerRootTagName = "TABLE_COLUMNS_WIDGET";
            this.paramGridWidget.Load += new System.EventHandler(this.paramGridWidget_Load);

            // Validation runs when focus leaves a control, but focus may still move even when
            // validation fails.
            this.AutoValidate = System.Windows.Forms.AutoValidate.EnableAllowFocusChange;
            this.Controls.Add(this.tableLayoutPanel);
            this.Name = "SPParamWidge";
            this.Size = new System.Drawing.Size(501, 270);
            this.tableLayoutPanel.ResumeLayout(false);
            this.tableLayoutPanel.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        #region Event points

        /// <summary>
        /// OnParamChange is raised from OnModifySignature whenever the parameter grid raises
        /// ModifySignatureEvent, with the grid's sender and args passed through.
        /// </summary>
        public delegate void ParamChangeHandler(object sender, EventArgs e);
        public event ParamChangeHandler OnParamChange;

        #endregion


        #region Methods
        /// <summary>
        /// Expects UIManager to be an IBMVSDesignerView. designerView is used without a null check,
        /// so any other manager throws into the catch after the import and signature handlers have
        /// already been attached.
        /// </summary>
        protected override void InitializeWidget(IBMVSWidgetManager inputUIManger, string widgetXpath)
        {
            try
            {
                ///Call to base class to initialize all subwidgets etc
                this.paramGridWidget.Initialize(this, null);
                this.columnPropertiesWidget.Initialize(this, null);
                this.paramGridWidget.RegisterPropertyControl(this.columnPropertiesWidget);
                //Define the grid column definition
                DataTable dtblGridColumns = this.paramGridWidget.DefineGridColumns();
                this.paramGridWidget.SetGridColumnsDefinition(dtblGridColumns);
                
                // Import and signature-change handlers are added every time InitializeWidget runs;
                // running it twice would raise each event twice.
                this.paramGridWidget.OnImportHandler += new ColumnsGridWidget.ImportEventHandler(ImportColumns);
                this.paramGridWidget.ModifySignatureEvent += new SPParamGridWidget.SPParamGridWidgetEventHandler(OnModifySignature);

                IBMVSDesignerView designerView = this.UIManager as IBMVSDesignerView;

                RoutineObject objRoutine = new RoutineObject();
                FunctionObject objFunction = new FunctionObject();
                // GetType().Equals is an exact runtime type match, so an instance of a subclass of
                // RoutineObject or FunctionObject matches neither branch. A null InputObject
                // throws here into the catch.
                if (designerView.ParentDesigner.InputObject.GetType().Equals(objRoutine.GetType()))
                {
                    objRoutine = designerView.ParentDesigner.InputObject as RoutineObject;
                    if (objRoutine != null)
                    {
                        this.dataConnection = objRoutine.Parent as DataConn;
                    }
                }
                else if (designerView.ParentDesigner.InputObject.GetType().Equals(objFunction.GetType()))
                {
                    objFunction = designerView.ParentDesigner.InputObject as FunctionObject;
                    if (objFunction != null)
                    {
                        this.dataConnection = objFunction.Parent as DataConn;
                    }
                }

                // Editing is switched off only when the connection reports stored procedure
                // support and the routine's or the function's ModuleName() is not empty. If
                // neither input type matched above, dataConnection stays null and this line throws
                // into the catch, so the panel remains enabled.
                if (this.dataConnection.VsConnInst.ListOfFeatures.IsFeatureSupported(ProviderFeature.Stored_Procedures))
                {
                    // objRoutine and objFunction both start as fresh placeholder objects, so each
                    // null check here passes for whichever type was not the input; ModuleName() on
                    // those placeholders decides whether the second block also runs.
                    if (objRoutine != null && objRoutine.ModuleName() != null && objRoutine.ModuleName().Length > 0)
                    {
                        // The table and each of its four children are disabled one by one, so
                        // every piece reports Enabled false, not only the container.
                        tableLayoutPanel.Enabled = false;
                        this.columnPropertiesWidget.Enabled = false;
                        parameterGridLabel.Enabled = false;
                        paramPropertiesLabel.Enabled = false;
                        this.paramGridWidget.Enabled = false;
                    }

                    if (objFunction != null && objFunction.FunctionModuleName() != null && objFunction.FunctionModuleName().Length > 0)
                    {
                        tableLayoutPanel.Enabled = false;
                        this.columnPropertiesWidget.Enabled = false;
                        parameterGridLabel.Enabled = false;
                        paramPropertiesLabel.Enabled = false;
                        this.paramGridWidget.Enabled = false;
                    }
                }
            }
            catch (Exception e)
            {
                // Failures are written to both trace facilities and swallowed. An exception before
                // the handlers are attached leaves import and signature events unsubscribed, with
                // the widget still shown.
                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.UI_DDLDESIGN).TraceError, e.StackTrace);
                VsaiDB2Trace.FncData(145, VsaiDB2Trace.RecordType.VSAIERROR, e.StackTrace);
            }
        }

        /// <summary>
        /// Passes the grid's signature change on to OnParamChange subscribers. An exception from a
        /// subscriber is traced with a fixed message, without its stack trace, and does not reach
        /// the grid.
        /// </summary>
        private void OnModifySignature(object sender, System.EventArgs e)
        {
            try
            {
                if (this.OnParamChange != null) this.OnParamChange(sender, e);

            }
            catch (Exception)
            {
                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.UI_DDLDESIGN).TraceError, "Event handler exception");
                return;
            }
        }


        /// <summary>
        /// Captions come from the localized string table. ApplyAccessibility copies these texts, so
        /// it gives localized accessible names only when NLSize has run first; otherwise they read
        /// label1.
        /// </summary>
        public override void NLSize()
        {
            this.parameterGridLabel.Text = CNLS.loadString("SP_PARAMETERS_SECTION_TITLE");
            this.paramPropertiesLabel.Text = CNLS.loadString("SP_PARAM_PROPERTIES");
        }

        public override void ApplyAccessibility()
        {

            this.paramGridWidget.Accesselize();
            this.paramGridWidget.AccessibleName = this.parameterGridLabel.Text;
            this.paramGridWidget.AccessibleDescription = this.parameterGridLabel.Text;

            // Accessibility for the properties panel is set on its inner ColumnProperty control,
            // not on the panel itself.
            this.columnPropertiesWidget.ColumnProperty.AccessibleName = this.paramPropertiesLabel.Text;
            this.columnPropertiesWidget.ColumnProperty.AccessibleDescription = this.paramPropertiesLabel.Text;

        }

        /// <summary>
        /// Replaces the grid contents with the parameters of routine. The routine is cast to
        /// DebugRoutine and SchemaObject2, so any other RoutineObject throws an
        /// InvalidCastException, which is traced and swallowed, leaving an empty or partial grid.
        /// </summary>
        public void PopulateParameterGrid(RoutineObject routine)
        {
            try
            {
                // Entry is traced here and exit in the finally block, so the two are paired on
                // every path, failures included.
                VSTrace.EnterIf(VSTrace.GetTraceSwitch(VSComponent.UI_DDLDESIGN).TraceInfo);
                // The skip flag surrounds only the clearing step and is reset before any rows are
                // added.
                this.paramGridWidget.SkipEnterCell_And_AfterRowColChange = true;
                /// empty the grid for getting the columns into the grid
                this.paramGridWidget.gridColumns.ClearAll(GridControlWidget.CLEAR_OPTION.DataOnly);
                this.paramGridWidget.SkipEnterCell_And_AfterRowColChange = false;

                /// get the enumerator to get the parameters from the routine object
                /// and set this into the columns grid
                IEnumerator objDictEnum = ((DebugRoutine)routine).Parameters.Keys.GetEnumerator();
                SPParamProperties objSPParam = null;

                while (objDictEnum.MoveNext())
                {
                    // Each value is looked up by key in the same Parameters dictionary. A value
                    // that is not a ParameterObject becomes null and fails at DataTypeName, which
                    // ends the load with only the rows added so far.
                    ParameterObject objParam = ((DebugRoutine)routine).Parameters[objDictEnum.Current] as ParameterObject;

                    // A parameter of cursor type, whether its type string matches as given or
                    // after IdentifierFormatter.BaseTypeName, has ActionFlagName("NONE") set on it before it is added to
                    // the grid; later rows still go through the same check.
                    if (objParam.DataTypeName().Equals(VSDataType.SQL_TYPE_CURSOR)
                        || IdentifierFormatter.BaseTypeName(objParam.DataTypeName()).Equals(VSDataType.SQL_TYPE_CURSOR))
                    {
                        ((ColumnEntry)objParam).ActionFlagName("NONE");
                    }

                    objSPParam = null;
                    // This test comes after routine has already been cast and used above, so a null
                    // routine has failed before this point. When objSPParam comes back null, the
                    // assignment to ContainedObject throws and the rest of the parameters are not
                    // added.
                    if (routine != null)
                    {
                        // Each parameter gets the result of its own PropertyClass call, whose
                        // ContainedObject is then pointed at that parameter.
                        objSPParam = ((SchemaObject2)routine).PropertyClass() as SPParamProperties;
                    }

                    /// Add objeSPPropertu object to the grid, but skip the enable disable call
                    /// as this object parsed from the DOM is not complete and missing default values
                    objSPParam.ContainedObject = (IParameter)objParam;
                    // The flag is raised only around AddGridRow and reset right after, so enabling
                    // is handled once after the loop instead of per row.
                    this.paramGridWidget.skipEnableDisableCall = true;
                    this.paramGridWidget.AddGridRow(objSPParam as UIPropertyClass);
                    this.paramGridWidget.skipEnableDisableCall = false;
                }

                // Only the last added row's DataType drives EnableDisableFields. With parameters A
                // then B, fields are set for B's type; with no parameters objSPParam stays null
                // and the call is skipped.
                if (objSPParam != null)
                {
                    this.paramGridWidget.EnableDisableFields(objSPParam.DataType);
                }
            }
            catch (Exception de)
            {
                // The caller gets no exception, only the trace entries, whatever stage of the load
                // failed.
                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.UI_DDLDESIGN).TraceError, de.StackTrace);
                VsaiDB2Trace.FncData(207, VsaiDB2Trace.RecordType.VSAIERROR, de.StackTrace);
            }
            finally
            {
                VSTrace.ExitIf(VSTrace.GetTraceSwitch(VSComponent.UI_DDLDESIGN).TraceInfo);
            }

        }

        /// <summary>
        /// Writes the parameters of the grid into a routine, in the grid's order (positions 1,
        /// 2, ...).
        /// </summary>
        public void SaveParameterGrid(RoutineObject routine)
        {
            // Unlike the other methods this has no try/catch, so a null routine or a failure
            // inside GetParameters reaches the caller. The previous Parameters value is replaced,
            // not merged.
            routine.Parameters = this.paramGridWidget.GetParameters();
        }

        #region Import methods

        /// <summary>
        /// Called through the grid's import event; sender must be a ColumnsGridWidget or nothing
        /// happens.
        /// </summary>
        public void ImportColumns(object sender, EventArgs e)
        {
            try
            {
                ColumnsGridWidget gridColumns;
                RoutineObject objRoutine;
                FunctionObject objFunction;
                IBMVSDesignerView designerView;
                // The exit trace at the end runs after the try/catch rather than in a finally, so
                // each early return below leaves without it.
                VSTrace.EnterIf(VSTrace.GetTraceSwitch(VSComponent.UI_DDLDESIGN).TraceInfo);

                gridColumns = (sender as ColumnsGridWidget);
                if (gridColumns == null)
                {
                    return;
                }

                // These fresh objects serve as type samples for the exact GetType comparisons
                // below.
                objRoutine = new RoutineObject();
                objFunction = new FunctionObject();
                designerView = this.UIManager as IBMVSDesignerView;

                // An input that matches neither type falls through to the dataConnection check.
                if (designerView.ParentDesigner.InputObject.GetType().Equals(objRoutine.GetType()))
                {
                    objRoutine = designerView.ParentDesigner.InputObject as RoutineObject;
                    if (objRoutine == null)
                    {
                        return;
                    }
                }
                else if (designerView.ParentDesigner.InputObject.GetType().Equals(objFunction.GetType()))
                {
                    objFunction = designerView.ParentDesigner.InputObject as FunctionObject;
                    if (objFunction == null)
                    {
                        return;
                    }
                }

                // dataConnection is set only by InitializeWidget, so importing before
                // configuration, or for an input of neither type, returns here.
                if (this.dataConnection == null)
                {
                    return;
                }

                //first intialize the import dialog box
                IBMVSTblMappingImport objTableImport = new IBMVSTblMappingImport();
                objTableImport.VsConnInst = this.dataConnection.VsConnInst;
                objTableImport.SetSQLAnalyzer(gridColumns.m_db2ParserAnalyzer);
                // The schema of the input, a routine or a function, is the one listed first.
                objTableImport.Init(gridColumns.DataConnectionXML, CNLS.loadString("IMPORT"), ((SchemaObject2)designerView.ParentDesigner.InputObject).ObjectSchema());
                objTableImport.ShowDialog();

                // Only Cancel aborts; any other dialog result goes on to read the imported table
                // list.
                if (objTableImport.DialogResult == DialogResult.Cancel)
                {
                    return;
                }

                // The list is passed on unchanged. A ColumnsGridWidget sender that is not an
                // SPParamGridWidget fails the cast below and is traced by the catch.
                ArrayList araryOfImportedTables = objTableImport.ListOfImportedTables;

                // The columns go to the grid whose Import was clicked (a function's return columns too).
                ((SPParamGridWidget)gridColumns).PopulateTheSPParamListWithImportedCols(araryOfImportedTables);
            }
            catch (Exception de)
            {
                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.UI_DDLDESIGN).TraceError, de.StackTrace);
                VsaiDB2Trace.FncData(147, VsaiDB2Trace.RecordType.VSAIERROR, de.StackTrace);
            }

            VSTrace.ExitIf(VSTrace.GetTraceSwitch(VSComponent.UI_DDLDESIGN).TraceInfo);
        }

        #endregion

        #region Event handlers

        /// <summary>
        /// Has no body, so the Paint subscription made in Initialize_GUI draws nothing extra.
        /// </summary>
        private void tableLayoutPanel_Paint(object sender, PaintEventArgs e)
        {
        }



        /// <summary>
        /// Has no body; loading the grid triggers no work here.
        /// </summary>
        private void paramGridWidget_Load(object sender, System.EventArgs e)
        {

        }

        /// <summary>
        /// Has no body; loading the properties panel triggers no work here.
        /// </summary>
        private void columnPropertiesWidget_Load(object sender, EventArgs e)
        {
        }

        #endregion
        #endregion
    }
}
