/*
 * A designer view that edits a table's name, schema, tablespace, comment and column list through
 * three widgets: a name panel, a columns grid and a column properties panel. FromObject copies the
 * TableObject2 model into the name panel, and PopulateColumnsGrid fills the grid with one row per
 * column. ToObject writes the panel values back and rebuilds the model's column list from the grid
 * rows. The designer flag ViewChanged[0] controls this: the grid is loaded once from the original
 * input object, and only after that does it replace the model's columns. Activation, keyboard
 * shortcuts, an import dialog and connection features decide which fields, menus and labels
 * appear.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

using ibmdb_Tracer = IBM.Data.Tools.Utilities.Common.VsaiDB2Trace;
using Trace = IBM.Data.Tools.Utilities.Common.VSTrace;

using IBM.Data.Tools.Utilities.Common;
using IBM.Data.Tools.IBMObjects;
using IBM.Data.Tools.Property;
using IBM.Data.Tools.Widgets;
using IBM.Data.Tools.Provider.Common;

namespace IBM.Data.Tools.GUI.Designers.Table
{
	/// <summary>
	/// Designer view showing the table definition and its columns.
	/// </summary>
	public class TableColumnsView : IBMVSDesignerView
	{
		/// <summary>
		/// Deactivation is handled by perform_dbtable_Activation and activation by
		/// perform_dbtableedit_Activation. The grid's import event goes to OnImportColumnsClick.
		/// </summary>
		public TableColumnsView()
		{
			// The widgets must exist before the handler at the end is attached to
			// columnsGridWidget.
			InitializeComponent();
			XMLManagerRootTagName = "TABLE_COLUMNS_VIEW_ROOT";
			OnDeActivateHandler += new IBMVSDesignerCore.ActivateDesignerEventHandler(perform_dbtable_Activation);
			OnActivateHandler += new IBMVSDesignerCore.ActivateDesignerEventHandler(perform_dbtableedit_Activation);
			columnsGridWidget.OnImportHandler += new ColumnsGridWidget.ImportEventHandler(OnImportColumnsClick);
		}

		protected override void Dispose(bool disposing)
		{
			// Managed components are disposed only on an explicit Dispose, not during
			// finalization.
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}

			base.Dispose(disposing);
		}

		#region Component Designer generated code

		/// <summary>
		/// A localized string that is loaded from the resources when the view is constructed.
		/// </summary>
		private string DefaultSchema = CNLS.loadString("DEFAULT_TABLE_NAME");

		private IBM.Data.Tools.Widgets.ObjectNameWidget objectNameWidget1;
		public IBM.Data.Tools.Widgets.ColumnsGridWidget columnsGridWidget;
		public IBM.Data.Tools.Widgets.ColumnPropertiesWidget columnPropertiesWidget;
		private System.ComponentModel.IContainer components = null;
		/// <summary>
		/// Set by SetHelpKeyword when the parent designer is a TableDesigner. It stays null
		/// otherwise.
		/// </summary>
		public TableDesigner tableDesigner;

		private void InitializeComponent()
		{
			this.objectNameWidget1 = new IBM.Data.Tools.Widgets.ObjectNameWidget();
			this.columnsGridWidget = new IBM.Data.Tools.Widgets.ColumnsGridWidget();
			this.columnPropertiesWidget = new IBM.Data.Tools.Widgets.ColumnPropertiesWidget();
			this.SuspendLayout();
			// 
			// objectNameWidget1
			// 
			this.objectNameWidget1.CodeGenerator = null;
			this.objectNameWidget1.DataConnectionXML = null;
			this.objectNameWidget1.ExpandInitially = true;
			this.objectNameWidget1.IncludeConnectionXML = true;
			this.objectNameWidget1.Location = new System.Drawing.Point(50, 15);
			this.objectNameWidget1.MasterModelDOM = null;
			this.objectNameWidget1.Mode = IBMVSCodeGenerator.CodeGeneratorMode.DESIGN;
			this.objectNameWidget1.ModelDOMXpath = null;
			this.objectNameWidget1.Name = "objectNameWidget1";
			this.objectNameWidget1.ObjectComment = "";
			this.objectNameWidget1.ObjectComment_Label = "";
			this.objectNameWidget1.ObjectName = "";
			this.objectNameWidget1.ObjectName_Label = "";
			this.objectNameWidget1.ObjectSchema = "";
			this.objectNameWidget1.ObjectSchema_Label = "";
			this.objectNameWidget1.ObjectTableSpace = "";
			this.objectNameWidget1.ObjectTableSpace_Label = "";
			this.objectNameWidget1.OriginalMasterModelDOM = null;
			this.objectNameWidget1.Sectionlize = true;
			this.objectNameWidget1.Size = new System.Drawing.Size(376, 117);
			this.objectNameWidget1.TabIndex = 0;
			this.objectNameWidget1.UIManager = null;
			this.objectNameWidget1.Value = null;
			this.objectNameWidget1.XMLManagerRootTagName = "OBJECT_NAME_WIDGET";
			// 
			// columnsGridWidget
			// 
			this.columnsGridWidget.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.columnsGridWidget.CodeGenerator = null;
			this.columnsGridWidget.DataConnectionXML = null;
			this.columnsGridWidget.ExpandInitially = false;
			this.columnsGridWidget.IncludeConnectionXML = true;
			this.columnsGridWidget.Location = new System.Drawing.Point(19, 150);
			this.columnsGridWidget.MasterModelDOM = null;
			this.columnsGridWidget.Mode = IBMVSCodeGenerator.CodeGeneratorMode.DESIGN;
			this.columnsGridWidget.ModelDOMXpath = null;
			this.columnsGridWidget.Name = "columnsGridWidget1";
			this.columnsGridWidget.OriginalMasterModelDOM = null;
			this.columnsGridWidget.Sectionlize = true;
			this.columnsGridWidget.Size = new System.Drawing.Size(407, 170);
			this.columnsGridWidget.TabIndex = 1;
			this.columnsGridWidget.UIManager = null;
			this.columnsGridWidget.Value = null;
			this.columnsGridWidget.XMLManagerRootTagName = "TABLE_COLUMNS_WIDGET";
			// 
			// columnPropertiesWidget
			// 
			this.columnPropertiesWidget.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.columnPropertiesWidget.CodeGenerator = null;
			this.columnPropertiesWidget.DataConnectionXML = null;
			this.columnPropertiesWidget.ExpandInitially = false;
			this.columnPropertiesWidget.IncludeConnectionXML = true;
			this.columnPropertiesWidget.Location = new System.Drawing.Point(63, 346);
			this.columnPropertiesWidget.MasterModelDOM = null;
			this.columnPropertiesWidget.Mode = IBMVSCodeGenerator.CodeGeneratorMode.DESIGN;
			this.columnPropertiesWidget.ModelDOMXpath = null;
			this.columnPropertiesWidget.Name = "columnPropertiesWidget1";
			this.columnPropertiesWidget.OriginalMasterModelDOM = null;
			this.columnPropertiesWidget.Sectionlize = true;
			this.columnPropertiesWidget.Size = new System.Drawing.Size(282, 201);
			this.columnPropertiesWidget.TabIndex = 2;
			this.columnPropertiesWidget.UIManager = null;
			this.columnPropertiesWidget.Value = null;
			this.columnPropertiesWidget.XMLManagerRootTagName = "IBM_VS_WIDGET_MANAGER";
			// 
			// TableColumnsView
			// 
			this.Controls.Add(this.columnPropertiesWidget);
			this.Controls.Add(this.columnsGridWidget);
			this.Controls.Add(this.objectNameWidget1);
			this.Name = "TableColumnsView";
			this.Size = new System.Drawing.Size(457, 648);
			this.Load += new System.EventHandler(this.TableColumnsView_Load);
			this.ResumeLayout(false);
		}
		#endregion


		protected override void OnDesignerNameChanged(string status)
		{
		}

		public override void NLSize()
		{
			// The same localized title serves as the designer caption and as the toolbar tooltip.
			DesignerTitle = CNLS.loadString("TABLE_COLUMNS_VIEW_TITLE");
			ToolbarActivateToolTip = CNLS.loadString("TABLE_COLUMNS_VIEW_TITLE");

			this.objectNameWidget1.NLSize();

			// Provider features are checked only when the input is a TableObject2 whose parent is
			// a DataConn. Otherwise the default labels and columns remain.
			TableObject2 tableObject = ParentDesigner.InputObject as TableObject2;
			if (tableObject != null)
			{	
				DataConn dataConn = tableObject.Parent as DataConn;
				if (dataConn != null)
				{
					bool nodeGroupsSupported = dataConn.VsConnInst.ListOfFeatures.IsFeatureSupported(ProviderFeature.IDSDesigner_Table_PropertiesGrid_NodeGroupsSupport);
					if (nodeGroupsSupported)
					{
						objectNameWidget1.ObjectTableSpace_Label = CNLS.loadString("OBJNAME_WGT_TABLE_NODEGROUP_NAME");
					}

					// This check runs after the node group check, so a provider that supports both
					// ends up with the dbspace label.
					bool dbSpaceSupported = dataConn.VsConnInst.ListOfFeatures.IsFeatureSupported(ProviderFeature.IDSDesigner_Table_PropertiesGrid_DBSpaceSupport);
					if (dbSpaceSupported)
					{
						objectNameWidget1.ObjectTableSpace_Label = CNLS.loadString("OBJNAME_WGT_TABLE_NODEGROUP_DBSPACE_NAME");
					}

					bool commentSupported = dataConn.VsConnInst.ListOfFeatures.IsFeatureSupported(ProviderFeature.IDSDesigner_Table_BasicSection_CommentSupport);
					//hide or show the comment
					if	(commentSupported == false)
					{
						objectNameWidget1.ShowObjectComment(false);
					}

					bool ownerSupported = dataConn.VsConnInst.ListOfFeatures.IsFeatureSupported(ProviderFeature.IDSDesigner_Table_BasicSection_OwnerSupport);
					if (ownerSupported)
					{
						objectNameWidget1.ObjectSchema_Label = CNLS.loadString("OBJNAME_WGT_TABLE_IDS_OWNER");
					}

					// The comment column is found by its localized caption, so the key must match
					// the caption the grid was built with.
					bool columnCommentSupported = dataConn.VsConnInst.ListOfFeatures.IsFeatureSupported(ProviderFeature.IDSDesigner_Table_ColumnsGrid_CommentSupport);
					if(!columnCommentSupported)
					{
						//Hide the comment field
						columnsGridWidget.gridColumns.Grid.Cols[CNLS.loadString("TABCOLS_WGT_COMMENT")].Visible = false;
					}
				}
			}


			// Each toolbar button of the grid gets the same localized text as both its accessible
			// name and its description.
			string csString;

			csString = "";
			csString = CNLS.loadString("TABCOLS_ADD");
			columnsGridWidget.btnAdd.AccessibleName = csString;
			columnsGridWidget.btnAdd.AccessibleDescription = csString;

			csString = "";
			csString = CNLS.loadString("TABCOLS_DELETE");
			columnsGridWidget.btnRemove.AccessibleName = csString;
			columnsGridWidget.btnRemove.AccessibleDescription = csString;

			csString = "";
			csString = CNLS.loadString("TABCOLS_MOVE_UP");
			columnsGridWidget.btnUp.AccessibleName = csString;
			columnsGridWidget.btnUp.AccessibleDescription = csString;

			csString = "";
			csString = CNLS.loadString("TABCOLS_MOVE_DOWN");
			columnsGridWidget.btnDown.AccessibleName = csString;
			columnsGridWidget.btnDown.AccessibleDescription = csString;

			csString = "";
			csString = CNLS.loadString("TABCOLS_WGT_IMPORT");
			columnsGridWidget.btnImport.AccessibleName = csString;
			columnsGridWidget.btnImport.AccessibleDescription = csString;
		}

		public override void ApplyAccessibility()
		{
			// Each widget is prepared for accessibility first. Then its accessible name and
			// description are taken from its title caption.
			objectNameWidget1.Accesselize();
			columnsGridWidget.Accesselize();
			columnPropertiesWidget.Accesselize();

			objectNameWidget1.AccessibleName = objectNameWidget1.TitleCaption;
			objectNameWidget1.AccessibleDescription = objectNameWidget1.TitleCaption;

			columnsGridWidget.AccessibleName = columnsGridWidget.TitleCaption;
			columnsGridWidget.AccessibleDescription = columnsGridWidget.TitleCaption;

			columnPropertiesWidget.AccessibleName = columnPropertiesWidget.TitleCaption;
			columnPropertiesWidget.AccessibleDescription = columnPropertiesWidget.TitleCaption;
		}

		protected override void SetHelpKeyword()
		{
			// The schema combo box is filled only when the designer is a TableDesigner whose input
			// table belongs to a DataConn.
			tableDesigner = ParentDesigner as TableDesigner;
			if (tableDesigner != null)
			{
				TableObject2 tableObject = ParentDesigner.InputObject as TableObject2;
				if (tableObject != null)
				{
					DataConn dataConn = tableObject.Parent as DataConn;
					if (dataConn != null)
						this.objectNameWidget1.txtObjectSchema.PopulateTheSchemaComboBox(dataConn.VsConnInst);
				}
			}

			this.AssignTheSectionHotKey(CNLS.loadString("TABLE_COLUMNS_VIEW_TABLE_DEF_SEC"), this.objectNameWidget1.CollapseExpandButton);
			//f1 help keywords
			F1HelpKeyword = "vs.ibmdb.dsgnr.coldefinitions";

			// Any exception while focusing the grid or selecting column 2 is ignored, so help
			// setup still continues.
			try
			{
				columnsGridWidget.gridColumns.Grid.Focus();
				columnsGridWidget.gridColumns.Grid.Col = 2;

				int currentCol = columnsGridWidget.gridColumns.Grid.Col;
			}
			catch{}
                
			// Focus ends on the table name box, even though the grid was focused just above.
			this.objectNameWidget1.txtObjectName.Focus();

			// Every call adds another Click subscription. After the first run, ApplyCloneChanges
			// does nothing because ViewChanged[0] is already set.
			columnsGridWidget.CollapseExpandButton.Click += new System.EventHandler(ApplyCloneChanges);
		}

		public override void ToXML()
		{
		}

		public override void Reset()
		{
		}

		#region Methods to convert between DOM and GUI

		/// <summary>
		/// Translates the model to the view in the gui.
		/// </summary>
		/// <param name="source">The source from which to take the data. This is typically an IBMVSDesignerCore.</param>
		public override void FromObject(Core source)
		{
			try
			{
				Trace.EnterIf(Trace.GetTraceSwitch(VSComponent.TRACE_GUI).TraceInfo);
				IBM.Data.Tools.IBMObjects.TableObject2 inputObject = source as IBM.Data.Tools.IBMObjects.TableObject2;
				if (inputObject != null)
				{
					// If UserData has a third element, it is used as the default name only when
					// the model name is null or whitespace. For example, an unnamed table picks up
					// the name passed in by the designer.
					object[] parameters = ParentDesigner.UserData;
														
					if ((parameters != null) && (null != parameters[2]))
					{
						if(inputObject.Name == null || inputObject.Name.Trim().Length == 0)
						{
							inputObject.Name = (string)parameters[2];
						}
					}
					objectNameWidget1.ObjectName = inputObject.Name; 
					objectNameWidget1.ObjectSchema = inputObject.Schema;
					objectNameWidget1.ObjectTableSpace = inputObject.tbs;
					objectNameWidget1.ObjectComment = inputObject.Comment;	
				
					// The grid is reloaded from the model only after a script has been applied.
					// Before that, it keeps its current rows. The cast throws if the parent is not
					// a TableDesigner, and the catch below logs that.
					if(((TableDesigner)ParentDesigner).ScriptApplied)
					{
						//update the container widget..
						PopulateColumnsGrid(inputObject);
					}
					// In VALIDATE mode the name and comment fields are locked after they have been
					// filled.
					if (Mode == IBMVSCodeGenerator.CodeGeneratorMode.VALIDATE)
					{
						disableObjectNameFields();
					}
				}
			}
			catch (Exception e)
			{
				// Errors are written to the trace and are not rethrown, so a failed load leaves
				// whatever fields were already set.
				Trace.WriteLineIf(Trace.GetTraceSwitch(VSComponent.TRACE_GUI).TraceError, e.Message);
				ibmdb_Tracer.FncData(156, 1, e.StackTrace);
			}
			finally
			{
				Trace.ExitIf(Trace.GetTraceSwitch(VSComponent.TRACE_GUI).TraceInfo);
			}
		}

		/// <summary>
		/// This method is responsible for filling up the container widget in the column's view.
		/// </summary>
		/// <param name="tableObject"></param>
		public void PopulateColumnsGrid(IBM.Data.Tools.IBMObjects.TableObject2 tableObject)
		{
			Trace.EnterIf(Trace.GetTraceSwitch(VSComponent.TRACE_GUI).TraceInfo);
			if ( tableObject != null )
			{ 
				if ( tableObject.ListOfColumns != null )
				{
					// An empty column list returns here, before the grid is cleared, so any
					// existing rows stay in place.
					if(tableObject.ListOfColumns.Count == 0)
					{
						return;
					}


					TableColumnProperties d;
					SortedList listOfColumns = tableObject.ListOfColumns;
					// The grid's enter-cell and row/column-change handling is skipped while the
					// grid is cleared and turned back on right after.
					columnsGridWidget.SkipEnterCell_And_AfterRowColChange = true;
					// clear the grid first and then populate the contents
					columnsGridWidget.gridColumns.ClearAll(GridControlWidget.CLEAR_OPTION.CLEAR);
					columnsGridWidget.SkipEnterCell_And_AfterRowColChange = false;
					// Rows are added in the SortedList key order, which is the order ToObject and
					// SaveColumnsToTable used to store them (0, 1, 2, …).
					IEnumerator enumerator = listOfColumns.Keys.GetEnumerator();
					d = null;
					while(enumerator.MoveNext())
					{
						//populate the columns grid
						IBM.Data.Tools.IBMObjects.ColumnObject column = listOfColumns[enumerator.Current] as IBM.Data.Tools.IBMObjects.ColumnObject;
						d = null;
						if (tableObject != null)
						{
							// A new TableColumnProperties wraps each column. The grid row holds
							// this wrapper as its user data, and SyncColumnsGrid and
							// SaveColumnsToTable read it back.
							d = tableObject.CreateColumnProperties() as TableColumnProperties;
						}
						if (column != null)
						{
							d.ContainedObject = column;
						}
						// Enabling and disabling fields is suppressed for each added row and done
						// once after the loop.
						columnsGridWidget.skipEnableDisableCall = true;
						columnsGridWidget.AddGridRow(d);
						columnsGridWidget.skipEnableDisableCall = false;
						// The new row becomes current so that its primary key icon is set on the
						// right row.
						columnsGridWidget.gridColumns.Row = columnsGridWidget.gridColumns.Rows-1;

						columnsGridWidget.setPKIcon(columnsGridWidget.gridColumns.Row);
					}

					// After the loop, fields are enabled or disabled according to the data type of
					// the last column added.
					columnsGridWidget.EnableDisableFields(d.DataType);
					Trace.ExitIf(Trace.GetTraceSwitch(VSComponent.TRACE_GUI).TraceInfo);
				}
			}
		}


		/// <summary>
		/// This method is responsible for updating the GUI INTO THE OBJECT MODEL
		/// </summary>
		/// <param name="tableObject"></param>
		public void SyncColumnsGrid(IBM.Data.Tools.IBMObjects.TableObject2 tableObject)
		{
			// Rebinds existing grid rows to the model's column objects without adding or removing
			// rows.
			Trace.EnterIf(Trace.GetTraceSwitch(VSComponent.TRACE_GUI).TraceInfo);
			if(tableObject != null)
			{
				if(tableObject.ListOfColumns != null)
				{
					if(tableObject.ListOfColumns.Count == 0)
					{
						return;
					}

					SortedList listOfColumns = tableObject.ListOfColumns;

					IEnumerator enumerator = listOfColumns.Keys.GetEnumerator();
					int i = 1;

					// Row 0 of the grid is not a column, so a model with 3 columns needs Rows ==
					// 4. If the counts differ, nothing is synced.
					if (listOfColumns.Count != columnsGridWidget.gridColumns.Rows - 1)
					{
						return;
					}

					TableColumnProperties selectedColumnProps = null;
					while(enumerator.MoveNext())
					{
						IBM.Data.Tools.IBMObjects.ColumnObject column = listOfColumns[enumerator.Current] as IBM.Data.Tools.IBMObjects.ColumnObject;
						selectedColumnProps = null;
						// Grid rows start at 1 and follow the SortedList key order. For example,
						// key 0 goes to row 1 and key 1 goes to row 2.
						selectedColumnProps = columnsGridWidget.gridColumns.UserData(i++) as TableColumnProperties;
						if (selectedColumnProps != null && column != null)
						{
							selectedColumnProps.ContainedObject = column;
							// Row i-1 is the row of this column (i has moved on past it).
							columnsGridWidget.setPKIcon(i-1);
						}
					}

					Trace.ExitIf(Trace.GetTraceSwitch(VSComponent.TRACE_GUI).TraceInfo);
				}
			}
		}
		#endregion

		#region Methods to enable and disable the objects on the view

		/// <summary>
		/// Disables a few fields when creating a table with a predefined column set
		/// </summary>
		private void disableObjectNameFields()
		{
			// Only the name and comment fields are locked. The schema and tablespace stay
			// editable.
			try
			{
                Trace.EnterIf(Trace.GetTraceSwitch(VSComponent.TRACE_GUI).TraceInfo);
				objectNameWidget1.EnableField(ObjectNameWidget.OBJECT_FIELDS.NAME, false);
				objectNameWidget1.EnableField(ObjectNameWidget.OBJECT_FIELDS.COMMENT, false);
			}
			catch (Exception e)
			{
				// Failures are logged and are not passed on.
				Trace.WriteLineIf(Trace.GetTraceSwitch(VSComponent.TRACE_GUI).TraceError, e.Message);
				ibmdb_Tracer.FncData(157, 1, e.StackTrace);
			}
			finally
			{
				Trace.ExitIf(Trace.GetTraceSwitch(VSComponent.TRACE_GUI).TraceInfo);
			}
		}

		#endregion
		
		#region Methods used to update the model

		/// <summary>
		/// Update the model
		/// </summary>
		public override void ToObject(Core source)
		{
			try
			{
				Trace.EnterIf(Trace.GetTraceSwitch(VSComponent.TRACE_GUI).TraceInfo);
				IBM.Data.Tools.IBMObjects.TableObject2 outputObject = source as IBM.Data.Tools.IBMObjects.TableObject2;
				if (outputObject != null)
				{
					// The four name-panel fields are always copied back, whether or not the
					// columns are saved.
					outputObject.Name = objectNameWidget1.ObjectName;
					outputObject.Schema = objectNameWidget1.ObjectSchema;
					outputObject.tbs = objectNameWidget1.ObjectTableSpace;
					outputObject.Comment = objectNameWidget1.ObjectComment;
					// The grid holds the table's columns once it was filled (ViewChanged[0]);
					// until then the table keeps the columns it has.
					TableDesigner designer = ParentDesigner as TableDesigner;
					if (designer == null || designer.ViewChanged[0])
					{
						SaveColumnsToTable(outputObject);
					}
				}
			}
			catch (Exception e)
			{
				// Errors are written to the trace and swallowed, so the model may be left partly
				// updated.
				Trace.WriteLineIf(Trace.GetTraceSwitch(VSComponent.TRACE_GUI).TraceError, e.Message);
				ibmdb_Tracer.FncData(155, 1, e.StackTrace);
			}
			finally
			{
				Trace.ExitIf(Trace.GetTraceSwitch(VSComponent.TRACE_GUI).TraceInfo);
			}
		}

		/// <summary>
		/// Copies the columns data to the table.
		/// </summary>
		/// <param name="tableObject">Table to write the columns data into.</param>
		public void SaveColumnsToTable(IBM.Data.Tools.IBMObjects.TableObject2 tableObject)
		{
			DataTable dtable;
			int i;
			int modelIndex;
			TableColumnProperties selectedColumnProps;

			// The model's list is changed in place. It is cleared even when the grid has no data
			// source, in which case the table ends up with no columns.
			SortedList listOfColumns = tableObject.ListOfColumns;

			if(listOfColumns != null)
			{
				listOfColumns.Clear();

				dtable = columnsGridWidget.gridColumns.DataSource;

				if(dtable != null)
				{
					// Grid rows 1 through N match the N data rows. For example, 3 data rows give
					// model keys 0, 1 and 2.
					for (i = 1; i <= dtable.Rows.Count; i++)
					{
						ColumnObject column = null;
						// A row whose user data is not a TableColumnProperties makes this cast
						// throw.
						selectedColumnProps = (TableColumnProperties)columnsGridWidget.gridColumns.UserData(i);

						if (selectedColumnProps != null)
						{
							// A clone is stored so that later edits in the grid do not change the
							// saved model until the next save.
							column = (ColumnObject)((ColumnObject)selectedColumnProps.ContainedObject).Clone();
							modelIndex = i-1; // the first grid row is a dummy one; the table model starts @ 0.

							// If a row's user data is null, that key is skipped and the keys are
							// left with a gap.
							listOfColumns.Add(modelIndex, column);
						}
					}

					tableObject.ListOfColumns = listOfColumns;
				}
			}
		}

		/// <summary>
		/// Notifies the keys view that the columns have changed.
		/// </summary>
		public void RefreshKeysView()
		{
			if (ParentDesigner == null)
			{
				return;
			}

			// The keys view is expected at index 1 of the designer's views. With one view or none
			// there is nothing to refresh.
			if (ParentDesigner.ListOfDesignerViews.Count <= 1)
			{
				return;
			}

			TableKeysView keysView = ParentDesigner.ListOfDesignerViews[1] as TableKeysView;
			if (keysView == null)
			{
				return;
			}

			// The view is marked dirty before it refreshes, so it treats its keys as changed.
			keysView.IsDirty = true;
			keysView.RefreshKeys();
		}

		/// <summary>
		/// Imports the columns of a table into the columns grid.
		/// </summary>
		public void OnImportColumnsClick(object sender, System.EventArgs e)
		{
			IBM.Data.Tools.db2vcmui.gui.IBMVSTblMappingImport dlgTblImport = null;
			try
			{
				Trace.EnterIf(Trace.GetTraceSwitch(VSComponent.TRACE_GUI).TraceInfo);

				// The sender must be the columns grid widget. Any other sender ends the import
				// without doing anything.
				IBM.Data.Tools.Widgets.ColumnsGridWidget cgw1=sender as IBM.Data.Tools.Widgets.ColumnsGridWidget;
				if (cgw1 == null) return;

				IBM.Data.Tools.IBMObjects.TableObject2 inputObject = ParentDesigner.InputObject as IBM.Data.Tools.IBMObjects.TableObject2;
				if (inputObject == null) return;

				IBM.Data.Tools.IBMObjects.DataConn dc = inputObject.Parent as IBM.Data.Tools.IBMObjects.DataConn;
				if (dc == null) return;

				// The dialog gets the connection, the grid's SQL analyzer, the connection XML and
				// the current schema, so it can list tables in that schema.
				dlgTblImport = new IBM.Data.Tools.db2vcmui.gui.IBMVSTblMappingImport();
				dlgTblImport.VsConnInst = dc.VsConnInst;
				dlgTblImport.SetSQLAnalyzer(cgw1.m_db2ParserAnalyzer);
				dlgTblImport.Init(cgw1.DataConnectionXML, IBM.Data.Tools.Utilities.Common.CNLS.loadString("IMPORT"), objectNameWidget1.ObjectSchema);
				dlgTblImport.ShowDialog();
				// Any result other than Cancel passes the tables the dialog imported to the grid,
				// which adds their columns.
				if(dlgTblImport.DialogResult != DialogResult.Cancel)
				{
					ArrayList tableColumns = dlgTblImport.ListOfImportedTables;

					columnsGridWidget.PopulateTheTableColumnListWithImportedCols(tableColumns);
				}
			}
			catch(Exception ex)
			{
				// Failures are logged to both traces, and the dialog result is ignored.
				Trace.WriteLineIf(Trace.GetTraceSwitch(VSComponent.TRACE_GUI).TraceError, "Error in importing columns");
				Trace.WriteLineIf(Trace.GetTraceSwitch(VSComponent.TRACE_GUI).TraceError, ex.Message);
				ibmdb_Tracer.FncData(158, 1, ex.StackTrace);
			}
			finally
			{
				Trace.ExitIf(Trace.GetTraceSwitch(VSComponent.TRACE_GUI).TraceInfo);
			}


		}

		/// <summary>
		/// Handler method to create right click menu for columns grid
		/// </summary>
		private void createRtClickMenu()
		{
			// A new context menu is built on each activation and replaces the grid's previous one.
			System.Windows.Forms.ContextMenu cm1 = new ContextMenu();
			MenuItem mi1 = new MenuItem();
			mi1.Text = CNLS.loadString("TABCOLS_ADD");
			MenuItem mi2 = new MenuItem();
			mi2.Text = CNLS.loadString("TABCOLS_DELETE");
			MenuItem mi3 = new MenuItem();
			mi3.Text = CNLS.loadString("TABCOLS_MOVE_UP");
			MenuItem mi4 = new MenuItem();
			mi4.Text = CNLS.loadString("TABCOLS_MOVE_DOWN");
			MenuItem mi5 = new MenuItem();
			mi5.Text = CNLS.loadString("TABCOLS_WGT_IMPORT");
			cm1.MenuItems.AddRange(new MenuItem[] {mi1,mi2,mi3,mi4,mi5});
			// Each menu item calls the matching grid button handler with this view as the sender,
			// so the menu does exactly what the buttons do.
			mi1.Click += new System.EventHandler(this.OnAddRowClick);
			mi2.Click += new System.EventHandler(this.OnRemoveRowClick);
			mi3.Click += new System.EventHandler(this.OnMoveUpClick);
			mi4.Click += new System.EventHandler(this.OnMoveDownClick);
			mi5.Click += new System.EventHandler(this.OnImportClick);
			columnsGridWidget.ContextMenu = cm1;
				
		}
		public void OnAddRowClick(System.Object sender,System.EventArgs e)
		{
			columnsGridWidget.btnAdd_Click(this,new System.EventArgs());
		}
		public void OnRemoveRowClick(System.Object sender,System.EventArgs e)
		{
			columnsGridWidget.btnRemove_Click(this,new System.EventArgs());
		}
		public void OnMoveUpClick(System.Object sender,System.EventArgs e)
		{
			columnsGridWidget.btnUp_Click(this,new System.EventArgs());
		}
		public void OnMoveDownClick(System.Object sender,System.EventArgs e)
		{
			columnsGridWidget.btnDown_Click(this,new System.EventArgs());
		}
		public void OnImportClick(System.Object sender,System.EventArgs e)
		{
			columnsGridWidget.btnImport_Click(this,new System.EventArgs());
		}
		#endregion

		#region Methods to handle activation

		private bool perform_dbtableedit_Activation(object sender, IBMVSDesignerActivateEventArgs e)
		{
			// The context menu is created here rather than in the constructor, so it exists only
			// once the view has been activated.
			createRtClickMenu();

			if (Mode == IBMVSCodeGenerator.CodeGeneratorMode.VALIDATE)
			{
				disableObjectNameFields();
			}

			int i;
			// Primary key icons are refreshed for data rows 1 through Rows-1. Row 0 is not a
			// column.
			for(i = 1; i < columnsGridWidget.gridColumns.Rows; i++)
			{
				columnsGridWidget.setPKIcon(i);
			}
			// The property panel of the current column is refreshed so it shows the grid's current
			// values.
			this.columnsGridWidget.ColProperties.ColumnProperty.RefreshProperty();		
			

			// Give Focus to the "Table name" textbox
			objectNameWidget1.txtObjectName.Focus();

			return true;
		}
      
		private bool perform_dbtable_Activation(object sender, IBMVSDesignerActivateEventArgs e)
		{
			// Deactivation is always allowed.
			return true;
		}

		private bool validate_table_interactions()
		{
			try
			{
				// The table name must first pass the DB2 table name check. The first failure shows
				// a message and returns false.
				if (! IBM.Data.Tools.db2vcxml.NameValidator.isValidDb2Table(objectNameWidget1.ObjectName))
				{
					MessageBox.Show(CNLS.loadString("TABCOLS_NO_TABLE_NAME"));
					return false;
				}

				// There is one fewer data-source row than grid rows. The loop checks DataSource
				// rows 0 through Rows-2 for an empty first field, which is the column name.
				for (int i = 0; i < columnsGridWidget.gridColumns.Rows-1; i++)
				{
					//Validate that the column name is specified
					object[] rowValues = columnsGridWidget.gridColumns.DataSource.Rows[i].ItemArray;
					if (rowValues[0] == null || rowValues[0].ToString().Length == 0)
					{
						MessageBox.Show(CNLS.loadString("TABCOLS_NO_COLUMN_NAME"));
						return false;
					} 
				}
			}
			catch (Exception e)
			{
				// Any exception is logged and the method returns true, so the validation passes.
				Trace.WriteLineIf(Trace.GetTraceSwitch(VSComponent.TRACE_GUI).TraceError, e.Message);
				ibmdb_Tracer.FncData(159, 1, e.StackTrace);
			}
			return true;
		}

		public ListBox BuildSchemaList()
		{
			ListBox schemaNames = new ListBox();

            // Names are added in the sorted order of the schema list, taken from each entry's
            // Name.
            SortedList ownerNames = objectNameWidget1.txtObjectSchema.ListOfSchemaObjects;
			for (int i = 0; i < ownerNames.Count; i++)
			{
                IBM.Data.Tools.db2vcmui.gui.SchemaObject ownerName = ownerNames.GetByIndex(i) as IBM.Data.Tools.db2vcmui.gui.SchemaObject;
				schemaNames.Items.Add(ownerName.Name);
			}

			return schemaNames;
		}

		public override void AfterExecuteScriptMethod(object sender, IBMVSScriptEventArgs e)
		{
			// After a script runs, the grid cells that cannot change in an ALTER are disabled.
			columnsGridWidget.disableGridCellsForAlter();
		}

		/// <summary>
		/// Initializes the list of tablespaces in the connection
		/// </summary>
		public void PopulateTablespaces()
		{
			try
			{
				// The list starts empty, so when there is no DataConn the loop below simply adds
				// nothing.
				System.Collections.ArrayList list = new System.Collections.ArrayList();
                
				IBM.Data.Tools.IBMObjects.TableObject2 inputObject = ParentDesigner.InputObject as IBM.Data.Tools.IBMObjects.TableObject2;
				if (inputObject == null) 
					return;

				IBM.Data.Tools.IBMObjects.DataConn dc = inputObject.Parent as IBM.Data.Tools.IBMObjects.DataConn;
				
				if(dc != null)
				{
					UIUtilities.GetListOfTablespaces(dc, out list);
				}
                
				if(list != null)
				{
					for(int i=0; i < list.Count; i++)
					{
						// Each name goes through the model identifier formatter. Blank results and
						// names already in the combo box are skipped, so calling this again adds
						// no duplicates.
						String tableSpaceName = SQLIdentifierFormatter.FormatModelIdentifier((string)list[i]);
						if(tableSpaceName != null && tableSpaceName.Trim().Length != 0)
						{
							if(!(this.objectNameWidget1.cmbObjectTablespace.Items.Contains(tableSpaceName)))
							{
								this.objectNameWidget1.cmbObjectTablespace.Items.Add(tableSpaceName);
							}
						}
					}
				}
			}
			catch(Exception eac)
			{
				// Errors are logged with their stack trace, and whatever names were already added
				// stay in the combo box.
				Trace.WriteLineIf(Trace.GetTraceSwitch(VSComponent.TRACE_GUI).TraceError, eac.StackTrace);
				ibmdb_Tracer.FncData(160, 1, eac.StackTrace);
			}
		}

		/// <summary>
		/// Method executed when the Table columns view is loaded
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void TableColumnsView_Load(object sender, System.EventArgs e)
		{
		}
	
		/// <summary>
		/// Returns the part of the key name in front of the first comma, or null if there is none.
		/// </summary>
		/// <param name="key"></param>
		private string GetKeyString(Keys key)
		{
			// A key combination is formatted as the key followed by its modifiers. For example,
			// Alt+C becomes "C, ALT", and this returns "C". A plain key with no comma returns
			// null.
			string stringKey = key.ToString().Trim().ToUpper();
			int sIndex;
			if ((sIndex = stringKey.IndexOf(",")) != -1)
			{
				return stringKey.Substring(0, sIndex);
			}

			return null;
		}

		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			string c;
			// The result must be greater than 0, so ALT must come after the key name. For example,
			// "C, Alt" passes this test.
			if (keyData.ToString().ToUpper().IndexOf("ALT") > 0)
			{
				c = GetKeyString(keyData);
				// The & marks the access-key letter in a section caption. For Alt+C, c becomes
				// "&C", and a null key gives just "&".
				c = "&" + c;
				System.Diagnostics.Trace.WriteLine(c);
				// The access key must appear after the first character of the caption, and the
				// columns section is checked before the column properties section.
				if (CNLS.loadString("TABLE_COLUMNS_VIEW_COLS_SEC").ToUpper().IndexOf(c.ToUpper()) > 0)
				{
					this.columnsGridWidget.CollapseExpandButton.Focus();
				}
				else if (CNLS.loadString("TABLE_COLUMNS_VIEW_COL_PROP_SEC").ToUpper().IndexOf(c.ToUpper()) > 0)
				{
					this.columnPropertiesWidget.CollapseExpandButton.Focus();
				}
			}
			// The key is always passed on to the base class, even when focus has been moved.
			return base.ProcessCmdKey (ref msg, keyData);
		}
		#endregion

		/// <summary>
		/// Updates the grid and gives it the focus.
		/// </summary>
		/// <param name="sender">The sender of the message.</param>
		/// <param name="e">The input arguments in the message.</param>
		public override void OnExecuteBeforeScript(object sender, IBMVSScriptEventArgs e)
		{
			// The grid is loaded from the original model first if it has not been loaded yet.
			ApplyColumnChanges(sender);
			//align row/col to row1/col1 first
			int curRow = columnsGridWidget.gridColumns.Row;
			// The current row is set again to itself and column 1 is selected before the grid
			// takes focus.
			columnsGridWidget.gridColumns.Row = curRow;
			columnsGridWidget.gridColumns.Col = 1;
			//set focus
			columnsGridWidget.gridColumns.SetFocus();
		}

		public void ApplyColumnChanges(Object sender)
		{	  
			// Runs only once per designer, because it sets ViewChanged[0]. It requires the parent
			// to be a TableDesigner and view 1 to be a TableKeysView, or the casts throw.
			if (!((TableDesigner)ParentDesigner).ViewChanged[0])
			{
				// The grid rows wrap the column objects of the original input object itself, not
				// copies.
				this.PopulateColumnsGrid((IBM.Data.Tools.IBMObjects.TableObject2)this.ParentDesigner.OriginalInputObject);
				((TableDesigner)ParentDesigner).ViewChanged[0] = true;
				((TableKeysView)this.ParentDesigner.GetView(1)).FocusKeysGrid(sender);
			}
		}

		public void ApplyCloneChanges (object sender, System.EventArgs e)
		{
			// Same one-time load as ApplyColumnChanges, but from a clone of the original input
			// object, so grid edits do not touch the original columns.
			if (!((TableDesigner)ParentDesigner).ViewChanged[0])
			{
				this.PopulateColumnsGrid((IBM.Data.Tools.IBMObjects.TableObject2)this.ParentDesigner.OriginalInputObject.Clone());
				((TableDesigner)ParentDesigner).ViewChanged[0] = true;
				((TableKeysView)this.ParentDesigner.GetView(1)).FocusKeysGrid(sender);
				// Focus returns to the columns grid after the keys grid has been focused.
				this.columnsGridWidget.gridColumns.SetFocus();
			}
		}

	}//class
}//namespace
