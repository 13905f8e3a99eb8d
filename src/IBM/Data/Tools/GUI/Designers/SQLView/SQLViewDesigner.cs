/*
 * Backs a designer for database views. It loads a main SQL view, a triggers view and an
 * authorization view, and adds toolbar actions that run the view's SQL or refresh its editor. It
 * turns the edited header and SQL into CREATE, ALTER, DROP and COMMENT ON statements through the
 * connection's view provider. Before building DDL, the CREATE, ALTER and DROP generators copy
 * name, schema, comment and SQL from the main view's header widget into the input ViewObject. Save
 * runs that DDL and then copies the saved fields into the original object, so later dirty checks
 * compare against what was saved.
 */
using System;
using System.Collections;
using System.Data;
using System.Windows.Forms;

using IBM.Data.Tools.db2vcmui.nongui;
using IBM.Data.Tools.db2vcmui.nongui.utilities;
using IBM.Data.Tools.db2vcnui.gui.dbobj.objects;
using IBM.Data.Tools.Designers;
using IBM.Data.Tools.Extension.Common;
using IBM.Data.Tools.IBMObjects;
using IBM.Data.Tools.Provider.Common;
using IBM.Data.Tools.Utilities.Common;
using IBM.Data.Tools.Widgets;
using IBM.Data.Tools.GUI.Designers.Triggers;

namespace IBM.Data.Tools.GUI.Designers.SQLView
{
	public class SQLViewDesigner : IBMVSScriptDesigner
	{
		/// <summary>
		/// Set false while a save is running and back to true at its end; GenerateAlterStatement
		/// hands it to the provider as BgenNewLine, so DDL built during a save uses BgenNewLine
		/// false.
		/// </summary>
		private bool isrt = true;
		/// <summary>
		/// Set by the CREATE and ALTER generators and cleared again by GenerateGrantStatement.
		/// </summary>
		private bool statementGenerated;
		private SQLViewResultRequestor resultRequestor;
		/// <summary>
		/// Two flags passed to ViewObject.IsViewObjectChanged on each dirty check.
		/// </summary>
		public bool[] dirtyFlags;
		public bool modeChanged = false;
		public SQLViewDesigner()
		{
			this.XMLManagerRootTagName = "VIEW";
			base.ManagerID = "VIEW";
			dirtyFlags = new bool[2];
			modeChanged = false;
		}
		/// <summary>
		/// Returns Execute first and Check Syntax second; EnsureInstance runs first because both
		/// items take their images from DB2DesignerGraphics.
		/// </summary>
		protected override ArrayList GetDesignerToolBarItems()
		{
			DB2DesignerGraphics.EnsureInstance();
			VSTrace.EnterIf(VSTrace.GetTraceSwitch(VSComponent.Designer).TraceInfo);
			IBMVSDesignerToolBarItem item1 = new IBMVSDesignerToolBarItem();
			item1.ToolBarItemLabel = CNLS.loadString("BUTTON_EXECUTE");
			item1.Enabled = true;
			item1.ToolBarItemToolTip = CNLS.loadString("BUTTON_EXECUTE_TOOLTIP");
			item1.OnToolBarItemClick += new IBMVSDesignerToolBarItem.ToolBarClickEventHandler(this.ExecuteToolBarItemClick);
			item1.ToolBarItemImage = DB2DesignerGraphics.GetSqlExecuteImage();
			IBMVSDesignerToolBarItem item2 = new IBMVSDesignerToolBarItem();
			item2.ToolBarItemLabel = CNLS.loadString("BUTTON_CHECK_SYNTAX");
			item2.Enabled = true;
			item2.ToolBarItemToolTip = CNLS.loadString("BUTTON_CHECKSYNTAX_TOOLTIP");
			item2.OnToolBarItemClick += new IBMVSDesignerToolBarItem.ToolBarClickEventHandler(this.CheckSyntaxButtonClicked);
			item2.ToolBarItemImage = DB2DesignerGraphics.GetSqlCheckImage();
			ArrayList arrayList = new System.Collections.ArrayList();
			arrayList.Add((object)item1);
			arrayList.Add((object)item2);
			VSTrace.ExitIf(VSTrace.GetTraceSwitch(VSComponent.Designer).TraceInfo);
			return arrayList;
		}
		/// <summary>
		/// Subscribed in InitializeDesigner to the base class's successful-script event. Index 0 is
		/// always the SQLViewMainView, because GetDesignerViews lists it first.
		/// </summary>
		public void OnScriptExecuted(Object sender, IBMVSScriptEventArgs eventArgs)
		{
			SQLViewMainView viewobj = (SQLViewMainView)this.ListOfDesignerViews[0];
			ViewObject view = null;
			view = this.InputObject as ViewObject;
			String Msg = "";
			if (this.Mode == IBMVSCodeGenerator.CodeGeneratorMode.Create)
			{
				Msg = view.TextCode;
				viewobj.SqlEditor.SyntaxEditorControl.Text = Msg;
				// Processes pending window messages so the new editor text is handled before the
				// toolbar is disabled and editability is recomputed.
				Application.DoEvents();
				viewobj.SetToolbarItemsEnabled(false);
				viewobj.RefreshEditability();
			}
			// An existing view (Alter mode) gets its authorizations and definition reloaded.
			if (this.Mode == IBMVSCodeGenerator.CodeGeneratorMode.Alter)
			{
				DataConn dconn = null;
				if (this.InputObject != null && this.InputObject.Parent != null)
				{
					dconn = this.InputObject.Parent as DataConn;
				}
				if (dconn != null && dconn.VsConnInst != null)
				{
					// Only AuthorizationView entries are touched. If the provider lacks view
					// authorization, those views are disabled instead of having their identifier
					// rows unchecked.
					for (int iCountOfDesignerObjsv = 0; iCountOfDesignerObjsv < this.ListOfDesignerViews.Count; iCountOfDesignerObjsv++)
					{
						AuthorizationView authorizationView = this.ListOfDesignerViews[iCountOfDesignerObjsv] as AuthorizationView;
						if (authorizationView == null)
						{
							continue;
						}
						if (dconn.VsConnInst.ListOfFeatures.IsFeatureSupported(ProviderFeature.ViewAuthorization))
						{
							authorizationView.UncheckIdentifierRows();
						}
						else
						{
							((IBMVSDesignerView)this.ListOfDesignerViews[iCountOfDesignerObjsv]).Enabled = false;
						}
					}
				}
				view.Refresh();
				view.RefreshAuthorizations();
			}
			// Set after every successful run, whatever the mode.
			this.modeChanged = true;
		}
		protected override void InitializeDesigner(object[] args)
		{
			DB2DesignerGraphics.EnsureInstance();
			base.OnSuccessfulScriptExecutionHandler += new IBMVSScriptDesigner.ScriptEventHandler(this.OnScriptExecuted);
		}
		protected override void InitializeSqlAnalyzer(string value)
		{
			// Builds the SQL parser from the connection's XML; without a connection instance the
			// analyzer is left as it was.
			DataConn dconn = (DataConn)this.InputObject.Parent;

			if (dconn != null && dconn.VsConnInst != null)
			{
				this.SQLAnalyzer = new DB2SQLParserAnalyzer(dconn.VsConnInst.GetXml());
			}
		}
		protected override void SetDefaultView()
		{
			this.DefaultView = this.ListOfDesignerViews[0] as IBMVSDesignerView;

			// The requestor is bound to this designer once the views exist.
			this.resultRequestor = new SQLViewResultRequestor(this);
		}
		private void CheckSyntaxButtonClicked(Object sender, System.EventArgs eventArgs)
		{
			SQLViewMainView mainView = (SQLViewMainView)this.ListOfDesignerViews[0];
			VSTrace.EnterIf(VSTrace.GetTraceSwitch(VSComponent.Designer).TraceInfo);
			mainView.RefreshSqlEditor();
			VSTrace.ExitIf(VSTrace.GetTraceSwitch(VSComponent.Designer).TraceInfo);
		}
		private void ExecuteToolBarItemClick(Object sender, System.EventArgs eventArgs)
		{
			// Runs mainView.SQL with no transaction. A non-empty error clears the result grid and
			// shows the message. Otherwise only the first table of the first returned DataSet is
			// shown; an empty list or a DataSet with no tables clears the grid.
			DataSet ds = null;
			SQLViewMainView mainView = (SQLViewMainView)this.ListOfDesignerViews[0];
			VSTrace.EnterIf(VSTrace.GetTraceSwitch(VSComponent.Designer).TraceInfo);
			string error = null;
			System.Collections.ArrayList al = null;
			try
			{
				DataConn dconn = this.InputObject.Parent as DataConn;
				if (dconn != null)
				{
					al = dconn.VsConnInst.ExecuteScript(mainView.SQL, VSTransactionOption.ScriptExec_NoTransaction, out error);
				}
				if (error != null && error.Length != 0)
				{
					mainView.SetResultData(null);
					MessageBox.Show(error, CNLS.loadString("DATA_VIEW_ERROR"));
				}
				else if (al != null && al.Count > 0)
				{
					// If the first result is not a DataSet, the grid keeps whatever it showed
					// before.
					ds = al[0] as DataSet;
					if (ds != null)
					{
						if (ds.Tables.Count > 0)
						{
							mainView.SetResultData(ds.Tables[0]);
						}
						else
						{
							mainView.SetResultData(null);
						}
					}
				}
				else
				{
					mainView.SetResultData(null);
				}
			}
			catch (System.Exception e)
			{
				// Exceptions go to both trace facilities before the user sees the message.
				VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.Designer).TraceError, e.StackTrace);
				VsaiDB2Trace.FncData((int)VsaiDB2Trace.Functions.SQLView_Designer,
				                     (int)VsaiDB2Trace.ErrorLevels.ErrorWarnings, e.StackTrace);

				MessageBox.Show(e.Message, CNLS.loadString("DATA_VIEW_ERROR"));
			}
			VSTrace.ExitIf(VSTrace.GetTraceSwitch(VSComponent.Designer).TraceInfo);
		}
		protected override ArrayList GetDesignerViews()
		{
			// Entries come in pairs of assembly path and type name, so the three views load in
			// this order: main view (index 0, which other methods cast to), triggers, then
			// authorizations.
			System.Collections.ArrayList viewArrayList = new System.Collections.ArrayList();
			string asmPath = System.IO.Path.Combine(ExtensionUtil.ToolsLocation, "LandaNex.dll");
			viewArrayList.Add((object)asmPath);
			viewArrayList.Add((object)"IBM.Data.Tools.GUI.Designers.SQLView.SQLViewMainView");
			viewArrayList.Add(asmPath);
			viewArrayList.Add("IBM.Data.Tools.GUI.Designers.Triggers.TriggersView");
			viewArrayList.Add(asmPath);
			viewArrayList.Add("IBM.Data.Tools.GUI.Designers.AuthorizationView");
			return viewArrayList;
		}
		public override int IsDesignerDirty()
		{
			// The base object is reset before comparing; the result is 1 when the input differs
			// from the original and 0 otherwise.
			base.ReSetTheObject();
			if (((ViewObject)this.InputObject).IsViewObjectChanged(base.OriginalInputObject, dirtyFlags))
			{
				return 1;
			}
			return 0;
		}
		private void Save_OnMenuClick(Object sender, System.EventArgs eventArgs)
		{
			// Cleared before any DDL is generated so the ALTER path below builds its DDL with
			// BgenNewLine false.
			isrt = false;
			VSTrace.EnterIf(VSTrace.GetTraceSwitch(VSComponent.Designer).TraceInfo);
			SQLViewMainView objSQLView = (SQLViewMainView)this.ListOfDesignerViews[0];
			if (objSQLView == null)
			{
				VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.SQLView).TraceError, "Save_OnMenu1Click : Manager is null");
				throw new System.ArgumentException("Save_OnMenu1Click : Manager is null");
			}
			// In CreateMode the create DDL and the comment statement are joined into one batch,
			// for example "CREATE VIEW ...;COMMENT ON TABLE S.V IS 'x';", or "CREATE VIEW ...;;"
			// when no comment applies.
			if (this.Mode == IBMVSCodeGenerator.CodeGeneratorMode.CreateMode)
			{
				try
				{
					// The emptiness check runs before the semicolon is appended.
					String SqlStmt = this.GenerateCreateStatement();
					if (SqlStmt == null || SqlStmt.Trim().Length == 0)
					{
						VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.SQLView).TraceError, "Save_OnMenu1Click : Manager is null");
						throw new System.ArgumentException("Save_OnMenu1Click : SQL is null");
					}
					SqlStmt += ";";
					SqlStmt += this.GenerateGrantStatement() + ";";
					object[] userData = this.UserData;
					if (userData == null)
					{
						VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.SQLView).TraceError, "Save_OnMenu1Click : Manager is null");
						throw new System.ArgumentException("Save_OnMenu1Click : userData is null");
					}
					// The connection is taken from the second UserData slot.
					VSConnection VsConnInst = userData[1] as VSConnection;
					VSCommand cmd = VsConnInst.CreateCommand(SqlStmt, CommandType.Text);
					cmd.ExecuteCommand();
					// After a successful create the designer switches to EditMode, so the next
					// save produces ALTER DDL against the just-saved state.
					this.Mode = IBMVSCodeGenerator.CodeGeneratorMode.EditMode;
					UpdateOriginalInputObject();
				}
				catch (System.Exception exp)
				{
					System.Windows.Forms.MessageBox.Show(
						((CNLS.loadString("SQLVIEW_VIEW_ERROR_SAVE_VIEW")) + ("\n\r" + exp.Message)), CNLS.loadString("SQLVIEW_VIEW_ERROR_SAVE_VIEW"));
				}
			}
			else if (this.Mode == IBMVSCodeGenerator.CodeGeneratorMode.EditMode)
			{
				try
				{
					String SqlStmt = this.GenerateAlterStatement();
					// GenerateAlterStatement returns an empty string when the designer is not
					// dirty, so nothing is executed in that case.
					if ((SqlStmt != null) && (SqlStmt.Trim().Length > 0))
					{
						SqlStmt += ";" + this.GenerateGrantStatement() + ";";
						object[] userData = this.UserData;
						VSConnection VsConnInst = userData[1] as VSConnection;
						VSCommand cmd = VsConnInst.CreateCommand(SqlStmt, CommandType.Text);
						cmd.ExecuteCommand();
						UpdateOriginalInputObject();
					}
					else
					{
						return;
					}
				}
				catch (System.Exception exp)
				{
					System.Windows.Forms.MessageBox.Show(exp.Message, "Error");
				}
			}
			isrt = true;
		}
		private void UpdateOriginalInputObject()
		{
			// Only Name, Comment, Schema, TextCode and CheckOption are copied into the original
			// object.
			ViewObject view = this.InputObject as ViewObject;
			ViewObject origView = this.OriginalInputObject as ViewObject;
			origView.Name = view.Name;
			origView.Comment = view.Comment;
			origView.Schema = view.Schema;
			origView.TextCode = view.TextCode;
			origView.CheckOption = view.CheckOption;
		}
		protected override String GenerateDropStatement()
		{
			SQLViewMainView objSQLView = (SQLViewMainView)this.ListOfDesignerViews[0];
			VSTrace.EnterIf(VSTrace.GetTraceSwitch(VSComponent.Designer).TraceInfo);
			ViewObject view = this.InputObject as ViewObject;
			view.Name = ((ObjectNameWidget)objSQLView.ObjectHeader).ObjectName;
			view.Schema = ((ObjectNameWidget)objSQLView.ObjectHeader).ObjectSchema;
			view.Comment = ((ObjectNameWidget)objSQLView.ObjectHeader).ObjectComment;
			view.TextCode = objSQLView.SQL;
			DataConn dconn = view.Parent as DataConn;
			VSView vw = dconn.VsConnInst.ViewsFolderProvider;
			// The connection's view provider builds the DROP DDL from the freshly synced object.
			string ddl = vw.GetDropDDL(view);
			return ddl;
		}
		protected override String GenerateAlterStatement()
		{
			SQLViewMainView objSQLView = (SQLViewMainView)this.ListOfDesignerViews[0];

			statementGenerated = true;
			ViewObject view = this.InputObject as ViewObject;
			ViewObject _origView = this.OriginalInputObject as ViewObject;

			// Returns null before touching the header when either the current or the original
			// object is missing.
			if (view == null || _origView == null)
				return null;
			view.Name = ((ObjectNameWidget)objSQLView.ObjectHeader).ObjectName;
			view.Schema = ((ObjectNameWidget)objSQLView.ObjectHeader).ObjectSchema;
			view.Comment = ((ObjectNameWidget)objSQLView.ObjectHeader).ObjectComment;
			view.TextCode = objSQLView.SQL;
			DataConn dconn = view.Parent as DataConn;
			VSView vw = dconn.VsConnInst.ViewsFolderProvider;
			vw.BgenNewLine = isrt;
			string ddl = "";
			// IsDesignerDirty compares against the original, so ALTER DDL is built only when
			// something changed; otherwise the method returns "".
			if (this.IsDesignerDirty() == 1)
			{
				ddl = vw.GetAlterDDL(_origView, view);
			}
			return ddl;
		}
		protected override String GenerateCreateStatement()
		{
			statementGenerated = true;
			SQLViewMainView objSQLView = null;
			ViewObject view = null;
			// Before any designer view is loaded there is no header to read, so an empty statement
			// is returned.
			if (this.ListOfDesignerViews.Count > 0)
			{
				objSQLView = (SQLViewMainView)this.ListOfDesignerViews[0];
				view = this.InputObject as ViewObject;
			}
			else
			{
				return "";
			}

			view.Name = ((ObjectNameWidget)objSQLView.ObjectHeader).ObjectName;
			view.Schema = ((ObjectNameWidget)objSQLView.ObjectHeader).ObjectSchema;
			view.Comment = ((ObjectNameWidget)objSQLView.ObjectHeader).ObjectComment;
			view.TextCode = objSQLView.SQL;

			DataConn dconn = view.Parent as DataConn;
			VSView vw = dconn.VsConnInst.ViewsFolderProvider;
			string ddl = vw.GetCreateDDL(view);
			return ddl;
		}
		/// <summary>
		/// Returns the COMMENT ON statement from GenerateCommentStatement, with null or blank
		/// turned into "". It returns "" when no designer views are loaded. It also clears
		/// statementGenerated.
		/// </summary>
		protected override String GenerateGrantStatement()
		{
			string strBacktickGrantStmt;
			if (!(base.ListOfDesignerViews.Count > 0))
			{
				return "";
			}
			else
			{
				String CommentStmt = "";
				CommentStmt = GenerateCommentStatement();
				if (this.statementGenerated)
				{
					this.statementGenerated = false;
				}
				if (CommentStmt == null || CommentStmt.Trim().Length == 0)
				{
					strBacktickGrantStmt = "";
				}
				else
				{
					strBacktickGrantStmt = CommentStmt;
				}
				return strBacktickGrantStmt;
			}
		}

		/// <summary>
		/// The header widget supplies the name, schema and comment text, and the ViewObject
		/// comments decide whether a statement is needed. Example: original "sales" and new ""
		/// gives COMMENT ON TABLE with IS ''; original equal to new gives "". New "Bob's" becomes
		/// IS 'Bob''s'. A blank header comment returns null.
		/// </summary>
		public string GenerateCommentStatement()
		{
			string strBacktickGrantStmt = null;
			string comment = null;
			String schema = "";
			String viewname = "";

			ViewObject view = this.InputObject as ViewObject;
			ViewObject _origView = this.OriginalInputObject as ViewObject;
			if (view == null || _origView == null)
			{
				return null;
			}
			SQLViewMainView objSQLView = (SQLViewMainView)this.ListOfDesignerViews[0];
			comment = ((ObjectNameWidget)objSQLView.ObjectHeader).ObjectComment;
			viewname = ((ObjectNameWidget)objSQLView.ObjectHeader).ObjectName;
			schema = ((ObjectNameWidget)objSQLView.ObjectHeader).ObjectSchema;

			// The clear-or-unchanged checks run only when both objects have a comment; otherwise
			// the header text is used directly.
			if (_origView.Comment != null && view.Comment != null)
			{
				if (_origView.Comment.Trim().Length > 0 && view.Comment.Trim().Length == 0)
					return "COMMENT ON TABLE " + IdentifierFormatter.FormatQualifiedName(schema, viewname, null) + " IS ''";
				if (_origView.Comment == view.Comment)
					return "";
			}

			// Single quotes are doubled so the comment stays a valid SQL string literal.
			comment = comment.Replace("'", "''");
			if (comment.Trim().Length == 0)
				return strBacktickGrantStmt;

			strBacktickGrantStmt = "COMMENT ON TABLE " + IdentifierFormatter.FormatQualifiedName(schema, viewname, null) + " IS '" + comment + "'";
			return strBacktickGrantStmt;
		}
	}
}
