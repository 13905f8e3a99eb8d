/*
 * Saves the edits made in the data view grid back to the database table that the designer shows.
 * While an import runs, SaveData hands the work to SaveTableData. Otherwise it builds a SELECT
 * over the writable grid columns, makes a data adapter from it, and gets insert, update and delete
 * commands from the Build methods or from a DB2 command builder. It then sends only the changed
 * rows through that adapter and accepts the changes in the grid table. The connection,
 * featureSupported, dataAdapter and dataAdapter2 fields are shared with the helpers, so
 * featureSupported must be set before TryFindKeyColumn runs.
 */
using System;
using System.Data;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Collections;
using Microsoft.VisualStudio.Shell.Interop;

using IBM.Data.Tools.GUI;
using IBM.Data.Tools.Utilities.Common;
using IBM.Data.Tools.Provider.Common;
using IBM.Data.Tools.Widgets;

using IBM.Data.DB2;

using Hashtable = System.Collections.Hashtable;
using Assembly = System.Reflection.Assembly;
using Stream = System.IO.Stream;
using StringFormat = System.Drawing.StringFormat;
using Bitmap = System.Drawing.Bitmap;
using IBM.Data.Tools.db2vcmui.nongui.utilities;
using C1.Win.C1FlexGrid;

namespace IBM.Data.Tools.GUI.Designers.DataView
{
	/// <summary>
	/// DataViewMainView holds the data filter widget
	/// and the grid control widget
	/// </summary>
	public partial class DataViewMainView : IBMVSDesignerView
	{
		#region "public methods for menu and tool bar handler"

		/// <summary>
		/// Returns true only when the try block finishes. Any exception inside it, including the
		/// ones thrown on purpose for missing objects, goes to the error handler, which reports it
		/// and returns false. It also returns false, without any message, when the grid has no
		/// table or no pending changes.
		/// </summary>
		public bool SaveData()
		{

			object[] oaPath;
			DataTable dtbSourceData;
			DataSet dsSelectedData;
			string str;
			int i;
			IBM.Data.Tools.Provider.Common.VSCommand vscmd;
			// Both tracers use function id 105, and each FncData call below carries its own step
			// number so a trace shows where the save stopped.
			VSTrace.EnterIf(VSTrace.GetTraceSwitch(VSComponent.DataView).TraceInfo);
			VsaiDB2Trace.FncEntry(105);		
			string strName;
			DataTable DT ;
			DataTable DT1 ;
			strName = "";
			DT = null;
			DT1 = null;

			try
			{
				//Check whether the parent designer is importing data
				DataViewDesigner ddDesigner = (DataViewDesigner)ParentDesigner;
				// An import in progress uses its own save path, and none of the steps below run.
				if (ddDesigner.IsImportInProgress)
				{
					return SaveTableData();
				}

				// The designer's user data is indexed by position: items 2 and 3 form the
				// qualified table name, and item 7 holds the DataSet that was loaded for the view.
				oaPath = ParentDesigner.UserData;
				connection = ParentDesigner.getDataConnectionFromHierarchy().VsConnInst;
				if (connection == null)
				{
					VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.DataView).TraceError, "saveForExport: vsConn is null");
					VsaiDB2Trace.FncData(105, 1, "saveForExport: vsConn is null");
					throw new Exception("saveData: vsConn is null");
				}

				// The result is stored in a field because TryFindKeyColumn reads it to decide
				// whether it needs to search for a key column.
				featureSupported = connection.DataConn.VsConnInst.ListOfFeatures.IsFeatureSupported(ProviderFeature.UNICODE);
				dtbSourceData = null;
				dsSelectedData = oaPath[7] as DataSet;
				if (dsSelectedData != null)
				{
					dtbSourceData = dsSelectedData.Tables[0];
				}

				#region build select statement
				str = "";
				// The grid table and FilterWidget.Table are indexed by the same i, so both must
				// list their columns in the same order.
				for (i = 0; i < gridControl.DataSource.Columns.Count; i++)
				{
					string strColumn;
					try
					{
						// read only columns are skipped unless they are identity columns
						if (dtbSourceData.Columns[gridControl.DataSource.Columns[i].ColumnName].ReadOnly
							&& !dtbSourceData.Columns[gridControl.DataSource.Columns[i].ColumnName].AutoIncrement)
						{
							continue;
						}
						strColumn = SQLIdentifierFormatter.FormatModelIdentifier(FilterWidget.Table.Columns[i].ColumnName);
						str = str + strColumn + ",";
					}
					catch
					{
						strColumn = SQLIdentifierFormatter.FormatModelIdentifier(FilterWidget.Table.Columns[i].ColumnName);
						str = str + strColumn + ",";
					}
				}
				// Drops the trailing comma. If every column was skipped, str is empty, Substring
				// throws, and the save fails through the error handler.
				str = str.Substring(0, str.Length - 1);

				// The "%1" placeholder in the progress message becomes the formatted schema.table
				// name.
				strName = CNLS.loadString("MSG_SAVE_TABLE_DATA");
				strName = strName.Replace("%1", SQLIdentifierFormatter.FormatModelIdentifier(oaPath[2].ToString()) + "." + SQLIdentifierFormatter.FormatModelIdentifier(oaPath[3].ToString()));
				// For example, columns A and B of table S.T give "SELECT A,B FROM S.T", with each
				// name passed through the identifier formatters.
				str = "SELECT " + str + " FROM " + SQLIdentifierFormatter.FormatModelIdentifier(oaPath[2].ToString()) + "." + IdentifierFormatter.FormatIdentifier(oaPath[3].ToString());
				vscmd = connection.CreateCommand(str);
				if (vscmd == null || vscmd.DbCommandInst.CommandText.Length == 0)
				{
					VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.Export).TraceError, "saveForExport: selectCmd is null");
					VsaiDB2Trace.FncData(105, 2, "saveForExport: selectCmd is null");
					throw new Exception("saveData: selectCmd is null");
				}
				#endregion build select statement

				// dataAdapter is built on the same SELECT, and the command builder paths below
				// reuse its DbDataAdapterInst as dataAdapter2.
				dataAdapter = connection.CreateDataAdapter(vscmd);
				if (dataAdapter == null)
				{
					VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.Export).TraceError, "saveForExport: vsda is null");
					VsaiDB2Trace.FncData(105, 2, "saveForExport: vsda is null");
					throw new Exception("saveData: vsda is null");
				}

				#region build data adapter commands
				string strKey;
				DT = gridControl.DataSource;
				if (TryFindKeyColumn(out strKey))
				{
					try
					{
						// The checks that follow expect the Build methods to leave dataAdapter2
						// with all three commands set.
						dataAdapter2 = connection.CreateDataAdapter(vscmd).DbDataAdapterInst;
						BuildInsertCommand(DT, dtbSourceData);
						BuildUpdateCommand(DT, dtbSourceData);
						BuildDeleteCommand(DT, dtbSourceData);
					}
					catch
					{
						// Fallback: the builder is created on a new adapter, while its generated
						// commands are assigned to dataAdapter.DbDataAdapterInst. Any command that
						// is still null is then built locally.
						dataAdapter2 = connection.CreateDataAdapter(vscmd).DbDataAdapterInst;
						DB2DataAdapter db2Adapter = dataAdapter2 as DB2DataAdapter;
						DB2CommandBuilder cmdBuilder = new DB2CommandBuilder(db2Adapter);
						dataAdapter2 = dataAdapter.DbDataAdapterInst;
						cmdBuilder.QuotePrefix = "\"";
						cmdBuilder.QuoteSuffix = "\"";
						dataAdapter2.UpdateCommand = cmdBuilder.GetUpdateCommand(true);
						dataAdapter2.DeleteCommand = cmdBuilder.GetDeleteCommand(true);
						dataAdapter2.InsertCommand = cmdBuilder.GetInsertCommand(true);
						if (dataAdapter2.InsertCommand == null)
						{
							BuildInsertCommand(DT, dtbSourceData);
						}
						if (dataAdapter2.UpdateCommand == null)
						{
							BuildUpdateCommand(DT, dtbSourceData);
						}
						// A delete command with empty text counts as missing, just like a null
						// one.
						if (dataAdapter2.DeleteCommand == null || dataAdapter2.DeleteCommand.CommandText == null || dataAdapter2.DeleteCommand.CommandText.Length == 0)
						{
							BuildDeleteCommand(DT, dtbSourceData);
						}
					}
				}
				else
				{
					try
					{
						dataAdapter2 = connection.CreateDataAdapter(vscmd).DbDataAdapterInst;
						DB2DataAdapter db2Adapter = dataAdapter2 as DB2DataAdapter;
						DB2CommandBuilder cmdBuilder = new DB2CommandBuilder(db2Adapter);
						cmdBuilder.QuotePrefix = "\"";
						cmdBuilder.QuoteSuffix = "\"";
						dataAdapter2 = dataAdapter.DbDataAdapterInst;
						dataAdapter2.InsertCommand = cmdBuilder.GetInsertCommand(true);
						dataAdapter2.UpdateCommand = cmdBuilder.GetUpdateCommand(true);
						dataAdapter2.DeleteCommand = cmdBuilder.GetDeleteCommand(true);
					}
					catch
					{
						// If the builder throws partway, commands that were already assigned are
						// kept, and only the missing ones are built locally.
						if (dataAdapter2.InsertCommand == null)
						{
							BuildInsertCommand(DT, dtbSourceData);
						}
						if (dataAdapter2.UpdateCommand == null)
						{
							BuildUpdateCommand(DT, dtbSourceData);
						}
						if (dataAdapter2.DeleteCommand == null || dataAdapter2.DeleteCommand.CommandText == null || dataAdapter2.DeleteCommand.CommandText.Length == 0)
						{
							BuildDeleteCommand(DT, dtbSourceData);
						}
					}
				}
				#endregion build data adapter commands

				#region check data adapter commands
				// All three commands must exist and have text. Each one is then written to the
				// trace and to the output window before any row is sent.
				if (dataAdapter2.InsertCommand == null || dataAdapter2.InsertCommand.CommandText.Length == 0)
				{
					VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.DataView).TraceError, "Save data: InsertCommand is empty");
					VsaiDB2Trace.FncData(105, 3, "saveForExport: InsertCommand is null");
					throw new Exception("saveData: InsertCommand is empty");
				}
				VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.DataView).TraceError, "save data insert command:" + dataAdapter2.InsertCommand.CommandText);
				VsaiDB2Trace.FncData(105, 4, dataAdapter2.InsertCommand.CommandText);
				IBMVSDesigner.WriteOutput(dataAdapter2.InsertCommand.CommandText);

				if (dataAdapter2.UpdateCommand == null || dataAdapter2.UpdateCommand.CommandText.Length == 0)
				{
					VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.DataView).TraceError, "save data : UpdateCommand is empty");
					VsaiDB2Trace.FncData(105, 5, "saveForExport: UpdateCommand is null");
					throw new Exception("saveData: UpdateCommand is empty");
				}
				VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.DataView).TraceError, "save data update command:" + dataAdapter2.UpdateCommand.CommandText);
				VsaiDB2Trace.FncData(105, 6, dataAdapter2.UpdateCommand.CommandText);
				IBMVSDesigner.WriteOutput(dataAdapter2.UpdateCommand.CommandText);

				if (dataAdapter2.DeleteCommand == null || dataAdapter2.DeleteCommand.CommandText.Length == 0)
				{
					VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.DataView).TraceError, "save data delete command: DeleteCommand is empty");
					VsaiDB2Trace.FncData(105, 7, "saveForExport: DeleteCommand is null");
					throw new Exception("saveData: DeleteCommand is empty");
				}
				IBMVSDesigner.WriteOutput(dataAdapter2.DeleteCommand.CommandText);
				VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.DataView).TraceError, "save data delete command:" + dataAdapter2.DeleteCommand.CommandText);
				VsaiDB2Trace.FncData(105, 8, dataAdapter2.DeleteCommand.CommandText);
				#endregion check data adapter commands

				#region get selected data
				//check the data table is null or is empty
				if (DT == null)
				{
					return false;
				}
				// GetChanges returns a separate table that holds only the added, modified and
				// deleted rows, or null when nothing changed.
				DT1 = DT.GetChanges();
				if (DT1 == null)
				{
					return false;
				}
				#endregion get selected data

				bool bDoUpdate = false;

				#region save same row
		
				try
				{
					int i1;
					//compare rows is needed;			
					int nColumnCount 
						= DT1.Columns.Count;
					// Only the last changed row is examined. It counts as empty when every one of
					// its columns is DBNull.
					DataRow drTmp
						= DT1.Rows[DT1.Rows.Count-1];
					for(i1=0;i1<nColumnCount;i1++)
					{
						if(drTmp[i1]==System.DBNull.Value)
						{
							continue;
						}
						else
						{
							bDoUpdate	= true; 
							break;
						}
					}                
				}
				catch
				{
					// Reading a deleted row's values throws, so a deleted last row lands here and
					// is treated as a row to save.
					bDoUpdate = true;
				}

				#endregion save same row

				if (!bDoUpdate)
				{
					// the last row is empty, remove it before saving
					try
					{
						// The empty row is deleted from both the change table and the grid table,
						// so it is never sent as an insert.
						DT1.Rows[DT1.Rows.Count-1].Delete();
						DT.Rows[DT.Rows.Count-1].Delete();
					}
					catch
					{
					}
					IBMVSDesigner.WriteOutput(strName);
					dataAdapter2.Update(DT1);
					// Accepting changes marks the grid rows as unchanged, so the next GetChanges
					// does not return them again.
					DT.AcceptChanges();
					try
					{
						gridControl.DataSource.AcceptChanges();
					}
					catch
					{
					}
				}

				IBMVSDesigner.WriteOutput(strName);
				dataAdapter2.Update(DT1);
				DT.AcceptChanges();
			}
			catch(Exception e)
			{
				#region error handler
				// Turns off the grid's error display before the error is shown in the output
				// window and in a message box.
				gridControl.Grid.ShowErrors = false;
				IBMVSDesigner.WriteOutput(CNLS.loadString("DATA_VIEW_ERROR_SAVE_CAPTION")+"\n\r"+e.Message+"["+IdentifierFormatter.FormatQualifiedName(DesignerData[2].ToString(), DesignerData[3].ToString(), null) +"]");
				MessageBox.Show(CNLS.loadString("DATA_VIEW_ERROR_SAVE_CAPTION")+"\n\r"+e.Message,CNLS.loadString("DATA_VIEW_ERROR_SAVE_CAPTION"));						

				// Each command that exists is logged so the failing SQL can be found in the trace.
				if(dataAdapter2!=null && dataAdapter2.InsertCommand != null)
				{
					VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.DataView).TraceError,"Insert Command :" + dataAdapter2.InsertCommand.CommandText);
					VsaiDB2Trace.FncData(105, 9, dataAdapter2.InsertCommand.CommandText);
				}
				if(dataAdapter2!=null && dataAdapter2.UpdateCommand != null)
				{
					VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.DataView).TraceError,"Update Command :" + dataAdapter2.UpdateCommand.CommandText);
					VsaiDB2Trace.FncData(105, 10, dataAdapter2.UpdateCommand.CommandText);
				}
				if(dataAdapter2!=null && dataAdapter2.DeleteCommand != null)
				{
					VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.DataView).TraceError,"Delete Command :" + dataAdapter2.DeleteCommand.CommandText);
					VsaiDB2Trace.FncData(105, 11, dataAdapter2.DeleteCommand.CommandText);
				}
				VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.DataView).TraceError,CNLS.loadString("DATA_VIEW_ERROR_SAVE_CAPTION") + "\n\r"+e.Message);
				VSTrace.ExitIf(VSTrace.GetTraceSwitch(VSComponent.DataView).TraceInfo);
				VsaiDB2Trace.FncData(105, 12, "DATA_VIEW_ERROR_SAVE_CAPTION"+"\n\r"+e.Message);
				VsaiDB2Trace.FncRetcode(105, 1);
				return false;
				#endregion error handler
			}

			// This is reached only when the try block finished without returning early.
			strName = CNLS.loadString("MSG_SAVE_TABLE_DATA_SUCCESS");
			strName = strName.Replace("%1", IdentifierFormatter.FormatQualifiedName(DesignerData[2].ToString(), DesignerData[3].ToString(), null));
			IBMVSDesigner.WriteOutput(strName);
			VSTrace.ExitIf(VSTrace.GetTraceSwitch(VSComponent.DataView).TraceInfo);
			VsaiDB2Trace.FncRetcode(105, 0);
			return true;		
		}

		/// <summary>
		/// Returns true with an empty string straight away when the connection supports the UNICODE
		/// feature. Otherwise it walks the grid columns that carry an "xmldatatype" extended
		/// property. For each one it looks for a filter condition row whose first cell matches the
		/// column name. The first match whose seventh cell is not DBNull sets str to that cell's
		/// text and returns true.
		/// </summary>
		private bool TryFindKeyColumn(out string str)
		{
			System.Data.DataTable dTblCondition;			
			DataTable dtbSelectedData;
			
			bool bRet = false;
			int nI;
			bool bFind = false;
			int nPos;

			#region for each column find out edited cell
			
			if(featureSupported)
			{
				str = "";
				return true;
			}
			dTblCondition 
				= FilterWidget.gridCondition.DataSource;
			dtbSelectedData 
				= gridControl.DataSource ;
			bRet	= false;
			nI = 0;
			str		= "";
			bFind	= false;
			nPos	= 0;
			
			for(nI=0;nI<dtbSelectedData.Columns.Count;nI++)
			{
				if(dtbSelectedData.Columns[nI].ExtendedProperties["xmldatatype"]==null)
				{
					continue;
				}
				
				for(nPos=0;nPos<dTblCondition.Rows.Count;nPos++)					
				{	                   
					if(dTblCondition.Rows[nPos][0].ToString()==dtbSelectedData.Columns[nI].ColumnName.ToString())

					{
						bFind = true;break;
					}
				}
				if(bFind == true)
				{
					if(dTblCondition.Rows[nPos][6]!=System.DBNull.Value)
					{
						bRet = true;
                        str = dTblCondition.Rows[nPos][6].ToString();                      
                        break;
                    }
					// The flag is reset so that a match without a value does not carry over to the
					// next column.
					bFind=false;
				}				
			}
			#endregion  for each column find out edited cell
			return bRet;
		}

		/// <summary>
		/// Finds the condition row whose first cell equals strColName and returns its seventh cell
		/// as str. When no row matches, nPos ends at Rows.Count, but the bFind check short-circuits
		/// before that row is read.
		/// </summary>
		private bool TryFindColumnSetting(out string str, string strColName)
		{
			System.Data.DataTable dTbl;			
			bool bRet = false;
			int nPos;
			bool bFind = false;
			dTbl = FilterWidget.gridCondition.DataSource;
			nPos = 0;
			str = "";
			bFind = false;
			
			for(nPos=0;nPos<dTbl.Rows.Count;nPos++)	
			{
				if(dTbl.Rows[nPos][0].ToString()==strColName)
				{
					bFind = true;
					break;
				}
			}
			if(bFind == true && dTbl.Rows[nPos][6]!=System.DBNull.Value)
			{
				bRet = true;
				str = dTbl.Rows[nPos][6].ToString();						
			}
			return bRet;			
		}
		#endregion "public methods for menu and tool bar handler"

	}
}
