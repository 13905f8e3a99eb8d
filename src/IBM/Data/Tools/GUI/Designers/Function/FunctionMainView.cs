/*
 * Hosts the main editing page of a user-defined function designer, made of a name section, a
 * parameter grid, a return-type grid and a SQL body editor. InitializeWidgets wires the sections
 * and their events. SetupEditor, run from OnLoadSections, loads and trims the stored body and fits
 * the visible fields to the server platform; FromObject fills the sections from a FunctionObject
 * and ToObject writes them back. LoadParameters fills the parameter grid once per designer,
 * guarded by the shared ViewsCreated[0] flag that ToObject also reads. Return types come either
 * from the function's stored definitions or from DiscoverRtnTypes, which hands a stripped copy of
 * the body to the designer state and turns the columns it yields into grid rows.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using IBM.Data.DB2;
using IBM.Data.Tools.IBMObjects;
using IBM.Data.Tools;
using IBM.Data.Tools.Property;
using IBM.Data.Tools.Provider.Common;
using IBM.Data.Tools.gui;
using IBM.Data.Tools.Utilities.Common;
using IBM.Data.Tools.Utilities;
using IBM.Data.Tools.Widgets;
using IBM.Data.Tools.GUI.Designers.SP;
using IBM.Data.Tools.Extension.Common;
using System.Data.Common;
using IBM.Data.Tools.DataType.Common;
using IBM.Data.Tools.db2vcmui.gui;
using IBM.Data.Tools.db2vcmui.nongui;
using IBM.Data.Tools.db2vcxml;

namespace IBM.Data.Tools.GUI.Designers.Function
{
    /// <summary>
    /// Expects ParentDesigner to be a FunctionDesigner whose SpEngine can also be cast to
    /// StoredProcedureDesigner. The platform flags IDS, LUW, OS390 and AS400, read through that
    /// cast, decide the defaults and the visible fields throughout the class.
    /// </summary>
    public class FunctionMainView : ScriptCodeEditorView
    {

		#region Serialized Instance Variables

        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Set by SetupEditor from ParentDesigner; when the parent is not a FunctionDesigner it
        /// stays null and SetupEditor does nothing further.
        /// </summary>
        public FunctionDesigner Designer = null;
        private Widgets.FunctionNameWidget fnwNameWidget;
		public SPParamWidget ParametersSection;
        private IBM.Data.Tools.GUI.Designers.IBMVSIDECodeEditor sceBody;
		public ReturnTypeWidget ReturnTypeSection;
        internal IBM.Data.Tools.GUI.Designers.CodeView SqlBodyView;
        /// <summary>
        /// Taken from the parent's SpEngine in InitializeWidgets; every platform check and the
        /// OutPutType value go through it, so InitializeWidgets must have run before SetupEditor,
        /// FromObject or DiscoverRtnTypes.
        /// </summary>
        public UdfDesigner ScriptState = null;
        /// <summary>
        /// Default statements that UpdateOutStatements wraps in the BEGIN ATOMIC frame when the
        /// user switches to a scalar or a table output type.
        /// </summary>
        public static string ScalarDefaultSource = @"RETURN SELECT COUNT(*) FROM SYSIBM.SYSTABLES AS TABLES";
        public static string TableDefaultSource = @"RETURN SELECT NAME, CREATOR, TYPE, CTIME FROM SYSIBM.SYSTABLES";
        /// <summary>
        /// Output type text last applied; ObjectOutputTypeControl_SelectedIndexChanged ignores a
        /// selection equal to it, so re-selecting the current type leaves the body alone.
        /// </summary>
        public string PreviousOutputType = "";
		#endregion

        public FunctionMainView()
        {
            // Both activation handlers return true; ActivateView also moves focus to the function
            // name box.
            this.InitializeComponent();
            // Add the delegate for the Activate/Deactivate View events
            this.OnDeActivateHandler += new IBM.Data.Tools.GUI.Designers.IBMVSDesignerCore.ActivateDesignerEventHandler(DeactivateView);
            this.OnActivateHandler += new IBM.Data.Tools.GUI.Designers.IBMVSDesignerCore.ActivateDesignerEventHandler(ActivateView);
        }

        protected override void InitializeWidgets(IBMVSWidgetManager subWidgetManager, string paramAlterType)
        {
            FunctionObject procedureObj = this.ParentDesigner.InputObject as FunctionObject;

            FunctionDesigner editor = this.ParentDesigner as FunctionDesigner;
            // The parent is cast without a null check, so this view has to live inside a
            // FunctionDesigner.
            ScriptState = editor.SpEngine;

			// On IDS the function object is flagged as edited as soon as the widgets are set up.
			if (procedureObj != null && ((StoredProcedureDesigner)ScriptState).IDS)
			{
				procedureObj.fieldEdited = true;
			}

			// Initialize the FNNAME widget with safe value
			// You have to call this at first before accessing any sub components
			this.fnwNameWidget.Initialize(this, null);

            this.fnwNameWidget.ExpandInitially = true;

            // Each keystroke in the name box copies the name to the designer's input object.
            this.fnwNameWidget.txtObjectName.TextChanged += new EventHandler(fnBody_Title_Label_TextChanged);

			// Picking another output type rewrites the body; see
			// ObjectOutputTypeControl_SelectedIndexChanged.
			this.fnwNameWidget.ObjectOutputTypeControl.SelectedIndexChanged += new EventHandler(ObjectOutputTypeControl_SelectedIndexChanged);

            // Initialize the FNPARAMWIDGET widget with safe value
			// You have to call this at first before accessing any sub components
            this.ParametersSection.Initialize(this, null);

			// Removing or moving a parameter row calls the parameter grid's ModifySignature.
			this.ParametersSection.paramGridWidget.OnAfterRemoveGridRowHandler += new ColumnsGridWidget.AfterRemoveGridRowEventHandler(ParametersSection.paramGridWidget.ModifySignature);
            this.ParametersSection.paramGridWidget.OnAfterMoveUpButtonClicked += new ColumnsGridWidget.AfterMoveUpEventHandler(ParametersSection.paramGridWidget.ModifySignature);
            this.ParametersSection.paramGridWidget.OnAfterMoveDownButtonClicked += new ColumnsGridWidget.AfterMoveDownEventHandler(ParametersSection.paramGridWidget.ModifySignature);

            this.ParametersSection.ExpandInitially = false;

			// Initialize the returntype widget with safe value
			// You have to call this at first before accessing any sub components
            this.ReturnTypeSection.Initialize(this, null);

            // The return-type grid's remove and move events go to the parameter grid's
            // ModifySignature as well, not to a method of the return-type grid.
            this.ReturnTypeSection.returnTypeGridWidget1.OnAfterRemoveGridRowHandler += new ColumnsGridWidget.AfterRemoveGridRowEventHandler(ParametersSection.paramGridWidget.ModifySignature);
            this.ReturnTypeSection.returnTypeGridWidget1.OnAfterMoveUpButtonClicked += new ColumnsGridWidget.AfterMoveUpEventHandler(ParametersSection.paramGridWidget.ModifySignature);
            this.ReturnTypeSection.returnTypeGridWidget1.OnAfterMoveDownButtonClicked += new ColumnsGridWidget.AfterMoveDownEventHandler(ParametersSection.paramGridWidget.ModifySignature);

            // IDS starts as a table function and shows that in the output type box; other
            // platforms start the grid as scalar and leave the box as it is until SetupEditor or
            // FromObject sets it.
            if (((StoredProcedureDesigner)ScriptState).IDS)
            {
                this.ReturnTypeSection.returnTypeGridWidget1.setOutputType(CNLS.loadString("WIS_UDF_OUT_TABLE_TYPE"));
                this.fnwNameWidget.ObjectOutputTypeControl.Text = CNLS.loadString("WIS_UDF_OUT_TABLE_TYPE");
            }
            else
            {
                this.ReturnTypeSection.returnTypeGridWidget1.setOutputType(CNLS.loadString("WIS_UDF_OUT_SCALAR_TYPE"));
            }

			// The grid's discover button reruns DiscoverRtnTypes. Its import button, which imports
			// through the parameter section's ImportColumns, is shown here and hidden again
			// whenever a scalar output type is picked.
			this.ReturnTypeSection.returnTypeGridWidget1.OnDiscoverRtnTypesHandler +=new ColumnsGridWidget.DiscoverReturnedTypesHandler(OnDiscoverReturnTypes);			
			this.ReturnTypeSection.returnTypeGridWidget1.btnImport.Visible = true;
			this.ReturnTypeSection.returnTypeGridWidget1.OnImportHandler += new ColumnsGridWidget.ImportEventHandler(ParametersSection.ImportColumns);
            this.ReturnTypeSection.ExpandInitially = false;

            // Associate the image for the tab item that will contain this widget
            this.ToolbarActivateImage = DB2DesignerGraphics.GetStoredProcedureAltImage();

            // OnScriptUpdated reloads parameters on every object-changed notification, but
            // LoadParameters acts only once per designer.
            ObjectEventHub.AddObjectChangedHandler(new ObjectEventHub.ObjectChangedHandler(OnScriptUpdated));
            // Captured after the IDS default above, so the first change event compares against the
            // text the box actually shows.
            PreviousOutputType = this.fnwNameWidget.ObjectOutputTypeControl.Text;
        }

        /// <summary>
        /// The editor is set up once the sections are made (the handlers of their buttons).
        /// </summary>
        protected override void OnLoadSections()
        {
            SetupEditor();
        }

      #region NLSize

		public override void NLSize()
		{
		    DesignerTitle = CNLS.loadString("FN_MAIN_VIEW");
            this.ToolbarActivateToolTip = CNLS.loadString("FN_MAIN_VIEW");

			this.fnwNameWidget.NLSize();
			this.fnwNameWidget.TitleCaption = CNLS.loadString("FNNAME_WGT_SECTION_TITLE");

			this.ParametersSection.TitleCaption = CNLS.loadString("FN_PARAM_SECTION_TITLE");
			this.ReturnTypeSection.TitleCaption = CNLS.loadString("FN_RETTYPE_SECTION_TITLE");
			this.ReturnTypeSection.LabelParameterGrid.Text = CNLS.loadString("FN_COLS_RETN");
			this.ReturnTypeSection.labelParamProperties.Text = CNLS.loadString("FN_COLS_RETN_TYPE");
			this.sceBody.TitleCaption = CNLS.loadString("SP_PROC_BODY");
		}

		#endregion

        #region Accesselize

		/// <summary>
		/// Copies each TitleCaption into accessible names, so it carries localized text only if
		/// NLSize ran before it.
		/// </summary>
		public override void ApplyAccessibility()
		{
			this.fnwNameWidget.Accesselize();
			this.ParametersSection.Accesselize();
			this.ParametersSection.AccessibleName = ParametersSection.TitleCaption;
			this.ParametersSection.AccessibleDescription = ParametersSection.TitleCaption;
			this.ReturnTypeSection.Accesselize();
			this.ReturnTypeSection.AccessibleName = ReturnTypeSection.TitleCaption;
			this.ReturnTypeSection.AccessibleDescription = ReturnTypeSection.TitleCaption;
			this.sceBody.Accesselize();
			this.sceBody.AccessibleName = sceBody.TitleCaption;
			this.sceBody.AccessibleDescription = sceBody.TitleCaption;

		}

		#endregion

        /// <summary>
        /// Loads the function body into the code editor and adapts the name widget to the server platform.
        /// </summary>
        protected override void SetupEditor()
        {
            // When the parent is not a FunctionDesigner nothing else is set up.
            Designer = this.ParentDesigner as FunctionDesigner;
            if (Designer == null)
                return;

            // Associate the help keyword to the object editor
            this.F1HelpKeyword = "vs.ibmdb.dsgnr.function";

            // SqlBodyView may come back null; every later use of it is guarded.
            this.SqlBodyView = this.GetCodeEditor(this.sceBody.Name);

            FunctionObject procedureObj = this.ParentDesigner.InputObject as FunctionObject;

            // Scalar is the default output type; it is replaced further down by the object's own
            // OutputType when return definitions exist.
            if (procedureObj != null)
            {
                ((StoredProcedureDesigner)ScriptState).OutPutType = CNLS.loadString("WIS_UDF_OUT_SCALAR_TYPE");

                DataConn port = procedureObj.Parent as DataConn;
                if (port != null)
                {
                    // The schema combo is filled from the live connection before the object's
                    // schema is written into it further down.
                    this.fnwNameWidget.txtObjectSchema.PopulateTheSchemaComboBox(port.VsConnInst);
                }

                // Platform names are compared after ToUpper. For OS390 and AS400 connections, or
                // an IDS designer, text before a comment that precedes RETURN is dropped (see
                // StripReturnPrefix).
                if ((port != null && port.DbPlatformName != null &&
                    (port.DbPlatformName.ToUpper() == "OS390" || port.DbPlatformName.ToUpper() == "AS400"))
                    || ((StoredProcedureDesigner)ScriptState).IDS)
                {
                    procedureObj.SetBody(StripReturnPrefix(procedureObj.GetBody()));
                }

                // A body that still holds the whole CREATE statement is cut down by LocateSPBody
                // so the editor shows only the routine body; the StartsWith test is case-sensitive
                // and runs on the already trimmed text.
                if (procedureObj.GetBody().StartsWith("CREATE"))
                {
                    procedureObj.SetBody(IBMVSDesignerUtilities.LocateSPBody(procedureObj.GetBody()));
                }

                port = procedureObj.Parent as DataConn;
                if (this.SqlBodyView != null)
                {
                    this.SqlBodyView.SetText(procedureObj.GetBody());
                    if (port != null && port.VsConnInst != null)
                    {
                        // The language service comes from the connection; without one the text is
                        // still shown.
                        this.SqlBodyView.SetLanguageService(port.VsConnInst.GetDefaultLangService);
                    }
                }
            }

            // LUW: output type selectable and discover button shown. OS390/AS400: output type
            // shown but fixed, discover shown. Any other platform: owner and documentation labels
            // replace schema and comment, output type is hidden, and routine modifier, ref clause
            // and listing fields are shown.
            if (((StoredProcedureDesigner)ScriptState).LUW)
            {
                this.fnwNameWidget.ShowObjectOutputType(true);
                this.fnwNameWidget.ShowObjectExternalName(false);
                this.fnwNameWidget.ShowObjectRoutineModifier(false);
                this.fnwNameWidget.ShowObjectRefClause(false);
                this.fnwNameWidget.ShowObjectWithListingIn(false);
                this.ReturnTypeSection.returnTypeGridWidget1.ShowDiscoverReturnedTypes(true);
            }
            else if (((StoredProcedureDesigner)ScriptState).OS390 || ((StoredProcedureDesigner)ScriptState).AS400)
            {
                this.fnwNameWidget.ShowObjectOutputType(true);
                this.fnwNameWidget.EnableObjectOutputType(false);
                this.fnwNameWidget.ShowObjectExternalName(false);
                this.fnwNameWidget.ShowObjectRoutineModifier(false);
                this.fnwNameWidget.ShowObjectRefClause(false);
                this.fnwNameWidget.ShowObjectWithListingIn(false);
                this.ReturnTypeSection.returnTypeGridWidget1.ShowDiscoverReturnedTypes(true);
            }
            else
            {
                this.fnwNameWidget.ObjectSchema_Label = CNLS.loadString("FNNAME_WGT_OWNER_LBL");
                this.fnwNameWidget.ObjectComment_Label = CNLS.loadString("FN_DOCUMENT");
                this.fnwNameWidget.ShowObjectOutputType(false);
                this.fnwNameWidget.ShowObjectExternalName(false);
                this.fnwNameWidget.ShowObjectRoutineModifier(true);
                this.fnwNameWidget.ShowObjectRefClause(true);
                this.fnwNameWidget.ShowObjectWithListingIn(true);
            }

            // With no function object only the platform layout above applies.
            if (procedureObj == null)
                return;

            this.fnwNameWidget.txtObjectSchema.SchemaBoxComboBox.Text = procedureObj.getSchema();
            // Expanding or collapsing the parameter section triggers the first parameter load;
            // LoadParameters ignores later clicks.
            this.ParametersSection.CollapseExpandButton.Click += new EventHandler(OnRefreshParameters);

            // Stored return definitions carry their own output type; without them the return grid
            // is rebuilt from the body just loaded, using the scalar default set above.
            if (procedureObj.getRTN_DEFINE().Count != 0)
            {
                ((StoredProcedureDesigner)ScriptState).OutPutType = procedureObj.OutputType;
            }
            else
            {
                DiscoverRtnTypes();
            }

            // The rest makes the page view-only when the provider reports the feature tested below
            // and the function has non-empty text for it; if either check fails the page stays
            // editable.
            DataConn connection = procedureObj.Parent as DataConn;
            if (!connection.VsConnInst.ListOfFeatures.IsFeatureSupported(ProviderFeature.OBFUSCATED_ROUTINES))
                return;
            if (procedureObj.GetObfuscatedText() == null || procedureObj.GetObfuscatedText().Length <= 0)
                return;

            if (this.SqlBodyView != null)
            {
                // Besides making the editor read-only, every section is disabled.
                this.SqlBodyView.SetReadOnly(true);
            }

            // View only
            this.sceBody.Enabled = false;
            this.fnwNameWidget.Enabled = false;
            this.ParametersSection.Enabled = false;
			this.ReturnTypeSection.Enabled = false;
			this.sceBody.Enabled = false;
        }

        /// <summary>
        /// Fills the widgets from the function object.
        /// </summary>
        public override void FromObject(Core inputObject)
        {
            try
            {
                // Exceptions anywhere in this method are traced and swallowed, which can leave the
                // widgets partly filled.
                VSTrace.EnterIf(VSTrace.GetTraceSwitch(VSComponent.GENERATOR).TraceInfo);

                FunctionObject procedureObj = inputObject as FunctionObject;
                if (procedureObj == null)
                    return;
                // The mode decides below whether the specific name is copied and which fields are
                // locked.
                this.Mode = this.ParentDesigner.Mode;

                object[] userData = this.ParentDesigner.UserData;
                // A function with a blank name takes the third item of the designer's UserData;
                // the cast assumes that item is a string.
                if (userData != null && (procedureObj.Name == null || procedureObj.Name.Trim().Length == 0))
                {
                    procedureObj.Name = (string)userData[2];
                }

                inputObject.Name = procedureObj.Name;
                this.fnwNameWidget.ObjectName = procedureObj.Name;
                this.fnwNameWidget.ObjectSchema = procedureObj.getSchema();

                // The specific name is copied only in alter mode, so a new function keeps the
                // widget's empty value.
                if (procedureObj.SpecificName != null && procedureObj.SpecificName.Length != 0 &&
                    this.Mode.Equals(IBMVSCodeGenerator.CodeGeneratorMode.DataToGUIAlter))
                {
                    this.fnwNameWidget.ObjectSpecificName = procedureObj.SpecificName;
                }

                this.fnwNameWidget.ObjectComment = procedureObj.Comment;

                // The external name is copied only on AS400.
                if (((StoredProcedureDesigner)ScriptState).AS400)
                {
                    this.fnwNameWidget.ObjectExternalNameControl.Text = procedureObj.ExternalName;
                }

                // Populate the ObjectOutputType
                if (procedureObj.OutputType != null)
                {
                    // PreviousOutputType is set before Text, so if setting Text raises the change
                    // event the handler sees no change and does not replace the body. A null
                    // OutputType leaves box and grid as set earlier.
                    PreviousOutputType = procedureObj.OutputType;
                    this.fnwNameWidget.ObjectOutputTypeControl.Text = procedureObj.OutputType;
                    this.ReturnTypeSection.returnTypeGridWidget1.setOutputType(procedureObj.OutputType);
                }

                // Parameters load here only when the designer reports ScriptDone; otherwise the
                // first refresh click or script update loads them.
                if (((FunctionDesigner)this.ParentDesigner).ScriptDone)
                {
                    LoadParameters();
                }

                // A function that has no return type yet keeps the one SetupEditor found from its
                // body.
                if (procedureObj.getRTN_DEFINE().Count > 0)
                try
                {
                    VSTrace.EnterIf(VSTrace.GetTraceSwitch(VSComponent.GENERATOR).TraceInfo);

                    // Grid cell events are suppressed while the data source is cleared, so
                    // clearing does not run row-change logic.
                    this.ReturnTypeSection.returnTypeGridWidget1.SkipEnterCell_And_AfterRowColChange = true;
                    this.ReturnTypeSection.returnTypeGridWidget1.gridColumns.ClearAll(GridControlWidget.CLEAR_OPTION.CLEAR_DATASOURCE);
                    this.ReturnTypeSection.returnTypeGridWidget1.SkipEnterCell_And_AfterRowColChange = false;

                    IEnumerator _iRows = procedureObj.getRTN_DEFINE().Keys.GetEnumerator();
                    UDFReturnTypeProperties typeProp = null;
                    ParameterObject func = null;
                    while (_iRows.MoveNext())
                    {
                        // Each stored definition gets a fresh properties object whose
                        // ContainedObject is that definition.
                        func = procedureObj.getRTN_DEFINE()[_iRows.Current] as ParameterObject;

                        typeProp = null;

                        try
                        {
                            // Table output uses table return properties, anything else scalar; if
                            // that lookup throws or does not yield UDFReturnTypeProperties, table
                            // properties are used instead.
                            if (this.fnwNameWidget.ObjectOutputTypeControl.Text.Equals(CNLS.loadString("WIS_UDF_OUT_TABLE_TYPE")))
                            {
                                typeProp = procedureObj.GetTableReturnType() as UDFReturnTypeProperties;
                            }
                            else
                            {
                                typeProp = procedureObj.GetScalarReturnType() as UDFReturnTypeProperties;
                            }
                        }
                        catch
                        {
                        }

                        if (typeProp == null)
                        {
                            typeProp = procedureObj.GetTableReturnType() as UDFReturnTypeProperties;
                        }

                        typeProp.ContainedObject = (IParameter)func;
                        // skipEnableDisableCall keeps AddGridRow from enabling fields itself; the
                        // explicit call after it does this for the row's data type.
                        this.ReturnTypeSection.returnTypeGridWidget1.skipEnableDisableCall = true;
                        this.ReturnTypeSection.returnTypeGridWidget1.AddGridRow(typeProp);
                        this.ReturnTypeSection.returnTypeGridWidget1.skipEnableDisableCall = false;

                        this.ReturnTypeSection.returnTypeGridWidget1.EnableDisableFields(typeProp.DataType);
                    }
                }
                catch (Exception iexc)
                {
                    // Failures in the return-type loop are traced without leaving FromObject, so
                    // the alter-mode locking below still runs.
                    VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.GENERATOR).TraceError, iexc.StackTrace);
                    VsaiDB2Trace.FncData(125, 1, iexc.StackTrace);
                }

                VSTrace.ExitIf(VSTrace.GetTraceSwitch(VSComponent.GENERATOR).TraceInfo);

                // In alter mode schema and language are locked, and on IDS the specific name as
                // well.
                if (this.Mode == IBMVSCodeGenerator.CodeGeneratorMode.DataToGUIAlter)
                {
                    this.disableSomeFieldsDueToEditizeState();
                }
            }
            catch (System.Exception exc)
            {
                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.GENERATOR).TraceError, exc.Message);
                VsaiDB2Trace.FncData(125, 2, exc.StackTrace);
            }

            VSTrace.ExitIf(VSTrace.GetTraceSwitch(VSComponent.GENERATOR).TraceInfo);
        }

        public override void ToXML()
        {
        }

        /// <summary>
        /// Writes what the view shows into the function object: its identification, output type,
        /// parameters (once the parameter grid was filled from the function), what it returns and
        /// its body.
        /// </summary>
        public override void ToObject(Core outputObject)
        {
            // Nothing is written for an object that is not a FunctionObject.
            FunctionObject function = outputObject as FunctionObject;
            if (function == null)
                return;
            function.Name = this.fnwNameWidget.ObjectName;
            function.Schema = this.fnwNameWidget.ObjectSchema;
            function.SpecificName = this.fnwNameWidget.ObjectSpecificName;
            function.Comment = this.fnwNameWidget.ObjectComment;
            // The output type is stored as the box's display text.
            function.OutputType = this.fnwNameWidget.ObjectOutputTypeControl.Text;
            // ViewsCreated[0] is set by LoadParameters; until then the grid was never filled from
            // the function, and the object's own parameters are kept.
            if (((FunctionDesigner)this.ParentDesigner).ViewsCreated[0])
                this.ParametersSection.SaveParameterGrid(function);
            // Return columns are always replaced by the grid's rows.
            function.ReturnColumns = this.ReturnTypeSection.returnTypeGridWidget1.GetParameters();
            // Without an editor the stored body is left unchanged.
            if (this.SqlBodyView != null)
                function.SetBody(this.SqlBodyView.GetText());
        }

        public override void Reset()
        {
        }

        /// <summary>
        /// Disable some controls when editizing. Schema name, language, specific name.
        /// </summary>
        private void disableSomeFieldsDueToEditizeState()
        {
            try
            {
                VSTrace.EnterIf(VSTrace.GetTraceSwitch(VSComponent.WIDGET).TraceInfo);
                this.fnwNameWidget.EnableField(Widgets.FunctionNameWidget.OBJECT_FIELDS.SCHEMA_FIELD, false);
                this.fnwNameWidget.EnableField(Widgets.FunctionNameWidget.OBJECT_FIELDS.LANGUAGE_FIELD, false);
                // The specific name is locked only on IDS.
                if (((StoredProcedureDesigner)ScriptState).IDS)
                    this.fnwNameWidget.EnableField(Widgets.FunctionNameWidget.OBJECT_FIELDS.OBJECTSPECIFICNAME_FIELD, false);
            }
            catch (System.Exception exc)
            {
                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.WIDGET).TraceError, exc.Message);
                VsaiDB2Trace.FncData(126, 2, exc.StackTrace);
            }

            VSTrace.ExitIf(VSTrace.GetTraceSwitch(VSComponent.WIDGET).TraceInfo);
        }

        /// <summary>
        /// Handler. Called from class owning this FN widget.
        /// Disables the output and specific name fields.
        /// </summary>
        public void DisableOutputAndSpecificName(object sender, IBM.Data.Tools.GUI.Designers.IBMVSScriptEventArgs e)
        {

            this.fnwNameWidget.ObjectOutputTypeControl.Enabled = false;
            this.fnwNameWidget.ObjectSpecificNameControl.Enabled = false;

        }

        #region Context sensitive help

		/// <summary>
		/// Deactivates the widget
		/// </summary>
		/// <param name="activatedEventHolder"></param>
		/// <param name="e"></param>
		/// <returns></returns>
        private bool DeactivateView(object activatedEventHolder, IBM.Data.Tools.GUI.Designers.IBMVSDesignerActivateEventArgs e)
		{
            return true;
		}


		/// <summary>
		/// Activates the widget
		/// </summary>
		/// <param name="activatedEventHolder"></param>
		/// <param name="e"></param>
		/// <returns></returns>
		private bool ActivateView(object activatedEventHolder, IBM.Data.Tools.GUI.Designers.IBMVSDesignerActivateEventArgs e)
		{
			// Focus lands on the name box every time the view is activated.
			this.fnwNameWidget.txtObjectName.Focus();
			return true;
		}

		#endregion

        /// <summary>
        /// Shows a message box and returns false when NameValidator rejects the name; if the check
        /// throws, the exception is traced and the name counts as valid.
        /// </summary>
        private bool checkForValidUM()
        {
            try
            {
                if (NameValidator.IsValidName(fnwNameWidget.ObjectName))
                {
                    return true;
                }
                else
                {
                    MessageBox.Show(CNLS.loadString("TABCOLS_NO_TABLE_NAME"));
                    return false;
                }
            }
            catch (System.Exception exc)
            {
                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.WIDGET).TraceError, exc.Message);
            }
            return true;
        }
		private void fndGlobalParms_GotFocus(object sender, IBM.Data.Tools.GUI.Designers.IBMVSDesignerActivateEventArgs e)
        {
            // Writes a fixed trace line, only when error tracing is on.
            VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.WIDGET).TraceError, "test");
        }

        /// <summary>
        /// Returns a new, unparented ListBox with the schema names in the SortedList's key order;
        /// the caller owns it. Every value must be a SchemaObject, since each one is cast and its
        /// Name read.
        /// </summary>
        public System.Windows.Forms.ListBox BuildSchemaList()
        {
            System.Windows.Forms.ListBox lstBox = new System.Windows.Forms.ListBox();

            System.Collections.SortedList tableList = this.fnwNameWidget.txtObjectSchema.ListOfSchemaObjects;

            for (int i = 0; i < tableList.Count; i++)
            {
                SchemaObject schObj = tableList.GetByIndex(i) as SchemaObject;
                lstBox.Items.Add(schObj.Name);
            }
            return lstBox;
        }

		private void fnBody_Title_Label_TextChanged(object sender, System.EventArgs e)
		{
			// Keeps the designer's input object named after the name box on every text change.
			this.ParentDesigner.InputObject.Name = fnwNameWidget.ObjectName;
		}

		/// <summary>
		/// This event is fired when the returntype widget Refresh button is clicked.
		/// </summary>
		/// <param name="o"></param>
		/// <param name="e"></param>
		public void OnDiscoverReturnTypes(object o, EventArgs e)
		{
			DiscoverRtnTypes();
		}

		/// <summary>
		/// This method tries to work out the return type(s) from the function body.
		/// </summary>
		private void DiscoverRtnTypes()
		{
			// Any exception is traced and swallowed; rows added before it stay in the grid.
			try
			{
				VSTrace.EnterIf(VSTrace.GetTraceSwitch(VSComponent.GENERATOR).TraceInfo);
				// reset the returntype grid
				ClearReturnTypeRows();
				// The grid is cleared first, then the designer state gets a new FunctionBody
				// holding the stripped return query; the column list read below comes from that
				// designer state.
				ScriptState.Parameters2 = new FunctionBody();
				((IFunctionBody)ScriptState.Parameters2).SetBody(ExtractReturnStatement());
				string name = null;

				// IDS adds a single INTEGER row without reading the body, named by the localized
				// default name with 1 appended and passed through QuoteIdentifier.
				if (((StoredProcedureDesigner)ScriptState).IDS)
				{
					FunctionObject procedureObj = this.ParentDesigner.InputObject as FunctionObject;
					UDFReturnTypeProperties defaultItem = procedureObj.GetTableReturnType() as UDFReturnTypeProperties;
					SQLIdentifierFormatter.QuoteIdentifier(true, CNLS.loadString("UDF_DEFAULT_RTNTYPE_NAME") + 1, out name);
					defaultItem.Name = name;
					defaultItem.DataType = "INTEGER";
					ReturnTypeSection.returnTypeGridWidget1.AddGridRow(defaultItem);
				}
				else
				{
					// colInfo[colNumber] indexes the SortedList by key, so the loop relies on the
					// keys being the ints 0 to Count-1.
					System.Collections.SortedList colInfo = ((StoredProcedureDesigner)ScriptState).getIBMObjectsFromModel();

					// loop through each return type
					for (int colNumber = 0; colNumber < colInfo.Count; ++colNumber)
					{
						ParameterObject2 cse = (ParameterObject2)colInfo[colNumber];
						// Each column gets a new properties object from the function: table
						// properties when the box shows table output, scalar otherwise.
						FunctionObject procedureObj = this.ParentDesigner.InputObject as FunctionObject;

						UDFReturnTypeProperties item;
						if (fnwNameWidget.ObjectOutputTypeControl.Text.Equals(CNLS.loadString("WIS_UDF_OUT_TABLE_TYPE")))
						{
							item = procedureObj.GetTableReturnType() as UDFReturnTypeProperties;
						}
						else
						{
							item = procedureObj.GetScalarReturnType() as UDFReturnTypeProperties;
						}

						// The column name passes through QuoteIdentifier with quoting requested
						// before it becomes the row name.
						SQLIdentifierFormatter.QuoteIdentifier(true, cse.GetName(), out name);
						item.Name = name;
						item.DataType = cse.GetDataType();
						item.Length = cse.GetLength();
						item.Precision = cse.GetPrecision();
						item.Scale = cse.GetScale();
						item.Units = cse.GetUnits();

						// Case-sensitive type adjustments: DECIMAL takes its precision as length,
						// so DECIMAL(9,2) gets Length 9; INTEGER drops precision and scale.
						if (item.DataType.Equals("DECIMAL"))
						{
							item.Length = item.Precision;
						}

						if (item.DataType.Equals("INTEGER"))
						{
							item.Precision = 0;
							item.Scale = 0;
						}

						// TIMESTAMP gets length 10, and precision 6 only where
						// SupportsTimestampPrecision says the server accepts one, otherwise 0.
						// Timestamp with time zone does the same with the VSDataType default
						// length. Each such column asks SupportsTimestampPrecision again, which
						// may open the connection.
						if (item.DataType.Equals("TIMESTAMP"))
						{
							item.Length = 10;
							item.Precision = SupportsTimestampPrecision() ? 6 : 0;
							item.Scale = 0;
						}

						if( item.DataType.Equals(IBM.Data.Tools.DataType.Common.VSDataType.SQL_TYPE_TIMESTAMP_WITH_TIMEZONE) )
						{
							item.Length = VSDataType.SQL_DEFAULT_TIMESTAMP_WITH_TIMEZONE_LENGTH;
							item.Precision = SupportsTimestampPrecision() ? 6 : 0;
							item.Scale = 0;
						}

						ReturnTypeSection.returnTypeGridWidget1.AddGridRow(item);
					}
				}
			}
			catch (Exception exc)
			{
				VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.GENERATOR).TraceError, exc.StackTrace);
			}

			VSTrace.ExitIf(VSTrace.GetTraceSwitch(VSComponent.GENERATOR).TraceInfo);

		}

		/// <summary>
		/// Removes all rows from the return type grid.
		/// </summary>
		private void ClearReturnTypeRows()
		{
			// Calls RemoveGridRow with the row count and counts down to 1; with 3 rows the calls
			// are 3, 2, 1.
			int rowIndex = ReturnTypeSection.returnTypeGridWidget1.gridColumns.DataSource.Rows.Count;
			while (rowIndex > 0)
			{
				ReturnTypeSection.returnTypeGridWidget1.RemoveGridRow(rowIndex--);
			}
		}

		/// <summary>
		/// Returns the editor text without the BEGIN ATOMIC / END frame, the RETURN keyword and comments.
		/// </summary>
		private string ExtractReturnStatement()
		{
			// An absent editor gives an empty body.
			string body = "";
			if (SqlBodyView != null)
			{
				body = SqlBodyView.GetText();
			}

			string upperBody = body.ToUpper();
			// Searched in an upper-cased copy, so case does not matter, but the label must match
			// exactly with single spaces; only its first occurrence, 16 characters, is removed.
			int beginIndex = upperBody.IndexOf("F1: BEGIN ATOMIC");
			if (beginIndex > -1)
			{
				body = body.Remove(beginIndex, 16);
			}

			upperBody = body.ToUpper();
			// The last END anywhere in the text is removed, 3 characters.
			int endIndex = upperBody.LastIndexOf("END");
			if (endIndex > -1)
			{
				body = body.Remove(endIndex, 3);
			}

			upperBody = body.ToUpper();
			// The first RETURN and the one character after it, 7 characters in all, are removed;
			// the body is expected to contain RETURN.
			int returnIndex = upperBody.IndexOf("RETURN");
			body = body.Remove(returnIndex, 7);

			string result = "";
			int position = 0;
			int commentIndex = 0;
			// Keeps text up to each -- and skips everything up to and including the next newline.
			// commentIndex becomes commentIndex + 1 and so cannot be -1 there; the loop ends when
			// position passes the end, or once no -- is left and the tail has been appended.
			while (position < body.Length && commentIndex != -1)
			{
				commentIndex = body.IndexOf("--", position);
				if (commentIndex == -1)
				{
					result += body.Substring(position, body.Length - position);
				}
				else
				{
					result += body.Substring(position, commentIndex - position);
					position = commentIndex = commentIndex + 1;

					// skip the rest of the comment line
					while (position < body.Length && !body[position].ToString().Equals("\n"))
					{
						position++;
					}
					position++;
				}
			}

			// For the table template from UpdateOutStatements the result is the CR LF left by the
			// removed BEGIN line, then SELECT NAME, CREATOR, TYPE, CTIME FROM SYSIBM.SYSTABLES;
			// and a final CR LF. The three header lines and the lone -- line are gone.
			return result;
		}

		/// <summary>
		/// Tells whether the server of the connection accepts a precision for timestamps.
		/// </summary>
		private bool SupportsTimestampPrecision()
		{
			// Returns false when there is no connection or no connection instance.
			FunctionObject procedureObj = this.ParentDesigner.InputObject as FunctionObject;
			DataConn port = procedureObj.Parent as DataConn;

			if (port == null || port.VsConnInst == null)
				return false;

			// The three platform names listed, compared ignoring case, never report timestamp
			// precision, nor does the invariant name paired with that provider assembly name.
			if (string.Compare(port.VsConnInst.DataConn.DbPlatformName, "IDS/UNIX64", true) == 0 ||
				string.Compare(port.VsConnInst.DataConn.DbPlatformName, "Informix", true) == 0 ||
				string.Compare(port.VsConnInst.DataConn.DbPlatformName, "IDS", true) == 0)
				return false;

			if (string.Compare(port.VsConnInst.DataConn.InvariantName, "IBM.Data.Informix", true) == 0 &&
				((ExtensionBase)port.VsConnInst.VsProviderInst).AssemblyName.Trim().Equals("IfxCommonProvider"))
				return false;

			// Opens the connection if it is closed and leaves it open; DbConnection.ServerVersion
			// needs an open connection.
			DbConnection connection = port.VsConnInst.DbConnectionInst;
			if (connection.State == ConnectionState.Closed)
			{
				connection.Open();
			}

			int major = 0;
			int minor = 0;
			// The version is parsed before the platform branches but is used only for UW.
			UIUtilities.getDBMajorMinorVersion(connection.ServerVersion, out major, out minor);

			// OS390 asks the provider whether the feature named below is supported, casting the
			// connection to the provider's connection type.
			if (string.Compare(port.VsConnInst.DataConn.DbPlatformName, "OS390", true) == 0)
			{
				return VSProviderFactory.isZOSFeatureSupported((DB2Connection)connection,
					ProviderFeature.CREATE_PROCEDURE_ZOS17.ToString().ToUpper());
			}

			// Any platform other than UW answers false. UW needs at least 9.7: 9.5 gives false,
			// while 9.7 and 10.1 give true.
			if (string.Compare(port.VsConnInst.DataConn.DbPlatformName, "UW", true) != 0)
				return false;

			if (major < 9 || (major == 9 && minor < 7))
				return false;

			return true;
		}

		private void ObjectOutputTypeControl_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Re-selecting the current output type changes nothing.
			if (PreviousOutputType.Equals(this.fnwNameWidget.ObjectOutputTypeControl.Text))
			{
				return;
			}
			// The grid's output type is set only when it differs from the box.
			if (!this.fnwNameWidget.ObjectOutputTypeControl.Text.Equals(ReturnTypeSection.returnTypeGridWidget1.outputType))
			{
				ReturnTypeSection.returnTypeGridWidget1.setOutputType(fnwNameWidget.ObjectOutputTypeControl.Text);
			}
			((StoredProcedureDesigner)ScriptState).OutPutType = fnwNameWidget.ObjectOutputTypeControl.Text;
			// A type change replaces whatever the user wrote in the body with the default template
			// for that type; import is offered only for table output.
			if (fnwNameWidget.ObjectOutputTypeControl.Text.Equals(CNLS.loadString("WIS_UDF_OUT_SCALAR_TYPE")))
			{
				UpdateOutStatements(ScalarDefaultSource);
				ReturnTypeSection.returnTypeGridWidget1.btnImport.Visible = false;
			}
			else
			{
		        UpdateOutStatements(TableDefaultSource);
				ReturnTypeSection.returnTypeGridWidget1.btnImport.Visible = true;
			}
			// Only LUW rebuilds the return grid at once from the new template; other platforms
			// keep their rows.
			if (((StoredProcedureDesigner)ScriptState).LUW)
			{
				DiscoverRtnTypes();
			}
			// Recorded last, so the next selection is compared against this one.
			PreviousOutputType = fnwNameWidget.ObjectOutputTypeControl.Text;
		}

		/// <summary>
		/// Update the "out" statements
		/// </summary>
		private void UpdateOutStatements(string source)
		{
			// Builds the frame ExtractReturnStatement later removes: dashed comment lines, the F1:
			// BEGIN ATOMIC label, a lone --, the source with a semicolon added, and END.
			// ScalarDefaultSource yields the line RETURN SELECT COUNT(*) FROM SYSIBM.SYSTABLES AS
			// TABLES; for example.
			string newSPEnvSection = "------------------------------------------------------------------------\r\n" +
									 "-- User Defined Function \r\n" +
									 "------------------------------------------------------------------------\r\n" +
									 "F1: BEGIN ATOMIC\r\n" +
									 "--\r\n" +
									source + ";\r\n" +
									"END";
			// Without an editor the body stays as it is.
			if (SqlBodyView != null)
			{
				this.SqlBodyView.SetText(newSPEnvSection);
			}
		}

		private string GetInitialSQLType(System.Data.DataRow iRow)
		{
			// Reads the row's ProviderType column as the provider's type enum and returns its
			// name; the cast throws if the column holds another type.
			return ((DB2Type)iRow["ProviderType"]).ToString();
		}

		/// <summary>
		/// Returns the statement from its first comment on when a RETURN keyword follows that comment.
		/// </summary>
		/// <param name="sqlprocedureStatement"></param>
		/// <returns></returns>
		public String StripReturnPrefix(String sqlprocedureStatement)
		{
			// Finds the first "RETURN " (with its trailing space) and the first -- ignoring case.
			// For "abc -- x\nRETURN 1" the comment is at 4 and RETURN at 9, so "abc " is dropped.
			// Text with no comment, no "RETURN ", or RETURN before the comment comes back
			// unchanged.
			string strCapText = sqlprocedureStatement.ToUpper();

			int index = strCapText.IndexOf(@"RETURN ");
			int indexComment = strCapText.IndexOf(@"--");

			if (index > indexComment && indexComment != -1)
			{
				return sqlprocedureStatement.Substring(indexComment);
			}

			return sqlprocedureStatement;
		}

		/// <summary>
		/// Removes the leading word of each comma separated entry of a column list
		/// and returns the remaining parts.
		/// </summary>
		/// <param name="icreatesql"></param>
		/// <returns></returns>
		public string ParseColumnList(string icreatesql)
		{
			// For "A INT, B VARCHAR(10)" the piece "A INT," becomes "INT," and "B VARCHAR(10)"
			// becomes "VARCHAR(10)", giving " INT, VARCHAR(10)" with a leading space. Commas stay
			// attached to their piece.
			int counter = 0;
			string currentColumn = "";
			string outputReturnSql = "";
			int commaIndex = 0;

			while (commaIndex != -1)
			{
				commaIndex = icreatesql.IndexOf(",", counter);

				if (commaIndex == -1)
				{
					currentColumn = icreatesql.Substring(counter).Trim();
				}
				else
				{
					currentColumn = icreatesql.Substring(counter, commaIndex + 1 - counter).Trim();
				}

				// A piece with no space keeps all its text, since IndexOf gives -1 and nothing is
				// removed.
				currentColumn = currentColumn.Remove(0, currentColumn.IndexOf(" ") + 1);
				outputReturnSql = outputReturnSql + " " + currentColumn;
				// After the last piece commaIndex is -1, which ends the loop.
				counter = commaIndex + 1;
			}

			return outputReturnSql;
		}

		/// <summary>
		/// Sender and event arguments are ignored; each notification simply asks LoadParameters to
		/// run.
		/// </summary>
		public void OnScriptUpdated(object sender, IBM.Data.Tools.GUI.Designers.IBMVSScriptEventArgs e)
		{
			LoadParameters();
		}

		/// <summary>
		/// Hooked to the parameter section's collapse/expand button in SetupEditor.
		/// </summary>
		public void OnRefreshParameters(object sender, EventArgs e)
		{
			LoadParameters();
		}

		#region Get the values out of the GUI

		/// <summary>
		/// Fills the parameter grid from the original function object.
		/// </summary>
		public void LoadParameters()
		{
			// Runs once per designer: ViewsCreated[0] lives on the FunctionDesigner and is set at
			// the end even when loading failed, so later calls return here.
			if (((FunctionDesigner)this.ParentDesigner).ViewsCreated[0])
				return;

			try
			{
				// A clone of the original input object is listed, so the grid shows the parameters
				// as they were loaded, not later edits to InputObject.
				FunctionObject procedureObj = (FunctionObject)this.ParentDesigner.OriginalInputObject.Clone();
				VSTrace.EnterIf(VSTrace.GetTraceSwitch(VSComponent.GENERATOR).TraceInfo);

				// Cell events are muted while clearing, as in FromObject.
				ParametersSection.paramGridWidget.SkipEnterCell_And_AfterRowColChange = true;
				ParametersSection.paramGridWidget.gridColumns.ClearAll(GridControlWidget.CLEAR_OPTION.CLEAR_DATASOURCE);
				ParametersSection.paramGridWidget.SkipEnterCell_And_AfterRowColChange = false;

				IEnumerator _iRows = procedureObj.getParmList().Keys.GetEnumerator();
				UDFParamProperties propDescriptor = null;
				ParameterObject param;
				while(_iRows.MoveNext())
				{
					param = procedureObj.getParmList()[_iRows.Current] as ParameterObject;
					
					propDescriptor = null ;

					if (procedureObj != null)
					{
						propDescriptor = procedureObj.CreateParamProperties() as UDFParamProperties;
					}
					propDescriptor.ContainedObject = (IParameter)param;
					// Field enabling is skipped per row and done once after the loop, only for the
					// last row's data type.
					ParametersSection.paramGridWidget.skipEnableDisableCall = true;
					ParametersSection.paramGridWidget.AddGridRow(propDescriptor);
					ParametersSection.paramGridWidget.skipEnableDisableCall = false;
				}

				if (propDescriptor != null)
				{
					ParametersSection.paramGridWidget.EnableDisableFields(propDescriptor.DataType);
				}
			}
			catch (Exception exc)
			{
				VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.GENERATOR).TraceError, exc.StackTrace);
				VsaiDB2Trace.FncData(129, 1, exc.StackTrace);
			}

			((FunctionDesigner)this.ParentDesigner).ViewsCreated[0] = true;
		}
		#endregion

		protected override void Dispose(bool disposing)
		{
			// The designer container is disposed only on an explicit Dispose, then the base class
			// releases the rest.
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Creates the four sections and stacks them: name at (51,3), parameters at y 231, return
		/// types at y 800, body at y 1100, in a view 1400 high. Their Initialize calls come later
		/// in InitializeWidgets.
		/// </summary>
		private void InitializeComponent()
		{
			this.fnwNameWidget = new IBM.Data.Tools.Widgets.FunctionNameWidget();
			this.ParametersSection = new IBM.Data.Tools.GUI.Designers.SP.SPParamWidget();
			this.sceBody = new IBM.Data.Tools.GUI.Designers.IBMVSIDECodeEditor();
			this.ReturnTypeSection = new ReturnTypeWidget();
			this.SuspendLayout();
			// 
			// fnwNameWidget
			// 
			this.fnwNameWidget.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.fnwNameWidget.AutoScroll = true;
			this.fnwNameWidget.AutoSize = true;
			this.fnwNameWidget.CodeGenerator = null;
			this.fnwNameWidget.CollapseExpandButton = null;
			this.fnwNameWidget.DataConnectionXML = null;
			this.fnwNameWidget.ExpandInitially = true;
			this.fnwNameWidget.IncludeConnectionXML = true;
			this.fnwNameWidget.Location = new System.Drawing.Point(51, 3);
			this.fnwNameWidget.MasterModelDOM = null;
			this.fnwNameWidget.Mode = IBMVSCodeGenerator.CodeGeneratorMode.DataToGUICreate;
			this.fnwNameWidget.ModelDOMXpath = null;
			this.fnwNameWidget.Name = "FunctionNameWidget1";
			this.fnwNameWidget.ObjectComment = "";
			this.fnwNameWidget.ObjectComment_Label = "";
			this.fnwNameWidget.ObjectExternalName_Label = "";
			this.fnwNameWidget.ObjectName = "";
			this.fnwNameWidget.ObjectName_Label = "";
			this.fnwNameWidget.ObjectOutputType_Label = "";
			this.fnwNameWidget.ObjectRefClauseWidget_Label = "";
			this.fnwNameWidget.ObjectRoutineModifier_Label = "";
			this.fnwNameWidget.ObjectSchema = "";
			this.fnwNameWidget.ObjectSchema_Label = "";
			this.fnwNameWidget.ObjectSpecificName = "";
			this.fnwNameWidget.ObjectSpecificName_Label = "";
			this.fnwNameWidget.OriginalMasterModelDOM = null;
			this.fnwNameWidget.Sectionlize = true;
			this.fnwNameWidget.Size = new System.Drawing.Size(416, 198);
			this.fnwNameWidget.TabIndex = 0;
			this.fnwNameWidget.UIManager = null;
			this.fnwNameWidget.Value = null;
			this.fnwNameWidget.XMLManagerRootTagName = "OBJECT_NAME_WIDGET";
			// 
			// ParametersSection
			// 
			this.ParametersSection.AutoSize = true;
			this.ParametersSection.AutoValidate = System.Windows.Forms.AutoValidate.EnableAllowFocusChange;
			this.ParametersSection.CodeGenerator = null;
			this.ParametersSection.CollapseExpandButton = null;
			this.ParametersSection.DataConnectionXML = null;
			this.ParametersSection.ExpandInitially = false;
			this.ParametersSection.IncludeConnectionXML = true;
			this.ParametersSection.Location = new System.Drawing.Point(3, 231);
			this.ParametersSection.MasterModelDOM = null;
			this.ParametersSection.Mode = IBMVSCodeGenerator.CodeGeneratorMode.DataToGUICreate;
			this.ParametersSection.ModelDOMXpath = null;
			this.ParametersSection.Name = "fnParamWidge1";
			this.ParametersSection.OriginalMasterModelDOM = null;
			this.ParametersSection.Sectionlize = true;
			this.ParametersSection.Size = new System.Drawing.Size(579, 283);
			this.ParametersSection.TabIndex = 2;
			this.ParametersSection.UIManager = null;
			this.ParametersSection.Value = null;
			this.ParametersSection.XMLManagerRootTagName = "IBM_VS_WIDGET_MANAGER";
			// 
			// sceBody
			// 
			this.sceBody.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.sceBody.CodeGenerator = null;
			this.sceBody.CollapseExpandButton = null;
			this.sceBody.DataConnectionXML = null;
			this.sceBody.ExpandInitially = true;
			this.sceBody.IncludeConnectionXML = true;
			this.sceBody.Location = new System.Drawing.Point(3, 1100);
			this.sceBody.MasterModelDOM = null;
			this.sceBody.Mode = IBMVSCodeGenerator.CodeGeneratorMode.DataToGUICreate;
			this.sceBody.ModelDOMXpath = null;
			this.sceBody.Name = "ibmvsideCodeEditor1";
			this.sceBody.OriginalMasterModelDOM = null;
			this.sceBody.Sectionlize = true;
			this.sceBody.Size = new System.Drawing.Size(400, 214);
			this.sceBody.TabIndex = 3;
			this.sceBody.UIManager = null;
			this.sceBody.Value = null;
			this.sceBody.XMLManagerRootTagName = "IBM_VS_WIDGET_MANAGER";
			// 
			// ReturnTypeSection
			// 
			this.ReturnTypeSection.AutoSize = true;
			this.ReturnTypeSection.AutoValidate = System.Windows.Forms.AutoValidate.EnableAllowFocusChange;
			this.ReturnTypeSection.CodeGenerator = null;
			this.ReturnTypeSection.CollapseExpandButton = null;
			this.ReturnTypeSection.DataConnectionXML = null;
			this.ReturnTypeSection.ExpandInitially = false;
			this.ReturnTypeSection.IncludeConnectionXML = true;
			this.ReturnTypeSection.Location = new System.Drawing.Point(11, 800);
			this.ReturnTypeSection.MasterModelDOM = null;
			this.ReturnTypeSection.Mode = IBMVSCodeGenerator.CodeGeneratorMode.DataToGUICreate;
			this.ReturnTypeSection.ModelDOMXpath = null;
			this.ReturnTypeSection.Name = "fnReturnTypeWidget1";
			this.ReturnTypeSection.OriginalMasterModelDOM = null;
			this.ReturnTypeSection.Sectionlize = true;
			this.ReturnTypeSection.Size = new System.Drawing.Size(579, 283);
			this.ReturnTypeSection.TabIndex = 2;
			this.ReturnTypeSection.UIManager = null;
			this.ReturnTypeSection.Value = null;
			this.ReturnTypeSection.XMLManagerRootTagName = "IBM_VS_WIDGET_MANAGER";
			// 
			// FunctionMainView
			// 
			this.Controls.Add(this.fnwNameWidget);
			this.Controls.Add(this.ParametersSection);
			this.Controls.Add(this.ReturnTypeSection);
			this.Controls.Add(this.sceBody);
			this.Name = "FunctionMainView";
			this.Size = new System.Drawing.Size(667, 1400);
			this.Load += new System.EventHandler(this.FunctionMainView_Load);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		/// <summary>
		/// Load handler wired in InitializeComponent; it does nothing.
		/// </summary>
		private void FunctionMainView_Load(object sender, System.EventArgs e)
		{
		}
    }
}
