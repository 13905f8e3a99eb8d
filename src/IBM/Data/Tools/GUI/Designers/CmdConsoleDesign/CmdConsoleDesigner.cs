/*
 * Runs the text typed after the console's last "=>" prompt as a script on the data connection
 * found in the hierarchy, and writes the outcome back into the same console view. GetDesignerViews
 * names the view to host, and GetDesignerToolBarItems adds a single execute button whose click
 * handler does the work. The handler reads the whole console text, adds a line break after it, and
 * inserts a message or aligned tables from the new line on. Each block ends in a fresh "=>"
 * prompt, so the next click again runs only the newest statement.
 */
namespace IBM.Data.Tools.GUI.Designers.CmdConsoleDesign
{
	using System;
	using System.Collections;
	using System.Windows.Forms;
	using System.Data;
	using System.IO;

	using IBM.Data.Tools.Extension.Common;
	using IBM.Data.Tools.Utilities.Common;
	using IBM.Data.Tools.Provider.Common;
	using IBM.Data.Tools.IBMObjects;

	public class CmdConsoleDesigner : IBMVSDesigner
	{
		public CmdConsoleDesigner() {}
		
		public override int IsDesignerDirty()
		{
			// Returns zero on every call, whatever has been typed into the console.
			return 0;
		}

		protected override ArrayList GetDesignerViews()
		{
			ArrayList listOfDesignerViews = new ArrayList();
		  
			try
			{
				VSTrace.EnterIf(VSTrace.GetTraceSwitch (VSComponent.VSEXTENSION_DESIGN).TraceInfo);
				string path = Path.Combine(ExtensionUtil.ToolsLocation, "LandaNex.dll");
				if (path == null || path == "")
				{
					VSTrace.WriteLineIf(VSTrace.GetTraceSwitch (VSComponent.VSEXTENSION_DESIGN).TraceError,
					  "GetDesignerViews"); 
					throw new Exception("GetDesignerViews : path is null");
				}
				// The two entries go in this order: the assembly path, then the full name of the
				// view type. The click handler later casts the first entry of ListOfDesignerViews
				// to CmdConsole.
				listOfDesignerViews.Add(path);
				listOfDesignerViews.Add(typeof(IBM.Data.Tools.GUI.Designers.CmdConsole).FullName);
				VSTrace.ExitIf(VSTrace.GetTraceSwitch (VSComponent.VSEXTENSION_DESIGN).TraceInfo);
			}
			catch (Exception e) 
			{
				VSTrace.WriteLineIf(VSTrace.GetTraceSwitch (VSComponent.VSEXTENSION_DESIGN).TraceError,
				  e.StackTrace ); 
			  throw e;
			}
			return listOfDesignerViews;
		}
		
		protected override ArrayList GetDesignerToolBarItems()
		{
			// The graphics instance must exist before the button image is read from it below.
			DB2DesignerGraphics.EnsureInstance();
			IBMVSDesignerToolBarItem Item1 = new IBMVSDesignerToolBarItem();
			if (Item1 == null)
			{
				VSTrace.WriteLineIf(VSTrace.GetTraceSwitch (VSComponent.VSEXTENSION_DESIGN).TraceError,
					"GetDesignerToolBarItems"); 
				throw new Exception("GetDesignerToolBarItems : Item1 is null");
			}
			Item1.ToolBarItemLabel = CNLS.loadString("BUTTON_EXECUTE");
			Item1.Enabled = true;
			Item1.ToolBarItemToolTip = CNLS.loadString("BUTTON_EXECUTE_TOOLTIP");
			// Clicking this only button runs CmdConsoleRunStatement_Click.
			Item1.OnToolBarItemClick += new IBMVSDesignerToolBarItem.ToolBarClickEventHandler(this.CmdConsoleRunStatement_Click);
			Item1.ToolBarItemImage = DB2DesignerGraphics.GetSqlExecuteImage();
			ArrayList listOfItems = new ArrayList();
			listOfItems.Add(Item1);


			return  listOfItems;
		}

		/// <summary>
		/// Each way out restores the cursor saved first, except the early return when no connection
		/// is found, which restores it itself.
		/// </summary>
		private void CmdConsoleRunStatement_Click (object sender, EventArgs e)
		{
			System.Windows.Forms.Cursor formerCursor = System.Windows.Forms.Cursor.Current; 
			string resultInfoString = "", errMsg;
			// iNewPos ends as the number of lines in the text, which is also the zero-based row
			// that the newline inserted below opens. For "=>a\n=>b" there is one '\n', so iNewPos
			// is 2, the last line is row 1, and output starts on row 2.
			int iNewPos = 1;
			bool tableShown = false;

			try
			{
				System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
				
				DataConn dc = this.getDataConnectionFromHierarchy();
				if (dc == null)
				{
					System.Windows.Forms.Cursor.Current = formerCursor;
					return;
				}

				string[] tempStrings;
				char[] stringSeparators = new char[] {'\n'};

				string beforeLastStatement =  ((CmdConsole)this.ListOfDesignerViews[0]).ActiveCodeView.GetText().ToString();
				DataSet tempDSet;
				
				DataSet[] returnDataSets;

				// figure out row to insert "\n" for the next statement
				int searchPos = 0;
				while ((searchPos = beforeLastStatement.IndexOf('\n', searchPos)) != -1)
				{
					iNewPos++;
					searchPos++;
				}

				// The last part after splitting on "=>" is everything after the final prompt,
				// including line breaks typed after it. With no prompt at all, the whole text is
				// run.
				tempStrings = beforeLastStatement.Split(new string[]{"=>"}, System.StringSplitOptions.None);
				
				// only using last section of string (to get last statement written)
				string lastStatement = tempStrings[tempStrings.Length-1];

				tempStrings = beforeLastStatement.Split(stringSeparators);
				// The newline goes at column sizeOfLast of the last row, which is the end of that
				// line, so results begin on a line of their own.
				int sizeOfLast = (tempStrings[tempStrings.Length-1]).Length;
				((CmdConsole)this.ListOfDesignerViews[0]).ActiveCodeView.InsertText("\n", 
					iNewPos-1, sizeOfLast);

				System.Collections.ArrayList listOfDataSetOrInt = dc.VsConnInst.ExecuteScript(
					lastStatement, IBM.Data.Tools.Provider.Common.VSTransactionOption.TransactionOnIfSuccess, out errMsg); 

				if (errMsg != null && errMsg.Length != 0)
				{
					// Each Remove cuts the text from its last ':' onward, so "A: B: C" becomes
					// "A". With fewer than two colons, LastIndexOf gives -1, Remove throws, and
					// the catch block writes the generic error text instead.
					errMsg = errMsg.Remove(errMsg.LastIndexOf(':'));
					errMsg = errMsg.Remove(errMsg.LastIndexOf(':'));
					if (errMsg.Length > 100)
					{
						// A long message is broken once, at the first space at or after index 100.
						// Without such a space it stays on one line.
						int breakPos = errMsg.IndexOf(' ', 100);
						if (breakPos != -1)
						{
							errMsg = errMsg.Insert(breakPos, "\n");
						}
					}
					resultInfoString = errMsg + "\n=>";
					LandaNex.Db2ConsoleNative.CmdConsoleSetDefaultColor(1);
					((CmdConsole)this.ListOfDesignerViews[0]).ActiveCodeView.InsertText(resultInfoString, 
						iNewPos, 0);
					LandaNex.Db2ConsoleNative.CmdConsoleSetDefaultColor(0);
					// Ctrl+End is sent as keystrokes to move the caret to the end of the text,
					// after the new prompt.
					System.Windows.Forms.SendKeys.Send("^{END}");
					System.Windows.Forms.Cursor.Current = formerCursor;
					return;
				}

				//because in the last statement there was no error. Hence no err message raised. However, the returns are
				// stored either in DataSet or int
				
				if(listOfDataSetOrInt.Count == 0)
				{
					// no valid statement to execute.
					resultInfoString = CNLS.loadString("MSG_COMMAND_SUCCESS") + "\n=>";
					LandaNex.Db2ConsoleNative.CmdConsoleSetDefaultColor(1);
					((CmdConsole)this.ListOfDesignerViews[0]).ActiveCodeView.InsertText(resultInfoString, 
						iNewPos, 0);
					LandaNex.Db2ConsoleNative.CmdConsoleSetDefaultColor(0);
					System.Windows.Forms.SendKeys.Send("^{END}");
					System.Windows.Forms.Cursor.Current = formerCursor;						
					return;
				}
				returnDataSets = new DataSet[listOfDataSetOrInt.Count];
				for(int i=0; i<listOfDataSetOrInt.Count; i++)
				{
					// Entries that are not DataSets leave their slot in returnDataSets null and
					// produce no output.
					tempDSet = listOfDataSetOrInt[i] as DataSet;
					if (tempDSet == null)
					{
						continue;
					}
					returnDataSets[i] = tempDSet;

					for (int table = 0; table < returnDataSets[i].Tables.Count; table++)
					{
						int[] columnLengths;

						// A SQLROWSAFFECTED table shows only the success message and prompt, and
						// its text replaces resultInfoString rather than adding to it.
						if (returnDataSets[i].Tables[table].TableName.ToString() == "SQLROWSAFFECTED")
						{
							resultInfoString = CNLS.loadString("MSG_COMMAND_SUCCESS") + "\n=>";
						}
						else
						{
							// With no rows, only the unpadded column names are listed before the
							// row count line.
							if (returnDataSets[i].Tables[table].Rows.Count == 0)
							{
								for (int column = 0; column < returnDataSets[i].Tables[table].Columns.Count; column++)
								{
									resultInfoString = resultInfoString + returnDataSets[i].Tables[table].Columns[column].ColumnName + "\t";
								}

								resultInfoString += "\n";
							}
							else
							{
								// Each width is the longest of the column name and every cell's
								// string form. A column "ID" holding "12345" gets width 5, so its
								// header becomes "ID" plus three spaces, then a tab.
								columnLengths = new int[returnDataSets[i].Tables[table].Columns.Count];
								for (int column = 0; column < returnDataSets[i].Tables[table].Columns.Count; column++)
								{
									columnLengths[column] = returnDataSets[i].Tables[table].Columns[column].ColumnName.Length;
									for (int row = 0; row < returnDataSets[i].Tables[table].Rows.Count; row++)
									{
										if (columnLengths[column] <
											returnDataSets[i].Tables[table].Rows[row][column].ToString().Length)
											columnLengths[column] = returnDataSets[i].Tables[table].Rows[row][column].ToString().Length;
									}//end for (rows in a column)

									resultInfoString += (returnDataSets[i].Tables[table].Columns[column].ColumnName).PadRight(
										columnLengths[column], ' ') + "\t";
								}//end for (column)

								resultInfoString += "\n";

								for (int row = 0; row < returnDataSets[i].Tables[table].Rows.Count; row++)
								{
									for (int column = 0; column < returnDataSets[i].Tables[table].Columns.Count; column++)
									{
										resultInfoString += returnDataSets[i].Tables[table].Rows[row][column].ToString().PadRight(
											columnLengths[column], ' ') + "\t";
									}
									resultInfoString += "\n";
								}
							}

							string[] noRowsS = new string[1];
							noRowsS[0] = (returnDataSets[i].Tables[table].Rows.Count).ToString();
							// Every non-rows-affected table ends with the row count and a fresh
							// "=>" prompt, which is kept for the first table only (see below).
							resultInfoString = resultInfoString + CNLS.loadString("MSG_COMMAND_SELECT", noRowsS) + "\n=>";
						}
					
						// Each table's text is inserted once, at the start of the line of the "=>"
						// prompt that the table before it ended with, without a prompt of its own:
						// the tables show in the order of their statements, each starting its own
						// line, and one prompt ends them.
						LandaNex.Db2ConsoleNative.CmdConsoleSetDefaultColor(1);
						// Dropping the last two characters removes the trailing "=>", so the text
						// ends in '\n'.
						if (tableShown)
							resultInfoString = resultInfoString.Remove(resultInfoString.Length - 2);
						((CmdConsole)this.ListOfDesignerViews[0]).ActiveCodeView.InsertText(resultInfoString, 
							iNewPos, 0);
						// Split gives one more part than there are '\n' characters, so iNewPos
						// moves down by the lines inserted. A header, two rows and the count line
						// add four, which leaves iNewPos on the row that holds the prompt.
						iNewPos += resultInfoString.Split('\n').Length - 1;
						tableShown = true;
						System.Windows.Forms.SendKeys.Send("^{END}");
						LandaNex.Db2ConsoleNative.CmdConsoleSetDefaultColor(0);
						// The text is cleared so that the next table, and the catch block, start
						// only from text not yet shown.
						resultInfoString = "";
					}
				}
			}
			catch(Exception myException)
			{
				// Once a table is shown, its prompt is still below iNewPos, so the error text gets
				// no prompt of its own.
				System.Windows.Forms.Cursor.Current = formerCursor;
				VSTrace.WriteLineIf(VSTrace.GetTraceSwitch (VSComponent.VSEXTENSION_DESIGN).TraceError, myException.StackTrace);
				// Text built for a table that was not shown yet comes ahead of the error message.
				resultInfoString += CNLS.loadString("CmdConsoleDesignerExecError") + (tableShown ? "\n" : "\n=>");
				LandaNex.Db2ConsoleNative.CmdConsoleSetDefaultColor(1);
				((CmdConsole)this.ListOfDesignerViews[0]).ActiveCodeView.InsertText(resultInfoString, 
					iNewPos, 0);
				LandaNex.Db2ConsoleNative.CmdConsoleSetDefaultColor(0);
				System.Windows.Forms.SendKeys.Send("^{END}");
				return;
			}
			// Reached only after a run that returned at least one result entry; the earlier
			// returns restore the cursor themselves.
			System.Windows.Forms.Cursor.Current = formerCursor;
		}
	}
}
