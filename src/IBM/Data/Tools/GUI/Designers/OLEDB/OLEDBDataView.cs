/*
 * Lets the user choose a table, or type a query, for an OLE DB function, then lists its columns,
 * shows sample rows, and builds the column mapping that becomes the function's return columns.
 * Activation compares the selected connection string with the last one seen and reloads the table
 * list when it differs. Table, radio and Execute events go through ResetSelection to
 * LoadColumnMetadata. LoadColumnMetadata runs OLEDBListColumns queries through the sample widget's
 * connection, keeps the results as six parallel lists in tableInformation and fills the
 * available-columns grid. The forward and back buttons then add or remove mapping rows from those
 * lists, and edits in the mapping grid flow back through UpdateChangedRow. ToObject writes the
 * chosen source and the mapping into the OLEDBFunction, and the temporary sample functions
 * recorded along the way are dropped after script execution.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using EnvDTE;
using System.Windows.Forms ;

using IBM.Data.Tools.Util;
using IBM.Data.Tools.Widgets ;
using IBM.Data.Tools.IBMObjects;
using IBM.Data.Tools.Property;
using IBM.Data.Tools.GUI.Designers.QBuilderHandle;
using IBM.Data.Tools.GUI.Designers.OLEDB;
using IBM.Data.Tools.Provider.Common;
using IBM.Data.Tools.Utilities.Common;
using IBM.Data.Tools.db2vcmui.gui;

using CNLSLoader = IBM.Data.Tools.Utilities.Common.CNLS;

namespace IBM.Data.Tools.GUI.Designers.Oledb {
	/// <summary>
	/// OLEDB Data SQL View.
	/// </summary>
	public class OLEDBDataView : IBMVSDesignerView {

		#region Private Members
		/// <summary>
		/// Disposed in Dispose only when it is non-null.
		/// </summary>
		private System.ComponentModel.IContainer components;
		public OLEDBTableFunctionDesigner tableFunctionDesigner;
		public OLEDBSourceDataWidget sourceDataWidget ;
		public OLEDBShowSampleDataWidget sampleDataWidget ;
		public ColumnsSelectorWidget columnsSelectorWidget ;
		public OLEDBColumnMappingWidget columnMappingWidget ;
		/// <summary>
		/// Passed to QueryBuilderHelper.GetQueryText by UpdateSQLStmt and set back to 0 after every
		/// such call.
		/// </summary>
		public int selectedTableIndex;
		/// <summary>
		/// Six parallel lists filled by GetColumnMetadata: 0 names, 1 TYPE values, 2 DB2 type
		/// strings with "DEC(" rewritten to "DECIMAL(", 3 sizes capped at 32768, 4 precision, 5
		/// scale. Entry i of each list describes the same column. The array is replaced by a new
		/// one with six null slots before each metadata query and when no columns can be listed, so
		/// readers must allow null slots.
		/// </summary>
		ArrayList[] tableInformation = null;
		/// <summary>
		/// Display type strings built by LoadColumnMetadata, kept in the same order as the column
		/// names passed with them to the sample widget and to DefineColumns.
		/// </summary>
		ArrayList tblCols = null;
		EnvDTE.Document doc;
		EnvDTE.DocumentEvents docEvent;
		/// <summary>
		/// Read from the provider widget on every LoadColumnMetadata call and inserted as written
		/// as the first argument of OLEDBListColumns.
		/// </summary>
		public string connectionString;
		/// <summary>
		/// Table name or trimmed query text; ToObject copies it into function.Rowset, and
		/// LoadTableList sets it to null when no tables are loaded.
		/// </summary>
		public string selectedTableOrQuery;
		/// <summary>
		/// True only after the last GetSampleData call succeeded; ResetSelection then drops
		/// sampleDataWidget.fnName before loading again.
		/// </summary>
		public bool sampleDataLoaded;
		/// <summary>
		/// Set by the Execute button and cleared by every edit of the SQL text;
		/// OnExecuteBeforeScript warns while query mode is on and this is false.
		/// </summary>
		public bool queryExecutionPending;
		/// <summary>
		/// Names of the temporary functions created for sample data; tempFunctionCount is the
		/// number of filled slots, and all of them are passed to dropTempFunction together.
		/// </summary>
		public string[] tempFunctionNames;
		public int tempFunctionCount;
		/// <summary>
		/// Set by buildGridColumns once the selected grid holds as many rows as there are columns;
		/// while it is true, forward clicks add no mapping rows. RemoveGridWidgetCols and
		/// ResetSelection clear it.
		/// </summary>
		public bool gridHasChanges;
		/// <summary>
		/// Toggled by ResetSelection: when true, the reload runs and the flag is cleared; when
		/// false, the call only sets it true. The radio and Execute handlers set it true first, so
		/// they always reload. A combo change uses the current value, so it reloads only when the
		/// flag is already true.
		/// </summary>
		public bool refreshRequired = true;
		/// <summary>
		/// Connection string seen at the previous activation; it starts empty, so the first
		/// activation with a different non-null connection string reloads the table list.
		/// </summary>
		public string lastConnectionName = "";

		#endregion

		#region Constructor
		/// <summary>
		/// Creates and lays out the widgets before the activation handlers are attached; data
		/// loading waits for InitializeWidgets and the first activation.
		/// </summary>
		public OLEDBDataView() {
			INITIALIZE_WIDGETS();
			OnDeActivateHandler +=new IBMVSDesignerCore.ActivateDesignerEventHandler(DocClosedHandler);
			OnActivateHandler +=new IBMVSDesignerCore.ActivateDesignerEventHandler(WindowActivateHandler);
            // Initial capacity of 50, doubled by LoadColumnMetadata whenever every slot is filled.
            tempFunctionNames = new string[50];
			// All six slots stay null until GetColumnMetadata succeeds; buildGridColumns checks
			// slot 0 for null before using it.
			tableInformation = new ArrayList[6];
		}
		#endregion

		#region Public Methods

		/// <summary>
		/// This function has the initial code to define the Widgets and initialize
		/// its data and events. It should call the Initialize method of each Widget
		/// and set title for each one. The events associated to the widgets are also
		/// handled here.
		/// </summary>
        protected override void InitializeWidgets(IBMVSWidgetManager WidgetManager, string CurrentCommand)
        {
			// Takes the connection from the parent of the ConnectionNode input; if the input is
			// not a ConnectionNode or its parent is not a DataConn, sampleDataWidget.vsConn is
			// left as it is. All column-listing queries here run through that connection.
			DataConn conn = null;
			ConnectionNode tableFunction = ParentDesigner.InputObject as ConnectionNode;
			if( tableFunction != null )
				conn = tableFunction.Parent as DataConn;
			if( conn != null )
				sampleDataWidget.vsConn = conn.VsConnInst;

			// Table-combo, radio and Execute events lead to ResetSelection, SQL edits to
			// SqlTextChangedEvent, and the widget's ButtonClicked event straight to
			// LoadColumnMetadata.
			sourceDataWidget.Initialize(this, null );
			sourceDataWidget.TitleCaption = CNLSLoader.loadString( "OLEDBSRCDATA_WGT_SECTION_TITLE" ) ;
			sourceDataWidget.ExpandInitially = true;
			sourceDataWidget.comboTblName.SelectedIndexChanged +=new EventHandler(comboTblName_SelectedIndexChanged);
			sourceDataWidget.ibmvssqlEditor1.db2IntellisenseEditorWidget.TextChanged +=new EventHandler(SqlTextChangedEvent);
			sourceDataWidget.ButtonClicked +=new OLEDBSourceDataWidget.ButtonClickedEventHandler(LoadColumnMetadata);
			sourceDataWidget.comboTblName.SelectedIndexChanged +=new EventHandler(comboTblName_SelectedIndexChanged);
			sourceDataWidget.btnExecuteQuery.Click +=new EventHandler(btnExecuteQuery_Click);
			sourceDataWidget.radioBtnTbl.Click +=new EventHandler(radioBtnTbl_Click);
			sourceDataWidget.radioBtnQuery.Click +=new EventHandler(radioBtnQuery_Click);
			// Init receives the designer's DataConnectionXML after all handlers are attached.
			sourceDataWidget.Init(this.DataConnectionXML);

			sampleDataWidget.Initialize(this, null );
			sampleDataWidget.TitleCaption = CNLSLoader.loadString( "OLEDBSPLDATA_WGT_SECTION_TITLE" ) ;
			sampleDataWidget.ExpandInitially = false;

			// The selector is passed a single false option and has its ordering column and up/down
			// buttons hidden, so the only changes it reports here come from the forward and back
			// buttons.
			columnsSelectorWidget.Initialize(this, new object[] { false });
			columnsSelectorWidget.ShowOrderColumn(false);
			columnsSelectorWidget.ShowUpAndDownButtons(false);
			columnsSelectorWidget.TitleCaption = CNLSLoader.loadString( "OLEDBDATACOL_WGT_SECTION_TITLE" ) ;
			columnsSelectorWidget.btnForward.Click +=new EventHandler(btnForward_Click);
			columnsSelectorWidget.btnBack.Click +=new EventHandler(btnBack_Click);
			// Sets up the available-columns grid before any data exists; DefineColumns later
			// supplies its DataTable.
			columnsSelectorWidget.DefineAvailableGridColumns();

			columnMappingWidget.TitleCaption = CNLSLoader.loadString( "OLEDBCOLMAPPING_WGT_SECTION_TITLE" ) ;
			columnMappingWidget.Initialize(this, null );
			// Data-type choices made in the mapping grid's property dropdown are routed to
			// UpdateChangedRow, which keeps tableInformation and the selected grid in step.
			columnMappingWidget.OLEDBColumnGridWidget1.ColProperties.ColumnProperty.SelectedItemValueChanged +=new PropertyControlWidget.SelectValueEventHandler(OLEDBColumnGridWidget_SelectedItemValueChanged);

			ToolbarActivateImage = DB2DesignerGraphics.GetFunctionDataImage();

		}

		/// <summary>
		/// NLSFormat it
		/// </summary>
		public override void NLSize() {
			// The title and the toolbar tooltip use the same resource key; each widget then
			// localizes its own text.
			DesignerTitle = CNLSLoader.loadString( "OLEDB_FN_DATA_VIEW" );
			ToolbarActivateToolTip = CNLSLoader.loadString( "OLEDB_FN_DATA_VIEW" );
			sourceDataWidget.NLSize();
			sampleDataWidget.NLSize();
			columnsSelectorWidget.NLSize();
			columnMappingWidget.NLSize();
		}

		/// <summary>
		/// UI Rules
		/// </summary>
		public override void ApplyAccessibility() {
			// Each widget applies its own accessibility settings; this view adds none.
			sourceDataWidget.Accesselize() ;
			sampleDataWidget.Accesselize();
			columnsSelectorWidget.Accesselize();
			columnMappingWidget.Accesselize();
		}

		/// <summary>
		/// Sets the F1 help keyword
		/// </summary>
		protected override void SetHelpKeyword()
		{
            F1HelpKeyword = "vs.ibmdb.dsgnr.functiondata";
		}

		public override void ToXML() {
			if( MasterModelDOM == null )
				return ;
		}

		public override void Reset() {
			return ;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed, false if unmanaged</param>
		protected override void Dispose(bool disposing) {
			// Disposes the container only for managed disposal, then always lets the base class
			// finish.
			if( disposing && components != null )
				components.Dispose();
			base.Dispose(disposing);
		}

		/// <summary>
		/// Creates the widgets of the view and lays them out.
		/// </summary>
		private void INITIALIZE_WIDGETS() {
			// Builds the four widgets and stacks them vertically at y 15, 240, 485 and 715 inside
			// a 550 by 1000 view. SuspendLayout, followed by ResumeLayout(false) and
			// PerformLayout, batches all the property changes into a single layout pass.
			this.sourceDataWidget = new OLEDBSourceDataWidget();
			this.sampleDataWidget = new OLEDBShowSampleDataWidget();
			this.columnsSelectorWidget = new ColumnsSelectorWidget();
			this.columnMappingWidget = new OLEDBColumnMappingWidget();
			this.SuspendLayout();
			// 
			// sourceDataWidget
			// 
			this.sourceDataWidget.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.sourceDataWidget.AutoSize = true;
			this.sourceDataWidget.CodeGenerator = null;
			this.sourceDataWidget.CollapseExpandButton = null;
			this.sourceDataWidget.Connection = null;
			this.sourceDataWidget.DataConnectionXML = null;
			this.sourceDataWidget.ExpandInitially = true;
			this.sourceDataWidget.IncludeConnectionXML = true;
			this.sourceDataWidget.Location = new System.Drawing.Point(50, 15);
			this.sourceDataWidget.MasterModelDOM = null;
			this.sourceDataWidget.Mode = IBMVSCodeGenerator.CodeGeneratorMode.CREATE;
			this.sourceDataWidget.ModelDOMXpath = null;
			this.sourceDataWidget.Name = "OLEDBSourceDataWidget1";
			this.sourceDataWidget.OriginalMasterModelDOM = null;
			this.sourceDataWidget.Sectionlize = true;
			this.sourceDataWidget.Size = new System.Drawing.Size(376, 218);
			this.sourceDataWidget.TabIndex = 0;
			this.sourceDataWidget.Table = null;
			this.sourceDataWidget.UIManager = null;
			this.sourceDataWidget.Value = null;
			this.sourceDataWidget.XMLManagerRootTagName = "IBM_VS_WIDGET_MANAGER";
			// 
			// sampleDataWidget
			// 
			this.sampleDataWidget.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.sampleDataWidget.AutoSize = true;
			this.sampleDataWidget.AutoSizeMode = AutoSizeMode.GrowAndShrink;
			this.sampleDataWidget.AutoValidate = AutoValidate.EnablePreventFocusChange;
			this.sampleDataWidget.CodeGenerator = null;
			this.sampleDataWidget.CollapseExpandButton = null;
			this.sampleDataWidget.Connection = null;
			this.sampleDataWidget.DataConnectionXML = null;
			this.sampleDataWidget.ExpandInitially = false;
			this.sampleDataWidget.IncludeConnectionXML = true;
			this.sampleDataWidget.Location = new System.Drawing.Point(77, 240);
			this.sampleDataWidget.MasterModelDOM = null;
			this.sampleDataWidget.Mode = IBMVSCodeGenerator.CodeGeneratorMode.CREATE;
			this.sampleDataWidget.ModelDOMXpath = null;
			this.sampleDataWidget.Name = "OLEDBShowSampleDataWidget1";
			this.sampleDataWidget.OriginalMasterModelDOM = null;
			this.sampleDataWidget.Sectionlize = true;
			this.sampleDataWidget.Size = new System.Drawing.Size(376, 237);
			this.sampleDataWidget.TabIndex = 1;
			this.sampleDataWidget.Table = null;
			this.sampleDataWidget.UIManager = null;
			this.sampleDataWidget.Value = null;
			this.sampleDataWidget.XMLManagerRootTagName = "IBM_VS_WIDGET_MANAGER";
			// 
			// columnsSelectorWidget
			// 
			this.columnsSelectorWidget.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.columnsSelectorWidget.AutoSize = true;
			this.columnsSelectorWidget.CodeGenerator = null;
			this.columnsSelectorWidget.CollapseExpandButton = null;
			this.columnsSelectorWidget.DataConnectionXML = null;
			this.columnsSelectorWidget.ExpandInitially = true;
			this.columnsSelectorWidget.IncludeConnectionXML = true;
			this.columnsSelectorWidget.Location = new System.Drawing.Point(55, 485);
			this.columnsSelectorWidget.MasterModelDOM = null;
			this.columnsSelectorWidget.Mode = IBMVSCodeGenerator.CodeGeneratorMode.CREATE;
			this.columnsSelectorWidget.ModelDOMXpath = null;
			this.columnsSelectorWidget.Name = "columnsSelectorWidget1";
			this.columnsSelectorWidget.OriginalMasterModelDOM = null;
			this.columnsSelectorWidget.Sectionlize = true;
			this.columnsSelectorWidget.Size = new System.Drawing.Size(376, 220);
			this.columnsSelectorWidget.TabIndex = 2;
			this.columnsSelectorWidget.UIManager = null;
			this.columnsSelectorWidget.Value = null;
			this.columnsSelectorWidget.XMLManagerRootTagName = "COLUMN_SELECTOR_WIDGET";
			// 
			// columnMappingWidget
			// 
			this.columnMappingWidget.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.columnMappingWidget.AutoSize = true;
			this.columnMappingWidget.AutoSizeMode = AutoSizeMode.GrowAndShrink;
			this.columnMappingWidget.CodeGenerator = null;
			this.columnMappingWidget.CollapseExpandButton = null;
			this.columnMappingWidget.DataConnectionXML = null;
			this.columnMappingWidget.ExpandInitially = true;
			this.columnMappingWidget.IncludeConnectionXML = true;
			this.columnMappingWidget.Location = new System.Drawing.Point(55, 715);
			this.columnMappingWidget.MasterModelDOM = null;
			this.columnMappingWidget.Mode = IBMVSCodeGenerator.CodeGeneratorMode.CREATE;
			this.columnMappingWidget.ModelDOMXpath = null;
			this.columnMappingWidget.Name = "OLEDBColumnMappingWidget";
			this.columnMappingWidget.OriginalMasterModelDOM = null;
			this.columnMappingWidget.Sectionlize = true;
			this.columnMappingWidget.Size = new System.Drawing.Size(500, 270);
			this.columnMappingWidget.TabIndex = 3;
			this.columnMappingWidget.UIManager = null;
			this.columnMappingWidget.Value = null;
			this.columnMappingWidget.XMLManagerRootTagName = "OLEDB_COLUMN_MAPPING_WIDGET";
			// 
			// OLEDBDataView
			// 
			this.Controls.Add(this.sourceDataWidget);
			this.Controls.Add(this.sampleDataWidget);
			this.Controls.Add(this.columnsSelectorWidget);
			this.Controls.Add(this.columnMappingWidget);
			this.Name = "OLEDBDataView";
			this.Size = new System.Drawing.Size(550, 1000);
			this.Load += new EventHandler(OLEDBDataView_Load);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		private void OLEDBDataView_Load(object sender, EventArgs e) {
		}

		/// <param name="InputObj"></param>
		public override void FromObject(Core InputObj) {

			VSTrace.ExitIf(VSTrace.GetTraceSwitch(VSComponent.GUI).TraceInfo);
		}

		/// <summary>
		/// Writes the function's source (the table or query) and the columns it returns (those
		/// of the mapping) into it.
		/// </summary>
		public override void ToObject(Core InputObj) {
			// Inputs that are not OLEDBFunction are ignored. Rowset receives selectedTableOrQuery,
			// which may be null after an empty table list.
			OLEDBFunction function = InputObj as OLEDBFunction;
			if( function == null )
				return;
			function.Rowset = selectedTableOrQuery;
			function.ReturnColumns = columnMappingWidget.OLEDBColumnGridWidget1.GetParameters();
		}

		#endregion

		#region Control Events
		/// <summary>
		/// Example: if the previous string was A and the function view now reports B, the SQL
		/// editor is emptied, the table list is reloaded, and B is stored. Nothing changes while
		/// either string is null. The handler always returns true.
		/// </summary>
		private bool WindowActivateHandler(object sender, IBMVSDesignerActivateEventArgs e) {
			if( lastConnectionName != null && GetFunctionView().SelectedConnectionString != null )
			{
				if( !lastConnectionName.Equals(GetFunctionView().SelectedConnectionString) ) 
				{
					// Clearing the editor raises SqlTextChangedEvent, which disables Execute and
					// resets selectedTableOrQuery to an empty string before the reload.
					sourceDataWidget.ibmvssqlEditor1.Text = "";
					// Not the same connection as before
					LoadTableList();
				}
				lastConnectionName = GetFunctionView().SelectedConnectionString;
			}
			return true;
		}
		private bool DocClosedHandler(object sender, IBMVSDesignerActivateEventArgs e) {
			return true;
		}
		/// <summary>
		/// If DemandWidgetDBOperation returns true the physical database
		/// operation in this view was sucessful.
		/// </summary>
		/// <returns></returns>
		private bool DemandWidgetDBOperation() {			
			return true;
		}

		private void DropDB2Object(object sender, IBMVSDesignerActivateEventArgs e) {
			sampleDataWidget.dropTempFunction(tempFunctionNames, tempFunctionCount);
		}

		/// <summary>
		/// Writes the prepared SQL statement into the SQL editor.
		/// </summary>
		private void UpdateSQLStmt(EnvDTE.Document doc) {
			// Query-builder text for selectedTableIndex replaces the editor text only when it is
			// not blank; the index is reset to 0 either way.
			string preparedSqlStmt = null;
			preparedSqlStmt = QueryBuilderHelper.GetQueryText(selectedTableIndex);
			if(preparedSqlStmt != null && preparedSqlStmt.Trim().Length > 0) 
			{
				sourceDataWidget.ibmvssqlEditor1.Text= preparedSqlStmt;        
			}
			selectedTableIndex = 0;
		}

		/// <summary>
		/// Returns the first designer view as an OLEDBFunctionView, but only when the parent
		/// designer has more than one view; otherwise, or after a traced exception, it returns
		/// null.
		/// </summary>
		public OLEDBFunctionView GetFunctionView() {
			OLEDBFunctionView retVal = null;
			try {
                VSTrace.EnterIf(VSTrace.GetTraceSwitch(VSComponent.GUI).TraceInfo);
               
                //Get the ListOf Views
                if ( ParentDesigner != null && ParentDesigner.ListOfDesignerViews.Count > 1 ) 
                {
                    retVal = ParentDesigner.ListOfDesignerViews[0] as OLEDBFunctionView;
                    if ( retVal != null )
                        return retVal;
                }
			} catch(Exception e) {
                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.GUI).TraceError, e.Message);
			}
			VSTrace.ExitIf(VSTrace.GetTraceSwitch(VSComponent.GUI).TraceInfo);
			return retVal;
		}

		/// <summary>
		/// Nothing happens when there is no function view. Any exception is written to the trace
		/// and the method returns normally.
		/// </summary>
		public void LoadTableList() {
			bool getData = false;
			try {
				VSTrace.EnterIf(VSTrace.GetTraceSwitch(VSComponent.GUI).TraceInfo);
				if( GetFunctionView() != null) 
				{
					//Initialize the table combo with the tables of the selected connection
					getData = sourceDataWidget.initializeTblsCombo(GetFunctionView().GetTablesInConnection());
					if (getData)
						sourceDataWidget.comboTblName.SelectedIndex=0;
					else
					{
						// Empties the existing metadata lists in place rather than replacing the
						// array, then clears sample data, both column grids and the mapping.
						for ( int i = 0; i < tableInformation.Length; i++ )
							if ( tableInformation[i] != null )
								tableInformation[i].Clear();

						sampleDataWidget.clearTheWidget();
						DefineColumns(null, null);
						columnMappingWidget.clearTheWidget();
						selectedTableOrQuery=null;
					}
				}			
			} catch(Exception e) {
				VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.GUI).TraceError, e.Message);
			}
			VSTrace.ExitIf(VSTrace.GetTraceSwitch(VSComponent.GUI).TraceInfo);
		}

		/// <summary>
		/// The previous sample function is dropped first because the reload creates a new one.
		/// ClearAll runs once for each selected row after the first: with 3 rows it runs twice, and
		/// with 1 row it does not run at all.
		/// </summary>
		public void ResetSelection() 
		{
			if (refreshRequired)
			{
				if (sampleDataLoaded)
					sampleDataWidget.dropTempFunction(sampleDataWidget.fnName);
				LoadColumnMetadata();
				int selectedRows = columnsSelectorWidget.gridSelectedColumns.Rows;
				for (int i = 0; i < selectedRows - 1; i++)
					columnsSelectorWidget.gridSelectedColumns.ClearAll(GridControlWidget.CLEAR_OPTION.ROWS_ONLY);
				columnMappingWidget.clearTheWidget();
				refreshRequired = false;
				gridHasChanges = false;
			}
			else
			{
				refreshRequired = true;
			}
		}
		/// <summary>
		/// Local function for the TextChanged event
		/// enables / disables the Execute button
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void SqlTextChangedEvent(object sender, EventArgs e)
		{
			// The Execute button follows the untrimmed length, so text made only of spaces still
			// enables it, while selectedTableOrQuery is stored trimmed. Any edit also clears
			// queryExecutionPending, so OnExecuteBeforeScript warns again until Execute is
			// clicked.
			if (sourceDataWidget.ibmvssqlEditor1.Text.Length > 0)
				sourceDataWidget.btnExecuteQuery.Enabled = true;
			else
				sourceDataWidget.btnExecuteQuery.Enabled = false;
			selectedTableOrQuery = sourceDataWidget.ibmvssqlEditor1.Text.Trim();
			queryExecutionPending = false;
		}
		/// <summary>
		/// Reads the columns of the selected table or the entered query,
		/// shows the sample data and fills the available columns.
		/// </summary>
		protected void LoadColumnMetadata() {
			// Needs GetFunctionView to return a view, because its ProviderWidget is read before
			// the try block. Every call clears sampleDataLoaded and rebuilds tblCols from scratch.
			string dataType = null;
			bool forBitData = false;
			bool hasPrecisionScale = false;
			bool hasLength = false;
			bool allowsBitData = false;
			string sampleSource = null;
			bool[] typeKind;
			ArrayList parsedType;

			OLEDBFunctionView functionView = GetFunctionView();
			connectionString = functionView.ProviderWidget.GetConnString();
			ArrayList items = new ArrayList();
			tblCols = new ArrayList();
			ArrayList[] result = null;
			int typeCode = -1;
			int noOfCols = 0;
			int precision = 0;
			int scale = 0;
			int length = 0;
			sampleDataLoaded = false;
			try {
				if( sourceDataWidget.radioBtnTbl.Checked )
					selectedTableOrQuery = sourceDataWidget.comboTblName.Text;
				else
					selectedTableOrQuery = sourceDataWidget.ibmvssqlEditor1.Text.Trim();

				if( selectedTableOrQuery != null && selectedTableOrQuery.Length > 0 ) {
					string theStmt = "";
					// In table mode the name is put in square brackets, so table ORDERS becomes
					// "SELECT [ORDERS].* FROM [ORDERS]"; in query mode the trimmed text is used as
					// written.
					if( sourceDataWidget.radioBtnTbl.Checked ) {
						// User selects a table to query
						theStmt = "SELECT ["+selectedTableOrQuery+"].* FROM ["+selectedTableOrQuery+"]";
					} else {
						// User enters a query
						theStmt = selectedTableOrQuery;
					}

					// The full statement is tried first and the bare name or query second. If
					// neither lists any columns, a message is shown, the metadata and widgets are
					// cleared, and the sample connection is closed and opened again.
					if( ColumnsExist(connectionString, theStmt) )
						result = GetColumnMetadata(connectionString, theStmt);
					else if( ColumnsExist(connectionString, selectedTableOrQuery) )
						result = GetColumnMetadata(connectionString, selectedTableOrQuery);
					else {
						System.Windows.Forms.MessageBox.Show(this,CNLSLoader.loadString("OLEDB_FN_COL_ENUMERATION_NOT_SUPP"), CNLSLoader.loadString("DB2_GENERAL_ERROR"));
						tableInformation = new ArrayList[6];
						sampleDataWidget.clearTheWidget();
						DefineColumns(null, null);
						columnMappingWidget.clearTheWidget();
						if( sampleDataWidget.vsConn.DbConnectionInst.State != ConnectionState.Closed )
							sampleDataWidget.vsConn.DbConnectionInst.Close();
						if( sampleDataWidget.vsConn.DbConnectionInst.State != ConnectionState.Open )
							sampleDataWidget.vsConn.DbConnectionInst.Open();
					}
				} else {
					DefineColumns(null, null);
					sampleDataWidget.clearTheWidget();
				}

				// Only a successful GetColumnMetadata sets result; otherwise the column count
				// stays 0 and the loop below does nothing.
				if( result != null )
					noOfCols = result[0].Count;											//get the number of columns			

				for ( int count = 0; count < noOfCols; count++ ) {
					forBitData = false;
					// ParseType returns the type code, the base type name and the bit-data flag;
					// GetTypeOptions then reports, in that order, whether the type takes precision
					// and scale, takes a length, and allows bit data.
					parsedType = DataTypeParser.ParseType(result[2][count].ToString(), "", forBitData);
					dataType = parsedType[1].ToString();
					forBitData = (bool)parsedType[2];
					typeCode = (int)parsedType[0];
					items.Add(result[0][count].ToString());
					typeKind = DataTypeParser.GetTypeOptions(typeCode);
					hasPrecisionScale = typeKind[0];
					hasLength = typeKind[1];
					allowsBitData = typeKind[2];

					if( hasPrecisionScale ) {
						tableInformation[3][count] = tableInformation[4][count];
						precision = (int)result[4][count];
						scale = (int)result[5][count];
						// Example: base type DECIMAL with precision 10 and scale 2 becomes
						// "DECIMAL(10,2)".
						dataType = dataType + "(" + precision.ToString() + "," + scale.ToString() + ")";
					}
					// A length type with length 20 becomes "T(20)", or "T(20) FOR BIT DATA" when
					// the parsed type has the bit-data flag and the type allows it.
					if( hasLength && allowsBitData ) {
						length = (int)result[3][count];
						if( forBitData )
							dataType = dataType + "(" + length.ToString() + ") FOR BIT DATA";
						else
							dataType = dataType + "(" + length.ToString() + ")";
					} else if( hasLength ) {
						length = (int)result[3][count];
						dataType = dataType + "(" + length.ToString() + ")";
					}
					tblCols.Add(dataType);
				}

				// The sample source is the raw combo text or the untrimmed editor text, not the
				// bracketed statement built above.
				if( sourceDataWidget.radioBtnTbl.Checked )
					sampleSource = sourceDataWidget.comboTblName.Text;
				else
					sampleSource = sourceDataWidget.ibmvssqlEditor1.Text;

				// Execute function to retrieve sample table data				
				if( sampleDataWidget.GetSampleData(items, tblCols, false, connectionString, sampleSource) ) {
					sampleDataLoaded = true;
					// tempFunctionCount is the next free slot in tempFunctionNames, which grows
					// when it is full.
					if( tempFunctionCount == tempFunctionNames.Length )
						Array.Resize(ref tempFunctionNames, tempFunctionCount * 2);
					tempFunctionNames[tempFunctionCount] = sampleDataWidget.fnName;
					tempFunctionCount = tempFunctionCount + 1 ;
				}
				// The available grid is filled even when sample data could not be loaded.
				DefineColumns(items, tblCols);
			} catch {
			}
		}

		/// <summary>
		/// Runs OLEDBListColumns through the sample connection and returns tableInformation with
		/// its six lists. It returns null on null arguments, when no result set comes back, when
		/// ExecuteScript reports text in sbuf (that text is also written to the output window), or
		/// on VSCommandException.
		/// </summary>
		public ArrayList[] GetColumnMetadata(String bufferString, String theTableName) {
			ArrayList nameArr;
			ArrayList typeArr;
			ArrayList typeNameArr;
			ArrayList colSizeArr;
			ArrayList precisionArr;
			ArrayList scaleArr;
			DataSet dataSet;

			// prepare the SQL statement:
			string SQL;
			string sbuf;
			ArrayList ENVALArrayList;

			int specifiedSize = 0;
			int precision = 0;
			int scale = 0;
			string typeName;

			if(bufferString == null || theTableName == null)
				return null;

			nameArr = new ArrayList();
			typeNameArr = new ArrayList();
			typeArr = new ArrayList();
			colSizeArr = new ArrayList();
			precisionArr = new ArrayList();
			scaleArr = new ArrayList();
			// The shared array is replaced before the query runs, so any failure below leaves six
			// null slots behind.
			tableInformation = new ArrayList[6];

			SQL = "";
			SQL = SQL + "SELECT NAME, TYPE, DB2TYPE, COLUMNSIZE, PRECISION, SCALE FROM TABLE(OLEDBListColumns(";
			SQL = SQL + bufferString + ",'";
			// The table name is single-quoted with embedded quotes doubled, so O'Brien is passed
			// as 'O''Brien'.
			SQL = SQL + theTableName.Replace("'", "''");
			SQL = SQL + "')) AS T";

			try {
				sbuf=null;
				ENVALArrayList=sampleDataWidget.vsConn.ExecuteScript(SQL.ToString(), VSTransactionOption.VS_TRANS_READ_WRITE, out sbuf);
				if (ENVALArrayList.Count <= 0)
					return null;

				dataSet=ENVALArrayList[0] as DataSet;

				if (sbuf != null && sbuf.Length != 0)
				{
					IBMVSDesigner.WriteOutput(CNLSLoader.loadString("MSG_PASS_SYNTAX2") + "\r\n" + sbuf);
					return null;
				}

				//LOOP till all Attributes are done
				for ( int count = 0; count < dataSet.Tables[0].Rows.Count; count++ ) 
				{
					nameArr.Add(dataSet.Tables[0].Rows[count][0].ToString().Trim());

					typeNameArr.Add(dataSet.Tables[0].Rows[count][1].ToString().Trim());

					// Example: "DEC(10,2)" is stored as "DECIMAL(10,2)"; other type strings are
					// only trimmed.
					if(dataSet.Tables[0].Rows[count][2].ToString().Trim().StartsWith("DEC(", StringComparison.Ordinal)) 
					{
						typeName = dataSet.Tables[0].Rows[count][2].ToString().Replace("DEC" , "DECIMAL");
						typeArr.Add(typeName.Trim());
					} else {
						typeArr.Add(dataSet.Tables[0].Rows[count][2].ToString().Trim());
					}
						
					// Sizes above 32768 are capped, so 1048576 is stored as 32768. A non-numeric
					// size, precision or scale makes Convert.ToInt32 throw a FormatException,
					// which is not caught here.
					if(System.Convert.ToInt32( dataSet.Tables[0].Rows[count][3].ToString().Trim() ) > 32768 ) {
						specifiedSize = 32768;
						colSizeArr.Add(specifiedSize);
					} else {
						specifiedSize = System.Convert.ToInt32( dataSet.Tables[0].Rows[count][3].ToString().Trim() );		
						colSizeArr.Add(specifiedSize);
					}
					
					precision = System.Convert.ToInt32( dataSet.Tables[0].Rows[count][4].ToString().Trim());
					precisionArr.Add(precision);

					scale = System.Convert.ToInt32( dataSet.Tables[0].Rows[count][5].ToString().Trim() );
					scaleArr.Add(scale);
				} // end of lOOP
                
				tableInformation[0] = nameArr;
				tableInformation[1] = typeNameArr;
				tableInformation[2] = typeArr;
				tableInformation[3] = colSizeArr;
				tableInformation[4] = precisionArr;
				tableInformation[5] = scaleArr;

				return tableInformation;

			} catch (VSCommandException) {
				return null;
			}
		}

		/// <summary>
		/// Builds a two-column name/type table from the two lists, paired by index. Null input
		/// empties both the available and the selected grids and returns without touching
		/// tableInformation.
		/// </summary>
		private void DefineColumns(ArrayList theNameArr, ArrayList theTypeArr) {
			
			VSTrace.EnterIf(VSTrace.GetTraceSwitch(VSComponent.GUI).TraceInfo);
			

			DataTable dTable = new DataTable();
			dTable.Columns.Add(CNLSLoader.loadString("COL_SEL_WGT_NAME"), typeof(string));
			dTable.Columns.Add(CNLSLoader.loadString("COL_SEL_WGT_DATATYPE"), typeof(string));

			object[] row = new object[2];
			if(theNameArr == null || theTypeArr == null) 
			{
				columnsSelectorWidget.gridAvailableColumns.DataSource.Clear();
				columnsSelectorWidget.gridSelectedColumns.DataSource.Clear();
				return;
			}

			for ( int count = 0; count < theNameArr.Count; count++ ) {
				row[0] = theNameArr[count].ToString();
				row[1] = theTypeArr[count].ToString();
				// DataRowCollection.Add copies the values into a new row, so the same row array
				// can be reused on every pass.
				dTable.Rows.Add(row);
			}

			columnsSelectorWidget.GridAvailableColumns.DataSource = dTable;

			// Reads tableInformation[0] directly, so a successful GetColumnMetadata must have
			// filled it before this point.
			if( tableInformation[0].Count != 0 )
			{
				columnsSelectorWidget.btnForward.Enabled = true;
				columnsSelectorWidget.btnBack.Enabled = true;
			}

			VSTrace.ExitIf(VSTrace.GetTraceSwitch(VSComponent.GUI).TraceInfo);
		}

		private void btnForward_Click(object sender, EventArgs e) {
			buildGridColumns();
		}


		/// <summary>
		/// Build the grid columns for mapping Dialog
		/// </summary>
		private void buildGridColumns()
		{
			string tempDataType ;
			VSTrace.EnterIf(VSTrace.GetTraceSwitch(VSComponent.GUI).TraceInfo);
			DataTable dTable1 = columnsSelectorWidget.gridSelectedColumns.DataSource;																//get the DataSource of SelectedColumns widget

			ArrayList arry = new ArrayList();
			ArrayList arry1 = new ArrayList();
			if (tableInformation[0] == null)
                return;
			if (tableInformation[0].Count == 0)
				return;
			if (gridHasChanges)
				return;

			string lastSelectedName = dTable1.Rows[dTable1.Rows.Count-1][0].ToString();

			for ( int count = 0; count < tableInformation[0].Count; count++ )
			{
				if(!tableInformation[0][count].ToString().Equals(lastSelectedName))
				{
					continue;
				}
				tempDataType=tableInformation[2][count].ToString();
				// Strips the size suffix, so "DECIMAL(10,2)" becomes "DECIMAL".
				if(tempDataType.EndsWith(")")) 
				{
					//Strip the length from the data type
					int indexNum=tempDataType.IndexOf('(');
					tempDataType= tempDataType.Substring(0, indexNum);
				}

				// The display list holds name, TYPE, base type and size; the full list also adds
				// precision and scale.
				arry.Add(tableInformation[0][count].ToString());
				arry.Add(tableInformation[1][count].ToString());
				arry.Add(tempDataType);
				arry.Add(tableInformation[3][count].ToString());

				arry1.Add(tableInformation[0][count].ToString());
				arry1.Add(tableInformation[1][count].ToString());
				arry1.Add(tempDataType);
				arry1.Add(tableInformation[3][count].ToString());	
                arry1.Add(tableInformation[4][count].ToString());	
                arry1.Add(tableInformation[5][count].ToString());	

				columnMappingWidget.OLEDBColumnGridWidget1.AddGridRow(null, arry1, arry);

				// Once every column has been selected, further forward clicks are blocked until
				// RemoveGridWidgetCols or ResetSelection clears the flag.
				if ( dTable1.Rows.Count == tableInformation[0].Count ) 
				{
					gridHasChanges = true;
				}
			}

			VSTrace.ExitIf(VSTrace.GetTraceSwitch(VSComponent.GUI).TraceInfo);				
		}

		/// <summary>
		/// Event when the selected table changes
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void comboTblName_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Uses the current refreshRequired value, so whether this reloads depends on the
			// previous ResetSelection call.
			ResetSelection();
		}

		private void btnExecuteQuery_Click(object sender, EventArgs e) {
			// Marking the query as run keeps OnExecuteBeforeScript from warning; forcing
			// refreshRequired makes ResetSelection reload.
			queryExecutionPending = true;
			refreshRequired = true;
			ResetSelection();
		}

		
		private void radioBtnTbl_Click(object sender, EventArgs e)
		{
			refreshRequired=true;
			ResetSelection();
		}


		private void radioBtnQuery_Click(object sender, EventArgs e)
		{		
			// The query-builder button is only enabled here, and only when the provider's OLE DB
			// connection option is enabled.
			if(GetFunctionView().ProviderWidget.rbtnSelOLEDBConn.Enabled)
				sourceDataWidget.btnQueryBuilder.Enabled = true;
			refreshRequired=true;
			ResetSelection();
		}

		#endregion
		
		#region Manage Private Members

		//Validate to ensure the stmts are executable
		public bool ColumnsExist(String bufferString, String theTableName) {			
			// prepare the SQL statement:
			string SQL;
			string sbuf;
			ArrayList ENVALArrayList;

			if(bufferString == null || theTableName == null)
				return false;

			SQL = "";
			SQL = "SELECT NAME FROM TABLE(OLEDBListColumns(" + bufferString + ",'" + theTableName.Replace("'", "''") + "')) AS T";

			sbuf="";
			try {
				ENVALArrayList=sampleDataWidget.vsConn.ExecuteScript(SQL.ToString(), VSTransactionOption.VS_TRANS_READ_WRITE, out sbuf);
				if (ENVALArrayList.Count <= 0)
					return false;
				return true;
			} catch (VSCommandException) {
				return false;
			}
		}

		#endregion

		#region Event Handling
		/// <summary>
		/// Drops the temporary functions created for the sample data.
		/// </summary>
		public override void AfterExecuteScriptMethod(object sender, IBMVSScriptEventArgs e) {
			// Passes every recorded temporary function name and the count to the sample widget to
			// drop.
			sampleDataWidget.dropTempFunction(tempFunctionNames, tempFunctionCount);
		}

		public void CleanupTempFunctions() {
			sampleDataWidget.dropTempFunction(tempFunctionNames, tempFunctionCount);
		}

		public override void OnExecuteBeforeScript(object sender, IBMVSScriptEventArgs e) {
            // Shows the warning only in query mode when the query has not been executed since its
            // last edit, and then returns.
            if (!sourceDataWidget.radioBtnQuery.Checked || queryExecutionPending)
            {
                return;
			}
            MessageBox.Show(this,CNLSLoader.loadString("OLEDB_FN_QUERY_NOT_RUN"),CNLSLoader.loadString("DB2_GENERAL_ERROR"));
		}

		/// <summary>
		/// Reads the changed mapping row as a list: 0 holds a 1-based ordinal, 1 the name, 2 the
		/// type, 3 the length, 4 the precision and 5 the scale. Example: type DECIMAL with
		/// precision "8" and scale "3" shows as "DECIMAL(8,3)"; a length type shows as "T(n)".
		/// </summary>
		public void UpdateChangedRow() {
			ArrayList columnData;
			int ordinal; 
			string dataType;
			string precScale;
			bool forBitData;
			int typeCode;
			bool[] isValueIsType;
            string gridDataType;
			columnData = (ArrayList)columnMappingWidget.OLEDBColumnGridWidget1.getDataForChangedRow();
			ordinal = (int)columnData[0];
			dataType = columnData[2].ToString();
			precScale = "";
            forBitData = false;

			ArrayList arraylist = DataTypeParser.ParseType(dataType, precScale, forBitData);
			typeCode = (int)arraylist[0];
			isValueIsType = new Boolean[3]; 
			isValueIsType = DataTypeParser.GetTypeOptions(typeCode);
			gridDataType = columnData[2].ToString();  

			if(isValueIsType[0])
			{
				gridDataType = gridDataType + "(";
				gridDataType = gridDataType + columnData[4].ToString();
				gridDataType = gridDataType + ",";
				gridDataType = gridDataType + columnData[5].ToString();
				gridDataType = gridDataType + ")";
			}
			else if(isValueIsType[1])
			{	
				gridDataType = gridDataType + "(";
				gridDataType = gridDataType + columnData[3].ToString();
				gridDataType = gridDataType + ")";
			}

			// Writes the new type, size, precision and scale, as strings, into every metadata
			// entry with the same name, so later forward clicks use the edited values.
			for ( int count = 0; count < this.tableInformation[0].Count; count++ ) 
			{
				if(!columnData[1].ToString().Equals(this.tableInformation[0][count].ToString()))
					continue;

				this.tableInformation[2][count] = columnData[2].ToString();
				this.tableInformation[3][count] = columnData[3].ToString();
				this.tableInformation[4][count] = columnData[4].ToString();
				this.tableInformation[5][count] = columnData[5].ToString();
			}

			// The ordinal is 1-based, so row ordinal-1 of the selected grid receives the name and
			// the formatted type.
			columnsSelectorWidget.gridSelectedColumns.DataSource.Rows[ordinal-1][0] = columnData[1].ToString();
			columnsSelectorWidget.gridSelectedColumns.DataSource.Rows[ordinal-1][1] = gridDataType.ToString();

		}


		/// <summary>
		/// removes the datgrid widget colms when there is an backforward click on ColumnsSelectorWidget
		/// </summary>
		private void RemoveGridWidgetCols() {
			int sourceRow=0;
			string strSourceName=null;
			string strDestName=null;
			bool rowMatched = true;
			DataTable dTable1 = columnsSelectorWidget.gridSelectedColumns.DataSource;										//get the DataSource of SelectedColumns widget
			DataTable dTable2 = columnMappingWidget.OLEDBColumnGridWidget1.gridColumns.DataSource;							//get the DataSource of OLEDBcolumn mapping grid

			for(int rowIndex = 0; rowIndex < columnMappingWidget.OLEDBColumnGridWidget1.gridColumns.Rows - 1; rowIndex++ )
			{
				if (!rowMatched)
					break;
				sourceRow = rowIndex;
				strDestName = dTable2.Rows[rowIndex][0].ToString();
				rowMatched = false;
				for(int rowindex=0; rowindex < columnsSelectorWidget.gridSelectedColumns.Rows; rowindex++)
				{
					if (rowMatched)
						break;
					try
					{
						strSourceName = dTable1.Rows[rowindex][0].ToString();
						if(strSourceName.Equals(strDestName))
							rowMatched = true;
					}
					catch (Exception)
					{
					}
				}
			}
			columnMappingWidget.OLEDBColumnGridWidget1.RemoveGridRow(sourceRow+1);
			// Clearing the flag lets forward clicks add mapping rows again.
			gridHasChanges = false;
		}

		/// <summary>
		/// This is the back click event handler for the ColumnSelectionWidget, 
		/// this just calls the private function RemoveGridWidgetCols to update the grid
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void btnBack_Click(object sender, EventArgs e) {
			RemoveGridWidgetCols();			
		}

		/// <summary>
		/// Local function that handles the selected item change event of the 
		/// property dropdown box for the grid cells.
		/// For change in data type value
		/// the ColumnGridWidget has the code for handling the ierarchy of the property sheets 
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void OLEDBColumnGridWidget_SelectedItemValueChanged(object sender, System.EventArgs e) {
			// The changed row is read back from the mapping grid, not from the event arguments.
			UpdateChangedRow();
		}

		#endregion

	}
}
