/*
 * Reads delimited text files into DataTables, and loads or saves the filter conditions kept for a
 * table or view. ReadFileLines returns the raw lines. ParseCsvToTable builds both columns and rows
 * from comma-separated lines. FillTableRows appends rows to a table whose columns already exist,
 * replacing XDS cells with the contents of the file they name. RefreshViewData reloads the grid
 * from the parent designer's UserData array, whose slots 0, 2, 3, 4 and 6 carry the result data,
 * two name strings, the command and the connection, and the filter pair stores the condition grid
 * through the connection's folder providers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Xsl;
using System.Data;

using IBM.Data.Tools.Provider.Common;
using IBM.Data.Tools.Widgets;


namespace IBM.Data.Tools.GUI.Designers.DataView
{
	/// <summary>
	/// MainDesignerView implementation for the data view designer
	/// </summary>
	public partial class DataViewMainView : IBMVSDesignerView 
	{
		/// <summary>
		/// Reads every line into memory, so an empty file gives an empty array. The finally block
		/// closes the reader even when reading throws, and the exception still reaches the caller.
		/// </summary>
		public string[] ReadFileLines(string sFilePath)
		{
			System.IO.StreamReader sr = null;
			ArrayList arrFileContent = new ArrayList();
			string[] sArrContents = null;
			try
			{
				sr = File.OpenText(sFilePath);
				string sLineContent = sr.ReadLine();
				while (sLineContent != null)
				{
					arrFileContent.Add(sLineContent);
					sLineContent = sr.ReadLine();
				}
			}
			finally
			{
				if (sr != null){sr.Close();}
			}
			sArrContents = new string[arrFileContent.Count];
			arrFileContent.CopyTo(sArrContents);
			return sArrContents;
		}

		/// <summary>
		/// Appends one row per line, skipping the first line when it holds column names. Cells are
		/// set by position, so dtCSV needs at least as many columns as the longest line has fields.
		/// A null table is replaced by a new one that has no columns.
		/// </summary>
		public DataTable FillTableRows(DataTable dtCSV, string[] sArrContents, char[] chSeperators, bool bIsColumnNameFirstRow)
		{
			int nStartLine = 0;

			if ( dtCSV == null )
				dtCSV = new DataTable();
			sArrContents[0].Split(chSeperators);
			if (bIsColumnNameFirstRow)
				nStartLine = 1;
			else
				nStartLine = 0;

			for (int nLineCount=nStartLine; nLineCount < sArrContents.Length; nLineCount++)
			{
				string strLineContents = sArrContents[nLineCount];
				string [] read_array = strLineContents.Split(chSeperators);
				DataRow dr = dtCSV.NewRow();

				for (int nColumn = 0; nColumn < read_array.Length; nColumn++)
				{
					// Blank or whitespace-only fields become DBNull rather than empty strings.
					if (read_array[nColumn].Trim() == "")
					{
						dr[nColumn] = DBNull.Value;
						continue;
					}

					// For a cell holding XDS markup, quotes are stripped so that CSV quoting does
					// not break the XML parse. The FIL attribute names a file that is resolved
					// against the import dialog's folder.
					if (read_array[nColumn].IndexOf("<XDS") >= 0)
					{
						try
						{
							XmlDocument xmlCell = new XmlDocument();
							xmlCell.XmlResolver = null;
							string sXml = read_array[nColumn];
							sXml = sXml.Replace("\"", "");
							xmlCell.LoadXml(sXml);
							if (xmlCell.InnerXml.Length > 0)
							{
								// the cell names a file that lies beside the imported file
								string sFileName = xmlCell.SelectSingleNode("XDS/@FIL").InnerText;
								FileInfo fiImport = new FileInfo(this.importFileDialog.FileName);
								string sDirectory = fiImport.DirectoryName;
								string sBaseDir = Path.GetFullPath(sDirectory);
								// The trailing separator stops a sibling folder sharing the same
								// prefix from passing the StartsWith test. It is the system's, as
								// GetFullPath writes the path compared with it.
								if (!sBaseDir.EndsWith(Path.DirectorySeparatorChar.ToString()))
									sBaseDir += Path.DirectorySeparatorChar;
								// For example, base C:\data\ with FIL ..\x.xml resolves to
								// C:\x.xml. That path fails the prefix test below, so the raw cell
								// text is kept.
								sFileName = Path.GetFullPath(sBaseDir + sFileName);
								if (sFileName.StartsWith(sBaseDir, StringComparison.OrdinalIgnoreCase))
								{
									xmlCell.Load(sFileName);
									dr[nColumn] = xmlCell.InnerXml;
								}
								else
									dr[nColumn] = read_array[nColumn];
							}
							else
								dr[nColumn] = read_array[nColumn];
						}
						catch
						{
							// A failure in parsing, in the FIL lookup or in loading leaves the
							// cell with its original text, so one bad cell does not stop the
							// import.
							dr[nColumn] = read_array[nColumn];
						}
					}
					else
						dr[nColumn] = read_array[nColumn];
				}

				dtCSV.Rows.Add(dr);
			}

			return dtCSV;
		}

		public DataTable ParseCsvToTable(string[] sArrContents, bool bIsColumnNameFirstRow)
		{
			int nCount = default(int);
			System.Text.RegularExpressions.Match match;//to hold the current comma seperated value
			DataRow dr;

			DataTable dtCSV = new DataTable();

			// Each match is one field, introduced by the start of the line or a comma. Group 1
			// takes a quoted field in which a doubled quote stands for one quote. Group 2 takes an
			// unquoted run without commas or quotes. For example, a,"b,""c""" gives a and b,"c".
			string strRegexPattern = "(?:^|,)(?:\"((?>[^\"]+|\"\")*)\"|([^\",]*))";

			Regex objregexPattern = new Regex(strRegexPattern);
			for (int i=0; i < sArrContents.Length; i++)
			{
				match = objregexPattern.Match(sArrContents[i]);
				dr = dtCSV.NewRow();
				nCount = 0;
				while (match.Success)
				{
					string strValue;
					if (match.Groups[1].Success) //if quotes used
					{
						strValue = match.Groups[1].Value.Replace("\"\"", "\"");
					}
					else
					{
						strValue = match.Groups[2].Value;
					}

					// The first line fixes the column count. With headers, its fields name the
					// columns and it adds no row. Without headers, each field adds an unnamed
					// column and is stored in it, and a later line with more fields throws on
					// dr[nCount].
					if (i == 0)
					{
						if (bIsColumnNameFirstRow) //first row of the csv holds the column names
						{
							dtCSV.Columns.Add(strValue);
						}
						else
						{
							dtCSV.Columns.Add();
							dr[nCount] = strValue;
						}
					}
					else
					{
						dr[nCount] = strValue;
					}
					nCount++;
					match = match.NextMatch();
				}

				if (i != 0 || !bIsColumnNameFirstRow)
					dtCSV.Rows.Add(dr);

			}
			return dtCSV;
		}

		/// <summary>
		/// Slot 0 holds either a single DataTable or a DataSet. A DataSet with several tables
		/// disables the filter and shows one section per result set. A null or empty DataSet leaves
		/// the grid cleared.
		/// </summary>
		public override void RefreshViewData()
		{
			this.DesignerData = this.ParentDesigner.UserData;
			// Refresh runs the routine as this run did.
			this.command = this.DesignerData[4] as VSCommand;
			this.FilterWidget.Statement = RoutineStatement(this.command);
			DataFilterWidget.OBJECT_TYPE eObjType = DataFilterWidget.OBJECT_TYPE.PROCEDURE;
			this.gridControl.ClearAll();
			if (this.DesignerData[0].GetType().Name.Equals("DataTable"))
			{
				System.Data.DataTable oDataTable = this.DesignerData[0] as System.Data.DataTable;
				this.RetrieveData(oDataTable, eObjType, this.DesignerData[2].ToString(), this.DesignerData[3].ToString());
				this.gridControl.Grid.Refresh();
				return;
			}
			System.Data.DataSet dsGrdObject = this.DesignerData[0] as System.Data.DataSet;
			if (dsGrdObject == null || dsGrdObject.Tables.Count == 0)
				return;
			if (dsGrdObject.Tables.Count < 2)
			{
				this.RetrieveData(dsGrdObject.Tables[0], eObjType, this.DesignerData[2].ToString(), this.DesignerData[3].ToString());
			}
			else
			{
				this.FilterWidget.Disable();
				this.SetupMultipleResultSections(dsGrdObject, this.DesignerData[2].ToString(), this.DesignerData[3].ToString());
			}
		}
		
		private void SaveFilterOptions()
		{
			object[] designArgs = this.ParentDesigner.UserData;
			VSConnection conn = designArgs[6] as VSConnection;
			MemoryStream sw = new System.IO.MemoryStream();
			// WriteSchema keeps the column definitions, so LoadFilterOptionsTable can rebuild the
			// table by reading into an empty DataTable.
			this.FilterWidget.gridCondition.DataSource.WriteXml(sw, XmlWriteMode.WriteSchema);
			string sConditions = "";
			sConditions = Encoding.UTF8.GetString(sw.ToArray());
			// Only tables and views get their conditions stored, keyed by slots 2 and 3 of the
			// designer arguments. Any other object type saves nothing.
			if (this.FilterWidget.ObjectType == IBM.Data.Tools.Widgets.DataFilterWidget.OBJECT_TYPE.TABLE)
			{
				((IBM.Data.Tools.Provider.Common.VSDbProviderObjectBase) conn.TablesFolderProvider).SetOptions(designArgs[2].ToString(), designArgs[3].ToString(), "<OPTIONS>" + "<OPTION>" + "<![CDATA[" + sConditions + "]]>" + "</OPTION>" + "</OPTIONS>");
			}
			if (this.FilterWidget.ObjectType == IBM.Data.Tools.Widgets.DataFilterWidget.OBJECT_TYPE.VIEW)
			{
				((IBM.Data.Tools.Provider.Common.VSDbProviderObjectBase) conn.ViewsFolderProvider).SetOptions(designArgs[2].ToString(), designArgs[3].ToString(), "<OPTIONS>" + "<OPTION>" + "<![CDATA[" + sConditions + "]]>" + "</OPTION>" + "</OPTIONS>");
			}
		}

		/// <summary>
		/// Prepends an XML declaration to the stored options text before LoadFilterOptionsTable
		/// parses it.
		/// </summary>
		private string WrapWithXmlHeader(string sInXML)
		{
			string sOutXML = "<?xml version=\"1.0\" encoding=\"UTF-16\"?>\r\n";
			sOutXML += sInXML;
			return sOutXML;
		}

		/// <summary>
		/// Returns null when nothing is stored, when the object is neither a table nor a view, or
		/// when any step throws. Callers must treat null as having no saved conditions.
		/// </summary>
		private DataTable LoadFilterOptionsTable()
		{
			object[] designArgs = this.ParentDesigner.UserData;
			VSConnection conn = designArgs[6] as VSConnection;
			DataTable dtConditions = null;
			try
			{
				string sSessionOptions = "";
				if (this.FilterWidget.ObjectType == IBM.Data.Tools.Widgets.DataFilterWidget.OBJECT_TYPE.TABLE)
				{
					sSessionOptions = ((IBM.Data.Tools.Provider.Common.VSDbProviderObjectBase) conn.TablesFolderProvider).GetOptions(designArgs[2].ToString(), designArgs[3].ToString());
				}
				else if (this.FilterWidget.ObjectType == IBM.Data.Tools.Widgets.DataFilterWidget.OBJECT_TYPE.VIEW)
				{
					sSessionOptions = ((IBM.Data.Tools.Provider.Common.VSDbProviderObjectBase) conn.ViewsFolderProvider).GetOptions(designArgs[2].ToString(), designArgs[3].ToString());
				}

				if (sSessionOptions == null || sSessionOptions.Trim().Length == 0)
					return null;

				XmlDocument xml = new System.Xml.XmlDocument();
				sSessionOptions = this.WrapWithXmlHeader(sSessionOptions);
				xml.LoadXml(sSessionOptions);
				// Because SaveFilterOptions wrapped the conditions in CDATA, the option's
				// InnerText is the schema-bearing XML itself.
				string sConditions = xml.SelectSingleNode("OPTIONS/OPTION").InnerText;
				if (sConditions == null || sConditions.Trim().Length == 0)
					return null;

				StringReader srConditionsXMLRead = new StringReader(sConditions);
				if (srConditionsXMLRead == null)
					return null;

				dtConditions = new System.Data.DataTable();
				// ReadXml relies on the inline schema written by SaveFilterOptions to define the
				// columns of the new table.
				dtConditions.ReadXml(srConditionsXMLRead);
			}
			catch
			{
				return null;
			}
			return dtConditions;
		}
	} // DataViewMainView
} // IBM.Data.Tools.GUI.Designers.DataView
