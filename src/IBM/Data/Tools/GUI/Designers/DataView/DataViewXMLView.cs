/*
 * Hosts an XML column editor inside a Visual Studio designer: an XML text editor sits above a grid
 * of XML schema objects, and a property widget carries validation options. Activation fills the
 * editor from initialText and sets up the grid from the table at ParentDesigner.UserData[8].
 * Editing a grid cell reloads that row's COMPONENT bytes as XML, rebuilds its namespace list, and
 * saves or deletes a copy in the XML editor's schema cache. The sample button writes the current
 * row's schema and any included components to the temp directory, generates a sample document and
 * opens it. The three LoadXmlDoc overloads share one decode path: UTF-8 decode, strip the byte
 * order mark, add a declaration if it is missing, then parse.
 */
namespace IBM.Data.Tools.GUI.Designers.DataView
{
    using System.Xml;
    using System;
    using System.IO;
    using System.Text;
    using Microsoft.Win32;
    using IBM.Data.Tools.Utilities.Common;
    using System.Data;
    using System.Xml.Xsl;
    using System.Xml.XPath;
    using System.Windows.Forms;
    using IBM.Data.Tools.Widgets;
    using System.Collections;
    using EnvDTE;
    using System.Xml.Schema;
    using Microsoft.VisualStudio.Shell.Interop;
    using IBM.Data.Tools.Provider.Package.Common;
    using C1.Win.C1FlexGrid;
	public class DataViewXmlView:ScriptCodeEditorView
	{
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.ImageList ImageList;
		private IBMVSIDECodeEditor sqlCodeEditor;
		internal CodeView codeView;
		private IBM.Data.Tools.Widgets.PropertyControlWidget xmlValidateOptions;
		public string tableName;
		private ArrayList _lstSchemas;
		/// <summary>
		/// Handed to myClass.SchemaList in SetupEditor. It stays null if UpdateSchemaList returns
		/// before creating the ListBox.
		/// </summary>
		private ListBox schemaslist;
		private IBM.Data.Tools.Widgets.GridControlWidget XMLColumnUserEditGenerator;
		/// <summary>
		/// Property object shown by xmlValidateOptions. Activation copies tableName, tableSchema,
		/// columnName and rowIndex into it.
		/// </summary>
		private XMLValidationProperties myClass;
		/// <summary>
		/// Created in SetupEditor and passed to a CellOverlay on each activation. It is not added
		/// to Controls in this class.
		/// </summary>
		private System.Windows.Forms.Button GenSample;

		public static string GetTempDirectory()
		{
			// Path.GetTempPath ends with a directory separator, so callers append bare file names
			// with no separator of their own.
			return Path.GetTempPath();
		}

		/// <summary>
		/// The caller sets these public fields before activation, which copies them into the editor
		/// and into myClass. rowIndex reaches myClass.Row as a string.
		/// </summary>
		public string initialText = "";
		public string columnName = "";
		public int rowIndex = 1;
		public string tableSchema = "";
		/// <summary>
		/// Each activation adds another CellOverlay here. The grid's Paint handler then repositions
		/// every overlay in the list.
		/// </summary>
		private ArrayList _ShadowList = new ArrayList();
		
		public DataViewXmlView():base()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			this.Hidden = true;

			this.OnActivateHandler+=new IBMVSDesignerCore.ActivateDesignerEventHandler(this.DataViewXMLView_OnActivate);
		
			sqlCodeEditor.Sectionlize  = true;
			sqlCodeEditor.ExpandInitially = true;
			sqlCodeEditor.TitleCaption = CNLS.loadString("XML_SOURCE");
			
			sqlCodeEditor.Enabled = true ;
		
			xmlValidateOptions.TitleCaption = CNLS.loadString("VALIDATE_OPTIONS");
			XMLColumnUserEditGenerator.TitleCaption = CNLS.loadString("VALIDATE_OPTIONS");
			xmlValidateOptions.ExpandInitially = false;
			this.TitleCaption = CNLS.loadString("XML_COL_EDITOR"); 

			XMLColumnUserEditGenerator.GridEnterCell +=new GridControlWidget.EnterEventHandler(OnGridEnterCell);
			XMLColumnUserEditGenerator.GridAfterEdit +=new GridControlWidget.GridAfterEditEventHandler(OnGridAfterEdit);
			// myClass must exist before SetupEditor runs, because SetupEditor assigns its
			// SchemaList.
			myClass = new XMLValidationProperties();
			xmlValidateOptions.PropertyClass=myClass;
			this.xmlValidateOptions.ExpandInitially = true;
			
		}


		private void DataViewXMLView_OnPaint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			// Runs on every grid paint, so each overlay is recomputed against the grid's current
			// layout.
			foreach(CellOverlay dv in _ShadowList){
				dv.UpdateOverlayPosition();
			}
		}

		private string GetExtDir()
		{
			RegistryKey OSettingsKey;
			RegistryKey OSetupKey;
			string sSchemaLocation, sOutDir;

			// The result is ProductDir plus SchemaCacheLocation with the "%VsInstallDir%\" prefix
			// removed. For example, "C:\VS\" and "%VsInstallDir%\xml\Schemas" give
			// "C:\VS\xml\Schemas", with no trailing separator. A missing key or value throws here.
			OSettingsKey = Registry.CurrentUser.OpenSubKey(@"Software\Microsoft\VisualStudio\8.0\XmlEditor");
			sSchemaLocation= (string)OSettingsKey.GetValue("SchemaCacheLocation");

			OSetupKey = Registry.LocalMachine.OpenSubKey(VSServiceProvider.RegistryRootProductInstall + @"\Setup\VS");
			sOutDir = (string)OSetupKey.GetValue("ProductDir");
			sSchemaLocation = sSchemaLocation.Replace(@"%VsInstallDir%\","");
			return sOutDir + sSchemaLocation;
		}

		private void btnGenSample_Click(object sender, System.EventArgs e)
		{
		   string sXmlPath = string.Empty;
		   string sSchema = string.Empty;
           // The current grid row is found through the CurrencyManager. Its first column is used
           // as the object id when fetching included components.
           System.Windows.Forms.CurrencyManager cm =(System.Windows.Forms.CurrencyManager)this.BindingContext[XMLColumnUserEditGenerator.Grid.DataSource, XMLColumnUserEditGenerator.Grid.DataMember];
		   DataRowView drv = cm.Current as DataRowView;
		   DataRow dr =drv.Row;
		   string primaryKey = dr[0].ToString();

           // Writes the current row's COMPONENT bytes to vsnetTempData.xml and returns that path.
           // An empty path means decoding or saving failed.
           LoadXmlDoc(out sSchema);

		   if (sSchema.Length <= 0)
			   return;

		   // The resolver is null, so includes are not fetched. The schema is read only to count
		   // its Includes.
		   XmlTextReader schemaReader = new XmlTextReader(sSchema);
		   schemaReader.XmlResolver = null;
		   XmlSchema xsd;
		   try
		   {
			   xsd = XmlSchema.Read(schemaReader, null);
		   }
		   finally
		   {
			   schemaReader.Close();
		   }
		   
           // Included schema documents are written into the temp directory before the sample is
           // generated.
           if(xsd.Includes.Count > 0)
              this.CreateXmlSchemaTempFile(primaryKey);

		   sXmlPath = IBM.Data.Tools.db2vcmui.gui.XMLPatternGen.GenerateSampleXml(sSchema);
               
			EnvDTE._DTE  oDte = IBMDesFMPkg.Instance.GetService(typeof(EnvDTE._DTE)) as EnvDTE._DTE;

		   // An empty generated path ends the handler without opening anything.
		   if (sXmlPath.Length <= 0)
			   return;
		     
		   oDte.ItemOperations.OpenFile(sXmlPath,"{FFFFFFFF-FFFF-FFFF-FFFF-FFFFFFFFFFFF}");
		}

		private void CreateXmlSchemaTempFile(string id)
		{
			string XmlSchemaPath="";
			string s = "";
			string docId = "";

			object[] Udat = ParentDesigner.UserData;
			IBM.Data.Tools.Provider.Common.VSConnection Vconn = Udat[6] as IBM.Data.Tools.Provider.Common.VSConnection;			
			string LocalServer = Vconn.DataConn.DbPlatformName;
			
			// The catalog lookup is skipped for the platform names OS390 and AS400, compared in
			// upper case.
			if (LocalServer.ToUpper() == "OS390" || LocalServer.ToUpper() == "AS400")
				return;

			long objectId;
			// The id is parsed to a long and formatted again, so only a number reaches the query
			// text. A non-numeric key ends the method.
			if (!long.TryParse(id, out objectId))
				return;

			string queryString = "SELECT   XSROBJECTID, OBJECTINFO FROM SYSIBM.SYSXSROBJECTS WHERE " +
				"(XSROBJECTID =" + objectId.ToString() + ")";

			IBM.Data.Tools.Provider.Common.VSCommand Vcmd= Vconn.CreateCommand(queryString);
			DataTable dtMain = Vcmd.GetDataTable();
			// Reads OBJECTINFO from the first result row. An empty result throws here, and nothing
			// in this method catches it.
			string objectInfo = dtMain.Rows[0][1] as string;

			if (objectInfo == null || objectInfo.Length == 0)
				return;

			XmlDocument doc = new XmlDocument();
			doc.XmlResolver = null;
			doc.LoadXml(objectInfo);
			// For each schemaLocation element whose parent has a docID attribute, the component
			// with that id is fetched and saved under the schemaLocation text as its file name.
			int namecounter = doc.SelectNodes("//schemaLocation").Count;
			
			for (int i=0;i<namecounter;i++)
			{
				XmlNode docIdNode = doc.SelectNodes("//schemaLocation")[i].ParentNode.SelectSingleNode("@docID");
				if (docIdNode == null)
					continue;

				s = doc.SelectNodes("//schemaLocation")[i].InnerText;
				docId = docIdNode.InnerText;
				if (s.Length <= 0)
					continue;

				long componentId;
				if (!long.TryParse(docId, out componentId))
					continue;

				Vcmd = Vconn.CreateCommand("SELECT  COMPONENT FROM  SYSIBM.SYSXSROBJECTCOMPONENTS  WHERE  (XSRCOMPONENTID = " + componentId.ToString() + ")");
				DataTable res = Vcmd.GetDataTable();
				byte[] arrtext = res.Rows[0][0] as byte[];

				// This overload saves only when the target is a bare file name. For example,
				// "a/b.xsd" differs from its file name "b.xsd", so it is parsed but not written.
				this.LoadXmlDoc(out XmlSchemaPath, arrtext, s);
			}
		}

		/// <summary>
		/// Returns true for blank text, an empty document or any exception. Returns false after the
		/// checked rows have been written out.
		/// </summary>
		private bool OnDeactivate(object sender, IBMVSDesignerActivateEventArgs e)
		{
			bool result;
			try
			{
				string sourceText = codeView.GetText();
				if (sourceText.Trim().Length == 0)
					return true;

				XmlDocument sourceDoc = new XmlDocument();
				sourceDoc.XmlResolver = null;
				// LoadXml throws on malformed editor text. The catch below turns that into a true
				// result.
				sourceDoc.LoadXml(sourceText);
				if (sourceDoc.InnerXml.Length == 0)
				{
					IBMVSDesigner.WriteOutput(CNLS.loadString("MSG_XML2"));
					return true;
				}

				string fileName = "";
				for (int i = 0; i < XMLColumnUserEditGenerator.DataSource.Rows.Count; i++)
				{
					// The column named by XSD_VALIDATE must hold bools. For each checked row, the
					// bytes in data column 3 are written to vsnetTempData_<row>.xml.
					bool validate = (bool)XMLColumnUserEditGenerator.DataSource.Rows[i][CNLS.loadString("XSD_VALIDATE")];
					if (validate)
						LoadXmlDoc(out fileName, 3, i);
				}

				XMLColumnUserEditGenerator.Grid.Cols["COMPONENT"].Visible = false;
				result = false;
			}
			catch (Exception)
			{
				result = true;
			}
			return result;
		}

		protected override void SetupEditor()
		{
		
			
			try
			{
				//Designer Event Handling 
				this.OnDeActivateHandler+= new  IBMVSDesignerCore.ActivateDesignerEventHandler(this.OnDeactivate);

				GenSample = new System.Windows.Forms.Button();
				GenSample.BackColor = System.Drawing.SystemColors.Control;
				GenSample.Text = "";
				CNLS.loadString("GEN_SAMPLE");
				
				GenSample.Click += new EventHandler(this.btnGenSample_Click);
				// The code view is looked up by the editor control's name. If none is found, the
				// language service and text setup are skipped.
				codeView = GetCodeEditor(this.sqlCodeEditor.Name);

				if (codeView != null)
				{
					Guid guid = new Guid("f6819a78-a205-47b5-be1c-675b3c7f0b8e");
					// for intellisense support
					codeView.SetLanguageService(guid);
					codeView.SetText(null);
					// For colorizing text
					codeView.Focus();
				}

				// Must run before the next line assigns schemaslist to myClass.SchemaList.
				UpdateSchemaList();

				this.XMLColumnUserEditGenerator.Grid.Paint+= new PaintEventHandler(this.DataViewXMLView_OnPaint);
				myClass.SchemaList=schemaslist;

			}
			catch(Exception ex)
			{
				IBM.Data.Tools.Utilities.Common.VSTrace.WriteLineIf(IBM.Data.Tools.Utilities.Common.VSTrace.GetTraceSwitch(IBM.Data.Tools.Utilities.Common.VSComponent.Designer).TraceError, ex.StackTrace);
                VsaiDB2Trace.FncData(712, 1, ex.StackTrace);
                throw ex;
			}
			
		}

        private void UpdateSchemaList()
        {
            IBM.Data.Tools.IBMObjects.DataConn datConn = null;
            _lstSchemas = new ArrayList();
            object[] Udat = ParentDesigner.UserData;
            IBM.Data.Tools.Provider.Common.VSConnection Vconn = Udat[6] as IBM.Data.Tools.Provider.Common.VSConnection;
            datConn = Vconn.DataConn;
            // Returning here leaves schemaslist unchanged, so it stays null on the first call.
            if (datConn == null || datConn.VsConnInst == null)
                return;

            UIUtilities.GetListOfSchemas(datConn, out _lstSchemas);
            schemaslist = new ListBox();
            // A null schema list still leaves an empty ListBox in schemaslist.
            if (_lstSchemas == null)
                return;
            for(int i = 0; i<_lstSchemas.Count; i++)
            {
                schemaslist.Items.Add(_lstSchemas[i]);
            }
		}
		/// <summary>
		/// Get the Source text of Editor.
		/// </summary>
		/// <returns>Returns the source code which are in the editor.</returns>
		public string GetText()
		{
			// Depends on SetupEditor having found codeView.
			return codeView.GetText();
		}

		/// <summary>
		/// Clean Up any resources being used.
		/// </summary>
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

		#region Component Designer generated code

		

		/// <summary>
		/// Only sqlCodeEditor and the grid are added to Controls here. xmlValidateOptions starts
		/// with Visible set to false.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DataViewXmlView));
			this.ImageList = new System.Windows.Forms.ImageList(this.components);
			this.sqlCodeEditor = new IBMVSIDECodeEditor();
			this.XMLColumnUserEditGenerator = new IBM.Data.Tools.Widgets.GridControlWidget();
			this.xmlValidateOptions = new IBM.Data.Tools.Widgets.PropertyControlWidget();
			this.SuspendLayout();
			// 
			// ImageList
			// 
			this.ImageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
			this.ImageList.ImageSize = new System.Drawing.Size(16, 16);
			this.ImageList.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// dataGrid1
			// 
			this.XMLColumnUserEditGenerator.AllowAddNew = false;
			this.XMLColumnUserEditGenerator.AllowSorting = true;
			this.XMLColumnUserEditGenerator.CodeGenerator = null;
			this.XMLColumnUserEditGenerator.Col = -1;
			this.XMLColumnUserEditGenerator.CollapseExpandButton = null;
			this.XMLColumnUserEditGenerator.ColumnHeader = true;
			this.XMLColumnUserEditGenerator.CurrentValue = "";
			this.XMLColumnUserEditGenerator.DataConnectionXML = null;
			this.XMLColumnUserEditGenerator.ExpandInitially = false;
			this.XMLColumnUserEditGenerator.GridCaption = null;
			this.XMLColumnUserEditGenerator.GridContextMenu = null;
			this.XMLColumnUserEditGenerator.GridLine = true;
			this.XMLColumnUserEditGenerator.IncludeConnectionXML = true;
			this.XMLColumnUserEditGenerator.Location = new System.Drawing.Point(0, 344);
			this.XMLColumnUserEditGenerator.MasterModelDOM = null;
			this.XMLColumnUserEditGenerator.Mode = IBMVSCodeGenerator.CodeGeneratorMode.ReadMode;
			this.XMLColumnUserEditGenerator.ModelDOMXpath = null;
			this.XMLColumnUserEditGenerator.Name = "dataGrid1";
			this.XMLColumnUserEditGenerator.OriginalMasterModelDOM = null;
			this.XMLColumnUserEditGenerator.ReadOnly = true;
			this.XMLColumnUserEditGenerator.RecordIndicator = true;
			this.XMLColumnUserEditGenerator.Sectionlize = true;
			this.XMLColumnUserEditGenerator.Size = new System.Drawing.Size(279, 240);
			this.XMLColumnUserEditGenerator.TabIndex = 2;
			this.XMLColumnUserEditGenerator.UIManager = null;
			this.XMLColumnUserEditGenerator.Value = null;
			this.XMLColumnUserEditGenerator.XMLManagerRootTagName = "IBM_VS_WIDGET_MANAGER";
			// 
			// ibmvsideCodeEditor1
			// 
			this.sqlCodeEditor.CodeGenerator = null;
			this.sqlCodeEditor.CollapseExpandButton = null;
			this.sqlCodeEditor.DataConnectionXML = null;
			this.sqlCodeEditor.ExpandInitially = false;
			this.sqlCodeEditor.IncludeConnectionXML = true;
			this.sqlCodeEditor.Location = new System.Drawing.Point(0, 9);
			this.sqlCodeEditor.MasterModelDOM = null;
			this.sqlCodeEditor.Mode = IBMVSCodeGenerator.CodeGeneratorMode.ReadMode;
			this.sqlCodeEditor.ModelDOMXpath = null;
			this.sqlCodeEditor.Name = "ibmvsideCodeEditor1";
			this.sqlCodeEditor.OriginalMasterModelDOM = null;
			this.sqlCodeEditor.Sectionlize = false;
			this.sqlCodeEditor.Size = new System.Drawing.Size(489, 329);
			this.sqlCodeEditor.TabIndex = 1;
			this.sqlCodeEditor.UIManager = null;
			this.sqlCodeEditor.Value = null;
			this.sqlCodeEditor.XMLManagerRootTagName = "IBM_VS_WIDGET_MANAGER";
			this.sqlCodeEditor.KeyDown += new System.Windows.Forms.KeyEventHandler(this.ibmvsideCodeEditor1_KeyDown);
			// 
			// propertyControlWidget1
			// 
						
			this.xmlValidateOptions.CodeGenerator = null;
			this.xmlValidateOptions.CollapseExpandButton = null;
			this.xmlValidateOptions.DataConnectionXML = null;
			this.xmlValidateOptions.ExpandInitially = false;
			this.xmlValidateOptions.IncludeConnectionXML = true;
			this.xmlValidateOptions.Location = new System.Drawing.Point(11, 497);
			this.xmlValidateOptions.MasterModelDOM = null;
			this.xmlValidateOptions.Mode = IBMVSCodeGenerator.CodeGeneratorMode.ReadMode;
			this.xmlValidateOptions.ModelDOMXpath = null;
			this.xmlValidateOptions.Name = "propertyControlWidget1";
			this.xmlValidateOptions.OriginalMasterModelDOM = null;
			this.xmlValidateOptions.PropertyClass = null;
			this.xmlValidateOptions.Sectionlize = true;
			this.xmlValidateOptions.Size = new System.Drawing.Size(400, 206);
			this.xmlValidateOptions.TabIndex = 2;
			this.xmlValidateOptions.UIManager = null;
			this.xmlValidateOptions.Value = null;
			this.xmlValidateOptions.Visible = false;
			this.xmlValidateOptions.XMLManagerRootTagName = "IBM_VS_WIDGET_MANAGER";
			// 
			// DataViewXMLView
			// 
			this.Controls.Add(this.sqlCodeEditor);
			this.Controls.Add(this.XMLColumnUserEditGenerator);
			this.Name = "DataViewXMLView";
			this.Size = new System.Drawing.Size(667,1041);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Always returns true. Errors while building the grid table are swallowed by the inner
		/// catch. Anything else is traced by the outer catch.
		/// </summary>
		private bool DataViewXMLView_OnActivate(object sender,IBMVSDesignerActivateEventArgs e)
		{
			
			try
			{
				codeView.SetText(initialText);
				myClass.TableName = tableName;
				myClass.TableSchema  = tableSchema;
				myClass.ColumnName  = columnName;
				// change output window header to current column editor name
				this.TitleCaption = CNLS.loadString("XML_COL_EDITOR")+"("+columnName+")";
				
				//need to pass a string to propertybox
				myClass.Row=rowIndex.ToString();
				
                XMLColumnUserEditGenerator.Grid.AllowEditing = true;
				try
				{
					object[] Udat = ParentDesigner.UserData;
					DataTable dt  = Udat[8] as DataTable; 
					// Data columns 0 to 3 become read-only and 4 to 6 editable, so the table at
					// UserData[8] needs at least seven columns.
					dt.Columns[0].ReadOnly                                        = true;
			        dt.Columns[1].ReadOnly                                        = true;
                    dt.Columns[2].ReadOnly                                        = true;
                    dt.Columns[3].ReadOnly                                        = true;
                    dt.Columns[4].ReadOnly                                        = false;
                    dt.Columns[5].ReadOnly                                        = false;
                    dt.Columns[6].ReadOnly                                        = false;
					// An empty namespace choice table is stored on the NAMESPACES column under the
					// key "DataTable". OnGridAfterEdit replaces it with one built from the row's
					// schema.
					DataTable dtnew = new DataTable();
					dtnew.TableName = CNLS.loadString("CHOICE");
					dtnew.Columns.Add(CNLS.loadString("SELECTED_NAME_SPACE"), typeof(bool));
					dtnew.Columns.Add(CNLS.loadString("NAMESPACE"), typeof(string));
 
					// ExtendedProperties is a Hashtable, so Add throws if the key is already
					// present. The empty catch then skips the rest of the setup.
					dt.Columns[CNLS.loadString("NAMESPACES")].ExtendedProperties.Add("DataTable", dtnew);

					// Adds an extra string column headed GEN_SAMPLE.
					dt.Columns.Add(CNLS.loadString("GEN_SAMPLE"), System.Type.GetType("System.String"));
					
					XMLColumnUserEditGenerator.DataSource=dt;

					dt.RowChanged += new DataRowChangeEventHandler(OnchangingGrid);
					XMLColumnUserEditGenerator.Grid.ShowCursor =true;
					this.XMLColumnUserEditGenerator.DisableValidation = true;
				
					XMLColor xmlColor = new XMLColor(this.XMLColumnUserEditGenerator.Grid);
					XMLColumnUserEditGenerator.Grid.Cols[3].Visible =  false;
					XMLColumnUserEditGenerator.Grid.Cols["COMPONENT"].Visible =  false;
       
					XMLColumnUserEditGenerator.Grid.AutoSizeCol(1);
					XMLColumnUserEditGenerator.Grid.AutoSizeCol(2);
					XMLColumnUserEditGenerator.Grid.AutoSizeCol(7);
					XMLColumnUserEditGenerator.Grid.Cols[2].Caption = "XML Schema";
					XMLColumnUserEditGenerator.Grid.Cols[1].Caption = "DB Schema";

					// The overlay ties GenSample to grid column 8 of the row that is current at
					// activation.
					_ShadowList.Add(new CellOverlay(XMLColumnUserEditGenerator.Grid, GenSample, XMLColumnUserEditGenerator.Grid.Row, 8));
					XMLColumnUserEditGenerator.Grid.Cols["COMPONENT"].Visible =  false;
				}
				catch{}
			}
			catch(Exception ex)
			{
				VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(IBM.Data.Tools.Utilities.Common.VSComponent.Manager).TraceError, ex.StackTrace);
                VsaiDB2Trace.FncData(711, 1, ex.StackTrace);
			}
			return true;
			
		}

		/// <summary>
		/// Every failure, including a null namespace table or a missing schema cache directory,
		/// ends the handler silently in the catch.
		/// </summary>
		public void OnGridAfterEdit(Object sender, System.EventArgs e)
		{
			bool bXsdReferences;
			string XmlDoc = "";
			string fileName = string.Empty;
			try
			{
                XmlNode root = null;

                XmlDocument XmlDoc1 = LoadXmlDoc(out XmlDoc);

                if (XmlDoc1 != null)
                {
                    root = XmlDoc1.DocumentElement;
                }

                DataTable tab = new DataTable();
                // BuildNamespaceList returns null for a missing or empty root. The
                // ExtendedProperties access on the next line then throws into the catch.
                tab = BuildNamespaceList(root);
                tab.ExtendedProperties.Add("FileName", XmlDoc);
                XMLColumnUserEditGenerator.DataSource.Columns[CNLS.loadString("NAMESPACES")].ExtendedProperties["DataTable"] = tab;

                CurrencyManager cm1 = (CurrencyManager)this.BindingContext[XMLColumnUserEditGenerator.Grid.DataSource, XMLColumnUserEditGenerator.Grid.DataMember];
                DataRowView drv1 = cm1.Current as DataRowView;
                DataRow dr1 = drv1.Row;
                
                // Stores the namespace table as user data on the current grid row.
                XMLColumnUserEditGenerator.UserData(XMLColumnUserEditGenerator.Row, tab);

                // The XSD_REFRENCES flag decides whether the schema copy is saved to the cache or
                // removed from it.
                bXsdReferences = (bool)dr1[CNLS.loadString("XSD_REFRENCES")];

                string s = dr1["XSROBJECTNAME"].ToString();
                string l = dr1["XSROBJECTID"].ToString();
                // The name joins XSROBJECTNAME and XSROBJECTID. For example, "PO" and "42" give
                // PO42.xsd in the schema cache directory.
                string filenameforxsd = s + l + ".xsd";
                fileName = GetExtDir() + @"\" + filenameforxsd;
                if (bXsdReferences)
                {
                    XmlDoc1.Save(fileName);

                }
                else
                {
                    if (File.Exists(fileName))
                    {
                        File.Delete(fileName);
                    }
                }

                XMLColumnUserEditGenerator.Grid.Cols["COMPONENT"].Visible = false;
			}
			catch (Exception)
			{
				return;
			}
		}

		private void OnchangingGrid(Object sender, DataRowChangeEventArgs e)
		{
		}

		/// <summary>
		/// Decodes raw component bytes, then saves them to the temp directory under target when
		/// target is a bare file name.
		/// </summary>
		private XmlDocument LoadXmlDoc(out System.String fileName, byte[] xmlTextPointer, string target)
		{
			// an empty document is returned if the xml cannot be loaded
			XmlDocument tempDoc = new XmlDocument();
			tempDoc.XmlResolver = null;
			fileName = "";
			try
			{

				byte[] buff = xmlTextPointer;
				int count = buff.GetUpperBound(0);
				string bom = "<?xml version=\"1.0\" encoding=\"utf-8\" ?>";
				UTF8Encoding encode = new UTF8Encoding();
				// UTF-8 decoding turns a three byte order mark into a single leading '\uFEFF'
				// character.
				string Myxml = encode.GetString(buff);	
				
				// skip a leading byte order mark
				if (Myxml.StartsWith("\uFEFF", StringComparison.Ordinal))
				{
					Myxml = Myxml.Substring(1,(Myxml.Length - 1));
				}		

				// A declaration with UTF-8 encoding is prepended only when the text has none.
				if (Myxml.IndexOf("<?xml version=") < 0)
				{
					Myxml = bom+Myxml;
				}	
					
				// Whitespace is preserved so the saved file keeps the original layout.
				tempDoc.PreserveWhitespace = true;
				tempDoc.LoadXml(Myxml);
				if (target != Path.GetFileName(target))
					return tempDoc;
				string outfile = GetTempDirectory() + target;
				tempDoc.Save(outfile);
				fileName = outfile;
			}
			catch
			{
				return tempDoc;
			}
			return tempDoc;
		}
		
		/// <summary>
		/// Reads cell [row][col] of the grid's DataSource table. If that cell is not a byte array,
		/// buff is null, GetUpperBound throws, and the empty document comes back with fileName set
		/// to "". For example, row 2 is written to vsnetTempData_2.xml.
		/// </summary>
		private XmlDocument LoadXmlDoc(out System.String fileName, int col, int row)
		{
			// an empty document is returned if the xml cannot be loaded
			XmlDocument tempDoc = new XmlDocument();
			tempDoc.XmlResolver = null;
			fileName = "";
			try
			{
				DataTable tt = XMLColumnUserEditGenerator.Grid.DataSource as DataTable;
				byte[] buff = new byte[0];
				buff = tt.Rows[row][col] as byte[];
				int count = buff.GetUpperBound(0);
				string bom = "<?xml version=\"1.0\" encoding=\"utf-8\" ?>";
				UTF8Encoding encode = new UTF8Encoding();
				string Myxml = encode.GetString(buff);	
				
				// skip a leading byte order mark
				if (Myxml.StartsWith("\uFEFF", StringComparison.Ordinal))
				{
					Myxml = Myxml.Substring(1,(Myxml.Length - 1));
				}
										
				if (Myxml.IndexOf("<?xml version=") < 0)
				{
					Myxml = bom+Myxml;
				}	

				    
				tempDoc.PreserveWhitespace = true;
				tempDoc.LoadXml(Myxml);
				string outfile = GetTempDirectory() + "vsnetTempData_"+row.ToString() + ".xml";
				tempDoc.Save(outfile);
				fileName = outfile;
			}
			catch
			{
				return tempDoc;
			}
			return tempDoc;
		}

		/// <summary>
		/// Uses the current row's COMPONENT bytes. The fixed file name vsnetTempData.xml is
		/// overwritten on each call.
		/// </summary>
		private XmlDocument LoadXmlDoc(out System.String fileName)
		{
			// an empty document is returned if the xml cannot be loaded
			XmlDocument tempDoc = new XmlDocument();
			tempDoc.XmlResolver = null;
			fileName = "";
			try
			{
                System.Windows.Forms.CurrencyManager cm = (System.Windows.Forms.CurrencyManager)this.BindingContext[XMLColumnUserEditGenerator.Grid.DataSource, XMLColumnUserEditGenerator.Grid.DataMember];
                DataRowView drv = cm.Current as DataRowView;
                DataRow dr = drv.Row;
				byte[] buff = new byte[0];
                buff = dr["COMPONENT"] as byte[];
				int count = buff.GetUpperBound(0);
				string bom = "<?xml version=\"1.0\" encoding=\"utf-8\" ?>";
				UTF8Encoding encode = new UTF8Encoding();
				string Myxml = encode.GetString(buff);	

				// skip a leading byte order mark
				if (Myxml.StartsWith("\uFEFF", StringComparison.Ordinal))
				{
					Myxml = Myxml.Substring(1,(Myxml.Length - 1));
				}
										
				if (Myxml.IndexOf("<?xml version=") < 0)
				{
					Myxml = bom+Myxml;
				}	

				    
				tempDoc.PreserveWhitespace = true;
				tempDoc.LoadXml(Myxml);
				string outfile = GetTempDirectory() + "vsnetTempData.xml";
				tempDoc.Save(outfile);
				fileName = outfile;
			}
			catch
			{
				return tempDoc;
			}
			return tempDoc;
		}

		public void OnGridEnterCell(object sender, System.EventArgs e)
		{
		}

		/// <summary>
		/// Reads the XML data and builds a datat table for the namespace grid
		/// </summary>
		private DataTable BuildNamespaceList(XmlNode xmlNode)
		{
			if (xmlNode == null){
				return null;
			}
			if(xmlNode.InnerXml.Length == 0){
				return null;
			}
			DataTable dt = new DataTable();
			dt.TableName = CNLS.loadString("CHOICE");

			dt.Columns.Add(CNLS.loadString("SELECTED_NAME_SPACE"), typeof(bool));
			dt.Columns.Add(CNLS.loadString("NAMESPACE"), typeof(string));			

			object [] row = new object[2];
			char[] delimiterChars = {'='};

			for ( int i = 0; i < xmlNode.Attributes.Count; i++)
			{
				if (xmlNode.Attributes.Count > 0) {
					if ( xmlNode.Attributes[i].Name.StartsWith("xmlns")) {
                        // Add XmlNamespace to the datatable
						string [] echnt = xmlNode.Attributes[i].Name.Split(delimiterChars);

						row = new object[2];
						row[0] = true;
						row[1] = xmlNode.Attributes[i].Value;
						dt.Rows.Add(row);
					} 
				} 
			}
			return dt;
		}
		/// <summary>
		/// Keys.L combined with Keys.Alt formats as "L, Alt", which gives "L". A value with no
		/// modifier has no comma and gives null.
		/// </summary>
		private string GetKeyFromvalue(System.Windows.Forms.Keys Value)
		{
			string s = Value.ToString().Trim().ToUpper();
			int takenCommaIndex = s.IndexOf(",");
			if (takenCommaIndex==-1) return null;
			return s.Substring(0, takenCommaIndex);
		}
		protected override bool ProcessCmdKey(ref System.Windows.Forms.Message msg, System.Windows.Forms.Keys keyData) 
		{
			string str = null;
			// IndexOf must be greater than zero, so ALT has to follow a key name. For Alt+L, str
			// becomes "&L", which sits at index 2 of "SQ&L", so the editor's collapse button gets
			// focus.
			if(keyData.ToString().ToUpper().IndexOf("ALT")>0)
			{	 
				str = GetKeyFromvalue(keyData);
				str = "&" + str;
				System.Diagnostics.Trace.WriteLine(str);
				if("SQ&L".ToUpper().IndexOf(str.ToUpper())>0)
				{
					this.sqlCodeEditor.CollapseExpandButton.Focus();
				}
			}
			// The key is always passed on to the base class, whether or not focus moved.
			return base.ProcessCmdKey(ref msg, keyData);
		}		
		private void ibmvsideCodeEditor1_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
		}
	}
}
