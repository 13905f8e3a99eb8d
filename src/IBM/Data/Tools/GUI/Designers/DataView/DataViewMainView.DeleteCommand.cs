using System;
using System.Data;
using System.Data.Common;
using IBM.Data.Tools.GUI.Designers;
using IBM.Data.Tools.Utilities.Common;
using IBM.Data.Tools.Provider.Common;
using IBM.Data.Tools.db2vcmui.nongui.utilities;


namespace IBM.Data.Tools.GUI.Designers.DataView
{
  public partial class DataViewMainView : IBMVSDesignerView
  {
    #region Private

    /// <summary>
    /// Builds dataAdapter2's delete command from the grid's columns. The WHERE clause uses the
    /// unique columns of userData[0] when there are any, or else the editable, comparable columns.
    /// The schema, table, grid source and FilterWidget.Table are indexed with the same i, so their
    /// column order must match.
    /// </summary>
    private void BuildDeleteCommand(
           DataTable schema, DataTable table )
      {
      #region Field

      string whereClauseString, keyClauseString, setClauseString;
      string columnListString, columnString;
      string xmlschemaid;
      string deleteCommandString;
      DataTable dataTable;
      int i, j, k, m;
      DbParameter workParam;
      string tablePrefix;
      VSCommand vsCommand;
      #endregion

      //Build Delete Command
      deleteCommandString = "DELETE FROM ";
      columnListString = "";
      setClauseString = "";
      whereClauseString = "";
      // userData must be an object array. Slot 0 holds a DataTable carrying the Unique flags, and
      // slots 2 and 3 give the qualifier and the table name.
      object[] userData = ParentDesigner.UserData as object[];
      tablePrefix = SQLIdentifierFormatter.FormatModelIdentifier(userData[2].ToString())
          + "." + IdentifierFormatter.FormatIdentifier(userData[3].ToString());
      for (i = 0; i < schema.Columns.Count; i++)
        {
        try
          {
          // Read-only columns are skipped unless they are auto-increment, so identity columns
          // still take part.
          if (table.Columns[gridControl.DataSource.Columns[i].ColumnName].ReadOnly
              && !table.Columns[gridControl.DataSource.Columns[i].ColumnName].AutoIncrement)
            continue;
          // Byte, byte[] and XML columns are left out of the WHERE list, so rows are never matched
          // on those values. A column matches when both values are NULL or both are equal.
          if (schema.Columns[i].DataType != typeof(byte) &&
              schema.Columns[i].DataType != typeof(byte[]) &&
              schema.Columns[i].ExtendedProperties["xmldatatype"] == null)
            {
            columnString = SQLIdentifierFormatter.FormatModelIdentifier(gridControl.DataSource.Columns[i].ColumnName);
            whereClauseString = whereClauseString +
              "((? = 1 AND " + columnString + " IS NULL) OR " + columnString + "=?),";
            }
          columnString = SQLIdentifierFormatter.FormatModelIdentifier(FilterWidget.Table.Columns[i].ColumnName);
          columnListString = columnListString + columnString + ",";
          // The XML setting chosen here decides whether the value is validated against a
          // registered schema ID or bound as a plain marker.
          if (schema.Columns[i].ExtendedProperties["xmldatatype"] != null)
            {
            xmlschemaid = "";
            this.TryFindColumnSetting(out xmlschemaid, schema.Columns[i].ColumnName);
            if (xmlschemaid != null && xmlschemaid.Length > 0)
              {
              setClauseString = setClauseString +
                    SQLIdentifierFormatter.FormatModelIdentifier(gridControl.DataSource.Columns[i].ColumnName)
                    + "=XMLVALIDATE(xmlparse (DOCUMENT CAST ( ? as CLOB) PRESERVE WHITESPACE ) ACCORDING TO XMLSCHEMA ID " +
                       xmlschemaid +
                       " ),";
              }
            else
              {
              setClauseString = setClauseString +
              SQLIdentifierFormatter.FormatModelIdentifier(gridControl.DataSource.Columns[i].ColumnName) + "=?,";
              }
            }
          else
            setClauseString = setClauseString +
            SQLIdentifierFormatter.FormatModelIdentifier(gridControl.DataSource.Columns[i].ColumnName) + "=?,";
          }
        catch
          {
          columnString = SQLIdentifierFormatter.FormatModelIdentifier(
          FilterWidget.Table.Columns[i].ColumnName);
          deleteCommandString =
          deleteCommandString + columnString + ",";
          }
        }
      // Drops the trailing comma. This needs at least one column to have been added; on an empty
      // string Substring(0, -1) throws.
      columnListString = columnListString.Substring(0, columnListString.Length - 1);
      setClauseString = setClauseString.Substring(0, setClauseString.Length - 1);

      keyClauseString = "";
      dataTable = userData[0] as DataTable;
      if (dataTable != null && dataTable.Columns.Count > 0)
        {
        for (j = 0; j < dataTable.Columns.Count; j++)
          {
          if (dataTable.Columns[j].Unique)
            {
            keyClauseString = keyClauseString +
            SQLIdentifierFormatter.FormatModelIdentifier(dataTable.Columns[j].ColumnName) + "=?,";
            }
          }
        // Trailing comma removal for the key list. It leaves the list empty when no column is
        // unique.
        try
          {
          if (keyClauseString.Length > 0)
            keyClauseString = keyClauseString.Substring(0, keyClauseString.Length - 1);
          }
        catch
          {
          keyClauseString = "";
          }
        }
      // A unique key from userData[0] takes priority over the plain-column list. That list is
      // trimmed only when it is used.
      if (keyClauseString.Length > 0)
        {
        whereClauseString = keyClauseString;
        }
      else if (whereClauseString.Length > 0)
        {
        whereClauseString = whereClauseString.Substring(0, whereClauseString.Length - 1);
        }

      //Create the delete command
      whereClauseString = whereClauseString.Replace(",", " AND ");
      deleteCommandString = deleteCommandString +
        tablePrefix +
        " WHERE " + whereClauseString;
      vsCommand = connection.CreateCommand(deleteCommandString, CommandType.Text);
      dataAdapter2.DeleteCommand = null;
      dataAdapter2.DeleteCommand = vsCommand.DbCommandInst;
      dataAdapter2.DeleteCommand.CommandText = deleteCommandString;
      workParam = null;
      // Parameters for the WHERE markers: for the columns that pass the same filters used for
      // the plain-column WHERE list, or for the key columns alone, read-only or not, when the
      // WHERE names the key. Changing one filter without the other breaks the match between the
      // two.
      for (m = 0; m < schema.Columns.Count; m++)
        {
        try
          {
          if (table.Columns[gridControl.DataSource.Columns[m].ColumnName].ReadOnly
              && !table.Columns[gridControl.DataSource.Columns[m].ColumnName].AutoIncrement
              && keyClauseString.Length == 0)
            continue;
          if (schema.Columns[m].DataType == typeof(byte) ||
              schema.Columns[m].DataType == typeof(byte[]))
            continue;
          if (schema.Columns[m].ExtendedProperties["xmldatatype"] != null)
            continue;
          if (keyClauseString.Length > 0 && !dataTable.Columns[schema.Columns[m].ColumnName].Unique)
            continue;
          workParam = connection.VsProviderInst.DbFactory.CreateParameter();
          // The column's position is appended to its name. For example, column ID at position 2
          // becomes "ID2".
          workParam.ParameterName = schema.Columns[m].ColumnName + m.ToString();
          workParam.SourceColumn = schema.Columns[m].ColumnName;
          // The full type name is matched, so "System.Int32" hits "INT" at index 7. DATETIME must
          // be tested before DATE and TIME, because "System.DateTime" contains all three.
          if (schema.Columns[m].DataType.ToString().ToUpper().IndexOf("INT64") > 0)
            {
            workParam.DbType = System.Data.DbType.Int64;
            }
          else if (schema.Columns[m].DataType.ToString().ToUpper().IndexOf("INT") > 0)
            {
            workParam.DbType = System.Data.DbType.Int32;
            }
          else if (schema.Columns[m].DataType.ToString().ToUpper().IndexOf("FLOAT") > 0)
            {
            workParam.DbType = System.Data.DbType.Double;
            }
          else if (schema.Columns[m].DataType.ToString().ToUpper().IndexOf("REAL") > 0)
            {
            workParam.DbType = System.Data.DbType.Double;
            }
          else if (schema.Columns[m].DataType.ToString().ToUpper().IndexOf("DOUBLE") > 0)
            {
            workParam.DbType = System.Data.DbType.Double;
            }
          else if (schema.Columns[m].DataType.ToString().ToUpper().IndexOf("DEC") > 0)
            {
            workParam.DbType = System.Data.DbType.Decimal;
            }
          else if (schema.Columns[m].DataType.ToString().ToUpper().IndexOf("DATETIME") > 0)
            {
            workParam.DbType = System.Data.DbType.DateTime;
            }
          else if (schema.Columns[m].DataType.ToString().ToUpper().IndexOf("DATE") > 0)
            {
            workParam.DbType = System.Data.DbType.Date;
            }
          else if (schema.Columns[m].DataType.ToString().ToUpper().IndexOf("TIME") > 0)
            {
            workParam.DbType = System.Data.DbType.Time;
            }
          else if (schema.Columns[m].DataType.ToString().ToUpper().IndexOf("SINGLE") > 0)
            {
            workParam.DbType = System.Data.DbType.Single;
            }
          // In the plain-column list each column's value marker follows one that is 1 when the
          // row's value is NULL.
          if (keyClauseString.Length == 0)
            AddNullMappingParameter(dataAdapter2.DeleteCommand, workParam);
          dataAdapter2.DeleteCommand.Parameters.Add(workParam);
          }
        catch (System.Exception)
          {
          continue;
          }
        }
      }

    /// <summary>
    /// Adds the parameter that is 1 when the value parameter's column holds NULL in the row
    /// version it reads, for the "(? = 1 AND C IS NULL)" half of a plain-column match.
    /// </summary>
    private void AddNullMappingParameter(DbCommand command, DbParameter valueParam)
      {
      DbParameter nullParam = connection.VsProviderInst.DbFactory.CreateParameter();
      nullParam.ParameterName = "IsNull_" + valueParam.ParameterName;
      nullParam.DbType = System.Data.DbType.Int32;
      nullParam.SourceColumn = valueParam.SourceColumn;
      nullParam.SourceVersion = valueParam.SourceVersion;
      nullParam.SourceColumnNullMapping = true;
      command.Parameters.Add(nullParam);
      }

    #endregion Private
  }
}
