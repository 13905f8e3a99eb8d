/*
 * Lets the user define a table's indexes in a designer view: a keys grid lists the indexes, a
 * property control edits the selected one, and a column selector picks its columns. Each grid
 * row's UserData holds that index's TableIndexProperties. Selecting a row runs updateProperty,
 * which shows a copy of those properties (updatePropertyControlData) and rebuilds the available
 * columns. Edits made in the property control flow back through OnTableIndexUpdated and
 * updateGridData. Column selector buttons flow back through updatePropertyFromColumnList. The
 * ActionFlag on each row decides whether that index is editable: rows reset to nothing by
 * LoadIndexes are read-only.
 */
namespace IBM.Data.Tools.GUI.Designers.Table
{
  using System;
  using System.Collections;
  using System.Collections.Generic;
  using System.Data;
  using System.Windows.Forms;

  using C1.Win.C1FlexGrid;

  using IBM.Data.Tools.Provider.Common;
  using IBM.Data.Tools.Utilities.Common;

  using IBM.Data.Tools.db2vcmui.gui;

  using IBM.Data.Tools.IBMObjects;
  using IBM.Data.Tools.Widgets;
  
	public partial class TableIndexView : IBMVSDesignerView
	{
    /// <summary>
    /// Column picker; its selected-columns grid is bound to the current index's ColumnsList table,
    /// and its up/down button state doubles as the "current index is editable" signal.
    /// </summary>
    ColumnsSelectorWidget columnsSelectorWidget1;
    /// <summary>
    /// Index grid plus property control; grid row 0 is a header, so Rows == 1 means no index is
    /// defined and grid row r maps to DataSource row r-1.
    /// </summary>
    KeysListWidget keysListWidget1;
    private System.ComponentModel.IContainer components;
    private List<IIndex> indexes;
    /// <summary>
    /// When true, updateProperty returns before touching the property control or the column
    /// selector.
    /// </summary>
    private bool suspendUpdate = false;
    /// <summary>
    /// Filled from the connection in InitializeWidgets and copied item by item into schemaListBox.
    /// </summary>
    private ArrayList schemaList;
    /// <summary>
    /// Built only when a DataConn with a VsConnInst is found; every properties object given to the
    /// property control gets it as SchemaList, so it is null there otherwise.
    /// </summary>
    private ListBox schemaListBox;
    /// <summary>
    /// Reassigned from the designer's InputObject on every markCurrentIndexEdited call.
    /// </summary>
    private TableObject2 tableObject;
    /// <summary>
    /// Two string columns (name, data type) used as the keys grid's column definition; initEvents
    /// replaces it with a fresh table.
    /// </summary>
    private System.Data.DataTable gridColumnsTable = new System.Data.DataTable();
    /// <summary>
    /// These four flags are applied last in allowIndexPropChange and can only force properties
    /// read-only; pctFreeEditable and clusterEditable are consulted only when reverseScanEditable
    /// is false.
    /// </summary>
    private bool reverseScanEditable = true;
    private bool pctFreeEditable = true;
    private bool clusterEditable = true;
    private bool commentEditable = true;
    private TableIndexProperties indexProperties = new TableIndexProperties();

    /// <summary>
    /// Constructor
    /// </summary>
    public TableIndexView()
    {
      // Must run first: it creates both widgets that the next line configures.
      this.InitializeComponent();

      this.columnsSelectorWidget1.showOrderCol = true;
      this.XMLManagerRootTagName = "INDEX_VIEW_ROOT";
    }

    protected override void OnDesignerNameChanged(string text)
    {
    }

    /// <summary>
    /// Cancels a committed edit in the keys grid when the row's properties still carry ActionFlag
    /// nothing, so only added or edited rows keep typed changes.
    /// </summary>
    private void gridKeys_ValidateEdit(object sender, ValidateEditEventArgs e)
    {
      TableIndexProperties indexProp = keysListWidget1.gridKeys.UserData(e.Row) as TableIndexProperties;
      if (indexProp.ActionFlag != SchemaObject2.ACTION_FLAG.nothing)
      {
        return;
      }
      e.Cancel = true;
    }
    
    /// <summary>
    /// refresh the properties after a row was removed from the grid
    /// </summary>
    private void OnTableIndexDelete()
    {
      // Re-runs updateProperty so the property control follows the row that became current after
      // the removal; all exceptions are swallowed.
      try
      {
        this.updateProperty(this, new EventArgs());

        // Only the header row is left, so both column grids are emptied.
        if (keysListWidget1.gridKeys.Rows == 1)
        {
          this.populateGrid(columnsSelectorWidget1.gridAvailableColumns.DataSource);
          this.populateGrid(columnsSelectorWidget1.gridSelectedColumns.DataSource);
        }
      }
      catch (Exception)
      {}
    }

    /// <summary>
    /// clear the rows of a columns grid
    /// </summary>
    /// <param name="listColumns">the columns table to clear</param>
    private void populateGrid(DataTable listColumns)
    {
      // A null table is skipped and any exception from clearing is swallowed, so callers continue.
      if (listColumns != null)
        try
        {
          listColumns.Rows.Clear();
        }
        catch (Exception) {}
    }
    
    /// <summary>
    /// update the editability of the selected columns grid
    /// depending on the state of the move buttons
    /// </summary>
    /// <param name="sender">generally grid for selected columns</param>
    /// <param name="e"></param>
    private void enterCell(object sender, EventArgs e)
    {
      // allowIndexPropertyFromColumn enables up and down together, so the selected grid is
      // editable only while the current index is editable.
      if (this.columnsSelectorWidget1.btnUp.Enabled || this.columnsSelectorWidget1.btnDown.Enabled)
      {
        columnsSelectorWidget1.gridSelectedColumns.ReadOnly = false;
      }
      else
      {
        columnsSelectorWidget1.gridSelectedColumns.ReadOnly = true;
      }
    }

    /// <summary>
    /// init up the index view after designer is created
    /// </summary>
    /// <param name="manager">manager for the design view</param>
    /// <param name="text">not used at the moment</param>
    protected override void InitializeWidgets(IBMVSWidgetManager manager, string text)
    {
      int i;

      // initEvents initializes the widgets and defines the keys grid columns, which the handlers
      // attached below rely on.
      this.initEvents();
      keysListWidget1.gridKeys.Grid.ValidateEdit += new ValidateEditEventHandler(this.gridKeys_ValidateEdit);
      columnsSelectorWidget1.gridSelectedColumns.Grid.EnterCell += new System.EventHandler(this.enterCell);
      // markCurrentIndexEdited reads the current row's properties, so it is tied to the remove
      // event while the row still exists; OnTableIndexDelete follows after removal.
      keysListWidget1.OnRemoveGridRowHandler += new KeysListWidget.RemoveGridRowEventHandler(this.markCurrentIndexEdited);
      keysListWidget1.OnAfterRemoveGridRowHandler += new KeysListWidget.AfterRemoveGridRowEventHandler(this.OnTableIndexDelete);

      // populate the "schema list"
      schemaList = new ArrayList();
      // A connection is found only when the input object's parent is a DataConn.
      DataConn dataConn = null;
      if (this.ParentDesigner.InputObject != null)
      {
        if ((this.ParentDesigner.InputObject.Parent) != null)
        {
          dataConn = this.ParentDesigner.InputObject.Parent as DataConn;
        }
      }
      // Without a live VsConnInst the schema list box is never built and stays null.
      if (dataConn != null && dataConn.VsConnInst != null)
      {
        UIUtilities.GetListOfSchemas(dataConn, out schemaList);
        this.schemaListBox = new ListBox();
        // GetListOfSchemas may hand back null through its out parameter, hence the guard.
        if (schemaList != null)
        {
          for (i = 0; i < (schemaList.Count); i++)
          {
            this.schemaListBox.Items.Add(schemaList[i]);
          }
        }
      }
      this.ToolbarActivateImage = DB2DesignerGraphics.GetIndexesImage();
    }

    private void initEvents()
    {
      VSTrace.EnterIf(VSTrace.GetTraceSwitch(VSComponent.Designers).TraceInfo);
      try
      {
        // Everything below needs a TableDesigner parent; otherwise the view is left unwired and
        // the method returns without the exit trace.
        TableDesigner des = this.ParentDesigner as TableDesigner;
        if (des != null)
        {
          // A new table on each call, so a second call defines the grid columns from scratch.
          this.gridColumnsTable = new System.Data.DataTable();
          this.columnsSelectorWidget1.Initialize(this, null);
          this.keysListWidget1.Initialize(this, null);
          this.gridColumnsTable.Columns.Add(CNLS.loadString("COL_SEL_WGT_NAME"), typeof (System.String));
          this.gridColumnsTable.Columns.Add(CNLS.loadString("COL_SEL_WGT_DATATYPE"), typeof (System.String));
          // The keys grid rows get the index name and index type; getDataForGridRow fills those
          // two cells.
          this.keysListWidget1.SetGridColumnsDefinition(this.gridColumnsTable);
          // Property control to grid: OnTableIndexUpdated writes the edited copy back to the row.
          this.keysListWidget1.OnUpdateGridHandler += new KeysListWidget.UpdateGridEventHandler(this.OnTableIndexUpdated);
          // Grid to property control: updateProperty shows the selected row's index.
          this.keysListWidget1.OnUpdatePropertyHandler += new KeysListWidget.UpdatePropertyEventHandler(this.updateProperty);
          this.keysListWidget1.OnAddGridRowHandler += new KeysListWidget.AddGridRowEventHandler(this.OnTableIndexAdd);
          this.keysListWidget1.gridKeys.GridBeforeEdit += new GridControlWidget.BeforeEditEventHandler(this.keysListWidget1_BeforeEdit);
        }
        else
        {
          VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.Designers).TraceError, "init: des is null");
          return;
        }
      }
      catch (Exception e)
      {
        // Errors are only logged, so the view may be left partly wired.
        VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.Designers).TraceError, "init:" + e.Message);
        VsaiDB2Trace.FncData(169, 1, e.StackTrace);
      }

      VSTrace.ExitIf(VSTrace.GetTraceSwitch(VSComponent.Designers).TraceInfo);
    }

    /// <summary>
    /// Sizing for NL
    /// </summary>
    public override void NLSize()
    {
      this.keysListWidget1.GridDescription = CNLS.loadString("TABLE_INDEX_VIEW_GRIDTITLE");
      this.keysListWidget1.PropertiesDescription = CNLS.loadString("TABLE_INDEX_VIEW_PROPTITLE");
      this.columnsSelectorWidget1.TitleCaption = CNLS.loadString("COL_SELECTION_WIDGET");
      this.columnsSelectorWidget1.lblAvailableColumns.Text = CNLS.loadString("COL_SELECTION_AVAIL");
      this.columnsSelectorWidget1.lblSelectedColumns.Text = CNLS.loadString("COL_SELECTION_SELECTED");
      // The localized strings carry '&' mnemonics used by ProcessCmdKey; tooltips strip them so
      // the ampersand does not show.
      ToolTip W = new ToolTip();
      W.SetToolTip(this.columnsSelectorWidget1.btnBack, CNLS.loadString("INDEXCOLS_MOVE_BACK").Replace("&", ""));
      W.SetToolTip(this.columnsSelectorWidget1.btnForward, CNLS.loadString("INDEXCOLS_MOVE_FORWARD").Replace("&", ""));
      W.SetToolTip(this.columnsSelectorWidget1.btnUp, CNLS.loadString("INDEXCOLS_MOVE_UP").Replace("&", ""));
      W.SetToolTip(this.columnsSelectorWidget1.btnDown, CNLS.loadString("INDEXCOLS_MOVE_DOWN").Replace("&", ""));
      W.SetToolTip(this.keysListWidget1.btnRemove, CNLS.loadString("INDEX_REMOVE_BUTTON").Replace("&", ""));
      W.SetToolTip(this.keysListWidget1.btnAdd, CNLS.loadString("INDEX_ADD_BUTTON").Replace("&", ""));
      this.DesignerTitle = CNLS.loadString("TABLE_INDEX_VIEW_TITLE");
    }

    /// <summary>
    /// Accesselization
    /// </summary>
    public override void ApplyAccessibility()
    {
      // Name and description of each move button are set to the same ampersand-stripped localized
      // text.
      keysListWidget1.Accesselize();
      columnsSelectorWidget1.Accesselize();
      columnsSelectorWidget1.btnBack.AccessibleName = CNLS.loadString("INDEXCOLS_MOVE_BACK").Replace("&", "");
      columnsSelectorWidget1.btnBack.AccessibleDescription = CNLS.loadString("INDEXCOLS_MOVE_BACK").Replace("&", "");
      columnsSelectorWidget1.btnForward.AccessibleName = CNLS.loadString("INDEXCOLS_MOVE_FORWARD").Replace("&", "");
      columnsSelectorWidget1.btnForward.AccessibleDescription = CNLS.loadString("INDEXCOLS_MOVE_FORWARD").Replace("&", "");
      columnsSelectorWidget1.btnUp.AccessibleName = CNLS.loadString("INDEXCOLS_MOVE_UP").Replace("&", "");
      columnsSelectorWidget1.btnUp.AccessibleDescription = CNLS.loadString("INDEXCOLS_MOVE_UP").Replace("&", "");
      columnsSelectorWidget1.btnDown.AccessibleName = CNLS.loadString("INDEXCOLS_MOVE_DOWN").Replace("&", "");
      columnsSelectorWidget1.btnDown.AccessibleDescription = CNLS.loadString("INDEXCOLS_MOVE_DOWN").Replace("&", "");
      // Each widget's accessible name and description follow its title caption.
      keysListWidget1.AccessibleName = keysListWidget1.TitleCaption;
      keysListWidget1.AccessibleDescription = keysListWidget1.TitleCaption;
      columnsSelectorWidget1.AccessibleName = columnsSelectorWidget1.TitleCaption;
      columnsSelectorWidget1.AccessibleDescription = columnsSelectorWidget1.TitleCaption;
    }

		/// <summary>
		/// Column 2 is always cancelled; other columns are cancelled unless the row's ActionFlag
		/// differs from nothing. A row added via OnTableIndexAdd (flag add) can be edited in column
		/// 1 but not column 2, while a loaded row (flag nothing) cannot be edited at all.
		/// </summary>
		private void keysListWidget1_BeforeEdit(object sender, RowColEventArgs e)
		{
      if (e.Col == 2)
      {
        e.Cancel = true;
      }
      TableIndexProperties usrData = this.keysListWidget1.gridKeys.UserData(e.Row) as TableIndexProperties;
      if (usrData.ActionFlag != SchemaObject2.ACTION_FLAG.nothing)
      {
        return;
      }
      e.Cancel = true;
		}

    protected override void SetHelpKeyword()
    {
      this.Collapse(this.keysListWidget1, false);
      // Binds the column selector's title mnemonic to its collapse/expand button.
      this.AssignTheSectionHotKey(columnsSelectorWidget1.TitleCaption, columnsSelectorWidget1.CollapseExpandButton);
      this.F1HelpKeyword = "vs.ibmdb.dsgnr.indexs";
    }

    #region "Xml handling methods"

    /// <summary>
    /// No XML is produced by this view.
    /// </summary>
    public override void ToXML()
    {
    }
    #endregion

    /// <summary>
    /// Nothing to reset for this view.
    /// </summary>
    public override void Reset()
    {
    }

    protected override void Dispose(bool disposing)
    {
      // Only managed disposal releases the component container; the base class is always disposed.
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
		/// Creates and lays out both widgets and wires all four column selector buttons (add,
		/// remove, up, down) to handlers that each call updatePropertyFromColumnList, plus the
		/// designer activate, deactivate and close handlers.
		/// </summary>
		private void InitializeComponent()
		{
			columnsSelectorWidget1 = new ColumnsSelectorWidget();
			keysListWidget1 = new KeysListWidget();
			this.SuspendLayout();
      // 
      // columnsSelectorWidget1
      // 
      columnsSelectorWidget1.CodeGenerator = null;
      columnsSelectorWidget1.DataConnectionXML = null;
      columnsSelectorWidget1.ExpandInitially = true;
      columnsSelectorWidget1.IncludeConnectionXML = true;
      columnsSelectorWidget1.Location = new System.Drawing.Point(17, 291);
      columnsSelectorWidget1.MasterModelDOM = null;
      columnsSelectorWidget1.Mode = IBMVSCodeGenerator.CodeGeneratorMode.Widget;
      columnsSelectorWidget1.ModelDOMXpath = null;
      columnsSelectorWidget1.Name = "columnsSelectorWidget1";
      columnsSelectorWidget1.OriginalMasterModelDOM = null;
      columnsSelectorWidget1.Sectionlize = true;
      columnsSelectorWidget1.Size = new System.Drawing.Size(527, 170);
      columnsSelectorWidget1.TabIndex = 1;
      columnsSelectorWidget1.UIManager = null;
      columnsSelectorWidget1.Value = null;
      columnsSelectorWidget1.XMLManagerRootTagName = "COLUMNS_SELECTOR";
      columnsSelectorWidget1.ButtonAddClicked += new ColumnsSelectorWidget.AddEventHandler(this.dataGridColumnAdded);
      columnsSelectorWidget1.MoveUpButtonClicked += new ColumnsSelectorWidget.MoveUpEventHandler(this.UpBtnClicked);
      columnsSelectorWidget1.ButtonRemoveClicked += new ColumnsSelectorWidget.RemoveEventHandler(this.dataGridColumnRemoved);
      columnsSelectorWidget1.MoveDownButtonClicked += new ColumnsSelectorWidget.MoveDownEventHandler(this.DownBtnClicked);
      // 
      // keysListWidget1
      // 
      this.keysListWidget1.CodeGenerator = null;
      this.keysListWidget1.DataConnectionXML = null;
      this.keysListWidget1.ExpandInitially = false;
      this.keysListWidget1.GridDescription = "Enter the description for the list";
      this.keysListWidget1.IncludeConnectionXML = true;
      this.keysListWidget1.Location = new System.Drawing.Point(17, 4);
      this.keysListWidget1.MasterModelDOM = null;
      this.keysListWidget1.Mode = IBMVSCodeGenerator.CodeGeneratorMode.Widget;
      this.keysListWidget1.ModelDOMXpath = null;
      this.keysListWidget1.Name = "keysListWidget1";
      this.keysListWidget1.OriginalMasterModelDOM = null;
      this.keysListWidget1.PropertiesDescription = "Editing properties";
      this.keysListWidget1.Sectionlize = false;
      this.keysListWidget1.Size = new System.Drawing.Size(536, 280);
      this.keysListWidget1.TabIndex = 0;
      this.keysListWidget1.UIManager = null;
      this.keysListWidget1.Value = null;
      this.keysListWidget1.XMLManagerRootTagName = "GRID_AS_LIST_WIDGET";
      this.keysListWidget1.Load += new System.EventHandler(this.keysListWidget1_Load);
      // 
      // TableIndexView
      // 
      this.Controls.Add(this.keysListWidget1);
      this.Controls.Add(columnsSelectorWidget1);
      this.Name = "TableIndexView";
      this.Size = new System.Drawing.Size(672, 681);
      this.OnCloseHandler += new IBMVSDesignerCore.CloseDesignerEventHandler(this.OnCloseDesigner);
      this.OnActivateHandler += new IBMVSDesignerCore.ActivateDesignerEventHandler(this.OnActivateDesigner);
      this.OnDeActivateHandler += new IBMVSDesignerCore.ActivateDesignerEventHandler(this.OnDeActivateDesigner);
      this.ResumeLayout(false);
    }

    /// <summary>
    /// Update the grid from the property control
    /// </summary>
    private void OnTableIndexUpdated(object sender, System.EventArgs e)
    {
      TableIndexProperties prop;
      int indx;
      DataTable dt;

      VSTrace.EnterIf(VSTrace.GetTraceSwitch(VSComponent.Designers).TraceInfo);
      try
      {
        // With only the header row there is no index to update, so both column grids are emptied.
        if (this.keysListWidget1.gridKeys.Rows <= 1)
        {
          // nothing defined to update
          this.populateGrid(this.columnsSelectorWidget1.gridAvailableColumns.DataSource);
          this.populateGrid(this.columnsSelectorWidget1.gridSelectedColumns.DataSource);
          return;
        }

        // This is the copy built by updatePropertyControlData, not the row's own UserData object.
        prop = this.keysListWidget1.propertyKeys.PropertyClass as TableIndexProperties;
        // The grid's current row index is used to keep the row's stored properties up to date
        // before its cells are rewritten.
        indx = this.keysListWidget1.gridCurIndex;

        // keep last data in memory
        this.updateGridData(indx, prop);

        // Grid row indx is DataSource row indx-1 because of the header; for example, gridCurIndex
        // 3 writes DataSource.Rows[2].
        dt = new DataTable();
        dt = this.keysListWidget1.gridKeys.DataSource;
        // getDataForGridRow fills a default name and type if the edited copy left them blank.
        dt.Rows[indx - 1].ItemArray = this.getDataForGridRow(prop);
      }
      catch (Exception ex)
      {
        VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.Designers).TraceError, "updateGrid" + ex.Message);
        VsaiDB2Trace.FncData(170, 1, ex.StackTrace);
      }
      VSTrace.ExitIf(VSTrace.GetTraceSwitch(VSComponent.Designers).TraceInfo);
    }

    /// <summary>
    /// reset the available and selected columns of the columns selection widget
    /// </summary>
    private void resetColumnsSelector()
    {
      // Empties both tables, then clears the selected grid and redefines its columns; the first
      // column width is copied so both grids line up.
      this.populateGrid(columnsSelectorWidget1.gridAvailableColumns.DataSource);
      this.populateGrid(columnsSelectorWidget1.gridSelectedColumns.DataSource);

      columnsSelectorWidget1.gridSelectedColumns.Grid.Clear();
      columnsSelectorWidget1.DefineSelectedGridColumns();
      columnsSelectorWidget1.gridSelectedColumns.Grid.Cols[0].Width = columnsSelectorWidget1.gridAvailableColumns.Grid.Cols[0].Width;
    }

    /// <summary>
    /// This method resets the action flags of the indexes of the given table
    /// </summary>
    /// <param name="table">table object (normally the InputObject for the designer)</param>
    public void LoadIndexes(TableObject2 table)
    {
      // Resets every grid row and every table index to ActionFlag nothing, after which BeforeEdit,
      // ValidateEdit and allowIndexPropChange treat them all as read-only.
      TableIndexProperties tidxProp = null;

      // for each index in the grid,
      // we want to reset its Action Flag
      for (int i = 1; i <= keysListWidget1.gridKeys.DataSource.Rows.Count; i++)
      {
        // Grid rows run from 1 to the DataSource row count because row 0 is the header.
        tidxProp = keysListWidget1.gridKeys.UserData(i) as TableIndexProperties;

        if (tidxProp != null)
        {
          tidxProp.ActionFlag = SchemaObject2.ACTION_FLAG.nothing;
        }
      }

      // With no index list only the grid rows are reset.
      if (((TableWithColumns)table).ListOfIndexes == null)
      {
        return;
      }

      // update the action flag for all indexes that are already
      // present
      foreach (DbIndex idx in ((TableWithColumns)table).ListOfIndexes)
      {
        idx.ActionFlag(SchemaObject2.ACTION_FLAG.nothing.ToString());
      }
    }

    /// <summary>
    /// update the property control and the columns widget from the selected index row
    /// </summary>
		private void updateProperty(object sender, System.EventArgs e)
		{
      object[] currentRow = null;
      TableIndexProperties currentTabIdxProp = null;

      // Guard that lets callers change the grid without re-entering this refresh.
      if (this.suspendUpdate)
      {
        return;
      }

      VSTrace.EnterIf(VSTrace.GetTraceSwitch(VSComponent.Designers).TraceInfo);
      try
      {
        // No index defined: the column selector is reset and the property control is left as is.
        if (this.keysListWidget1.gridKeys.Rows <= 1)
        {
          this.resetColumnsSelector();
          return;
        }

        // Ensures the property control holds an object before a row is shown.
        if (this.keysListWidget1.propertyKeys.PropertyClass == null)
        {
          this.OnMakeBlankProperty();
        }

        if (this.keysListWidget1.gridKeys.SelectedRow == null)
        {
          return;
        }
        currentRow = this.keysListWidget1.gridKeys.SelectedRow;
        if (currentRow == null)
        {
          return;
        }

        // A direct cast, so a non-TableIndexProperties UserData throws and is logged by the catch
        // below.
        currentTabIdxProp = (TableIndexProperties)this.keysListWidget1.gridKeys.UserData(this.keysListWidget1.gridKeys.Row);
        if (currentTabIdxProp == null)
        {
          return;
        }

        // Cells 0 and 1 of the grid row overwrite the stored name and type, so what the grid shows
        // wins.
        currentTabIdxProp.Name = currentRow[0].ToString();
        currentTabIdxProp.IndexType = currentRow[1].ToString();
        // The property control receives a copy, with read-only state set by the row's ActionFlag.
        this.updatePropertyControlData(this.keysListWidget1.gridKeys.Row, currentTabIdxProp);

        // The selected grid is bound to the index's own ColumnsList table, so column edits change
        // that table directly.
        if (currentTabIdxProp.ColumnsList != null)
        {
          columnsSelectorWidget1.GridSelectedColumns.Grid.DataSource = currentTabIdxProp.ColumnsList;
        }
        else
        {
          columnsSelectorWidget1.DefineSelectedGridColumns();
        }
        // Available columns are rebuilt to exclude those now selected.
        this.refreshAvailableColumns();
      }
      catch (Exception ex)
      {
        VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.Designers).TraceError, "updateProperty" + ex.Message);
        VsaiDB2Trace.FncData(171, 1, ex.StackTrace);
      }
      VSTrace.ExitIf(VSTrace.GetTraceSwitch(VSComponent.Designers).TraceInfo);
    }

		private void updateGridData(int indx, TableIndexProperties theProp)
		{
			VSTrace.EnterIf(VSTrace.GetTraceSwitch(VSComponent.Designers).TraceInfo);
      try
      {
        // The target is the UserData at the grid's current Row, not the indx argument.
        TableIndexProperties gridProp = this.keysListWidget1.gridKeys.UserData(this.keysListWidget1.gridKeys.Grid.Row) as TableIndexProperties;

        if (theProp == null)
        {
          VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.Designers).TraceError, "updateGridData:this.keysListWidget1.propertyKeys.PropertyClass is null");
          VsaiDB2Trace.FncData(172, 1, "updateGridData:this.keysListWidget1.propertyKeys.PropertyClass is null");
          return;
        }

        if (gridProp == null)
        {
          VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.Designers).TraceError, "updateGridData:this.keysListWidget1.gridKeys.UserData(this.keysListWidget1.gridKeys.Grid.Row) is null");
          VsaiDB2Trace.FncData(172, 2, "updateGridData:this.keysListWidget1.gridKeys.UserData(this.keysListWidget1.gridKeys.Grid.Row) is null");
          return;
        }

        // Fields are copied one by one; ActionFlag and SchemaList are not copied, so the row keeps
        // its own action flag.
        gridProp.AllowReverseScan = theProp.AllowReverseScan;
        gridProp.AvailableColumnsList = theProp.AvailableColumnsList;
        gridProp.Cluster = theProp.Cluster;
        gridProp.Columns = theProp.Columns;
        gridProp.ColumnsList = theProp.ColumnsList;
        gridProp.Comment = theProp.Comment;
        gridProp.IndexType = theProp.IndexType;
        gridProp.IsUnique = theProp.IsUnique;
        gridProp.LEVEL2PCTREE = theProp.LEVEL2PCTREE;
        gridProp.MINPCTREE = theProp.MINPCTREE;
        gridProp.Name = theProp.Name;
        gridProp.Owner = theProp.Owner;
        gridProp.PageSplit = theProp.PageSplit;
        gridProp.PCTFREE = theProp.PCTFREE;
        gridProp.BTS = theProp.BTS;
        gridProp.Operator = theProp.Operator;
        gridProp.ExtentSpace = theProp.ExtentSpace;
        // Writes the name into grid column 1 of the current row and stores the updated object back
        // as that row's UserData.
        this.keysListWidget1.gridKeys.Grid[this.keysListWidget1.gridKeys.Grid.Row, 1] = theProp.Name;
        this.keysListWidget1.gridKeys.UserData(this.keysListWidget1.gridKeys.Grid.Row, gridProp);
      }
			catch (Exception e)
			{
        VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.Designers).TraceError, "updateGridData" + e.Message);
        VsaiDB2Trace.FncData(172, 3, e.Message);
			}
      VSTrace.ExitIf(VSTrace.GetTraceSwitch(VSComponent.Designers).TraceInfo);
		}

    /// <summary>
    /// allow or disable ui of the columns selection widget
    /// </summary>
    /// <param name="allow">if true allow else disable </param>
    private void allowIndexPropertyFromColumn(bool allow)
    {
      // Since enterCell and updatePropertyFromColumnList check btnUp and btnDown, disabling them
      // here also stops column changes from reaching the index.
      columnsSelectorWidget1.btnUp.Enabled = allow;
      columnsSelectorWidget1.btnDown.Enabled = allow;
      columnsSelectorWidget1.btnForward.Enabled = allow;
      columnsSelectorWidget1.btnBack.Enabled = allow;
      columnsSelectorWidget1.gridSelectedColumns.Grid.Cols[3].AllowEditing = allow;
    }

    /// <summary>
    /// Sets ReadOnly on each named property command of prop, adding any missing command with
    /// readonlyflag for both constructor flags. The final block applies the view's editable flags,
    /// which only ever turn properties read-only. The indexers used there rely on the commands
    /// having been added earlier in this method.
    /// </summary>
    private void allowIndexPropChange(TableIndexProperties prop, bool readonlyflag)
    {
      bool hasAPIDependency = false;
      DataConn connInst = null;

      // check if the current index is a system generated index
      if (prop.SystemGenerated)
      {
        // if so, we cannot remove it
        this.keysListWidget1.btnRemove.Enabled = false;
      }
      else
      {
        this.keysListWidget1.btnRemove.Enabled = true;
      }

      // Some commands are keyed by localized strings and others by literal names; each lookup must
      // use the same key that was used when adding.
      if (prop.PropertyCommands.Contains(CNLS.loadString("INDEX_LIST_NAME")))
      {
        prop.PropertyCommands[CNLS.loadString("INDEX_LIST_NAME")].ReadOnly = readonlyflag;
      }
      else
      {
        prop.PropertyCommands.Add(
          new PropertyCommand(
          CNLS.loadString("INDEX_LIST_NAME"),
          readonlyflag,
          readonlyflag));
      }

      if (prop.PropertyCommands.Contains(CNLS.loadString("INDEX_LIST_IS_UNIQUE")))
      {
        prop.PropertyCommands[CNLS.loadString("INDEX_LIST_IS_UNIQUE")].ReadOnly = readonlyflag;
      }
      else
      {
        (prop.PropertyCommands).Add(
          new PropertyCommand(
          CNLS.loadString("INDEX_LIST_IS_UNIQUE"),
          readonlyflag,
          readonlyflag));
      }

      if ((prop.PropertyCommands.Contains("Owner")))
      {
        prop.PropertyCommands["Owner"].ReadOnly = readonlyflag;
      }
      else
      {
        (prop.PropertyCommands).Add(
          new PropertyCommand(
          "Owner",
          readonlyflag,
          readonlyflag));
      }

      if ((prop.PropertyCommands.Contains(CNLS.loadString("INDEX_LIST_COMMENT"))))
      {
        prop.PropertyCommands[CNLS.loadString("INDEX_LIST_COMMENT")].ReadOnly = readonlyflag;
      }
      else
      {
        (prop.PropertyCommands).Add(
          new PropertyCommand(
          CNLS.loadString("INDEX_LIST_COMMENT"),
          readonlyflag,
          readonlyflag));
      }

      if (prop.PropertyCommands.Contains("MINPCTREE"))
      {
        prop.PropertyCommands["MINPCTREE"].ReadOnly = readonlyflag;
      }
      else
      {
        (prop.PropertyCommands).Add(
          new PropertyCommand(
          "MINPCTREE",
          readonlyflag,
          readonlyflag));
      }

      if (prop.PropertyCommands.Contains("PCTFREE"))
      {
        prop.PropertyCommands["PCTFREE"].ReadOnly = readonlyflag;
      }
      else
      {
        (prop.PropertyCommands).Add(
          new PropertyCommand(
          "PCTFREE",
          readonlyflag,
          readonlyflag));
      }

      if (prop.PropertyCommands.Contains(CNLS.loadString("INDEX_LIST_CLUSTER")))
      {
        prop.PropertyCommands[CNLS.loadString("INDEX_LIST_CLUSTER")].ReadOnly = readonlyflag;
      }
      else
      {
        (prop.PropertyCommands).Add(
          new PropertyCommand(
          CNLS.loadString("INDEX_LIST_CLUSTER"),
          readonlyflag,
          readonlyflag));
      }

      // Verify api dependency
      if (this.ParentDesigner.InputObject != null)
      {
        if (this.ParentDesigner.InputObject.Parent != null)
        {
          connInst = this.ParentDesigner.InputObject.Parent as DataConn;
        }
      }
      if (connInst != null)
      {
        if (connInst.VsConnInst != null)
        {
          // The operator-on-index feature is queried only when the input object's parent
          // connection has a VsConnInst; otherwise hasAPIDependency stays false.
          hasAPIDependency = connInst.VsConnInst.ListOfFeatures.IsFeatureSupported(ProviderFeature.OperatorOnIndexTableDef);
        }
      }

      // If the feature is supported, BTS, Operator and ExtentSpace follow readonlyflag; otherwise
      // they are always read-only.
      if (hasAPIDependency == true)
      {
        if ((prop.PropertyCommands.Contains("BTS")))
        {
          prop.PropertyCommands["BTS"].ReadOnly = readonlyflag;
        }
        else
        {
          (prop.PropertyCommands).Add(
            new PropertyCommand(
            "BTS",
            readonlyflag,
            readonlyflag));
        }

        if ((prop.PropertyCommands.Contains("Operator")))
        {
          prop.PropertyCommands["Operator"].ReadOnly = readonlyflag;
        }
        else
        {
          (prop.PropertyCommands).Add(
            new PropertyCommand(
            "Operator",
            readonlyflag,
            readonlyflag));
        }

        if ((prop.PropertyCommands.Contains("ExtentSpace")))
        {
          prop.PropertyCommands["ExtentSpace"].ReadOnly = readonlyflag;
        }
        else
        {
          (prop.PropertyCommands).Add(
            new PropertyCommand(
            "ExtentSpace",
            readonlyflag,
            readonlyflag));
        }
      }
      else
      {
        if ((prop.PropertyCommands.Contains("BTS")))
        {
          prop.PropertyCommands["BTS"].ReadOnly = true;
        }
        else
        {
          (prop.PropertyCommands).Add(
            new PropertyCommand(
            "BTS",
            true,
            true));
        }

        if ((prop.PropertyCommands.Contains("Operator")))
        {
          prop.PropertyCommands["Operator"].ReadOnly = true;
        }
        else
        {
          (prop.PropertyCommands).Add(
            new PropertyCommand(
            "Operator",
            true,
            true));
        }

        if ((prop.PropertyCommands.Contains("ExtentSpace")))
        {
          prop.PropertyCommands["ExtentSpace"].ReadOnly = true;
        }
        else
        {
          (prop.PropertyCommands).Add(
            new PropertyCommand(
            "ExtentSpace",
            true,
            true));
        }
      }

      if (prop.PropertyCommands.Contains(CNLS.loadString("INDEX_LIST_LEVEL2_PCTREE")))
      {
        prop.PropertyCommands[CNLS.loadString("INDEX_LIST_LEVEL2_PCTREE")].ReadOnly = readonlyflag;
      }
      else
      {
        (prop.PropertyCommands).Add(
          new PropertyCommand(
          CNLS.loadString("INDEX_LIST_LEVEL2_PCTREE"),
          readonlyflag,
          readonlyflag));
      }

      if (prop.PropertyCommands.Contains("AllowReverseScan"))
      {
        prop.PropertyCommands["AllowReverseScan"].ReadOnly = readonlyflag;
      }
      else
      {
        (prop.PropertyCommands).Add(
          new PropertyCommand(
          "AllowReverseScan",
          readonlyflag,
          readonlyflag));
      }

      // The column selector is enabled exactly when the properties are editable.
      this.allowIndexPropertyFromColumn(!readonlyflag);

      // When reverse scan is not editable, AllowReverseScan, the level-2 PCTREE and MINPCTREE are
      // locked; cluster and PCTFREE are locked too if their own flags are cleared.
      if (!this.reverseScanEditable)
      {
        prop.PropertyCommands["AllowReverseScan"].ReadOnly = true;
        prop.PropertyCommands[CNLS.loadString("INDEX_LIST_LEVEL2_PCTREE")].ReadOnly = true;

        if (!this.clusterEditable)
        {
          prop.PropertyCommands[CNLS.loadString("INDEX_LIST_CLUSTER")].ReadOnly = true;
        }
        prop.PropertyCommands["MINPCTREE"].ReadOnly = true;

        if (!this.pctFreeEditable)
        {
          prop.PropertyCommands["PCTFREE"].ReadOnly = true;
        }
      }

      if (!this.commentEditable)
      {
        prop.PropertyCommands[CNLS.loadString("INDEX_LIST_COMMENT")].ReadOnly = true;
      }
    }

		private void updatePropertyControlData(int indx, TableIndexProperties theProp)
		{
      VSTrace.ExitIf(VSTrace.GetTraceSwitch(VSComponent.Designers).TraceInfo);

			try
			{
        // A separate object is shown, so property control edits reach the row only when
        // OnTableIndexUpdated copies them back through updateGridData.
        TableIndexProperties tidxProp = new TableIndexProperties();

        if (theProp == null)
        {
          VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.Designers).TraceError, "updatePropertyControlData:keyProp is null");
          return;
        }

        tidxProp.SchemaList = schemaListBox;
        tidxProp.AllowReverseScan = theProp.AllowReverseScan;
        tidxProp.AvailableColumnsList = theProp.AvailableColumnsList;
        tidxProp.Cluster = theProp.Cluster;
        tidxProp.Columns = theProp.Columns;
        tidxProp.ColumnsList = theProp.ColumnsList;
        tidxProp.Comment = theProp.Comment;
        tidxProp.IndexType = theProp.IndexType;
        tidxProp.IsUnique = theProp.IsUnique;
        tidxProp.LEVEL2PCTREE = theProp.LEVEL2PCTREE;
        tidxProp.MINPCTREE = theProp.MINPCTREE;
        tidxProp.Name = theProp.Name;
        tidxProp.Owner = theProp.Owner;
        tidxProp.PageSplit = theProp.PageSplit;
        tidxProp.PCTFREE = theProp.PCTFREE;
        tidxProp.BTS = theProp.BTS;
        tidxProp.Operator = theProp.Operator;
        tidxProp.ExtentSpace = theProp.ExtentSpace;

        // ActionFlag is not copied; it is read from theProp: nothing gives read-only properties,
        // and add or edited gives editable ones.
        if (theProp.ActionFlag != SchemaObject2.ACTION_FLAG.nothing)
        {
          this.allowIndexPropChange(tidxProp, false);
        }
        else
        {
          this.allowIndexPropChange(tidxProp, true);
        }

        this.keysListWidget1.propertyKeys.PropertyClass = tidxProp;
        // Redraws the control with the new object and its read-only settings.
        this.keysListWidget1.propertyKeys.RefreshProperty();
			}
			catch (Exception e)
			{
        VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.Designers).TraceError, "updatePropertyControlData:keyProp:" + e.Message);
        VsaiDB2Trace.FncData(173, 1, e.Message);
			}
			VSTrace.ExitIf(VSTrace.GetTraceSwitch(VSComponent.Designers).TraceInfo);
		}

    /// <summary>
    /// Update the available columns widget and remove the columns already selected
    /// </summary>
    private void refreshAvailableColumns()
    {
      DataTable availableColumns;
      DataRow row;
      string columnName;
      string selectedName;

      // Starts from all non-XML table columns, then removes those present in the selected grid.
      columnsSelectorWidget1.GridAvailableColumns.DataSource = this.GetAvailableColumns();
      availableColumns = columnsSelectorWidget1.GridAvailableColumns.DataSource;
      try
      {
        // Selected names are read from grid column 1 for rows 1 onwards. A row still in Added
        // state is removed outright by Delete, shifting later rows, so the scan restarts at 0. For
        // example, with available A, B, C and B selected, B is deleted at i = 1 and A and C are
        // checked again.
        for (int i = 0; i < availableColumns.Rows.Count; i++)
        {
          row = availableColumns.Rows[i];
          columnName = (string)row.ItemArray[0];
          for (int s = 1; s < columnsSelectorWidget1.GridSelectedColumns.Rows; s++)
          {
            selectedName = columnsSelectorWidget1.GridSelectedColumns.GetValue(1, s);
            if (selectedName.Equals(columnName))
            {
              row.Delete();
              // start again from the first row
              i = -1;
              break;
            }
          }
        }
      }
      catch (Exception)
      {}
    }

    /// <summary>
    /// find the index in the list that has the owner and name of the given properties
    /// </summary>
    private DbIndex findIndex(TableIndexProperties indexProp, List<IIndex> list)
    {
      // Returns the first index whose Owner() and Name both equal the properties' values
      // (case-sensitive), or null.
      foreach (DbIndex idx in list)
      {
        if (idx.Owner() == indexProp.Owner && idx.Name == indexProp.Name)
        {
          return idx;
        }
      }
      return null;
    }

    /// <summary>
    /// mark the index of the current row as edited
    /// </summary>
    private void markCurrentIndexEdited()
    {
      string str;
      List<IIndex> li;
      DbIndex idx = null;

      try
      {
        VSTrace.EnterIf(VSTrace.GetTraceSwitch(VSComponent.Designers).TraceInfo);
        // Properties of the row being removed; a null UserData means there is nothing to mark.
        TableIndexProperties indxProp = (TableIndexProperties)keysListWidget1.gridKeys.UserData(keysListWidget1.gridKeys.Row);

        if (indxProp == null)
        {
          return;
        }

        str = "";
        // The table is re-read from the designer input on each call.
        this.tableObject = this.ParentDesigner.InputObject as TableObject2;
        li = ((TableWithColumns)this.tableObject).ListOfIndexes;
        if ((li != null) && (li.Count > 0))
        {
          idx = this.findIndex(indxProp, li);
          if (idx != null)
          {
            // Only an unchanged index (flag "nothing", compared case-insensitively) becomes
            // edited; an index already flagged add or edited keeps its flag.
            str = idx.ActionFlag().ToString();
            if (str.ToUpper() == SchemaObject2.ACTION_FLAG.nothing.ToString().ToUpper())
            {
              idx.ActionFlag(SchemaObject2.ACTION_FLAG.edited.ToString());
              // Every list entry with the same name and owner is also flagged, so duplicates stay
              // consistent.
              foreach (DbIndex i in li)
              {
                if ((i.Name == idx.Name) && (i.Owner() == idx.Owner()))
                {
                  i.ActionFlag(SchemaObject2.ACTION_FLAG.edited.ToString());
                }
              }
            }
          }
        }
      }
      catch (Exception er)
      {
        VSTrace.EnterIf(VSTrace.GetTraceSwitch(VSComponent.Designers).TraceInfo);
        VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.Designers).TraceError, er.Message);
        VsaiDB2Trace.FncData(174, 1, er.Message);
      }
      VSTrace.ExitIf(VSTrace.GetTraceSwitch(VSComponent.Designers).TraceInfo);
    }

    /// <summary>
    /// Create 'blank' properties in the property control
    /// </summary>
    private void OnMakeBlankProperty()
		{
      // No-op when the property control already shows an object.
      if (this.keysListWidget1.propertyKeys.PropertyClass != null)
      {
        return;
      }

      TableIndexProperties p = new TableIndexProperties();

      this.keysListWidget1.propertyKeys.PropertyClass = p;
      // Called only for its side effect of giving p a default name and type; the returned row is
      // discarded.
      this.getDataForGridRow(p);
		}

    private void OnTableIndexAdd()
		{
			TableIndexProperties currentIndexProp;
			int r;

      currentIndexProp = new TableIndexProperties();
      // The add flag makes the new row editable in the grid and in the property control.
      currentIndexProp.ActionFlag = SchemaObject2.ACTION_FLAG.add;

      // add a row in the grid
      keysListWidget1.gridKeys.AddRow(this.getDataForGridRow(currentIndexProp));
      // The default name is computed before AddRow, so its suffix is Rows-1 at that time. The
      // first index added to an empty grid gets suffix 0 and lands at grid row 1. r is the new
      // row's grid index.
      r = keysListWidget1.gridKeys.Rows - 1;

      currentIndexProp.SchemaList = schemaListBox;

      keysListWidget1.gridKeys.UserData(r, currentIndexProp);

      // The property control shows the new index (blank properties would be named after the
      // row count that the new row has changed).
      this.updatePropertyControlData(r, currentIndexProp);
      // A new index starts with no selected columns and every table column available.
      columnsSelectorWidget1.DefineSelectedGridColumns();
      this.refreshAvailableColumns();
		}

    /// <summary>
    /// build the grid row for the given index properties, with default name and type
    /// </summary>
    /// <param name="theProp">contains name and index type</param>
    private object[] getDataForGridRow(TableIndexProperties theProp)
    {
      object[] theRow = null;
      int r;

      VSTrace.EnterIf(VSTrace.GetTraceSwitch(VSComponent.Designers).TraceInfo);
      // A null grid source gives a null row.
      if (keysListWidget1.gridKeys.DataSource == null)
      {
        VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.Designers).TraceError, "getDataForGridRow: gridKey datasource is null");
        return null;
      }

      // The row matches the grid source's width; only cells 0 (name) and 1 (type) are filled.
      int n = keysListWidget1.gridKeys.DataSource.Columns.Count;
      theRow = new object[n];

      // A null name becomes the localized index label plus Rows-1, whereas an empty name is kept.
      // The type defaults to relational when null or blank. Both defaults are written into theProp
      // itself.
      if (theProp.Name == null)
      {
        r = keysListWidget1.gridKeys.Rows - 1;
        theProp.Name = CNLS.loadString("INDEX_LIST_INDEX") + r.ToString();
      }
      if (theProp.IndexType == null || theProp.IndexType.Trim().Length == 0)
      {
        theProp.IndexType = CNLS.loadString("INDEX_LIST_INDEX_RELATIONAL");
      }

      theRow[0] = theProp.Name;
      theRow[1] = theProp.IndexType;
      // Resizes the grid's name and type columns to fit the new values.
      this.keysListWidget1.gridKeys.Grid.AutoSizeCol(1);
      this.keysListWidget1.gridKeys.Grid.AutoSizeCol(2);
      VSTrace.ExitIf(VSTrace.GetTraceSwitch(VSComponent.Designers).TraceInfo);
      return theRow;
    }
    
    /// <summary>
    /// build the grid row for the given index properties, name and index type
    /// </summary>
    private object[] getDataForGridRow(TableIndexProperties theProp, string tabName, string indxType)
    {
      object[] theRow = null;

      VSTrace.EnterIf(VSTrace.GetTraceSwitch(VSComponent.Designers).TraceInfo);
      if (keysListWidget1.gridKeys.DataSource == null)
      {
        VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.Designers).TraceError, "getDataForGridRow: gridKey datasource is null");
        return null;
      }

      int cols = keysListWidget1.gridKeys.DataSource.Columns.Count;
      theRow = new object[cols];
      // Unlike the other overload, name and type are always overwritten, and no column autosizing
      // is done.
      theProp.Name = tabName;
      theProp.IndexType = indxType;
      theRow[0] = theProp.Name;
      theRow[1] = theProp.IndexType;

      VSTrace.ExitIf(VSTrace.GetTraceSwitch(VSComponent.Designers).TraceInfo);
      
      return theRow;
    }

    /// <summary>
    /// update the current index from the selected columns list
    /// </summary>
    private void updatePropertyFromColumnList(GridControlWidget grid)
    {
      TableIndexProperties currentIndexProp;
      DataTable dt;

      // Both buttons disabled means the current index is read-only, so the column change is not
      // stored.
      if (!columnsSelectorWidget1.btnUp.Enabled && !columnsSelectorWidget1.btnDown.Enabled)
      {
        return;
      }

      VSTrace.EnterIf(VSTrace.GetTraceSwitch(VSComponent.Designers).TraceInfo);
			try
			{
        if (this.keysListWidget1.gridKeys.Rows <= 1)
        {
          return;
        }

        // The row to update is the keys widget's gridCurIndex.
        currentIndexProp = (TableIndexProperties)this.keysListWidget1.gridKeys.UserData(this.keysListWidget1.gridCurIndex);
        columnsSelectorWidget1.GridSelectedColumns.ReadOnly = false;

        dt = new DataTable();
        // The selected grid's own DataTable becomes ColumnsList, shared rather than copied, and
        // Columns holds its formatted form.
        dt = columnsSelectorWidget1.GridSelectedColumns.Grid.DataSource as DataTable;
        currentIndexProp.ColumnsList = dt;
        currentIndexProp.Columns = currentIndexProp.FormatColumnforIndex(dt);
        currentIndexProp.SetTableIndexProperties(currentIndexProp);

        // Re-shows the index so the property control reflects the new column list.
        this.updatePropertyControlData(this.keysListWidget1.gridCurIndex, currentIndexProp);
        columnsSelectorWidget1.GridSelectedColumns.ReadOnly = false;
			}
			catch (Exception ex)
			{
        VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.Designers).TraceError, "updatePropertyFromColumnList:" + ex.Message);
        VsaiDB2Trace.FncData(175, 1, ex.Message);
      }
      VSTrace.ExitIf(VSTrace.GetTraceSwitch(VSComponent.Designers).TraceInfo);
		}

    private void OnAddControlRow(object sender, EventArgs e)
    {
      return;
    }

    private void keysListWidget1_Load(object sender, EventArgs e)
    {
      return;
    }

    /// <summary>
    /// Add, remove, move up and move down all route to the same column-list update.
    /// </summary>
    private void dataGridColumnAdded(object sender, GridControlWidget e)
    {
      updatePropertyFromColumnList(e);
    }

    private void dataGridColumnRemoved(object sender, GridControlWidget e)
    {
      updatePropertyFromColumnList(e);
    }

    /// <summary>
    /// event handler for col widget move down button
    /// </summary>
    private void DownBtnClicked(object sender, GridControlWidget e)
    {
      updatePropertyFromColumnList(e);
    }

    /// <summary>
    /// event handler for col widget move up button
    /// </summary>
    private void UpBtnClicked(object sender, GridControlWidget e)
    {
      updatePropertyFromColumnList(e);
    }

    /// <summary>
    /// Get the available columns of the table
    /// </summary>
    private DataTable GetAvailableColumns()
    {
      ColumnObject tcol;
      object[] rowCols;
      IEnumerator colEnumerator;

      VSTrace.EnterIf(VSTrace.GetTraceSwitch(VSComponent.Designers).TraceInfo);
      // Same two string columns as gridColumnsTable, so rows can be compared by name in column 0.
      DataTable dt = new DataTable();

      dt.Columns.Add(CNLS.loadString("COL_SEL_WGT_NAME"), typeof (System.String));
      dt.Columns.Add(CNLS.loadString("COL_SEL_WGT_DATATYPE"), typeof (System.String));

      TableObject2 tdef = this.ParentDesigner.InputObject as TableObject2;
      // Returns null, not an empty table, when the designer input is not a TableObject2.
      if (tdef == null)
      {
        VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.Designers).TraceError, "getAvailableColumns: tbl is null");
        VsaiDB2Trace.FncData(176, 1, "getAvailableColumns: tbl is null");
        return null;
      }

      SortedList selCols = ((TableWithColumns)tdef).ListOfColumns;
      if (selCols == null)
      {
        return dt;
      }

      // Columns come in the sorted list's key order.
      colEnumerator = selCols.Keys.GetEnumerator();
      while (colEnumerator.MoveNext())
      {
        tcol = selCols[colEnumerator.Current] as ColumnObject;
        // Checked on each pass: with no index rows the empty table is returned, skipping the exit
        // trace.
        if (this.keysListWidget1.gridKeys.Rows == 1)
        {
          return dt;
        }

        rowCols = new object[2];
        if (tcol == null)
        {
          continue;
        }

        // XML-typed columns (case-insensitive) are never offered for an index.
        if (tcol.DataTypeName().ToUpper() != "XML")
        {
          rowCols[0] = tcol.Name;
          rowCols[1] = tcol.DataTypeName();
          dt.Rows.Add(rowCols);
        }
      }

      VSTrace.ExitIf(VSTrace.GetTraceSwitch(VSComponent.Designers).TraceInfo);
      return dt;
    }

    public override void ToObject(Core obj)
    {
      // The "as" cast passes null when obj is not a TableObject2.
      this.SaveIndexes(obj as TableObject2);
    }

    private bool OnActivateDesigner(object sender, IBMVSDesignerActivateEventArgs e)
		{
      return ActivateDesigner(sender);
		}

    public bool ActivateDesigner(object sender)
    {
      // The ViewChanged[2] flag makes this load run once. The keys view is activated first, and
      // the flag is set before FromObject so re-activation does not reload. The view is then
      // filled from the original input object and view 3 loads after it. The method always returns
      // true.
      if (!((TableDesigner)this.ParentDesigner).ViewChanged[2])
      {
        ((TableKeysView)this.ParentDesigner.GetView(1)).ActivateKeysView(sender);
        ((TableDesigner)this.ParentDesigner).ViewChanged[2] = true;

        this.FromObject(this.ParentDesigner.OriginalInputObject);

        ((TableXMLIndexView)this.ParentDesigner.GetView(3)).LoadFromObject(sender);
      }
      return true;
    }

    private bool OnDeActivateDesigner(object sender, IBMVSDesignerActivateEventArgs e)
    {
      // Deactivation is never vetoed.
      return true;
    }

		private void OnCloseDesigner(object sender, IBMVSDesignerCloseEventArgs e)
		{
		}

    /// <summary>
    /// Returns the first key name of a key combination, or null if it has no modifier.
    /// </summary>
    private string getKeyName(Keys keys)
    {
      // A combined Keys value prints as, for example, "S, Alt", which gives "S"; a single key has
      // no comma and gives null.
      string keyString = keys.ToString().Trim().ToUpper();
      int index = keyString.IndexOf( "," );
      if ( index == -1 )
      {
        return null;
      }
      return keyString.Substring( 0, index );
    }

    /// <summary>
    /// Processes a key message and moves the focus to the control whose hot key was pressed.
    /// </summary>
    /// <param name="msg">The Windows System.Windows.Forms.Message to process.</param>
    /// <param name="keyData">Combination of shift ctrl alt keys.</param>
    /// <returns>Returns: true if the key was processed by the control; otherwise, false.</returns>
    protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
    {
      string keyString = null;

      // "ALT" must appear after position 0, which holds for combinations such as "S, ALT".
      if ( keyData.ToString().ToUpper().IndexOf( "ALT" ) > 0 )
      {
        keyString = getKeyName( keyData );
        // Prefixing '&' matches the mnemonic marker in the localized texts, for example "&S".
        keyString = "&" + keyString;
        System.Diagnostics.Trace.WriteLine( keyString );

        // Each match needs the mnemonic after the first character; when several texts match, each
        // moves focus in turn and the last one wins.
        if ( this.columnsSelectorWidget1.TitleCaption.ToUpper().IndexOf( keyString.ToUpper() ) > 0 )
        {
          this.columnsSelectorWidget1.CollapseExpandButton.Focus();
        }
        if ( CNLS.loadString( "INDEXCOLS_MOVE_BACK" ).ToUpper().IndexOf( keyString.ToUpper() ) > 0 )
        {
          this.columnsSelectorWidget1.btnBack.Focus();
        }
        if ( CNLS.loadString( "INDEXCOLS_MOVE_FORWARD" ).ToUpper().IndexOf( keyString.ToUpper() ) > 0 )
        {
          this.columnsSelectorWidget1.btnForward.Focus();
        }
        if ( CNLS.loadString( "INDEXCOLS_MOVE_UP" ).ToUpper().IndexOf( keyString.ToUpper() ) > 0 )
        {
          this.columnsSelectorWidget1.btnUp.Focus();
        }
        if ( CNLS.loadString( "INDEXCOLS_MOVE_DOWN" ).ToUpper().IndexOf( keyString.ToUpper() ) > 0 )
        {
          this.columnsSelectorWidget1.btnDown.Focus();
        }
        if ( CNLS.loadString( "INDEX_REMOVE_BUTTON" ).ToUpper().IndexOf( keyString.ToUpper() ) > 0 )
        {
          this.keysListWidget1.btnRemove.Focus();
        }
        if ( this.columnsSelectorWidget1.lblAvailableColumns.Text.ToUpper().IndexOf( keyString.ToUpper() ) > 0 )
        {
          this.columnsSelectorWidget1.gridAvailableColumns.SetFocus();
          // After focusing, the first data cell (row 1, column 1) is selected.
          this.columnsSelectorWidget1.gridAvailableColumns.Grid.Col = 1;
          this.columnsSelectorWidget1.gridAvailableColumns.Grid.Row = 1;
        }
        if ( this.columnsSelectorWidget1.lblSelectedColumns.Text.ToUpper().IndexOf( keyString.ToUpper() ) > 0 )
        {
          this.columnsSelectorWidget1.GridSelectedColumns.SetFocus();
          this.columnsSelectorWidget1.GridSelectedColumns.Grid.Col = 1;
          this.columnsSelectorWidget1.GridSelectedColumns.Grid.Row = 1;
        }
        if ( this.keysListWidget1.GridDescription.ToUpper().IndexOf( keyString.ToUpper() ) > 0 )
        {
          this.keysListWidget1.gridKeys.SetFocus();
          this.keysListWidget1.gridKeys.Grid.Col = 1;
          this.keysListWidget1.gridKeys.Grid.Row = 1;
        }
        if ( this.keysListWidget1.PropertiesDescription.ToUpper().IndexOf( keyString.ToUpper() ) > 0 )
        {
          ( (Control)this.keysListWidget1.propertyKeys ).Focus();
          this.keysListWidget1.gridKeys.Grid.Col = 1;
          this.keysListWidget1.gridKeys.Grid.Row = 1;
        }
      }
			// The key is always passed on to the base class, whose result is returned.
			return base.ProcessCmdKey( ref msg, keyData );
		}
	}

}  // namespace
