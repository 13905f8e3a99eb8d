/*
 * A WinForms user control that turns a statement definition into a grid of web service operations.
 * The definition is an XML string whose root is either a data adapter or a single select, insert,
 * update or delete statement. Each grid row has a query, an operation name and a description, and
 * the control also proposes DADX and WSDL file names from a base name. InitializeViewer or
 * BindQueries parse the definition with ParseStatement, build a keyed table in BuildOperationTable
 * (which also sets the file names through SetFileNames) and bind it with BindGrid; LoadOperations
 * additionally copies documentation from a DADX node into the table before binding.
 * OnOperationChanged gathers grid rows, file names, description and credentials into the
 * ServiceSettings object that GetSettings hands out, then raises processDesignerEvent.
 */
using System;
using System.Collections;
using System.Data;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Web.Services.Description;
using System.Xml;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Xml.Serialization;
using System.ComponentModel;
using IBM.Data.Tools.Utilities.Common;

namespace LandaNex
{
	/// <summary>
	/// create UserControl with a datagrid to browse descriptions of WebServices exposed by db2Web pacakge
	/// </summary>
	[GuidAttribute("4AB32994-7FD6-4302-9F74-FF33C90DD1F9")]
	public class WebServiceViewer : UserControl
	{
      private System.Windows.Forms.DataGrid   dataGrid;
      private System.Windows.Forms.Button     fileLocationButton;
      private System.Windows.Forms.Label      dadLocationLabel;
      private System.Windows.Forms.Label      dadLocationTextBox;
      private System.Windows.Forms.CheckBox   openClientCheckBox;
      private System.Windows.Forms.TextBox    descTextBox;
      private System.ComponentModel.Container components;
      /// <summary>
      /// Both events stay null until a listener is added, so the code that raises them checks for
      /// null first; the process event is raised from OnOperationChanged and the cancel event from
      /// the close-preview handler.
      /// </summary>
      public event     ProcessDesignerEventHandler processDesignerEvent = null;  //Delegate...
      public event     CancelDesignerEventHandler cancelDesignerEvent = null;  //Delegate...

      /// <summary>
      /// Registers the listener for the process designer event.
      /// </summary>
      /// <param name="listener"></param>
      public void AddProcessDesignerListener(IBM.Data.Tools.db2vcxml.ProcessDesignerListener listener)
      {
         // Null listeners are ignored rather than wrapped in a delegate.
         if (listener != null)
            processDesignerEvent += new ProcessDesignerEventHandler(listener.ProcessDesigner);
      }

      public void RemoveProcessDesignerListener(IBM.Data.Tools.db2vcxml.ProcessDesignerListener listener)
      {
         // Removing with a freshly created delegate still detaches the earlier one, because
         // delegate equality compares target and method.
         if (listener != null)
            processDesignerEvent -= new ProcessDesignerEventHandler(listener.ProcessDesigner);
      }

      /// <summary>
      /// Registers the listener for the cancel designer event.
      /// </summary>
      /// <param name="listener"></param>
      public void AddCancelDesignerListener(IBM.Data.Tools.db2vcxml.CancelDesignerListener listener)
      {
         if (listener != null)
            cancelDesignerEvent += new CancelDesignerEventHandler(listener.CancelDesigner);
      }

      public void RemoveCancelDesignerListener(IBM.Data.Tools.db2vcxml.CancelDesignerListener listener)
      {
         if (listener != null)
            cancelDesignerEvent -= new CancelDesignerEventHandler(listener.CancelDesigner);
      }

		/// <summary>
		/// Raw statement definition XML last passed to InitializeViewer.
		/// </summary>
		public string serviceName;
		private System.Windows.Forms.TextBox fileLocationTextBox;
		private System.Windows.Forms.TextBox userid;
		private System.Windows.Forms.TextBox password;
		private System.Windows.Forms.Label userIDTextBox;
		private System.Windows.Forms.Label passwordTextBox;
        private                 System.Windows.Forms.Label webserviceGrid;
		/// <summary>
		/// Web service data handed in by InitializeViewer; OnOperationChanged copies it unchanged
		/// into ServiceSettings.AdapterName.
		/// </summary>
		private string selectedModel;
		private System.Windows.Forms.HelpProvider helpProvider1;
		/// <summary>
		/// Holds the DADX file name computed by SetFileNames (the WSDL name goes to the text box
		/// instead); OnOperationChanged stores it as DadxFileName.
		/// </summary>
		private string wSDLAllFileName;

		/// <summary>
		/// One settings instance for the control's lifetime; GetSettings returns this same object,
		/// so a caller holding it sees the values OnOperationChanged writes later.
		/// </summary>
		private ServiceSettings _serviceSettings = new ServiceSettings();
		public ServiceSettings GetSettings()
		{
			return _serviceSettings;
		}
		public WebServiceViewer()
		{
			// Controls are created first because InitializeStrings and ApplyFont both act on them.
			this.InitializeComponent();

			this.InitializeStrings();
			
			IBM.Data.Tools.db2vcxml.DesignerSettingsLoader.ApplyFont(this);
		}

      protected override void Dispose( bool disposing )
      {
         if( disposing )
         {
            if(components != null)
            {
               components.Dispose();
            }
         }
         base.Dispose( disposing );
      }

		/// <summary>
		/// Stores the statement and the web service data, then fills the datagrid with the operations
		/// </summary>
		///  <param name="pathname">statement definition</param>
		///  <param name="javabeanname">base name of the operations</param>
		///  <param name="webServiceResult">passing webservice data if it is called from statement builder</param>
		public void InitializeViewer(string pathname,string javabeanname,string webServiceResult)
		{
			AccessibleName = CNLS.loadString("DB2_webservice_title");
			// The definition and web service data are stored before binding; BindQueries then
			// parses pathname, which must be a recognized, non-empty statement definition or
			// building the table fails.
			serviceName = pathname;
			selectedModel = webServiceResult;
			this.BindQueries(pathname,javabeanname);
		}

		/// <summary>
		/// Initialize and layout window
		/// </summary>
      private void InitializeComponent()
      {
         this.dataGrid = new System.Windows.Forms.DataGrid();
         this.fileLocationButton = new System.Windows.Forms.Button();
         this.dadLocationLabel = new System.Windows.Forms.Label();
         this.fileLocationTextBox = new System.Windows.Forms.TextBox();
         this.openClientCheckBox = new System.Windows.Forms.CheckBox();
         this.descTextBox = new System.Windows.Forms.TextBox();
         this.dadLocationTextBox = new System.Windows.Forms.Label();
         this.userIDTextBox = new System.Windows.Forms.Label();
         this.passwordTextBox = new System.Windows.Forms.Label();
         this.webserviceGrid = new System.Windows.Forms.Label();
         this.userid = new System.Windows.Forms.TextBox();
         this.password = new System.Windows.Forms.TextBox();
         this.helpProvider1 = new System.Windows.Forms.HelpProvider();
         ((System.ComponentModel.ISupportInitialize)(this.dataGrid)).BeginInit();
         this.SuspendLayout();
         // 
         // WebServiceDataGrid
         // 
         this.dataGrid.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
         this.dataGrid.BackgroundColor = System.Drawing.SystemColors.Window;
         this.dataGrid.CaptionBackColor = System.Drawing.SystemColors.Control;
         this.dataGrid.CaptionForeColor = System.Drawing.SystemColors.ControlText;
         this.dataGrid.CaptionVisible = false;
         this.dataGrid.DataMember = "";
         this.dataGrid.Font = new System.Drawing.Font("Arial", 8.25F);
         this.dataGrid.GridLineColor = System.Drawing.Color.DarkGray;
         this.dataGrid.HeaderBackColor = System.Drawing.SystemColors.ActiveCaptionText;
         this.dataGrid.HeaderForeColor = System.Drawing.SystemColors.ControlText;
         this.dataGrid.Location = new System.Drawing.Point(8, 32);
         this.dataGrid.Name = "WebServiceDataGrid";
         this.dataGrid.PreferredColumnWidth = 200;
         this.dataGrid.RowHeaderWidth = 25;
         this.helpProvider1.SetShowHelp(this.dataGrid, false);
         this.dataGrid.Size = new System.Drawing.Size(512, 104);
         this.dataGrid.TabIndex = 1;
         this.dataGrid.Tag = "";
         this.dataGrid.Navigate += new System.Windows.Forms.NavigateEventHandler(this.WebServiceDataGrid_Navigate);
         // 
         // fileLocationButton
         // 
         this.fileLocationButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
         this.fileLocationButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
         this.fileLocationButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
         this.fileLocationButton.ImeMode = System.Windows.Forms.ImeMode.NoControl;
         this.fileLocationButton.Location = new System.Drawing.Point(1016, 176);
         this.fileLocationButton.Name = "buttonWSDLFileLocation";
         this.helpProvider1.SetShowHelp(this.fileLocationButton, false);
         this.fileLocationButton.Size = new System.Drawing.Size(32, 20);
         this.fileLocationButton.TabIndex = 4;
         this.fileLocationButton.Text = "...";
         this.fileLocationButton.Click += new System.EventHandler(this.fileLocationButton_Click);
         // 
         // dadLocationLabel
         // 
         this.dadLocationLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
         this.dadLocationLabel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
         this.dadLocationLabel.Location = new System.Drawing.Point(8, 152);
         this.dadLocationLabel.Name = "labelWSDLFileLocation";
         this.helpProvider1.SetShowHelp(this.dadLocationLabel, false);
         this.dadLocationLabel.Size = new System.Drawing.Size(1040, 16);
         this.dadLocationLabel.TabIndex = 2;
         // 
         // fileLocationTextBox
         // 
         this.fileLocationTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
         this.fileLocationTextBox.Location = new System.Drawing.Point(8, 176);
         this.fileLocationTextBox.Name = "textWSDLFileLocation";
         this.helpProvider1.SetShowHelp(this.fileLocationTextBox, false);
         this.fileLocationTextBox.Size = new System.Drawing.Size(512, 20);
         this.fileLocationTextBox.TabIndex = 3;
         // 
         // openClientCheckBox
         // 
         this.openClientCheckBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
         this.openClientCheckBox.ImeMode = System.Windows.Forms.ImeMode.NoControl;
         this.openClientCheckBox.Location = new System.Drawing.Point(8, 333);
         this.openClientCheckBox.Name = "checkBoxOpenTestClient";
         this.helpProvider1.SetShowHelp(this.openClientCheckBox, false);
         this.openClientCheckBox.Size = new System.Drawing.Size(512, 20);
         this.openClientCheckBox.TabIndex = 11;
         this.openClientCheckBox.Text = "Open Test ";
         this.openClientCheckBox.CheckedChanged += new System.EventHandler(this.checkBox1_CheckedChanged);
         // 
         // descTextBox
         // 
         this.descTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
         this.descTextBox.Location = new System.Drawing.Point(8, 232);
         this.descTextBox.Multiline = true;
         this.descTextBox.Name = "textWebServiceDesc";
         this.helpProvider1.SetShowHelp(this.descTextBox, false);
         this.descTextBox.Size = new System.Drawing.Size(512, 24);
         this.descTextBox.TabIndex = 6;
         // 
         // dadLocationTextBox
         // 
         this.dadLocationTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
         this.dadLocationTextBox.AutoSize = true;
         this.dadLocationTextBox.ImeMode = System.Windows.Forms.ImeMode.NoControl;
         this.dadLocationTextBox.Location = new System.Drawing.Point(8, 208);
         this.dadLocationTextBox.Name = "labelWebServiceDesc";
         this.helpProvider1.SetShowHelp(this.dadLocationTextBox, false);
         this.dadLocationTextBox.Size = new System.Drawing.Size(0, 13);
         this.dadLocationTextBox.TabIndex = 5;
         // 
         // userIDTextBox
         // 
         this.userIDTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
         this.userIDTextBox.AutoSize = true;
         this.userIDTextBox.ImeMode = System.Windows.Forms.ImeMode.NoControl;
         this.userIDTextBox.Location = new System.Drawing.Point(8, 272);
         this.userIDTextBox.Name = "labelUser";
         this.helpProvider1.SetShowHelp(this.userIDTextBox, false);
         this.userIDTextBox.Size = new System.Drawing.Size(68, 13);
         this.userIDTextBox.TabIndex = 7;
         this.userIDTextBox.Text = "label_UserID";
         // 
         // passwordTextBox
         // 
         this.passwordTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
         this.passwordTextBox.AutoSize = true;
         this.passwordTextBox.ImeMode = System.Windows.Forms.ImeMode.NoControl;
         this.passwordTextBox.Location = new System.Drawing.Point(272, 272);
         this.passwordTextBox.Name = "labelPassword";
         this.helpProvider1.SetShowHelp(this.passwordTextBox, false);
         this.passwordTextBox.Size = new System.Drawing.Size(80, 13);
         this.passwordTextBox.TabIndex = 9;
         this.passwordTextBox.Text = "label_password";
         // 
         // webserviceGrid
         // 
         this.webserviceGrid.AutoSize = true;
         this.webserviceGrid.ImeMode = System.Windows.Forms.ImeMode.NoControl;
         this.webserviceGrid.Location = new System.Drawing.Point(8, 8);
         this.webserviceGrid.Name = "labelGrid";
         this.helpProvider1.SetShowHelp(this.webserviceGrid, false);
         this.webserviceGrid.Size = new System.Drawing.Size(35, 13);
         this.webserviceGrid.TabIndex = 0;
         this.webserviceGrid.Text = "label1";
         // 
         // userid
         // 
         this.userid.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
         this.userid.Location = new System.Drawing.Point(8, 296);
         this.userid.Name = "userid";
         this.helpProvider1.SetShowHelp(this.userid, false);
         this.userid.Size = new System.Drawing.Size(248, 20);
         this.userid.TabIndex = 8;
         // 
         // password
         // 
         this.password.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
         this.password.ImeMode = System.Windows.Forms.ImeMode.NoControl;
         this.password.Location = new System.Drawing.Point(272, 296);
         this.password.Name = "password";
         this.password.PasswordChar = '*';
         this.helpProvider1.SetShowHelp(this.password, false);
         this.password.Size = new System.Drawing.Size(248, 20);
         this.password.TabIndex = 10;
         // 
         // WebServiceViewer
         // 
         this.Controls.Add(this.webserviceGrid);
         this.Controls.Add(this.password);
         this.Controls.Add(this.userid);
         this.Controls.Add(this.passwordTextBox);
         this.Controls.Add(this.userIDTextBox);
         this.Controls.Add(this.descTextBox);
         this.Controls.Add(this.dadLocationTextBox);
         this.Controls.Add(this.openClientCheckBox);
         this.Controls.Add(this.fileLocationTextBox);
         this.Controls.Add(this.fileLocationButton);
         this.Controls.Add(this.dadLocationLabel);
         this.Controls.Add(this.dataGrid);
         this.Name = "WebServiceViewer";
         this.helpProvider1.SetShowHelp(this, false);
         this.Size = new System.Drawing.Size(528, 369);
         this.Load += new System.EventHandler(this.WebServicesViewer_Load);
         this.Paint += new System.Windows.Forms.PaintEventHandler(this.WebServicesViewer_Paint);
         ((System.ComponentModel.ISupportInitialize)(this.dataGrid)).EndInit();
         this.ResumeLayout(false);
         this.PerformLayout();

		}

		/// <summary>
		/// Each call loads a localized string by key into a control's Text; the same keys are
		/// reused below as AccessibleName so screen readers announce the captions of the matching
		/// input controls.
		/// </summary>
		private void InitializeStrings()
		{
			//load localized strings
			CNLS.loadStringControlText("DB2_webservice_title", this);
			CNLS.loadStringControlText("WEBSERVICE_WSDLLOCATION", dadLocationLabel);
			CNLS.loadStringControlText("WEBSERVICE_WSDESCRIPTION", dadLocationTextBox);
			CNLS.loadStringControlText("WEBSERVICE_OPENTESTCLIENT", this.openClientCheckBox);
			CNLS.loadStringControlText("DeployUser", userIDTextBox);
			CNLS.loadStringControlText("DeployPassword", passwordTextBox);
			CNLS.loadStringControlText("OperationDetails", webserviceGrid);


			IBM.Data.Tools.db2vcnui.ContextHelp.SetHelpKeyword(this, "vs.ibmdb.webservices");


			
			// Set accessible names and descriptions so that screen readers can hear
			// them
		
			// This text box displays the description for an operation.
			descTextBox.AccessibleName = CNLS.loadString("WEBSERVICE_WSDESCRIPTION");
		
			// This text box displays the path at which generated .NET WSDL file is
			// saved. To enter the path manually, follow the standard Format.
			fileLocationTextBox.AccessibleName = CNLS.loadString("WEBSERVICE_WSDLLOCATION");
		
			// Click this button to select the location of the WSDL file.
			fileLocationButton.AccessibleName = CNLS.loadString("WEBSERVICE_WSDLBUTTON_ACCNAME");
	        
			userid.AccessibleName = CNLS.loadString("DeployUser");
            
			password.AccessibleName = CNLS.loadString("DeployPassword");

            dataGrid.AccessibleName = CNLS.loadString("OperationDetails");

		}

		private void WebServicesViewer_Load(object sender, System.EventArgs e)
		{
		}

		/// <summary>
		/// Raises the cancel designer event
		/// </summary>
		private void onClickClosePreview_Click(object sender, System.EventArgs e)
		{
			// Raise the event
			// Check to see if any methods registered
			if (cancelDesignerEvent != null)
			{
				// Call all registered methods
				cancelDesignerEvent(this,null);
			}	
		}
		/// <summary>
		/// Invokes FileChooser to select file location
		/// </summary>
		private void fileLocationButton_Click(object sender, System.EventArgs e)
		{
			// Filter out other file types
			
			String filter = CNLS.loadString("WSDLFILES")+" (*.wsdl)|*.wsdl|" +CNLS.loadString("ALLFILES")+" (*.*)|*.*";
			// The current text box value seeds the dialog's file name and no owner window is
			// passed; the filter pairs a description with a pattern, separated by bars, giving a
			// WSDL choice and an all-files choice. The returned path replaces the text box
			// content.
			String path  =  ShowSaveFileDialog( filter, CNLS.loadString("WEBSERVICE_FILECHOOSER_TITLE"), this.fileLocationTextBox.Text, null );
			fileLocationTextBox.Text = path;
		}
	
		private void checkBox1_CheckedChanged(object sender, System.EventArgs e)
		{
			
		}

		/// <summary>
		/// Builds the operation table from the definition and binds it, leaving every description
		/// empty.
		/// </summary>
		public void BindQueries(string pathname,string baseITEM)
		{
			DataTable dt = null;
			BuildOperationTable(pathname,baseITEM,out dt);
			BindGrid(dt);

		}

		/// <summary>
		/// Like BindQueries, but fills descriptions from a DADX node between building and binding;
		/// FillDescriptions needs the table's rows and primary key, so it must run after
		/// BuildOperationTable.
		/// </summary>
		public void LoadOperations(string pathname,string baseITEM, System.Xml.XmlNode datadefNode)
		{
			DataTable dt = null;
			BuildOperationTable(pathname,baseITEM,out dt);
			FillDescriptions(dt,datadefNode);
			BindGrid(dt);
		}

		/// <summary>
		/// read the DADX definition and push descriptions to the DataTable
		/// </summary>
		///  <param name="dt">DataTable</param>	
		///  <param name="datadefNode">node holding the DADX definition</param>		
		internal bool FillDescriptions(DataTable dt, System.Xml.XmlNode datadefNode)
		{
			// Scans only the direct children of datadefNode for a dadx:DADX element, then that
			// element's direct children. Name matches are case-sensitive and include the prefix,
			// so the same elements under another prefix are skipped. A service-level documentation
			// element fills the description box; for each operation, its first documentation child
			// is written to the description cell of the row keyed by the operation's name
			// attribute.
			bool result = false;
			try{
                foreach (XmlNode node in datadefNode.ChildNodes) 
				{
                    XmlNode myNode;
                    
                    //read source 
                    if (string.Compare(node.Name,"dadx:DADX",false) == 0)
                    {
                        foreach (XmlNode node2 in node.ChildNodes)
                        {
                            myNode = node2;
                            if (string.Compare(myNode.Name,"dadx:documentation",false)==0)
                            {
                                descTextBox.Text = myNode.InnerText;
                            }
                            else if (string.Compare(myNode.Name,"dadx:operation",false)==0)
                            {
                                string operationName;
                                // A missing name attribute makes Attributes["name"] null, and
                                // reading Value throws into the catch below.
                                operationName =myNode.Attributes["name"].Value;
                                foreach (XmlNode node3  in myNode.ChildNodes)
                                {
                                    if (string.Compare(node3.Name,"dadx:documentation",false)==0)
                                    {
                                        // Find looks rows up by the primary key set in
                                        // BuildOperationTable; if no row has this name, Find
                                        // returns null and the indexer throws, which the catch
                                        // absorbs, so the remaining nodes are not processed.
                                        DataRow dr = dt.Rows.Find(operationName);
                                        dr[CNLS.loadString("WEBSERVICE_DESCRIPTION")] = node3.InnerText;
                                        break;
                                    }
                                }
                            }
                        }                                
                    }								
                }
		}
		catch  
		{
                result = false;
        } 
		return result;
		}


		/// <summary>
		/// read the statement definition and push its operations to the DataTable
		/// </summary>
		///  <param name="projectName">statement definition</param>	
		///  <param name="baseITEM">base name of the operations</param>	
		///  <param name="dt">returns DataTable</param>	
		internal void BuildOperationTable(string projectName, string baseITEM, out DataTable dt)
		{
			
            string webServiceQuery ="";
			ArrayList statements = new System.Collections.ArrayList();
			ArrayList statementExtensions = new System.Collections.ArrayList();
			bool dataAdapter =false;
			// ParseStatement decides the mode: dataAdapter is true for a DATA_ADAPTER root, and
			// the statement and extension lists come back index-aligned.
			webServiceQuery = ParseStatement(projectName,out statements, out statementExtensions,out dataAdapter);

			// The checkbox is re-checked and shown on every build, so rebuilding resets an earlier
			// uncheck.
			this.openClientCheckBox.Checked = true;
			this.openClientCheckBox.Visible = true;

			//prepare data table here
            	dt = new DataTable(CNLS.loadString("WEBSERVICE_TITLE"));
				// Column order is query, operation, description; OnOperationChanged reads cells by
				// indexes 0, 1 and 2, so reordering these Add calls changes what it stores.
				dt.Columns.Add(CNLS.loadString("WEBSERVICE_QUERY"));
				DataColumn column;
				column = new DataColumn(CNLS.loadString("WEBSERVICE_OPERATION")); 
				DataColumn[] PrimaryKeyColumns = new DataColumn[1];
				PrimaryKeyColumns[0] = column;
				dt.Columns.Add(column);
				// The operation column is the primary key, so operation names must be unique
				// (Rows.Add throws ConstraintException on a duplicate), and FillDescriptions can
				// find rows by name.
				dt.PrimaryKey = PrimaryKeyColumns;
				dt.Columns.Add(CNLS.loadString("WEBSERVICE_DESCRIPTION"));

				DataRow row = null;
				string webServiceOperationName ="";
				if (dataAdapter)
				{
					for (int i =0; i < statements.Count; ++i) 
					{
						string mystr = statements[i].ToString();
						
						row = dt.NewRow();
						row[CNLS.loadString("WEBSERVICE_QUERY")] = (object) mystr;
						// There is one row per adapter statement, four in all. For example, with
						// DA_NAME text Orders and a select extension sel, the first operation is
						// named Orders_sel.
						webServiceOperationName =  webServiceQuery + "_" + statementExtensions[i].ToString();
						row[CNLS.loadString("WEBSERVICE_OPERATION")] = (object) webServiceOperationName;
						row[CNLS.loadString("WEBSERVICE_DESCRIPTION")] = (object) "";
						dt.Rows.Add(row);
					}
				}	
				else
				{
					row = dt.NewRow();
					row[CNLS.loadString("WEBSERVICE_QUERY")] = (object) webServiceQuery;
					// In the single-statement case there is one row: its query cell holds the
					// statement label from ParseStatement and its operation is the base name plus
					// the extension, so MyPkg with sel gives MyPkg_sel. An unrecognized root or
					// empty definition leaves statementExtensions empty, and indexing [0] throws
					// ArgumentOutOfRangeException.
					webServiceOperationName =  baseITEM + "_" + statementExtensions[0].ToString();
					row[CNLS.loadString("WEBSERVICE_OPERATION")] = (object) webServiceOperationName;
					row[CNLS.loadString("WEBSERVICE_DESCRIPTION")] = (object) "";
					dt.Rows.Add(row);
				} 

				// The first extension is passed even in adapter mode, where SetFileNames does not
				// use it.
				string extension = statementExtensions[0].ToString();
				SetFileNames(dataAdapter, baseITEM, webServiceQuery, extension);
       }

		/// <summary>
		/// This routine set item in webservice Databinding
		/// </summary>
		///  <param name="dt">DataTable</param>	
		internal void BindGrid(DataTable dt)
		{
			// A null or empty table returns early and leaves the grid's existing binding in place.
			if (dt == null)
				return;
			if (dt.Rows == null)
				return;
			if (dt.Rows.Count == 0)
				return;
			DataSet wsds = new DataSet();
			// The table goes into a new DataSet; a DataTable can belong to only one DataSet, so a
			// table already in another set makes Add throw ArgumentException.
			wsds.Tables.Add(dt);
			string tablename = "";
			if (wsds != null)
			{
				tablename = wsds.Tables[0].TableName;
                dataGrid.SetDataBinding(wsds,tablename);
				// DataSource is then narrowed to the table itself; the CurrencyManager lookups
				// here and in OnOperationChanged use this DataSource as the binding key.
				dataGrid.DataSource = wsds.Tables[tablename];
				CurrencyManager cm = (CurrencyManager) this.BindingContext[dataGrid.DataSource];
				DataView dv = (DataView) cm.List; 

				// Turning off AllowNew removes the append row, so the user cannot add operations
				// beyond those listed.
				dv.AllowNew=false;
				

			}
		}

		/// <summary>
		/// This routine sets the names of the DADX and WSDL files
		/// </summary>
		///  <param name="dataAdapter">datadapter type</param>	
		///  <param name="wsdAllFilename">base name of the files</param>	
		///  <param name="wsdlfile">Name of the web service</param>		
		///  <param name="wsdadxfile">statement extension</param>		
		public void SetFileNames(bool dataAdapter, string wsdAllFilename, string wsdlfile,string wsdadxfile)
		{
			// Both names stay empty when the base name is null or empty, which clears the text box
			// and the stored DADX name.
			string dadxFullFilename ="";
			string wsdlFullFilename ="";
			string fileDel =".";
			string underline ="_";

			if ((wsdAllFilename != null) && (wsdAllFilename.Length != 0))
			{
				// Adapter example: base MyPkg gives MyPkg.dadx and MyPkg.wsdl. Single-statement
				// example: base MyPkg with extension sel gives MyPkg_sel.dadx and MyPkg_sel.wsdl.
				if (dataAdapter)
				{
					dadxFullFilename = wsdAllFilename + fileDel + "dadx";
					wsdlFullFilename = wsdAllFilename + fileDel + "wsdl";
				}
				else
				{
					dadxFullFilename = wsdAllFilename + underline + wsdadxfile + fileDel + "dadx";
					wsdlFullFilename = wsdAllFilename + underline + wsdadxfile + fileDel + "wsdl";
				}
			} 
			wSDLAllFileName = dadxFullFilename;
			this.fileLocationTextBox.Text = wsdlFullFilename;
		}
		
		/// <summary>
		/// Reads the statement definition to find its statements and their extensions
		/// </summary>
		///  <param name="projectName">statement definition as XML</param>
		///  <param name="statements">Output: statements of a data adapter</param>	
		///  <param name="statementExtensions">Output: Statement extension to generate the new web service name base on the package name+ extension</param>	
		///  <param name="dataAdapter">datadapter type</param>	
		/// <returns>Returns the web service name</returns>
		public static string ParseStatement(string projectName,out ArrayList statements, out ArrayList statementExtensions, out bool dataAdapter)
		{         
			XmlDocument xmldoc;
			XmlNode namenode = null;
			string webserviceName ="";
			string nodenameStr = "";
			dataAdapter = false;
             
			statements = new ArrayList();
			statementExtensions = new ArrayList();

			// A null or empty definition returns an empty name, with both lists empty and
			// dataAdapter false.
			if (projectName == null)
				return webserviceName;
			if (projectName.Length == 0)
				return webserviceName;

			xmldoc = new XmlDocument();
			// With no resolver, loading does not fetch external DTDs or entities.
			xmldoc.XmlResolver = null;

			// Malformed XML makes LoadXml throw XmlException, which is not caught here.
			xmldoc.LoadXml(projectName);
			// The case-sensitive root element name selects the kind of definition; any other root
			// returns an empty name and empty lists.
			if(string.Compare(xmldoc.DocumentElement.Name.ToString(),"DATA_ADAPTER",false) == 0)
			{
				dataAdapter =true;

				//check if webservice name tag in the statement definition 
				nodenameStr =  "DA_NAME";
				// A bare name in SelectSingleNode matches only direct children of the root;
				// without DA_NAME the name stays empty.
				namenode = xmldoc.DocumentElement.SelectSingleNode(nodenameStr);
				if (namenode != null)
				{	
					webserviceName = namenode.InnerText;
				}

			     // Statements and extensions are appended in pairs, in a fixed select, insert,
			     // update, delete order, so index i in one list matches index i in the other;
			     // BuildOperationTable relies on that pairing.
			     statements.Add(CNLS.loadString("SelectStatement"));
			     statementExtensions.Add(CNLS.loadString("WS_SelectFileExtension"));
			     statements.Add(CNLS.loadString("InsertStatement"));
				 statementExtensions.Add(CNLS.loadString("WS_InsertFileExtension"));
				 statements.Add(CNLS.loadString("UpdateStatement"));
				 statementExtensions.Add(CNLS.loadString("WS_UpdateFileExtension"));
				 statements.Add(CNLS.loadString("DeleteStatement"));
				 statementExtensions.Add(CNLS.loadString("WS_DeleteFileExtension"));
				 return webserviceName;
			}
			else if(string.Compare(xmldoc.DocumentElement.Name.ToString(),"DA_SELECT_STMNT",false) == 0)
			{
				// For a single statement, the returned name is the localized statement label, one
				// extension is added, and statements stays empty.
				webserviceName = CNLS.loadString("SelectStatement");
				statementExtensions.Add(CNLS.loadString("WS_SelectFileExtension"));
			}
			else if(string.Compare(xmldoc.DocumentElement.Name.ToString(),"DA_INSERT_STMNT",false) == 0)
			{
				webserviceName = CNLS.loadString("InsertStatement");
				statementExtensions.Add(CNLS.loadString("WS_InsertFileExtension"));
			}
			else if(string.Compare(xmldoc.DocumentElement.Name.ToString(),"DA_UPDATE_STMNT",false) == 0)
			{
				webserviceName = CNLS.loadString("UpdateStatement");
				statementExtensions.Add(CNLS.loadString("WS_UpdateFileExtension"));
			}
			else if(string.Compare(xmldoc.DocumentElement.Name.ToString(),"DA_DELETE_STMNT",false) == 0)
			{
				webserviceName = CNLS.loadString("DeleteStatement");
				statementExtensions.Add(CNLS.loadString("WS_DeleteFileExtension"));
			}
            //return final webservice name result string
			return webserviceName;
 
		}


		/// <summary>
		/// makes cell editable as it is clicked
		/// </summary>
		///  <param name="sender">sender</param>
		///  <param name="e">event</param>
		private void WebServiceDataGrid_Navigate(object sender, System.Windows.Forms.NavigateEventArgs e)
		{
			// Only forward navigation into a related table is handled: the CurrencyManager for the
			// current DataSource and DataMember is fetched, and AllowNew is turned off so the view
			// now shown also hides the append row.
			if (e.Forward)
			{	
				CurrencyManager cm = (CurrencyManager) this.BindingContext[dataGrid.DataSource, dataGrid.DataMember];
				DataView dv = (DataView) cm.List;  
				
				dv.AllowNew=false;
			}
		}


		/// <summary>
		/// Copies the current form state, with text values trimmed, into the shared settings
		/// object, then converts the grid rows to OperationDefaults and raises
		/// processDesignerEvent.
		/// </summary>
		private void OnOperationChanged(object sender, System.EventArgs e)
		{
			int count = 0;
		
			ServiceSettings serviceSettings = this._serviceSettings;
			serviceSettings.DadxFileName = this.wSDLAllFileName;
			serviceSettings.DadxDescriptionText = this.descTextBox.Text.Trim();
			serviceSettings.WsdlFileName = this.fileLocationTextBox.Text.Trim();
			serviceSettings.AdapterName = this.selectedModel;
			serviceSettings.OpenTestClientEnabled = this.openClientCheckBox.Checked;
			serviceSettings.UserID = this.userid.Text.Trim();
			serviceSettings.Password = this.password.Text.Trim();
			// The array has four slots, matching the four adapter rows; with a single statement
			// only slot 0 is filled and the rest stay null.
			OperationDefaults [] list = new OperationDefaults [4];
			CurrencyManager cm = (CurrencyManager) this.BindingContext[dataGrid.DataSource];
			count = cm.Count;
			OperationDefaults objWSItem  = null;
			for(int i = 0; i< count; i++)
			{
				objWSItem = new OperationDefaults();
				// dataGrid[row, column] reads cells by position: 0 is the query, 1 the operation
				// name and 2 the description, following the column order of BuildOperationTable.
				objWSItem.DefaultKind = (String)this.dataGrid[i,0];
				objWSItem.DefaultName = (String)this.dataGrid[i,1];
				objWSItem.DefaultDescription = (String)this.dataGrid[i,2];
				list[i] = objWSItem;
			}
			serviceSettings.Operations = list;
			// The event arguments carry fixed strings; listeners receive this control as sender
			// and can read the collected values through GetSettings.
			IBM.Data.Tools.db2vcxml.ProcessDesignerEventArgs gele = new IBM.Data.Tools.db2vcxml.ProcessDesignerEventArgs("xml","code");
			// Raise the event
			// Check to see if any methods registered
			if (processDesignerEvent != null)
			{
				// Call all registered methods
				processDesignerEvent(this,gele);
			}	
		}

		/// <summary>
		/// This method opens SaveFileChooser and returns file location
		/// </summary>
		public static string ShowSaveFileDialog( String filter, String title, String savefile, System.Windows.Forms.IWin32Window win)
		{
			// The dialog opens with the given filter, title and initial file name, and win may be
			// null for no owner; FileName is returned as it stands once the dialog closes.
			System.Windows.Forms.SaveFileDialog fileDialog = new System.Windows.Forms.SaveFileDialog();

			fileDialog.Filter = filter;
			fileDialog.Title = title;
			fileDialog.FileName = savefile;
			fileDialog.ShowDialog( win);
			return fileDialog.FileName;
		}

       /// <summary>
       /// HelpF1 opens the Help preview in the User Guide.
       /// </summary>
       private void HelpF1_Click(object sender, EventArgs e)
        {
            // Opens help using the provider's HelpNamespace and the keyword registered for this
            // control.
            Help.ShowHelp(this,helpProvider1.HelpNamespace,helpProvider1.GetHelpKeyword(this));
        }

		private void WebServicesViewer_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
		}

		/// <summary>
		/// Delegate types for the two events; the Add and Remove methods adapt the listener methods
		/// to them.
		/// </summary>
		public delegate void CancelDesignerEventHandler(object sender, System.EventArgs e);
		public delegate void ProcessDesignerEventHandler(object sender, IBM.Data.Tools.db2vcxml.ProcessDesignerEventArgs e);
      }
}
