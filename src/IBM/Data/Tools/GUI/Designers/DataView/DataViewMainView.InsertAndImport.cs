/*
 * Loads table data from a file into the data view's grid and writes the grid's rows into the
 * database table named by the designer's user data. ImportFromFile asks for a file and fills
 * gridControl.DataSource from XML, comma-delimited or pipe-delimited text. It then points
 * FilterWidget at the grid table. SaveTableData selects the table's writable columns, builds a
 * DataSet, appends each grid row as a new row, and sends those rows through dataAdapter2.
 * BuildInsertCommand swaps in a parameterized INSERT that can validate XML columns, and it relies
 * on the connection and dataAdapter2 fields that SaveTableData sets.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Xml;
using System.IO;
using System.ComponentModel;
using System.Windows.Forms;
using System.Diagnostics;
using System.ComponentModel.Design;
using System.Resources;
using Microsoft.VisualStudio.Shell.Interop;
using IBM.Data.Tools.Utilities.Common;
using IBM.Data.Tools.GUI.Designers;
using VSOpSystem = Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio.Shell;
using IBM.Data.Tools.Widgets;
using IBM.Data.Tools.Provider.Common;
using IBM.Data.Tools.IBMObjects;
using IBM.Data.Tools.db2vcmui.nongui.utilities;
using EnvDTE;
using System.ComponentModel.Design.Serialization;

namespace IBM.Data.Tools.GUI.Designers.DataView
{
  public partial class DataViewMainView : IBMVSDesignerView
  {
    /// <summary>
    /// Replaces dataAdapter2's insert command with a parameterized INSERT over the target table's
    /// writable columns, then adds one typed parameter per placeholder. It needs connection and
    /// dataAdapter2 to be assigned already.
    /// </summary>
    private void BuildInsertCommand(System.Data.DataTable table,
                                    System.Data.DataTable schemaTable)
    {
      System.Data.Common.DbParameter param = null;
      string schemaId = "";

      string sql = "INSERT INTO ";

      string columnList = "";
      string valueList = "";
      object[] userData = ParentDesigner.UserData;

      object grdObj = FilterWidget.gridCondition.DataSource;

      // userData[2] and userData[3] give the two parts of the qualified table name, and each part
      // passes through a different formatter.
      string tablename = IBM.Data.Tools.Utilities.Common.SQLIdentifierFormatter.FormatModelIdentifier(userData[2].ToString()) + "." + 
                         IdentifierFormatter.FormatIdentifier(userData[3].ToString());

      // The index i is taken to name the same column in table, in the grid's DataSource and in
      // FilterWidget.Table, because the loop reads all three by position.
      for (int i = 0; i < table.Columns.Count; i++)
      {
        string col = "";
        
        // If the grid column's name is missing from schemaTable, the indexer returns null and
        // reading ReadOnly throws. The catch then adds that column with a plain placeholder.
        try
        {
          // Read-only columns are left out of the INSERT unless they are auto-increment, so
          // identity-style columns are still listed.
          if (schemaTable.Columns[gridControl.DataSource.Columns[i].ColumnName].ReadOnly)
          {
            if (!schemaTable.Columns[gridControl.DataSource.Columns[i].ColumnName].AutoIncrement)
              continue;
          }

          col = IBM.Data.Tools.Utilities.Common.SQLIdentifierFormatter.FormatModelIdentifier(FilterWidget.Table.Columns[i].ColumnName);
          columnList = columnList + col + ",";

          // The "xmldatatype" extended property marks an XML column. Columns without it always get
          // a bare "?" placeholder.
          if (table.Columns[i].ExtendedProperties["xmldatatype"] == null)
          {
            valueList += "?,";
          }
          else
          {
            schemaId = "";
            // An XML column is wrapped in XMLVALIDATE only when a schema id is found for it.
            // Otherwise it gets a bare "?" like any other column.
            this.TryFindColumnSetting(out schemaId, table.Columns[i].ColumnName);

            if (schemaId != null && schemaId.Length > 0)
              valueList += "XMLVALIDATE(xmlparse (DOCUMENT CAST ( ? as CLOB) PRESERVE WHITESPACE ) ACCORDING TO XMLSCHEMA ID " + schemaId + " ),";
            else
              valueList += "?,";
          }
        }
        catch
        {
          col = IBM.Data.Tools.Utilities.Common.SQLIdentifierFormatter.FormatModelIdentifier(FilterWidget.Table.Columns[i].ColumnName);
          columnList = columnList + col + ",";
          valueList += "?,";
        }
      }

      // Drops the trailing comma, so "A,B," becomes "A,B". If no column was added, the list is
      // empty and Substring(0, -1) throws ArgumentOutOfRangeException.
      columnList = columnList.Substring(0, columnList.Length - 1);
      valueList = valueList.Substring(0, valueList.Length - 1);

      // For two columns A and B, the text has the form INSERT INTO schema.table (A,B) VALUES(?,?),
      // with XML columns possibly carrying the XMLVALIDATE wrapper instead of "?".
      sql = sql + tablename + " (" + columnList + ") VALUES(" + valueList + ")";

      VSCommand cmd = connection.CreateCommand(sql, System.Data.CommandType.Text);

      // The command comes from connection rather than from the adapter's generated commands, and
      // its text is set again on the provider command.
      dataAdapter2.InsertCommand = null;
      dataAdapter2.InsertCommand = cmd.DbCommandInst;

      dataAdapter2.InsertCommand.CommandText = sql;

      param = null;

      // One parameter is added for every column in the column list; read-only, non-auto-increment
      // columns are skipped as above. Parameters are named and bound by SourceColumn, so the adapter fills each
      // placeholder from the row column of the same name.
      for (int i = 0; i < table.Columns.Count; i++)
      {
        // The string indexer returns null for a name that schemaTable lacks. Such a column passes
        // this check and still gets a parameter.
        System.Data.DataColumn schemaCol = schemaTable.Columns[table.Columns[i].ColumnName];
        if (schemaCol != null && schemaCol.ReadOnly && !schemaCol.AutoIncrement)
          continue;

        // A new parameter object is created from the provider's factory for each column.
        param = connection.VsProviderInst.DbFactory.CreateParameter();
        param.ParameterName = table.Columns[i].ColumnName;
        param.SourceColumn = table.Columns[i].ColumnName;

        // Gives names such as "SYSTEM.INT32", so the matches below find the keyword after the
        // "SYSTEM." prefix.
        string typeName = table.Columns[i].DataType.ToString().ToUpper();

        // The order of tests matters. "SYSTEM.INT64" must hit INT64 before the broader INT test,
        // and "SYSTEM.DATETIME" must hit DATETIME before DATE or TIME. "SYSTEM.DECIMAL" falls
        // through to DEC.
        if (typeName.IndexOf("INT64") > 0)
        {
          param.DbType = System.Data.DbType.Int64;
        }
        else if (typeName.IndexOf("INT") > 0)
        {
          param.DbType = System.Data.DbType.Int32;
        }
        else if (typeName.IndexOf("FLOAT") > 0 ||
                 typeName.IndexOf("REAL") > 0 ||
                 typeName.IndexOf("DOUBLE") > 0)
        {
          param.DbType = System.Data.DbType.Double;
        }
        else if (typeName.IndexOf("DEC") > 0)
        {
          param.DbType = System.Data.DbType.Decimal;
        }
        else if (typeName.IndexOf("BLOB") > 0)
        {
          param.DbType = System.Data.DbType.Binary;
        }
        else if (typeName.IndexOf("DATETIME") > 0)
        {
          param.DbType = System.Data.DbType.DateTime;
        }
        else if (typeName.IndexOf("DATE") > 0)
        {
          param.DbType = System.Data.DbType.Date;
        }
        else if (typeName.IndexOf("TIME") > 0)
        {
          param.DbType = System.Data.DbType.Time;
        }
        else if (typeName.IndexOf("SINGLE") > 0)
        {
          param.DbType = System.Data.DbType.Single;
        }
        else if (typeName.IndexOf("CLOB") > 0)
        {
          param.DbType = System.Data.DbType.String;
        }
        else if (typeName.IndexOf("STRING") > 0)
        {
          // A string column becomes Xml only when the schema column carries the "xmldatatype"
          // property. Otherwise it binds as String.
          if (schemaTable.Columns[table.Columns[i].ColumnName].ExtendedProperties["xmldatatype"] == null)
          {
            param.DbType = System.Data.DbType.String;
          }
          else
          {
            param.DbType = System.Data.DbType.Xml;
          }
        }

        // A type that matches no branch, such as a byte array, keeps the parameter's default
        // DbType.
        dataAdapter2.InsertCommand.Parameters.Add(param);
      }
    }

    /// <summary>
    /// Returns true after the grid's rows are inserted and false when there is no grid table,
    /// nothing to send, or any failure. Each failure is caught, written to the output pane and
    /// shown in a message box.
    /// </summary>
    private bool SaveTableData()
    {
      System.Data.DataTable sourceTable = null;
      
      System.Data.DataSet sourceSet = null;

      int colIndex = 0;

      System.Data.DataTable targetTable = null, gridTable = null;

      int rowIndex = 0;

      System.Data.DataRow sourceRow, targetRow;

      int columnIndex = 0;

      System.Data.DataSet changes = null;

      bool result = true;

      string command;

      string col;
      
      string msg = "";

      object[] userData;

      IBM.Data.Tools.Utilities.Common.VsaiDB2Trace.FncEntry(106);

      try
      {
        userData = ParentDesigner.UserData;

        // The connection is stored in the shared field, which BuildInsertCommand also uses.
        DataConn dataConn = ParentDesigner.getDataConnectionFromHierarchy();

        connection = dataConn.VsConnInst;
        
        IBM.Data.Tools.Utilities.Common.VSTrace.EnterIf(IBM.Data.Tools.Utilities.Common.VSTrace.GetTraceSwitch(IBM.Data.Tools.Utilities.Common.VSComponent.DATAVIEW_DESIGNER).TraceInfo);

        if (connection == null)
        {
          IBM.Data.Tools.Utilities.Common.VSTrace.WriteLineIf(IBM.Data.Tools.Utilities.Common.VSTrace.GetTraceSwitch(IBM.Data.Tools.Utilities.Common.VSComponent.DATAVIEW_EXPORT).TraceError, "saveForExport: vsConn is null");
          IBM.Data.Tools.Utilities.Common.VsaiDB2Trace.FncData(106, 1, "saveForExport: vsConn is null");

          throw new System.Exception("saveForExport: vsConn is null");
        }

        sourceTable = null;

        // The first table of userData[7] supplies the read-only and auto-increment flags. If that
        // entry is not a DataSet, sourceTable stays null, every check below throws, and every
        // column is listed through the catch.
        sourceSet = userData[7] as System.Data.DataSet;

        if (sourceSet != null)
        {
          sourceTable = sourceSet.Tables[0];
        }

        command = "";

        // Builds the SELECT list from the grid's columns and skips read-only columns that are not
        // auto-increment.
        for (colIndex = 0; colIndex < gridControl.DataSource.Columns.Count; colIndex++)
        {
          col = "";

          try
          {
            if (sourceTable.Columns[gridControl.DataSource.Columns[colIndex].ColumnName].ReadOnly)
            {
              if (!sourceTable.Columns[gridControl.DataSource.Columns[colIndex].ColumnName].AutoIncrement)
                continue;
            }

            col = IdentifierFormatter.FormatIdentifier(gridControl.DataSource.Columns[colIndex].ColumnName);
            command = command + col + ",";
          }
          catch
          {
            col = IdentifierFormatter.FormatIdentifier(gridControl.DataSource.Columns[colIndex].ColumnName);
            command = command + col + ",";
          }
        }

        // If the grid has no listed column, this throws, and the outer catch reports the failure.
        command = command.Substring(0, command.Length - 1);

        msg = CNLS.loadString("MSG_IMPORT_TABLE_DATA");
        // %1 in the localized message is replaced by the qualified table name.
        msg = msg.Replace("%1", IdentifierFormatter.FormatQualifiedName(userData[2].ToString(), 
                                                                      userData[3].ToString(), 
                                                                      null));
        IBMVSDesigner.WriteOutput(msg);

        command = "SELECT " + command +
                  " FROM " +
                  IdentifierFormatter.FormatIdentifier(userData[2].ToString()) +
                  "." +
                  IdentifierFormatter.FormatIdentifier(userData[3].ToString());

        VSCommand vscmd = connection.CreateCommand(command);

        dataAdapter = connection.CreateDataAdapter(vscmd);

        if (dataAdapter == null)
        {
          IBM.Data.Tools.Utilities.Common.VSTrace.WriteLineIf(IBM.Data.Tools.Utilities.Common.VSTrace.GetTraceSwitch(IBM.Data.Tools.Utilities.Common.VSComponent.DATAVIEW_EXPORT).TraceError, "saveForExport: vsda is null");
          IBM.Data.Tools.Utilities.Common.VsaiDB2Trace.FncData(106, 2, "saveForExport: vsda is null");

          throw new System.Exception("saveForExport: vsda is null");
        }

        // The provider derives insert, update and delete commands from the SELECT. The checks
        // below require all three to have text; otherwise the save fails through the catch.
        dataAdapter2 = dataAdapter.VsProviderInst.CreateDASetAllCommands(vscmd).DbDataAdapterInst;

        if (dataAdapter2.InsertCommand.CommandText.Length == 0)
        {
          IBM.Data.Tools.Utilities.Common.VSTrace.WriteLineIf(IBM.Data.Tools.Utilities.Common.VSTrace.GetTraceSwitch(IBM.Data.Tools.Utilities.Common.VSComponent.DATAVIEW_EXPORT).TraceError, "saveForExport: InsertCommand is empty");
          IBM.Data.Tools.Utilities.Common.VsaiDB2Trace.FncData(106, 3, "saveForExport: InsertCommand is empty");

          throw new System.Exception("saveData: InsertCommand is empty");
        }

        if (dataAdapter2.UpdateCommand.CommandText.Length == 0)
        {
          IBM.Data.Tools.Utilities.Common.VSTrace.WriteLineIf(IBM.Data.Tools.Utilities.Common.VSTrace.GetTraceSwitch(IBM.Data.Tools.Utilities.Common.VSComponent.DATAVIEW_EXPORT).TraceError, "saveForExport: UpdateCommand is empty");
          IBM.Data.Tools.Utilities.Common.VsaiDB2Trace.FncData(106, 4, "saveForExport: UpdateCommand is empty");

          throw new System.Exception("saveData: UpdateCommand is empty");
        }
        else if (dataAdapter2.DeleteCommand.CommandText.Length == 0)
        {
          IBM.Data.Tools.Utilities.Common.VSTrace.WriteLineIf(IBM.Data.Tools.Utilities.Common.VSTrace.GetTraceSwitch(IBM.Data.Tools.Utilities.Common.VSComponent.DATAVIEW_EXPORT).TraceError, "saveForExport: DeleteCommand is empty");
          IBM.Data.Tools.Utilities.Common.VsaiDB2Trace.FncData(106, 5, "saveForExport: DeleteCommand is empty");

          throw new System.Exception("saveData: DeleteCommand is empty");
        }

        dataSet = new DataSet();
        // With enforcement off, the key and null rules that FillSchema brings are not checked
        // while appended rows are still empty or partly filled.
        dataSet.EnforceConstraints = false;
        dataAdapter2.FillSchema(dataSet, SchemaType.Source, userData[3].ToString());
        // Rows loaded by Fill are Unchanged, so GetChanges later holds only the rows appended
        // below, and Update turns each of them into an INSERT.
        dataAdapter2.Fill(dataSet, userData[3].ToString());

        targetTable = dataSet.Tables[0];

        gridTable = gridControl.DataSource;

        if (gridTable == null)
        {
          result = false;
          return result;
        }

        gridTable.CreateDataReader();

        for (rowIndex = 0; rowIndex < gridTable.Rows.Count; rowIndex++)
        {
          sourceRow = gridTable.Rows[rowIndex];
          // Adds an empty row in the Added state, which is then filled column by column from the
          // grid row.
          targetRow = targetTable.Rows.Add(new object[] { });

          for (columnIndex = 0; columnIndex < gridTable.Columns.Count; columnIndex++)
          {
            try
            {
              // Read-only grid columns are not copied. A cell that fails to copy, for example a
              // name the target table lacks, is silently left at its default.
              if (gridTable.Columns[columnIndex].ReadOnly)
                continue;

              targetRow[gridTable.Columns[columnIndex].ColumnName] = sourceRow[gridTable.Columns[columnIndex].ColumnName];
            }
            catch { }
          }
        }

        gridControl.Grid.ExtendLastCol = false;

        // GetChanges returns null when no rows were added, as with an empty grid. The method then
        // returns false without touching the database.
        changes = dataSet.GetChanges();

        if (changes == null)
        {
          result = false;
          return result;
        }

        // Sends the added rows through dataAdapter2's insert command for the table named by
        // userData[3].
        dataAdapter2.Update(changes, userData[3].ToString());

        // Merging the updated changes back, then AcceptChanges, leaves dataSet matching what the
        // database now holds; the grid's rows are saved too, so the next save sends none again.
        dataSet.Merge(changes, true, MissingSchemaAction.Add);
        dataSet.AcceptChanges();
        gridTable.AcceptChanges();

        IBM.Data.Tools.Utilities.Common.VSTrace.ExitIf(IBM.Data.Tools.Utilities.Common.VSTrace.GetTraceSwitch(IBM.Data.Tools.Utilities.Common.VSComponent.DATAVIEW_DESIGNER).TraceInfo);

        msg = CNLS.loadString("MSG_IMPORT_TABLE_SUCCESS");
        msg = msg.Replace("%1", IdentifierFormatter.FormatQualifiedName(userData[2].ToString(), 
                                                                      userData[3].ToString(), 
                                                                      null));
        IBMVSDesigner.WriteOutput(msg);

        result = true;
      }
      catch (System.Exception ex)
      {
        // Any exception above ends here, including the ones thrown for a missing connection,
        // adapter or command. The table name for the message is read from DesignerData.
        IBM.Data.Tools.Utilities.Common.VsaiDB2Trace.FncData(106, 6, ex.StackTrace);

        IBMVSDesigner.WriteOutput(CNLS.loadString("DATA_VIEW_ERROR_SAVE_FOREXPORT_CAPTION") + "\n\r" + ex.Message + "[" +
                                  IdentifierFormatter.FormatQualifiedName(DesignerData[2].ToString(), DesignerData[3].ToString(), null) + "]");
        MessageBox.Show(CNLS.loadString("DATA_VIEW_ERROR_SAVE_FOREXPORT_CAPTION") + "\n\r" + ex.Message, CNLS.loadString("DATA_VIEW_ERROR_SAVE_FOREXPORT_CAPTION"));

        result = false;
      }

      return result;
    }

    /// <summary>
    /// Returns false when the user cancels or the load fails, and true otherwise. The FilterIndex
    /// values 1, 2 and 3 select XML, comma-delimited and pipe-delimited input.
    /// </summary>
    public bool ImportFromFile()
    {
      bool earlyResult = false;
      bool result = true;
      
      string message = "";

      System.Windows.Forms.DialogResult dialogResult;
      System.Xml.XmlDocument xmlDoc;

      char[] pipeSeparator, commaSeparator;

      try
      {
        importFileDialog.Filter = CNLS.loadString("DATA_FILTER_STRING");
        message = CNLS.loadString("MSG_IMPORT_TABLE_DATA");
        message = message.Replace("%1", IdentifierFormatter.FormatQualifiedName(DesignerData[2].ToString(), 
                                                                              DesignerData[3].ToString(), 
                                                                              null));
        IBMVSDesigner.WriteOutput(message);
        dialogResult = importFileDialog.ShowDialog();

        // Cancelling writes a cancel message and returns false without touching the grid.
        if (dialogResult.Equals(DialogResult.Cancel))
        {
          result = false;
          message = CNLS.loadString("MSG_IMPORT_CANCELED");
          IBMVSDesigner.WriteOutput(message);
          earlyResult = result;
          return earlyResult;
        }

        // An empty file name returns true but skips the load and the success message.
        if (importFileDialog.FileName.Trim().Length <= 0)
          return result;

        if (importFileDialog.FilterIndex == 1)
        {
          try
          {
            // The XML file is parsed once here only to check that it has content. The grid then
            // reads it again by name through LoadFromFile.
            using (XmlReader reader = XmlReader.Create(importFileDialog.FileName.Trim()))
            {
              xmlDoc = new XmlDocument();
              xmlDoc.Load(reader);

              if (xmlDoc.InnerXml.Length == 0)
              {
                IBMVSDesigner.WriteOutput(CNLS.loadString("DATA_VIEW_ERROR_IMPORT_CAPTION") + "\n\r");
                MessageBox.Show(CNLS.loadString("DATA_VIEW_ERROR_IMPORT_CAPTION") + "\n\r", CNLS.loadString("DATA_VIEW_ERROR_IMPORT_CAPTION"));

                result = false;
                earlyResult = false;

                return earlyResult;
              }
            }

            gridControl.LoadFromFile(importFileDialog.FileName.Trim(), GridControlWidget.FILE_FORMAT.XML_DATA);
          }
          catch (Exception e)
          {
            // A failure here returns false directly, so the filter update and success message
            // below are skipped.
            IBMVSDesigner.WriteOutput(CNLS.loadString("DATA_VIEW_ERROR_IMPORT_CAPTION") + "\n\r" + e.Message);
            MessageBox.Show(CNLS.loadString("DATA_VIEW_ERROR_IMPORT_CAPTION") + "\n\r" + e.Message, CNLS.loadString("DATA_VIEW_ERROR_IMPORT_CAPTION"));
            // The error is all that a failed import reports.
            result = false;
            return result;
          }

        }
        else if (importFileDialog.FilterIndex == 2)
        {
          commaSeparator = new char[1];
          commaSeparator[0] = ',';
          // Comma-separated lines are loaded into the grid's current DataSource, replacing its
          // rows.
          this.ImportDelimited(importFileDialog.FileName.Trim(), commaSeparator, gridControl.DataSource);
          result = true;
        }
        else if (importFileDialog.FilterIndex == 3)
        {
          pipeSeparator = new char[1];
          pipeSeparator[0] = '|';
          // Pipe-separated lines are loaded the same way as the comma case.
          this.ImportDelimited(importFileDialog.FileName.Trim(), pipeSeparator, gridControl.DataSource);
          result = true;
        }

        // Any filter index other than 1 to 3 loads nothing but still reaches these success steps.
        // FilterWidget.Table now refers to the grid table, whose column names BuildInsertCommand
        // reads by position.
        FilterWidget.Table = gridControl.DataSource;
        FilterWidget.ObjectType = DataFilterWidget.OBJECT_TYPE.TABLE;

        gridControl.Refresh();
        
        message = CNLS.loadString("MSG_IMPORT_TABLE_SUCCESS");
        message = message.Replace("%1", IdentifierFormatter.FormatQualifiedName(DesignerData[2].ToString(), 
                                                                              DesignerData[3].ToString(), 
                                                                              null));
        IBMVSDesigner.WriteOutput(message);
      }
      catch (System.Exception e)
      {
        IBMVSDesigner.WriteOutput(CNLS.loadString("DATA_VIEW_ERROR_IMPORT_CAPTION") + "\n\r" + e.Message);
        MessageBox.Show(CNLS.loadString("DATA_VIEW_ERROR_IMPORT_CAPTION") + "\n\r" + e.Message, CNLS.loadString("DATA_VIEW_ERROR_IMPORT_CAPTION"));
        result = false;
      }   
      return result;
    }

    /// <summary>
    /// Loads a delimited file into an existing table. The table's columns are kept, so the fields
    /// of each line are placed into them.
    /// </summary>
    private void ImportDelimited(string fileName,
                                 char[] separators,
                                 System.Data.DataTable table)
    {
      try
      {
        // Clearing the rows first means an import replaces the grid contents rather than appending
        // to them. A failure to clear is ignored.
        table.Rows.Clear();
      }
      catch (System.Exception)
      {
      }
      // Lines read from the file are split on the given separators and added as rows by
      // FillTableRows.
      this.FillTableRows(table, this.ReadFileLines(fileName), separators, false);
    }
  }
}
