/*
 * Edits a table's check constraints in a list grid, with a SQL expression editor for the selected
 * constraint. FromObject clones the table into tableObject and adds one grid row per constraint,
 * and each row keeps a CheckConstraintProperties object as its grid user data. The grid events
 * keep that object, the row's name cell, the property pane and the editor text in step.
 * skipPropertyUpdate lets row adds and removals bypass the name write-back in OnUpdateProperty.
 * Removing a row marks its constraint in the clone as DROP, and CloneConstraints writes the
 * dropped constraints and then every grid row's constraint into the target table.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

using IBM.Data.Tools.GUI.Designers;
using IBM.Data.Tools.db2vcmui.gui;
using IBM.Data.Tools.Utilities.Common;
using IBM.Data.Tools.Widgets;
using IBM.Data.Tools.Property;
using IBM.Data.Tools.IBMObjects;

namespace IBM.Data.Tools.GUI.Designers.Table

{
    /// <summary>
    /// Check constraints view of the table designer
    /// </summary>
    public class TableCheckConstraintsView : IBMVSDesignerView
    {
        /// <summary>
        /// Grid and property pane for the constraint list. Its grid row indices run one above the
        /// DataTable row indices, as the rowIndex - 1 in OnUpdateGrid and OnUpdateProperty shows.
        /// </summary>
        private KeysListWidget keysListWidget;
		/// <summary>
		/// Shows and edits the expression of the selected constraint. Its text is written back to
		/// the row's properties when the editor raises Validated.
		/// </summary>
		private IBMVSSQLEditor expressionEditor;
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// Set in InitializeWidgets. The rest of the class casts ParentDesigner directly instead of
		/// reading this field.
		/// </summary>
		public TableDesigner ParentTableDesigner;
        /// <summary>
        /// One-shot flag. AddConstraintRow and OnRemoveGridRow set it, and OnUpdateProperty clears
        /// it when it returns early. OnAfterRemoveGridRow clears it as well.
        /// </summary>
        private bool skipPropertyUpdate;
        /// <summary>
        /// Created afresh by each FromObject that passes its guard. Its PropertyClass() supplies
        /// the properties object for every new row, so rows can only be added after FromObject has
        /// created it.
        /// </summary>
        private IBM.Data.Tools.IBMObjects.ConstraintDefinition constraintPrototype;
        /// <summary>
        /// Working clone of the loaded table. OnRemoveGridRow sets DROP flags on its constraints,
        /// and CloneConstraints reads them back.
        /// </summary>
        private IBM.Data.Tools.IBMObjects.TableObject2 tableObject;

        public TableCheckConstraintsView()
        {
            //
            // Required for Windows Form Designer support
            //
			this.InitializeComponent();

			// Root tag that the base view's XML manager uses for this view.
			this.XMLManagerRootTagName = "CHECK_CONSTRAINTS_VIEW_ROOT";

            // Activation loads the constraints lazily, and deactivation goes through the name
            // validation.
            this.OnDeActivateHandler += new IBMVSDesignerCore.ActivateDesignerEventHandler(this.OnDeactivate);
            this.OnActivateHandler += new IBMVSDesignerCore.ActivateDesignerEventHandler(this.OnActivate);
        }

        protected override void OnDesignerNameChanged(string name)
        {
		}

		/// <summary>
		/// Runs with ParentDesigner already available, so the constraint list and the editor are
		/// set up here and not in the constructor.
		/// </summary>
		protected override void InitializeWidgets(IBMVSWidgetManager widgetManager, string designerXml)
		{
			this.ParentTableDesigner = this.ParentDesigner as TableDesigner;

			// Sets up the grid first and then the editor. Both are also told to show as expanded
			// sections.
			this.InitializeConstraintList();
			this.InitializeExpressionEditor();
            this.ToolbarActivateImage = IBM.Data.Tools.GUI.Designers.DB2DesignerGraphics.GetCheckConstraintsImage();
		}

		#region "Methods related to check constraints resides here" // start

		/// <summary>
		/// Makes the keys widget behave as a single-column list and routes its grid events to the
		/// handlers below.
		/// </summary>
		private void InitializeConstraintList()
		{
			this.keysListWidget.Initialize(this, null);
			this.keysListWidget.SetGridAsListBox();

			this.keysListWidget.Sectionlize = true;
			this.keysListWidget.ExpandInitially = true;

			// Fires when the property pane changes the current row. OnUpdateGrid copies the pane's
			// object back into that row.
			this.keysListWidget.OnUpdateGridHandler += new IBM.Data.Tools.Widgets.KeysListWidget.UpdateGridEventHandler(this.OnUpdateGrid);
            this.keysListWidget.OnUpdatePropertyHandler += new IBM.Data.Tools.Widgets.KeysListWidget.UpdatePropertyEventHandler(this.OnUpdateProperty);
			this.keysListWidget.OnAddGridRowHandler += new IBM.Data.Tools.Widgets.KeysListWidget.AddGridRowEventHandler(this.OnAddGridRow);
            this.keysListWidget.OnRemoveGridRowHandler += new IBM.Data.Tools.Widgets.KeysListWidget.RemoveGridRowEventHandler(this.OnRemoveGridRow);
			this.keysListWidget.OnAfterRemoveGridRowHandler += new IBM.Data.Tools.Widgets.KeysListWidget.AfterRemoveGridRowEventHandler(this.OnAfterRemoveGridRow);
        }
		#endregion
		#region "Methods related to check expression editor resides here" // start

		/// <summary>
		/// Initializes the editor as a widget of this view and then again with the view's
		/// connection XML.
		/// </summary>
		private void InitializeExpressionEditor()
		{
			this.expressionEditor.Initialize(this, null);
            // Passes the view's connection XML to the editor through its second Initialize
            // overload.
            this.expressionEditor.Initialize(this.DataConnectionXML);
			this.expressionEditor.Sectionlize = true;
			this.expressionEditor.ExpandInitially = true;            
		}

		#endregion "Methods related to check expression editor resides here" // end

		/// <summary>
		/// NLS applicator for TableCheckConstraintsView
		/// </summary>
		public override void NLSize()
		{
			// The same localized title serves as both the view title and the toolbar tooltip.
			this.DesignerTitle = IBM.Data.Tools.Utilities.Common.CNLS.loadString("TABLE_CHECK_CONSTRAINTS_VIEW_TITLE");
            this.ToolbarActivateToolTip = IBM.Data.Tools.Utilities.Common.CNLS.loadString("TABLE_CHECK_CONSTRAINTS_VIEW_TITLE");
			this.keysListWidget.PropertiesDescription = IBM.Data.Tools.Utilities.Common.CNLS.loadString("CHK_CONST_PROP_TITLE");
			this.keysListWidget.GridDescription = IBM.Data.Tools.Utilities.Common.CNLS.loadString("CHK_CONST_GRID_TITLE");


			this.keysListWidget.TitleCaption = IBM.Data.Tools.Utilities.Common.CNLS.loadString("CHK_CONST_LIST_SEC_TITLE");
			this.expressionEditor.TitleCaption = IBM.Data.Tools.Utilities.Common.CNLS.loadString("CHK_CONST_EXPRESSION_SEC_TITLE");
			// Accessible names come from localized strings, so they are set only after the
			// captions above.
			this.SetAccessibleNames();
			this.expressionEditor.NLSize();
		}

		/// <summary>
		/// Gives the Add and Remove buttons of the list the localized add and delete texts, used
		/// both as name and as description.
		/// </summary>
		public void SetAccessibleNames()
		{
			string accessibleText = "";
			accessibleText = IBM.Data.Tools.Utilities.Common.CNLS.loadString("CHK_CONST_ADD");
			this.keysListWidget.btnAdd.AccessibleName = accessibleText;
			this.keysListWidget.btnAdd.AccessibleDescription = accessibleText;

			accessibleText = "";
			accessibleText = IBM.Data.Tools.Utilities.Common.CNLS.loadString("CHK_CONST_DELETE");
			this.keysListWidget.btnRemove.AccessibleName = accessibleText;
			this.keysListWidget.btnRemove.AccessibleDescription = accessibleText;
		}
		/// <summary>
		/// Accesselize the view and relevant widgets
		/// </summary>
		public override void ApplyAccessibility()
		{
			// Reads TitleCaption, which NLSize sets. The accessible names are therefore localized
			// only after NLSize has run.
			this.keysListWidget.Accesselize();			
			this.expressionEditor.Accesselize();

			this.keysListWidget.AccessibleName = this.keysListWidget.TitleCaption;
			this.keysListWidget.AccessibleDescription = this.keysListWidget.TitleCaption;
			
			this.expressionEditor.AccessibleName = this.expressionEditor.TitleCaption;
			this.expressionEditor.AccessibleDescription = this.expressionEditor.TitleCaption;						
		}

		protected override void SetHelpKeyword()
		{
			this.F1HelpKeyword = "vs.ibmdb.dsgnr.chkconstraints";
		}

		/// <summary>
		/// Nothing is serialized here. Constraints reach the table only through ToObject.
		/// </summary>
		public override void ToXML()
		{
		}

		public override void Reset()
		{
		}

		/// <summary>
		/// Handles each activation of the view. Only the first activation loads data, then every
		/// activation refreshes columns and focus, and the handler always returns true, even after
		/// an exception.
		/// </summary>
		private bool OnActivate(object sender, IBMVSDesignerActivateEventArgs e)
        {
			IBM.Data.Tools.IBMObjects.TableObject2 currentTableDOM;

            // ViewChanged[4] is this view's loaded flag. It is set before the call, so the guard
            // in FromObject lets the first load through.
            if (((TableDesigner) this.ParentDesigner).ViewChanged[4] == false)
            {
                ((TableDesigner) this.ParentDesigner).ViewChanged[4] = true;
                // Loads from OriginalInputObject, not from the edited InputObject. The clone
                // therefore starts from the table as it was first opened.
                this.FromObject(this.ParentDesigner.OriginalInputObject);
            }

            try
            {
				// Assigns the current input's column list to the clone on every activation.
				currentTableDOM = this.ParentDesigner.InputObject as IBM.Data.Tools.IBMObjects.TableObject2;
				if (null != currentTableDOM && currentTableDOM.ListOfColumns != null)
				{
					this.tableObject.ListOfColumns = currentTableDOM.ListOfColumns;
				}

				// Focuses the grid when it holds more than one row, and otherwise focuses the Add
				// button.
				if (this.keysListWidget.gridKeys.Rows > 1)
				{
					this.keysListWidget.gridKeys.Focus();
				}
				else
				{
					this.keysListWidget.btnAdd.Focus();
				}
            }
            catch (System.Exception ex)
            {
				VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.tableDesigner).TraceError, "Error on activation of the Table Keys View");
				VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.tableDesigner).TraceError, ex.Message);
				VsaiDB2Trace.FncData(150, 1, ex.StackTrace);
            }

			return true;            
        }

		/// <summary>
		/// Deactivation never refuses here, since ValidateConstraintNames has no checks and returns
		/// true.
		/// </summary>
		private bool OnDeactivate(object sender, IBMVSDesignerActivateEventArgs e)
		{
			return this.ValidateConstraintNames();
		}

		protected override void Dispose(bool disposing)
		{
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }

			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Places the list above the expression editor, both anchored on all four sides so they
		/// stretch with the view. It also hooks the editor's Validated event that saves
		/// expressions.
		/// </summary>
		private void InitializeComponent()
		{
			this.keysListWidget = new IBM.Data.Tools.Widgets.KeysListWidget();
			this.expressionEditor = new IBM.Data.Tools.db2vcmui.gui.IBMVSSQLEditor();
            this.SuspendLayout();
			// 
			// keysListWidget1
			// 
			this.keysListWidget.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right));
			this.keysListWidget.CodeGenerator = null;
			this.keysListWidget.CollapseExpandButton = null;
			this.keysListWidget.DataConnectionXML = null;
			this.keysListWidget.ExpandInitially = false;
			this.keysListWidget.GridDescription = "Enter the description for the list";
			this.keysListWidget.IncludeConnectionXML = true;
			this.keysListWidget.Location = new System.Drawing.Point(15, 16);
			this.keysListWidget.MasterModelDOM = null;
			this.keysListWidget.Mode = IBMVSCodeGenerator.CodeGeneratorMode.New;
			this.keysListWidget.ModelDOMXpath = null;
			this.keysListWidget.Name = "keysListWidget1";
			this.keysListWidget.OriginalMasterModelDOM = null;
			this.keysListWidget.PropertiesDescription = "Editing properties";
			this.keysListWidget.Sectionlize = true;
			this.keysListWidget.Size = new System.Drawing.Size(549, 271);
			this.keysListWidget.TabIndex = 0;
			this.keysListWidget.UIManager = null;
			this.keysListWidget.Value = null;
			this.keysListWidget.XMLManagerRootTagName = "GRID_AS_LIST_WIDGET";
			this.keysListWidget.Load += new System.EventHandler(this.keysListWidget_Load);
			// 
			// ibmvssqlEditor1
			// 
			this.expressionEditor.AccessibleRole = System.Windows.Forms.AccessibleRole.Text;
			this.expressionEditor.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right));
			this.expressionEditor.CodeGenerator = null;
			this.expressionEditor.CollapseExpandButton = null;
			this.expressionEditor.DataConnectionXML = null;
			this.expressionEditor.DB2SQLAnalyzer = null;
			this.expressionEditor.DontDisplaySQLError = false;
			this.expressionEditor.ExpandInitially = false;
			this.expressionEditor.IncludeConnectionXML = true;
			this.expressionEditor.Location = new System.Drawing.Point(15, 317);
			this.expressionEditor.MasterModelDOM = null;
			this.expressionEditor.Mode = IBMVSCodeGenerator.CodeGeneratorMode.New;
			this.expressionEditor.ModelDOMXpath = null;
			this.expressionEditor.Name = "ibmvssqlEditor1";
			this.expressionEditor.OriginalMasterModelDOM = null;
			this.expressionEditor.ReadOnly = false;
			this.expressionEditor.Sectionlize = true;
			this.expressionEditor.Size = new System.Drawing.Size(531, 85);
			this.expressionEditor.SQLValidateButton = null;
			this.expressionEditor.TabIndex = 1;
			this.expressionEditor.UIManager = null;
			this.expressionEditor.Value = null;
			this.expressionEditor.XMLManagerRootTagName = "IBM_VS_WIDGET_MANAGER";
			this.expressionEditor.Validated += new System.EventHandler(this.expressionEditor_Validated);
			// 
			// TableCheckConstraintsView
			// 
			this.Controls.Add(this.expressionEditor);
			this.Controls.Add(this.keysListWidget);
			this.Name = "TableCheckConstraintsView";
			this.Size = new System.Drawing.Size(689, 529);
			this.Load += new System.EventHandler(this.TableCheckConstraintsView_Load);
			this.ResumeLayout(false);

		}
		#endregion

		private void TableCheckConstraintsView_Load(object sender, System.EventArgs e)
		{
			return;
		}

		/// <summary>
		/// Copies the property pane's object into the current row's user data and rewrites that
		/// row's cells from it. Exceptions are swallowed.
		/// </summary>
		private void OnUpdateGrid(object sender, System.EventArgs e)
		{
			try
			{
				// Acts only when the grid has rows beyond DEFAULT_NUM_ROWS, that is, when there is
				// a constraint row to update.
				if (this.keysListWidget.gridKeys.Rows > this.keysListWidget.DEFAULT_NUM_ROWS)
				{
					IBM.Data.Tools.Property.CheckConstraintProperties properties = this.keysListWidget.propertyKeys.PropertyClass as IBM.Data.Tools.Property.CheckConstraintProperties;

					// Example: with gridCurIndex 2, user data slot 2 is updated and DataTable row
					// 1 receives the new values.
					int rowIndex = this.keysListWidget.gridCurIndex;
					this.keysListWidget.gridKeys.UserData(rowIndex, (object)properties);
					DataTable dataTable = this.keysListWidget.gridKeys.DataSource;
					// Replaces the whole row through GetRowValues. Every cell except the name
					// column becomes null.
					dataTable.Rows[rowIndex - 1].ItemArray = this.GetRowValues(properties);
				}
			}
			catch (System.Exception)
			{
			}
			return;
		}

        /// <summary>
        /// Builds a row array as wide as the grid's DataTable and fills only column 0 with the
        /// constraint name. If the DataSource cannot be read, it returns null.
        /// </summary>
        private object[] GetRowValues(IBM.Data.Tools.Property.CheckConstraintProperties properties)               
        {
            object[] retStringArray = null;

            try
            {
                int columnCount = this.keysListWidget.gridKeys.DataSource.Columns.Count;
                retStringArray = new object[columnCount];
                // A null properties argument throws here, and the method then returns the empty
                // array it has already allocated.
                retStringArray[0] = properties.Name;
            }
            catch (System.Exception)
            {
            }
            return retStringArray;
        }

        /// <summary>
        /// Runs when the grid selection moves. It saves the edited name of the previous row and
        /// then loads the new row into the editor and the pane.
        /// </summary>
        private void OnUpdateProperty(object sender, System.EventArgs e)
        {
            object[] previousRow = null;
            IBM.Data.Tools.Property.CheckConstraintProperties previousProperties = null;
            IBM.Data.Tools.Property.CheckConstraintProperties currentProperties = null;

            try
            {
                // With no constraint rows, or right after an add or remove, it does nothing but
                // clear the one-shot flag.
                if (this.keysListWidget.gridKeys.Rows <= this.keysListWidget.DEFAULT_NUM_ROWS || this.skipPropertyUpdate)
                {
                    this.skipPropertyUpdate = false;
                    return;
                }

                // Reads the previous row's cells, converting the grid index to a zero-based
                // DataTable index with - 1.
                previousRow = this.keysListWidget.gridKeys.DataSource.Rows[this.keysListWidget.gridPrevIndex - 1].ItemArray;
                previousProperties = (IBM.Data.Tools.Property.CheckConstraintProperties)this.keysListWidget.propertyKeys.PropertyClass;
                if (null != previousProperties && null != previousRow)
                {
                    // The pane still holds the previous row's object here. The name typed into
                    // that row's cell (column 0) is written back to it before the pane switches.
                    previousProperties.Name = previousRow[0].ToString();
                    this.keysListWidget.gridKeys.UserData(this.keysListWidget.gridPrevIndex, (object)previousProperties);
                }

                // Loads the object of the newly selected row. If the row has none, the editor and
                // pane keep their previous contents.
                currentProperties = (IBM.Data.Tools.Property.CheckConstraintProperties)this.keysListWidget.gridKeys.UserData(this.keysListWidget.gridCurIndex);
                if (null != currentProperties)
                {
                    ((System.Windows.Forms.Control)this.expressionEditor).Text = currentProperties.Expression;
                    this.keysListWidget.propertyKeys.PropertyClass = (object)currentProperties;
                }
                // Redraws the pane whether or not a new object was loaded.
                this.keysListWidget.propertyKeys.RefreshProperty();
            }
            catch (System.Exception)
            {
            }
            return;
        }

        /// <summary>
        /// Wraps an existing constraint in a new properties object made from constraintPrototype
        /// and adds it as a row. A null constraint, or a PropertyClass() result that is not
        /// CheckConstraintProperties, adds nothing.
        /// </summary>
        private void AddConstraint(IBM.Data.Tools.IBMObjects.ConstraintDefinition constraint)
		{
			IBM.Data.Tools.Property.CheckConstraintProperties ctProp = null;
			try
			{
				if (constraint == null)
				{
					return;
				}
				// Before FromObject has created constraintPrototype, this throws into the empty
				// catch and no row is added.
				ctProp = ((IBM.Data.Tools.IBMObjects.SchemaObject2)this.constraintPrototype).PropertyClass() as CheckConstraintProperties;
				if (ctProp == null)
				{
					return;
				}
				// The row shares this constraint object with tableObject. Edits made through the
				// row therefore reach the clone's entry.
				ctProp.ContainedObject = (IBM.Data.Tools.IBMObjects.IConstraint) constraint;

				this.AddConstraintRow(ctProp);
			}
			catch (System.Exception)
			{
			}			
		}

		/// <summary>
		/// Handles the list's Add button by appending a row for a fresh properties object from
		/// constraintPrototype.
		/// </summary>
		private void OnAddGridRow()
		{
			try
			{
				CheckConstraintProperties properties = ((IBM.Data.Tools.IBMObjects.SchemaObject2) this.constraintPrototype).PropertyClass() as CheckConstraintProperties;

				this.AddConstraintRow(properties);
			}
			catch (System.Exception)
			{
			}	

			return;
		}

        /// <summary>
        /// Appends a row for the given properties, selects it, shows its expression and makes it
        /// the pane's object. Exceptions are swallowed after the row may already have been added.
        /// </summary>
        private void AddConstraintRow(IBM.Data.Tools.Property.CheckConstraintProperties properties)
        {
            try
            {
				// Makes the next OnUpdateProperty return early. It therefore does not write a
				// previous row's name into the pane's object while the new row is being set up.
				this.skipPropertyUpdate = true;
				this.keysListWidget.gridKeys.AddRow(this.GetRowValues(properties));
				// After AddRow the new row is the last one. Example: Rows going from 2 to 3 gives
				// rowIndex 2, which is DataTable row 1.
				int rowIndex = this.keysListWidget.gridKeys.Rows - 1;
				this.keysListWidget.gridKeys.Row = this.keysListWidget.gridKeys.Rows - 1;

                ((System.Windows.Forms.Control)this.expressionEditor).Text = properties.Expression;

                // Records the grid position in the contained constraint.
                properties.ContainedObject.PositionProp = rowIndex;
				this.keysListWidget.gridKeys.UserData(rowIndex, (object)properties);
                // Reads the object back from the grid slot, so the pane edits the same instance
                // that the row stores.
                this.keysListWidget.propertyKeys.PropertyClass = this.keysListWidget.gridKeys.UserData(rowIndex) as IBM.Data.Tools.Property.CheckConstraintProperties;
                IBM.Data.Tools.Property.CheckConstraintProperties gct;
                gct = this.keysListWidget.propertyKeys.PropertyClass as IBM.Data.Tools.Property.CheckConstraintProperties;
                gct.AddPropertyCommands();
            }
            catch (System.Exception)
            {
            }
        }

		/// <summary>
		/// Runs before a row is removed. It marks the first matching constraint in the working copy
		/// as DROP so CloneConstraints can still emit it for the change script. A match must agree
		/// on ObjectSchema() and on name, and its ActionFlag() text must equal ACTION_FLAG.NONE. Constraints whose
		/// flag text differs are skipped and left unmarked.
		/// </summary>
		private void OnRemoveGridRow()
		{
			string actionFlag = "";
			IBM.Data.Tools.IBMObjects.ConstraintDefinition constraint = null;
			int index = 0;

			IBM.Data.Tools.Property.CheckConstraintProperties ckProp;

			// Set before the row goes away. OnUpdateProperty then skips the name write-back, and
			// OnAfterRemoveGridRow clears the flag.
			this.skipPropertyUpdate = true;

			try
			{
				VSTrace.EnterIf(VSTrace.GetTraceSwitch(VSComponent.tableDesigner).TraceInfo);

				// Uses the grid's current Row, which is the row about to be removed. If that row
				// has no properties object, nothing is marked.
				ckProp = (IBM.Data.Tools.Property.CheckConstraintProperties) this.keysListWidget.gridKeys.UserData(this.keysListWidget.gridKeys.Row);
				if (ckProp == null)
				{
					return;
				}

				actionFlag = "";
				// Looks entries up by the integer keys 1 through Count, matching the keys that
				// CloneConstraints assigns. A key that is not present yields null and is skipped.
				for (index = 1; this.tableObject.listOfCheckConstraints != null && index <= this.tableObject.listOfCheckConstraints.Count; index++)
				{
					constraint = this.tableObject.listOfCheckConstraints[(object) index] as IBM.Data.Tools.IBMObjects.ConstraintDefinition;
					if (constraint == null)
					{
						continue;
					}
					if (((IBM.Data.Tools.IBMObjects.SchemaObject2)(IBM.Data.Tools.IBMObjects.ConstraintDefinition)ckProp.ContainedObject).ObjectSchema() != ((IBM.Data.Tools.IBMObjects.SchemaObject2) constraint).ObjectSchema())
					{
						continue;
					}
					if (ckProp.Name != constraint.Name)
					{
						continue;
					}

					actionFlag = ((IBM.Data.Tools.IBMObjects.SchemaObject2) constraint).ActionFlag().ToString();
					if (string.Compare(actionFlag, IBM.Data.Tools.IBMObjects.SchemaObject2.ACTION_FLAG.NONE.ToString(), false) != 0)
					{
						continue;
					}
					((IBM.Data.Tools.IBMObjects.SchemaObject2) constraint).ActionFlag(IBM.Data.Tools.IBMObjects.SchemaObject2.ACTION_FLAG.DROP.ToString());
					break;
				}
			}
			catch (System.Exception ex)
			{
				VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.tableDesigner).TraceError, ex.Message);
				VsaiDB2Trace.FncData(151, 1, ex.StackTrace);
			}

			VSTrace.ExitIf(VSTrace.GetTraceSwitch(VSComponent.tableDesigner).TraceInfo);
		}

		private void keysListWidget_Load(object sender, System.EventArgs e)
		{
			return;
		}

        /// <summary>
        /// Clears the one-shot flag after a removal and shows the expression of the row that is now
        /// current. It clears the editor when only the default rows remain.
        /// </summary>
        private void OnAfterRemoveGridRow()
        {
            IBM.Data.Tools.Property.CheckConstraintProperties properties;

            this.skipPropertyUpdate = false;

            try
            {
                VSTrace.EnterIf(VSTrace.GetTraceSwitch(VSComponent.tableDesigner).TraceInfo);

                properties = null;
                // No constraint rows are left, so no expression applies.
                if (this.keysListWidget.gridKeys.Rows == this.keysListWidget.DEFAULT_NUM_ROWS)
                {
                    ((System.Windows.Forms.Control)this.expressionEditor).Text = "";
                }
                else
                {
                    // Uses gridCurIndex, which after the removal points at the row now selected.
                    properties = (IBM.Data.Tools.Property.CheckConstraintProperties)this.keysListWidget.gridKeys.UserData(this.keysListWidget.gridCurIndex);
                    if (properties != null)
                    {
                        ((System.Windows.Forms.Control)this.expressionEditor).Text = properties.Expression;
                    }
                }
			}
			catch (System.Exception ex)
			{
				VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.tableDesigner).TraceError, ex.Message);
				VsaiDB2Trace.FncData(154, 1, ex.StackTrace);
			}

			VSTrace.ExitIf(VSTrace.GetTraceSwitch(VSComponent.tableDesigner).TraceInfo);
		}

        /// <summary>
        /// Saves the editor text as the expression of the current row's properties. It does nothing
        /// when that row has no properties object.
        /// </summary>
        public void UpdateExpression(object sender, IBM.Data.Tools.Widgets.GridControlWidget grid)
        {
            try
            {
                int rowIndex;
                IBM.Data.Tools.Property.CheckConstraintProperties properties;

				rowIndex = this.keysListWidget.gridCurIndex;
				properties = this.keysListWidget.gridKeys.UserData(rowIndex) as IBM.Data.Tools.Property.CheckConstraintProperties;

                if (properties != null)
                {
					// The editor's text is taken as it stands. The expression is not checked here.
					properties.Expression = ((System.Windows.Forms.Control)this.expressionEditor).Text;
					this.keysListWidget.gridKeys.UserData(rowIndex, (object)properties);
                }
            }
            catch (System.Exception)
            {
            }
        }

		/// <summary>
		/// Writes the view's constraints into targetObject.
		/// </summary>
		public override void ToObject(IBM.Data.Tools.IBMObjects.Core targetObject)
		{
			this.CloneConstraints(targetObject);
		}

		/// <summary>
		/// Copies the dropped constraints and the constraints of the grid to the table object
		/// </summary>
		public void CloneConstraints(IBM.Data.Tools.IBMObjects.Core targetObject)
		{
			IBM.Data.Tools.IBMObjects.TableObject2 table = null;
			System.Collections.SortedList constraints = null;
			int key = 0;
			System.Collections.IEnumerator enumerator = null;
			IBM.Data.Tools.IBMObjects.ConstraintDefinition droppedConstraint = null;
			DataTable dataTable = null;
			int rowIndex = 0;
			IBM.Data.Tools.Property.CheckConstraintProperties properties = null;

			try
			{
				VSTrace.EnterIf(VSTrace.GetTraceSwitch(VSComponent.tableDesigner).TraceInfo);

				if (targetObject == null)
				{
					return;
				}
				table = targetObject as IBM.Data.Tools.IBMObjects.TableObject2;
				if (table == null)
				{
					return;
				}

				// A view that was never loaded has no constraints to give: the table keeps its own.
				if (this.tableObject == null)
				{
					return;
				}

				// The target's own list is reused. It is emptied, refilled in key order and then
				// assigned back to the target.
				constraints = null;
				constraints = table.listOfCheckConstraints;
				if (constraints != null)
				{
					constraints.Clear();
				}

				// Keys start at 1 and rise by one per entry. Dropped constraints come first, then
				// the grid rows. Example: a clone holding A (DROP) and B, with grid rows B and C,
				// gives 1:A, 2:B, 3:C.
				key = 1;
				if (this.tableObject != null)
				{
					enumerator = this.tableObject.listOfCheckConstraints.Keys.GetEnumerator();
					while (enumerator.MoveNext())
					{
						droppedConstraint = this.tableObject.listOfCheckConstraints[enumerator.Current] as IBM.Data.Tools.IBMObjects.ConstraintDefinition;
						// Only constraints that OnRemoveGridRow (or an earlier load) flagged DROP
						// are carried over from the clone. Other clone entries reach the target
						// only through grid rows.
						if (((IBM.Data.Tools.IBMObjects.SchemaObject2) droppedConstraint).ActionFlag() == IBM.Data.Tools.IBMObjects.SchemaObject2.ACTION_FLAG.DROP.ToString())
						{
							constraints.Add((object) key++, (object) droppedConstraint);
						}
					}
				}

				// Grid user data indices run from 1 up to the DataTable row count, one above the
				// DataTable index.
				dataTable = this.keysListWidget.gridKeys.DataSource;
				for (rowIndex = 1; rowIndex <= dataTable.Rows.Count; rowIndex++)
				{
					properties = this.keysListWidget.gridKeys.UserData(rowIndex) as IBM.Data.Tools.Property.CheckConstraintProperties;
					if (properties != null)
					{
						// Each row's constraint goes through Clone(), so the target does not
						// receive the instance that the grid edits.
						constraints.Add((object) key++, (object) (IBM.Data.Tools.IBMObjects.ConstraintDefinition) ((IBM.Data.Tools.IBMObjects.Core)(IBM.Data.Tools.IBMObjects.ConstraintDefinition) properties.ContainedObject).Clone());
					}
				}

				if (constraints != null)
				{
					table.listOfCheckConstraints = constraints;
				}
			}
			catch (System.Exception ex)
			{
				VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.tableDesigner).TraceError, ex.Message);
				VsaiDB2Trace.FncData(152, 1, ex.StackTrace);
			}

			VSTrace.ExitIf(VSTrace.GetTraceSwitch(VSComponent.tableDesigner).TraceInfo);
		}

		/// <summary>
		/// Loads the check constraints of the table into the widgets
		/// </summary>
		public override void FromObject(IBM.Data.Tools.IBMObjects.Core sourceObject)
		{
			IBM.Data.Tools.IBMObjects.TableObject2 table = null;
			System.Collections.SortedList constraints = null;
			System.Collections.IEnumerator enumerator = null;
			IBM.Data.Tools.IBMObjects.ConstraintDefinition constraint = null;
			IBM.Data.Tools.IBMObjects.DataConn connection;

			// Reloads only on the first activation (ViewChanged[4] is set by OnActivate) or after
			// a script has been applied. Otherwise the grid keeps its current rows.
			if (((TableDesigner) this.ParentDesigner).ViewChanged[4] == false)
			{
				if (((TableDesigner) this.ParentDesigner).ScriptApplied == false)
				{
					return;
				}
			}

			try
			{
				VSTrace.EnterIf(VSTrace.GetTraceSwitch(VSComponent.tableDesigner).TraceInfo);

				// Empties the grid before the null checks below. A null or non-table source
				// therefore leaves an empty grid, while the earlier tableObject stays in place.
				this.keysListWidget.gridKeys.ClearAll(IBM.Data.Tools.Widgets.GridControlWidget.CLEAR_OPTION.ROWS);

                // A new prototype is created on each load. When the input object's parent is a
                // DataConn, the prototype gets that connection as its Parent.
                this.constraintPrototype = new IBM.Data.Tools.IBMObjects.ConstraintDefinition();
                connection = null;

                if (this.ParentDesigner != null && this.ParentDesigner.InputObject != null && this.ParentDesigner.InputObject.Parent != null)
                {
                    connection = this.ParentDesigner.InputObject.Parent as IBM.Data.Tools.IBMObjects.DataConn;
                }

                if (connection != null)
                {
                    this.constraintPrototype.Parent = connection;
                }

                if (sourceObject == null)
                {
                    return;
                }
				table = sourceObject as IBM.Data.Tools.IBMObjects.TableObject2;
                if (table == null)
                {
                    return;
                }

				// Rows edit this clone, not the source table. The source changes only when
				// CloneConstraints writes into a target.
				this.tableObject = (IBM.Data.Tools.IBMObjects.TableObject2) ((IBM.Data.Tools.IBMObjects.Core) table).Clone();
				if (this.tableObject == null)
				{
					return;
				}

				constraints = this.tableObject.listOfCheckConstraints;
				if (constraints != null && constraints.Count != 0)
				{
					enumerator = constraints.Keys.GetEnumerator();
					while (enumerator.MoveNext())
					{
						constraint = constraints[enumerator.Current] as IBM.Data.Tools.IBMObjects.ConstraintDefinition;
						if (constraint == null)
						{
							continue;
						}
						// Records each constraint's loaded name as its original name before the
						// user can rename it in the grid.
						constraint.SetOriginalName(constraint.Name);
						this.AddConstraint(constraint);
					}
				}
			}
			catch (System.Exception ex)
			{
				VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.tableDesigner).TraceError, ex.Message);
				VsaiDB2Trace.FncData(153, 1, ex.StackTrace);
			}

			VSTrace.ExitIf(VSTrace.GetTraceSwitch(VSComponent.tableDesigner).TraceInfo);
		}

        /// <summary>
        /// Holds no checks and returns true, so OnDeactivate always allows deactivation.
        /// </summary>
        private bool ValidateConstraintNames()
        {
			return true;
		}

		public override void AfterExecuteScriptMethod(object sender, IBMVSScriptEventArgs e)
		{
			return;
		}

		/// <summary>
		/// Returns the part of the key's text before the first comma, in upper case. Example:
		/// Keys.C | Keys.Alt prints as "C, Alt", which gives "C". It returns null when there is no
		/// comma.
		/// </summary>
		private string GetAccessKey(System.Windows.Forms.Keys keyData)
		{
			string keyText = keyData.ToString().Trim().ToUpper();
			int separatorIndex = keyText.IndexOf(",");
			if (separatorIndex == -1) return null;
			return keyText.Substring(0, separatorIndex);
		}

		protected override bool ProcessCmdKey(ref System.Windows.Forms.Message msg, System.Windows.Forms.Keys keyData)
		{
			string accessKey;

			// Reacts only when ALT appears after the start of the key text, as it does in a
			// combination such as "C, Alt".
			if (keyData.ToString().ToUpper().IndexOf("ALT") > 0)
			{
				accessKey = this.GetAccessKey(keyData);
				// Builds the mnemonic form, for example "&C", that is searched for in the section
				// titles.
				accessKey = "&" + accessKey;
				System.Diagnostics.Trace.WriteLine(accessKey);

				// Focuses the collapse button of the section whose localized title contains the
				// mnemonic. The list section is checked first.
				if (IBM.Data.Tools.Utilities.Common.CNLS.loadString("CHK_CONST_LIST_SEC_TITLE").ToUpper().IndexOf(accessKey.ToUpper()) > 0)
				{
					this.keysListWidget.CollapseExpandButton.Focus();
				}
				else if (IBM.Data.Tools.Utilities.Common.CNLS.loadString("CHK_CONST_EXPRESSION_SEC_TITLE").ToUpper().IndexOf(accessKey.ToUpper()) > 0)
				{
					this.expressionEditor.CollapseExpandButton.Focus();
				}

			}
			// The key is always passed on to the base handler, even after focus has moved.
			return base.ProcessCmdKey(ref msg, keyData);
		}

		/// <summary>
		/// Fires when the editor loses focus after validation. It is the point where typed
		/// expressions are stored into the current row.
		/// </summary>
		private void expressionEditor_Validated(object sender, System.EventArgs e)
		{
			this.UpdateExpression(null, null);
		}
    } /* class TableCheckConstraintsView */
}
