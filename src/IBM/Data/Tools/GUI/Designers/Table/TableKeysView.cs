/*
 * Backs the keys page of a table designer. A grid lists the table's primary, unique and foreign
 * keys, a column selector edits the columns of a primary or unique key, and a foreign-key widget
 * edits the referenced table, the column mapping and the delete and update actions. Each grid row
 * keeps a key-properties object as user data, and its kind is decided by comparing type text with
 * the localized PrimaryKeyLabel, UniqueKeyLabel and ForeignKeyLabel strings. Grid events go to
 * AddDefaultKeyRows, OnKeyPropertyChanged and the remove handlers. These write the editors' state
 * back into a row's properties and call SwitchKeySection to enable and expand the matching editor.
 * Activating the page loads the keys from the designer's original input once, and deactivating it
 * returns the result of a key-name check.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml;
using System.Data;
using System.Diagnostics;

using IBM.Data.Tools.Utilities.Common;
using IBM.Data.Tools.Widgets;
using IBM.Data.Tools.DesignerUtilities;
using IBM.Data.Tools.Provider;

using IBM.Data.Tools.IBMObjects;
using IBM.Data.Tools.Property;

using IBM.Data.Tools.db2vcnui.frontend;
using IBM.Data.Tools.db2vcnui.backend;
using IBM.Data.Tools.db2vcnui.utilities;
using IBM.Data.Tools.db2vcmui.gui;
using IBM.Data.Tools.db2vcmui.nongui.utilities;
using IBM.Data.Tools.Provider.Common;

namespace IBM.Data.Tools.GUI.Designers.Table
{
	/// <summary>
	/// Implements the keys view for table designer
	/// </summary>
	public partial class TableKeysView : IBMVSDesignerView
	{
		#region Control Attributes

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
       
		/// <summary>
		/// The three editors are created in setupForm and wired in InitializeWidgets; every handler
		/// below assumes both have run.
		/// </summary>
		public KeysListWidget		KeysList;
		public LandaNex.ForeignKeyWidget	ForeignKeyWidget;
		public ColumnsSelectorWidget ColumnsSelector;

        /// <summary>
        /// These localized strings are the key-type values themselves: they fill grid column 1 and
        /// TableKeyProperties.KeyType, and every type test in this class compares against them,
        /// case-sensitively except in LoadColumnsForKeyType.
        /// </summary>
        public string PrimaryKeyLabel = CNLS.loadString("KEYS_LIST_PKEY");
        public string UniqueKeyLabel = CNLS.loadString("KEYS_LIST_UKEY");
        public string ForeignKeyLabel = CNLS.loadString("KEYS_LIST_FKEY");
        
        protected string ValidationErrorsText = "";
		
		public TableDesigner ParentTableDesigner;

		private bool scriptEventReceived = false;
		/// <summary>
		/// Raised while this class appends rows itself, so the next OnKeyPropertyChanged returns
		/// without saving anything; OnKeyPropertyChanged and onAfterRemoveGridRowHandler lower it
		/// again.
		/// </summary>
		private bool invokedFromKeys = false;
		public bool IsDirty = false;

		/// <summary>
		/// Templates whose CreatePropertyClass supplies each new key-properties object of the
		/// matching kind in AddKeyRow, AddDefaultKeyRows and AddKeyRowFromObject.
		/// </summary>
		private PrimaryKeyObject originalPrimaryKey;
		private KeyDefinition originalUniqueKeys;
		private ForeignKeyObject originalForeignKeys;
        /// <summary>
        /// Set in InitializeWidgets from the connection's ColumnOrganisedTable feature; when true,
        /// nullable columns may join keys and an unnamed key row doesn't fail gridKeyValidation.
        /// </summary>
        private bool isColumnOrganisedCapable;
        private TableObject2 originalTable;

		#endregion

		#region Form Initialization

        //constructor
        public TableKeysView()
        {
            // The widgets must exist before InitializeWidgets wires their events, so setupForm
            // runs first.
            this.setupForm();
            this.XMLManagerRootTagName = "KEYS_VIEW_ROOT";
            // The deactivate handler returns gridKeyValidation's result, so the designer gets
            // false while a key row has no name; the activate handler loads and focuses the keys
            // grid.
            OnDeActivateHandler +=new IBMVSDesignerCore.ActivateDesignerEventHandler(OnDeActivateHandlerKeysView);
            OnActivateHandler +=new IBMVSDesignerCore.ActivateDesignerEventHandler(OnActivateHandlerKeysView);
        }

        protected override void OnDesignerNameChanged(string inputContext)
        {
            // Cached for LoadForeignKeyWidget; it stays null when the parent designer isn't a
            // TableDesigner.
            ParentTableDesigner = ParentDesigner as TableDesigner;
        }

        /// <summary>
        /// Initializes all widgets
        /// </summary>
        /// <param name="vsManagerParent">Hosting widget or designer</param>
        /// <param name="InputContext">Input context</param>
        override protected void InitializeWidgets(IBMVSWidgetManager vsManagerParent, string InputContext)
        { 
			object[] userData = new object[1];
			userData[0] = false;
			ColumnsSelector.Initialize(this, userData);
			KeysList.Initialize(this ,null);

            DataConn connection = null;

            // The connection comes from the edited table's parent. Without one, the foreign-key
            // widget gets no connection instance, isColumnOrganisedCapable stays false and
            // renewConnectionObject returns at once.
            TableObject2 outputTable = ParentDesigner.InputObject as TableObject2;
            if (outputTable != null)
            {
                connection = outputTable.Parent as DataConn;
                if (connection != null)
                {
                    ForeignKeyWidget.VsConnInst = connection.VsConnInst;
                    isColumnOrganisedCapable = connection.VsConnInst.ListOfFeatures.IsFeatureSupported(ProviderFeature.ColumnOrganisedTable);
                }
            }

			this.ForeignKeyWidget.BecomeAChildOfManager(this, UserData, null);
			
			renewConnectionObject(connection);		

			// Grid columns are defined before any handler can add a row, because ToRowValues sizes
			// each new row from this column count.
			System.Data.DataTable dataTable = KeysList.DefineGridColumns();
            KeysList.SetGridColumnsDefinition(dataTable);

			// A grid update and an added row are handled alike: both append a default key row
			// through AddDefaultKeyRows.
			KeysList.OnUpdateGridHandler += new KeysListWidget.UpdateGridEventHandler(AddDefaultKeyRows);
		    KeysList.OnUpdatePropertyHandler += new KeysListWidget.UpdatePropertyEventHandler(OnKeyPropertyChanged);
			KeysList.OnAddGridRowHandler += new KeysListWidget.AddGridRowEventHandler(AddDefaultKeyRows);
			KeysList.OnRemoveGridRowHandler += new KeysListWidget.RemoveGridRowEventHandler(onRemoveGridRowHandler);
			KeysList.OnAfterRemoveGridRowHandler += new KeysListWidget.AfterRemoveGridRowEventHandler(onAfterRemoveGridRowHandler);
			// Closing a grid combo reloads the foreign-key widget for the selected row.
			KeysList.OnGridComboClose += new KeysListWidget.OnGridComboCloseEventHandler(LoadForeignKeyWidget);

			// The selector's add, remove and move buttons each go to their own handler.
			ColumnsSelector.ButtonAddClicked += new ColumnsSelectorWidget.AddEventHandler(OnAddColumnHandler);
			ColumnsSelector.ButtonRemoveClicked += new ColumnsSelectorWidget.RemoveEventHandler(OnRemoveColumnHandler);
			ColumnsSelector.MoveDownButtonClicked += new ColumnsSelectorWidget.MoveDownEventHandler(OnMoveDownColumnHandler);
			ColumnsSelector.MoveUpButtonClicked += new ColumnsSelectorWidget.MoveUpEventHandler(OnMoveUpColumnHandler); 
			
			SwitchKeySection(null, "");

			//toolbar activation for tables designer view
			ToolbarActivateImage = DB2DesignerGraphics.GetKeysImage(); 
		}

		/// <summary>
		/// Builds the three widgets and lays them out with fixed positions and sizes between
		/// SuspendLayout and ResumeLayout. It also hooks the empty Load handlers and the
		/// foreign-key widget's Leave handler, which saves that widget's values into the current
		/// key.
		/// </summary>
		private void setupForm()
		{
			this.KeysList = new KeysListWidget();
			this.ForeignKeyWidget = new LandaNex.ForeignKeyWidget();
			this.ColumnsSelector = new ColumnsSelectorWidget();
			this.SuspendLayout();
			// 
			// keysListWidget1
			// 
			this.KeysList.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.KeysList.CodeGenerator = null;
			this.KeysList.CollapseExpandButton = null;
			this.KeysList.DataConnectionXML = null;
			this.KeysList.ExpandInitially = false;
			this.KeysList.GridDescription = "Enter the description for the list";
			this.KeysList.IncludeConnectionXML = true;
			this.KeysList.Location = new System.Drawing.Point(29, 20);
			this.KeysList.MasterModelDOM = null;
			this.KeysList.Mode = IBMVSCodeGenerator.CodeGeneratorMode.Create;
			this.KeysList.ModelDOMXpath = null;
			this.KeysList.Name = "keysListWidget1";
			this.KeysList.OriginalMasterModelDOM = null;
			this.KeysList.PropertiesDescription = "Editing properties";
			this.KeysList.Sectionlize = true;
			this.KeysList.Size = new System.Drawing.Size(460, 255);
			this.KeysList.TabIndex = 0;
			this.KeysList.UIManager = null;
			this.KeysList.Value = null;
			this.KeysList.XMLManagerRootTagName = "GRID_AS_LIST_WIDGET";
			this.KeysList.Load += new System.EventHandler(this.keysListWidget1_Load);
			// 
			// derivedForeignKeyWidget1
			// 
			this.ForeignKeyWidget.CollapseExpandButton = null;
			this.ForeignKeyWidget.ConnectionStringXML = null;
			this.ForeignKeyWidget.ExpandInitially = false;
			this.ForeignKeyWidget.GridTableColumns = null;
			this.ForeignKeyWidget.InDesignerMode = false;
			this.ForeignKeyWidget.Location = new System.Drawing.Point(13, 526);
			this.ForeignKeyWidget.MasterModelDOM = null;
			this.ForeignKeyWidget.ModelDOMXpath = null;
			this.ForeignKeyWidget.Name = "derivedForeignKeyWidget1";
			this.ForeignKeyWidget.ParentTableName = null;
			this.ForeignKeyWidget.Sectionlize = true;
			this.ForeignKeyWidget.Size = new System.Drawing.Size(476, 298);
			this.ForeignKeyWidget.TabIndex = 2;
			this.ForeignKeyWidget.UIManager = null;
			this.ForeignKeyWidget.Value = null;
			this.ForeignKeyWidget.Load += new System.EventHandler(this.derivedForeignKeyWidget1_Load);
			this.ForeignKeyWidget.Leave += new System.EventHandler(this.derivedForeignKeyWidget1_Leave);
			// 
			// columnsSelectorWidget1
			// 
			this.ColumnsSelector.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.ColumnsSelector.CodeGenerator = null;
			this.ColumnsSelector.CollapseExpandButton = null;
			this.ColumnsSelector.DataConnectionXML = null;
			this.ColumnsSelector.ExpandInitially = false;
			this.ColumnsSelector.IncludeConnectionXML = true;
			this.ColumnsSelector.Location = new System.Drawing.Point(29, 304);
			this.ColumnsSelector.MasterModelDOM = null;
			this.ColumnsSelector.Mode = IBMVSCodeGenerator.CodeGeneratorMode.Create;
			this.ColumnsSelector.ModelDOMXpath = null;
			this.ColumnsSelector.Name = "columnsSelectorWidget1";
			this.ColumnsSelector.OriginalMasterModelDOM = null;
			this.ColumnsSelector.Sectionlize = true;
			this.ColumnsSelector.Size = new System.Drawing.Size(510, 181);
			this.ColumnsSelector.TabIndex = 1;
			this.ColumnsSelector.UIManager = null;
			this.ColumnsSelector.Value = null;
			this.ColumnsSelector.XMLManagerRootTagName = "COLUMNS_SELECTOR";
			// 
			// TableKeysView
			// 
			this.Controls.Add(this.ColumnsSelector);
			this.Controls.Add(this.ForeignKeyWidget);
			this.Controls.Add(this.KeysList);
			this.Name = "TableKeysView";
			this.Size = new System.Drawing.Size(694, 969);
			this.Load += new System.EventHandler(this.TableKeysView_Load);
			this.ResumeLayout(false);
		}

		/// <summary>
		/// Disposes the components container, if one was created, before the base class disposes
		/// the rest.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		#endregion

		/// <summary>
		/// Adapts the foreign-key widget to the connection's features. A null connection leaves the
		/// widget unchanged.
		/// </summary>
		private void renewConnectionObject(DataConn conn)
		{
			bool bFKDelUpd = false, bSupportMask = false;

			if( conn == null )
				return;

			// Without foreign-key action support, the on-update label and combo are hidden; the
			// on-delete ones stay.
			bFKDelUpd = conn.VsConnInst.ListOfFeatures.IsFeatureSupported(ProviderFeature.ForeignKAction);
			if( !bFKDelUpd )
			{
				ForeignKeyWidget.OnUpdateLabel.Visible = false;
				ForeignKeyWidget.OnUpdateComboBox.Visible = false;
			}

			// With column-organised support, the on-delete choices are replaced by just CASCADE
			// and an empty entry; otherwise they are left as the widget built them.
			bSupportMask = conn.VsConnInst.ListOfFeatures.IsFeatureSupported(ProviderFeature.ColumnOrganisedTable);
			if( !bSupportMask )
				return;

			ForeignKeyWidget.OnDeleteComboBox.Items.Clear();
			ForeignKeyWidget.OnDeleteComboBox.Items.Add("CASCADE" );
			ForeignKeyWidget.OnDeleteComboBox.Items.Add("");
		}

		#region Validation Methods

		public string ValidationErrors_KeysView
		{
			get	
			{ 
				return ValidationErrorsText;
			}
			set
			{
				ValidationErrorsText = value;
			}
		}
    
		#endregion

		#region Section Title Change Handling
        /// <summary>
        /// Shows the editor for a key type. The title must equal a label exactly, case included,
        /// and any other title changes nothing. Errors are only traced.
        /// </summary>
        public void SwitchKeySection(object widget, string title)
        {
            try
            {
                // A primary or unique title enables the column selector, reloads its lists for
                // that type and collapses the foreign-key widget.
                if (string.Compare(title, PrimaryKeyLabel, false) == 0)
                {
                    ForeignKeyWidget.Enabled = false;
                    ColumnsSelector.Enabled = true;
                    LoadColumnsForKeyType(PrimaryKeyLabel);

                    Collapse(ForeignKeyWidget, true);
                    Collapse(ColumnsSelector, false);
                }
                else if (string.Compare(title, UniqueKeyLabel, false) == 0)
                {
                    ForeignKeyWidget.Enabled = false;
                    ColumnsSelector.Enabled = true;
                    LoadColumnsForKeyType(UniqueKeyLabel);

                    Collapse(ForeignKeyWidget, true);
                    Collapse(ColumnsSelector, false);
                }
                else if (string.Compare(title, ForeignKeyLabel, false) == 0)
                {
                    // A foreign title does the reverse: it enables and reloads the foreign-key
                    // widget and collapses the column selector.
                    ForeignKeyWidget.Enabled = true;
                    ColumnsSelector.Enabled = false;
                    LoadForeignKeyWidget();

                    Collapse(ForeignKeyWidget, false);
                    Collapse(ColumnsSelector, true);
                }
            }
			catch(Exception exc)
			{
				VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.COMP_GUI_DESIGNER).TraceError, exc.Message);
			}
		}
		#endregion

        /// <summary>
        /// Sets the F1 keyword for this page after calling Collapse with false on the keys list.
        /// </summary>
        protected override void SetHelpKeyword()
        {
            Collapse(KeysList, false);
            F1HelpKeyword = "vs.ibmdb.dsgnr.keys";
        }

		#region NLSize
		/// <summary>
		/// Loads every caption and accessible text of the page from localized resources.
		/// ColumnsSelector.NLSize and ForeignKeyWidget.NLSize run for those widgets' own texts.
		/// </summary>
		public override void NLSize()
		{
		   DesignerTitle = CNLS.loadString("TABLE_KEYS_VIEW_TITLE");
			ToolbarActivateToolTip = CNLS.loadString("TABLE_KEYS_VIEW_TITLE");

			//size the widgets
			KeysList.GridDescription = CNLS.loadString("TABLE_KEYS_VIEW_GRID_TITLE");
			KeysList.PropertiesDescription = CNLS.loadString("TABLE_KEYS_VIEW_PROP_TITLE");

            // Each section gets its own title, and the page takes a separate section title.
            KeysList.TitleCaption = CNLS.loadString("TABLE_KEYS_VIEW_KEYS_LIST_SEC");
            ColumnsSelector.TitleCaption = CNLS.loadString("TABLE_KEYS_VIEW_PKUK_DEFN_SEC");
            ForeignKeyWidget.TitleCaption = CNLS.loadString("TABLE_KEYS_VIEW_FK_DEFN_SEC");
            
            TitleCaption = CNLS.loadString("KEYS_LIST_SECTION_TITLE");

            String szButtonText = "";
            szButtonText = CNLS.loadString("KEYS_ADD");
			// Each button uses one localized string as both its accessible name and its
			// description.
			KeysList.btnAdd.AccessibleName = szButtonText;
            KeysList.btnAdd.AccessibleDescription = szButtonText;
			
            szButtonText = "";
            szButtonText = CNLS.loadString("KEYS_DELETE");
            KeysList.btnRemove.AccessibleName = szButtonText;
            KeysList.btnRemove.AccessibleDescription = szButtonText; 

			ColumnsSelector.NLSize();
			
            // The four arrow buttons of the column selector are named after ColumnsSelector.NLSize
            // has run, each from a separate resource.
            szButtonText = "";
            szButtonText = CNLS.loadString("KEYCOLS_MOVE_BACK");
            ColumnsSelector.btnBack.AccessibleName = szButtonText;
            ColumnsSelector.btnBack.AccessibleDescription = szButtonText;

            szButtonText = "";
            szButtonText = CNLS.loadString("KEYCOLS_MOVE_FORWARD");
            ColumnsSelector.btnForward.AccessibleName = szButtonText;
            ColumnsSelector.btnForward.AccessibleDescription = szButtonText;

            szButtonText = "";
            szButtonText = CNLS.loadString("KEYCOLS_MOVE_UP");
            ColumnsSelector.btnUp.AccessibleName = szButtonText;
            ColumnsSelector.btnUp.AccessibleDescription = szButtonText;

            szButtonText = "";
            szButtonText = CNLS.loadString("KEYCOLS_MOVE_DOWN");
            ColumnsSelector.btnDown.AccessibleName = szButtonText;
            ColumnsSelector.btnDown.AccessibleDescription = szButtonText;

            ForeignKeyWidget.NLSize();
		}
		#endregion

		#region Accesselize
		/// <summary>
		/// Runs each widget's own Accesselize and then names each section after its title caption,
		/// so NLSize must have set the captions first.
		/// </summary>
		public override void ApplyAccessibility()
		{
			KeysList.Accesselize();
			ColumnsSelector.Accesselize();
			ForeignKeyWidget.Accesselize();

			KeysList.AccessibleName =  KeysList.TitleCaption;
			KeysList.AccessibleDescription = KeysList.TitleCaption;

			ColumnsSelector.AccessibleName = ColumnsSelector.TitleCaption;
			ColumnsSelector.AccessibleDescription = ColumnsSelector.TitleCaption;

			ForeignKeyWidget.AccessibleName = ForeignKeyWidget.TitleCaption;
			ForeignKeyWidget.AccessibleDescription = ForeignKeyWidget.TitleCaption;

			// This function should be called after label and control's text are fixed
			AssignTheHotKey(ForeignKeyWidget.OnDeleteLabel.Text, ForeignKeyWidget.OnDeleteComboBox);
			AssignTheHotKey(ForeignKeyWidget.OnUpdateLabel.Text, ForeignKeyWidget.OnUpdateComboBox);
			AssignTheHotKey(ForeignKeyWidget.foreignKeysTableNameLabel.Text, ForeignKeyWidget.foreignKeysTableNameComboBox);
			AssignTheHotKey(ForeignKeyWidget.foreignKeysSchemaNameLabel.Text, ForeignKeyWidget.foreignKeysSchemaNameComboBox);
		}
		#endregion

		#region XML Handling
		public override void ToXML()
		{
		}

		public override void Reset()
		{
		}
		#endregion

		#region Tab Activations
		private bool OnActivateHandlerKeysView(object sender, IBMVSDesignerActivateEventArgs e)
		{
			return ActivateKeysView( sender );
		}

		/// <summary>
		/// Focuses the keys grid and returns FocusKeysGrid's result.
		/// </summary>
		public bool ActivateKeysView( object sender )
		{
			bool result = FocusKeysGrid(sender);
			// ViewChanged[0] false means the columns page hasn't been handled yet. In that case
			// the page is repopulated from the original table and its columns are saved into the
			// edited table. Only then is the flag set and applyKeyChanges called.
			if (!((TableDesigner)ParentDesigner).ViewChanged[0])
			{
				TableColumnsView columnsView = (TableColumnsView)ParentDesigner.GetView(0);
				columnsView.PopulateColumnsGrid((TableObject2)ParentDesigner.OriginalInputObject);
				columnsView.SaveColumnsToTable((TableObject2)ParentDesigner.InputObject);
				((TableDesigner)ParentDesigner).ViewChanged[0] = true;
				applyKeyChanges();
			}
			return result;
		}

		/// <summary>
		/// On the first call, while ViewChanged[1] is false, loads the keys from the designer's
		/// original input through FromObject. It then focuses the grid, calls applyKeyChanges and
		/// switches the editors to the current row's key type.
		/// </summary>
		public bool FocusKeysGrid(object sender)
		{
			bool result;
			object[] keyArgs = null;

			if (!((TableDesigner)ParentDesigner).ViewChanged[1])
			{
				((TableDesigner)ParentDesigner).ViewChanged[1] = true;
				FromObject(ParentDesigner.OriginalInputObject);
			}

			// The grid counts one row beyond its key rows, so Rows > 1 means at least one key
			// exists. With none, the Add button gets focus instead.
			if (KeysList.gridKeys.Rows > 1)
				KeysList.gridKeys.Focus();
			else
				KeysList.btnAdd.Focus();

			result = applyKeyChanges();
			DataTable tableGridKeys = KeysList.gridKeys.DataSource;
			// gridCurIndex is a grid row number starting at 1, so the bound DataTable row is one
			// lower. The bound check keeps a stale index from reading past the table, and column 1
			// of a row holds its type label.
			if (KeysList.gridCurIndex - 1 < tableGridKeys.Rows.Count &&
				tableGridKeys.Rows[KeysList.gridCurIndex - 1] != null)
			{
				keyArgs = tableGridKeys.Rows[KeysList.gridCurIndex - 1].ItemArray;
			}
			if (keyArgs != null && keyArgs.Length > 1)
			{
				SwitchKeySection(sender, keyArgs[1].ToString());
			}
			return result;
		}

		private bool OnDeActivateHandlerKeysView(object sender, IBMVSDesignerActivateEventArgs e)
		{
			return this.gridKeyValidation();
		}
		#endregion

        #region Filling Grid and other refreshes
        /// <summary>
        /// Returns the table's columns that can take part in a primary or unique key.
        /// </summary>
        public SortedList GetAvailableColumns()
        {
            // Walks a clone of the edited table's columns in the sorted list's key order and
            // numbers the kept ones from 1. Example with the flag false: non-null A, nullable B
            // and non-null C give {1: A, 2: C}. After an exception, the list holds whatever was
            // gathered before it.
            SortedList availableColumns = new SortedList();
            try
            {
                VSTrace.EnterIf(VSTrace.GetTraceSwitch(VSComponent.COMP_GUI_DESIGNER).TraceInfo);
                TableObject2 inputTable = ParentDesigner.InputObject as TableObject2;
                if (inputTable == null)
                {
                    // Null comes back when the input isn't a TableObject2 or its clone isn't a
                    // TableWithColumns, so callers get no list at all.
                    return null;
                }
                TableWithColumns tableCopy = inputTable.Clone() as TableWithColumns;
                if (tableCopy == null)
                {
                    return null;
                }
                SortedList listOfColumns = tableCopy.ListOfColumns;
                int index = 1;
                foreach (object columnKey in listOfColumns.Keys)
                {
                    ColumnObject column = listOfColumns[columnKey] as ColumnObject;
                    if (column == null)
                        continue;
                    // Nullable columns are dropped unless the connection supports column-organised
                    // tables.
                    if (!isColumnOrganisedCapable && column.IsNullable())
                        continue;
                    // Columns whose type name is in ColumnsGridWidget.m_pKeyNotApplicable never
                    // become candidates.
                    if (ColumnsGridWidget.m_pKeyNotApplicable.Contains(column.DataType.GetTypeName()))
                        continue;
                    availableColumns.Add(index++, column);
                }
            }
            catch (Exception exc)
            {
                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.COMP_GUI_DESIGNER).TraceError, exc.Message);
                VsaiDB2Trace.FncData(183, 1, exc.Message);
            }
            VSTrace.ExitIf(VSTrace.GetTraceSwitch(VSComponent.COMP_GUI_DESIGNER).TraceInfo);
            return availableColumns;
        }

        /// <summary>
        /// Marks the table's columns that belong to the given key columns.
        /// </summary>
        public void SetColumnSelections(SortedList keyColumns, bool isSelected)
        {
            // Visits every column of the edited table. A column that Core.ContainsMatch finds in
            // keyColumns gets isSelected, and every other column gets false, so a call with false
            // clears all marks.
            try
            {
                VSTrace.EnterIf(VSTrace.GetTraceSwitch(VSComponent.COMP_GUI_DESIGNER).TraceInfo);
                TableObject2 inputTable = ParentDesigner.InputObject as TableObject2;
                if (inputTable == null)
                {
                    return;
                }
                SortedList listOfColumns = inputTable.ListOfColumns;
                foreach (object columnKey in listOfColumns.Keys)
                {
                    ColumnObject column = listOfColumns[columnKey] as ColumnObject;
                    if (column == null)
                        continue;
                    int matchIndex = -1;
                    if (Core.ContainsMatch(keyColumns, column, out matchIndex))
                        column.SetKeySelected(isSelected);
                    else
                        column.SetKeySelected(false);
                }
                // The first designer view, when it is a TableColumnsView, is then synced from the
                // table so it reflects the new marks.
                if (ParentDesigner != null && ParentDesigner.ListOfDesignerViews.Count > 0)
                {
                    TableColumnsView columnsView = ParentDesigner.ListOfDesignerViews[0] as TableColumnsView;
                    if (columnsView != null)
                    {
                        columnsView.SyncColumnsGrid(inputTable);
                    }
                }
            }
            catch (Exception exc)
            {
                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.COMP_GUI_DESIGNER).TraceError, exc.Message);
                VsaiDB2Trace.FncData(184, 1, exc.Message);
            }
            VSTrace.ExitIf(VSTrace.GetTraceSwitch(VSComponent.COMP_GUI_DESIGNER).TraceInfo);
        }

        public void LoadForeignKeyWidget()
        {
            ForeignKeyProperties refKey = null;
            VSTrace.EnterIf(VSTrace.GetTraceSwitch(VSComponent.COMP_GUI_DESIGNER).TraceInfo);
            try
            {
                // ConnectionStringXML is set both before and after the foreign-key list in the
                // model XML is rebuilt from the grid. The rebuild comes before
                // ForeignKeyWidget.FromXML runs.
                ForeignKeyWidget.ConnectionStringXML = ParentTableDesigner.DataConnectionXML;            
                GetForeignKeysXml();
                ForeignKeyWidget.ConnectionStringXML = ParentTableDesigner.DataConnectionXML;
                ForeignKeyWidget.FromXML();
                TableObject2 tableObject = ParentTableDesigner.InputObject as TableObject2;
            
                // The widget receives the entries that CopyMatchingEntries picks from the edited
                // table's columns.
                ForeignKeyWidget.GridTableColumns_WithoutPopulatingComboBox = ForeignKeyWidget.CopyMatchingEntries(tableObject.ListOfColumns);
                int iKeyRowNumbers = KeysList.gridKeys.Row;
                object[] arrKeyDetails = KeysList.gridKeys.SelectedRow;
                if (arrKeyDetails != null && arrKeyDetails.Length > 0)
                {
                    // Column 0 of the selected row is the key name. The properties come from the
                    // grid's user data at gridKeys.Row.
                    string keyName = (string)arrKeyDetails[0];
                    ForeignKeyWidget.setUpTheFKWidgets(IdentifierFormatter.FormatKeyName(keyName));
                    refKey = KeysList.gridKeys.UserData(iKeyRowNumbers) as ForeignKeyProperties;

                    ForeignKeyWidget.ParentTableName = refKey.ForeignKeyTableName;
                    // m_ignoreTableNameChangeEvent is raised only around this one assignment to
                    // the table-name combo.
                    ForeignKeyWidget.m_ignoreTableNameChangeEvent = true;
                    ForeignKeyWidget.foreignKeysTableNameComboBox.Text = ForeignKeyWidget.ParentTableName;
                    ForeignKeyWidget.m_ignoreTableNameChangeEvent = false;
                    if (refKey != null)
                    {
                        ForeignKeyWidget.ShowProperties(refKey);
                    }
                }
            }
            catch (Exception exc)
            {
                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.COMP_GUI_DESIGNER).TraceError, exc.Message);
                VsaiDB2Trace.FncData(187, 1, exc.Message);
            }
            VSTrace.ExitIf(VSTrace.GetTraceSwitch(VSComponent.COMP_GUI_DESIGNER).TraceInfo);
        }

        /// <summary>
        /// Get the columns from table's columns list for the selected keys (in G1)
        /// and populate the middle grid (G2) again.
        /// </summary>
        public void LoadColumnsForKeyType(string keyTypeAndOperation)
        {
            try
            {
                VSTrace.EnterIf(VSTrace.GetTraceSwitch(VSComponent.COMP_GUI_DESIGNER).TraceInfo);
                // GetAvailableColumns is called twice. tableColumns stays as the reference set,
                // while availableColumns goes by ref through UpdateColumnsList for every row of
                // the requested type, so each call gets the list as the previous one left it.
                int currentRow = KeysList.gridKeys.Row;
                SortedList availableColumns = GetAvailableColumns();
                SortedList tableColumns = GetAvailableColumns();
                SortedList currentRowColumns = null;
                DataTable tableGridKeys = KeysList.gridKeys.DataSource;
                PrimaryKeyProperties primaryKey = null;
                UniqueKeyProperties uniqueKeys = null;
                ForeignKeyProperties foreignKeys = null;

                // Rows run from 1 to the bound table's row count, matching how user data is
                // numbered.
                for (int row = 1; row <= tableGridKeys.Rows.Count; row++)
                {
                    SplitKeyProperties(KeysList.gridKeys.UserData(row), out primaryKey, out uniqueKeys, out foreignKeys);
                    SortedList selectedColumns = null;

                    // The type match here ignores case, unlike SwitchKeySection and
                    // SplitKeyProperties.
                    // The key's columns are those of its properties (its key object stays as it
                    // was read).
                    if (string.Compare(keyTypeAndOperation, PrimaryKeyLabel, true) == 0 && primaryKey != null)
                        selectedColumns = new SortedList(primaryKey.Columns);
                    if (string.Compare(keyTypeAndOperation, UniqueKeyLabel, true) == 0 && uniqueKeys != null)
                        selectedColumns = new SortedList(uniqueKeys.Columns);

                    // Rows of another type leave selectedColumns null and are skipped. If the
                    // current row isn't of the requested type, the selector gets null as its
                    // selection.
                    if (selectedColumns != null)
                    {
                        ColumnsSelector.UpdateColumnsList(tableColumns, ref availableColumns, ref selectedColumns);
                    }
                    if (currentRow == row)
                    {
                        currentRowColumns = selectedColumns;
                    }
                }

                //Assign the data to the list selector widget
                ColumnsSelector.SetAvailableColumns(availableColumns);
                ColumnsSelector.SetSelectedColumns(currentRowColumns);
            }
            catch (Exception exc)
            {
                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.COMP_GUI_DESIGNER).TraceError, exc.Message);
                VsaiDB2Trace.FncData(188, 1, exc.Message);
            }
            VSTrace.ExitIf(VSTrace.GetTraceSwitch(VSComponent.COMP_GUI_DESIGNER).TraceInfo);
        }

        #region SplitKeyProperties
        /// <summary>
        /// Sorts a row's user data into one of three outputs by an exact, case-sensitive KeyType
        /// match, and leaves the other two null. All three stay null for null, for an object that
        /// isn't TableKeyProperties, and for an unknown type.
        /// </summary>
        public bool SplitKeyProperties(object ipObj, out PrimaryKeyProperties priPrimaryKey, out UniqueKeyProperties priUniqueKeys, out ForeignKeyProperties priForeignKeys)
        {
            bool result = true;
            priPrimaryKey = null;
            priUniqueKeys = null;
            priForeignKeys = null;
            try
            {
                TableKeyProperties keyPropertyClass = ipObj as TableKeyProperties;

                if (keyPropertyClass != null)
                {
                    if (string.Compare(keyPropertyClass.KeyType, PrimaryKeyLabel, false) == 0)
                    {
                        // The primary branch uses a cast rather than as, so an object of another
                        // class with the primary type throws. The method then returns false with
                        // all outputs null.
                        priPrimaryKey = (PrimaryKeyProperties)ipObj;
                    }
                    else if (string.Compare(keyPropertyClass.KeyType, UniqueKeyLabel, false) == 0)
                    {
                        priUniqueKeys = ipObj as UniqueKeyProperties;
                    }
                    else if (string.Compare(keyPropertyClass.KeyType, ForeignKeyLabel, false) == 0)
                    {
                        priForeignKeys = ipObj as ForeignKeyProperties;
                    }
                }

            }
            catch (Exception exc)
            {
                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.COMP_GUI_DESIGNER).TraceError, exc.Message);
                result = false;
            }

            return result;
        }
        #endregion

        #region OnKeyPropertyChanged
        /// <summary>
        /// Called by KeysList's OnUpdatePropertyHandler
        /// </summary>
        public void OnKeyPropertyChanged(object sender, EventArgs e)
        {
            DataConn vsConn = null;
            TableKeyProperties keyClass = null;
            TableKeyProperties currentKeyClass = null;
            object[] keyArgs = null;
            PrimaryKeyProperties primaryKey = null;
            UniqueKeyProperties uniqueKeys = null;
            ForeignKeyProperties foreignKeys = null;
            try
            {
                // Returns at once while the grid holds no more than its default rows, or once
                // after code appended a row, lowering invokedFromKeys.
                if (KeysList.gridKeys.Rows <= KeysList.DEFAULT_NUM_ROWS || invokedFromKeys)
                {
                    invokedFromKeys = false;
                    return;
                }

                // Without a connection instance nothing is saved, because the selector's columns
                // are read through it.
                if (ParentDesigner != null && ParentDesigner.InputObject != null &&
                    ParentDesigner.InputObject.Parent != null)
                {
                    vsConn = ParentDesigner.InputObject.Parent as DataConn;
                }
                if (vsConn == null || vsConn.VsConnInst == null)
                {
                    VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.COMP_GUI_DESIGNER).TraceError, "vsConn is null");
                    return;
                }

                // The edit is saved into the row that was left (gridPrevIndex), read from the
                // bound table one row lower. The properties shown afterwards come from the current
                // row.
                int intPrevRowIndex = KeysList.gridPrevIndex;
                DataTable tableGridKeys = KeysList.gridKeys.DataSource;
                keyClass = (TableKeyProperties)KeysList.propertyKeys.PropertyClass;
                if (intPrevRowIndex - 1 < tableGridKeys.Rows.Count &&
                    tableGridKeys.Rows[intPrevRowIndex - 1] != null)
                {
                    keyArgs = tableGridKeys.Rows[intPrevRowIndex - 1].ItemArray;
                }

                if (keyClass != null && keyArgs != null && keyArgs.Length > 1)
                {
                    // A type picked for the row makes its key one of that type: the key it was
                    // goes, as a removed row's does.
                    if (keyClass.KeyType != keyArgs[1].ToString() && intPrevRowIndex == KeysList.gridCurIndex)
                    {
                        // The type change is handled only when the edited row is still the current
                        // one. AddKeyRow then stores the new properties at gridCurIndex, which
                        // equals intPrevRowIndex, and keeps the old name.
                        onRemoveGridRowHandler();
                        keyClass = AddKeyRow(keyArgs[1].ToString(), keyClass.Name);
                    }
                    // The row's shown type always wins over the type in the properties object,
                    // even when no new object was made.
                    keyClass.KeyType = keyArgs[1].ToString();
                    SplitKeyProperties(keyClass, out primaryKey, out uniqueKeys, out foreignKeys);
                    //format the key names to server format
                    keyArgs[0] = SQLIdentifierFormatter.FormatUserIdentifier(keyArgs[0].ToString());
                    // A read-only name column keeps its shown text; the formatted name still goes
                    // into the key properties below.
                    if (!tableGridKeys.Columns[0].ReadOnly)
                    {
                        tableGridKeys.Rows[intPrevRowIndex - 1][0] = keyArgs[0];
                    }

                    // Primary and unique keys take their columns from the selector, and only a
                    // primary key marks the table's columns through SetColumnSelections. A foreign
                    // key takes its values from the foreign-key widget.
                    if (primaryKey != null)
                    {
                        primaryKey.Name = keyArgs[0].ToString();
                        primaryKey.Columns = ColumnsSelector.GetSelectedColumns(vsConn.VsConnInst);
                        KeysList.gridKeys.UserData(intPrevRowIndex, primaryKey);
                        SetColumnSelections(primaryKey.Columns, true);
                    }
                    else if (uniqueKeys != null)
                    {
                        uniqueKeys.Name = keyArgs[0].ToString();
                        uniqueKeys.Columns = ColumnsSelector.GetSelectedColumns(vsConn.VsConnInst);
                        KeysList.gridKeys.UserData(intPrevRowIndex, uniqueKeys);
                    }
                    else if (foreignKeys != null)
                    {
                        foreignKeys.Name = keyArgs[0].ToString();
                        ForeignKeyWidget.ApplyToProperties(ref foreignKeys);
                        KeysList.gridKeys.UserData(intPrevRowIndex, foreignKeys);
                    }
                }

                // The current row's properties go back into the property grid, and the editors
                // switch to its type. The foreign-key widget's schema-change flag stays raised
                // while SwitchKeySection reloads that widget.
                if (KeysList.gridKeys.UserData(KeysList.gridCurIndex) != null)
                {
                    currentKeyClass = (TableKeyProperties)KeysList.gridKeys.UserData(KeysList.gridCurIndex);
                    if (currentKeyClass != null)
                    {
                        SplitKeyProperties(currentKeyClass, out primaryKey, out uniqueKeys, out foreignKeys);
                        if (primaryKey != null)
                            KeysList.propertyKeys.PropertyClass = primaryKey;
                        else if (uniqueKeys != null)
                            KeysList.propertyKeys.PropertyClass = uniqueKeys;
                        else if (foreignKeys != null)
                            KeysList.propertyKeys.PropertyClass = foreignKeys;

                        KeysList.propertyKeys.RefreshProperty();
                        ForeignKeyWidget.m_ignoreSchemaChangeEvent = true;
                        SwitchKeySection(sender, currentKeyClass.KeyType);
                        ForeignKeyWidget.m_ignoreSchemaChangeEvent = false;
                    }
                }
                KeysList.gridKeys.SetFocus();
            }
            catch (Exception exc)
            {
                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.COMP_GUI_DESIGNER).TraceError, "Error updating Properties");
                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.COMP_GUI_DESIGNER).TraceError, exc.Message);
                VsaiDB2Trace.FncData(185, 1, exc.Message);
            }
        }
        #endregion

		#region AddKeyRow
		/// <summary>
		/// Makes a fresh properties object of the named type from the matching template, names it,
		/// stores it as user data of the current grid row and shows it in the property grid. A null
		/// or empty type returns null before anything changes.
		/// </summary>
		public TableKeyProperties AddKeyRow(string keyType, string keyName)
		{
			PrimaryKeyProperties primaryKey = null;
			UniqueKeyProperties uniqueKeys = null;
			ForeignKeyProperties foreignKeys = null;
			TableKeyProperties tableClassProps = null;
			try
			{
				VSTrace.EnterIf(VSTrace.GetTraceSwitch(VSComponent.COMP_GUI_DESIGNER).TraceInfo);
				if (keyType == null || keyType.Length == 0)
				{
					return null;
				}

				// An unknown type, or a template whose CreatePropertyClass gives another class,
				// returns null but still refreshes the property grid.
				if (string.Compare(keyType, PrimaryKeyLabel, false) == 0)
				{
					primaryKey = originalPrimaryKey.CreatePropertyClass() as PrimaryKeyProperties;
					if (primaryKey != null)
					{
						primaryKey.Name = keyName;
						primaryKey.KeyType = keyType;
						KeysList.gridKeys.UserData(KeysList.gridCurIndex, primaryKey);
						KeysList.propertyKeys.PropertyClass = primaryKey;
						tableClassProps = primaryKey;
					}
				}
				else if (string.Compare(keyType, UniqueKeyLabel, false) == 0)
				{
					uniqueKeys = originalUniqueKeys.CreatePropertyClass() as UniqueKeyProperties;
					if (uniqueKeys != null)
					{
						uniqueKeys.Name = keyName;
						uniqueKeys.KeyType = keyType;
						KeysList.gridKeys.UserData(KeysList.gridCurIndex, uniqueKeys);
						KeysList.propertyKeys.PropertyClass = uniqueKeys;
						tableClassProps = uniqueKeys;
					}
				}
				else if (string.Compare(keyType, ForeignKeyLabel, false) == 0)
				{
					foreignKeys = originalForeignKeys.CreatePropertyClass() as ForeignKeyProperties;
					if (foreignKeys != null)
					{
						foreignKeys.Name = keyName;
						foreignKeys.KeyType = keyType;
						KeysList.gridKeys.UserData(KeysList.gridCurIndex, foreignKeys);
						KeysList.propertyKeys.PropertyClass = foreignKeys;
						tableClassProps = foreignKeys;
					}
				}

				KeysList.propertyKeys.RefreshProperty();
			}
			catch (Exception exc)
			{
				VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.COMP_GUI_DESIGNER).TraceError, exc.Message);
			}

			VSTrace.ExitIf(VSTrace.GetTraceSwitch(VSComponent.COMP_GUI_DESIGNER).TraceInfo);
			return tableClassProps;
		}
		#endregion

		#region ToRowValues
		/// <summary>
		/// Builds one bound-row array sized to the grid's column count. Slot 1 gets the key type,
		/// slot 0 gets the name when the type equals a label, and any other slots stay null.
		/// </summary>
		public Object[] ToRowValues(TableKeyProperties refTableKeyProperties)
		{
			PrimaryKeyProperties primaryKey = null;
			UniqueKeyProperties uniqueKeys = null;
			ForeignKeyProperties foreignKeys = null;
			object[] arrayOfBoundData = null;
			int bindArgsCount = 0;
          
			try
			{
				bindArgsCount = KeysList.gridKeys.DataSource.Columns.Count;
				arrayOfBoundData = new object[bindArgsCount];
				arrayOfBoundData[1] = refTableKeyProperties.KeyType;
				// An unknown type leaves the name null. A failed cast is traced, and the array is
				// returned with only its type filled.
				if (string.Compare(refTableKeyProperties.KeyType,
                    this.PrimaryKeyLabel, false) == 0)
				{
					primaryKey = (PrimaryKeyProperties)refTableKeyProperties;
					if (primaryKey != null)
						arrayOfBoundData[0] = primaryKey.Name;
				}
				else if (string.Compare(refTableKeyProperties.KeyType, 
                    this.UniqueKeyLabel, false) == 0)
				{
					uniqueKeys = (UniqueKeyProperties)refTableKeyProperties;
					if (uniqueKeys != null)
						arrayOfBoundData[0] = uniqueKeys.Name;
				}
				else if (string.Compare(refTableKeyProperties.KeyType,
                    this.ForeignKeyLabel, false) == 0)
				{
					foreignKeys = (ForeignKeyProperties)refTableKeyProperties;
					if (foreignKeys != null)
						arrayOfBoundData[0] = foreignKeys.Name;
				}
			}
			catch (Exception exc)
			{
				VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.COMP_GUI_DESIGNER).TraceError, exc.Message);
			}

			return arrayOfBoundData;
		}
		#endregion

		#region updatePrimaryKey
		/// <summary>
		/// Copies the contained object, uniqueness, type, name and columns from tempPrimaryKey into
		/// the object the property grid shows, when that object is a primary key. The grid is then
		/// refreshed either way.
		/// </summary>
		private void updatePrimaryKey(int row, PrimaryKeyProperties tempPrimaryKey)
		{
			try
			{
				PrimaryKeyProperties primaryKey = KeysList.propertyKeys.PropertyClass as PrimaryKeyProperties;
				if (primaryKey != null)
				{
					primaryKey.ContainedObject = tempPrimaryKey.ContainedObject;
					primaryKey.IsUnique = tempPrimaryKey.IsUnique;
					primaryKey.KeyType = tempPrimaryKey.KeyType;
					primaryKey.Name = tempPrimaryKey.Name;
					primaryKey.Columns = tempPrimaryKey.Columns;
				}
				KeysList.propertyKeys.RefreshProperty();
			}
			catch (Exception exc)
			{
				VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.COMP_GUI_DESIGNER).TraceError, exc.Message);
			}
		}
		#endregion

		#region updateUniqueKey
		/// <summary>
		/// Follows the same pattern as updatePrimaryKey for a unique key shown in the property
		/// grid.
		/// </summary>
		private void updateUniqueKey(int row, UniqueKeyProperties tempUniqueKeys)
		{
			try
			{
				UniqueKeyProperties uniqueKeys = KeysList.propertyKeys.PropertyClass as UniqueKeyProperties;
				if (uniqueKeys != null)
				{
					uniqueKeys.ContainedObject = tempUniqueKeys.ContainedObject;
					uniqueKeys.IsUnique = tempUniqueKeys.IsUnique;
					uniqueKeys.KeyType = tempUniqueKeys.KeyType;
					uniqueKeys.Name = tempUniqueKeys.Name;
					uniqueKeys.Columns = tempUniqueKeys.Columns;
				}
				KeysList.propertyKeys.RefreshProperty();
			}
			catch (Exception exc)
			{
				VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.COMP_GUI_DESIGNER).TraceError, exc.Message);
                VsaiDB2Trace.FncData(193, 1, exc.Message);

			}
		}
		#endregion

		#region updateForeignKey
		/// <summary>
		/// Follows the same pattern for a foreign key, which also carries the delete and update
		/// actions, the referenced table's schema and name, and the referenced columns.
		/// </summary>
		private void updateForeignKey(int row, ForeignKeyProperties tempForeignKeys)
		{
			ForeignKeyProperties foreignKeys = null;
			try
			{
				foreignKeys = this.KeysList.propertyKeys.PropertyClass as ForeignKeyProperties;
				if (foreignKeys != null)
				{
					foreignKeys.ContainedObject = tempForeignKeys.ContainedObject;
					foreignKeys.KeyType = tempForeignKeys.KeyType;
					foreignKeys.Name = tempForeignKeys.Name;
					foreignKeys.ActionOnDelete = tempForeignKeys.ActionOnDelete;
					foreignKeys.ActionOnUpdate = tempForeignKeys.ActionOnUpdate;
					foreignKeys.ExternalPrimaryKeys = tempForeignKeys.ExternalPrimaryKeys;
					foreignKeys.ForeignKeyTableName = tempForeignKeys.ForeignKeyTableName;
					foreignKeys.ForeignKeyTableSchema = tempForeignKeys.ForeignKeyTableSchema;
					foreignKeys.Columns = tempForeignKeys.Columns;
				}

				KeysList.propertyKeys.RefreshProperty();
			}
			catch (Exception exc)
			{
				VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.COMP_GUI_DESIGNER).TraceError, exc.Message);
                VsaiDB2Trace.FncData(194, 1, exc.Message);

			}
		}
		#endregion
		#endregion

		#region Script Events
        public override void OnShowScriptMethod(object sender, IBMVSScriptEventArgs UserData1)
		{
		}

		/// <summary>
		/// Both script handlers only raise scriptEventReceived.
		/// </summary>
		public override void OnExecuteBeforeScript(object sender, IBMVSScriptEventArgs e)
		{
            scriptEventReceived = true;
		}

        public override void AfterExecuteScriptMethod(object sender, IBMVSScriptEventArgs e)
        {
            scriptEventReceived = true;
        }
		#endregion

		#region gridKeyValidation
		/// <summary>
		/// Checks bound rows 0 to Rows-2, one per key, in order, and the first row with a null or
		/// empty name decides the result. Named rows, or an exception, give true. Example: names
		/// PK1, empty, UK1 on a plain connection stop at the second row.
		/// </summary>
		private bool gridKeyValidation()
		{
            object[] keyArgs = null;
            try
            {
                int i = 0;
                for (; (i < KeysList.gridKeys.Rows - 1); i++)
                {
                    keyArgs = KeysList.gridKeys.DataSource.Rows[i].ItemArray;
                    if (keyArgs[0] != null && keyArgs[0].ToString().Length != 0)
                        continue;

                    // On a column-organised-capable connection an unnamed key passes without a
                    // message; otherwise the message is shown and false goes back to the
                    // deactivate handler.
                    if (isColumnOrganisedCapable)
                        return true;

                    MessageBox.Show(CNLS.loadString("TABLE_KEYS_VIEW_NO_KEY_NAME"));
                    return false;
                }
            }
            catch (Exception exc)
            {
                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.COMP_GUI_DESIGNER).TraceError, exc.Message);
                VsaiDB2Trace.FncData(191, 1, exc.Message);
            }
				return true;
        }
		#endregion

		#region gridKeys_RemoveGridRow
        /// <summary>
        /// Runs after a row is removed and first lowers the flag for rows added by code.
        /// </summary>
        private void onAfterRemoveGridRowHandler()
        {
            invokedFromKeys = false;

            try
            {
                VSTrace.EnterIf(VSTrace.GetTraceSwitch(VSComponent.COMP_GUI_DESIGNER).TraceInfo);
                // With only the default rows left, both selector lists are emptied and the
                // foreign-key widget is reset.
                if(KeysList.gridKeys.Rows == KeysList.DEFAULT_NUM_ROWS)
                {
                    ColumnsSelector.SetAvailableColumns(null);
                    ColumnsSelector.SetSelectedColumns(null);
                    ForeignKeyWidget.ResetControls();
                }
                else if (KeysList.gridCurIndex == (KeysList.gridKeys.Rows-1))
                {
                    // Whether or not the current row is the last key row, the editors switch to
                    // its key type when it has properties.
                    if (KeysList.gridKeys.UserData(KeysList.gridCurIndex) != null)
                    {
                        TableKeyProperties localKeyPropertyClass = (TableKeyProperties)KeysList.gridKeys.UserData(KeysList.gridCurIndex);
                        if (localKeyPropertyClass != null)
                        {
                            SwitchKeySection(null, localKeyPropertyClass.KeyType);
                        }
                    }
                }
                else
                {
                    if (KeysList.gridKeys.UserData(KeysList.gridCurIndex) != null)
                    {
                        TableKeyProperties currentCellSelectionKeyPropClass =
                            (TableKeyProperties)KeysList.gridKeys.UserData(KeysList.gridCurIndex);
                        if (currentCellSelectionKeyPropClass != null)
                        {
                            SwitchKeySection(null, currentCellSelectionKeyPropClass.KeyType);
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.COMP_GUI_DESIGNER).TraceError, exc.Message);
            }
            VSTrace.ExitIf(VSTrace.GetTraceSwitch(VSComponent.COMP_GUI_DESIGNER).TraceInfo);
		}
		#endregion

		#region  primaryUniqueKeyColumnValidation
		/// <summary>
		/// Returns the first grid row, counting from 1, whose properties are a primary key, or -1
		/// when there is none. AddDefaultKeyRows uses it so a new row is primary only while no
		/// primary key exists.
		/// </summary>
		private int primaryUniqueKeyColumnValidation()
		{
			TableKeyProperties localKeyClass = null;
			int index = -1;
			int row = 1;
			//To get the reference of the column selector list of a row
			//We have stored the list as  user data cell of the G1 grid object
			while (row < KeysList.gridKeys.Rows)
			{
				localKeyClass = 
					KeysList.gridKeys.UserData(row) as TableKeyProperties;
				if (localKeyClass != null &&
					string.Compare(localKeyClass.KeyType,PrimaryKeyLabel,false) == 0)
				{
					index = row;
					break;
				}
				row++;
			}
			return index;
		}
		#endregion

		#region Add Key Handler Stuff
        /// <summary>
        /// Appends one key row: a primary key while the grid has none, otherwise a unique key. For
        /// example, the first Add on an empty grid makes a primary key and every later Add makes a
        /// unique key.
        /// </summary>
        public void AddDefaultKeyRows()
        {
            PrimaryKeyProperties primaryKey = null;
            UniqueKeyProperties uniqueKeys = null;
            try
            {
                // Raised first so the next OnKeyPropertyChanged returns without saving into the
                // new row.
                invokedFromKeys = true;
                string keyType = "";
                int key;
                if (primaryUniqueKeyColumnValidation() == -1)
                {
                    primaryKey = originalPrimaryKey.CreatePropertyClass() as PrimaryKeyProperties;
                    if (primaryKey != null)
                    {
                        primaryKey.KeyType = PrimaryKeyLabel;
                        this.KeysList.gridKeys.AddRow(ToRowValues(primaryKey));
                        // The new row is the last grid row, Rows - 1. It becomes the selected row
                        // and carries its properties as user data before the property grid shows
                        // it.
                        key = this.KeysList.gridKeys.Rows - 1;
                        this.KeysList.gridKeys.Row = this.KeysList.gridKeys.Rows - 1;
                        KeysList.gridKeys.UserData(key, primaryKey);
                        KeysList.propertyKeys.PropertyClass = primaryKey;
                        keyType = primaryKey.KeyType;
                    }
                }
                else
                {
                    uniqueKeys = originalUniqueKeys.CreatePropertyClass() as UniqueKeyProperties;
                    if (uniqueKeys != null)
                    {
                        uniqueKeys.KeyType = UniqueKeyLabel;
                        this.KeysList.gridKeys.AddRow(ToRowValues(uniqueKeys));
                        key = this.KeysList.gridKeys.Rows - 1;
                        this.KeysList.gridKeys.Row = this.KeysList.gridKeys.Rows - 1;
                        KeysList.gridKeys.UserData(key, uniqueKeys);
                        KeysList.propertyKeys.PropertyClass = uniqueKeys;
                        keyType = uniqueKeys.KeyType;
                    }
                }
                KeysList.propertyKeys.RefreshProperty();
                // The editors then switch to the new row's type. If no template gave an object,
                // keyType stays empty.
                SwitchKeySection(null, keyType);
            }
            catch (Exception exc)
            {
                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.COMP_GUI_DESIGNER).TraceError, exc.Message);
            }
        }

        /// <summary>
        /// Adds a row for an existing database key. Its properties wrap tableChild as their
        /// contained object under the matching key interface, and the bound row holds just the name
        /// and type. The row isn't selected and SwitchKeySection isn't called.
        /// </summary>
        public void AddKeyRowFromObject(string keyTypeAndOperation, Core tableChild)
        {
            int key = -1;
            object[] arrayOfBoundData = null;

            PrimaryKeyProperties refPrimaryKey = null;
            UniqueKeyProperties refUniqueKeys = null;
            ForeignKeyProperties refForeignKeys = null;
            invokedFromKeys = true;
            try
            {
                if (keyTypeAndOperation == null || keyTypeAndOperation.Length == 0)
                {
                    return;
                }

                if (string.Compare(keyTypeAndOperation, PrimaryKeyLabel, false) == 0)
                {
                    refPrimaryKey = originalPrimaryKey.CreatePropertyClass() as PrimaryKeyProperties;
                    if (refPrimaryKey != null)
                    {
                        refPrimaryKey.Name = tableChild.Name;
                        refPrimaryKey.KeyType = keyTypeAndOperation;
                        // tableChild must be of the class that matches the type; otherwise as
                        // gives null and the properties wrap nothing.
                        refPrimaryKey.ContainedObject = (IPrimaryKey)(tableChild as PrimaryKeyObject);

                        arrayOfBoundData = new object[] { refPrimaryKey.Name, refPrimaryKey.KeyType };
                        this.KeysList.gridKeys.AddRow(arrayOfBoundData);
                        key = this.KeysList.gridKeys.Rows - 1;
                        KeysList.gridKeys.UserData(key, refPrimaryKey);
                        KeysList.propertyKeys.PropertyClass = refPrimaryKey;
                    }
                }
                else if (string.Compare(keyTypeAndOperation, UniqueKeyLabel, false) == 0)
                {
                    refUniqueKeys = originalUniqueKeys.CreatePropertyClass() as UniqueKeyProperties;
                    if (refUniqueKeys != null)
                    {
                        refUniqueKeys.Name = tableChild.Name;
                        refUniqueKeys.KeyType = keyTypeAndOperation;
                        refUniqueKeys.ContainedObject = (IUniqueKey)(tableChild as KeyDefinition);
                        arrayOfBoundData = new object[] { refUniqueKeys.Name, refUniqueKeys.KeyType };
                        this.KeysList.gridKeys.AddRow(arrayOfBoundData);
                        key = this.KeysList.gridKeys.Rows - 1;
                        KeysList.gridKeys.UserData(key, refUniqueKeys);
                        KeysList.propertyKeys.PropertyClass = refUniqueKeys;
                    }
                }
                else if (string.Compare(keyTypeAndOperation, ForeignKeyLabel, false) == 0)
                {
                    refForeignKeys = originalForeignKeys.CreatePropertyClass() as ForeignKeyProperties;
                    if (refForeignKeys != null)
                    {
                        refForeignKeys.Name = tableChild.Name;
                        refForeignKeys.KeyType = keyTypeAndOperation;
                        refForeignKeys.ContainedObject = (IForeignKey)(tableChild as ForeignKeyObject);

                        arrayOfBoundData = new object[] { refForeignKeys.Name, refForeignKeys.KeyType };
                        this.KeysList.gridKeys.AddRow(arrayOfBoundData);
                        key = this.KeysList.gridKeys.Rows - 1;
                        KeysList.gridKeys.UserData(key, refForeignKeys);
                        KeysList.propertyKeys.PropertyClass = refForeignKeys;
                    }
                }
                KeysList.propertyKeys.RefreshProperty();
            }
            catch (Exception exc)
            {
                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.COMP_GUI_DESIGNER).TraceError, exc.Message);
            }
        }
		#endregion

		#region Widget Event Handlers
		private void OnWidgetActivated(object sender, System.EventArgs e)
		{
            RefreshKeyProperties(null, null);
        }

		/// <summary>
		/// Leaving the foreign-key widget saves its values into the current row's key through
		/// RefreshKeyProperties.
		/// </summary>
		private void derivedForeignKeyWidget1_Leave(object sender, System.EventArgs e)
		{
			RefreshKeyProperties(sender, null);
		}

		private void derivedForeignKeyWidget1_Load(object sender, System.EventArgs e)
		{
		}

		private void keysListWidget1_Load(object sender, System.EventArgs e)
		{
		}

		private void TableKeysView_Load(object sender, System.EventArgs e)
		{
		}

		/// <summary>
		/// Writes the editors back into the current row's properties without touching the name or
		/// type. Nothing happens without a connection instance, or when the row has no properties.
		/// </summary>
		public void RefreshKeyProperties(object sender, GridControlWidget grid)
		{
			PrimaryKeyProperties primaryKey = null;
			UniqueKeyProperties uniqueKeys = null;
			ForeignKeyProperties foreignKeys = null;
			try
			{
				VSTrace.EnterIf(VSTrace.GetTraceSwitch(VSComponent.COMP_GUI_DESIGNER).TraceInfo);
				DataConn vsConn = null;
				if (ParentDesigner != null && ParentDesigner.InputObject != null &&
					ParentDesigner.InputObject.Parent != null)
				{
					vsConn = ParentDesigner.InputObject.Parent as DataConn;
				}
				if (vsConn == null || vsConn.VsConnInst == null)
				{
					VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.COMP_GUI_DESIGNER).TraceError, "vsConn is null");
					return;
				}

				int row = KeysList.gridCurIndex;
				TableKeyProperties keyClass = KeysList.gridKeys.UserData(row) as TableKeyProperties;
				if (keyClass != null)
				{
					SplitKeyProperties(keyClass, out primaryKey, out uniqueKeys, out foreignKeys);
					// Primary and unique keys take their columns from the selector, and only a
					// primary key marks the table's columns; a foreign key takes the foreign-key
					// widget's values.
					if (primaryKey != null)
					{
						primaryKey.Columns = ColumnsSelector.GetSelectedColumns(vsConn.VsConnInst);
						KeysList.gridKeys.UserData(row, primaryKey);
						SetColumnSelections(primaryKey.Columns, true);
					}
					if (uniqueKeys != null)
					{
						uniqueKeys.Columns = ColumnsSelector.GetSelectedColumns(vsConn.VsConnInst);
						KeysList.gridKeys.UserData(row, uniqueKeys);
					}
					if (foreignKeys != null)
					{
						ForeignKeyWidget.ApplyToProperties(ref foreignKeys);
						KeysList.gridKeys.UserData(row, foreignKeys);
					}
				}
			}
			catch (Exception exc)
			{
				VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.COMP_GUI_DESIGNER).TraceError, exc.Message);
				VsaiDB2Trace.FncData(189, 1, exc.Message);
			}
			VSTrace.ExitIf(VSTrace.GetTraceSwitch(VSComponent.COMP_GUI_DESIGNER).TraceInfo);
		}
        #endregion

		#region XML of foreign keys
		/// <summary>
		/// Clears the LIST_OF_FOREIGN_KEYS node and rebuilds it with one FOREIGN_KEY element per
		/// grid row that holds a foreign key. Each element holds the name, the referenced schema
		/// and table, and both actions. Returns the rebuilt node's XML, or null when the node is
		/// missing.
		/// </summary>
		public string GetForeignKeysXml()
		{
			XmlNode listNode = null;
			XmlNode valueNode, mappingNode, foreignKeyNode;
			PrimaryKeyProperties primaryKey = null;
			UniqueKeyProperties uniqueKeys = null;
			ForeignKeyProperties foreignKeys = null;
			try
			{
				VSTrace.EnterIf(VSTrace.GetTraceSwitch(VSComponent.COMP_GUI_DESIGNER).TraceInfo);
				listNode = GetXmlNodeRelative("LIST_OF_FOREIGN_KEYS");
				if (listNode == null)
				{
					return null;
				}
				listNode.RemoveAll();

				for (int row = 1; row < KeysList.gridKeys.Rows; row++)
				{
					TableKeyProperties keyClass = (TableKeyProperties)KeysList.gridKeys.UserData(row);
					if (keyClass == null)
						continue;

					SplitKeyProperties(keyClass, out primaryKey, out uniqueKeys, out foreignKeys);
					if (foreignKeys == null)
						continue;

					foreignKeyNode = base.CreateAndAppendNode("FOREIGN_KEY", listNode);
					valueNode = base.CreateAndAppendNode("NAME", foreignKeyNode);
					valueNode.InnerText = IdentifierFormatter.FormatForXml(foreignKeys.Name);
					valueNode = base.CreateAndAppendNode("FOREIGN_KEY_SCHEMA_NAME", foreignKeyNode);
					valueNode.InnerText = IdentifierFormatter.FormatForXml(foreignKeys.ForeignKeyTableSchema);
					valueNode = base.CreateAndAppendNode("FOREIGN_KEY_TABLE_NAME", foreignKeyNode);
					// The referenced table name is written as it stands; the other values go
					// through FormatForXml.
					valueNode.InnerText = foreignKeys.ForeignKeyTableName;
					valueNode = base.CreateAndAppendNode("ACTION_ON_DELETE", foreignKeyNode);
					valueNode.InnerText = IdentifierFormatter.FormatForXml(foreignKeys.ActionOnDelete);
					valueNode = base.CreateAndAppendNode("ACTION_ON_UPDATE", foreignKeyNode);
					valueNode.InnerText = IdentifierFormatter.FormatForXml(foreignKeys.ActionOnUpdate);

					// Column i of the key is paired with referenced column i by position, so both
					// lists need the same length. For example, columns {A, B} with referenced {X,
					// Y} give the mappings A to X and B to Y.
					for (int column = 0; column < foreignKeys.Columns.Count; column++)
					{
						mappingNode = base.CreateAndAppendNode("FKEY_MAPPING", foreignKeyNode);
						string columnName = (string)foreignKeys.Columns.GetByIndex(column);
						string referencedColumn = (string)foreignKeys.ExternalPrimaryKeys.GetByIndex(column);
						valueNode = base.CreateAndAppendNode("EXTERNAL_TABLE_PRIMARY_KEY", mappingNode);
						valueNode.InnerText = IdentifierFormatter.FormatForXml(referencedColumn);
						valueNode = base.CreateAndAppendNode("COLUMN", mappingNode);
						valueNode.InnerText = IdentifierFormatter.FormatForXml(columnName);
					}
				}
			}
			catch (Exception exc)
			{
				VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.COMP_GUI_DESIGNER).TraceError, exc.Message);
				VsaiDB2Trace.FncData(190, 1, exc.Message);
			}
			VSTrace.ExitIf(VSTrace.GetTraceSwitch(VSComponent.COMP_GUI_DESIGNER).TraceInfo);
			return listNode.OuterXml;
		}

		/// <summary>
		/// Creates an element with no namespace in the given document and appends it to
		/// referenceNode, or to the root of MasterModelDOM when referenceNode is null.
		/// GetForeignKeysXml uses the base class's two-argument form instead.
		/// </summary>
		public XmlNode CreateAndAppendNode(XmlDocument document, string nodeName, XmlNode referenceNode)
		{
			XmlNode retNode;

			retNode = document.CreateNode(XmlNodeType.Element, nodeName, "");

			if(referenceNode==null)
				this.MasterModelDOM.DocumentElement.AppendChild(retNode);
			else
				referenceNode.AppendChild(retNode);

			return retNode;
		}
		#endregion

		#region Hot keys
        /// <summary>
        /// Keys flags print as, for example, "A, Alt", so the upper-cased text before the first
        /// comma is the pressed key, here "A". Without a comma, null is returned.
        /// </summary>
        private string getStringFromKeyCode(Keys keyData)
        {
            string keyText = keyData.ToString().Trim().ToUpper();
            int separatorIndex = keyText.IndexOf(",");
            if (separatorIndex == -1)
            {
                return null;
            }
            return keyText.Substring(0, separatorIndex);
        }

        /// <summary>
        /// Handles Alt combinations for this page and always passes the key on to the base class
        /// afterwards.
        /// </summary>
        protected override bool ProcessCmdKey(ref System.Windows.Forms.Message m, Keys keyData)
        {
            string strPressedKey = null;
            if (keyData.ToString().ToUpper().IndexOf("ALT") > 0)
            {
                // The pressed key is prefixed with an ampersand, so "A" becomes "&A", and matched
                // against caption mnemonics.
                strPressedKey = getStringFromKeyCode(keyData);
                strPressedKey = "&" + strPressedKey;
                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.COMP_GUI_DESIGNER).TraceInfo, strPressedKey);

                // Captions are tried in order: the three section titles, then the two selector
                // labels, then the properties description. The first caption containing the
                // mnemonic gets focus, and a match at the very start of a caption doesn't count.
                if (CNLS.loadString("TABLE_KEYS_VIEW_KEYS_LIST_SEC").ToUpper().IndexOf(strPressedKey.ToUpper()) > 0)
                {
                    KeysList.CollapseExpandButton.Focus();
                }
                else if (CNLS.loadString("TABLE_KEYS_VIEW_PKUK_DEFN_SEC").ToUpper().IndexOf(strPressedKey.ToUpper()) > 0)
                {
                    ColumnsSelector.CollapseExpandButton.Focus();
                }
                else if (CNLS.loadString("TABLE_KEYS_VIEW_FK_DEFN_SEC").ToUpper().IndexOf(strPressedKey.ToUpper()) > 0)
                {
                    ForeignKeyWidget.CollapseExpandButton.Focus();
                }
                else if (ColumnsSelector.lblAvailableColumns.Text.ToUpper().IndexOf(strPressedKey.ToUpper()) > 0)
                {
                    // Focus goes to the first data cell, at column 1 and row 1, of the matching
                    // selector grid.
                    ColumnsSelector.gridAvailableColumns.SetFocus();
                    ColumnsSelector.gridAvailableColumns.Grid.Col = 1;
                    ColumnsSelector.gridAvailableColumns.Grid.Row = 1;
                }
                else if (ColumnsSelector.lblSelectedColumns.Text.ToUpper().IndexOf(strPressedKey.ToUpper()) > 0)
                {
                    ColumnsSelector.gridSelectedColumns.SetFocus();
                    ColumnsSelector.gridSelectedColumns.Grid.Col = 1;
                    ColumnsSelector.gridSelectedColumns.Grid.Row = 1;
                }
                else if (KeysList.PropertiesDescription.ToUpper().IndexOf(strPressedKey.ToUpper()) > 0)
                {
                    KeysList.propertyKeys.PropertyGrid.Focus();
                }
            }
            return base.ProcessCmdKey(ref m, keyData);
        }
		#endregion

		#region copyHashTableToSortedList
		/// <summary>
		/// Builds a list of the edited table's columns and lets the selector update it against
		/// sourceList, which it receives by ref. sourceList is then returned; after an error it is
		/// returned as it then stands, with the stack trace logged.
		/// </summary>
		private SortedList copyHashTableToSortedList(SortedList sourceList)
		{
		    try
			{
				TableWithColumns inputTable = this.ParentDesigner.InputObject as TableWithColumns;
				SortedList inputTableColumnObject = inputTable.ListOfColumns;
				SortedList inputTableGridColumns = new SortedList();
				TableWithColumns.CopyKeyValuePairsToSortedList(inputTableColumnObject, ref inputTableGridColumns);
                if (null != inputTableGridColumns && null != sourceList)
                {
                    ColumnsSelector.UpdateColumnsList(inputTableColumnObject, ref inputTableGridColumns, ref sourceList);
                }
            }
        	catch (Exception exc)
			{
                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.COMP_GUI_DESIGNER).TraceError, exc.StackTrace);
            }
		    return sourceList;
		}
		#endregion
    }
}
