/*
 * Runs the data view's filter query and binds the result to the grid, then keeps the toolbar, grid
 * focus, deletes, refresh, save, import and export in step with that grid. ApplyQuery takes the
 * SQL and row limit from FilterWidget, adds a dialect-specific row cap, fills a DataTable and
 * copies read-only and identity settings onto its columns before binding. HandleRefreshRequest
 * commits pending grid edits, asks before discarding unsaved changes, and then calls ApplyQuery.
 * ParentDesigner.UserData is read by position throughout: 2 and 3 hold the schema and object name,
 * 6 the connection and 9 the identity column table.
 */
using System;
using System.Data.Common;
using System.Data;
using System.Windows.Forms;
using System.Diagnostics;

using C1.Win.C1FlexGrid;
using IBM.Data.Tools.IBMObjects;
using IBM.Data.Tools.Provider.Common;
using IBM.Data.Tools.Utilities.Common;
using IBM.Data.Tools.Widgets;
using IBM.Data.Tools.db2vcmui.nongui.utilities;
using IBM.Data.Tools.db2vcxml;

namespace IBM.Data.Tools.GUI.Designers.DataView
{
   public partial class DataViewMainView : IBMVSDesignerView
   {
      private void ApplyQuery(object sender, String filter)
      {
         bool selectFirstSupported;
         object[] qData;
         int iMaxRows;
         string message = "";
         int ret = 0;
         VSConnection connection;
         VSDataAdapter adapter;
         DbDataAdapter dbAdapter;
         DataSet schemaSet;
         DataTable dataTable;
         DataTable schemaTable;
         DataTable identityTable;
         string identityFlag;

         // Every trace call in this method passes the same id 107, and FncData's second argument
         // (1 to 4) tells its reporting points apart.
         VsaiDB2Trace.FncEntry(107);

         // An all-blank filter returns before any tracing or query, so the grid keeps whatever it
         // showed.
         if (0 == (FilterWidget.SQL.Trim()).Length)
         {
            return;
         }

         VSTrace.EnterIf(VSTrace.GetTraceSwitch(VSComponent.VSCOMPONENT_DATA_VIEWER).TraceInfo);

         // The command field has to be set before a query can run; without it the method throws
         // rather than building SQL.
         if (null == command)
         {
            VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(
                                   VSComponent.VSCOMPONENT_DATABASE_DESIGNER_UI).TraceError,
                                "ApplyButtonClicked: cmd is null");

            VsaiDB2Trace.FncData(107, 1, "ApplyButtonClicked: cmd is null");

            throw new Exception("ApplyNuttonClicked: cmd is null");
         }

         try
         {
            // The parse only checks the text; when it fails, an output message is written and
            // MAX_ROWS is reset from the stored designer setting.
            int.Parse(FilterWidget.MaxRowsControl.Text.Trim());
         }
         catch
         {
            VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(
                                   VSComponent.VSCOMPONENT_DATA_VIEWER).TraceError,
                                "Max row:" + CNLS.loadString("FILTER_ERRMSG3"));

            VsaiDB2Trace.FncData(107, 2, "Max row:" + CNLS.loadString("FILTER_ERRMSG3"));

            IBMVSDesigner.WriteOutput(CNLS.loadString("FILTER_ERRMSG3"));
            DesignerSettingsLoader.getMaxRows(out iMaxRows);
            FilterWidget.MAX_ROWS = iMaxRows.ToString();
         }

         // TryParse yields 0 when the text still does not parse, and the check below then treats 0
         // as invalid.
         int.TryParse(FilterWidget.MaxRowsControl.Text.Trim(), out iMaxRows);

         // Only -1 (no limit) or a positive count is accepted; for example "0" or "-5" reports the
         // error and falls back to the setting.
         if ((iMaxRows < -1) || (0 == iMaxRows))
         {
            VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(
                                   VSComponent.VSCOMPONENT_DATA_VIEWER).TraceError,
                                "Max row:" + CNLS.loadString("FILTER_ERRMSG3"));

            VsaiDB2Trace.FncData(107, 3, "Max row:" + CNLS.loadString("FILTER_ERRMSG3"));

            IBMVSDesigner.WriteOutput(CNLS.loadString("FILTER_ERRMSG3"));
            DesignerSettingsLoader.getMaxRows(out iMaxRows);
            FilterWidget.MAX_ROWS = iMaxRows.ToString();
         }

         qData = ParentDesigner.UserData;
         connection = qData[6] as VSConnection;
         // The SelectFirst feature flag picks which of the two row-cap forms below is used.
         selectFirstSupported = connection.DataConn.VsConnInst.ListOfFeatures.IsFeatureSupported(ProviderFeature.SelectFirst);

         // A maximum of -1 means no row limit
         if (-1 == iMaxRows)
         {
            command.DbCommandInst.CommandText = (FilterWidget.SQL.Trim());
         }
         else if (selectFirstSupported)
         {
            // The limit goes straight after SELECT, and only the leading "SELECT " of the filter
            // text is blanked. So "SELECT A FROM T" with a limit of 50 becomes
            // "SELECT FIRST 50 A FROM T", and any nested "SELECT " is kept.
            string statement = FilterWidget.SQL.Trim();
            command.DbCommandInst.CommandText =
               "SELECT FIRST " + iMaxRows.ToString() +
               (statement.StartsWith("SELECT ", StringComparison.OrdinalIgnoreCase)
                  ? " " + statement.Substring("SELECT ".Length)
                  : statement);
         }
         else
         {
            // The cap is appended, so "SELECT A FROM T" with a limit of 50 becomes "SELECT A FROM
            // T FETCH FIRST 50 ROW ONLY".
            command.DbCommandInst.CommandText =
               (FilterWidget.SQL.Trim()) + " FETCH FIRST " + iMaxRows.ToString() + " ROW ONLY";
         }

         command.DbCommandInst.CommandType = System.Data.CommandType.Text;
         message = CNLS.loadString("MSG_REFRESH_DATA");

         // Replace %1 with Schema and Name
         message = message.Replace("%1", IdentifierFormatter.FormatQualifiedName(qData[2].ToString(), qData[3].ToString(), null));

         IBMVSDesigner.WriteOutput(message);
         IBMVSDesigner.WriteOutput(command.DbCommandInst.CommandText);

         // A failure to save the filter options is ignored so that the query still runs.
         try
         {
            SaveFilterOptions();
         }
         catch { }

         try
         {
            // The connection is fetched again from the designer hierarchy, and this one creates
            // the adapter and gives the platform name used for identity columns.
            connection = ParentDesigner.getDataConnectionFromHierarchy().VsConnInst;
            adapter = connection.CreateDataAdapter(command);
            dbAdapter = adapter.DbDataAdapterInst;
            schemaSet = new DataSet();
            // The query's rows come from GetDataTable; the adapter is used only to read the
            // table's schema below.
            dataTable = command.GetDataTable();

            // Take over read-only and auto-increment settings from the table's schema
            try
            {
               // Reads column metadata for the schema-qualified table without rows. Columns are
               // matched by name, and a result column missing from the table gives a null schema
               // column, so the exception ends the copy and leaves earlier columns already set.
               dbAdapter.FillSchema(schemaSet, System.Data.SchemaType.Source,
                                    IdentifierFormatter.FormatIdentifier(qData[2].ToString()) + "." +
                                    IdentifierFormatter.FormatIdentifier(qData[3].ToString()));
               schemaTable = schemaSet.Tables[0];

               for (int col = 0; col < dataTable.Columns.Count; col++)
               {
                  dataTable.Columns[col].ReadOnly = schemaTable.Columns[dataTable.Columns[col].ColumnName].ReadOnly;
                  dataTable.Columns[col].AutoIncrement = schemaTable.Columns[dataTable.Columns[col].ColumnName].AutoIncrement;
               }
            }
            catch { }

            // Set up identity columns
            try
            {
               // Each row of this table describes one column, with IDENTITY, COLNAME, START and
               // INCREMENT fields.
               identityTable = qData[9] as DataTable;

               for (int row = 0; row < identityTable.Rows.Count; row++)
               {
                  identityFlag = "Y";
                  // On an "OS390" platform (compared in upper case) identity columns are marked
                  // "I"; on every other platform they are marked "Y".
                  if (connection.DataConn.DbPlatformName.ToUpper() == "OS390")
                  {
                     identityFlag = "I";
                  }

                  if ((null != identityTable.Rows[row]["IDENTITY"]) &&
                      (identityFlag == identityTable.Rows[row]["IDENTITY"].ToString().ToUpper()))
                  {
                     string columnName = identityTable.Rows[row]["COLNAME"].ToString();
                     dataTable.Columns[columnName].AutoIncrement = true;
                     // Seed and step come from the START and INCREMENT text; a value that does not
                     // parse as a long ends the loop through the swallowed exception.
                     dataTable.Columns[columnName].AutoIncrementSeed = long.Parse(identityTable.Rows[row]["START"].ToString());
                     dataTable.Columns[columnName].AutoIncrementStep = long.Parse(identityTable.Rows[row]["INCREMENT"].ToString());
                  }
               }
            }
            catch { }

            if (null == dataTable)
            {
               VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(
                                      VSComponent.VSCOMPONENT_DATA_VIEWER).TraceError,
                                   "ApplyButtonClicked: GetDataTable is null");
            }

            // The success message is written once the rows are loaded, before they are bound to
            // the grid.
            message = CNLS.loadString("MSG_REFRESH_DATA_SUCCESS");
            message = message.Replace("%1", IdentifierFormatter.FormatQualifiedName(qData[2].ToString(), qData[3].ToString(), null));
            IBMVSDesigner.WriteOutput(message);

            WatchRows(dataTable);
            gridControl.DataSource = dataTable;
            // The rows bound here replace those of an import that was not saved.
            ((DataViewDesigner)ParentDesigner).IsImportInProgress = false;
            gridControl.Grid.ExtendLastCol = false;
            // Marks every loaded row as Unchanged, so the rows just fetched do not count as edits
            // waiting to be saved.
            dataTable.AcceptChanges();
            // The change handlers are attached after AcceptChanges and after binding, so only
            // edits made later reach them.
            gridControl.DataSource.RowChanging += new DataRowChangeEventHandler(OnRowChanged);
            gridControl.DataSource.RowChanged += new DataRowChangeEventHandler(OnRowChanged);
            gridControl.DataSource.ColumnChanging += new DataColumnChangeEventHandler(OnColumnChanged);
            gridControl.DataSource.ColumnChanged += new DataColumnChangeEventHandler(OnColumnChanged);
         }
         catch (Exception ex)
         {
            VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(
                                   VSComponent.VSCOMPONENT_DATA_VIEWER).TraceError,
                                CNLS.loadString("DATA_VIEW_ERROR_CAPTION") + "\r\n" +
                                command.DbCommandInst.CommandText + "\r\n" + ex.Message);

            VsaiDB2Trace.FncData(107, 4, ex.StackTrace);

            // On failure any rows from an earlier query are cleared, so the grid does not show
            // data that no longer matches the filter.
            if (null != gridControl.DataSource)
            {
               gridControl.DataSource.Rows.Clear();
            }

            // The error dialog shows the provider's message; the full statement and error go only
            // to the trace.
            MessageBox.Show(CNLS.loadString("DATA_VIEW_ERROR_CAPTION") + "\n\r" + ex.Message,
                            CNLS.loadString("DATA_VIEW_ERROR_CAPTION"));
         }

         VSTrace.ExitIf(VSTrace.GetTraceSwitch(
                           VSComponent.VSCOMPONENT_DATA_VIEWER).TraceInfo);
         VsaiDB2Trace.FncRetcode(107, ret);
      }

      protected void OnRowChanged(object sender, DataRowChangeEventArgs e)
      {
         Console.WriteLine("Row Changed", e.Row.RowError);
      }

      protected void OnColumnChanged(object sender,
                                     DataColumnChangeEventArgs e)
      {
         Console.WriteLine("Row Changed", e.Row.RowError);
      }

      private void OnValidateEdit(object sender, ValidateEditEventArgs e)
      {
         if (cellEditingEnabled)
         {
            // When cellEditingEnabled is set, the grid's edit validation is cancelled.
            e.Cancel = true;
         }
      }

      private void OnGridRowChanged(object sender, EventArgs e)
      {
         ClearRowCells(gridControl.Row);
      }

      private bool UpdateToolbarState(object sender, IBMVSDesignerActivateEventArgs e)
      {
         // Script display follows IBMVSDesignerToolBarImp.m_showScript; the import and export
         // items are set below by object type.
         IBMVSDesignerToolBarImp.enableTooBarItem(false, false, IBMVSDesignerToolBarImp.m_showScript, ParentDesigner);

         // Procedures get a read-only grid with no update, delete or import, and no row limit
         // (all the rows of a run), because their result set is not a table that can be written back.
         if (DesignerData[1].ToString() == "PROC")
         {
            FilterWidget.ObjectType = DataFilterWidget.OBJECT_TYPE.PROC;
            commandButtons.UpdateButton.Enabled = false;
            commandButtons.DeleteButton.Enabled = false;
            commandButtons.ImportButton.Enabled = false;
            FilterWidget.MaxRowsControl.Visible = false;
            FilterWidget.MaxRowsControlLabel.Visible = false;
            // A limit of "-1" makes ApplyQuery send the filter SQL unchanged, with no FIRST or
            // FETCH FIRST cap.
            FilterWidget.MAX_ROWS = "-1";

            gridControl.ReadOnly = true;
            gridControl.AllowAddNew = false;
            gridControl.Grid.ShowErrors = true;
         }

         FocusGrid();

         // Import from the toolbar is offered only for objects other than procedures and
         // functions.
         if (FilterWidget.ObjectType == DataFilterWidget.OBJECT_TYPE.PROC ||
             FilterWidget.ObjectType == DataFilterWidget.OBJECT_TYPE.FUNCTION)
         {
            IBMVSDesignerToolBarImp.TempToolbarEnabled(ParentDesigner, CNLS.loadString("IMPORT_DATA_TOOLBAR_LABEL"), false);
         }
         else
         {
            IBMVSDesignerToolBarImp.TempToolbarEnabled(ParentDesigner, CNLS.loadString("IMPORT_DATA_TOOLBAR_LABEL"), true);
         }

         // With pending changes, procedures and functions lose both export and import. Without
         // them, tables, procedures and functions get export enabled, and other cases leave the
         // export item as it was.
         if (HasPendingChanges)
         {
            if (FilterWidget.ObjectType == DataFilterWidget.OBJECT_TYPE.PROC ||
                FilterWidget.ObjectType == DataFilterWidget.OBJECT_TYPE.FUNCTION)
            {
               IBMVSDesignerToolBarImp.TempToolbarEnabled(ParentDesigner, CNLS.loadString("EXPORT_DATA_TOOLBAR_LABEL"), false);
               IBMVSDesignerToolBarImp.TempToolbarEnabled(ParentDesigner, CNLS.loadString("IMPORT_DATA_TOOLBAR_LABEL"), false);
               ActionButtons.ExportButton.Enabled = false;
            }
         }
         else if (FilterWidget.ObjectType == DataFilterWidget.OBJECT_TYPE.TABLE ||
                  FilterWidget.ObjectType == DataFilterWidget.OBJECT_TYPE.PROC ||
                  FilterWidget.ObjectType == DataFilterWidget.OBJECT_TYPE.FUNCTION)
         {
            IBMVSDesignerToolBarImp.TempToolbarEnabled(ParentDesigner, CNLS.loadString("EXPORT_DATA_TOOLBAR_LABEL"), true);
         }

         // The result is true on every path through this method.
         return true;
      }

      private void FocusGrid()
      {
         if (null != this.gridControl)
         {
            this.gridControl.Grid.Focus();

            // Row 0 and column 0 are not the target; the first cell at index 1 is selected only
            // when the grid has more than one row and more than one column.
            if (((gridControl.Grid).Rows.Count > 1) &&
                ((gridControl.Grid).Cols.Count > 1))
            {
               (gridControl.Grid).Row = 1;
               gridControl.Col = 1;
            }
         }
      }

      // Designer interface implementation
      public override void FromObject(Core qObj)
      {
      }

      public override void ToObject(Core qObj)
      {
      }

      private void DeleteSelectedRows(object sender, EventArgs e)
      {
         object[] qData = ParentDesigner.UserData;
         DialogResult message;
         String command;

         // Nothing is removed unless the user confirms with OK.
         message = MessageBox.Show(CNLS.loadString("MSG_WARN_DEL_MSG"), CNLS.loadString("MSG_WARN_DEL_CAPTION"), MessageBoxButtons.OKCancel);
         if (message.Equals(DialogResult.Cancel))
            return;

         try
         {
            command = CNLS.loadString("MSG_DELETE_DATA");

            // Replace %1 with Schema and Name
            command = command.Replace("%1", IdentifierFormatter.FormatQualifiedName(qData[2].ToString(), qData[3].ToString(), null));

            IBMVSDesigner.WriteOutput(command);

            // Redraw is off while the selected rows are removed, so the grid repaints once at the
            // end rather than once per row.
            gridControl.Grid.Redraw = false;
            foreach (Row row in gridControl.Grid.Rows.Selected)
            {
               gridControl.Grid.Rows.Remove(row.Index);
            }
            gridControl.Grid.Redraw = true;
         }
         catch { }
      }

      public void RequestRefresh()
      {
         EventArgs args = new EventArgs();
         // Runs the same refresh path as the button, with this view as the sender.
         HandleRefreshRequest(this, args);
      }

      private void HandleRefreshRequest(Object sender, EventArgs e)
      {
         DialogResult result;
         String sql;

         try
         {
            // Grid edits are committed first so the dirty check below sees them; a failure here
            // does not stop the refresh.
            CommitGridEdits();
         }
         catch { }

         DataViewDesigner parent = ParentDesigner as DataViewDesigner;

         // Ask the user before unsaved changes are discarded
         if (0 != parent.IsDesignerDirty())
         {
            // Cancel keeps the unsaved changes and ends the refresh with no query run.
            result = MessageBox.Show(CNLS.loadString("MSG_WARN_DATACHANGED_MSG"), CNLS.loadString("MSG_WARN_DATACHANGED_CAPTION"), MessageBoxButtons.OKCancel);
            if (result.Equals(DialogResult.Cancel))
               return;
         }

         sql = "";
         if (FilterWidget.ObjectType == DataFilterWidget.OBJECT_TYPE.PROC ||
             FilterWidget.ObjectType == DataFilterWidget.OBJECT_TYPE.TABLE ||
             FilterWidget.ObjectType == DataFilterWidget.OBJECT_TYPE.VIEW)
         {
            // For procedures, tables and views the filter's table SQL is preferred, with
            // FilterWidget.SQL used when it is blank.
            sql = FilterWidget.getTablSQL();
            if (0 == sql.Trim().Length)
            {
               sql = FilterWidget.SQL;
            }
         }

         if (FilterWidget.ObjectType == DataFilterWidget.OBJECT_TYPE.FUNCTION)
         {
            // Functions run their procedure options first, and the filter is applied only when
            // there are no pending changes.
            RunProcedureOptions();
            if (!HasPendingChanges)
            {
               FilterWidget.btnApply_Click(this, new EventArgs());
            }
         }

         ApplyQuery(sender, sql);
      }

      private void HandleDesignerSave(object sender, EventArgs e)
      {
         // As before File > Save, the row being typed goes into the table first.
         FinishGridEditing();
         // Finishing the edit first puts the row being typed into the table before it is committed
         // and saved.
         CommitGridEdits();
         // As File > Save, a successful save ends the import state.
         if (SaveData())
            ((DataViewDesigner)ParentDesigner).IsImportInProgress = false;
      }

      private void OnDesignerIdle(object sender, EventArgs e)
      {
      }

      private void OnAnalyze(object sender, EventArgs e)
      {
         try
         {
            // Import errors are swallowed, so they are not raised from this event handler.
            ImportFromFile();
         }
         catch (Exception) { }
      }

      private void OnFinish(object sender, EventArgs e)
      {
         try
         {
            // Export errors are swallowed in the same way, so they are not raised from this event
            // handler.
            ExportTable();
         }
         catch (Exception) { }
      }
   }
}
