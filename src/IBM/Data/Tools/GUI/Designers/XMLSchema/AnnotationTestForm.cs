/*
 * Lets the user load a sample XML document, from a file or through a web service dialog, show it
 * indented in the rich text box, and pass it to the DB2 stored procedure SYSPROC.XDBDECOMPXML on a
 * connection. ShowFor, or any other caller, sets VsConnection and the three parameter strings
 * before the form is shown. The constructor then applies the configured font, localized texts,
 * accessibility names and default combo choices. A test runs inside a transaction that is rolled
 * back or committed according to the Commit combo. savedInputFile is shared by the browse, load
 * and checkbox handlers to keep the web service address between uses.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.Xml.Schema;
using System.IO;
using System.Xml;
using IBM.Data.DB2;

using IBM.Data.Tools.Utilities.Common;


#pragma warning disable CS1591

namespace IBM.Data.Tools.GUI.Designers.XMLSchema
{
    
	/// <summary>
	/// Form that tests an annotated XML schema by decomposing a sample XML document.
	/// </summary>
	public partial class AnnotationTestForm : System.Windows.Forms.Form
	{
		/// <summary>
		/// Must be set before the form loads, because the Load handler reads it without a null
		/// check, while testAnnotation returns silently when it is null.
		/// </summary>
		public IBM.Data.Tools.Provider.Common.VSConnection VsConnection;
		/// <summary>
		/// These three strings go to the procedure as its first, second and fourth arguments; on
		/// OS390 the first one is replaced by DBNull.
		/// </summary>
		public string FirstParameterValue;
		public string SecondParameterValue;
		public string ThirdParameterValue;
		public XmlSchema Schema;
		/// <summary>
		/// Replaced by a new dialog on every Browse click.
		/// </summary>
		private IBM.Data.Tools.Widgets.webServiceInvocationDlgWindow wsdlgWin;
		/// <summary>
		/// Holds the last non-blank input text seen in web service mode and is passed to the dialog
		/// as its address.
		/// </summary>
		public string savedInputFile;

		public static string GetTempFolder()
		{
			// The returned path ends with a directory separator, so callers append a file name
			// directly.
			return Path.GetTempPath();
		}

		/// <summary>
		/// The annotation test of a registered XSR object, on a connection; a blank schema is the
		/// connection's current schema, as the registration takes it.
		/// </summary>
		public static void ShowFor(IBM.Data.Tools.Provider.Common.VSConnection connection, string schema, string name)
		{
			AnnotationTestForm test = new AnnotationTestForm();
			test.VsConnection = connection;
			// A null or whitespace schema such as "  " falls back to connection.CurrentSchema; the
			// name fills both the second and third arguments.
			test.FirstParameterValue = schema == null || schema.Trim().Length == 0 ? connection.CurrentSchema : schema;
			test.SecondParameterValue = name;
			test.ThirdParameterValue = name;
			test.ShowDialog();
		}

		public AnnotationTestForm()
		{
			FirstParameterValue = "";
			SecondParameterValue = "";
			ThirdParameterValue = "";
			savedInputFile = "";

			// Must run first, since the font, text and accessibility steps below use the controls
			// it creates.
			InitializeComponent();
			//
			//setting fonts as per config file
			string fontName;
			IBM.Data.Tools.db2vcxml.DesignerSettingsLoader.GetFontName(out fontName);
			float fontSize;
			IBM.Data.Tools.db2vcxml.DesignerSettingsLoader.GetFontSize(out fontSize);
			System.Drawing.Font newFont = new  System.Drawing.Font(fontName,fontSize,this.Font.Style);
			this.Font = newFont;
			// Only the form's direct children are set here; the checkbox and label inside
			// groupBox1 are not reached by this loop.
			for(int x = 0; x < this.Controls.Count; x++)
			{				
				this.Controls[x].Font = newFont;
			}

			// Label texts are loaded before setAccName, which copies them into accessible names.
			lblInputFile.Text = CNLS.loadString("AXSM_LINK_M5");
			lblXmlSource.Text = CNLS.loadString("AXSM_LINK_M6");
			lblResult.Text = CNLS.loadString("AXSM_LINK_M9");
			lblValidation.Text = CNLS.loadString("AXSM_LINK_M7");
			lblCommit.Text = CNLS.loadString("AXSM_LINK_M8");
			lblWebService.Text = CNLS.loadString("USE_WEB_SERVICE");
			this.Text = CNLS.loadString("AXSM_LINK_M10");
			buttonTest.Text = CNLS.loadString("AXSM_LINK_TEST");
			btnCancel.Text = CNLS.loadString("CANCEL_BUTTON");
			btnHelp.Text = CNLS.loadString("HELP_BUTTON");

			// accessibility
			this.setAccName();

			// The indices follow the designer's item order "True", "False": Validation defaults to
			// False, Commit to True. Any exception is ignored.
			try
			{
				cmbValidation.SelectedIndex = 1;
				cmbCommit.SelectedIndex = 0;
			}
			catch
			{
			}
		}

		private string getMenuKey(Keys kys)
		{

			// For Alt+G, Keys.ToString gives "G, Alt", which upper-cases to "G, ALT", so "G" is
			// returned; a value with no comma yields null.
			string str = kys.ToString().Trim().ToUpper();
			int pos = str.IndexOf(",");
			if (pos == -1)
				return null;
			return str.Substring(0, pos);
		}

		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			string preKeys;

			// Only key combinations that include Alt are matched against mnemonics; all others go
			// straight to the base handling.
			if (keyData.ToString().ToUpper().IndexOf("ALT") < 0)
				return base.ProcessCmdKey(ref msg, keyData);

			preKeys = getMenuKey(keyData);
			// Forms the mnemonic as written in label text, for example "&G", and compares it
			// case-insensitively.
			preKeys = "&" + preKeys;
			System.Diagnostics.Trace.WriteLine(preKeys);

			// Labels are tested in this order and the first match moves focus to the control the
			// label describes.
			if (lblInputFile.Text.ToUpper().IndexOf(preKeys.ToUpper()) >= 0)
			{
				btnBrowse.Focus();
				return true;
			}
			if (lblXmlSource.Text.ToUpper().IndexOf(preKeys.ToUpper()) >= 0)
			{
				richTextBox1.Focus();
				return true;
			}
			if (lblResult.Text.ToUpper().IndexOf(preKeys.ToUpper()) >= 0)
			{
				txtResult.Focus();
			}
			if (lblValidation.Text.ToUpper().IndexOf(preKeys.ToUpper()) >= 0)
			{
				cmbValidation.Focus();
				return true;
			}
			if (lblCommit.Text.ToUpper().IndexOf(preKeys.ToUpper()) >= 0)
			{
				cmbCommit.Focus();
				return true;
			}
			// The Help button is matched on its own text rather than on a label.
			if (btnHelp.Text.ToUpper().IndexOf(preKeys.ToUpper()) >= 0)
			{
				btnHelp.Focus();
				return true;
			}
			return base.ProcessCmdKey(ref msg, keyData);
		}

		private void setAccName()
		{
			// Ampersands are removed so the mnemonic marker is not part of the spoken name.
			txtInputFile.AccessibleName = lblInputFile.Text.Replace("&", "");
			txtInputFile.AccessibleDescription = lblInputFile.Text.Replace("&", "");
			richTextBox1.AccessibleName = lblXmlSource.Text.Replace("&", "");
			richTextBox1.AccessibleDescription = lblXmlSource.Text.Replace("&", "");
			cmbValidation.AccessibleName = lblValidation.Text.Replace("&", "");
			cmbValidation.AccessibleDescription = lblValidation.Text.Replace("&", "");
			cmbCommit.AccessibleName = lblCommit.Text.Replace("&", "");
			cmbCommit.AccessibleDescription = lblCommit.Text.Replace("&", "");
			txtResult.AccessibleName = lblResult.Text.Replace("&", "");
			txtResult.AccessibleDescription = lblResult.Text.Replace("&", "");
		}

		private byte[] readFileContents(string fName)
		{
			byte[] RawData =null;
			// The buffer is sized to the file length and filled with one Read call.
			FileStream fileStream = new System.IO.FileStream(fName, System.IO.FileMode.Open, System.IO.FileAccess.Read);
				RawData = new byte[fileStream.Length];
				fileStream.Read(RawData,0,RawData.Length);
				fileStream.Close();
			return RawData;
		}
		/// <summary>
		/// Returns the given XML indented, or an empty string if it cannot be parsed.
		/// </summary>
		/// <param name="xmlData">The XML text to format.</param>
		/// <returns>The indented XML.</returns>
		private string getFormattedXml(string xmlData)
		{
			string returnXML ="";
			//setup memory stream  and buffer to format XML
			System.IO.MemoryStream resultMemoryStream = new System.IO.MemoryStream();
			// The document is written through this indenting writer into memory, then the stream
			// is rewound and read back as a string.
			System.Xml.XmlTextWriter resultStream = new System.Xml.XmlTextWriter(resultMemoryStream,System.Text.Encoding.Unicode);     
			System.Xml.XmlDocument resultXmlDocument = new System.Xml.XmlDocument();    
			// With no resolver, external resources referenced by the XML are not fetched.
			resultXmlDocument.XmlResolver = null;
   
			try
			{
				// load the xml data
				resultXmlDocument.LoadXml(xmlData);    
				// format with indenting
				resultStream.Formatting = Formatting.Indented;    
				//create the formatted xml
				resultXmlDocument.WriteContentTo(resultStream);
				// Both flushes come before the rewind so the whole output is in the stream when it
				// is read.
				resultStream.Flush();
				resultMemoryStream.Flush();
				//convert formatted xml to string
				resultMemoryStream.Position = 0;
				System.IO.StreamReader reader = new System.IO.StreamReader(resultMemoryStream);
				string formatted = reader.ReadToEnd();
				returnXML = formatted;
			} 
			catch(System.Xml.XmlException)
			{
				// if exception then we couldn't format, so an empty string is returned.
			} 
   
			// clean up    
			resultMemoryStream.Close();
			resultStream.Close();

   
			return returnXML;
		}

		private void testAnnotation()
		{
			DB2Transaction trans = null;

			try
			{
				if(VsConnection == null)
				{
					return;
				}

				DB2Command cmd = new DB2Command();
				cmd.CommandType = CommandType.StoredProcedure;
				// Arguments are positional, so the order of the Parameters.Add calls below fixes
				// their meaning.
				cmd.CommandText = "SYSPROC.XDBDECOMPXML";
				cmd.Connection = VsConnection.DbConnectionInst as DB2Connection;

				DB2Parameter param1 = new DB2Parameter();			
				param1.DB2Type = DB2Type.VarChar;
				param1.Direction = ParameterDirection.Input;
				if(VsConnection.DataConn.DbPlatformName.ToUpper() == "OS390")
				{
					param1.Value = System.DBNull.Value;
				}
				else
				{
					param1.Value = FirstParameterValue;
				}

				DB2Parameter param2 = new DB2Parameter();
				param2.DB2Type = DB2Type.VarChar;
				param2.Direction = ParameterDirection.Input;
				param2.Value = SecondParameterValue;				

				DB2Parameter param3 = new DB2Parameter();
				param3.Direction = ParameterDirection.Input;
				// OS390 receives the XML text as a CLOB; other platforms save the document to a
				// temp file and send the file's bytes as a BLOB. LoadXml throws on malformed text,
				// which is caught below.
				if(VsConnection.DataConn.DbPlatformName.ToUpper() == "OS390")
				{
					param3.DB2Type = DB2Type.Clob;
					XmlDocument clobDoc = new XmlDocument();
					clobDoc.XmlResolver = null;
					clobDoc.LoadXml(richTextBox1.Text);
					param3.Value = clobDoc.InnerXml;
				}
				else
				{
					param3.DB2Type = DB2Type.Blob;
					// The file name is fixed, so each test overwrites the previous file.
					string tmpFile = GetTempFolder() + "annot.xml";
					XmlDocument tempDoc = new XmlDocument();
					tempDoc.XmlResolver = null;
					tempDoc.LoadXml(richTextBox1.Text);
					tempDoc.Save(tmpFile);
					byte[] blobData = readFileContents(tmpFile);
					if(blobData == null)
					{
						return;
					}
					param3.Value = blobData;
				}

				DB2Parameter param4 = new DB2Parameter();
				param4.DB2Type = DB2Type.VarChar;
				param4.Direction = ParameterDirection.Input;
				param4.Value = ThirdParameterValue;

				cmd.Parameters.Add(param1);
				cmd.Parameters.Add(param2);
				cmd.Parameters.Add(param3);
				cmd.Parameters.Add(param4);

				// Only non-OS390 calls get four more arguments: a validation flag, two null BLOBs
				// and a null integer.
				if(VsConnection.DataConn.DbPlatformName.ToUpper() != "OS390")
				{
					DB2Parameter param5 = new DB2Parameter();
					param5.DB2Type = DB2Type.Integer;
					param5.Direction = ParameterDirection.Input;
					// Example: "True" gives 1; "False", in any case, or an empty selection gives
					// 0.
					if(cmbValidation.Text.Trim().Length == 0 || cmbValidation.Text.ToUpper() == "FALSE")
					{
						param5.Value = 0;
					}
					else
					{
						param5.Value = 1;
					}

					DB2Parameter param6 = new DB2Parameter();
					param6.DB2Type = DB2Type.Blob;
					param6.Direction = ParameterDirection.Input;
					param6.Value = null;

					DB2Parameter param7 = new DB2Parameter();
					param7.DB2Type = DB2Type.Blob;
					param7.Direction = ParameterDirection.Input;
					param7.Value = null;

					DB2Parameter param8 = new DB2Parameter();
					param8.DB2Type = DB2Type.Integer;
					param8.Direction = ParameterDirection.Input;
					param8.Value = null;

					cmd.Parameters.Add(param5);
					cmd.Parameters.Add(param6);
					cmd.Parameters.Add(param7);
					cmd.Parameters.Add(param8);
				}

				// The transaction starts just before execution; when Commit is False the rollback
				// undoes the work even though the success text is shown.
				trans = cmd.Connection.BeginTransaction();
				cmd.Transaction = trans;	
				cmd.ExecuteNonQuery();
				// The success text is set before the commit or rollback runs.
				txtResult.Text = CNLS.loadString("XSRMTEST1");

				if(cmbCommit.Text.Length == 0 || cmbCommit.Text.ToUpper().Equals("FALSE"))
				{
					if(trans != null)
					{
						trans.Rollback();
					}
				}
				else if(trans != null)
				{
					trans.Commit();
				}
			}
			catch(System.Exception xcp)
			{
				// Reports the failure in a message box and the designer output and rolls back when
				// a transaction was started; errors raised before BeginTransaction arrive here
				// with trans still null.
				txtResult.Text = CNLS.loadString("XSRMTEST2");
				MessageBox.Show(xcp.Message, CNLS.loadString("AXSM_LINK_M10"));
				IBMVSDesigner.WriteOutput(xcp.Message);
				if(trans != null)
				{
					trans.Rollback();
				}
			}
		}

		private void btnBrowse_Click(object sender, System.EventArgs e)
		{
			OpenFileDialog dlg = new OpenFileDialog();
			wsdlgWin = new IBM.Data.Tools.Widgets.webServiceInvocationDlgWindow();
			try
			{
				if(WebServiceCheckBox.Checked)
				{
					// A non-blank text box overrides the saved address; a blank one keeps the
					// previously saved value.
					if(txtInputFile.Text.Trim().Length > 0)
					{
						savedInputFile = txtInputFile.Text;
					}
					wsdlgWin.vsConn = VsConnection;
					wsdlgWin.wsURL = savedInputFile;
					wsdlgWin.StartPosition = FormStartPosition.CenterParent;
					wsdlgWin.ShowDialog();
					// getFormattedXml returns an empty string for an unparsable response, so such
					// a response clears the editor.
					if(wsdlgWin.resultTxtBox.Text != "")
					{
						richTextBox1.Text = getFormattedXml(wsdlgWin.resultTxtBox.Text);
					}
				}
				else
				{
					dlg.DefaultExt = "xml";
					dlg.CheckFileExists = true;
					dlg.Title = "Open sample XML file";
					dlg.Filter = "XML Files (*.xml)|*.xml|All Files (*.*)|*.*";
					DialogResult result = dlg.ShowDialog();
					if(result == DialogResult.OK)
					{
						// The path is shown before parsing; a load failure is caught below and the
						// editor keeps its previous text.
						txtInputFile.Text = dlg.FileName;
						XmlDocument doc = new XmlDocument();
						doc.XmlResolver = null;
						doc.Load(dlg.FileName);
						richTextBox1.Text = getFormattedXml(doc.InnerXml);
					}
				}
			}
			catch(System.Exception xcp)
			{
				MessageBox.Show("Error loading Xml File\n" + xcp.Message, "Error");
			}
		}

		private void buttonDone_Click(object sender, System.EventArgs e)
		{
			Close();
		}

		private void buttonTest_Click(object sender, System.EventArgs e)
		{
			this.testAnnotation();
		}

		private void btnGenSample_Click(object sender, System.EventArgs e)
		{
		}

		private void btnHelp_Click(object sender, System.EventArgs e)
		{
			IBM.Data.Tools.Provider.Package.Common.VSServiceProvider.HelpDisplayHelpFromKeyword("vs.ibmdb.xml.testform");
		}

		private void AnnotationTestForm_Load(object sender, System.EventArgs e)
		{
			// The validation choice is disabled on OS390 because that platform's call sends no
			// validation argument.
			if(VsConnection.DataConn.DbPlatformName.ToUpper() == "OS390")
			{
				cmbValidation.Enabled = false;
			}
			// The checkbox is public, so a caller may check it before showing the form; the saved
			// address is then shown.
			if(WebServiceCheckBox.Checked)
			{
				txtInputFile.Text = savedInputFile;
			}
		}

		private void WebServiceCheckBox_CheckedChanged(object sender, System.EventArgs e)
		{
			if(WebServiceCheckBox.Checked)
			{
				// A non-blank saved address is restored; the Window background is applied only
				// when nothing is saved. Unchecking restores the Control background used by the
				// designer.
				if(savedInputFile.Trim().Length != 0)
				{
					txtInputFile.Text = savedInputFile;
				}
				if(savedInputFile.Length == 0)
				{
					txtInputFile.BackColor = System.Drawing.SystemColors.Window;
				}
			}
			else
			{
				txtInputFile.BackColor = System.Drawing.SystemColors.Control;
			}
		}
	}
}

#pragma warning restore CS1591
