/*
 * Sets up and labels the data view designer from the object array that its parent designer passes
 * as UserData. The array's slots hold the loaded table, the object kind, the schema and object
 * name, the command, and further key and view data. InitializeWidgets reads that array and either
 * binds a table through RetrieveData or leaves procedure output read-only; it also wires the
 * filter widget to the grid. NLSize then labels the controls and uses the same array to decide
 * whether a table has a key. Row events on the bound table queue one deferred dirty check at a
 * time. SetupMultipleResultSections lays out several procedure results in one grid, and
 * RoutineStatement builds the statement that runs a routine again.
 */
using System;
using System.Data;
using System.Drawing;
using C1.Win.C1FlexGrid;
using System.Windows.Forms;
using System.ComponentModel;
using IBM.Data.Tools.Widgets;
using IBM.Data.Tools.Utilities.Common;
using IBM.Data.Tools.Provider.Common;

namespace IBM.Data.Tools.GUI.Designers.DataView
{
	public partial class DataViewMainView : IBMVSDesignerView
	{
		#region Methods

		/// <summary>
		/// Reads the UserData slots by fixed position, so the array order is a precondition: slot 0
		/// must not be null, and slots 1 to 4 are read unconditionally.
		/// </summary>
		protected override void InitializeWidgets(IBMVSWidgetManager container, string caption)
		{
			DesignerData = this.ParentDesigner.UserData;
			VSTrace.EnterIf(VSTrace.GetTraceSwitch(VSComponent.DataView).TraceInfo);
			if (DesignerData == null)
			{
				VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.BaseDesigners).TraceError, "InitializeTheChildren: this.ParentDesigner.UserData is null");
				throw new Exception("InitializeTheChildren: this.ParentDesigner.UserData is null");
			}

			// Starts at the enum's default value; any kind other than "TABLE" switches it to
			// PROCEDURE_RESULT_SET, so "PROC" and every other kind load as a procedure result set.
			DataFilterWidget.OBJECT_TYPE objType = new DataFilterWidget.OBJECT_TYPE();

			if (!DesignerData[1].ToString().Equals("TABLE"))
			{
				objType = DataFilterWidget.OBJECT_TYPE.PROCEDURE_RESULT_SET;
			}

			this.command = DesignerData[4] as IBM.Data.Tools.Provider.Common.VSCommand;

			// Compares the runtime type's simple name, so a class derived from DataTable is not
			// bound here.
			if (DesignerData[0].GetType().Name.Equals("DataTable"))
			{
				DataTable dt = DesignerData[0] as DataTable;

				RetrieveData(dt, objType, DesignerData[2].ToString(), DesignerData[3].ToString());
			}

			// Procedure output is shown read-only, with import disabled and cell errors visible;
			// Refresh runs the procedure again.
			if (DesignerData[1].ToString().Equals("PROC"))
			{
				FilterWidget.Statement = RoutineStatement(command);
				IBMVSDesignerToolBarImp.TempToolbarEnabled(this.ParentDesigner, CNLS.loadString("IMPORT_DATA_TOOLBAR_LABEL"), false);
				gridControl.ReadOnly = true;
				gridControl.AllowAddNew = false;
				gridControl.Grid.ShowErrors = true;
			}
			else
			{
				gridControl.ReadOnly = false;
				gridControl.AllowAddNew = true;
			}

			this.OnActivateHandler += new IBMVSDesignerCore.ActivateDesignerEventHandler(this.UpdateToolbarState);
			VSTrace.ExitIf(VSTrace.GetTraceSwitch(VSComponent.DataView).TraceInfo);

			gridControl.ExpandInitially = true;
			FilterWidget.DataConnectionXML = GetDataConnectionXml();

			IBM.Data.Tools.GUI.Designers.DB2DesignerGraphics.EnsureInstance();
			this.ToolbarActivateImage = IBM.Data.Tools.GUI.Designers.DB2DesignerGraphics.GetRefreshDataImage();

			// Copies the first image in the list and makes the colour at pixel (1, 1) transparent,
			// so that background colour does not show on the cell buttons.
			Bitmap b = new Bitmap(imageList.Images[0]);
			b.MakeTransparent(b.GetPixel(1, 1));
			gridControl.Grid.CellButtonImage = (Image)b;
			FilterWidget.ExpandInitially = true;
		}

		/// <include file='Doc/ClassMethod_.xml' path='Class[@name="DataViewMainView"]/Method[@name="NLSize"]/*' />
		public override void NLSize()
		{
			// Rereads UserData, with the same slot layout as InitializeWidgets.
			DesignerData = this.ParentDesigner.UserData;

			// The loaded strings carry a parenthesized mnemonic such as "(&N)", which is removed
			// from the button text.
			dataView.CommandButtons.CancelButton.Text = CNLS.loadString("BUTTON_CANCEL").Replace("(&N)", "");
			dataView.CommandButtons.DeleteButton.Text = CNLS.loadString("BUTTON_DELETE");
			dataView.CommandButtons.UpdateButton.Text = CNLS.loadString("BUTTON_UPDATE");
			dataView.CommandButtons.RefreshButton.Text = CNLS.loadString("BUTTON_REFRESH");
			dataView.CommandButtons.ImportButton.Text = CNLS.loadString("BUTTON_IMPORT").Replace("(&P)", "");
			dataView.CommandButtons.ExportButton.Text = CNLS.loadString("BUTTON_EXPORT").Replace("(&X)", "");
			dataView.TitleCaption = CNLS.loadString("DATA_VIEW_RESULT_SECTION_LABEL");

			FilterWidget.TitleCaption = CNLS.loadString("DATA_VIEW_FILTER_OPTION_LABEL");

			this.DesignerTitle = CNLS.loadString("DATA_VIEW_TITLE");

			if (DesignerData[1].ToString().Equals("PROC"))
			{
				// For a procedure P in schema S, the title becomes "S.P[" followed by the
				// localized designer title and "]".
				this.DesignerTitle = DesignerData[2].ToString() + "." + DesignerData[3].ToString() + "[" + CNLS.loadString("DATA_VIEW_TITLE") + "]";
			}

			bool isView = false;
			// Only an array with eleven slots can mark the object as a view; a shorter array
			// counts as a table.
			if (DesignerData.Length == 11 && DesignerData[10].ToString() == "VIEW")
			{
				isView = true;
			}

			if (FilterWidget.ObjectType != DataFilterWidget.OBJECT_TYPE.TABLE) return;
			if (isView) return;

			DataTable dtColumn = DesignerData[0] as DataTable;
			if (dtColumn == null) return;

			// HasErrors is set when a unique column or a primary key part is found, and stays true
			// if RetrieveData already set it. The notice at the end is appended only when none of
			// the three checks finds one.
			for (int i = 0; i < dtColumn.Columns.Count; i++)
			{
				if (dtColumn.Columns[i].Unique)
				{
					HasErrors = true;
					break;
				}
			}

			DataTable original = null;
			DataSet originalSet = DesignerData[7] as DataSet;
			if (originalSet != null)
			{
				original = originalSet.Tables[0];
			}

			if (original != null)
			{
				for (int j = 0; j < dtColumn.Columns.Count; j++)
				{
					try
					{
						// The indexer returns null for a column the original table lacks, and the
						// resulting exception is caught inside the loop, so the check moves on to
						// the next column.
						if (original.Columns[dtColumn.Columns[j].ColumnName].Unique)
						{
							HasErrors = true;
							break;
						}
					}
					catch
					{
						//unique not supported
					}
				}
			}

			if (HasErrors) return;

			DataTable keyTable = null;
			try
			{
				// An array shorter than ten slots throws here and leaves keyTable null.
				keyTable = DesignerData[9] as DataTable;
			}
			catch
			{
			}

			try
			{
				if (keyTable != null)
				{
					for (int j = 0; j < keyTable.Rows.Count; j++)
					{
						// DBNull passes this test, but its empty text fails to parse and the row
						// is skipped; a missing KEYSEQ column throws to the outer catch and ends
						// the scan. A KEYSEQ of 0 is not a key part; 1 or more is.
						if (keyTable.Rows[j]["KEYSEQ"] != null)
						{
							long key = -1;

							try
							{
								key = Int64.Parse(keyTable.Rows[j]["KEYSEQ"].ToString());
								if (key > 0)
								{
									HasErrors = true;
									break;
								}
							}
							catch
							{
								continue;
							}
						}
					}
				}
			}
			catch
			{
			}

			if (HasErrors) return;

			this.dataView.TitleCaption += " (This table does not contain primary key. UPDATE and DELETE actions are not supported.)";
		}

		internal void FinishGridEditing()
		{
			try
			{
				// Exceptions from the grid are swallowed, so a caller is never stopped by a failed
				// commit of the open cell.
				gridControl.Grid.FinishEditing();
			}
			catch
			{
			}
		}

		public override void ApplyAccessibility()
		{
			// Removes every "&" mnemonic marker, so screen readers get the name without it.
			gridControl.Grid.AccessibleName = CNLS.loadString("DATA_VIEW_DATA_GRID").Replace("&", "");
			gridControl.Grid.AccessibleDescription = CNLS.loadString("DATA_VIEW_DATA_GRID").Replace("&", "");
			FilterWidget.gridCondition.Grid.AccessibleName = CNLS.loadString("DATA_FILTER_GRID").Replace("&", "");
			FilterWidget.gridCondition.Grid.AccessibleDescription = CNLS.loadString("DATA_FILTER_GRID").Replace("&", "");

			dataView.CommandButtons.CancelButton.AccessibleDescription = CNLS.loadString("BUTTON_CANCEL");
			dataView.CommandButtons.CancelButton.AccessibleName = CNLS.loadString("BUTTON_CANCEL");
			dataView.CommandButtons.UpdateButton.AccessibleName = CNLS.loadString("BUTTON_UPDATE");
			dataView.CommandButtons.UpdateButton.AccessibleDescription = CNLS.loadString("BUTTON_UPDATE");
			dataView.CommandButtons.RefreshButton.AccessibleName = CNLS.loadString("BUTTON_REFRESH");
			dataView.CommandButtons.RefreshButton.AccessibleDescription = CNLS.loadString("BUTTON_REFRESH");
			dataView.CommandButtons.DeleteButton.AccessibleName = CNLS.loadString("BUTTON_DELETE");
			dataView.CommandButtons.DeleteButton.AccessibleDescription = CNLS.loadString("BUTTON_DELETE");
			dataView.CommandButtons.ImportButton.AccessibleName = CNLS.loadString("BUTTON_IMPORT");
			dataView.CommandButtons.ImportButton.AccessibleDescription = CNLS.loadString("BUTTON_IMPORT");
			dataView.CommandButtons.ExportButton.AccessibleName = CNLS.loadString("BUTTON_EXPORT");
			dataView.CommandButtons.ExportButton.AccessibleDescription = CNLS.loadString("BUTTON_EXPORT");
		}

		#endregion Methods

		#region Events

		private void OnDataRowChanged(object sender, DataRowChangeEventArgs e)
		{
			// A new row is invalidated so the grid repaints to show it.
			if (e.Action == DataRowAction.Add)
			{
				this.gridControl.Grid.Invalidate();
			}
			// An edited, added or deleted row turns Update and Cancel on through the designer's
			// dirty check, also for the table a Refresh binds. The check runs once the grid has
			// moved on, and once for the rows an import adds together.
			if ((e.Action == DataRowAction.Add || e.Action == DataRowAction.Change || e.Action == DataRowAction.Delete) && IsHandleCreated && !dirtyCheckQueued)
			{
				dirtyCheckQueued = true;
				// The flag is cleared before the check runs, so a change made during the check
				// queues another one. Without a window handle BeginInvoke cannot be used, and no
				// check is queued.
				BeginInvoke(new MethodInvoker(delegate { dirtyCheckQueued = false; ParentDesigner.IsDesignerDirty(); }));
			}
		}

		/// <summary>
		/// True from the moment a dirty check is queued until it starts, so a burst of row events
		/// posts a single check.
		/// </summary>
		private bool dirtyCheckQueued = false;

		/// <summary>
		/// Readies a table for the grid to bind, on open and on each Refresh: its changed, added
		/// and deleted rows run the dirty check, which compares case-sensitively; set before
		/// binding, its later set changes nothing, so it does not reset the grid's rows under the
		/// cell being edited.
		/// </summary>
		private void WatchRows(DataTable data)
		{
			data.RowChanged += new DataRowChangeEventHandler(this.OnDataRowChanged);
			// Deletions arrive through RowDeleted with the Delete action, which the handler also
			// counts as a change.
			data.RowDeleted += new DataRowChangeEventHandler(this.OnDataRowChanged);
			data.CaseSensitive = true;
		}

		private void OnOwnerDrawCell(object sender, OwnerDrawCellEventArgs e)
		{
		}

		#endregion Events

		/// <summary>
		/// Binds a loaded table to the grid and the filter widget. Any failure, including the
		/// schema and name checks below, is shown in a message box rather than thrown.
		/// </summary>
		private void RetrieveData(DataTable data, DataFilterWidget.OBJECT_TYPE objType, string schemaName, string tableName)
		{
			DataSet ds;
			try
			{
				ds = null;
				VSTrace.EnterIf(VSTrace.GetTraceSwitch(VSComponent.DataView).TraceInfo);
				WatchRows(data);

				this.gridControl.DataSource = data;
				this.gridControl.Grid.ExtendLastCol = false;

				// A table outside any DataSet is put into a new one.
				if (data.DataSet == null)
				{
					ds = new DataSet();
					ds.Tables.Add(gridControl.DataSource);
				}

				try
				{
					// Data column n sets the width of grid column n + 1, since grid column 0 is
					// not a data column. Columns with an "xmldatatype" property get a width of
					// 150, and a mismatch between the two column counts is ignored.
					int gridColNr = 1;
					foreach (DataColumn column in data.Columns)
					{
						if (column.ExtendedProperties["xmldatatype"] != null)
						{
							gridControl.Grid.Cols[gridColNr].Width = 150;
						}
						++gridColNr;
					}
				}
				catch
				{
				}

				// These checks run after the grid is bound, so a blank schema or name leaves the
				// data shown but the filter widget unset.
				if (schemaName == null || schemaName.Trim().Length == 0)
				{
					VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.BaseDesigners).TraceError, "RetrieveData: schemaName is null");
					throw new Exception("RetrieveData: schemaName is null");
				}

				if (tableName == null || tableName.Trim().Length == 0)
				{
					VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.BaseDesigners).TraceError, "RetrieveData: tableName is null");
					throw new Exception("RetrieveData: tablName is null");
				}

				// Marks the loaded rows unchanged so they are not pending updates. The Commit
				// events this raises are ignored by OnDataRowChanged, and OnRowChanged and
				// OnColumnChanged are attached only afterwards.
				data.AcceptChanges();
				FilterWidget.Table = data;
				FilterWidget.DataWidget = gridControl;

				FilterWidget.ObjectSchemaName = schemaName;
				FilterWidget.ObjectName = tableName;
				gridControl.DataSource.RowChanging += new DataRowChangeEventHandler(OnRowChanged);
				gridControl.DataSource.RowChanged += new DataRowChangeEventHandler(OnRowChanged);
				gridControl.DataSource.ColumnChanging += new DataColumnChangeEventHandler(OnColumnChanged);
				gridControl.DataSource.ColumnChanged += new DataColumnChangeEventHandler(OnColumnChanged);
				FilterWidget.ObjectType = objType;

				if (objType == DataFilterWidget.OBJECT_TYPE.PROCEDURE_RESULT_SET)
				{
					IBMVSDesignerToolBarImp.TempToolbarEnabled(this.ParentDesigner, CNLS.loadString("IMPORT_DATA_TOOLBAR_LABEL"), false);
				}

				// Uses the same rule as NLSize's first check: any unique column sets HasErrors.
				if (objType == DataFilterWidget.OBJECT_TYPE.TABLE)
				{
					for (int i = 0; i < data.Columns.Count; i++)
					{
						if (data.Columns[i].Unique)
						{
							HasErrors = true;
						}
					}
				}

				try
				{
					// Copies saved filter options into the filter grid's table cell by cell, by
					// position. A row or column the grid table lacks throws and stops the copy,
					// keeping the cells copied before it.
					DataTable result = LoadFilterOptionsTable();
					DataTable original = FilterWidget.gridCondition.DataSource;

					if (result != null)
					{
						for (int j = 0; j < result.Rows.Count; j++)
						{
							for (int k = 0; k < result.Columns.Count; k++)
							{
								original.Rows[j][k] = result.Rows[j][k];
							}
						}
					}
				}
				catch { } // some columns might not be found.

				VSTrace.ExitIf(VSTrace.GetTraceSwitch(VSComponent.DataView).TraceInfo);
				FocusGrid();
			}

			catch (Exception e)
			{
				MessageBox.Show(IBM.Data.Tools.Utilities.Common.CNLS.loadString("DATA_VIEW_ERROR_CAPTION") + '\n' + '\r' + e.ToString(), CNLS.loadString("DATA_VIEW_ERROR_CAPTION"));
			}
		}

		/// <summary>
		/// Replaces the grid contents with one section per non-empty table of a procedure's
		/// results, and turns export and import off.
		/// </summary>
		private void SetupMultipleResultSections(DataSet newData, string schemaName, string procedureName)
		{
			try
			{
				object outparam = null;

				gridControl.ClearAll();

				VSTrace.EnterIf(VSTrace.GetTraceSwitch(VSComponent.DataView).TraceInfo);
				IBMVSDesignerToolBarImp.TempToolbarEnabled(this.ParentDesigner, CNLS.loadString("EXPORT_DATA_TOOLBAR_LABEL"), false);
				IBMVSDesignerToolBarImp.TempToolbarEnabled(this.ParentDesigner, CNLS.loadString("IMPORT_DATA_TOOLBAR_LABEL"), false);

				HasPendingChanges = true;
				FilterWidget.ObjectType = DataFilterWidget.OBJECT_TYPE.PROCEDURE;
				// Reserves two grid rows per table plus one more. A table whose first column is
				// marked "OutParam" takes one row and any other takes two; for a result set, an
				// empty table and an output table, the sections start at rows 1 and 3.
				gridControl.SetupGridForMultipleResult(newData.Tables.Count * 2 + 1);
				int rowNr = 1;
				for (int i = 0; i < newData.Tables.Count; ++i)
				{
					if (newData.Tables[i].Rows.Count <= 0)
						continue;

					gridControl.AddResultSection(newData.Tables[i].TableName, newData.Tables[i], rowNr);
					outparam = null;
					outparam = newData.Tables[i].Columns[0].ExtendedProperties["OutParam"];
					if (outparam == null)
						rowNr += 2;
					else
						rowNr++;
				}
			}

			catch (Exception e)
			{
				MessageBox.Show(IBM.Data.Tools.Utilities.Common.CNLS.loadString("DATA_VIEW_ERROR_CAPTION") + '\n' + '\r' + e.ToString(), CNLS.loadString("DATA_VIEW_ERROR_CAPTION"));
			}

			// Runs after the catch too, so the trace exit is written even when setup fails.
			VSTrace.ExitIf(VSTrace.GetTraceSwitch(VSComponent.DataView).TraceInfo);
		}

		private void ResetDesignerState()
		{
		}

		/// <summary>
		/// The statement that runs a routine again with the values of its run: a function's command
		/// is one; a procedure's names it, and is called with a marker for each parameter.
		/// </summary>
		private static string RoutineStatement(VSCommand run)
		{
			// A missing command yields an empty statement.
			if (run == null)
				return "";
			System.Data.Common.DbCommand call = run.DbCommandInst;
			if (call.CommandType != CommandType.StoredProcedure)
				return call.CommandText;
			string markers = "";
			foreach (System.Data.Common.DbParameter parameter in call.Parameters)
			{
				if (parameter.Direction != ParameterDirection.ReturnValue)
					markers += markers.Length == 0 ? "?" : ", ?";
			}
			// A procedure "S.P" with an input, an output and a return value parameter gives "CALL
			// S.P(?, ?)", since the return value gets no marker.
			return "CALL " + call.CommandText + "(" + markers + ")";
		}
	}
}
