/*
 * Provides the designer view for defining a database view: a header for name, schema and comment,
 * a check-option section, an SQL editor, and a result grid. FromObject fills these widgets from a
 * ViewObject, choosing a default query by connection features and platform, and ToObject writes
 * them back. When a cell in a column with an "xmldatatype" property is entered, the cell shows a
 * "..." button; clicking it parses the cell text as XML, saves it to a temp file and opens an
 * HtmlVisualizerForm below the cell. The isShowViewsSupported flag is set only in FromObject and
 * read in OnLoadSections, so it only takes effect if FromObject runs first. Activation enables or
 * disables the Execute and Check Syntax toolbar items.
 */
namespace IBM.Data.Tools.GUI.Designers.SQLView
{
	using System;
	using System.IO;
	using System.Drawing;
	using System.Windows.Forms;
	using System.ComponentModel;
	using System.Text.RegularExpressions;
	using System.Data;

	using Microsoft.VisualStudio.Data;
	using Microsoft.VisualStudio.Shell.Interop;
	using Microsoft.VisualStudio.TextManager.Interop;

	using C1.Win.C1FlexGrid;
	using VSConnection = IBM.Data.Tools.Provider.Common.VSConnection;
	using IBM.Data.Tools.Utilities.Common;
	using System.Xml;
	using IBM.Data.Tools.IBMObjects;
	using IBM.Data.Tools.Widgets;
	using IBM.Data.Tools.GUI.Designers.QBuilderHandle;
	using IBM.Data.Tools.GUI.Designers.DataView;
	using DTEMD = EnvDTE;

	public partial class SQLViewMainView : IBMVSDesignerView
	{

		//##############################################################################################################################
		// Constructor: 
		//
		// Description: 
		//	This object will initialize any members or references that is needded by the object when it is first created.
		//	
		//
		// Inputs: 
		//	none
		//
		// Returns: none
		//
		//	Notes: none
		//
		//##############################################################################################################################

		public SQLViewMainView()
		{
			// InitializeComponent creates SqlEditor and DataGridControl, so it must run before the
			// lines below use them; those lines then override its grid settings (ExpandInitially
			// and ReadOnly).
			InitializeComponent();
			// InitializeWidgets calls InitializeEditor again with DataConnectionXML.
			this.SqlEditor.InitializeEditor(DataConnectionXML);
			this.SqlEditor.ExpandInitially = true;
			this.DataGridControl.ExpandInitially = false;
			this.DataGridControl.ReadOnly = true;
			this.DataGridControl.RecordIndicator = true;
			this.DataGridControl.Grid.ShowCursor = true;
			this.DataGridControl.Grid.ExtendLastCol = false;
			this.DataGridControl.AllowColAutoSize = false;
			// EnterCell adds the "..." button on XML columns, and CellButtonClick opens the XML
			// visualizer for the current cell.
			this.DataGridControl.Grid.EnterCell += new System.EventHandler(this.OnGridEnterCell);
			this.DataGridControl.Grid.CellButtonClick += new RowColEventHandler(this.c1FlexGridBase1_CellButtonClick);
		}

		/// <summary>
		/// Path.GetTempPath ends with a directory separator, so callers append the file name
		/// directly.
		/// </summary>
		public static string GetTempFolder()
		{
			return Path.GetTempPath();
		}

		/// <summary>
		/// Stores the form in the dialog field so the next button click can close it, then aligns
		/// the form's right edge with the cell's right edge, just below the cell; e.g. a cell whose
		/// screen rectangle has Right 600 and Bottom 300, with a 400-wide form, places the form at
		/// (200, 300).
		/// </summary>
		public void PositionResultForm(Form parentForm)
		{
			
			try
			{	
				Rectangle cellArea = this.DataGridControl.Grid.GetCellRect(this.DataGridControl.Grid.Row,this.DataGridControl.Grid.Col,true);

				// Location with a Manual start position is in screen coordinates, so the cell
				// rectangle is converted from grid client coordinates.
				cellArea = this.DataGridControl.Grid.RectangleToScreen(cellArea);

				dialog = parentForm as HtmlVisualizerForm;

				if (dialog != null)
				{
					dialog.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
					dialog.Location = new Point(cellArea.Right - dialog.Width, cellArea.Bottom);
					dialog.Show(this);
					// Clears only the local parameter; the dialog field and the caller still hold
					// the form.
					parentForm = null;
				} 
			}
			catch(Exception Err) 
			{
				// Any failure while positioning or showing is reported in a message box instead of
				// being thrown.
				MessageBox.Show(Err.Message, "Script View");
			}
		}

		private System.Xml.XmlDocument GetRelatedXML()
		{
			System.Xml.XmlDocument web = new System.Xml.XmlDocument();
			// With no resolver, LoadXml fetches no external resources the text refers to.
			web.XmlResolver = null;
			try
			{
				// The value is read from the grid cell itself, so the row shown after a sort is the
				// row used. A missing value, a non-string value or a short string throws, and
				// the catch then returns the empty document.
				string s = this.DataGridControl.Grid[this.DataGridControl.Grid.Row, this.DataGridControl.Grid.Col] as string;
				string start = "<?xml version=\"1.0\" encoding=\"utf-8\" ?>";
				// Drops a leading three-character "???" prefix, e.g. "???<a/>" becomes "<a/>".
				if (s.Substring(0,3) == "???")
				{
					s = s.Substring(3,s.Length - 3);
				}
			
				// Adds a utf-8 declaration only when the text contains none anywhere, e.g. "<a/>"
				// becomes the declaration followed by "<a/>".
				if(s.IndexOf("<?xml version=") < 0)
				{
					s = start + s;
				}
				// Keeps the cell's whitespace in the document that is later saved to the temp
				// file.
				web.PreserveWhitespace = true;
				web.LoadXml(s);

			}
			catch
			{
				return web;
			}

			return web;
		}
		/// <summary>
		/// Closes any open visualizer first, so at most one is tracked in the dialog field. A
		/// document with empty InnerXml, which is what a failed parse returns, opens nothing.
		/// </summary>
		private void c1FlexGridBase1_CellButtonClick(object sender, RowColEventArgs e)
		{
			System.Xml.XmlDocument webReference = null;
			
			if (dialog != null)
			{
				dialog.Close();
			}
			dialog = null;
			webReference = GetRelatedXML();
			if (webReference == null)
				return;
			if (webReference.InnerXml.Length == 0)
				return;
			dialog = new HtmlVisualizerForm();
			dialog.SourceDocument = webReference;

			// The file name is fixed, so each click overwrites the same temp file before the form
			// navigates to it.
			webReference.Save(GetTempFolder()+"vsnetout.xml");

			dialog.NavigateTo(GetTempFolder()+"vsnetout.xml");

			PositionResultForm(dialog);
		}


		/// <summary>
		/// Makes the grid editable on every cell entry. It then adds the "..." button only when the
		/// bound DataTable column, found at the grid column index minus one, carries an
		/// "xmldatatype" extended property. Column 0 gives index -1; that exception, like every
		/// other one here, is swallowed.
		/// </summary>
		public virtual void OnGridEnterCell(object sender, System.EventArgs e)
		{
			try
			{
				// Editing is turned on before any check, so it stays on even when a later check
				// returns early.
				DataGridControl.ReadOnly = false;
				this.DataGridControl.Grid.AllowEditing = true;

				// Don't Bother evaluating unless its got something
				if (DataGridControl.DataSource == null)
					return;

				if(DataGridControl.DataSource.Columns[DataGridControl.Col - 1].ExtendedProperties["xmldatatype"] == null)
					return;

				if (this.DataGridControl.Grid.DataSource == null)
					return;

				this.DataGridControl.Grid.Cols[DataGridControl.Col].AllowEditing = true;
				// A "..." ComboList makes C1FlexGrid draw an ellipsis button in the column's
				// cells; clicking it raises CellButtonClick.
				this.DataGridControl.Grid.Cols[DataGridControl.Col].ComboList = "...";

			} 
			catch(Exception )
			{
			}

		}

		/// <summary>
		/// Creates the four widgets, adds the check-syntax and query-builder menus to the editor,
		/// and lays out the widgets. It binds the grid to a DataTable stored in the resources and
		/// routes the editor's ButtonClicked event to SQLSection_ButtonClicked.
		/// </summary>
		private void InitializeComponent()
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof(SQLViewMainView));

			this.ibmVSObjectHeader = new ViewObjectHeaderName();
			this.CheckOptionsSection = new DB2ViewCheckOptions();
			this.SqlEditor = new SqlEditorView();
			this.DataGridControl = new GridControlWidget();

			// Add check syntax
			((IBMIntellisenseEditor)SqlEditor.SyntaxEditor).AddCheckSyntaxMenu();

			// Add Query builder menu
			((IBMIntellisenseEditor)SqlEditor.SyntaxEditor).AddQueryBuilderMenu();

			this.SuspendLayout();

			((IBMVSWidgetCore)ObjectHeader).ExpandInitially = true;
			((IBMVSWidgetCore)ObjectHeader).Location = new System.Drawing.Point(15, 4);
			((IBMVSWidgetCore)ObjectHeader).Name = "viewObjectHeaderName1";
			((IBMVSWidgetCore)ObjectHeader).Size = new System.Drawing.Size(538, 117);
			((IBMVSWidgetCore)ObjectHeader).TabIndex = 1;
			((IBMVSWidgetCore)CheckOptionsSection).ExpandInitially = true;
			((IBMVSWidgetCore)CheckOptionsSection).Location = new System.Drawing.Point(133, 44);
			((IBMVSWidgetCore)CheckOptionsSection).Name = "dB2ViewCheckOptions1";
			((IBMVSWidgetCore)CheckOptionsSection).Size = new System.Drawing.Size(518, 22);
			((IBMVSWidgetCore)CheckOptionsSection).TabIndex = 1;
			((IBMVSWidgetCore)SqlEditor).ExpandInitially = false;
			((IBMVSWidgetCore)SqlEditor).Location = new System.Drawing.Point(85, 118);
			((IBMVSWidgetCore)SqlEditor).Name = "ibmvssqlEditor1";
			((IBMVSWidgetCore)SqlEditor).Size = new System.Drawing.Size(516, 195);
			((IBMVSWidgetCore)SqlEditor).TabIndex = 2;

			this.SqlEditor.ButtonClicked += new SqlEditorView.ButtonClickedHandler(this.SQLSection_ButtonClicked);

			((IBMVSWidgetCore)DataGridControl).ExpandInitially = true;
			((IBMVSWidgetCore)DataGridControl).Location = new System.Drawing.Point(6, 151);

			((IBMVSWidgetCore)DataGridControl).Name = "gridControlWidget1";
			((IBMVSWidgetCore)DataGridControl).Size = new System.Drawing.Size(514, 189);
			((IBMVSWidgetCore)DataGridControl).TabIndex = 3;
			((System.Windows.Forms.Control)DataGridControl).AccessibleDescription = "Data Grid";
			((System.Windows.Forms.Control)DataGridControl).AccessibleName = "Data Grid";
			this.DataGridControl.AllowAddNew = false;
			this.DataGridControl.AllowSorting = true;
			this.DataGridControl.Col = -1;
			this.DataGridControl.ColumnHeader = true;
			this.DataGridControl.CurrentValue = "";
			this.DataGridControl.DataSource = (System.Data.DataTable)resources.GetObject("gridControlWidget1.DataSource");
			this.DataGridControl.GridContextMenu = null;
			this.DataGridControl.GridLine = true;
			this.DataGridControl.ReadOnly = false;
			this.DataGridControl.RecordIndicator = true;
			this.DataGridControl.Row = -1;
			this.DataGridControl.Rows = 1;
			this.Controls.Add(this.CheckOptionsSection);
			this.Controls.Add(this.ObjectHeader);
			this.Controls.Add(this.SqlEditor);
			this.Controls.Add(this.DataGridControl);
			this.Name = "SQLViewMainView";
			
			((System.Windows.Forms.Control)ObjectHeader).AutoSize = true;
			((IBMVSWidgetManager)ObjectHeader).CodeGenerator = null;
			((IBMVSWidgetManager)ObjectHeader).DataConnectionXML = null;
			((IBMVSWidgetManager)ObjectHeader).IncludeConnectionXML = true;
			((IBMVSWidgetCore)ObjectHeader).MasterModelDOM = null;
			((IBMVSWidgetManager)ObjectHeader).Mode = IBMVSCodeGenerator.CodeGeneratorMode.Create;
			((IBMVSWidgetCore)ObjectHeader).ModelDOMXpath = null;
			((IBM.Data.Tools.Widgets.ObjectNameWidget)ObjectHeader).ObjectComment = "";
			((IBM.Data.Tools.Widgets.ObjectNameWidget)ObjectHeader).ObjectComment_Label = "";
			((IBM.Data.Tools.Widgets.ObjectNameWidget)ObjectHeader).ObjectName = "";
			((IBM.Data.Tools.Widgets.ObjectNameWidget)ObjectHeader).ObjectName_Label = "";
			((IBM.Data.Tools.Widgets.ObjectNameWidget)ObjectHeader).ObjectSchema = "";
			((IBM.Data.Tools.Widgets.ObjectNameWidget)ObjectHeader).ObjectSchema_Label = "";
			((IBM.Data.Tools.Widgets.ObjectNameWidget)ObjectHeader).ObjectTableSpace = "";
			((IBM.Data.Tools.Widgets.ObjectNameWidget)ObjectHeader).ObjectTableSpace_Label = "";
			((IBMVSWidgetManager)ObjectHeader).OriginalMasterModelDOM = null;
			((IBMVSWidgetCore)ObjectHeader).Sectionlize = true;
			((IBMVSWidgetCore)ObjectHeader).UIManager = null;
			((IBMVSWidgetCore)ObjectHeader).Value = null;
			((IBMVSWidgetManager)ObjectHeader).XMLManagerRootTagName = "OBJECT_NAME_WIDGET";
			((IBMVSWidgetManager)CheckOptionsSection).CodeGenerator = null;
			this.CheckOptionsSection.ComboIndex = 0;
			this.CheckOptionsSection.ComboText = "None";
			((IBMVSWidgetManager)CheckOptionsSection).DataConnectionXML = null;
			((IBMVSWidgetManager)CheckOptionsSection).IncludeConnectionXML = true;
			((IBMVSWidgetCore)CheckOptionsSection).MasterModelDOM = null;
			((IBMVSWidgetManager)CheckOptionsSection).Mode = IBMVSCodeGenerator.CodeGeneratorMode.Create;
			((IBMVSWidgetCore)CheckOptionsSection).ModelDOMXpath = null;
			((IBMVSWidgetManager)CheckOptionsSection).OriginalMasterModelDOM = null;
			((IBMVSWidgetCore)CheckOptionsSection).Sectionlize = true;
			((IBMVSWidgetCore)CheckOptionsSection).UIManager = null;
			((IBMVSWidgetCore)CheckOptionsSection).Value = null;
			((IBMVSWidgetManager)CheckOptionsSection).XMLManagerRootTagName = "IBM_VS_WIDGET_MANAGER";
			((IBMVSDesignerCore)SqlEditor).DesignerTitle = "";
			((IBMVSWidgetManager)SqlEditor).CodeGenerator = null;
			this.SqlEditor.Connection = null;
			((IBMVSWidgetManager)SqlEditor).DataConnectionXML = null;
			((IBMVSWidgetManager)SqlEditor).IncludeConnectionXML = true;
			((IBMVSWidgetCore)SqlEditor).MasterModelDOM = null;
			((IBMVSWidgetManager)SqlEditor).Mode = IBMVSCodeGenerator.CodeGeneratorMode.Create;
			((IBMVSWidgetCore)SqlEditor).ModelDOMXpath = null;
			((IBMVSWidgetManager)SqlEditor).OriginalMasterModelDOM = null;
			((IBMVSWidgetCore)SqlEditor).Sectionlize = true;
			((IBMVSDesignerCore)SqlEditor).SQLAnalyzer = null;
			this.SqlEditor.Table = null;
			((IBMVSDesignerCore)SqlEditor).ToolbarActivateImage = null;
			((IBMVSWidgetCore)SqlEditor).UIManager = null;
			((IBMVSDesignerCore)SqlEditor).UseSections = true;
			((IBMVSWidgetCore)SqlEditor).Value = null;
			((IBMVSWidgetManager)SqlEditor).XMLManagerRootTagName = "IBM_VS_WIDGET_MANAGER";
			((IBMVSWidgetManager)DataGridControl).CodeGenerator = null;
			((IBMVSWidgetManager)DataGridControl).DataConnectionXML = null;
			((IBMVSWidgetManager)DataGridControl).IncludeConnectionXML = true;
			((IBMVSWidgetCore)DataGridControl).MasterModelDOM = null;
			((IBMVSWidgetManager)DataGridControl).Mode = IBMVSCodeGenerator.CodeGeneratorMode.Create;
			((IBMVSWidgetCore)DataGridControl).ModelDOMXpath = null;
			((IBMVSWidgetManager)DataGridControl).OriginalMasterModelDOM = null;
			((IBMVSWidgetCore)DataGridControl).Sectionlize = true;
			((IBMVSWidgetCore)DataGridControl).UIManager = null;
			((IBMVSWidgetCore)DataGridControl).Value = null;
			((IBMVSWidgetManager)DataGridControl).XMLManagerRootTagName = "IBM_VS_WIDGET_MANAGER";
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		/// <summary>
		/// Takes the designer title from the localized string table.
		/// </summary>
		public override void NLSize()
		{
			DesignerTitle = CNLS.loadString("SQLVIEW_VIEW_TITLE");
		}

		//##############################################################################################################################
		// Method: ApplyAccessibilityAndTabs
		//
		// Description: 
		//	You use the AccessibleName and AccessibleDescription properties to change the accessible name and description of an associated 
		//	object to one that's more recognizable by another user.
		//
		// Inputs: 
		//	none
		//
		// Returns: 
		//	none
		//
		//##############################################################################################################################

		public override void ApplyAccessibility()
		{
			this.DataGridControl.Accesselize();
			this.DataGridControl.Grid.AccessibleName = CNLS.loadString("OBJNAME_WGT_VIEW_SECTION_RESULTDATA");
			this.DataGridControl.Grid.AccessibleDescription = CNLS.loadString("OBJNAME_WGT_VIEW_SECTION_RESULTDATA");

			// Start by setting the taborder
			this.ObjectHeader.TabIndex = 0;
			// Replaces the TabIndex values from InitializeComponent, where both the header and the
			// check options had 1, with the order 0 to 3.
			this.CheckOptionsSection.TabIndex = 1;
			this.SqlEditor.TabIndex = 2;
			this.DataGridControl.TabIndex = 3;
			return;
		}

		protected override void OnDesignerNameChanged(string p1)
		{
			object Core = ParentDesigner;
			return;
		}

		/// <summary>
		/// Needs ParentDesigner.UserData with at least two entries: index 1 is read here as the
		/// connection and index 0 in FromObject as the default name. A null array or a shorter one
		/// throws.
		/// </summary>
		protected override void InitializeWidgets(IBMVSWidgetManager manager, string initString)
		{
			object Core = ParentDesigner;
			object[] userData = ParentDesigner.UserData;

			this.ObjectHeader.Initialize(this,null);
			this.SqlEditor.Initialize(this,null);
			this.DataGridControl.Initialize(this, null);

			this.SqlEditor.InitializeEditor(DataConnectionXML);
			this.ObjectHeader.DataConnectionXML = DataConnectionXML;
			this.ObjectHeader.InitConnectionXml(this.DataConnectionXML);
			// Set Caption
			this.SqlEditor.TitleCaption = CNLS.loadString("COMMAND_SQL_CAPTION");
			this.DataGridControl.TitleCaption = CNLS.loadString("OBJNAME_WGT_VIEW_SECTION_RESULTDATA");
			this.CheckOptionsSection.TitleCaption = CNLS.loadString("OBJNAME_WGT_VIEW_CHECKOPTION");

			// We get the connection from the userdata.  This is done because the connection dlg has info
			// that is only available to the dialog, not other modules (which may need the info ie login/password)
			// So, make an exception and get this connection
			IBM.Data.Tools.Provider.Common.VSConnection connection = userData[1] as VSConnection;
			// The "as" cast gives the editor a null connection when entry 1 is not a VSConnection.
			this.SqlEditor.Connection = connection;
			// Grid Settings
			this.DataGridControl.Grid.ShowCursor = true;
			// The activate and deactivate handlers enable or disable the Execute and Check Syntax
			// toolbar items.
			this.OnActivateHandler += new IBMVSDesignerCore.ActivateDesignerEventHandler(this.DesignerActivate);
			this.OnDeActivateHandler += new IBMVSDesignerCore.ActivateDesignerEventHandler(this.DesignerDeActivate);
			this.OnCloseHandler += new IBMVSDesignerCore.CloseDesignerEventHandler(this.OnClose);
			ToolbarActivateImage = DB2DesignerGraphics.GetDesignerViewImage();
		}

		/// <summary>
		/// Fills the schema combo from the connection and keeps the connection XML in editorXml. It
		/// then assigns section hotkeys and removes the check-option section when FromObject found
		/// the ShowViews feature.
		/// </summary>
		protected override void OnLoadSections()
		{
			DataConn conn = null;
			SQLViewDesigner designer = ParentDesigner as SQLViewDesigner;
			if (designer != null)
			{
				// A direct cast: a parent of another type throws, while a null parent skips the
				// block.
				conn = (DataConn)designer.InputObject.Parent;
				if (conn != null)
				{
					this.ObjectHeader.txtObjectSchema.PopulateTheSchemaComboBox(conn.VsConnInst);
					if (conn.VsConnInst != null)
					{
						this.editorXml = conn.VsConnInst.GetXml();
					}
				}
			}
			this.AssignTheSectionHotKey(CNLS.loadString("OBJNAME_WGT_VIEW_CHECKOPTION"), this.CheckOptionsSection.CollapseExpandButton);
			this.AssignTheSectionHotKey(CNLS.loadString("OBJNAME_WGT_VIEW_SECTION_RESULTDATA"), this.DataGridControl.CollapseExpandButton);
			this.AssignTheSectionHotKey(CNLS.loadString("COMMAND_SQL_CAPTION"), this.SqlEditor.CollapseExpandButton);
			this.AssignTheSectionHotKey(CNLS.loadString("OBJNAME_WGT_VIEW_SECTION_TITLE"), this.ObjectHeader.CollapseExpandButton);
			F1HelpKeyword = "vs.ibmdb.dsgnr.view";
			if (this.isShowViewsSupported)
			{
				this.RemoveSection(this.CheckOptionsSection);
			}
		}

		/// <summary>
		/// Reads and writes the editor text directly, without any parsing.
		/// </summary>
		public string SQL
		{
			get 
			{	
				return this.SqlEditor.Text;
			}
			set
			{
				this.SqlEditor.Text = value;
			}
		}

		public ViewObjectHeaderName ObjectHeader
		{
			get 	
			{
				return ibmVSObjectHeader;
			}
		}

		public ViewObject OldView
		{
			get
			{
				return this.oldView;
			}
			set
			{
				this.oldView = value;
			}
		}

		/// <summary>
		/// The query is the view's SQLBody when it is non-blank; otherwise the first match wins
		/// among ShowViews support, OS390 and AS400, with a fallback. For example, a new view on an
		/// OS390 connection without ShowViews gets the NAME, SCHEMA, SPECIFICNAME query. Any
		/// exception ends the try block early, which skips the Alter locking and the mode change.
		/// </summary>
		public override void FromObject(IBM.Data.Tools.IBMObjects.Core obj)
		{
			string query = null;
			DataConn conn = null;
			try
			{
				ViewObject newView = obj as ViewObject;
				object[] args = this.ParentDesigner.UserData;
				// A blank name takes UserData[0]. A null newView throws here and is swallowed, so
				// nothing is filled.
				if (args != null && (newView.Name == null || newView.Name.Trim().Length == 0))
					newView.Name = (string)args[0];

				ObjectHeader.ObjectName = newView.Name;
				ObjectHeader.ObjectComment = newView.Comment;
				ObjectHeader.ObjectSchema = newView.InvokeSchema;

				query = "";
				conn = newView.Parent as DataConn;
				isShowViewsSupported = conn.VsConnInst.ListOfFeatures.IsFeatureSupported(Provider.Common.ProviderFeature.ShowViews);

				if (newView.SQLBody != null && newView.SQLBody.Trim().Length > 0)
				{
					query = newView.SQLBody;
					string viewName = newView.Name;
				}
				else if (isShowViewsSupported)
				{
					query = "Select * From SYSTABLES";
				}
				else if (this.isCOMQuery(conn))
				{
					query = "Select NAME, SCHEMA, SPECIFICNAME from SYSIBM.SYSROUTINES";
				}
				else if (this.isCASQLQuery(conn))
				{
					query = "Select * from QSYS2.SYSTABLES";
				}
				else
				{
					query = "Select ROUTINENAME, ROUTINESCHEMA, LANGUAGE from SYSIBM.SYSROUTINES";
				}
				this.SqlEditor.Text = query;

				// Compares without regard to case and maps to the same indexes that ToObject maps
				// back: CASCADED to 1, LOCAL to 2, anything else to 0. A null View throws here.
				if (newView.View.ToUpper().Equals("CASCADED"))
					this.CheckOptionsSection.ComboIndex = 1;
				else if (newView.View.ToUpper().Equals("LOCAL"))
					this.CheckOptionsSection.ComboIndex = 2;
				else
					this.CheckOptionsSection.ComboIndex = 0;

				ObjectHeader.ObjectSchema = newView.InvokeSchema;

				// In Alter mode schema, check options, editor and toolbar are locked; the name
				// stays editable only when isObjectPrivilege returns true.
				if (ParentDesigner.Mode == IBMVSCodeGenerator.CodeGeneratorMode.Alter)
				{
					if (this.isObjectPrivilege())
					{
						this.ObjectHeader.ObjectSchemaControl.Enabled = false;
						this.CheckOptionsSection.Enabled = false;
						this.SqlEditor.DisableEditing();
						this.SetToolbarItemsEnabled(false);
					}
					else
					{
						this.ObjectHeader.ObjectNameControl.Enabled = false;
						this.ObjectHeader.ObjectSchemaControl.Enabled = false;
						this.CheckOptionsSection.Enabled = false;
						this.SqlEditor.DisableEditing();
						this.SetToolbarItemsEnabled(false);
					}
				}
				// Set in Create mode as well, so after a successful load this field always reads
				// Alter.
				CodeGeneratorMode = IBMVSCodeGenerator.CodeGeneratorMode.Alter;
			}
			catch (Exception )
			{
			}

			// Outside the try block, so it runs even after an exception, using the flag's last
			// value.
			if (isShowViewsSupported)
			{
				this.CheckOptionsSection.Enabled = false;
				this.ObjectHeader.txtObjectComment.Enabled = false;
			}
		}

		/// <summary>
		/// Exact, case-sensitive match on "AS400"; a null platform name throws.
		/// </summary>
		private bool isCASQLQuery(DataConn conn)
		{
			string platformName = conn.DbPlatformName;
			
			if ((platformName.Equals("AS400")))
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Exact, case-sensitive match on "OS390"; a null platform name throws.
		/// </summary>
		private bool isCOMQuery(DataConn conn)
		{
			string platformName = conn.DbPlatformName;

			
			if ((platformName.Equals("OS390")))
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// True only for an OS390 connection whose server version parses to major version 8; e.g.
		/// major 9 on OS390, or major 8 on AS400, gives false.
		/// </summary>
		private bool IsQuerySupportedByThisServer(DataConn conn)
		{
			int MajorVersionNumber = 0;
			int MinorVersionNumber = 0;

			string DBVersion = null;	
			DBVersion = conn.ServerVersion;

			UIUtilities.getDBMajorMinorVersion(DBVersion, out MajorVersionNumber, out MinorVersionNumber);
			if(this.isCOMQuery(conn) && MajorVersionNumber == 8)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Both branches lock schema, check options and editor; the name control is locked too when
		/// isObjectPrivilege returns false. The toolbar is not changed here.
		/// </summary>
		public void RefreshEditability()
		{
			if(this.isObjectPrivilege() == false)
			{
				this.ObjectHeader.ObjectNameControl.Enabled = false;
				this.ObjectHeader.ObjectSchemaControl.Enabled = false;
				this.CheckOptionsSection.Enabled = false;
				this.SqlEditor.DisableEditing();
				return;
			}
			else 
			{
				this.ObjectHeader.ObjectSchemaControl.Enabled = false;
				this.CheckOptionsSection.Enabled = false;
				this.SqlEditor.DisableEditing();
				return;
			}
		}

		/// <summary>
		/// Returns true outside Alter mode. In Alter mode it returns false when the input object's
		/// parent is not a DataConn, and otherwise whether the connection supports
		/// SchemaQualifierV81.
		/// </summary>
		private bool isObjectPrivilege()
		{
			ViewObject oform = ParentDesigner.InputObject as ViewObject;
			bool isPrivileged = true;

			if (ParentDesigner.Mode == IBMVSCodeGenerator.CodeGeneratorMode.Alter)
			{
				DataConn dbConn = oform.Parent as DataConn;
				string detectedSystem = null;
				if (dbConn == null)
				{
					return false;
				}
				detectedSystem = dbConn.VsConnInst.ViewsFolderProvider.ToString();

				isPrivileged = dbConn.VsConnInst.ListOfFeatures.IsFeatureSupported(Provider.Common.ProviderFeature.SchemaQualifierV81);
			}
			return isPrivileged;
		}

		/// <summary>
		/// Matches items by their localized labels, so only Execute and Check Syntax change; a
		/// ParentDesigner that is not an SQLViewDesigner throws.
		/// </summary>
		public void SetToolbarItemsEnabled(bool setting)
		{

			SQLViewDesigner designer = ParentDesigner as SQLViewDesigner;
			foreach (IBMVSDesignerToolBarItem vtbItem in designer.ListOfToolBarItems)
			{
				if(vtbItem.ToolBarItemLabel.Equals(CNLS.loadString("BUTTON_EXECUTE")))
				{
					vtbItem.Enabled = setting;
				}
				else if(vtbItem.ToolBarItemLabel.Equals(CNLS.loadString("BUTTON_CHECK_SYNTAX")))
				{
					vtbItem.Enabled = setting;
				}
			}

		}
		/// <summary>
		/// Yields IgnoreCase and no other option.
		/// </summary>
		private RegexOptions ExpressionOptions
		{
			get
			{
				RegexOptions regexOptions = RegexOptions.None;
				// The option set
				regexOptions |= RegexOptions.IgnoreCase;
				return regexOptions;
			}
		}

		/// <summary>
		/// Inverse of FromObject: combo index 0, 1, 2 becomes "None", "Cascaded", "Local", and any
		/// other index leaves View unchanged. An obj that is not a ViewObject throws, and the
		/// exception is swallowed.
		/// </summary>
		public override void ToObject(IBM.Data.Tools.IBMObjects.Core obj)
		{ 
			try
			{
				ViewObject newView = obj as ViewObject;
				newView.Name = ObjectHeader.ObjectName;
				newView.InvokeSchema = ObjectHeader.ObjectSchema;
				newView.Comment = ObjectHeader.ObjectComment;
				if (this.CheckOptionsSection.ComboIndex == 0)
					newView.View = "None";
				else 
				{
					if (CheckOptionsSection.ComboIndex == 1)
						newView.View = "Cascaded";
					else 
					{
						if (CheckOptionsSection.ComboIndex == 2)
							newView.View = "Local";
					}
				}
				newView.SQLBody = this.SqlEditor.Text;
			}
			catch (Exception )
			{

			}

			return;
		}

		/// <summary>
		/// Runs the editor's query, then calls the same handler the editor's button click uses,
		/// with this view as sender.
		/// </summary>
		public void RaiseDataChanged()
		{
			this.SqlEditor.ExecuteQuery();
			EventArgs eventArgs = new EventArgs();
			this.SQLSection_ButtonClicked(this, eventArgs);

		}

		public void RefreshSqlEditor()
		{
			this.SqlEditor.ValidateSyntax();
		}

		/// <summary>
		/// Expands the grid section. A null table clears the grid; otherwise the cursor moves to
		/// row 1, column 1, past the header row and the record-indicator column.
		/// </summary>
		public void SetResultData(DataTable table)
		{
			try
			{
				this.Collapse(this.DataGridControl, false);
				if (table == null)
				{
					this.DataGridControl.DataSource = null;
					this.DataGridControl.ClearAll();
				}
				else
				{
					this.DataGridControl.DataSource = table;
					this.DataGridControl.Grid.Col = 1;
					this.DataGridControl.Grid.Row = 1;
				}
			}
			catch (Exception)
			{
			}
		}

		DTEMD.Document currentSQLDocument;
		DTEMD.DocumentEvents documentEvents;

		private void SQLControl_Complete(object sender, System.EventArgs e)
		{

		}

		private void OnClose(object sender, IBMVSDesignerCloseEventArgs e)
		{
			return;
		}

		/// <summary>
		/// Disables both toolbar items whatever the privilege; isObjectPrivilege is checked only on
		/// activation.
		/// </summary>
		private bool DesignerDeActivate(object sender, IBMVSDesignerActivateEventArgs e)
		{
			SQLViewDesigner designer = ParentDesigner as SQLViewDesigner;
			foreach (IBMVSDesignerToolBarItem vtbItem in designer.ListOfToolBarItems)
			{
				if(vtbItem.ToolBarItemLabel.Equals(CNLS.loadString("BUTTON_EXECUTE")))
				{
					vtbItem.Enabled = false;
				}
				else if(vtbItem.ToolBarItemLabel.Equals(CNLS.loadString("BUTTON_CHECK_SYNTAX")))
				{
					vtbItem.Enabled = false;
				}
			}

			return true;
		}

		private bool DesignerActivate(object sender, IBMVSDesignerActivateEventArgs e)
		{
			if (isObjectPrivilege() == true)
				SetToolbarItemsEnabled(true);
			else
				SetToolbarItemsEnabled(false);

			return true;
		}

		private void SQLDocumentEvents_DocumentSaved(DTEMD.Document document)
		{
			string sqlBody = null;

			// Gets the query-builder text for the stored id. Blank text leaves the editor
			// unchanged, and the id is reset to 0 in every case.
			sqlBody = QueryBuilderHelper.GetQueryText(this.QueryBuilderId);

			if (sqlBody != null && sqlBody.Trim().Length > 0)
			{
				this.SqlEditor.Text = sqlBody;
			}

			this.QueryBuilderId = 0;
		}

		/// <summary>
		/// Written only by FromObject; read by OnLoadSections and by the end of FromObject.
		/// </summary>
		private bool isShowViewsSupported = false;
		private ViewObjectHeaderName ibmVSObjectHeader;
		private DB2ViewCheckOptions CheckOptionsSection;

		public SqlEditorView SqlEditor;
		public int QueryBuilderId;
		private ViewObject oldView;
		private IBM.Data.Tools.Widgets.GridControlWidget DataGridControl;
		/// <summary>
		/// The one visualizer form this view tracks; each button click closes it and replaces it.
		/// </summary>
		HtmlVisualizerForm dialog = null;
		/// <summary>
		/// Starts as Create; FromObject switches it to Alter.
		/// </summary>
		public IBMVSCodeGenerator.CodeGeneratorMode CodeGeneratorMode = IBMVSCodeGenerator.CodeGeneratorMode.Create;
		private string editorXml = "";
		public delegate void ViewChangedHandler(object sender, System.EventArgs e);
	}
}
