using System;
using System.IO;
using System.Xml;
using System.Data;
using System.Windows.Forms;
using IBM.Data.Tools.Utilities.Common;
using IBM.Data.Tools.Widgets;
using IBM.Data.Tools.IBMObjects;
using IBM.Data.Tools.GUI.Designers;
using IBM.Data.Tools.db2vcmui.nongui.utilities;

namespace IBM.Data.Tools.GUI.Designers.DataView
{
	public partial class DataViewMainView : IBMVSDesignerView
	{
		/// <summary>
		/// Data column i sits at grid column i + Cols.Fixed, so the fixed columns are skipped. A
		/// DBNull cell becomes null, with its column set to allow nulls first. A failure on one
		/// cell is ignored and the loop goes on.
		/// </summary>
		private void ClearRowCells(int rowindex)
		{
			for(int i = 0; i < gridControl.DataSource.Columns.Count; i++)
			{
				try
				{
					if( gridControl.Grid[rowindex, i + gridControl.Grid.Cols.Fixed] == System.DBNull.Value )
					{
						gridControl.DataSource.Columns[i].AllowDBNull = true;
						gridControl.Grid[rowindex, i + gridControl.Grid.Cols.Fixed] = null;
					}
				}
				catch(Exception e){}
			}
		}

		/// <summary>
		/// Returns false on cancel, on a missing path or on any exception, and true otherwise, even
		/// when the file name is blank and nothing is written.
		/// </summary>
		public bool ExportTable()
		{
			bool isSuccess = true;
			bool pathExists = false;
			// UserData must hold at least four items: items 2 and 3 form the qualified name in the
			// start and success messages.
			object[] dataConnInfo = ParentDesigner.UserData;
			string msg = "";
			try
			{
				saveFileDialog.Filter = CNLS.loadString( "DATA_FILTER_STRING" );
				saveFileDialog.AddExtension = true;

				msg = CNLS.loadString( "MSG_EXPORT_TABLE" );
				msg = msg.Replace( "%1", IdentifierFormatter.FormatQualifiedName( dataConnInfo[2].ToString(), dataConnInfo[3].ToString(), null ) );
				IBMVSDesigner.WriteOutput( msg );

				DialogResult fpRetVal = saveFileDialog.ShowDialog();
				if (fpRetVal.Equals(System.Windows.Forms.DialogResult.Cancel))
				{
					// Export cancelled by the user.
					msg = CNLS.loadString( "MSG_EXPORT_CANCELED" );
					IBMVSDesigner.WriteOutput( msg );
					isSuccess = false;
					return isSuccess;
				}

				pathExists = saveFileDialog.CheckPathExists;

				if( !pathExists )
				{
					isSuccess = false;
					saveFileDialog.FileName = "";
					IBMVSDesigner.WriteOutput( CNLS.loadString( "DATA_VIEW_ERROR_EXPORT_CAPTION" )+ ":" +
						CNLS.loadString( "DATA_VIEW_ERROR_EXPORT_PATH" ) );
					MessageBox.Show( CNLS.loadString( "DATA_VIEW_ERROR_EXPORT_PATH" ), 
						CNLS.loadString( "DATA_VIEW_ERROR_EXPORT_CAPTION" ) );
					return isSuccess;
				}

				if( saveFileDialog.FileName.Trim().Length > 0 )
				{
					// FilterIndex counts from 1 and must follow the entries of DATA_FILTER_STRING:
					// 2 writes commas, 3 writes pipes, any other index writes HTML.
					if (saveFileDialog.FilterIndex == 2)
					{
						// The delimited branches return here, so MSG_EXPORT_SUCCESS is written
						// only after the HTML export or a blank file name.
						WriteDelimitedFile( gridControl.DataSource, saveFileDialog.FileName.Trim(), "," );
						isSuccess = true;
						return isSuccess;
					}
					else if (saveFileDialog.FilterIndex == 3)
					{
						WriteDelimitedFile( gridControl.DataSource, saveFileDialog.FileName.Trim(), "|" );
						isSuccess = true;
						return isSuccess;
					}
					else
					{	
						gridControl.SaveToFile( saveFileDialog.FileName.Trim(), GridControlWidget.FILE_FORMAT.HTML);
					}
				}

			}
			catch(Exception e)
			{
				IBMVSDesigner.WriteOutput( CNLS.loadString( "DATA_VIEW_ERROR_EXPORT_CAPTION" )+ "\n\r" + e.Message );
				MessageBox.Show( CNLS.loadString( "DATA_VIEW_ERROR_EXPORT_CAPTION" )+ "\n\r" + e.Message , 
					CNLS.loadString( "DATA_VIEW_ERROR_EXPORT_CAPTION" ) );
				isSuccess = false;
			}

			if( isSuccess )
			{
				msg = CNLS.loadString( "MSG_EXPORT_SUCCESS" );
				msg = msg.Replace( "%1", IdentifierFormatter.FormatQualifiedName( dataConnInfo[2].ToString(), dataConnInfo[3].ToString(), null ) );
				IBMVSDesigner.WriteOutput( msg );
			}
			return isSuccess;
		}

		/// <summary>
		/// Writes one line per row, with the values joined by columnSeperator. Errors propagate to
		/// the caller.
		/// </summary>
		private void WriteDelimitedFile(DataTable dt, string filename, string columnSeperator )
		{
			DataRow dr = null;
			DataColumn dcol = null;

			StreamWriter sw = null;
			try
			{
				XmlDocument xmlDoc = null;
				sw = new StreamWriter( filename );
				string colData = "";
				System.Text.StringBuilder currRow = new System.Text.StringBuilder();
				int fileCounter = 0;
				foreach( DataRow dataRow in dt.Rows )			
				{
					dr = dataRow;
					colData = "";
					currRow = new System.Text.StringBuilder();
					fileCounter++;
					
					// a delimited row.
					foreach( DataColumn dc in dt.Columns )
					{
						dcol = dc;
						if( dcol.ExtendedProperties["xmldatatype"] != null )
						{
							// xmldatatype exists.
							try
							{
								if( dr[dcol.ColumnName].ToString().Length > 0 )
								{
									xmlDoc = new XmlDocument();
									// With no resolver, LoadXml fetches no external DTDs or
									// entities.
									xmlDoc.XmlResolver = null;
									xmlDoc.LoadXml( dr[dcol.ColumnName].ToString() );
									if( xmlDoc.InnerXml.Length > 0 )
									{
										// write to an XML file.
										string existingXds = "<XDS FIL='";
										FileInfo existingFile = new FileInfo( filename );
										// A non-empty XML value goes to its own file, named after
										// the export file, the 1-based row and the column ordinal.
										// For example, row 3, ordinal 2 of export.csv goes to
										// export.csv.3.2.xml. The cell then holds a quoted XDS tag
										// naming that file.
										existingXds += existingFile.Name + "." + fileCounter.ToString() + "." + dcol.Ordinal + ".xml'/>";
										currRow.Append( colData ).Append( "\"" + existingXds + "\"" );
										xmlDoc.Save( existingFile.FullName + "."+fileCounter + "." + dcol.Ordinal + ".xml" );
									}
									else
									{
										currRow.Append( colData ).Append( dr[dcol.ColumnName] );
									}
								}
								else
								{
									currRow.Append( colData ).Append( dr[dcol.ColumnName] );
								}
							}
							catch
							{
								// Text that does not parse as XML is written as it stands.
								currRow.Append( colData ).Append( dr[dcol.ColumnName] );
							}
						}
						else
						{
							// Normal write out.
							currRow.Append( colData ).Append( dr[dcol.ColumnName] );
						}
						// colData is empty before the first column and the separator after it, so
						// separators fall only between values.
						colData = columnSeperator;
					}
					sw.WriteLine( currRow.ToString() );
				}
			}
			finally
			{
				// The writer is closed even when a row fails, and the lines written so far stay in
				// the file.
				if( sw != null )
					sw.Close();
			}
		}

		/// <summary>
		/// Gives an empty string when there is no connection, when no document is made, or when
		/// anything throws.
		/// </summary>
		private string GetDataConnectionXml()
		{
			DataConn dbConnection = null;
			XmlDocument xDoc = null;
			string XMLContent = "";
			try
			{
				dbConnection = ParentDesigner.getDataConnectionFromHierarchy();
				if( dbConnection != null )
				{
					xDoc = XmlObjectUtil.CreateXmlDocument( dbConnection );
					if( xDoc != null)
					{
						XMLContent = xDoc.InnerXml;
					}
				}
			}
			catch
			{
			}
			return XMLContent;
		}
	}
}
