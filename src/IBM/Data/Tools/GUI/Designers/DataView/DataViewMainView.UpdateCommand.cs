/*
 * Builds the UPDATE command of dataAdapter2 from the edited table's columns, first as SQL text
 * with positional ? markers and then as a parameter list added in the same order as those markers.
 * The SET list covers each editable column, and an XML column with a schema id is validated
 * against that schema. The WHERE clause uses the unique columns of the DataTable in slot 0 of
 * ParentDesigner.UserData when there are any. Otherwise it matches the row on each editable column
 * that is not byte or XML. SET parameters read the row's current values and WHERE parameters its
 * original values.
 */
using System;
using System.Data;
using System.Drawing.Design;
using C1.Win.C1FlexGrid;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data.Common;
using System.Xml;
using IBM.Data.Tools.GUI.Designers;
using IBM.Data.Tools.Provider.Common;
using IBM.Data.Tools.Utilities.Common;
using IBM.Data.Tools.Widgets;

using Variant = System.Object;
using IBM.Data.Tools.db2vcmui.nongui.utilities;
namespace IBM.Data.Tools.GUI.Designers.DataView
{
	public partial class DataViewMainView : IBMVSDesignerView
	{
        /// <summary>
        /// builds the update command of the data adapter
        /// </summary>
        /// <param name="dsinsert">data table holding the columns to update</param>
        /// <param name="dsorg">data table holding the column settings</param>
		private void BuildUpdateCommand(DataTable dsinsert, DataTable dsorg)
		{
			string strsql ="UPDATE ";
            string strparam1 = "";
            string strparam2="";
            string strparam3 = "";
            // UserData is read by position: slot 0 as the key table, and slots 2 and 3 as the two
            // parts of the table name, which are joined by a dot.
            Object[] workobjects = ParentDesigner.UserData;

            string strTableName = SQLIdentifierFormatter.FormatModelIdentifier(workobjects[2].ToString()) + "." + IdentifierFormatter.FormatIdentifier(workobjects[3].ToString());

            string strParamName ="";
            // One index, colCount, picks columns from dsinsert, gridControl.DataSource and
            // FilterWidget.Table, so all three must list their columns in the same order.
            for (int colCount = 0; colCount < dsinsert.Columns.Count; colCount++)
            {
                strParamName = "";

                try
                {
                    // Read-only is looked up in dsorg by the grid column's name. A name missing
                    // there yields null, and the exception goes to the catch.
                    if (dsorg.Columns[gridControl.DataSource.Columns[colCount].ColumnName].ReadOnly == true)
                        continue;

                    // Byte, byte array and XML columns are kept out of the match list; only the
                    // remaining editable columns go into strparam3. A column matches when both
                    // values are NULL or both are equal.
                    if (dsinsert.Columns[colCount].DataType != typeof(System.Byte) && dsinsert.Columns[colCount].DataType != typeof(System.Byte[]) && dsinsert.Columns[colCount].ExtendedProperties["xmldatatype"] == null)
                    {
                        string matchColumn = SQLIdentifierFormatter.FormatModelIdentifier(gridControl.DataSource.Columns[colCount].ColumnName);
                        // Each entry carries two markers, a null flag and then the value; for
                        // example, NAME gives ((? = 1 AND NAME IS NULL) OR NAME=?).
                        strparam3 = strparam3 + "((? = 1 AND " + matchColumn + " IS NULL) OR " + matchColumn + "=?),";
                    }

                    strParamName = SQLIdentifierFormatter.FormatModelIdentifier(FilterWidget.Table.Columns[colCount].ColumnName);
                    strparam1 = strparam1 + strParamName + ",";

                    if (dsinsert.Columns[colCount].ExtendedProperties["xmldatatype"] == null)
                    {
                        // A non-XML column is a plain assignment, and continue skips the schema
                        // lookup.
                        strparam2 = strparam2 + SQLIdentifierFormatter.FormatModelIdentifier(gridControl.DataSource.Columns[colCount].ColumnName) + "=?,";
                        continue;
                    }

                    string strXmlSchemaId = "";
                    this.TryFindColumnSetting(out strXmlSchemaId, dsinsert.Columns[colCount].ColumnName);

                    // With a non-empty schema id the value is parsed from a CLOB and validated
                    // against that schema; otherwise the XML column is assigned directly.
                    if (strXmlSchemaId != null && strXmlSchemaId.Length > 0)
                        strparam2 = strparam2 + SQLIdentifierFormatter.FormatModelIdentifier(gridControl.DataSource.Columns[colCount].ColumnName) + "=XMLVALIDATE(xmlparse (DOCUMENT CAST ( ? as CLOB) PRESERVE WHITESPACE ) ACCORDING TO XMLSCHEMA ID " + strXmlSchemaId + " ),";
                    else
                        strparam2 = strparam2 + SQLIdentifierFormatter.FormatModelIdentifier(gridControl.DataSource.Columns[colCount].ColumnName) + "=?,";
                }
                catch
                {
                    strParamName = SQLIdentifierFormatter.FormatModelIdentifier(FilterWidget.Table.Columns[colCount].ColumnName);
                    strsql = strsql + strParamName + ",";
                }
            }


            // Drops the trailing comma that each append leaves.
            strparam1 = strparam1.Substring(0,strparam1.Length-1);
            strparam2 = strparam2.Substring(0,strparam2.Length-1);

            string parambuilder="";
            DataTable dt = workobjects[0] as DataTable;

            if (dt != null && dt.Columns.Count > 0)
            {
                for (int keyCount = 0; keyCount < dt.Columns.Count; keyCount++)
                {
                    // Only columns flagged Unique in dt form the key, each as "col=?" with a
                    // separating comma.
                    if (dt.Columns[keyCount].Unique)
                        parambuilder = parambuilder + SQLIdentifierFormatter.FormatModelIdentifier(dt.Columns[keyCount].ColumnName) + "=?,";
                }

                try
                {
                    if (parambuilder.Length>0)
                        parambuilder = parambuilder.Substring(0,parambuilder.Length-1);
                }
                catch 
                {
                    parambuilder = "";
                }
            }

            // A key, when present, replaces the match list. For columns ID (unique in dt) and NAME
            // the WHERE becomes ID=?; with no unique column it is the two-entry match list.
            if (parambuilder.Length > 0)
                strparam3 = parambuilder;
            else if (strparam3.Length > 0)
                strparam3 = strparam3.Substring(0, strparam3.Length - 1);

            // Commas separate entries at this point, so they become AND. For ID and NAME without a
            // key this gives ((? = 1 AND ID IS NULL) OR ID=?) AND ((? = 1 AND NAME IS NULL) OR
            // NAME=?).
            strparam3 = strparam3.Replace(",", " AND ");
                

            #region create update command object

			 // With schema S, table T and key ID this yields UPDATE S.T SET ID=?,NAME=? WHERE
			 // ID=?, leaving aside what the identifier formatters do to the names.
			 strsql=strsql+strTableName+ " SET "+ strparam2+" WHERE "+ strparam3;
            IBM.Data.Tools.Provider.Common.VSCommand cmupdate = connection.CreateCommand(strsql,System.Data.CommandType.Text);
			dataAdapter2.UpdateCommand=null;
			dataAdapter2.UpdateCommand=cmupdate.DbCommandInst;
			dataAdapter2.UpdateCommand.CommandText = strsql;

          
            #endregion

            #region define comman parameters

            DbParameter dp = null;
			
			// The markers are positional, so parameters must be added in marker order. This loop
			// skips the same read-only columns as the SET list, giving one parameter per SET
			// marker.
			for(int colCount =0;colCount<dsinsert.Columns.Count;colCount++)
			{
                if (dsorg.Columns[gridControl.DataSource.Columns[colCount].ColumnName].ReadOnly == true)
                    continue;

                dp = connection.VsProviderInst.DbFactory.CreateParameter();
                dp.ParameterName = dsinsert.Columns[colCount].ColumnName;
                dp.SourceColumn = dsinsert.Columns[colCount].ColumnName;

                // DbType is chosen by substring of the upper-cased CLR type name, such as
                // SYSTEM.INT64, and > 0 holds because the namespace comes first. INT64 is tested
                // before INT because SYSTEM.INT64 also contains INT, and DATETIME before DATE and
                // TIME. SYSTEM.INT16 falls into Int32, and a type matching no branch keeps the
                // parameter's default DbType.
                if (dsinsert.Columns[colCount].DataType.ToString().ToUpper().IndexOf("INT64") > 0) dp.DbType = DbType.Int64;
                else if (dsinsert.Columns[colCount].DataType.ToString().ToUpper().IndexOf("INT") > 0) dp.DbType = DbType.Int32;
                else if (dsinsert.Columns[colCount].DataType.ToString().ToUpper().IndexOf("FLOAT") > 0) dp.DbType = DbType.Double;
                else if (dsinsert.Columns[colCount].DataType.ToString().ToUpper().IndexOf("REAL") > 0) dp.DbType = DbType.Double;
                else if (dsinsert.Columns[colCount].DataType.ToString().ToUpper().IndexOf("DOUBLE") > 0) dp.DbType = DbType.Double;
                else if (dsinsert.Columns[colCount].DataType.ToString().ToUpper().IndexOf("DEC") > 0) dp.DbType = DbType.Decimal;
                else if (dsinsert.Columns[colCount].DataType.ToString().ToUpper().IndexOf("BLOB") > 0) dp.DbType = DbType.Binary;
                else if (dsinsert.Columns[colCount].DataType.ToString().ToUpper().IndexOf("DATETIME") > 0) dp.DbType = DbType.DateTime;
                else if (dsinsert.Columns[colCount].DataType.ToString().ToUpper().IndexOf("DATE") > 0) dp.DbType = DbType.Date;
                else if (dsinsert.Columns[colCount].DataType.ToString().ToUpper().IndexOf("TIME") > 0) dp.DbType = DbType.Time;
                else if (dsinsert.Columns[colCount].DataType.ToString().ToUpper().IndexOf("SINGLE") > 0) dp.DbType = DbType.Single;
                else if (dsinsert.Columns[colCount].DataType.ToString().ToUpper().IndexOf("CLOB") > 0) dp.DbType = DbType.String;
                else if (dsinsert.Columns[colCount].DataType.ToString().ToUpper().IndexOf("STRING") > 0)
                {
                    // A string column is sent as Xml when its dsorg counterpart carries the
                    // xmldatatype property.
                    if (dsorg.Columns[dsinsert.Columns[colCount].ColumnName].ExtendedProperties["xmldatatype"] != null)
                        dp.DbType = DbType.Xml;
                    else
                        dp.DbType = DbType.String;
                }

                dataAdapter2.UpdateCommand.Parameters.Add(dp);
			}

            #endregion

            #region define where parameters

            // WHERE parameters follow the SET parameters, in the same order that strparam3 was
            // built. Read-only, byte and XML columns are skipped here just as they were left out
            // of strparam3, and when the key is the WHERE, every column but the key's, read-only
            // or not. They take the row's original values, which find it even when the key or a
            // column changed.
            for (int colCount = 0; colCount < dsinsert.Columns.Count; colCount++)
            {
                try
                {
                    // When a key is used the read-only test is skipped, so a read-only key column
                    // still gets its WHERE parameter.
                    if (dsorg.Columns[gridControl.DataSource.Columns[colCount].ColumnName].ReadOnly == true && parambuilder.Length == 0)
                        continue;
                    if (dsinsert.Columns[colCount].DataType == typeof(System.Byte) || dsinsert.Columns[colCount].DataType == typeof(System.Byte[]))
                        continue;
                    if (dsinsert.Columns[colCount].ExtendedProperties["xmldatatype"] != null)
                        continue;
                    // If dt has no column of that name the lookup gives null, and the exception is
                    // caught so the column gets no parameter.
                    if (parambuilder.Length > 0 && !dt.Columns[dsinsert.Columns[colCount].ColumnName].Unique)
                        continue;

                    dp = connection.VsProviderInst.DbFactory.CreateParameter();
                    // Adding the index to the name keeps it apart from the SET parameter for the
                    // same column.
                    dp.ParameterName = dsinsert.Columns[colCount].ColumnName + colCount.ToString();
                    dp.SourceColumn = dsinsert.Columns[colCount].ColumnName;
                    dp.SourceVersion = DataRowVersion.Original;

                    // Same mapping as for SET but without the BLOB, CLOB and STRING branches, so
                    // string columns keep the default DbType here.
                    if (dsinsert.Columns[colCount].DataType.ToString().ToUpper().IndexOf("INT64") > 0) dp.DbType = DbType.Int64;
                    else if (dsinsert.Columns[colCount].DataType.ToString().ToUpper().IndexOf("INT") > 0) dp.DbType = DbType.Int32;
                    else if (dsinsert.Columns[colCount].DataType.ToString().ToUpper().IndexOf("FLOAT") > 0) dp.DbType = DbType.Double;
                    else if (dsinsert.Columns[colCount].DataType.ToString().ToUpper().IndexOf("REAL") > 0) dp.DbType = DbType.Double;
                    else if (dsinsert.Columns[colCount].DataType.ToString().ToUpper().IndexOf("DOUBLE") > 0) dp.DbType = DbType.Double;
                    else if (dsinsert.Columns[colCount].DataType.ToString().ToUpper().IndexOf("DEC") > 0) dp.DbType = DbType.Decimal;
                    else if (dsinsert.Columns[colCount].DataType.ToString().ToUpper().IndexOf("DATETIME") > 0) dp.DbType = DbType.DateTime;
                    else if (dsinsert.Columns[colCount].DataType.ToString().ToUpper().IndexOf("DATE") > 0) dp.DbType = DbType.Date;
                    else if (dsinsert.Columns[colCount].DataType.ToString().ToUpper().IndexOf("TIME") > 0) dp.DbType = DbType.Time;
                    else if (dsinsert.Columns[colCount].DataType.ToString().ToUpper().IndexOf("SINGLE") > 0) dp.DbType = DbType.Single;

                    // In the plain-column list each column's value marker follows one that is 1
                    // when the row's original value is NULL.
                    if (parambuilder.Length == 0)
                        AddNullMappingParameter(dataAdapter2.UpdateCommand, dp);

                    dataAdapter2.UpdateCommand.Parameters.Add(dp);
                }
                catch
                {
                    // A failure on one column drops only that column's WHERE parameter, and the
                    // loop moves on to the next column.
                    continue;
                }
            }

            #endregion

        }
    }
}
