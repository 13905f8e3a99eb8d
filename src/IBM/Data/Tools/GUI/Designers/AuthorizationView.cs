using System;
using System.ComponentModel;
using System.Collections;
using System.Windows.Forms;
using System.Drawing;
using System.Data;
using IBM.Data.Tools.Design.Widget;
using IBM.Data.Tools.Utilities.Common;
using C1.Win.C1FlexGrid;

namespace IBM.Data.Tools.GUI.Designers {
	/// <summary>
	///  AuthorizationView class .This is View for designer contains Prvileges and Roles Section and there
	///  UI managers will be initialized in the constructor. Activate Event and Screen Loading, putting the 
	///  Data on the Screen and Interacars with EventHandlers(Grants, Revokes, Allows, Menu Items Events, Add 
	///  Button,and etc...) 
	///  All the validation ,Adding grid rows and columns are taken care in this class.
	/// </summary>
	public class AuthorizationView : IBMVSDesignerView {
		private System.ComponentModel.IContainer components;

		private IBM.Data.Tools.Widgets.PrivilegesWidget pvw;
		private DataTable IDENTIFIERGRID_SAMPLE;
		private DataTable PRIVILEGESGRID_SAMPLE;
		private IBM.Data.Tools.IBMObjects.PrivilegeItem privilegeItem;
		private ArrayList arrTypes;
		private ArrayList arrPTypes;
		private ArrayList arrPrivileges;
		private System.Collections.Generic.List<IBM.Data.Tools.IBMObjects.IPrivilege> _privLst;
		private int IDENTIFIERGRID_COLUMN_IDENTIFIER_INDEX;
		private int IDENTIFIERGRID_COLUMN_TYPE_INDEX;

		private string USER;
		private string GROUP;
		private string PRIVILEGESGRID_PRIVILEGE_CAPTION;
		private string PRIVILEGESGRID_VALUE_CAPTION;
		private string IDENTIFIER_CAPTION;
		private string TYPE_CAPTION;
		private string REVOKE;
		private string YES;
		private string GRANT;
		private string PUBLIC;

		private bool isEditable;
		private IBM.Data.Tools.Widgets.PrivilegesRolesWidget privilegesRolesWidget1;
		public bool supportsProviderFeature;

		///<summary>
		/// Connection of the object shown in the designer.
		/// </summary>
		protected IBM.Data.Tools.IBMObjects.DataConn dataConn;
		private string thisValue;
		public bool isFirstLoad = true;
		private string _strUser = "";
		/// <summary>
		/// default constructor
		/// </summary>
		public AuthorizationView() {
			SetupDesignerView();
			// The privileges are loaded on the first activation of the view, not when it is
			// constructed.
			this.OnActivateHandler += new IBMVSDesignerCore.ActivateDesignerEventHandler(OnShowViewHandler);
		}

		/// <summary>
		/// Sets the focus order of the privileges widget, hooks the grid event handlers and
		/// reads the connection of the object shown in the designer.
		/// </summary>
		/// <param name="theManager"></param>
		/// <param name="xpath"></param>
		protected override void InitializeWidgets(IBMVSWidgetManager theManager, string xpath) {
			this.arrPrivileges = new ArrayList();
			///When loading privileges grid child controls have to get focus before parent control
			if (pvw.IdentifierGrid.CanFocus) {
				pvw.IdentifierGrid.Focus();
			}
			if (pvw.PrivilegesGrid.CanFocus) {
				pvw.PrivilegesGrid.Focus();
			}
			if (pvw.btnAdd.CanFocus) {
				pvw.btnAdd.Focus();
			}
			pvw.OnAddGridRowHandler += new Widgets.PrivilegesWidget.AddGridRowEventHandler(IdentifierGrid_AddGridRow);
			pvw.OnRemoveGridRowHandler += new Widgets.PrivilegesWidget.RemoveGridRowEventHandler(IdentifierGrid_RemoveGridRow);
			pvw.OnGrantAllBtnClickHandler += new Widgets.PrivilegesWidget.GrantAllButtonClickEventHandler(grantallbtnclick);
			pvw.OnRevokeAllBtnClickHandler += new Widgets.PrivilegesWidget.RevokeAllButtonClickEventHandler(revokeallbtnclick);
			pvw.OnAllowAllBtnClickHandler += new Widgets.PrivilegesWidget.AllowAllButtonClickEventHandler(allowallbtnclick);
			pvw.PrivilegesGrid.GridEnterCell +=new Widgets.GridControlWidget.EnterEventHandler(OnPrivilegesGridEnterCell);
			pvw.IdentifierGrid.GridEnterCell+=new Widgets.GridControlWidget.EnterEventHandler(OnIdentifierGridEnterCell);
			pvw.IdentifierGrid.GridComboClose +=new Widgets.GridControlWidget.ComboCloseEventHandler(IdentifierGrid_GridComboClose);
			pvw.IdentifierGrid.GridComboDropDown+=new Widgets.GridControlWidget.ComboDropDownEventHandler(IdentifierGrid_GridComboDropDown);
			pvw.IdentifierGrid.GridBeforeEdit += new Widgets.GridControlWidget.BeforeEditEventHandler(IdentifierGrid_GridBeforeEdit);
			this.ToolbarActivateImage = DB2DesignerGraphics.GetAuthorizationViewImage();
			privilegesRolesWidget1.RolesGrid.ReadOnly = false;
			if (ParentDesigner != null && ParentDesigner.InputObject != null && ParentDesigner.InputObject.Parent != null) {
				dataConn = ParentDesigner.InputObject.Parent as IBM.Data.Tools.IBMObjects.DataConn;
			}
            if (dataConn != null)
            {
                if (dataConn.VsConnInst != null)
                {
                    // When the connection or its provider instance is missing,
                    // supportsProviderFeature stays false. OnLoadSections then removes the roles
                    // section, and NLSize uses the group caption instead of the role caption.
                    supportsProviderFeature = dataConn.VsConnInst.ListOfFeatures.IsFeatureSupported(IBM.Data.Tools.Provider.Common.ProviderFeature.Feature_GetCatalogGroups);
                }
                else
                    return;
            }
            else
                return;
		}


		/// <summary>
		///  Screen loading: removes the roles section when not supported and disables the privileges
		///  section for routines that belong to a module
		/// </summary>
		protected override void OnLoadSections() {
			F1HelpKeyword = "vs.ibmdb.dsgnr.privileges";
			if (!supportsProviderFeature) {
				RemoveSection(this.privilegesRolesWidget1);
			}
			// When users cannot be set, the module checks below are skipped and the privileges
			// section stays enabled.
			if (!dataConn.VsConnInst.ListOfFeatures.IsFeatureSupported(IBM.Data.Tools.Provider.Common.ProviderFeature.Feature_SetUsers)) {
				return;
			}
			IBM.Data.Tools.IBMObjects.RoutineObject routine = ParentDesigner.InputObject as IBM.Data.Tools.IBMObjects.RoutineObject;
			// Privileges of a routine or function that belongs to a module are shown read-only.
			if (routine != null && routine.ModuleName() != null && routine.ModuleName().Trim().Length > 0) {
				pvw.Enabled = false;
			}
			IBM.Data.Tools.IBMObjects.FunctionObject function = ParentDesigner.InputObject as IBM.Data.Tools.IBMObjects.FunctionObject;
			if (function == null || function.FunctionModuleName() == null) {
				return;
			}
			if (function.FunctionModuleName().Trim().Length > 0) {
				pvw.Enabled = false;
			}
		}

		/// <summary>
		/// Loads the captions and combo values of the identifier and privilege grids.
		/// </summary>
		public override void NLSize() {
			USER = CNLS.loadString("PRIVILEGE_USER");
			if (supportsProviderFeature) {
				GROUP = CNLS.loadString("PRIVILEGE_ROLE");
			}
			else {
				GROUP = CNLS.loadString("PRIVILEGE_GROUP");
			}
			PRIVILEGESGRID_PRIVILEGE_CAPTION = CNLS.loadString("PRIVILEGE_PRIVILEGE");
			PRIVILEGESGRID_VALUE_CAPTION = CNLS.loadString("PRIVILEGE_VALUE");
			IDENTIFIER_CAPTION = CNLS.loadString("PRIVILEGE_IDENTIFIER");
			// The identifier grid type column is named by this caption, tab included, and the
			// header checks compare against the same string.
			TYPE_CAPTION = CNLS.loadString("PRIVILEGE_TYPE") + "\t";
			REVOKE = CNLS.loadString("PRIVILEGE_NO");
			YES = CNLS.loadString("PRIVILEGE_YES");
			GRANT = CNLS.loadString("PRIVILEGE_GRANT");
			PUBLIC = CNLS.loadString("PRIVILEGE_PUBLIC");
			privilegesRolesWidget1.TitleCaption = CNLS.loadString("PRIVILEGESVIEW_ROLES_SECTION");
			privilegesRolesWidget1.RolesGridTitle = CNLS.loadString("PRIVILEGESVIEW_ROLES_GRID_TITLE");
			pvw.TitleCaption = CNLS.loadString("PRIVILEGESVIEW_PRIVILEGES_SECTION");
		}
		
		/// <summary>
		/// Identifier and privilege grids title..
		/// </summary>
		public override void ApplyAccessibility() {
			pvw.IdentifierGridTitle= CNLS.loadString("IDENTIFIERGRID_TITLE");
			pvw.PrivilegesGridTitle= CNLS.loadString("PRIVILEGESGRID_TITLE");
			this.DesignerTitle = CNLS.loadString("AUTHORIZATIONVIEW_TITLE");
			pvw.Accesselize();
		}

		///<summary>
		///This method creates the identifier grid table definition
		/// </summary>
		/// return DataTable
		public DataTable CreateIdentifierTable() {
			// The name of the hidden column is kept in the field thisValue. The thisValue locals
			// in the event handlers are separate variables.
			thisValue = "editable";
			DataTable ITabledataTable = new DataTable();
			try {
				ArrayList comboData = new ArrayList();
				comboData.Add(USER); 
				// The group type is offered only when the provider supports groups. Otherwise
				// every row is a user row.
				if (isEditable)
					comboData.Add(GROUP);
				ITabledataTable.TableName= "IdentifierTable";
				ITabledataTable.Columns.Add(TYPE_CAPTION,typeof(string));
				ITabledataTable.Columns.Add(IDENTIFIER_CAPTION,typeof(string));
				// This column holds the per-row editable flag that GridBeforeEdit checks. It is
				// hidden from the user.
				ITabledataTable.Columns.Add(thisValue,typeof(string));
				// The type column is a fixed pick list. The identifier column is an editable combo
				// whose list OnIdentifierGridEnterCell swaps between users and groups.
				ITabledataTable.Columns[TYPE_CAPTION].ExtendedProperties.Add("Combo",comboData);
				ITabledataTable.Columns[IDENTIFIER_CAPTION].ExtendedProperties.Add("ComboEdit",arrTypes);
				pvw.SetIdentifierGridColumnsDefinition(ITabledataTable);
				pvw.IdentifierGrid.Grid.Cols[thisValue].Visible=false;
			}
			catch(Exception exp) {
				VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.DESIGNERS).TraceError,exp.StackTrace);
				VsaiDB2Trace.FncData(85, 1, exp.StackTrace);
			}
			return ITabledataTable;
		}

		/// <summary>
		///This method creates the privileges grid table definition
		/// </summary>
		/// return DataTable
		public DataTable CreatePrivilegesTable() {
				 DataTable PrivDataTable;
				 ArrayList arrData;
			
					 try { 
						 PrivDataTable = new DataTable();
						 arrData= new ArrayList();
						 PrivDataTable.TableName="PrivilegesTable";
						 PrivDataTable.Columns.Add(PRIVILEGESGRID_PRIVILEGE_CAPTION,typeof(string));
						 PrivDataTable.Columns.Add(PRIVILEGESGRID_VALUE_CAPTION,typeof(string));
						 PrivDataTable.Columns[PRIVILEGESGRID_VALUE_CAPTION].ExtendedProperties.Add("Combo",arrData);
						 pvw.PrivilegesGrid.Col=1;
						 pvw.SetPrivilegesGridColumnsDefinition(PrivDataTable);
						 return PrivDataTable;
					 }
					 catch(Exception exp) {
						 VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.DESIGNERS).TraceError,exp.StackTrace);
						 VsaiDB2Trace.FncData(86, 1, exp.StackTrace);
					 }
				return null;
		}

		#region Set Privileges Data to grid Methods
		/// <summary>
		/// Adds one row for each available privilege with its default value (or its first value
		/// when the default is not one of the values) to the given privileges table.
		/// </summary>
		/// <param name="privilegesTable"></param>
		private void setPrivilegesDataToGrid(DataTable privilegesTable) {
			try {
				if (arrPrivileges != null && arrPrivileges.Count != 0) {
					for(int j = 0; j < arrPrivileges.Count; j++) {
						IBM.Data.Tools.Provider.Common.VSDBPrivilege privilege = (IBM.Data.Tools.Provider.Common.VSDBPrivilege)arrPrivileges[j];
						// Privileges with no values get no row.
						if (privilege.PrivilegeValues == null || privilege.PrivilegeValues.Count == 0) {
							continue;
						}
						DataRow row = privilegesTable.NewRow();
						row[PRIVILEGESGRID_PRIVILEGE_CAPTION] = privilege.PrivilegeName.ToString();
						// When the default is not one of the values, the first value is used.
						if (privilege.PrivilegeValues.Contains(privilege.DefaultValue)) {
							row[PRIVILEGESGRID_VALUE_CAPTION] = privilege.DefaultValue.ToString();
						}
						else {
							row[PRIVILEGESGRID_VALUE_CAPTION] = privilege.PrivilegeValues[0];
						}
						privilegesTable.Rows.Add(row);
					}
				}
			}
			catch(Exception exp) {
				VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.DESIGNERS).TraceError,"Error in defining Privilege Grid Rows");
				VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.DESIGNERS).TraceError,exp.StackTrace);
				VsaiDB2Trace.FncData(87, 1, exp.StackTrace);
			}
		}
		#endregion Set Privileges Data to grid Methods

		#region Do the dispose if needed..
		/// <summary>
		/// This is the Disose - it calls IBMVSDesignerView Dispose method to save changes if any made in the Designeview
		/// </summary>
		/// <param name="disposing"></param>
		protected override void Dispose( bool disposing ) {
			if( disposing ) {
				if(components != null) {
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#endregion Do the dispose if needed..

		#region GUI initializations
		/// <summary>
		/// GUI Initializations related Methodhave been taken care of .
		/// </summary>
		private void SetupDesignerView() {
			this.pvw = new Widgets.PrivilegesWidget();
			this.privilegesRolesWidget1 = new Widgets.PrivilegesRolesWidget();
			this.SuspendLayout();
			// 
			// pvw
			// 
			this.pvw.AutoSize = true;
			this.pvw.CodeGenerator = null;
			this.pvw.CollapseExpandButton = null;
			this.pvw.DataConnectionXML = null;
			this.pvw.ExpandInitially = true;
			this.pvw.IdentifierGridTitle = "label1";
			this.pvw.IncludeConnectionXML = true;
			this.pvw.Location = new System.Drawing.Point(3, 132);
			this.pvw.MasterModelDOM = null;
			this.pvw.Mode = IBMVSCodeGenerator.CodeGeneratorMode.EXISTING;
			this.pvw.ModelDOMXpath = null;
			this.pvw.Name = "pvw";
			this.pvw.OriginalMasterModelDOM = null;
			this.pvw.PrivilegesGridTitle = "label2";
			this.pvw.Sectionlize = true;
			this.pvw.Size = new System.Drawing.Size(448, 219);
			this.pvw.TabIndex = 1;
			this.pvw.UIManager = null;
			this.pvw.Value = null;
			this.pvw.XMLManagerRootTagName = "IBM_VS_WIDGET_MANAGER";

			// 
			// privilegesRolesWidget1
			// 
			this.privilegesRolesWidget1.CodeGenerator = null;
			this.privilegesRolesWidget1.CollapseExpandButton = null;
			this.privilegesRolesWidget1.DataConnectionXML = null;
			this.privilegesRolesWidget1.ExpandInitially = false;
			this.privilegesRolesWidget1.IncludeConnectionXML = true;
			this.privilegesRolesWidget1.Location = new System.Drawing.Point(3, 3);
			this.privilegesRolesWidget1.MasterModelDOM = null;
			this.privilegesRolesWidget1.Mode = IBMVSCodeGenerator.CodeGeneratorMode.EXISTING;
			this.privilegesRolesWidget1.ModelDOMXpath = null;
			this.privilegesRolesWidget1.Name = "privilegesRolesWidget1";
			this.privilegesRolesWidget1.OriginalMasterModelDOM = null;
			this.privilegesRolesWidget1.RolesGridTitle = "label1";
			this.privilegesRolesWidget1.Sectionlize = true;
			this.privilegesRolesWidget1.Size = new System.Drawing.Size(150, 114);
			this.privilegesRolesWidget1.TabIndex = 0;
			this.privilegesRolesWidget1.UIManager = null;
			this.privilegesRolesWidget1.Value = null;
			this.privilegesRolesWidget1.XMLManagerRootTagName = "IBM_VS_WIDGET_MANAGER";
			// 
			// AuthorizationView
			// 
			this.AutoSize = true;
			this.Controls.Add(this.privilegesRolesWidget1);
			this.Controls.Add(this.pvw);
			this.ExpandInitially = true;
			this.Name = "AuthorizationView";
			this.Size = new System.Drawing.Size(462, 354);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion GUI initializations

		#region Grant Revoke and Allow AL Button Event HandlersS

		/// <summary>
		/// This is a identifier grid addrow event handler
		/// it creates a new grid row with default privilege values
		/// </summary>
		private void IdentifierGrid_AddGridRow() {
			if(PRIVILEGESGRID_SAMPLE == null) {
				return;
			}
			// Each new row gets its own copy of the default privileges table, so edits to one row
			// do not change another.
			AddGridRow(PRIVILEGESGRID_SAMPLE.Copy(),null,true,true);
		}

		/// <summary>
		/// This method set the privilege grid and identifier grid values.
		/// </summary>
		/// <param name="dt"></param>
		/// <param name="nextUser"></param>
		/// <param name="isUser"></param>
		/// <param name="addRow"></param>
		private void AddGridRow(DataTable dt,string nextUser,bool isUser, bool addRow) {
			try
			{
				DataTable dataTablePserm = dt;
				// The array follows the identifier table columns: 0 is the type, 1 is the
				// identifier and 2 is the editable flag. The identifier stays null when no name is
				// given, as for rows added by the Add button.
				Object [] objArray = new Object[(pvw.IdentifierGrid.DataSource.Columns.Count)];
				// Without group support, every row is a user row whatever isUser says.
				if(!isEditable) {
					objArray[0] = USER;
				}
				else if(isUser) {
					objArray[0] = USER;
				}
				else {
					objArray[0] = GROUP;
				}
				if(nextUser != null && nextUser.Trim().Length != 0) {
					objArray[1] = nextUser;
				}
				if(addRow) {
					objArray[2] = true;
				}
				else {
					objArray[2] = false;
				}
				int LastRowIndex = pvw.IdentifierGrid.Rows - 1;
				if(LastRowIndex < 0) {
					LastRowIndex = 0;
				}
				// Each identifier row keeps its own copy of the privileges table as its UserData.
				// The key LastRowIndex+1 is the index the row added below will get. With only the
				// header row, Rows is 1, LastRowIndex is 0 and the key is 1. WriteToObject reads
				// the table back under the same index.
				pvw.IdentifierGrid.UserData(LastRowIndex+1, dataTablePserm);
				pvw.PrivilegesGrid.DataSource = dataTablePserm;
				pvw.IdentifierGrid.AddRow(objArray);
				pvw.IdentifierGrid.Row = pvw.IdentifierGrid.Grid.Rows.Count - 1;
			}
			catch(Exception ex) {
				VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.DESIGNERS).TraceError, ex.StackTrace);
				VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.DESIGNERS).TraceError, "Error in AddGridRowMethod in Authorization View");
				VsaiDB2Trace.FncData(88, 1, ex.StackTrace);
			}
		}

		/// <summary>
		/// This is a GrantAll event handler which sets every privilege to grant (or to yes when grant is not a value)
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void grantallbtnclick(object sender, System.EventArgs e) {
			try {
				DataTable privilegesGridSample= pvw.PrivilegesGrid.DataSource as DataTable;
				int valueIndex=pvw.PrivilegesGrid.Grid.Cols[PRIVILEGESGRID_VALUE_CAPTION].Index;
				int privilegesCount = pvw.PrivilegesGrid.Rows;
				// Rows counts the header row, so Rows - 1 is the number of privilege rows. Row i
				// of the data table is taken to be arrPrivileges[i]. The grid column index is one
				// higher than the DataTable column index because of the fixed column, hence
				// valueIndex-1.
				for(int i = 0; i < privilegesCount - 1 ; i++) {
					IBM.Data.Tools.Provider.Common.VSDBPrivilege privilege = (IBM.Data.Tools.Provider.Common.VSDBPrivilege)arrPrivileges[i];
					if(privilege.PrivilegeValues.Contains(GRANT)) {
						privilegesGridSample.Rows[i][valueIndex-1]=GRANT;
					}
					else if(privilege.PrivilegeValues.Contains(YES)) {
						privilegesGridSample.Rows[i][valueIndex-1]=YES;
					}
				}
			}
			catch(Exception exp) {
				VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.DESIGNERS).TraceError,"Error in the grantall btn click method");
				VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.DESIGNERS).TraceError,exp.Message);
				VsaiDB2Trace.FncData(89, 1, exp.Message);
			}
		}

		/// <summary>
		/// This is a AllowAll event handler which sets every privilege that allows it to yes
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void allowallbtnclick(object sender, System.EventArgs e) {
			try {
				DataTable privilegesGridSample= pvw.PrivilegesGrid.DataSource as DataTable;
				int valueIndex=pvw.PrivilegesGrid.Grid.Cols[PRIVILEGESGRID_VALUE_CAPTION].Index;
				int privilegesCount = pvw.PrivilegesGrid.Rows;
				// The privilege row range and the valueIndex-1 column shift follow the same rule
				// as in grantallbtnclick.
				for(int i=0; i < privilegesCount - 1; i++) {
					if(((IBM.Data.Tools.Provider.Common.VSDBPrivilege)arrPrivileges[i]).PrivilegeValues.Contains(YES)) {
						privilegesGridSample.Rows[i][valueIndex-1]=YES;
					}
				}
			}
			catch(Exception exp) {
				VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.DESIGNERS).TraceError,"Error in the allowall btn click method");
				VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.DESIGNERS).TraceError,exp.Message);
				VsaiDB2Trace.FncData(90, 1, exp.Message);
			}
		}

		/// <summary>
		/// This is a RevokeAll event handler which sets every privilege that allows it to no
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void revokeallbtnclick(object sender, System.EventArgs e) {
			try {
				DataTable privilegesGridSample= pvw.PrivilegesGrid.DataSource as DataTable;
				int valueIndex=pvw.PrivilegesGrid.Grid.Cols[PRIVILEGESGRID_VALUE_CAPTION].Index;
				int privilegesCount = pvw.PrivilegesGrid.Rows;
				// The privilege row range and the valueIndex-1 column shift follow the same rule
				// as in grantallbtnclick.
				for(int i = 0; i < privilegesCount - 1 ; i++) {
					if(((IBM.Data.Tools.Provider.Common.VSDBPrivilege)arrPrivileges[i]).PrivilegeValues.Contains(REVOKE)) {
						privilegesGridSample.Rows[i][valueIndex-1]=REVOKE;
					}
				}
			}
			catch(Exception exp) {
				VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.DESIGNERS).TraceError,"Error in the grantall btn click method");
				VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.DESIGNERS).TraceError,exp.Message);
				VsaiDB2Trace.FncData(91, 1, exp.Message);
			}
		}

		#endregion Grant Revoke and Allow AL Button Event Handlers

		/// <summary>
		/// This is the grid enter cell event hadler -- which populates the combo box based on different privilege name value.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		public void OnPrivilegesGridEnterCell(object sender, System.EventArgs e) {
			try {
				string thisValue = null;
				DataTable dataTableSample= pvw.PrivilegesGrid.DataSource as DataTable;
				if(pvw.PrivilegesGrid.Col > 0) {
					if(pvw.PrivilegesGrid.Row > 0) {
						// GetValue takes the column first and the row second. The privilege name
						// is in the column left of the value column, and row 0 is the header.
						thisValue = pvw.PrivilegesGrid.GetValue(pvw.PrivilegesGrid.Col-1,pvw.PrivilegesGrid.Row);
					}
				}
				if(thisValue == null)
					return;
				if(arrPrivileges == null)
					return;
				if(arrPrivileges.Count==0)
					return;
				for(int j=0;j<arrPrivileges.Count;j++) {
					IBM.Data.Tools.Provider.Common.VSDBPrivilege privilege = (IBM.Data.Tools.Provider.Common.VSDBPrivilege)arrPrivileges[j];
					if(privilege.PrivilegeName.Equals(thisValue)) {
						// This replaces the combo list of the whole value column, so the values
						// offered always belong to the privilege in the current row.
						dataTableSample.Columns[PRIVILEGESGRID_VALUE_CAPTION].ExtendedProperties["Combo"]= privilege.PrivilegeValues;
						break;
					}
				}
			}
			catch(Exception exp) {
				VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.DESIGNERS).TraceError,"Error in the privilegesgrid_entercell method");
				VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.DESIGNERS).TraceError,exp.Message);
				VsaiDB2Trace.FncData(92, 1, exp.Message);
			}
		}

		/// <summary>
		/// Identifier grid before edit event - cancels the edit of rows that are not editable
		/// </summary>
		/// <param name="service"></param>
		/// <param name="e"></param>
		private void IdentifierGrid_GridBeforeEdit(object service, C1.Win.C1FlexGrid.RowColEventArgs e) {
			int ivRow = pvw.IdentifierGrid.Row;
			// Column 3 of the grid is the hidden "editable" column: grid column 0 is the fixed
			// column, then type, identifier and editable. AddGridRow stores a bool there and
			// UncheckIdentifierRows writes "false", so ToUpper lets "False" and "false" both
			// cancel the edit.
			if(pvw.IdentifierGrid.GetValue(3,ivRow).ToUpper().Equals("FALSE")) {
				e.Cancel=true;
				return;
			}
			e.Cancel=false;
		}

		/// <summary>
		/// Identifier Grid entercell -- this populates the identifier combo with users or groups based on the type
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		public void OnIdentifierGridEnterCell(object sender, System.EventArgs e) {
			try {
				string thisValue=null;
				string thisType=null;
				DataTable ITabledataTable=null;
				if(!isEditable) {
					return;
				}
				if(pvw.IdentifierGrid.Col > 0) {
					if(pvw.IdentifierGrid.Row > 0) {
						thisValue =pvw.IdentifierGrid.GetValue(pvw.IdentifierGrid.Col,0);
						// The header text is compared with TYPE_CAPTION, which includes the
						// trailing tab.
						if(thisValue.Equals(TYPE_CAPTION)) {
							return;
						}
						ITabledataTable=pvw.IdentifierGrid.DataSource;
						// The type sits in the column left of the identifier. For a group row the
						// identifier combo offers the groups list, and for any other type the
						// users list.
						thisType=pvw.IdentifierGrid.GetValue(pvw.IdentifierGrid.Col -1,pvw.IdentifierGrid.Row);
						if(thisType!=null){
							if(!thisType.Equals(GROUP)) {
								ITabledataTable.Columns[IDENTIFIER_CAPTION].ExtendedProperties["ComboEdit"]=arrTypes;
							}
							else {
								ITabledataTable.Columns[IDENTIFIER_CAPTION].ExtendedProperties["ComboEdit"]=arrPTypes;
							}
						}
					}
				}
			}
			catch(Exception exp) {
				VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.DESIGNERS).TraceError,"Error in the identifiergrid_entercell method");
				VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.DESIGNERS).TraceError,exp.Message);
				VsaiDB2Trace.FncData(93, 1, exp.Message);
			}
		}

		/// <summary>
		/// Identifier Grid comboClose event handler.
		/// This eventHandler clears the identifier when the type of the row was changed
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void IdentifierGrid_GridComboClose(object sender, System.EventArgs e) {
			string thisValue = null;
			string TypeValue=null;
			try {
				if(!isEditable) {
					return;
				}
				thisValue=pvw.IdentifierGrid.GetValue(pvw.IdentifierGrid.Col,0);
				if(thisValue.Equals(IDENTIFIER_CAPTION)) {
					return;
				}
				// When the combo closes on the type column, this reads the newly chosen type. If
				// it differs from the type remembered at drop-down, the identifier is cleared,
				// because the name belongs to the other list.
				TypeValue = pvw.IdentifierGrid.GetValue(pvw.IdentifierGrid.Col,pvw.IdentifierGrid.Row);
				if(!TypeValue.Equals(GROUP)) {
					if(!_strUser.Equals(USER)) {
						pvw.IdentifierGrid.Grid[pvw.IdentifierGrid.Row,pvw.IdentifierGrid.Grid.Cols[IDENTIFIER_CAPTION].Index] ="";
					}
				}
				else if(!_strUser.Equals(GROUP)) {
					pvw.IdentifierGrid.Grid[pvw.IdentifierGrid.Row,pvw.IdentifierGrid.Grid.Cols[IDENTIFIER_CAPTION].Index] ="";
				}
			}
			catch(Exception exp) {
				VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.DESIGNERS).TraceError,"Error in the identifiergrid_comboclose method");
				VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.DESIGNERS).TraceError,exp.Message);
				VsaiDB2Trace.FncData(94, 1, exp.Message);
			}
		}

		/// <summary>
		/// Identifier Grid comboboxes dropdown eventhandler
		/// Remembers the type of the row before it is changed.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void IdentifierGrid_GridComboDropDown(object sender, System.EventArgs e) {
			String thisValue=null;
			try {
				if(!isEditable) {
					return;
				}
				thisValue=pvw.IdentifierGrid.GetValue(pvw.IdentifierGrid.Col,0);
				if(!thisValue.Equals(IDENTIFIER_CAPTION)) {
					// This remembers the row's type, taken from the column left of the identifier
					// column, before the drop-down changes it. IdentifierGrid_GridComboClose
					// compares the new type against it.
					_strUser = pvw.IdentifierGrid.Grid[pvw.IdentifierGrid.Row,pvw.IdentifierGrid.Grid.Cols[IDENTIFIER_CAPTION].Index-1].ToString();
				}
			}
			catch(Exception exp) {
				VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.DESIGNERS).TraceError,"Error in the IdentifierGrid_GridComboDropDown");
				VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.DESIGNERS).TraceError,exp.Message);
				VsaiDB2Trace.FncData(95, 1, exp.Message);
			}
		}

		/// <summary>
		///This is the ToObject Method between Identifier And Privilege Grids  as well as with Designer Objects 
		/// </summary>
		public override void ToObject(IBM.Data.Tools.IBMObjects.Core obj) {
			// A view that was never loaded (FromObject) shows none of the object's privileges.
			if(_privLst == null)
				return;
			WriteToObject(obj);
		}

		/// <summary>
		/// Writes the identifiers with their privileges and the roles from the grids into the designer object.
		/// Typ will be Group/USer
		/// Identifier will be the name
		/// </summary>
		/// <param name="obj"></param>
		public void WriteToObject(IBM.Data.Tools.IBMObjects.Core obj) {
			try {
				IBM.Data.Tools.IBMObjects.SchemaObject2 apObj = obj as IBM.Data.Tools.IBMObjects.SchemaObject2;
				System.Collections.Generic.List<IBM.Data.Tools.IBMObjects.IPrivilege> privileges = apObj.Privileges();
				ArrayList roles = apObj.Roles();
				// Both lists are rebuilt from scratch. Role entries from _privLst and the grid
				// rows are the only entries put back.
				privileges.Clear();
				roles.Clear();
				int noOfRows= pvw.IdentifierGrid.Rows;
				if(pvw.PrivilegesGrid != null && pvw.PrivilegesGrid.Grid != null && pvw.PrivilegesGrid.Grid.Cols != null
					&& pvw.PrivilegesGrid.Grid.Cols[PRIVILEGESGRID_PRIVILEGE_CAPTION] != null) {
					int nameIndex = pvw.PrivilegesGrid.Grid.Cols[PRIVILEGESGRID_PRIVILEGE_CAPTION].Index;
					int valueIndex = pvw.PrivilegesGrid.Grid.Cols[PRIVILEGESGRID_VALUE_CAPTION].Index;
					///Privileges that are not shown in the identifier grid are kept as they are
					for(int i = 0; null != _privLst && i < _privLst.Count; i++) {
						IBM.Data.Tools.IBMObjects.PrivilegeItem kept = (IBM.Data.Tools.IBMObjects.PrivilegeItem)_privLst[i];
						if(kept.IsRole()) {
							kept.Name = apObj.Name;
							kept.SchemaName(apObj.SchemaName());
							privileges.Add(kept);
						}
					}
					// Row 0 is the header, so identifier rows start at 1.
					for(int identifiergridindex = 1; identifiergridindex < noOfRows; identifiergridindex++) {
						IBM.Data.Tools.IBMObjects.PrivilegeItem priv = null;
						bool found = false;
						// An existing item is reused when the type matches and the identifier
						// matches ignoring case and surrounding spaces. Otherwise a new
						// PrivilegeItem is created.
						if(!isFirstLoad && null != _privLst) {
							for(int j = 0; j < _privLst.Count; j++) {
								priv = (IBM.Data.Tools.IBMObjects.PrivilegeItem)_privLst[j];
								string privType = priv.IsUser() ? USER : GROUP;
								string gridType = pvw.IdentifierGrid.GetValue(IDENTIFIERGRID_COLUMN_TYPE_INDEX, identifiergridindex);
								string gridIdentifier = pvw.IdentifierGrid.GetValue(IDENTIFIERGRID_COLUMN_IDENTIFIER_INDEX, identifiergridindex);
								if(gridType != null && gridIdentifier != null && gridType.Equals(privType)
									&& gridIdentifier.Trim().ToUpper().Equals(priv.AuthIdOrRoleName().Trim().ToUpper())) {
									found = true;
									break;
								}
							}
						}
						if(!found) {
							priv = new IBM.Data.Tools.IBMObjects.PrivilegeItem();
						}
						priv.SchemaName(apObj.SchemaName());
						priv.Name = apObj.Name;
						if(pvw.IdentifierGrid.GetValue(IDENTIFIERGRID_COLUMN_IDENTIFIER_INDEX, identifiergridindex) != null) {
							priv.AuthIdOrRoleName(pvw.IdentifierGrid.GetValue(IDENTIFIERGRID_COLUMN_IDENTIFIER_INDEX, identifiergridindex).ToString());
						}
						else {
							priv.AuthIdOrRoleName("");
						}
						if(pvw.IdentifierGrid.GetValue(IDENTIFIERGRID_COLUMN_TYPE_INDEX,identifiergridindex).Equals(USER)) {
							priv.IsUser(true);
						}
						else {
							priv.IsUser(false);
						}
						DataTable dt= (DataTable)pvw.IdentifierGrid.UserData(identifiergridindex);
						SortedList privilegesDictionary = new SortedList();
						for (int i = 0; i < dt.Rows.Count; i++)
						{
							string privName = dt.Rows[i][nameIndex-1].ToString();
							string privValue = dt.Rows[i][valueIndex-1].ToString();
							// SortedList.Add throws when the same privilege name appears twice in
							// one row's table. The catch below then ends the write after the lists
							// were cleared.
							privilegesDictionary.Add(privName, privValue);
						}
						priv.PrivilegeMap(privilegesDictionary);
						// Any row still in the grid is written as not deleted, even when a reused
						// item had been marked deleted earlier.
						priv.IsDeleted(false);
						privileges.Add(priv);
					}
				}
				apObj.Privileges(privileges);
				if(supportsProviderFeature) {
					int rolesCount = privilegesRolesWidget1.RolesGrid.Rows;
					// Row 0 of the roles grid is its header.
					for(int roleIndex = 1; roleIndex < rolesCount; roleIndex++) {
						int nameColumn = privilegesRolesWidget1.RolesGrid.Grid.Cols["Name"].Index;
						roles.Add(privilegesRolesWidget1.RolesGrid.GetValue(nameColumn, roleIndex));
					}
					apObj.Roles(roles);
				}
			}
			catch(Exception exp) {
				VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.DESIGNERS).TraceError,"Error in the ToObject method");
				VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.DESIGNERS).TraceError,exp.StackTrace);
			}
		}
		
		/// <summary>
		/// This is the FromObject Method which create and populates the Grids.
		/// It creates the identifier and privileges tables and adds one identifier row for each
		/// privilege of the object, with its privilege values.
		/// It only loads when the designer has marked the view for (re)loading.
		/// </summary>
		/// <param name="obj"></param>
		public override void FromObject(IBM.Data.Tools.IBMObjects.Core obj) {
			// The designer is recognised by its lower-cased full type name. A designer whose name
			// is not one of these four skips the gate and always loads.
			if (ParentDesigner.GetType().ToString().ToLower().Equals("ibm.data.tools.gui.designers.table.tabledesigner"))
			{
				// ViewChanged and ScriptApplied are bound at run time through dynamic. If a member
				// is missing, the binder throws here, outside the try block below.
				if (!((dynamic)ParentDesigner).ViewChanged[6] && !((dynamic)ParentDesigner).ScriptApplied)
				{
					return;
				}
			}
			else if (ParentDesigner.GetType().ToString().ToLower().Equals("ibm.data.tools.gui.designers.sqlview.sqlviewdesigner"))
			{
				if (!((SQLView.SQLViewDesigner)ParentDesigner).dirtyFlags[1] && !((SQLView.SQLViewDesigner)ParentDesigner).modeChanged)
				{
					return;
				}
			}
			else if (ParentDesigner.GetType().ToString().ToLower().Equals("ibm.data.tools.gui.designers.sp.spdesigner"))
			{
				if (!((SP.SPDesigner)ParentDesigner).ViewDirtyFlags[1] && !((SP.SPDesigner)ParentDesigner).ScriptFailed)
				{
					return;
				}
			}
			else if (ParentDesigner.GetType().ToString().ToLower().Equals("ibm.data.tools.gui.designers.function.functiondesigner"))
			{
				if (!((Function.FunctionDesigner)ParentDesigner).ViewsCreated[1] && !((Function.FunctionDesigner)ParentDesigner).ScriptDone)
				{
					return;
				}
			}
			try {
				IBM.Data.Tools.IBMObjects.SchemaObject2 from_obj = obj as IBM.Data.Tools.IBMObjects.SchemaObject2;
				privilegeItem = new IBM.Data.Tools.IBMObjects.PrivilegeItem();
				privilegeItem.Parent = from_obj.Parent;
				arrTypes = privilegeItem.GetUsers();
				// PUBLIC is offered as an identifier for both users and groups, and is added only
				// when it is not already in the list.
				if(!arrTypes.Contains(PUBLIC)) {
					arrTypes.Add(PUBLIC);
				}
				// Group support decides whether the type column offers groups and whether the
				// identifier handlers do anything.
				isEditable = privilegeItem.SupportsGroups();
				if(isEditable) {
					arrPTypes = privilegeItem.GetGroups();
					if(!arrPTypes.Contains(PUBLIC)) {
						arrPTypes.Add(PUBLIC);
					}
				}
				// The order of the available privileges fixes the row order of the sample table,
				// and the handlers index arrPrivileges by that row.
				arrPrivileges = from_obj.AvailablePrivileges();
				IDENTIFIERGRID_SAMPLE = CreateIdentifierTable();
				PRIVILEGESGRID_SAMPLE = CreatePrivilegesTable().Copy();
				setPrivilegesDataToGrid(PRIVILEGESGRID_SAMPLE);
				IDENTIFIERGRID_COLUMN_IDENTIFIER_INDEX = pvw.IdentifierGrid.Grid.Cols[IDENTIFIER_CAPTION].Index;
				IDENTIFIERGRID_COLUMN_TYPE_INDEX = pvw.IdentifierGrid.Grid.Cols[TYPE_CAPTION].Index;
				if(from_obj.Privileges() != null && from_obj.Privileges().Count != 0) {
					pvw.SetPrivilegesGridColumnsDefinition(PRIVILEGESGRID_SAMPLE);
					// isFirstLoad becomes false only when the object already has privileges. Until
					// then, WriteToObject creates new items only and IdentifierGrid_RemoveGridRow
					// marks nothing.
					isFirstLoad = false;
					/// PrivilegesList Iteration
					foreach(IBM.Data.Tools.IBMObjects.IPrivilege item in from_obj.Privileges()) {
						IBM.Data.Tools.IBMObjects.PrivilegeItem p = (IBM.Data.Tools.IBMObjects.PrivilegeItem)item;
						SortedList sc = p.PrivilegeMap();
						int identifierNameIndex = pvw.PrivilegesGrid.Grid.Cols[PRIVILEGESGRID_PRIVILEGE_CAPTION].Index;
						int identifierValueIndex = pvw.PrivilegesGrid.Grid.Cols[PRIVILEGESGRID_VALUE_CAPTION].Index;
						if(sc == null || sc.Count == 0)
							continue;
						DataTable tempDT = PRIVILEGESGRID_SAMPLE.Copy();
						for(int j = 0; j < sc.Count; j++) {
							string privilegeName = sc.GetKey(j).ToString().ToUpper();
							string PrivilegesValue = sc.GetByIndex(j).ToString();
							// The index of the matching table row is also used as the index into
							// arrPrivileges, which relies on the sample table rows following
							// arrPrivileges in order. Map keys are matched ignoring case and
							// surrounding spaces.
							int rowindex = this.getRowIndexInDTForaValue(tempDT, privilegeName, identifierNameIndex-1);
							if(rowindex < 0 || arrPrivileges == null)
								continue;
							// A stored value that is not one of the privilege's allowed values is
							// ignored, and the row keeps its default.
							if(!((IBM.Data.Tools.Provider.Common.VSDBPrivilege)arrPrivileges[rowindex]).PrivilegeValues.Contains(PrivilegesValue))
								continue;
							tempDT.Rows[rowindex][identifierValueIndex-1] = PrivilegesValue;
						}
						// Deleted privileges are still listed, but with the editable flag false,
						// so GridBeforeEdit blocks editing them.
						if(!p.ActionFlag().Equals(IBM.Data.Tools.IBMObjects.SchemaObject2.ACTION_FLAG.DELETED.ToString())) {
							AddGridRow(tempDT, p.AuthIdOrRoleName(), p.IsUser(), true);
						}
						else {
							AddGridRow(tempDT, p.AuthIdOrRoleName(), p.IsUser(), false);
						}
					}
				}
				// This keeps a separate list whose items are the Clone() results of the object's
				// privileges. Later deletion marks and matching work on this list.
				_privLst = getPrivilegesList(from_obj.Privileges());
			}
			catch(Exception exp) {
				VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.DESIGNERS).TraceError,"Error in the FromObject method");
				VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.DESIGNERS).TraceError,exp.StackTrace);
				return;
			}
		}

		/// <summary>
		/// This is a method to clone the PrivilegeslistValue - which returns identical copy of the list
		/// </summary>
		/// <param name="_privLst"></param>
		/// <returns></returns>
		private System.Collections.Generic.List<IBM.Data.Tools.IBMObjects.IPrivilege> getPrivilegesList(System.Collections.Generic.List<IBM.Data.Tools.IBMObjects.IPrivilege> _privLst) {
			System.Collections.Generic.List<IBM.Data.Tools.IBMObjects.IPrivilege> lst = new System.Collections.Generic.List<IBM.Data.Tools.IBMObjects.IPrivilege>();
			try
			{
				if (_privLst != null)
				{
					for (int i = 0; i < _privLst.Count; i++)
					{
						IBM.Data.Tools.IBMObjects.PrivilegeItem ap = _privLst[i] as IBM.Data.Tools.IBMObjects.PrivilegeItem;
						IBM.Data.Tools.IBMObjects.PrivilegeItem ap1 = (IBM.Data.Tools.IBMObjects.PrivilegeItem)(ap).Clone();
						lst.Add(ap1);
					}
				}
			}
			catch (Exception e)
			{
				VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.DESIGNERS).TraceError, "Error in cloning the privileges list in the authorization view");
				VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.DESIGNERS).TraceError, e.Message);
				VsaiDB2Trace.FncData(97, 1, "Error in cloning the privileges list in the authorization view" + e.Message);
			}
			return lst;
		}

		/// <summary>
		/// This is a method which return the row index of specified value in the grid.
		/// </summary>
		/// <param name="dt"></param>
		/// <param name="matchValue"></param>
		/// <param name="colIndex"></param>
		/// <returns></returns>
		private int getRowIndexInDTForaValue(System.Data.DataTable dt, string matchValue, int colIndex) {
			string value = "";
			int retIntValue = -1;
			try
			{
				for (int i = 0; null != dt && i < dt.Rows.Count; i++)
				{
					value = dt.Rows[i][colIndex].ToString();
					if (value.Trim().ToUpper().Equals(matchValue.Trim().ToUpper()))
					{
						retIntValue = i;
						break;
					}
				}
			}
			catch(Exception e) {
				VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.DESIGNERS).TraceError, "Error in the getRowIndexInDtForaValue method");
				VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.DESIGNERS).TraceError, e.Message);
				VsaiDB2Trace.FncData(98, 1, e.Message);
			}
			return retIntValue;
		}

		/// <summary>
		/// Removes the row from the grid indicating the a deletion of a previously defined user/group
		/// </summary>
		private void IdentifierGrid_RemoveGridRow() {
			string value = null;
			bool isUser = false;
			try
			{
				int row = pvw.IdentifierGrid.Row;
				// Removing the first identifier row leaves no row whose table could be shown, so
				// the privileges grid is emptied.
				if (row == 1)
				{
					pvw.PrivilegesGrid.DataSource = null;
				}
				if (isFirstLoad)
				{
					return;
				}
				value = pvw.IdentifierGrid.GetValue(IDENTIFIERGRID_COLUMN_IDENTIFIER_INDEX, row);
				if (pvw.IdentifierGrid.GetValue(IDENTIFIERGRID_COLUMN_TYPE_INDEX, row).Equals(USER))
				{
					isUser = true;
				}
				if (null != _privLst && _privLst.Count > 0)
				{
					for (int j = 0; j < _privLst.Count; j++)
					{
						IBM.Data.Tools.IBMObjects.PrivilegeItem ap = (IBM.Data.Tools.IBMObjects.PrivilegeItem)_privLst[j];
						// This match is exact and case-sensitive, unlike the one in WriteToObject.
						if (ap.AuthIdOrRoleName().Equals(value) && ap.IsUser() == isUser)
						{
							ap.IsDeleted(true);
							break;
						}
					}
				}
			}
			catch(Exception exp) {
				VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.DESIGNERS).TraceError, "Error in the IdentifierGrid_RemoveGridRow method");
				VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.DESIGNERS).TraceError, exp.StackTrace);
				VsaiDB2Trace.FncData(99, 1, exp.StackTrace);
				return;
			}
		}

		/// <summary>
		/// Marks all identifier rows as not editable.
		/// </summary>
		public void UncheckIdentifierRows() {
			int noOfRows = pvw.IdentifierGrid.Rows;
			for (int i = 1; i < noOfRows; i++)
			{
				// The Grid indexer takes the row first, unlike GetValue. Column 3 is the hidden
				// editable column.
				pvw.IdentifierGrid.Grid[i, 3] = "false"; 
			}
		}

		/// <summary>
		/// Activate handler which loads the privileges from the original object the first time
		/// the view is shown in the designer
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		/// <returns></returns>
		private bool OnShowViewHandler(object sender, IBMVSDesignerActivateEventArgs e)
		{
			if (ParentDesigner.GetType().ToString().ToLower().Equals("ibm.data.tools.gui.designers.sp.spdesigner"))
			{
				if (((SP.SPDesigner)ParentDesigner).ViewDirtyFlags[1])//add/edit privileges section toolbox item
				{
					return true;
				}
				((SP.SPDesigner)ParentDesigner).ViewDirtyFlags[1] = true;
				this.FromObject(ParentDesigner.OriginalInputObject);
			}
			else if (ParentDesigner.GetType().ToString().ToLower().Equals("ibm.data.tools.gui.designers.table.tabledesigner"))
			{
				if (((dynamic)ParentDesigner).ViewChanged[6])
				{
					return true;
				}
				((dynamic)ParentDesigner).ViewChanged[6] = true;
				this.FromObject(ParentDesigner.OriginalInputObject);
			}
			else if (ParentDesigner.GetType().ToString().ToLower().Equals("ibm.data.tools.gui.designers.function.functiondesigner"))
			{
				if (((Function.FunctionDesigner)ParentDesigner).ViewsCreated[1]) //add/edit privileges section toolbox item
				{
					return true;
				}
				((Function.FunctionDesigner)ParentDesigner).ViewsCreated[1] = true;
				this.FromObject(ParentDesigner.OriginalInputObject);
			}
			else if (ParentDesigner.GetType().ToString().ToLower().Equals("ibm.data.tools.gui.designers.sqlview.sqlviewdesigner"))
			{
				if (((SQLView.SQLViewDesigner)ParentDesigner).dirtyFlags[1]) //add/edit privileges section toolbox item
				{
					return true;
				}
				((SQLView.SQLViewDesigner)ParentDesigner).dirtyFlags[1] = true;
				this.FromObject(ParentDesigner.OriginalInputObject);
			}

			return true;
		}
	}
}
