/*
 * Edits the XML indexes of a table inside the table designer. A grid lists one row per index with
 * its name and XML pattern, and each row carries its own TableXMLIndexProperties object as user
 * data. A single shared property object in the property pane mirrors whichever row is selected.
 * Selecting a row copies the row's object into that shared object, editing the pane copies the
 * values back into the row and its cells, and the XML pattern generator below the grid writes
 * pattern text and namespaces into the selected row. Action flags decide what may change: rows
 * added here carry INT_ADD and stay editable, INT_NONE rows are shown read-only, and removing a
 * row flags the table's matching index INT_DELETE when that index is still INT_NONE.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using IBM.Data.Tools;
using IBM.Data.Tools.Widgets;
using IBM.Data.Tools.db2vcmui.gui;
using IBM.Data.Tools.Utilities.Common;
using IBM.Data.Tools.IBMObjects;

namespace IBM.Data.Tools.GUI.Designers.Table
{
    /// <summary>
    /// 	Designer view for the XML indexes of a table
    /// </summary>
    public partial class TableXMLIndexView : IBMVSDesignerView
    {
        /// <summary>
        /// Grid plus property pane; gridKeys counts a header row 0, so grid row n shows DataSource
        /// row n - 1.
        /// </summary>
        private KeysListWidget keysListWidget1;
        private System.ComponentModel.IContainer components;
        private List<IIndex> objListOfType;
        /// <summary>
        /// When true, updateProperty returns at once without touching the property pane.
        /// </summary>
        private bool LockActivateEvent;
        /// <summary>
        /// Filled through UIUtilities.GetListOfSchemas in InitializeWidgets and then copied into
        /// cmbSchema.
        /// </summary>
        private ArrayList schemaNames;
        /// <summary>
        /// Never placed on the form; it only serves as the item source handed to each index's
        /// SchemaList, and stays null when InitializeWidgets finds no live connection.
        /// </summary>
        private ListBox cmbSchema;
        /// <summary>
        /// Also off-screen; rebuilt by loadXmlColumnNames on each LoadFromObject with the table's
        /// XML columns and handed to ColumnList.
        /// </summary>
        private ListBox lstColumnName;
        private db2vcmui.gui.XMLPatternGen xmlPatternGen1;
        /// <summary>
        /// Defines the grid's two data columns, name at index 0 and XML pattern at index 1;
        /// Initialize replaces it, and the cell indexes used elsewhere rely on that order.
        /// </summary>
        private DataTable dataTable = new DataTable();
        /// <summary>
        /// Table being edited, taken from ParentDesigner.InputObject in LoadFromObject and searched
        /// by markIndexDeleted when a row is removed.
        /// </summary>
        private TableObject2 tbl;
        private TableXMLIndexProperties objProp = new TableXMLIndexProperties();

        /// <summary>
        /// Indicates the constructor of this userconrol. Initialize components 
        /// and set different property values.
        /// </summary>
        public TableXMLIndexView()
        {
            // Creates both child widgets and wires the activate, deactivate and close handlers;
            // xmlPatternGen1 is null until this has run.
            InitializeComponent();
            
            this.XMLManagerRootTagName = "INDEX_VIEW_ROOT";
            // The pattern generator starts expanded, overriding the false set in
            // InitializeComponent.
            xmlPatternGen1.ExpandInitially = true;
        }

        protected override void OnDesignerNameChanged(string Value)
        {
        }

        /// <summary>
        /// Cancels the edit of a row that holds a system generated index.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void keysListWidget1_OnBeforeKeyGridEdit(object sender,
            C1.Win.C1FlexGrid.ValidateEditEventArgs e)
        {
            // Wired to the grid's ValidateEdit in InitializeWidgets, so this runs when a cell edit
            // is committed; the row's user data says whether the index is system generated.
            TableXMLIndexProperties keyProp = this.keysListWidget1.gridKeys.UserData(e.Row)
                as TableXMLIndexProperties;

            if (keyProp.SystemGenerated)
            {
                // Cancelling discards the typed value, so a system generated index keeps the
                // values it was loaded with.
                e.Cancel = true;
                return;
            }
        }

        /// <summary>
        /// Updates the property view after a row was removed
        /// </summary>
        private void refreshAfterRemove()
        {
            try
            {
                // Re-reads the row that is now current into the property pane, so the pane stops
                // showing the removed index; any failure is swallowed so the removal itself
                // stands.
                updateProperty(this, new EventArgs());
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Marks the rows of the grid and the indexes of the table as unchanged
        /// </summary>
        /// <param name="table"></param>
        public void RefreshIndexes(TableObject2 table)
        {
            // Rows 1 through DataSource.Rows.Count are the data rows, since row 0 is the header;
            // with three indexes key1 takes 1, 2 and 3 and stops at 4.
            int key1 = 1;
            while (true)
            {
                if (key1 > this.keysListWidget1.gridKeys.DataSource.Rows.Count)
                    break;
                TableXMLIndexProperties objIndexProperties = this.keysListWidget1.gridKeys.UserData(key1) as TableXMLIndexProperties;
                if (objIndexProperties != null)
                    objIndexProperties.ActionFlag = SchemaObject2.ACTION_FLAG.INT_NONE;

                ++key1;
            }

            // A table without an index list only needs the grid rows reset.
            if (((TableWithColumns)table).ListOfIndexes == null)
                return;

            // After this every row shows read-only, because updatePropertyControlData treats
            // INT_NONE as unchanged, and removing a row will flag its table index INT_DELETE.
            foreach (IIndex index in ((TableWithColumns)table).ListOfIndexes)
            {
                // Each entry is cast to DbIndex and SchemaObject2, and the flag is passed by its
                // enum name as a string.
                DbIndex indexObject = (DbIndex)index;
                ((SchemaObject2)indexObject).SetActionFlag(SchemaObject2.ACTION_FLAG.INT_NONE.ToString());
            }
        }

        /// <summary>
        /// Loads the view from the given object, then saves the grid's XML indexes into it
        /// </summary>
        /// <param name="newAddedObject"></param>
        public override void ToObject(IBM.Data.Tools.IBMObjects.Core newAddedObject)
        {
            // Loading first makes sure the first-activation setup, tbl and the XML column list are
            // in place before SaveIndexes runs; the as cast hands SaveIndexes null for anything
            // other than a TableObject2.
            LoadFromObject(newAddedObject);
            SaveIndexes(newAddedObject as TableObject2);
        }

        /// <summary>
        /// Fills the list of the XML columns of the table.
        /// </summary>
        /// <param name="newSelectedTable"></param>
        private void loadXmlColumnNames(TableObject2 newSelectedTable)
        {
            SortedList slOfCol = default(SortedList);

            // A fresh ListBox on each call drops the columns of an earlier table; property objects
            // built before keep the old list until updatePropertyControlData or OnAddBtnEvent
            // assigns this one.
            lstColumnName = new ListBox();
            slOfCol = ((TableWithColumns)newSelectedTable).ListOfColumns;
            // With no column list the box stays empty and no column can be chosen.
            if (slOfCol != null)
            {
                IEnumerator myEnumerator = slOfCol.Keys.GetEnumerator();
                while (myEnumerator.MoveNext())
                {
                    ColumnObject col = slOfCol[myEnumerator.Current] as ColumnObject;
                    // ToUpper makes the match case-insensitive, so a type reported as xml or Xml
                    // also qualifies; columns are visited in the SortedList's key order.
                    if ((col.GetDataType().ToUpper() == "XML"))
                    {
                        lstColumnName.Items.Add(((IBM.Data.Tools.IBMObjects.Core)col).Name);
                    }
                }
            }
            return;
        }

        /// <summary>
        /// Initializes the view, wires the grid events and loads the schemas of the connection.
        /// </summary>
        /// <param name="manager"></param>
        /// <param name="xml"></param>
        protected override void InitializeWidgets(IBMVSWidgetManager manager, string xml)
        {
            // Initialize defines the grid columns and wires the edit, property and add events; the
            // lines below add edit validation, markIndexDeleted on row removal and
            // refreshAfterRemove on the after-removal event.
            Initialize();
            this.keysListWidget1.gridKeys.Grid.ValidateEdit += new C1.Win.C1FlexGrid.ValidateEditEventHandler(this.keysListWidget1_OnBeforeKeyGridEdit);
            this.keysListWidget1.OnRemoveGridRowHandler += new KeysListWidget.RemoveGridRowEventHandler(this.markIndexDeleted);
            this.keysListWidget1.OnAfterRemoveGridRowHandler += new KeysListWidget.AfterRemoveGridRowEventHandler(this.refreshAfterRemove);

            // cmbSchema is only rebuilt when the input object has a DataConn parent with a
            // VsConnInst; otherwise it keeps its previous value, null on the first call.
            schemaNames = new ArrayList();
            DataConn conn = null;
            if (ParentDesigner.InputObject != null && ParentDesigner.InputObject.Parent != null)
            {
                conn = ParentDesigner.InputObject.Parent as DataConn;
            }
            if (conn != null && conn.VsConnInst != null)
            {
                // The out parameter replaces the empty list created above, so the null check below
                // guards whatever it returns.
                UIUtilities.GetListOfSchemas(conn, out schemaNames);
                cmbSchema = new ListBox();
                if (schemaNames != null)
                {
                    for (int i = 0; i < schemaNames.Count; i++)
                    {
                        cmbSchema.Items.Add(schemaNames[i]);
                    }
                }
            }
            base.ToolbarActivateImage = DB2DesignerGraphics.GetXmlIndexImage();
        }

        #region  Initialization
        /// <summary>
        /// Initialize is called the first time the control is activated,
        /// and it runs in the context of the UI thread, so we can initialize
        /// the data grid contents here for later use. 
        /// </summary>
        private void Initialize()
        {
            VSTrace.EnterIf(VSTrace.GetTraceSwitch(VSComponent.IBMVSComponentVSXMLIndexView).TraceInfo);
            VsaiDB2Trace.FncEntry(726);
            try
            {
                // You need the design host for some things....
                TableDesigner des = this.ParentDesigner as TableDesigner;
                // Without a TableDesigner parent the method returns before the grid columns are
                // defined and before the update, property and add handlers are attached.
                if (des == null)
                {
                    VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.IBMVSComponentVSXMLIndexView).TraceError, "init: des is null");
                    VsaiDB2Trace.FncData(726, 1, "init: des is null");
                    return;
                }

                //set the underlying data table.
                dataTable = new DataTable();

                //initialize the widgets
                ((IBMVSWidgetManager)this.keysListWidget1).Initialize(this, null);
                //Now populate column details
                this.dataTable.Columns.Add(CNLS.loadString("XMLINDEX_NAME").Replace("&",""), System.Type.GetType("System.String"));
                // The ampersand is stripped from each localized caption because WinForms treats it
                // as a mnemonic marker; adding the name column first fixes name at data index 0
                // and pattern at index 1.
                this.dataTable.Columns.Add(CNLS.loadString("XML_PATTERN").Replace("&",""), System.Type.GetType("System.String"));
                // The grid takes its column layout from the table only after both columns exist.
                this.keysListWidget1.SetGridColumnsDefinition(dataTable);

                #region Event Wireup
                //update the grid when the user edits the textbox 
                this.keysListWidget1.OnUpdateGridHandler += new KeysListWidget.UpdateGridEventHandler(this.updateGrid);

                //update the property view when a grid's row is selected
                this.keysListWidget1.OnUpdatePropertyHandler += new KeysListWidget.UpdatePropertyEventHandler(this.updateProperty);

                //handle the custom add button event on the keysListWidget
                this.keysListWidget1.OnAddGridRowHandler += new KeysListWidget.AddGridRowEventHandler(this.OnAddBtnEvent);
                // Blocks typing into the pattern column; see keysListWidget1_GridBeforeEdit.
                this.keysListWidget1.gridKeys.GridBeforeEdit += new GridControlWidget.BeforeEditEventHandler(this.keysListWidget1_GridBeforeEdit);
                #endregion
            }
            catch (Exception e)
            {
                // Failures are traced and swallowed, which can leave the view partly initialized.
                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.IBMVSComponentVSXMLIndexView).TraceError, "init:" + e.Message);
                VsaiDB2Trace.FncData(726, 2, e.Message);
            }
            VSTrace.ExitIf(VSTrace.GetTraceSwitch(VSComponent.IBMVSComponentVSXMLIndexView).TraceInfo);
        }
        #endregion

        #region Public Oveloaded Methods

        /// <summary>
        /// Raised when a locale change occurs, and allows you set the label ccontrols
        /// with the right labels.
        /// </summary>
        /// 
        public override void NLSize()
        {
            this.keysListWidget1.GridDescription = CNLS.loadString("TABLE_INDEX_VIEW_GRIDTITLE");
            this.keysListWidget1.PropertiesDescription = CNLS.loadString("TABLE_INDEX_VIEW_PROPTITLE");
            this.xmlPatternGen1.TitleCaption = CNLS.loadString("MSG_XMLINDEX12");

            this.DesignerTitle = CNLS.loadString("XML_INDEXS");
        }

        /// <summary>
        /// Provides a way to attach hotkeys for accessibility purposes.
        /// </summary>
        public override void ApplyAccessibility()
        {
            keysListWidget1.Accesselize();
            // Hotkeys are bound to the property pane and the grid using their description captions
            // as labels.
            AssignTheHotKey(keysListWidget1.PropertiesDescription, keysListWidget1.propertyKeys);
            AssignTheHotKey(keysListWidget1.GridDescription, keysListWidget1.gridKeys);
           
            // The widget's accessible name and description both reuse its title caption.
            keysListWidget1.AccessibleName = keysListWidget1.TitleCaption;
            keysListWidget1.AccessibleDescription = keysListWidget1.TitleCaption;
        }

        /// <summary>
        /// Prevents the direct edit of the XML pattern column
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void keysListWidget1_GridBeforeEdit(object sender, RowColEventArgs e)
        {
            // Grid column 0 is the row header, so column 2 shows data column 1, the XML pattern;
            // that text changes only through xmlPatternGen1, whose change event writes it back
            // into the row.
            if (e.Col == 2)
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Calls Collapse() and sets the help keyword
        /// </summary>
        protected override void SetHelpKeyword()
        {
            base.Collapse(this.keysListWidget1, false);
            // Keyword used for F1 help lookup while this view is active.
            base.F1HelpKeyword = "vs.ibmdb.dsgnr.xmlindexes";
        }

        public override void ToXML()
        {
        }

        public override void Reset()
        {}
        #endregion

        #region DesignerView overriden methods
        /// <summary>
        /// Clean up any resources being used
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // Child components are released only on explicit disposal, not from a finalizer, as
            // the standard Dispose pattern requires.
            if (disposing)
            {
                if (this.components != null)
                {
                    this.components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.keysListWidget1 = new IBM.Data.Tools.Widgets.KeysListWidget();
            this.xmlPatternGen1 = new IBM.Data.Tools.db2vcmui.gui.XMLPatternGen();
            this.SuspendLayout();
            // 
            // keysListWidget1
            // 
            this.keysListWidget1.CodeGenerator = null;
            this.keysListWidget1.CollapseExpandButton = null;
            this.keysListWidget1.DataConnectionXML = null;
            this.keysListWidget1.ExpandInitially = false;
            this.keysListWidget1.GridDescription = "Enter the description for the list";
            this.keysListWidget1.IncludeConnectionXML = true;
            this.keysListWidget1.Location = new System.Drawing.Point(0, 4);
            this.keysListWidget1.MasterModelDOM = null;
            this.keysListWidget1.Mode = IBMVSCodeGenerator.CodeGeneratorMode.Edit;
            this.keysListWidget1.ModelDOMXpath = null;
            this.keysListWidget1.Name = "keysListWidget1";
            this.keysListWidget1.OriginalMasterModelDOM = null;
            this.keysListWidget1.PropertiesDescription = "Editing properties";
            this.keysListWidget1.Sectionlize = false;
            this.keysListWidget1.Size = new System.Drawing.Size(652, 280);
            this.keysListWidget1.TabIndex = 0;
            this.keysListWidget1.UIManager = null;
            this.keysListWidget1.Value = null;
            this.keysListWidget1.XMLManagerRootTagName = "GRID_AS_LIST_WIDGET";
            this.keysListWidget1.Load += new System.EventHandler(this.keysListWidget1_Load);
            // 
            // xmlPatternGen1
            // 
            this.xmlPatternGen1.AllowDrop = true;
            this.xmlPatternGen1.CodeGenerator = null;
            this.xmlPatternGen1.CollapseExpandButton = null;
            this.xmlPatternGen1.DataConnectionXML = null;
            this.xmlPatternGen1.ExpandInitially = false;
            this.xmlPatternGen1.Font = new System.Drawing.Font("Tahoma", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.xmlPatternGen1.IncludeConnectionXML = true;
            this.xmlPatternGen1.Location = new System.Drawing.Point(3, 290);
            this.xmlPatternGen1.MasterModelDOM = null;
            this.xmlPatternGen1.Mode = IBMVSCodeGenerator.CodeGeneratorMode.Edit;
            this.xmlPatternGen1.ModelDOMXpath = null;
            this.xmlPatternGen1.Name = "xmlPatternGen1";
            this.xmlPatternGen1.OriginalMasterModelDOM = null;
            this.xmlPatternGen1.Sectionlize = true;
            this.xmlPatternGen1.Size = new System.Drawing.Size(652, 181);
            this.xmlPatternGen1.TabIndex = 1;
            this.xmlPatternGen1.UIManager = null;
            this.xmlPatternGen1.Value = null;
            this.xmlPatternGen1.XMLManagerRootTagName = "IBM_VS_WIDGET_MANAGER";
            this.xmlPatternGen1.Load += new System.EventHandler(this.xmlPatternGen1_Load);
            this.xmlPatternGen1.XMLDocumentLoaded += new db2vcmui.gui.XMLPatternGen.XMLDocumentLoadedEventHandler(this.xmlPatternGen1_XMLDocumentLoaded);
            this.xmlPatternGen1.XMLPatternChanged += new db2vcmui.gui.XMLPatternGen.XMLPatternChangedEventHandler(this.xmlPatternGen1_XMLPatternChanged);
            // 
            // TableXMLIndexView
            // 
            this.Controls.Add(this.keysListWidget1);
            this.Controls.Add(this.xmlPatternGen1);
            this.Name = "TableXMLIndexView";
            this.Size = new System.Drawing.Size(672, 681);
            this.OnActivateHandler += new IBMVSDesignerCore.ActivateDesignerEventHandler(this.ActivateView);
            this.OnCloseHandler += new IBMVSDesignerCore.CloseDesignerEventHandler(this.TableColumnsView_OnCloseHandler);
            this.OnDeActivateHandler += new IBMVSDesignerCore.ActivateDesignerEventHandler(this.DeActivateView);
            this.ResumeLayout(false);

        }
        #endregion
        #endregion

        #region Key Widget Events

        #region For the Key Grid
        /// <summary>
        /// Call when updating the grid.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void updateGrid(object sender, EventArgs e)
        {
            // Runs when the property pane is edited: the shared PropertyClass holds the edited
            // values, which are copied into the selected row's own object and then written into
            // that row's grid cells.
            VsaiDB2Trace.FncEntry(725);
            VSTrace.EnterIf(VSTrace.GetTraceSwitch(VSComponent.IBMVSComponentVSXMLIndexView).TraceInfo);

            try
            {
                // Rows includes the header, so a value of 1 means there is no index row to update.
                if (keysListWidget1.gridKeys.Rows > 1)
                {
                    TableXMLIndexProperties keyProp =
                        keysListWidget1.propertyKeys.PropertyClass as TableXMLIndexProperties;

                    // gridCurIndex is a grid row number; the DataSource row is one lower, so grid
                    // row 2 updates dtbl.Rows[1].
                    int currentRow = keysListWidget1.gridCurIndex;
                    updateGridData(currentRow, keyProp);

                    DataTable dtbl = new DataTable();

                    // The empty table is replaced by the grid's own DataSource, so the assignment
                    // below changes the rows the grid displays.
                    dtbl = keysListWidget1.gridKeys.DataSource;
                    // getDataForGridRow returns name and pattern, giving a default name only when
                    // the pane's Name is null.
                    dtbl.Rows[currentRow - 1].ItemArray = getDataForGridRow(keyProp);
                }
                else
                {
                    return;
                }
            }
            catch (System.Exception e1)
            {
                // Errors are traced and swallowed rather than reported to the user.
                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.IBMVSComponentVSXMLIndexView).TraceError, "updateGrid" + e1.Message);
                VsaiDB2Trace.FncData(725, 1, e1.StackTrace);
            }

            VSTrace.ExitIf(VSTrace.GetTraceSwitch(VSComponent.IBMVSComponentVSXMLIndexView).TraceInfo);
        }

        #endregion

        #region For the Property
        /// <summary>
        /// Updates the property 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void updateProperty(object sender, EventArgs e)
        {
            // turn this on only when I top edit columns 
            if (LockActivateEvent == true)
            {
                return;
            }
            VSTrace.EnterIf(VSTrace.GetTraceSwitch(VSComponent.IBMVSComponentVSXMLIndexView).TraceInfo);
            VsaiDB2Trace.FncEntry(724);
            try
            {
                // With only the header row there is no index to show.
                if (keysListWidget1.gridKeys.Rows <= 1)
                {
                    return;
                }
                else
                {
                    if (keysListWidget1.propertyKeys.PropertyClass == null)
                    {
                        // The pane needs a property object before values can be copied into it;
                        // setCurrentPropertyClass creates one with a default name and type.
                        setCurrentPropertyClass();
                    }

                    // SelectedRow gives the cell values of the selection, name first, in
                    // dataTable's column order.
                    object[] cur_row = keysListWidget1.gridKeys.SelectedRow;
                    if (cur_row == null)
                    {
                        return;
                    }

                    // The row's user data is the per-index object; its name is refreshed from the
                    // cell so a name typed into the grid reaches the pane.
                    TableXMLIndexProperties curKeyProp = (TableXMLIndexProperties)keysListWidget1.gridKeys.UserData(keysListWidget1.gridKeys.Row);
                    if (curKeyProp == null)
                    {
                        return;
                    }
                    curKeyProp.Name = cur_row[0].ToString();
                    curKeyProp.IndexType = CNLS.loadString("XML_INDEX");
                    // Copies this row's object into the shared pane object and sets the read-only
                    // state from the row's action flag.
                    updatePropertyControlData(keysListWidget1.gridKeys.Row, curKeyProp);
                    // The generator's text box then shows the row's pattern, replacing whatever
                    // the previous row left there.
                    xmlPatternGen1.txtQuery.Text = curKeyProp.XMLPattern;
                    setPropertyControlsState();
                }
            }
            catch (Exception e1)
            {
                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.IBMVSComponentVSXMLIndexView).TraceError, "updateProperty" + e1.Message);
                VsaiDB2Trace.FncData(724, 1, e1.StackTrace);
            }
            VSTrace.ExitIf(VSTrace.GetTraceSwitch(VSComponent.IBMVSComponentVSXMLIndexView).TraceInfo);
        }

        /// <summary>
        /// Update XMLTableProperties instance
        /// </summary>
        /// <param name="row"></param>
        /// <param name="myProp"></param>
        private void updateGridData(int row, TableXMLIndexProperties myProp)
        {
            VSTrace.EnterIf(VSTrace.GetTraceSwitch(VSComponent.IBMVSComponentVSXMLIndexView).TraceInfo);
            VsaiDB2Trace.FncEntry(723);
            try
            {
                #region Perform Null checks
                // The target is the user data of the grid's current row (Grid.Row); myProp is the
                // pane's shared object holding the edited values.
                TableXMLIndexProperties selProp = this.keysListWidget1.gridKeys.UserData(this.keysListWidget1.gridKeys.Grid.Row)
                    as TableXMLIndexProperties;

                if (myProp == null)
                {
                    VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.IBMVSComponentVSXMLIndexView).TraceError, "updateGridData:this.keysListWidget1.propertyKeys.PropertyClass is null");
                    VsaiDB2Trace.FncData(723, 1, "updateGridData:this.keysListWidget1.propertyKeys.PropertyClass is null");
                    return;
                }

                if (selProp == null)
                {                   
                    VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.IBMVSComponentVSXMLIndexView).TraceError, "updateGridData:this.keysListWidget1.gridKeys.UserData(this.keysListWidget1.gridKeys.Grid.Row) is null");
                    VsaiDB2Trace.FncData(723, 2, "updateGridData:this.keysListWidget1.gridKeys.UserData(this.keysListWidget1.gridKeys.Grid.Row) is null");
                    return;                    
                }
                #endregion

                // the only property which will effect the GridProperty is the columns and the xmlpatternstring

                selProp.AvailableColumnsList = myProp.AvailableColumnsList;

                // Values are copied field by field so the row keeps its own object, which still
                // holds fields the pane does not pass on here, such as ActionFlag and
                // SystemGenerated.
                selProp.Column = myProp.Column;
                selProp.DataType = myProp.DataType;
                selProp.XMLPattern = myProp.XMLPattern;
                selProp.Namespace = myProp.Namespace;
                selProp.Comment = myProp.Comment;
                // IndexType uses the XML_INDEXP resource here, a different key from the XML_INDEX
                // used when the pane is filled.
                selProp.IndexType = CNLS.loadString("XML_INDEXP");
                selProp.Name = myProp.Name;
                selProp.Owner = myProp.Owner;
                selProp.IsUnique = myProp.IsUnique;
                // Grid column 1 shows the name, which is data column 0 shifted by the header
                // column.
                this.keysListWidget1.gridKeys.Grid[this.keysListWidget1.gridKeys.Grid.Row, 1] = myProp.Name;
                this.keysListWidget1.gridKeys.UserData(this.keysListWidget1.gridKeys.Grid.Row, selProp);
                
            }
            catch (Exception e)
            {
                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.IBMVSComponentVSXMLIndexView).TraceError, "updateGridData" + e.Message);
                VsaiDB2Trace.FncData(723, 3, e.Message);
            }
            VSTrace.ExitIf(VSTrace.GetTraceSwitch(VSComponent.IBMVSComponentVSXMLIndexView).TraceInfo);
        }

        /// <summary>
        /// Sets the read only state of the index properties and enables the
        /// remove button for indexes that are not system generated
        /// </summary>
        /// <param name="keyProp"></param>
        /// <param name="readOnly"></param>
        private void setPropertyReadOnly(TableXMLIndexProperties keyProp, bool readOnly)
        {
            // Removal is allowed only for indexes that are not system generated, whatever readOnly
            // is.
            if (keyProp.SystemGenerated)
            {
                keysListWidget1.btnRemove.Enabled = false;
            }
            else
            {
                keysListWidget1.btnRemove.Enabled = true;
            }

            // Each field is marked through its command name; some names come from localized
            // resources and others are fixed strings, and a name the collection lacks gets a new
            // command.
            setPropertyCommandReadOnly(keyProp, CNLS.loadString("INDEX_LIST_NAME"), readOnly);
            setPropertyCommandReadOnly(keyProp, CNLS.loadString("INDEX_LIST_IS_UNIQUE"), readOnly);
            setPropertyCommandReadOnly(keyProp, "Owner", readOnly);
            setPropertyCommandReadOnly(keyProp, CNLS.loadString("INDEX_LIST_COMMENT"), readOnly);
            setPropertyCommandReadOnly(keyProp, "Column", readOnly);
            setPropertyCommandReadOnly(keyProp, CNLS.loadString("DataType"), readOnly);
            setPropertyCommandReadOnly(keyProp, "Namespace", readOnly);
            setPropertyCommandReadOnly(keyProp, CNLS.loadString("XMLPattern"), readOnly);

            // A read-only index also disables the pattern generator, so its pattern cannot be
            // rebuilt there.
            SetEnabledState(!readOnly);
        }

        /// <summary>
        /// Sets the read only state of a single property, adding its command as necessary
        /// </summary>
        /// <param name="keyProp"></param>
        /// <param name="commandName"></param>
        /// <param name="readOnly"></param>
        private void setPropertyCommandReadOnly(TableXMLIndexProperties keyProp, string commandName, bool readOnly)
        {
            // Lookup is by exact command name, so a name that is not present is added with
            // readOnly passed for both flags rather than updating another entry.
            if (keyProp.PropertyCommands.Contains(commandName))
            {
                keyProp.PropertyCommands[commandName].ReadOnly = readOnly;
            }
            else
            {
                keyProp.PropertyCommands.Add(new PropertyCommand(commandName, readOnly, readOnly));
            }
        }

        /// <summary>
        /// Enable or disable controls
        /// </summary>
        /// <param name="enabled"></param>
        private void SetEnabledState(bool enabled)
        {
            xmlPatternGen1.Enabled = enabled;
        }

        /// <summary>
        /// Copies the given index properties into the property grid and refreshes it.
        /// </summary>
        /// <param name="row"></param>
        /// <param name="keyProp"></param>
        private void updatePropertyControlData(int row,
            TableXMLIndexProperties keyProp)
        {           
            VSTrace.ExitIf(VSTrace.GetTraceSwitch(VSComponent.IBMVSComponentVSXMLIndexView).TraceInfo);
            VsaiDB2Trace.FncEntry(722);
            try
            {
                // The pane's shared object is the destination and keyProp, the row's object, is
                // the source.
                TableXMLIndexProperties propclass = keysListWidget1.propertyKeys.PropertyClass as TableXMLIndexProperties;
                if (propclass == null)
                {
                    VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.IBMVSComponentVSXMLIndexView).TraceError, "updatePropertyControlData:this.keysListWidget1.propertyKeys.PropertyClass is null");
                    VsaiDB2Trace.FncData(722, 1, "updatePropertyControlData:this.keysListWidget1.propertyKeys.PropertyClass is null");
                    return;
                }
                if (keyProp == null)
                {
                    VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.IBMVSComponentVSXMLIndexView).TraceError, "updatePropertyControlData:keyProp is null");
                    VsaiDB2Trace.FncData(722, 2, "updatePropertyControlData:keyProp is null");
                    return;
                }
                // The off-screen lists and the generator's namespaces become the pane's choice
                // lists; setting them on every refresh lets a rebuilt lstColumnName reach the
                // pane.
                propclass.SchemaList = this.cmbSchema;
                propclass.ColumnList = this.lstColumnName;
                propclass.NamespacesList = xmlPatternGen1.XmlIndexNameSpaces;
                // the only property which will effect the GridProperty is the columns and the xmlpatternstring
                propclass.AvailableColumnsList = keyProp.AvailableColumnsList;

                propclass.Column = keyProp.Column;
                propclass.DataType = keyProp.DataType;
                propclass.XMLPattern = keyProp.XMLPattern;

                DataTable dtbl = new DataTable();

                dtbl = this.keysListWidget1.gridKeys.DataSource;
                // The pattern is also written into data column 1 of the grid's current row,
                // Grid.Row minus one for the header, so the cell follows the row object.
                dtbl.Rows[this.keysListWidget1.gridKeys.Grid.Row - 1][1] = keyProp.XMLPattern;
                propclass.Comment = keyProp.Comment;
                propclass.Namespace = keyProp.Namespace;
                propclass.IsUnique = keyProp.IsUnique;
                propclass.IndexType = CNLS.loadString("XML_INDEX");
           
                propclass.Name = keyProp.Name;
                propclass.Owner = keyProp.Owner;

                // Any flag other than INT_NONE, such as the INT_ADD of a row added here, leaves
                // the fields editable; INT_NONE rows are shown read-only.
                if (keyProp.ActionFlag != SchemaObject2.ACTION_FLAG.INT_NONE)
                {
                    setPropertyReadOnly(propclass, false);
                }
                else
                {
                    setPropertyReadOnly(propclass, true);
                }

                // RefreshProperty redraws the pane with the values just copied.
                this.keysListWidget1.propertyKeys.RefreshProperty();
            }
            catch (Exception e)
            {
                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.IBMVSComponentVSXMLIndexView).TraceError, "updatePropertyControlData:keyProp:" + e.Message);
                VsaiDB2Trace.FncData(722, 3, e.StackTrace);
            }
            VSTrace.ExitIf(VSTrace.GetTraceSwitch(VSComponent.IBMVSComponentVSXMLIndexView).TraceInfo);
        }

        private void setPropertyControlsState()
        {
        }
        #endregion

        #endregion

        #region Private Helper Methods

        /// <summary>
        /// Finds the index of the table with the owner and name of the given properties
        /// </summary>
        /// <param name="newClassIProperty"></param>
        /// <param name="objListOfType"></param>
        private DbIndex Find(TableXMLIndexProperties newClassIProperty, List<IIndex> objListOfType)
        {
            // Returns the first index whose owner and name both compare equal with ==, or null
            // when none does; each entry must be a DbIndex for the cast to succeed.
            foreach (IIndex index in objListOfType)
            {
                DbIndex objIndex = (DbIndex)index;
                if (objIndex.GetOwner() == newClassIProperty.Owner)
                {
                    if (((IBM.Data.Tools.IBMObjects.Core)objIndex).Name == newClassIProperty.Name)
                    {
                        return objIndex;
                    }
                }
            }
            return null;
            
        }

        /// <summary>
        /// Marks the existing index of the selected row for deletion
        /// </summary>
        private void markIndexDeleted()
        {
            TableXMLIndexProperties newClassIProperty = null;
            try
            {
                VSTrace.EnterIf(VSTrace.GetTraceSwitch(VSComponent.IBMVSComponentVSXMLIndexView).TraceInfo);
                VsaiDB2Trace.FncEntry(721);
                // The row being removed is identified by the grid's current row.
                newClassIProperty = (TableXMLIndexProperties)keysListWidget1.gridKeys.UserData(keysListWidget1.gridKeys.Row);
                if (newClassIProperty == null)
                {
                    return;
                }
                string sActionFlag = "";
                List<IIndex> indexes = null;
                // tbl is set by LoadFromObject; deletion is recorded on the table's own index
                // list, not on the grid.
                indexes = ((TableWithColumns)tbl).ListOfIndexes;
                if (indexes != null && indexes.Count > 0)
                {
                    // A row with no index of the same owner and name in the table's list leaves
                    // the grid with nothing flagged.
                    DbIndex objIndex = Find(newClassIProperty, indexes);
                    if (objIndex != null)
                    {
                        sActionFlag = ((SchemaObject2)objIndex).GetActionFlag().ToString();

                        // Only an unchanged index becomes INT_DELETE; a flag already set to
                        // something else is left as it is, and the case-sensitive comparison is by
                        // enum name.
                        if (String.Compare(sActionFlag, SchemaObject2.ACTION_FLAG.INT_NONE.ToString(), false) == 0)
                        {
                            ((SchemaObject2)objIndex).SetActionFlag(SchemaObject2.ACTION_FLAG.INT_DELETE.ToString());
                        }
                    }
                }
            }
            catch (Exception e)
            {
                VSTrace.EnterIf(VSTrace.GetTraceSwitch(VSComponent.IBMVSComponentVSXMLIndexView).TraceInfo);
                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.IBMVSComponentVSXMLIndexView).TraceError, e.Message);
                VsaiDB2Trace.FncData(721, 1, e.Message);
            }
            VSTrace.ExitIf(VSTrace.GetTraceSwitch(VSComponent.IBMVSComponentVSXMLIndexView).TraceInfo);
        }

        /// <summary>
        /// Creates a property class for the property view if there is none
        /// </summary>
        private void setCurrentPropertyClass()
        {
            // Guarded here as well, so a call made while a pane object exists changes nothing.
            if (this.keysListWidget1.propertyKeys.PropertyClass == null)
            {
                TableXMLIndexProperties myClass = new TableXMLIndexProperties();
                this.keysListWidget1.propertyKeys.PropertyClass = myClass;
                // Only the side effects are used: the new object gets the default name and index
                // type, and the returned row is discarded.
                getDataForGridRow(myClass);
            }
        }

        /// <summary>
        /// Configure the property and grid for a new row and add the row to the grid
        /// </summary>
        private void OnAddBtnEvent()
        {
            TableXMLIndexProperties newClassIProperty = new TableXMLIndexProperties();
            // INT_ADD marks the index as new, which keeps its fields editable in
            // updatePropertyControlData and lets the pattern generator's events write into it.
            newClassIProperty.ActionFlag = SchemaObject2.ACTION_FLAG.INT_ADD;

            // getDataForGridRow runs before AddRow, so the default name counts only the rows that
            // already exist.
            this.keysListWidget1.gridKeys.AddRow(getDataForGridRow(newClassIProperty));
            // After AddRow the new row is the last grid row; with two existing indexes Rows
            // becomes 4 and currentRow is 3.
            int currentRow = this.keysListWidget1.gridKeys.Rows - 1;
            newClassIProperty.SchemaList = cmbSchema;
            newClassIProperty.ColumnList = lstColumnName;
            newClassIProperty.NamespacesList = xmlPatternGen1.XmlIndexNameSpaces;
            this.keysListWidget1.gridKeys.UserData(currentRow, newClassIProperty);
            // The generator's text is cleared so the previous row's pattern is not carried over to
            // the new index.
            xmlPatternGen1.txtQuery.Text = "";

            // With a pane object present the new row is copied into it; otherwise
            // setCurrentPropertyClass makes a fresh one with default values.
            if (this.keysListWidget1.propertyKeys.PropertyClass != null)
            {
                updatePropertyControlData(currentRow, newClassIProperty);
            }
            else
            {
                setCurrentPropertyClass();
            }
            setPropertyControlsState();
        }

        /// <summary>
        /// Builds the grid row for the given index properties, setting
        /// a default name and index type as necessary
        /// </summary>
        /// <param name="myProp"></param>
        /// <returns></returns>
        private object[] getDataForGridRow(TableXMLIndexProperties myProp)
        {
            VSTrace.EnterIf(VSTrace.GetTraceSwitch(VSComponent.IBMVSComponentVSXMLIndexView).TraceInfo);

            // Without a DataSource there are no columns to size the row by, so null is returned.
            if (this.keysListWidget1.gridKeys.DataSource == null)
            {
                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.IBMVSComponentVSXMLIndexView).TraceError, "getDataForGridRow: gridKey datasource is null");
                VsaiDB2Trace.FncData(720, 1, "getDataForGridRow: gridKey datasource is null");
                return null;
            }
            int i = this.keysListWidget1.gridKeys.DataSource.Columns.Count;

            // One slot per data column, two as Initialize defines them; only name and pattern are
            // filled.
            object[] result = new object[i];

            //set the default index name
            if (myProp.Name == null)
            {
                // Rows includes the header, so the suffix equals the number of data rows: an empty
                // grid gives 0, and with three indexes the next default name ends in 3.
                int counter = this.keysListWidget1.gridKeys.Rows - 1;
                myProp.Name = CNLS.loadString("XML_COUNTER") + counter.ToString();
            }
            // A blank or whitespace-only type is replaced as well as a null one.
            if (myProp.IndexType == null || myProp.IndexType.Trim().Length == 0)
            {
                myProp.IndexType = CNLS.loadString("XML_INDEX");
            }

            result[0] = myProp.Name;
            result[1] = myProp.XMLPattern;

            // Grid columns 1 and 2 hold name and pattern, so both are sized to fit; from
            // OnAddBtnEvent this runs before the new row is added.
            this.keysListWidget1.gridKeys.Grid.AutoSizeCol(1);
            this.keysListWidget1.gridKeys.Grid.AutoSizeCol(2);
            VSTrace.ExitIf(VSTrace.GetTraceSwitch(VSComponent.IBMVSComponentVSXMLIndexView).TraceInfo);
            return result;
        }

        #endregion

        #region Designer Events

        private void keysListWidget1_Load(object sender, EventArgs e)
        {
        }

        private void xmlPatternGen1_Load(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Takes the XML pattern and its namespace into the selected index
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void xmlPatternGen1_XMLPatternChanged(object sender, EventArgs e)
        {
            TableXMLIndexProperties selProp = null;
            // Only the grid's current row is updated, and a row whose flag is INT_NONE is left
            // untouched, so patterns change only for rows such as added ones.
            selProp = (TableXMLIndexProperties)keysListWidget1.gridKeys.UserData(keysListWidget1.gridKeys.Row);
            if (selProp == null)
            {
                return;
            }
            if (selProp.ActionFlag == SchemaObject2.ACTION_FLAG.INT_NONE)
            {
                return;
            }
            selProp.XMLPattern = xmlPatternGen1.txtQuery.Text;
            VSTrace.EnterIf(VSTrace.GetTraceSwitch(VSComponent.IBMVSComponentVSXMLIndexView).TraceInfo);
            try
            {
                // With no data rows there is nothing more to update.
                if (keysListWidget1.gridKeys.Rows <= 1)
                {
                    return;
                }
                // The row at gridCurIndex gets the pattern and, when the pattern carries one, the
                // namespace chosen in the generator.
                TableXMLIndexProperties curKeyProp = (TableXMLIndexProperties)keysListWidget1.gridKeys.UserData(keysListWidget1.gridCurIndex);
                if (curKeyProp.ActionFlag == SchemaObject2.ACTION_FLAG.INT_NONE)
                {
                    return;
                }
                curKeyProp.XMLPattern = xmlPatternGen1.txtQuery.Text;
                if (xmlPatternGen1.XMLPatternHasNameSpace)
                {
                    curKeyProp.Namespace = xmlPatternGen1.XMLPatternSelectedNameSpace;
                }
                curKeyProp.SetTableXMLIndexProperties(curKeyProp);
                // The pane is then refreshed from that row so grid and pane both show the new
                // pattern.
                updatePropertyControlData(keysListWidget1.gridCurIndex, curKeyProp);
            }
            catch (Exception e1)
            {
                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.IBMVSComponentVSXMLIndexView).TraceError, "updatePropertyFromColumnList:" + e1.Message);
                VsaiDB2Trace.FncData(713, 1, e1.Message);
            }
            VSTrace.ExitIf(VSTrace.GetTraceSwitch(VSComponent.IBMVSComponentVSXMLIndexView).TraceInfo);
        }

        /// <summary>
        /// Takes the namespaces of the loaded document into the selected index
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void xmlPatternGen1_XMLDocumentLoaded(object sender, EventArgs e)
        {
            TableXMLIndexProperties selProp = null;
            // As with pattern changes, a row whose flag is INT_NONE ignores the loaded document.
            selProp = (TableXMLIndexProperties)keysListWidget1.gridKeys.UserData(keysListWidget1.gridKeys.Row);
            if (selProp == null)
            {
                return;
            }
            if (selProp.ActionFlag == SchemaObject2.ACTION_FLAG.INT_NONE)
            {
                return;
            }
            selProp.XMLPattern = xmlPatternGen1.txtQuery.Text;
            VSTrace.EnterIf(VSTrace.GetTraceSwitch(VSComponent.IBMVSComponentVSXMLIndexView).TraceInfo);
            try
            {
                if (keysListWidget1.gridKeys.Rows <= 1)
                {
                    return;
                }
                TableXMLIndexProperties curKeyProp = (TableXMLIndexProperties)keysListWidget1.gridKeys.UserData(keysListWidget1.gridCurIndex);
                if (curKeyProp.ActionFlag == SchemaObject2.ACTION_FLAG.INT_NONE)
                {
                    return;
                }
                // The namespaces of the loaded document become the row's namespace choices before
                // the pane is refreshed.
                curKeyProp.NamespacesList = xmlPatternGen1.Namespaces;
                curKeyProp.SetTableXMLIndexProperties(curKeyProp);
                updatePropertyControlData(keysListWidget1.gridCurIndex, curKeyProp);
            }
            catch
            {
                // Any failure here is swallowed without tracing.
                return;
            }
        }

        private bool ActivateView(object sender, IBMVSDesignerActivateEventArgs e)
        {
            // Each activation reloads through LoadFromObject, which also refreshes tbl and the XML
            // column list.
            return LoadFromObject(sender);
        }

        private bool DeActivateView(object sender, IBMVSDesignerActivateEventArgs e)
        {
            return true;
        }

        private void TableColumnsView_OnCloseHandler(object sender, IBMVSDesignerCloseEventArgs e)
        {
        }

        /// <summary>
        /// Activates the keys and index views once and loads the XML columns of the table
        /// </summary>
        /// <param name="sender"></param>
        /// <returns></returns>
        public bool LoadFromObject(object sender)
        {
            // ViewChanged[3] records that this view's first-time load has run; it is set before
            // the loads below, so any later call skips them, and the keys view is activated before
            // FromObject and the index view after it.
            if (!((TableDesigner)ParentDesigner).ViewChanged[3])
            {
                ((TableKeysView)ParentDesigner.GetView(1)).ActivateKeysView(sender);
                ((TableDesigner)ParentDesigner).ViewChanged[3] = true;
                // FromObject is given OriginalInputObject rather than the InputObject used below.
                FromObject(ParentDesigner.OriginalInputObject);
                ((TableIndexView)ParentDesigner.GetView(2)).ActivateDesigner(sender);
            }

            // Runs on every call, so tbl and the XML column list follow the current InputObject.
            TableObject2 table = ParentDesigner.InputObject as TableObject2;
            tbl = table;
            if (table == null)
            {
                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.IBMVSComponentVSXMLIndexView).TraceError, "FromObject: tbl is null");
                VsaiDB2Trace.FncData(714, 1, "FromObject: tbl is null");
                // A missing table is traced but still reported as success, leaving tbl null for
                // later removals.
                return true;
            }
            loadXmlColumnNames(table);
            return true;
        }

        #endregion
    }
}
