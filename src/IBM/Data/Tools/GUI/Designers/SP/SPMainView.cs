/*
 * Hosts the stored procedure designer's main page: an identification widget, a parameter grid
 * widget, an OS390 option property widget and a code editor for the procedure body. FromObject
 * loads a RoutineObject into these widgets and the editor, and ToObject writes them back, but only
 * after a load has finished, because isNewProcedure is set while loading. On OS390 connections the
 * procedure type chosen in the identification widget decides whether the option properties are
 * editable and which debug modes are offered. A preview run copies the full source into
 * serializedBody, attaches the procedure header to the body in the editor and makes the editor
 * read-only; stopping the run detaches the header again and clears that state. Alt key
 * combinations move focus to a section whose localized title contains the matching mnemonic.
 */
using System;
using System.Xml;
using System.Diagnostics;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using IBM.Data.Tools.Utilities.Common;
using IBM.Data.Tools.Widgets;
using IBM.Data.Tools.IBMObjects;
using IBM.Data.Tools.Provider.Common;
using IBM.Data.Tools.db2vcmui.nongui;


namespace IBM.Data.Tools.GUI.Designers.SP
{
	/// <summary>
	/// Main view of the stored procedure designer.
	/// </summary>
	public class SPMainView : ScriptCodeEditorView
	{
		// Whether the connection keeps the IDs of the body in the source
		private bool isIdsSourceSupported;
		// holds the 390 IDs of the body of the SP
		private string savedIDS;
		/// <summary>
		/// Container for the designer-created components; imageList1 is created in it, and Dispose
		/// releases it.
		/// </summary>
		private System.ComponentModel.IContainer components;

        /// <summary>
        /// ProcedureSession of the parent SPDesigner, set in InitializeWidgets; its OS390 and IDS
        /// flags decide which widgets are wired and which debugging rules apply.
        /// </summary>
        private StoredProcedureDesigner mainDesigner;

		/// <summary>
		/// Assigned by no code in this class.
		/// </summary>
		internal DB2SQLParserAnalyzer SqlParserAnalyzer;

		
		/// <summary>
		/// Image 0 is set as the toolbar image in InitializeWidgets, but the stored procedure image
		/// replaces it later in the same method.
		/// </summary>
		private System.Windows.Forms.ImageList imageList1;

		/// <summary>
		/// Body editor section; its Name is the key used with GetCodeEditor to reach the underlying
		/// CodeView.
		/// </summary>
		private IBMVSIDECodeEditor spBody;
		private SpIdentificationWidget spIdWidget;
		/// <summary>
		/// CodeView found in InitializeWidgets by the body section's name; ToObject reads the body
		/// from it and skips the body when it is null.
		/// </summary>
		internal CodeView bodyCodeView;
		/// <summary>
		/// True while FromObject is loading, so ToObject returns at once and widget events raised
		/// during the load write nothing back; if FromObject throws before it resets the flag, it
		/// stays true.
		/// </summary>
		internal bool isNewProcedure;

		// The properties sections of CL 390 widget
		private PropertyControlWidget propertyWidget;
		// A Widget to Manage the parameters Columns
		public SPParamWidget ParameterWidget;
		//
		// The 390 option properties class
		private OS390SPOptionProperties OS390PropertyClass;
        // full source of the procedure while the header is attached
        private string serializedBody;
		/// <summary>
		/// Builds the child controls first, then names the XML root tag used by the view's XML
		/// manager.
		/// </summary>
		public SPMainView()
		{
            InitializeComponent();

            XMLManagerRootTagName = "SP_MAIN_VIEW_ROOT";
		}

        /// <summary>
        /// Wires the child widgets to this view and hooks their events; the parent designer must be
        /// an SPDesigner, because otherwise the next dereference throws and the catch only traces
        /// it, leaving the view partly wired.
        /// </summary>
        protected override void InitializeWidgets( IBMVSWidgetManager ParentWidget, string XMLBaseDOMPath )
        {
            try
            {
                SPDesigner spParentDesigner = ParentDesigner as SPDesigner;
                mainDesigner = spParentDesigner.ProcedureSession;
                // Must run after the body section exists (from InitializeComponent), because the
                // editor is looked up by that section's name.
                bodyCodeView = base.GetCodeEditor(spBody.Name);
                this.spIdWidget.Initialize(this, null);
                this.ParameterWidget.Initialize(this, null);

                // Initially expand all widgets.
                spIdWidget.ExpandInitially = true;
                base.ToolbarActivateImage = imageList1.Images[0]; 

                // Adding HOOKS to the complex widgets
                spIdWidget.ModifySignatureEvent += new
                    SpIdentificationWidget.ModifySignatureHandler(this.Designer_ObjectHasBeenSet);
                // Debug mode changes are hooked, but the handler is empty; procedure type changes
                // re-run GrayedAndUnGrayed.
                spIdWidget.OnDebugModeChangedHandler += new SpIdentificationWidget.DebugModeChangedDelegate(this.onDebugModeChanged);
                spIdWidget.OnProcedureTypeChangedHandler += new SpIdentificationWidget.ProcedureTypeChangedDelegate(this.onProcedureTypeChanged);
                // Param Widget
                ParameterWidget.OnParamChange += new SPParamWidget.ParamChangeHandler(this.Designer_ObjectHasBeenSet);
                // Removing or moving a parameter row calls the grid's own ModifySignature, so the
                // signature follows the new parameter order.
                ParameterWidget.paramGridWidget.OnAfterRemoveGridRowHandler +=
                    new ColumnsGridWidget.AfterRemoveGridRowEventHandler(this.ParameterWidget.paramGridWidget.ModifySignature);
                ParameterWidget.paramGridWidget.OnAfterMoveUpButtonClicked +=
                    new ColumnsGridWidget.AfterMoveUpEventHandler(this.ParameterWidget.paramGridWidget.ModifySignature);
                ParameterWidget.paramGridWidget.OnAfterMoveDownButtonClicked +=
                    new ColumnsGridWidget.AfterMoveDownEventHandler(this.ParameterWidget.paramGridWidget.ModifySignature);

                // Set the Widget to be expanded initially
                ParameterWidget.ExpandInitially = true;

                // The option property widget is initialized and hooked only for OS390; on other
                // platforms it keeps the values set in InitializeComponent.
                if (mainDesigner.OS390)
                {
                    this.propertyWidget.Initialize(this, null);
                    this.propertyWidget.SelectedItemValueChanged +=
                        new PropertyControlWidget.SelectValueEventHandler(this.onSelectedValueChanged);
                    this.spIdWidget.Size = new System.Drawing.Size(342, 186);
                }

                // Overrides the image set from imageList1 above, so this stored procedure image is
                // the one that stays.
                base.ToolbarActivateImage = DB2DesignerGraphics.GetStoredProcedureImage();
            }
            catch (Exception e)
            {
                // Errors are logged with their stack trace and not rethrown, so the designer opens
                // even if wiring failed.
                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.NonGUIDesigner).TraceError, e.StackTrace);
                VsaiDB2Trace.FncData(142, 1, e.StackTrace);
            }
		}

        /// <summary>
        /// When the 390 server type is defined this method is called to set the input object into 
        /// the 390 specific property widget 
        /// </summary>
        /// <param name="node"></param>
        private void onSelect(XmlNode node)
        {
            // Loads an XML node into the OS390 option properties and redraws the widget; the
            // property class is read as the version 7 type when the connection is OS390
            // DB_VERSION_7, and as the general type otherwise.
            OS390SPOptionProperties optionProperties = null;
            try
			{
                RoutineObject spObject = ParentDesigner.InputObject as RoutineObject;
                DataConn conn = spObject.Parent as DataConn;
                if (conn.DbPlatformName.Equals("OS390") && conn.DbPlatformVersion.Equals("DB_VERSION_7"))
                {
                    optionProperties = propertyWidget.PropertyClass as OS390SPOptionPropertiesV7;
                }
                else
                {
                    optionProperties = propertyWidget.PropertyClass as OS390SPOptionProperties;
                }

                // If PropertyClass is not of the expected type, the cast yields null and the node
                // is ignored.
                if (optionProperties != null)
                {
                    optionProperties.InitializeTheProperties(node);
                    propertyWidget.RefreshProperty();
                }
			}
            catch (Exception e)
            {
                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.NonGUIDesigner).TraceError, e.StackTrace);
                VsaiDB2Trace.FncData(143, 1, e.StackTrace);
            }
        }

	    /// <summary>
	    /// Subscribed in InitializeWidgets for OS390, but does nothing.
	    /// </summary>
	    private void onSelectedValueChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Backed by m_sqlAnalyzer; the setter stores the analyzer without checking it.
        /// </summary>
        public override ISqlAnalyzer Analyzer
		{
			get 
			{
				return m_sqlAnalyzer; 
			}
			set 
			{ 
				m_sqlAnalyzer = value; 
			}
		}

        /// <summary>
        /// Decides whether import/execute and the debugging option are offered
        /// </summary>
        /// <param name="addImportAndExecuteSupport"></param>
        /// <param name="ShowDebuggingOption"></param>
        public void ResetFeaturesVisibilities(out bool addImportAndExecuteSupport, out bool ShowDebuggingOption)
        {
            // Both outputs start true; this method never clears addImportAndExecuteSupport, only
            // ShowDebuggingOption.
            addImportAndExecuteSupport = true;
            ShowDebuggingOption = true;
            RoutineObject spObject = ParentDesigner.InputObject as RoutineObject;
            // With no RoutineObject input or no DataConn parent, debugging is hidden and nothing
            // else is checked.
            DataConn conn = (spObject != null) ? spObject.Parent as DataConn : null;

            if (conn == null)
            {
                ShowDebuggingOption = false;
                return;
            }

            // Where the provider supports procedure debugging, an empty schema box hides the debug
            // option.
            if (conn.VsConnInst.ListOfFeatures.IsFeatureSupported(ProviderFeature.StoredProcedure_Debug)
                && spIdWidget.SchemaConnComboBox.SchemaBoxComboBox.Text.Trim().Length == 0)
            {
                ShowDebuggingOption = false;
            }

            // OS390 and IDS return here, so the specific name check below applies only to other
            // platforms.
            if (mainDesigner.OS390)
            {
                return;
            }

            if (mainDesigner.IDS)
            {
                return;
            }

            // On other platforms debugging also needs a non-blank specific name, e.g. "   " trims
            // to length 0 and hides it.
            if (spIdWidget.SpecificNameTextBox.Text.Trim().Length == 0)
            {
                ShowDebuggingOption = false;
            }
        }

        /// <summary>
        /// Returns both flags true when the identification widget is missing; a debug mode of
        /// DISALLOW turns both off; any other mode defers to ResetFeaturesVisibilities.
        /// </summary>
        public void ResetAddImportAndExecuteSupport(out bool addImportAndExecuteSupport, out bool showDebuggingOption)
        {
            addImportAndExecuteSupport = true;
            showDebuggingOption = true;

            if (spIdWidget == null)
            {
                return;
            }

            if (!spIdWidget.DebugModeComboBox.Text.Equals(DebugRoutine.DebugModeOptions.DISALLOW.ToString()))
            {
                this.ResetFeaturesVisibilities(out addImportAndExecuteSupport, out showDebuggingOption);
                return;
            }

            addImportAndExecuteSupport = false;
            showDebuggingOption = false;
        }

        /// <summary>
        /// Makes the build options read only, and editable again for external procedures
        /// </summary>
        public void EnableFeatureProperties()
        {
            // Sets which OS390 build options the user may edit, based on the procedure type stored
            // in the input object.
            OS390SPOptionProperties optionProperties = null;
            try
            {
                VSTrace.EnterIf(VSTrace.GetTraceSwitch(VSComponent.NonGUIDesigner).TraceInfo);
                RoutineObject spObject = ParentDesigner.InputObject as RoutineObject;
                DataConn conn = spObject.Parent as DataConn;

                if (conn.DbPlatformName.Equals("OS390") && conn.DbPlatformVersion.Equals("DB_VERSION_7"))
                {
                    optionProperties = propertyWidget.PropertyClass as OS390SPOptionPropertiesV7;
                }
                else
                {
                    optionProperties = propertyWidget.PropertyClass as OS390SPOptionProperties;
                }

                if (optionProperties == null)
                {
                    return;
                }

                // The command list is built only on first use; later calls reuse it.
                if (optionProperties.PropertyCommands.Count == 0)
                {
                    optionProperties.AddPropertyCommands();
                }

                // A provider without program language maintenance forces the procedure type box to
                // the external type and enables it.
                if ((conn != null) && (conn.VsConnInst != null) &&
                    !conn.VsConnInst.ListOfFeatures.IsFeatureSupported(ProviderFeature.StoredProcedure_ProgramLanguageMaintenance))
                {
                    spIdWidget.SetProcedureTypeEnabled(true);
                    spIdWidget.ProcedureTypeComboBox.Text = CNLS.loadString("OS390_EXTERNAL");
                }

                // These twelve option names are the ones locked or unlocked together; names absent
                // from PropertyCommands are skipped.
                string[] buildOptions = new string[]
                {
                    "BindOptions", "BuildOwner", "BuildUtility", "CompileOptions",
                    "LinkOptions", "PreCompileOptions", "PreLinkOptions", "RuntimeOptions",
                    "ExternalUtility", "StayResident", "Collid", "ExternalName"
                };

                // Every listed option is made read-only first, so any type other than external
                // leaves them locked.
                foreach (string option in buildOptions)
                {
                    if (optionProperties.PropertyCommands.Contains(option))
                    {
                        optionProperties.PropertyCommands[option].ReadOnly = true;
                    }
                }

                // Checks the type stored in the object's OS390 options, not the combo box, and
                // ignores case: "external" matches "EXTERNAL", which unlocks all twelve options
                // again.
                if (string.Compare(spObject.GetOS390Options().GetProcedureType(), CNLS.loadString("OS390_EXTERNAL"), true) == 0)
                {
                    foreach (string option in buildOptions)
                    {
                        if (optionProperties.PropertyCommands.Contains(option))
                        {
                            optionProperties.PropertyCommands[option].ReadOnly = false;
                        }
                    }
                }

                propertyWidget.RefreshProperty();
            }
            catch (Exception e)
            {
                // Failures are traced only; the exit trace below still runs because it sits after
                // the catch.
                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.NonGUIDesigner).TraceError, e.StackTrace);
            }

            VSTrace.ExitIf(VSTrace.GetTraceSwitch(VSComponent.NonGUIDesigner).TraceInfo);
        }

		/// <summary>
		/// Overriden method to do the Serialization
		/// </summary>
		public override void ToXML()
		{
            // No serialization, everything is coming from differently serialized objects.
		}

		/// <summary>
		/// Nothing is read back from XML; state comes from the routine object through FromObject.
		/// </summary>
		public override void FromXML()
		{
		}

		/// <summary>
		/// Sets localized captions; Accesselize copies these captions into accessible names, so
		/// this must run first for those names to be set.
		/// </summary>
		public override void NLSize()
		{
			spBody.TitleCaption			= CNLS.loadString("SP_PROC_BODY");
			ParameterWidget.TitleCaption	= CNLS.loadString("SP_PARAM_SECTION_TITLE");
			propertyWidget.TitleCaption =
				CNLS.loadString("OS390_OPTIONS_SECTION");
			DesignerTitle				= CNLS.loadString("SP_MAIN_VIW_TITLE");
		}

		/// <summary>
		/// The Accessiblty
		/// </summary>
		public override void Accesselize()
		{
			// Each child sets up its own accessibility before the names below are copied from
			// their title captions.
			spIdWidget.Accesselize();
			ParameterWidget.Accesselize();
			spBody.Accesselize();
			
			//Set the name and desc to the titles of the controls
			ParameterWidget.AccessibleName			= ParameterWidget.TitleCaption;
			ParameterWidget.AccessibleDescription		= ParameterWidget.TitleCaption;
			spBody.AccessibleName					= spBody.TitleCaption;
			spBody.AccessibleDescription			= spBody.TitleCaption;
			propertyWidget.AccessibleName			= propertyWidget.TitleCaption;
			propertyWidget.AccessibleDescription	= propertyWidget.TitleCaption;
		}
		/// <summary>
		/// Overriden method to initialize the view
		/// </summary>
		public override void FromObject(Core InputObject)
		{
			// Loads the routine into the widgets; isNewProcedure blocks ToObject until loading is
			// done.
			VSTrace.EnterIf(VSTrace.GetTraceSwitch(VSComponent.NonGUIDesigner).TraceInfo);

			try
			{
                isNewProcedure = true;
                RoutineObject spObject = InputObject as RoutineObject;
                object[] userData = ParentDesigner.UserData;

                // When the designer passes at least three user data items and the object has a
                // blank name, the third item becomes the name, e.g. {a, b, "PROC1"} gives the name
                // "PROC1".
                if (userData != null && userData.Length >= 3)
                {
                    if (spObject.Name == null || spObject.Name.Trim().Length == 0)
                    {
                        spObject.Name = (string)userData[2];
                    }
                }

                // this must be called before ranning the object on the widget
                spIdWidget.LoadFromObject(spObject);

                // The body is pushed into the editor only when it differs from the editor text;
                // the DebugRoutine cast throws if the input is not one, and the catch below
                // handles it.
                CodeView codeEditor = base.GetCodeEditor(spBody.Name);
                if (codeEditor != null && codeEditor.GetText() != ((DebugRoutine)spObject).GetBody())
                {
                    codeEditor.SetText(((DebugRoutine)spObject).GetBody());
                }

                // After a failed script the parameter grid is filled again from the object.
                if (((SPDesigner)ParentDesigner).ScriptFailed)
                {
                    ParameterWidget.PopulateParameterGrid(spObject);
                }

                // Loading is complete; ToObject may now write changes back.
                isNewProcedure = false;
                DataConn conn = spObject.Parent as DataConn;
                // Stored for dynamicallyManageCodeViewDisplayset, which chooses between the IDS
                // path and header insertion.
                isIdsSourceSupported = conn.VsConnInst.ListOfFeatures.IsFeatureSupported(ProviderFeature.StoredProcedure_SourceIDs);
			}
			catch (Exception exp)
			{
                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.NonGUIDesigner).TraceError, exp.StackTrace);
			}

            VSTrace.ExitIf(VSTrace.GetTraceSwitch(VSComponent.NonGUIDesigner).TraceInfo);
		}

		/// <summary>
		/// Writes identification, parameters, body and OS390 options back into the output object,
		/// in that order.
		/// </summary>
		public override void ToObject(Core OutputObject)
		{
			VSTrace.EnterIf(VSTrace.GetTraceSwitch(VSComponent.NonGUIDesigner).TraceInfo);

            if (isNewProcedure)
            {
                return;
            }

            RoutineObject spObject = OutputObject as RoutineObject;

			try
			{
                // A null or non-RoutineObject output makes these calls throw; the catch traces it
                // and writes nothing further.
                spIdWidget.SaveToObject(spObject);
                ParameterWidget.SaveParameterGrid(spObject);

                if (bodyCodeView != null)
                {
                    SPDesigner spDesigner = ParentDesigner as SPDesigner;
                    // While debugging, the editor may hold the attached header, so the body is
                    // taken from the saved IDS text when the object has IDS text and savedIDS is
                    // set, otherwise cut out of the editor text with LocateSPBody.
                    if (spDesigner != null && spDesigner.IsDebugRunning())
                    {
                        if (spObject.GetIdsText() != null && spObject.GetIdsText().Length > 0 && savedIDS != null)
                        {
                            ((DebugRoutine)spObject).SetBody(savedIDS);
                        }
                        else
                        {
                            ((DebugRoutine)spObject).SetBody(IBMVSDesignerUtilities.LocateSPBody(bodyCodeView.GetText()));
                        }
                    }
                    else
                    {
                        ((DebugRoutine)spObject).SetBody(bodyCodeView.GetText());
                    }
                }

                // The version 7 property class is expected for OS390 DB_VERSION_7; when the cast
                // fails the field is null and the object's OS390 options are left unchanged.
                DataConn conn = spObject.Parent as DataConn;
                if (conn.DbPlatformName.Equals("OS390") && conn.DbPlatformVersion.Equals("DB_VERSION_7"))
                {
                    OS390PropertyClass = propertyWidget.PropertyClass as OS390SPOptionPropertiesV7;
                }
                else
                {
                    OS390PropertyClass = propertyWidget.PropertyClass as OS390SPOptionProperties;
                }

                if (OS390PropertyClass != null)
                {
                    spObject.SetOS390Options(OS390PropertyClass.OS390SetupObject);
                }
            }
            catch (Exception e)
			{
                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.NonGUIDesigner).TraceError, e.StackTrace);
			}

            VSTrace.ExitIf(VSTrace.GetTraceSwitch(VSComponent.NonGUIDesigner).TraceInfo);
		}

        #region EnablingDisablingMethods

		/// <summary>
		/// Subscribed to debug mode changes, but does nothing.
		/// </summary>
		private void onDebugModeChanged()
		{
		}

        private void onProcedureTypeChanged()
        {
            this.GrayedAndUnGrayed();
        }

		/// <summary>
		/// Enables or disables PropertyWidget based on the procedure type
		/// and offers the matching DEBUG MODE options
		/// </summary>
		public void GrayedAndUnGrayed()
		{
			// Switches the UI between the external and native OS390 procedure types; any other
			// type text changes nothing past the forced external type.
			try
			{
                RoutineObject spObject = ParentDesigner.InputObject as RoutineObject;
                DataConn conn = spObject.Parent as DataConn;

                if ((conn != null) && (conn.VsConnInst != null) &&
                    !conn.VsConnInst.ListOfFeatures.IsFeatureSupported(ProviderFeature.StoredProcedure_ProgramLanguageMaintenance))
                {
                    spIdWidget.SetProcedureTypeEnabled(true);
                    spIdWidget.ProcedureTypeComboBox.Text = CNLS.loadString("OS390_EXTERNAL");
                }

                string procedureType = spIdWidget.ProcedureTypeComboBox.Text;
                string disableOption = DebugRoutine.DebugModeOptions.DISABLE.ToString();

                // Compared case-sensitively here, unlike EnableFeatureProperties: external enables
                // and expands the option widget, locks the specific name and removes DISABLE from
                // the debug modes.
                if (string.Compare(procedureType, CNLS.loadString("OS390_EXTERNAL"), false) == 0)
                {
                    propertyWidget.Enabled = true;
                    base.Collapse(propertyWidget, false);
                    spIdWidget.SetSpecificNameEnabled(false);

                    if (spIdWidget.DebugModeComboBox.Items.Contains(disableOption))
                    {
                        spIdWidget.DebugModeComboBox.Items.Remove(disableOption);
                    }
                    // Both branches refresh the data types the parameter grid offers, as these
                    // depend on the chosen type.
                    ParameterWidget.paramGridWidget.updateListOfParameterDataTypes();
                }
                else if (string.Compare(procedureType, CNLS.loadString("OS390_NATIVE"), false) == 0)
                {
                    // Native collapses and disables the option widget, unlocks the specific name
                    // and adds DISABLE back once, as the Contains check prevents duplicates.
                    base.Collapse(propertyWidget, true);
                    propertyWidget.Enabled = false;
                    spIdWidget.SetSpecificNameEnabled(true);

                    if (!spIdWidget.DebugModeComboBox.Items.Contains(disableOption))
                    {
                        spIdWidget.DebugModeComboBox.Items.Add(disableOption);
                    }
                    ParameterWidget.paramGridWidget.updateListOfParameterDataTypes();
                }
            }
            catch (Exception e)
			{
                // Only the message is traced, not the stack.
                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.NonGUIDesigner).TraceError, e.Message);
            }
        }
		#endregion

        #region PersistenceMethods
        /// <summary>
        /// A non-null serializedBody marks that a preview run is active and the header is attached.
        /// </summary>
        internal bool sourceEditingTestHelper()
        {
            return (serializedBody != null);
        }

        /// <summary>
        /// A second start while a run is active returns at once, so the header is never attached
        /// twice.
        /// </summary>
        internal void startIntialSerializePreviewRun()
        {
            if (sourceEditingTestHelper())
            {
                return;
            }

            RoutineObject spObject = ParentDesigner.InputObject as RoutineObject;
            // Must be set before attaching, because dynamicallyManageCodeViewDisplayset reads the
            // source from this field.
            serializedBody = spObject.GetFullSource();

            dynamicallyManageCodeViewDisplayset(SourceMode.Attached);
            manageSourceControlOptions(true); 
        } 

        /// <summary>
        /// Detaches before clearing serializedBody, because detaching needs that source to find the
        /// header length.
        /// </summary>
        internal void stopSerializePreviewRun()
        {
            if (!sourceEditingTestHelper())
            {
                return;
            }

            dynamicallyManageCodeViewDisplayset(SourceMode.Detached);
            manageSourceControlOptions(false);
            serializedBody = null;
        }

        /// <summary>
		/// Attaches the procedure header to the body in the code editor,
		/// or detaches it again
		/// </summary>
        private void dynamicallyManageCodeViewDisplayset(SourceMode whichWay)
        { 
            // With no editor registered under the body's name, nothing is attached or removed.
            CodeView codeView = base.GetCodeEditor(spBody.Name);
            if (codeView == null)
            {
                return;
            }

            string source = serializedBody;
            // The header is the first bodyStart characters of the full source; e.g. bodyStart 40
            // inserts characters 0 to 39 at the editor's start, and detaching removes those same
            // 40 characters.
            long bodyStart = IBMVSDesignerUtilities.LocateSPBodyStart(source);

            switch(whichWay)
            {
                case SourceMode.Attached:
                    // When the connection keeps the body IDs in the source, the editor text is
                    // saved in savedIDS before the full source is given to SetIDSText.
                    if (isIdsSourceSupported)
                    {
                        // saving the IDS's and getting them out of the body
                        savedIDS = codeView.GetText();
                        codeView.SetIDSText(source);
                    }
                    else
                    {
                        codeView.InsertText(source.Substring(0, (int)bodyStart), 0, 0);
                    }
                    break;
                case SourceMode.Detached:
                default:
                    // The IDS removal is used only if attaching saved text; otherwise the header
                    // length is recomputed from the same serializedBody and cut from the start.
                    if (isIdsSourceSupported && savedIDS != null)
                    {
                        codeView.RemoveIDSText(savedIDS);
                        savedIDS = null;
                    }
                    else
                    {
                        // remove the procedure header
                        codeView.RemoveText(0, (int)bodyStart);
                    }
                    break;
            }
        }

		/// <summary>
		/// True makes the body editor read-only for the preview run; false makes it editable again.
		/// </summary>
		internal void manageSourceControlOptions(bool editingOrPreview)
		{
			CodeView codeView;
			codeView = base.GetCodeEditor(spBody.Name);
			if(codeView == null)
			{
				return;
			}
			codeView.SetReadOnly(editingOrPreview);
		}
	
		public void LocalizeView_ObjectHasBeenSet(object sender, IBMVSScriptEventArgs e)
		{
			RefreshSQLScript();
		}

		/// <summary>
		/// Refills the parameter grid once; while the first dirty flag is already true, further
		/// calls return at once.
		/// </summary>
		public void RefreshSQLScript()
		{
			SPDesigner spDesigner = (SPDesigner)this.ParentDesigner;
			if (spDesigner.ViewDirtyFlags[0])
			{
				return;
			}

			spDesigner.ViewDirtyFlags[0] = true;
			// The grid is filled from a clone, so it never holds the designer's original input
			// object.
			this.ParameterWidget.PopulateParameterGrid((RoutineObject)this.ParentDesigner.OriginalInputObject.Clone());
		}

		/// <summary>
		/// Handler for signature changes from the identification widget and parameter changes from
		/// the parameter widget.
		/// </summary>
		public void Designer_ObjectHasBeenSet(object sender, System.EventArgs e)
		{
			RefreshSQLScript();
		}

        #endregion

		#region ComponentDesignerGenerated

		/// <summary>
		/// Releases the resources used by the form.
		/// </summary>
		/// <param name="disposing"></param>
		protected override void Dispose( bool disposing )
		{
			// Only an explicit dispose releases the component container; the base class is always
			// called.
			if( disposing )
			{
				if(this.components != null)
				{
					this.components.Dispose();
				}
			}

			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SPMainView));
			this.imageList1 = new System.Windows.Forms.ImageList(this.components);
			this.spBody = new IBMVSIDECodeEditor();
			this.spIdWidget = new IBM.Data.Tools.GUI.Designers.SP.SpIdentificationWidget();
			this.propertyWidget = new IBM.Data.Tools.Widgets.PropertyControlWidget();
			this.ParameterWidget = new IBM.Data.Tools.GUI.Designers.SP.SPParamWidget();
			this.SuspendLayout();
			// 
			// imageList1
			// 
			this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
			this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
			this.imageList1.Images.SetKeyName(0, "");
			// 
			// spBody
			// 
			this.spBody.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.spBody.CodeGenerator = null;
			this.spBody.CollapseExpandButton = null;
			this.spBody.DataConnectionXML = null;
			this.spBody.ExpandInitially = false;
			this.spBody.IncludeConnectionXML = true;
			this.spBody.Location = new System.Drawing.Point(11, 802);
			this.spBody.MasterModelDOM = null;
			this.spBody.Mode = IBMVSCodeGenerator.CodeGeneratorMode.Preview;
			this.spBody.ModelDOMXpath = null;
			this.spBody.Name = "ibmvsideCodeEditor1";
			this.spBody.OriginalMasterModelDOM = null;
			this.spBody.Sectionlize = true;
			this.spBody.Size = new System.Drawing.Size(298, 297);
			this.spBody.TabIndex = 3;
			this.spBody.UIManager = null;
			this.spBody.Value = null;
			this.spBody.XMLManagerRootTagName = "IBM_VS_WIDGET_MANAGER";
			// 
			// spIdWidget
			// 
			this.spIdWidget.AutoSize = true;
			this.spIdWidget.CodeGenerator = null;
			this.spIdWidget.CollapseExpandButton = null;
			this.spIdWidget.DataConnectionXML = null;
			this.spIdWidget.ExpandInitially = false;
			this.spIdWidget.IncludeConnectionXML = true;
			this.spIdWidget.Location = new System.Drawing.Point(33, 4);
			this.spIdWidget.MasterModelDOM = null;
			this.spIdWidget.Mode = IBMVSCodeGenerator.CodeGeneratorMode.Preview;
			this.spIdWidget.ModelDOMXpath = null;
			this.spIdWidget.Name = "spidWidget1";
			this.spIdWidget.OriginalMasterModelDOM = null;
			this.spIdWidget.Sectionlize = true;
			this.spIdWidget.Size = new System.Drawing.Size(345, 192);
			this.spIdWidget.TabIndex = 0;
			this.spIdWidget.UIManager = null;
			this.spIdWidget.Value = null;
			this.spIdWidget.XMLManagerRootTagName = "SP_IDENTIFICATION";
			// 
			// propertyWidget
			// 
			this.propertyWidget.CodeGenerator = null;
			this.propertyWidget.CollapseExpandButton = null;
			this.propertyWidget.DataConnectionXML = null;
			this.propertyWidget.ExpandInitially = false;
			this.propertyWidget.IncludeConnectionXML = true;
			this.propertyWidget.Location = new System.Drawing.Point(11, 290);
			this.propertyWidget.MasterModelDOM = null;
			this.propertyWidget.Mode = IBMVSCodeGenerator.CodeGeneratorMode.Preview;
			this.propertyWidget.ModelDOMXpath = null;
			this.propertyWidget.Name = "propertyControlWidget1";
			this.propertyWidget.OriginalMasterModelDOM = null;
			this.propertyWidget.PropertyClass = null;
			this.propertyWidget.Sectionlize = true;
			this.propertyWidget.Size = new System.Drawing.Size(400, 206);
			this.propertyWidget.TabIndex = 1;
			this.propertyWidget.UIManager = null;
			this.propertyWidget.Value = null;
			this.propertyWidget.XMLManagerRootTagName = "IBM_VS_WIDGET_MANAGER";
			// 
			// ParameterWidget
			// 
			this.ParameterWidget.AutoSize = true;
			this.ParameterWidget.AutoValidate = System.Windows.Forms.AutoValidate.EnableAllowFocusChange;
			this.ParameterWidget.CodeGenerator = null;
			this.ParameterWidget.CollapseExpandButton = null;
			this.ParameterWidget.DataConnectionXML = null;
			this.ParameterWidget.ExpandInitially = false;
			this.ParameterWidget.IncludeConnectionXML = true;
			this.ParameterWidget.Location = new System.Drawing.Point(3, 513);
			this.ParameterWidget.MasterModelDOM = null;
			this.ParameterWidget.Mode = IBMVSCodeGenerator.CodeGeneratorMode.Preview;
			this.ParameterWidget.ModelDOMXpath = null;
			this.ParameterWidget.Name = "spParamWidge1";
			this.ParameterWidget.OriginalMasterModelDOM = null;
			this.ParameterWidget.Sectionlize = true;
			this.ParameterWidget.Size = new System.Drawing.Size(579, 283);
			this.ParameterWidget.TabIndex = 2;
			this.ParameterWidget.UIManager = null;
			this.ParameterWidget.Value = null;
			this.ParameterWidget.XMLManagerRootTagName = "IBM_VS_WIDGET_MANAGER";
			// 
			// SPMainView
			// 
			this.Controls.Add(this.ParameterWidget);
			this.Controls.Add(this.propertyWidget);
			this.Controls.Add(this.spBody);
			this.Controls.Add(this.spIdWidget);
			this.Name = "SPMainView";
			this.Size = new System.Drawing.Size(585, 1200);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		#endregion

		#region AccesibilityMethods

		/// <summary>
		/// Returns the key part in front of the modifiers
		/// </summary>
		/// <param name="accessKey"></param>
		/// <returns>Key string, or null when there are no modifiers</returns>
		private string GetAccessKey (Keys accessKey)
		{
			// Keys.ToString lists combined keys with commas, e.g. A with Alt gives "A, Alt",
			// upper-cased "A, ALT"; the text before the first comma, "A", is returned, and a key
			// with no comma gives null.
			string accessKeyval = accessKey.ToString().Trim().ToUpper();
			int index2 = accessKeyval.IndexOf(",");
			if(index2 == -1)
			{
				return null;
            }
			return accessKeyval.Substring(0,index2);
		}

    	#endregion

		#region KeyEventsProcessing
		/// <summary>
		/// Processes CmdKeys
		/// </summary>
		/// <param name="msg"></param>
		/// <param name="keyData"></param>
		/// <returns></returns>
		protected override bool ProcessCmdKey(ref Message msg,Keys keyData)
		{
			// Needs "ALT" after position 0, so Alt alone ("ALT" at index 0) is left to the base
			// class.
			if (keyData.ToString().ToUpper().IndexOf("ALT") > 0)
			{
				string ch = GetAccessKey(keyData);
				// The key becomes a mnemonic such as "&A", matched against the upper-cased
				// localized titles that carry their own "&" markers.
				ch = string.Concat("&", ch);
				Trace.WriteLine(ch);
				string key = ch.ToUpper();

				// Checks run in this order and the first title containing the mnemonic wins, so a
				// letter shared by two titles always goes to the earlier one.
				if (CNLS.loadString("SP_DEFINITION_TITLE").ToUpper().IndexOf(key) != -1)
				{
					this.spIdWidget.CollapseExpandButton.Focus();
				}
				else if (CNLS.loadString("SP_PARAM_SECTION_TITLE").ToUpper().IndexOf(key) != -1)
				{
					this.ParameterWidget.CollapseExpandButton.Focus();
				}
				else if (CNLS.loadString("SP_PROC_BODY").ToUpper().IndexOf(key) != -1)
				{
					this.spBody.CollapseExpandButton.Focus();
				}
				else if (CNLS.loadString("SP_PARAM_PROPERTIES").ToUpper().IndexOf(key) != -1)
				{
					this.ParameterWidget.columnPropertiesWidget.ColumnProperty.PropertyGrid.Focus();
				}
				else if (ParameterWidget.parameterGridLabel.Text.ToUpper().IndexOf(key) != -1)
				{
					ParameterWidget.paramGridWidget.gridColumns.SetFocus();
				}
				else if (CNLS.loadString("DESIGNER_ADD").ToUpper().IndexOf(key) != -1)
				{
					ParameterWidget.paramGridWidget.btnAdd.Focus();
				}
				else if (CNLS.loadString("DESIGNER_DELETE").ToUpper().IndexOf(key) != -1)
				{
					ParameterWidget.paramGridWidget.btnRemove.Focus();
				}
				else if (CNLS.loadString("DESIGNER_MOVE_UP").ToUpper().IndexOf(key) != -1)
				{
					ParameterWidget.paramGridWidget.btnUp.Focus();
				}
				else if (CNLS.loadString("DESIGNER_MOVE_DOWN").ToUpper().IndexOf(key) != -1)
				{
					ParameterWidget.paramGridWidget.btnDown.Focus();
				}
				else if (CNLS.loadString("DESIGNER_IMPORT_BUTTON").ToUpper().IndexOf(key) != -1)
				{
					ParameterWidget.paramGridWidget.btnImport.Focus();
				}
				else if (CNLS.loadString("OS390_WLMENV_OPTION").ToUpper().IndexOf(key) != -1)
				{
					// Only the last three targets consume the key by returning true; the others
					// move focus and still pass the key to the base class.
					spIdWidget.WlmEnvTextBox.Focus();
					return true;
				}
				else if (CNLS.loadString("SP_ROUT_MODIFIER").ToUpper().IndexOf(key) != -1)
				{
					spIdWidget.DebugModeComboBox.Focus();
					return true;
				}
				else if (CNLS.loadString("SP_LIST_FILE_NAME").ToUpper().IndexOf(key) != -1)
				{
					spIdWidget.NumResultSetsTextBox.Focus();
					return true;
				}
			}

			return base.ProcessCmdKey(ref msg, keyData);
 		}
		#endregion

        #region helperOverrides
        /// <summary>
        /// Whether the procedure header is attached to the body in the editor during a preview run,
        /// or detached.
        /// </summary>
        internal enum SourceMode
        { 
            Detached,
            Attached
        }

    #endregion
    }
}
