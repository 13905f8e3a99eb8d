/*
 * Shows a modal dialog that lets the user pick an XML schema from one of three sources: a schema
 * registered in the database's XML schema repository, a local file, or the first schema inside a
 * WSDL document. Connection must be assigned before the form is shown, because the Load handler
 * reads its platform name. The radio-button handlers switch which input controls are enabled, and
 * the text-change handlers decide whether OK is enabled. Picking an owner in the schema box runs a
 * catalog query that fills the name list. OK copies the choice into Result, which the caller reads
 * after the dialog closes; a web-service choice is first written to a temporary .xsd file.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using System.Data;
using System.Web.Services.Description;
using System.IO;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml.Schema;
using IBM.Data.Tools.db2vcmui.gui;
using IBM.Data.Tools.Provider.Common;
using IBM.Data.Tools.Provider.Package.Common;
using IBM.Data.Tools.db2vcxml;
using IBM.Data.Tools.Utilities.Common;

namespace LandaNex.XML.AnnotatedXSD
{
	internal class SchemaSourceForm : Form 
	{
		public string SourceHint;
		private DB2SchemaConnComboBox cmbXSRSchema;
		public string ConnectionHint;
		private Button btnHelp;
		private Button btnWebServiceSelect;
		private TextBox txtWebServiceLink;
		private RadioButton optFromWebService;
		/// <summary>
		/// Database connection used for the catalog queries and for platform detection (OS390,
		/// AS400 or other).
		/// </summary>
		public VSConnection Connection;
		/// <summary>
		/// Full path of the .xsd written by SaveWsdlSchemaToTemp; btnOK_Click copies it into Result
		/// for web-service sources.
		/// </summary>
		public string TempSchemaPath;
		private OpenFileDialog openFileDialog1;
		private System.ComponentModel.Container components = null;
		private GroupBox groupBox1;
		private RadioButton optFromXSR;
		private ComboBox cmbXSRName;
		private Label label3;
		private Label label4;
		private RadioButton optfromFile;
		private TextBox txtFileName;
		private Button btnFileSelect;
		private Button btnCancel;
		private Button btnOK;
		/// <summary>
		/// Filled by the OK and Cancel handlers and read by the caller afterwards; it is a struct
		/// field, so the handlers assign its members in place.
		/// </summary>
		public SchemaSelection Result;

		public SchemaSourceForm()
		{
			SourceHint = "";
			ConnectionHint = "";
			TempSchemaPath = "";
			InitializeComponent();
			// Removing "&" drops the mnemonic marker from the localized menu text so the title
			// shows plain text.
			openFileDialog1.Title = CNLS.loadString("OPEN_XML_FILE").Replace("&", "");
			this.Result = new SchemaSelection();
			txtFileName.ReadOnly = true;
			cmbXSRName.Enabled = false;
			cmbXSRSchema.Enabled = false;
			// An empty-string Tag lets btnOK_Click call Tag.ToString() even when no owner has been
			// picked yet.
			cmbXSRSchema.Tag = "";
			optfromFile.Checked = true;
			// The explicit call reapplies file-mode enabling and OK gating whether or not the
			// Checked assignment raised the event.
			optfromFile_CheckedChanged(this, new EventArgs());
			btnWebServiceSelect.Enabled = false;

			#region NLS-ize the string
			this.Text = CNLS.loadString("AXSM_LINK_M1");//"Select XML Schema Source";
			groupBox1.Text = CNLS.loadString("XML_SRC");//"XML schema source:";
			optFromWebService.Text = CNLS.loadString("USE_DOC_FROM_WEB_SERVICE");//"Use document from a web service";
			optfromFile.Text = CNLS.loadString("USE_DOC_FROM_FILE");//"Use document from file";
			label3.Text = CNLS.loadString("XSR_SCHEMA");//"XSR object schema";
			label4.Text = CNLS.loadString("XSR_NAME");//"XSR object name";
			optFromXSR.Text = CNLS.loadString("XML_SRC_MSG2");//"Use registered XML schema";
			btnOK.Text = CNLS.loadString("OK_BUTTON");
			btnCancel.Text = CNLS.loadString("CANCEL_BUTTON");
			btnHelp.Text = CNLS.loadString("HELP_BUTTON");
			btnWebServiceSelect.Text = CNLS.loadString("VALIDATE_WSDL");
			#endregion
			#region Nl2nz
			String fname;
			DesignerSettingsLoader.GetFontName(out fname);
			float fsize;
			DesignerSettingsLoader.GetFontSize(out fsize);
			Font f = new Font(fname, fsize, this.Font.Style);
			this.Font = f;
			// Only the form's direct children (the three buttons and the group box) get the font
			// set here.
			for (int i = 0; i < Controls.Count; i++) {
				Controls[i].Font = f;
			}
			#endregion
		}

		public void PrepareSchemaState(string schemaName, string connectionName, string fileName)
		{
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null)
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Builds an SQL fragment that limits XSR object names to a prefix taken from the
		/// connection's folder options. It uses the first row whose second column equals
		/// "XmlSchemas" (case-sensitive) and reads the filter text from the third column. Example:
		/// a filter ABC on column X gives " AND (X LIKE 'ABC%')". The result is "" when there is no
		/// filter info, no matching row, or a blank filter.
		/// </summary>
		private string GetFilterOptions(VSConnection conn, string columnName)
		{
			string nameFilter = "";
			string filterClause = "";
			if (conn.ConnFilterInfo == null)
			{
				return "";
			}
			foreach (DataRow row in conn.ConnFilterInfo.FolderOptions.Tables[0].Rows)
			{
				if (string.Compare(row[1].ToString(), "XmlSchemas") == 0)
				{
					nameFilter = SQLIdentifierFormatter.FormatModelIdentifier(row[2].ToString());
					break;
				}
			}
			if (nameFilter.Trim().Length > 0)
			{
				// The leading space matters because the fragment is appended right after a closing
				// parenthesis; doubling single quotes keeps the filter inside the SQL literal.
				filterClause = " AND (" + columnName + " LIKE '" + nameFilter.Replace("'", "''") + "%')";
			}
			return filterClause;
		}

		/// <summary>
		/// Turns the whitespace-separated schema filter into OR-ed prefix conditions. Example: "A
		/// B" on column C splits into "A", "", "B", skips the empty token, and yields "AND (C LIKE
		/// 'A%' OR C LIKE 'B%')". It returns "" when there is no filter info or the filter is null
		/// or blank.
		/// </summary>
		private string GetSchemaFilterOption(VSConnection conn, string columnName)
		{
			if (conn.ConnFilterInfo == null)
			{
				return "";
			}
			if (conn.ConnFilterInfo.SchemaFilter == null)
			{
				return "";
			}
			if (conn.ConnFilterInfo.SchemaFilter.Trim().Length == 0)
			{
				return "";
			}
			// An empty separator array makes Split break on whitespace, and runs of spaces produce
			// empty tokens, which the loop skips.
			string[] filters = conn.ConnFilterInfo.SchemaFilter.Split(new char[0]);
			if (filters == null)
			{
				return "";
			}
			string filterClause = "AND (";
			string conditions = "";
			for (int i = 0; i < filters.Length; i++)
			{
				if (filters[i].Length > 0)
				{
					conditions = conditions + columnName + " LIKE '" + filters[i].Replace("'", "''") + "%' OR ";
				}
			}
			if (filterClause.Trim().Length > 0)
			{
				// The non-blank check above guarantees at least one token, so conditions ends with
				// " OR " and cutting 4 characters removes it.
				conditions = conditions.Substring(0, conditions.Length - 4);
				filterClause = filterClause + conditions + ")";
			}
			return filterClause;
		}

		private void LoadRegisteredSchemaNames(string schema)
		{
			// Quotes become spaces and are trimmed, so "\"MYSCHEMA\"" becomes MYSCHEMA before it
			// is used in the query.
			schema = schema.Replace("\"", " ").Trim();
			DataTable regxmlschemas = null;
			// The name list is cleared before any early return, so a failed or empty query leaves
			// no names from the previous owner.
			cmbXSRName.Items.Clear();
			cmbXSRName.Text = "";
			if (this.Connection == null)
			{
				System.Windows.Forms.MessageBox.Show("Connection is null");
				return;
			}
			bool isReg = false;
			try
			{
				string sql_15 = "";
				// On OS390 and AS400 the schema argument is ignored; only the connection's name
				// and schema filters narrow the catalog query.
				if (this.Connection.DataConn.DbPlatformName.ToUpper() == "OS390")
				{
					// isReg tells the loop below to read names by the XmlSchemaName alias instead
					// of by column position.
					isReg = true;
					sql_15 = "SELECT SYSIBM.XSROBJECTS.XSROBJECTID as SqlIdentifier ,SYSIBM.XSROBJECTS.XSROBJECTNAME as XmlSchemaName, SYSIBM.XSROBJECTS.XSROBJECTSCHEMA as RelationalSchemaName,SYSIBM.XSROBJECTS.STATUS as Status  ";
					sql_15 += " FROM SYSIBM.XSROBJECTCOMPONENTS, SYSIBM.XSROBJECTHIERARCHIES, SYSIBM.XSROBJECTS ";
					sql_15 += " WHERE SYSIBM.XSROBJECTCOMPONENTS.XSRCOMPONENTID = SYSIBM.XSROBJECTHIERARCHIES.XSRCOMPONENTID AND ";
					sql_15 += " SYSIBM.XSROBJECTHIERARCHIES.XSROBJECTID = SYSIBM.XSROBJECTS.XSROBJECTID AND ";
					sql_15 += " (SYSIBM.XSROBJECTHIERARCHIES.HTYPE = 'P')";
					sql_15 += GetFilterOptions(this.Connection, "SYSIBM.XSROBJECTS.XSROBJECTNAME");
					sql_15 += GetSchemaFilterOption(this.Connection, "SYSIBM.XSROBJECTS.XSROBJECTSCHEMA");
				}
				else if (this.Connection.DataConn.DbPlatformName.ToUpper() == "AS400")
				{
					isReg = true;
					sql_15 = "SELECT QSYS2.XSROBJECTS.XSROBJECTID as SqlIdentifier ,QSYS2.XSROBJECTS.XSROBJECTNAME as XmlSchemaName, QSYS2.XSROBJECTS.XSROBJECTSCHEMA as RelationalSchemaName,QSYS2.XSROBJECTS.STATUS as Status  ";
					sql_15 += " FROM QSYS2.XSROBJECTCOMPONENTS, QSYS2.XSROBJECTHIERARCHIES, QSYS2.XSROBJECTS ";
					sql_15 += " WHERE QSYS2.XSROBJECTCOMPONENTS.XSRCOMPONENTID = QSYS2.XSROBJECTHIERARCHIES.XSRCOMPONENTID AND ";
					sql_15 += " QSYS2.XSROBJECTHIERARCHIES.XSROBJECTID = QSYS2.XSROBJECTS.XSROBJECTID AND ";
					sql_15 += " (QSYS2.XSROBJECTHIERARCHIES.HTYPE = 'P')";
					sql_15 += GetFilterOptions(this.Connection, "QSYS2.XSROBJECTS.XSROBJECTNAME");
					sql_15 += GetSchemaFilterOption(this.Connection, "QSYS2.XSROBJECTS.XSROBJECTSCHEMA");
				}
				else
				{
					// Other platforms list only objects owned by the given schema that have STATUS
					// 'C' and OBJECTTYPE 'S'; the name is column 0.
					sql_15 = "SELECT   SYSIBM.SYSXSROBJECTS.XSROBJECTNAME xsrobjectname, SYSIBM.SYSXSROBJECTS.XSROBJECTID as XSRObjectId FROM  SYSIBM.SYSXSROBJECTHIERARCHIES, SYSIBM.SYSXSROBJECTS WHERE   SYSIBM.SYSXSROBJECTHIERARCHIES.XSROBJECTID = SYSIBM.SYSXSROBJECTS.XSROBJECTID AND                          (SYSIBM.SYSXSROBJECTHIERARCHIES.HTYPE = 'P') AND (SYSIBM.SYSXSROBJECTS.STATUS = 'C') AND (SYSIBM.SYSXSROBJECTS.OBJECTTYPE = 'S') and SYSIBM.SYSXSROBJECTS.XSROBJECTSCHEMA ='" + schema.Replace("'", "''") + "'";
				}
				VSCommand cmd_18 = this.Connection.CreateCommand(sql_15, System.Data.CommandType.Text);
				regxmlschemas = cmd_18.GetDataTable(VSTransactionOption.Supported);
			}
			catch (VSCommandException e)
			{
				// Query errors are shown to the user and the name list stays empty, which keeps OK
				// disabled through the name-text handlers.
				System.Windows.Forms.MessageBox.Show(e.Message, CNLS.loadString("DATA_VIEW_ERROR"));
				return;
			}
			catch (Exception e)
			{
				System.Windows.Forms.MessageBox.Show(e.Message, CNLS.loadString("DATA_VIEW_ERROR"));
				return;
			}
			if (regxmlschemas == null)
			{
				return;
			}
			if (regxmlschemas.Rows.Count <= 0)
			{
				return;
			}
			for (int i = 0; i < regxmlschemas.Rows.Count; i++)
			{
				if (isReg == true)
				{
					// Each row adds one entry; with DropDownList style nothing is selected until
					// the user picks an entry.
					this.cmbXSRName.Items.Add(regxmlschemas.Rows[i]["XmlSchemaName"]);
				}
				else
				{
					this.cmbXSRName.Items.Add(regxmlschemas.Rows[i][0]);
				}
			}
		}

		public void RefreshSchemaNames(string anno)
		{
			// Hands the argument to the schema combo box, which fills its own owner list.
			cmbXSRSchema.PopulateTheSchemaComboBox(anno);
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.btnWebServiceSelect = new System.Windows.Forms.Button();
			this.txtWebServiceLink = new System.Windows.Forms.TextBox();
			this.optFromWebService = new System.Windows.Forms.RadioButton();
			this.cmbXSRSchema = new IBM.Data.Tools.db2vcmui.gui.DB2SchemaConnComboBox();
			this.btnFileSelect = new System.Windows.Forms.Button();
			this.txtFileName = new System.Windows.Forms.TextBox();
			this.optfromFile = new System.Windows.Forms.RadioButton();
			this.label4 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.cmbXSRName = new System.Windows.Forms.ComboBox();
			this.optFromXSR = new System.Windows.Forms.RadioButton();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnHelp = new System.Windows.Forms.Button();
			this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.btnWebServiceSelect);
			this.groupBox1.Controls.Add(this.txtWebServiceLink);
			this.groupBox1.Controls.Add(this.optFromWebService);
			this.groupBox1.Controls.Add(this.cmbXSRSchema);
			this.groupBox1.Controls.Add(this.btnFileSelect);
			this.groupBox1.Controls.Add(this.txtFileName);
			this.groupBox1.Controls.Add(this.optfromFile);
			this.groupBox1.Controls.Add(this.label4);
			this.groupBox1.Controls.Add(this.label3);
			this.groupBox1.Controls.Add(this.cmbXSRName);
			this.groupBox1.Controls.Add(this.optFromXSR);
			this.groupBox1.Location = new System.Drawing.Point(6, 18);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(503, 242);
			this.groupBox1.TabIndex = 0;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "XML schema source:";
			this.groupBox1.Enter += new System.EventHandler(this.groupBox1_Enter);
			// 
			// btnWebServiceSelect
			// 
			this.btnWebServiceSelect.Location = new System.Drawing.Point(365, 170);
			this.btnWebServiceSelect.Name = "btnWebServiceSelect";
			this.btnWebServiceSelect.Size = new System.Drawing.Size(125, 23);
			this.btnWebServiceSelect.TabIndex = 8;
			this.btnWebServiceSelect.Text = "Validate URL";
			this.btnWebServiceSelect.Click += new System.EventHandler(this.btnWebServiceSelect_Click);
			// 
			// txtWebServiceLink
			// 
			this.txtWebServiceLink.Location = new System.Drawing.Point(43, 141);
			this.txtWebServiceLink.Name = "txtWebServiceLink";
			this.txtWebServiceLink.Size = new System.Drawing.Size(447, 22);
			this.txtWebServiceLink.TabIndex = 7;
			this.txtWebServiceLink.TabStop = false;
			this.txtWebServiceLink.TextChanged += new System.EventHandler(this.webServiceLink_Validate);
			// 
			// optFromWebService
			// 
			this.optFromWebService.AutoSize = true;
			this.optFromWebService.Location = new System.Drawing.Point(22, 114);
			this.optFromWebService.Name = "optFromWebService";
			this.optFromWebService.Size = new System.Drawing.Size(242, 21);
			this.optFromWebService.TabIndex = 6;
			this.optFromWebService.Text = "Use document from a web service";
			this.optFromWebService.CheckedChanged += new System.EventHandler(this.optFromWebService_CheckedChanged);
			// 
			// cmbXSRSchema
			// 
			this.cmbXSRSchema.CurrentConnXML = null;
			this.cmbXSRSchema.CurrentValue = "";
			this.cmbXSRSchema.DB2SchemaName = "";
			this.cmbXSRSchema.Location = new System.Drawing.Point(224, 43);
			this.cmbXSRSchema.Name = "cmbXSRSchema";
			this.cmbXSRSchema.Size = new System.Drawing.Size(266, 30);
			this.cmbXSRSchema.TabIndex = 3;
			this.cmbXSRSchema.OnDB2SchemaChanged += new IBM.Data.Tools.db2vcmui.gui.DB2SchemaConnComboBox.DB2SchemaChangedDelegate(this.cmbXSRSchema_OnDB2SchemaChanged);
			// 
			// btnFileSelect
			// 
			this.btnFileSelect.Location = new System.Drawing.Point(458, 210);
			this.btnFileSelect.Name = "btnFileSelect";
			this.btnFileSelect.Size = new System.Drawing.Size(32, 23);
			this.btnFileSelect.TabIndex = 11;
			this.btnFileSelect.Text = "...";
			this.btnFileSelect.Click += new System.EventHandler(this.btnFileSelect_Click);
			// 
			// txtFileName
			// 
			this.txtFileName.BackColor = System.Drawing.SystemColors.Control;
			this.txtFileName.Location = new System.Drawing.Point(42, 210);
			this.txtFileName.Name = "txtFileName";
			this.txtFileName.ReadOnly = true;
			this.txtFileName.Size = new System.Drawing.Size(412, 22);
			this.txtFileName.TabIndex = 10;
			this.txtFileName.TabStop = false;
			this.txtFileName.TextChanged += new EventHandler(this.txtFileName_TextChanged);
			// 
			// optfromFile
			// 
			this.optfromFile.AutoSize = true;
			this.optfromFile.Location = new System.Drawing.Point(20, 183);
			this.optfromFile.Name = "optfromFile";
			this.optfromFile.Size = new System.Drawing.Size(174, 21);
			this.optfromFile.TabIndex = 9;
			this.optfromFile.Text = "Use document from file";
			this.optfromFile.CheckedChanged += new System.EventHandler(this.optfromFile_CheckedChanged);
			// 
			// label4
			// 
			this.label4.AutoSize = true;
			this.label4.Location = new System.Drawing.Point(50, 83);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(117, 17);
			this.label4.TabIndex = 4;
			this.label4.Tag = "";
			this.label4.Text = "XSR object name";
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(50, 52);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(131, 17);
			this.label3.TabIndex = 2;
			this.label3.Tag = "";
			this.label3.Text = "XSR object schema";
			// 
			// cmbXSRName
			// 
			this.cmbXSRName.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbXSRName.FormattingEnabled = true;
			this.cmbXSRName.Location = new System.Drawing.Point(224, 80);
			this.cmbXSRName.Name = "cmbXSRName";
			this.cmbXSRName.Size = new System.Drawing.Size(266, 24);
			this.cmbXSRName.TabIndex = 5;
			this.cmbXSRName.SelectedIndexChanged += new System.EventHandler(this.cmbXSRName_SelectedIndexChanged);
			this.cmbXSRName.TextChanged += new System.EventHandler(this.cmbXSRName_TextChanged);
			// 
			// optFromXSR
			// 
			this.optFromXSR.AutoSize = true;
			this.optFromXSR.Location = new System.Drawing.Point(20, 22);
			this.optFromXSR.Name = "optFromXSR";
			this.optFromXSR.Size = new System.Drawing.Size(207, 21);
			this.optFromXSR.TabIndex = 1;
			this.optFromXSR.Text = "Use registered XML schema";
			this.optFromXSR.CheckedChanged += new System.EventHandler(this.optFromXSR_CheckChanged);
			// 
			// btnOk
			// 
			this.btnOK.Location = new System.Drawing.Point(149, 268);
			this.btnOK.Name = "btnOk";
			this.btnOK.Size = new System.Drawing.Size(115, 25);
			this.btnOK.TabIndex = 12;
			this.btnOK.Text = "OK";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.Location = new System.Drawing.Point(271, 268);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(115, 25);
			this.btnCancel.TabIndex = 13;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// button1
			// 
			this.btnHelp.Location = new System.Drawing.Point(394, 268);
			this.btnHelp.Name = "button1";
			this.btnHelp.Size = new System.Drawing.Size(115, 25);
			this.btnHelp.TabIndex = 14;
			this.btnHelp.Text = "Help";
			this.btnHelp.Click += new System.EventHandler(this.OpenSourceForm_HelpRequested);
			// 
			// openFileDialog1
			// 
			this.openFileDialog1.Filter = "XML files|*.xml|XML Schema file|*.xsd|All files|*.*";
			this.openFileDialog1.InitialDirectory = "c:\\";
			this.openFileDialog1.Title = "Open File";
			// 
			// OpenSourceForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 15);
			this.AutoSize = true;
			this.ClientSize = new System.Drawing.Size(521, 307);
			this.Controls.Add(this.btnHelp);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.groupBox1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "OpenSourceForm";
			this.ShowInTaskbar = false;
			this.Text = "Select XML Schema Source";
			this.Load += new System.EventHandler(this.OpenSourceForm_Load);
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.OpenSourceForm_KeyDown);
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.ResumeLayout(false);

		}

		private void groupBox1_Enter(object sender, System.EventArgs e)
		{
		}

		/// <summary>
		/// The options are radio buttons, so normally only one of the three branches applies.
		/// Close() does not return, so execution continues into the later checks.
		/// </summary>
		private void btnOK_Click(object sender, System.EventArgs e)
		{
			if(optFromXSR.Checked)
			{	
				Result.IsRegistered = true;
				// The owner comes from the Tag set by cmbXSRSchema_OnDB2SchemaChanged, with quotes
				// stripped the same way LoadRegisteredSchemaNames strips them.
				Result.SelectedSchemaOwner = cmbXSRSchema.Tag.ToString().Replace("\"", " ").Trim();
				Result.SelectedSchemaName = cmbXSRName.Text;
				Close();
			}

			if(optfromFile.Checked)
			{
				// With no path yet, the file dialog opens; if the user cancels it, the path stays
				// empty and the form still closes.
				if(txtFileName.Text.Trim().Length==0)
					btnFileSelect_Click(this,new EventArgs());

				Result.SchemaFilePath = txtFileName.Text;
				Close();
			}

			if(!optFromWebService.Checked)
				return;

			if(txtWebServiceLink.Text.Trim().Equals(""))
			{
				System.Windows.Forms.MessageBox.Show("Web service link is empty or WSDL does not have any XML schema.","Select XML Schema Source");
				return;
			}

			try
			{
				// The WSDL is read twice, once to check that it contains a schema and once to save
				// the first schema; a failure in either step shows the message and keeps the
				// dialog open.
				ValidateWsdlLink(txtWebServiceLink.Text);
				SaveWsdlSchemaToTemp(txtWebServiceLink.Text);
				Result.SchemaFilePath = TempSchemaPath;
				Result.IsTempCopy = true;
				Result.WebServiceLink = txtWebServiceLink.Text;
				Result.IsWebServiceSource = true;
				Close();
			}
			catch(Exception ex)
			{
				System.Windows.Forms.MessageBox.Show(ex.Message);
			}
		}

		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			// The only place IsCancelled is set.
			Result.IsCancelled = true;
			Close();
		}

		private void btnFileSelect_Click(object sender, System.EventArgs e)
		{
		    try
			{
				if (txtFileName.Text.Trim().Length > 0)
				{
					// The current text is a full file path, and it is passed as the starting
					// location for the dialog.
					openFileDialog1.InitialDirectory = txtFileName.Text;
				}

				openFileDialog1.DefaultExt="xsd";
				openFileDialog1.CheckFileExists=true;
				// This replaces the designer's three-entry filter, so FilterIndex 1 is *.xsd and 2
				// is all files.
				openFileDialog1.Filter="XSD Files (*.xsd)|*.xsd|All Files (*.*)|*.*";

				DialogResult dr = openFileDialog1.ShowDialog();

				if (dr == DialogResult.OK)
				{
					// FilterIndex is 1-based. Index 1 is "*.xsd" and index 2 "All Files": either
					// marks a file source.
					if(openFileDialog1.FilterIndex==1)
					{
						Result.IsFileSource = true;
						Result.IsWebServiceSource = false;
					}
					if(openFileDialog1.FilterIndex==2)
					{
						Result.IsFileSource = true;
						Result.IsWebServiceSource = false;
					}
					// Changing the text raises txtFileName_TextChanged, which enables OK while
					// file mode is checked.
					txtFileName.Text = openFileDialog1.FileName;
				}
			}
			catch(Exception ex)
			{
				System.Windows.Forms.MessageBox.Show("Error loading XML schema file\n"+ex.Message);
			}
		}

		/// <summary>
		/// CheckedChanged fires when the option is checked and when it is unchecked. The path box
		/// stays read-only, so its text changes only through the file dialog.
		/// </summary>
		private void optfromFile_CheckedChanged(object sender, System.EventArgs e)
		{
			cmbXSRName.Enabled = false;
			cmbXSRSchema.Enabled = false;
			btnWebServiceSelect.Enabled = false;
			txtWebServiceLink.Enabled = false;
			btnFileSelect.Enabled = true;
			txtFileName_TextChanged(null, null);
		}

		private void optFromXSR_CheckChanged(object sender, EventArgs e)
		{
			cmbXSRName.Enabled = true;
			cmbXSRSchema.Enabled = true;
			btnFileSelect.Enabled = false;
			btnWebServiceSelect.Enabled = false;
			txtWebServiceLink.Enabled = false;
			// OK stays disabled until a registered schema name is present.
			if (cmbXSRName.Text.Trim().Length == 0)
			{
				btnOK.Enabled = false;
			}
			else
			{
				btnOK.Enabled = true;
			}
		}

		private void DisableAllSources(object sender, EventArgs e)
		{
			cmbXSRName.Enabled = false;
			cmbXSRSchema.Enabled = false;
			btnFileSelect.Enabled = false;
			btnWebServiceSelect.Enabled = false;
			txtWebServiceLink.Enabled = false;
		}

		/// <summary>
		/// Stores the raw owner value for btnOK_Click and reloads the names. Reloading clears
		/// cmbXSRName's text, so this normally disables OK until a name is picked.
		/// </summary>
		void cmbXSRSchema_OnDB2SchemaChanged(Object source, String value)
		{
			cmbXSRSchema.Tag = value;
			LoadRegisteredSchemaNames(value);
			if (cmbXSRName.Text.Trim().Length == 0)
			{
				btnOK.Enabled = false;
			}
			else
			{
				btnOK.Enabled = true;
			}
		}

		private void OpenSourceForm_HelpRequested(object sender, EventArgs e)
		{
			// Opens the help topic registered under this keyword.
			VSServiceProvider.HelpDisplayHelpFromKeyword("vs.ibmdb.selectxmlschemasource");
		}

		private void cmbXSRName_TextChanged(object sender, EventArgs e)
		{
			if (this.cmbXSRName.Text.Trim().Length == 0)
			{
				this.btnOK.Enabled = false;
			}
			else
			{
				this.btnOK.Enabled = true;
			}
		}

		/// <summary>
		/// With DropDownList style, picking an entry is what changes the text, so both handlers
		/// apply the same non-blank rule for OK.
		/// </summary>
		private void cmbXSRName_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (this.cmbXSRName.Text.Trim().Length == 0)
			{
				this.btnOK.Enabled = false;
			}
			else
			{
				this.btnOK.Enabled = true;
			}
		}

		protected override bool ProcessCmdKey(ref System.Windows.Forms.Message msg, Keys keyData)
		{
			Keys keyCode = keyData;
			// Exact equality matches only Alt+E with no Ctrl or Shift; the key still goes to the
			// base method afterwards.
			if (keyCode == (Keys.E | Keys.Alt))
			{
				this.cmbXSRName.Focus();
			}
			else if (keyCode == (Keys.W | Keys.Alt))
			{
				// Focus goes to the inner combo box of the custom schema control.
				this.cmbXSRSchema.SchemaBoxComboBox.Focus();
				// Alt+W focuses the schema box and selects its first entry when it holds no schema
				// yet.
				if (this.cmbXSRSchema.SchemaBoxComboBox.Text.Length == 0 && this.cmbXSRSchema.SchemaBoxComboBox.Items.Count > 0)
					this.cmbXSRSchema.SchemaBoxComboBox.SelectedIndex = 0;
			}
			return base.ProcessCmdKey(ref msg, keyData);
		}

		private void OpenSourceForm_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
		}

		private void OpenSourceForm_Load(object sender, System.EventArgs e)
		{
			// On OS390 the owner list is fixed to the single entry SYSXSR, and names load at once;
			// the OS390 query ignores the empty schema argument.
			if (this.Connection.DataConn.DbPlatformName.ToUpper() == "OS390")
			{
				this.cmbXSRSchema.SchemaBoxComboBox.Items.Clear();
				this.cmbXSRSchema.SchemaBoxComboBox.Items.Add("SYSXSR");
				this.cmbXSRSchema.SchemaBoxComboBox.SelectedIndex = 0;
				LoadRegisteredSchemaNames("");
			}
		}

		private static string GetTemporaryDirectory()
		{
			// GetTempPath returns a path ending in a directory separator, so appending a file name
			// gives a valid path.
			return System.IO.Path.GetTempPath();
		}

		/// <summary>
		/// Check that the WSDL link holds at least one XML schema
		/// </summary>
		public void ValidateWsdlLink(String wsdlLink)
		{
			// An empty link passes without any read; callers reject blank text before calling.
			try
			{
				XmlSchemas xmlSchemas = null;
				if(!wsdlLink.Equals(""))
				{
					// XmlTextReader takes either a URL or a file path; DTDs in the WSDL are
					// ignored instead of being processed.
					XmlTextReader wsdlReader = new XmlTextReader(wsdlLink);
					wsdlReader.DtdProcessing = DtdProcessing.Ignore;
					ServiceDescription wsdl = ServiceDescription.Read(wsdlReader);
					xmlSchemas = null;
					xmlSchemas = wsdl.Types.Schemas;

					// A WSDL whose types section has no schemas is rejected with this message.
					if(xmlSchemas == null || (xmlSchemas.Count <=0))
						throw new Exception( "Unable to infer schema from the WSDL link entered, please enter a valid WSDL URL");
				}
			}
			catch(Exception e)
			{
				throw e;
			}
		}

		/// <summary>
		/// Save XmlSchemas to xsd file in temp location
		/// </summary>
		public void SaveWsdlSchemaToTemp(String wsdlLink)
		{
			XmlSchema schema = null;
			XmlSchemas xmlSchemas = null;
			StringWriter stringWriter = null;
			try
			{
				// The WSDL is parsed again here, independently of ValidateWsdlLink.
				if(!wsdlLink.Trim().Equals(""))
				{
					schema = null;
					XmlTextReader wsdlReader = new XmlTextReader(wsdlLink);
					wsdlReader.DtdProcessing = DtdProcessing.Ignore;
					ServiceDescription wsdl = ServiceDescription.Read(wsdlReader);
					xmlSchemas = null;
					xmlSchemas = wsdl.Types.Schemas;
					stringWriter = new StringWriter();
					if((xmlSchemas!=null) && (xmlSchemas.Count>0))
					{
						// Only the first schema in the types section is kept; any others are
						// dropped.
						schema=xmlSchemas[0];
					}
				}

				if(schema!=null)
				{
					// The schema is written to a string and reloaded as an XmlDocument so it can
					// be saved as a standalone file.
					schema.Write(stringWriter);

					String schemaContents=stringWriter.ToString();
				
					XmlDocument document=new XmlDocument();
					document.LoadXml(schemaContents);
	
					// The file name is fixed, so each call overwrites the same T1.xsd. With no
					// schema, TempSchemaPath keeps its previous value.
					TempSchemaPath = GetTemporaryDirectory()+"T1.xsd";
					document.Save(TempSchemaPath);
				}
			}
			catch(Exception e)
			{
				throw e;
			}
		}

		/// <summary>
		/// Only checks that the WSDL contains a schema and reports the result; nothing is saved and
		/// Result is not changed.
		/// </summary>
		private void btnWebServiceSelect_Click(object sender, EventArgs e)
		{
			if(txtWebServiceLink.Text.Trim().Equals(""))
			{
				System.Windows.Forms.MessageBox.Show("Web service link is empty, please enter a valid WSDL URL","Select XML Schema Source");
				return;
			}
			try
			{
				ValidateWsdlLink(txtWebServiceLink.Text);

				System.Windows.Forms.MessageBox.Show("The web service URL entered has been validated successfully","Select XML Schema Source");
			}
			catch(System.Exception ex)
			{
				System.Windows.Forms.MessageBox.Show(ex.Message);
			}
		}

		private void optFromWebService_CheckedChanged(object sender, EventArgs e)
		{
			cmbXSRName.Enabled = false;
			cmbXSRSchema.Enabled = false;
			btnFileSelect.Enabled = false;
			btnWebServiceSelect.Enabled = true;
			txtWebServiceLink.Enabled = true;
			// Re-gates OK on the link text now that web-service mode has changed.
			webServiceLink_Validate(null, null);
		}

		private void radioButton1_Click(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// Wired to the link box's TextChanged. OK needs web-service mode and non-blank text; the
		/// WSDL itself is checked only on OK or Validate.
		/// </summary>
		private void webServiceLink_Validate(object sender, EventArgs e)
		{
			if (optFromWebService.Checked && txtWebServiceLink.Text.Trim().Length > 0)
			{
				btnOK.Enabled = true;
			}
			else
			{
				btnOK.Enabled = false;
			}
		}

		private void txtFileName_TextChanged(object sender, System.EventArgs e)
		{
			// OK needs file mode and a non-blank path.
			if (optfromFile.Checked && txtFileName.Text.Trim().Length > 0)
			{
				btnOK.Enabled = true;
			}
			else
			{
				btnOK.Enabled = false;
			}
		}

		/// <summary>
		/// Each source fills different members. A registered schema sets IsRegistered,
		/// SelectedSchemaOwner and SelectedSchemaName. A file sets SchemaFilePath, and IsFileSource
		/// is set in the file dialog. A web service sets SchemaFilePath to the temp copy,
		/// IsTempCopy, WebServiceLink and IsWebServiceSource. Any member not set keeps its default.
		/// </summary>
		public struct SchemaSelection
		{
			public bool IsRegistered;
			public string SelectedSchemaName;
			public string SelectedSchemaOwner;
			public string SchemaFilePath;
			public bool IsFileSource;
			public bool IsWebServiceSource;
			public bool IsCancelled;
			public bool IsTempCopy;
			public string WebServiceLink;
		}
	}
}
