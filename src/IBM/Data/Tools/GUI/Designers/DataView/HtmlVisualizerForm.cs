/*
 * Shows an XML source's location in a read-only text box and renders a page in an embedded web
 * browser opened through NavigateTo. The constructor builds the designer layout first and then
 * replaces the captions with localized strings, passing most of them through getFormString to add
 * an accelerator marker. SourceDocument only stores a document for callers, while
 * SourceDocumentLocation reads and writes the text box. Close closes the form, Help opens keyword
 * help, and Alt+C or Alt+H moves focus to those buttons.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;

using IBM.Data.Tools.Utilities.Common;

namespace IBM.Data.Tools.GUI.Designers.DataView
{
	/// <summary>
	/// Summary description for HTMLVisualizer.
	/// </summary>
	public class HtmlVisualizerForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button btnHelp;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// The source XmlDocument.
		/// </summary>
		private XmlDocument xmlSourceDoc;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.TextBox textBox1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.WebBrowser webBrowser1;
        private System.Windows.Forms.Label label2;

		public HtmlVisualizerForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// Keeps this tool window out of the taskbar.
			ShowInTaskbar = false;
			
			//
			// Start to load the text properties of all controls.
			// Control text properties are all globalized.
			//

			this.Text = CNLS.loadString("HTML_VIS"); 
			// Only label1 and the two visible buttons get a marker; label2 keeps its text as
			// loaded. For example "Close" becomes "&Close", giving Alt+C.
			label1.Text = getFormString(CNLS.loadString("XML_SRC"));
			label2.Text = CNLS.loadString("HTML_VAL");
			btnCancel.Text = getFormString(CNLS.loadString("CLOSE"));
			btnHelp.Text = getFormString(CNLS.loadString("HELP_BUTTON"));
		}

		/// <summary>
		/// This method returns a string with a mnemonic marker:
		/// if the string contains no "&amp;", one is put in front of it.
		/// </summary>
		/// <param name="s">The string to return</param>
		private string getFormString(string s) {
			// Any "&" counts as a marker, so "&Help" or "A & B" is returned unchanged. A null s
			// throws here.
			if (s.IndexOf("&") == -1) {
				s = "&" + s;
			}
			return s;

		}

		/// <summary>
		/// Returns the system temp path.
		/// </summary>
		private static string getTempPath() 
		{
			return System.IO.Path.GetTempPath();
		}
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
					components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Property Method to get or set the XML Source Document.
		/// </summary>
		public XmlDocument SourceDocument 
		{
			get 
			{
				return this.xmlSourceDoc;
			}
			set 
			{
				this.xmlSourceDoc = value;
			}

		}

		/// <summary>
		/// The string must be an absolute path or URI, because new Uri throws UriFormatException on
		/// a relative one.
		/// </summary>
		public void NavigateTo(string tempFilename)
		{
			System.Uri uri = new System.Uri(tempFilename);

			webBrowser1.Url = uri;

			webBrowser1.Navigate(tempFilename);
		}
		
		/// <summary>
		/// Property Method to set the XML Source Location. Set the textbox
		/// to the XML source location.
		/// </summary>
		public string SourceDocumentLocation 
		{
			get 
			{
				return this.textBox1.Text;
			}
			set 
			{
				// The box is read-only to the user, so this setter is the only way its text
				// changes.
				this.textBox1.Text = value;
			}
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            btnOK = new System.Windows.Forms.Button();
            btnCancel = new System.Windows.Forms.Button();
            textBox1 = new System.Windows.Forms.TextBox();
            label1 = new System.Windows.Forms.Label();
            webBrowser1 = new System.Windows.Forms.WebBrowser();
            label2 = new System.Windows.Forms.Label();
            btnHelp = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // btnOK
            // 
            btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            btnOK.Location = new System.Drawing.Point(204, 359);
            btnOK.Name = "btnOK";
            btnOK.Size = new System.Drawing.Size(86, 22);
            btnOK.TabIndex = 9;
            btnOK.Text = "OK";
            btnOK.Visible = false;
            // 
            // btnCancel
            // 
            btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            btnCancel.Location = new System.Drawing.Point(295, 359);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new System.Drawing.Size(86, 22);
            btnCancel.TabIndex = 8;
            btnCancel.Text = "Close";
            btnCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // textBox1
            // 
            textBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            textBox1.Location = new System.Drawing.Point(94, 6);
            textBox1.Name = "textBox1";
            textBox1.ReadOnly = true;
            textBox1.Size = new System.Drawing.Size(378, 20);
            textBox1.TabIndex = 7;
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Location = new System.Drawing.Point(2, 9);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(44, 13);
            label1.TabIndex = 6;
            label1.Text = "Source:";
            // 
            // webBrowser1
            // 
            webBrowser1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            webBrowser1.Location = new System.Drawing.Point(8, 53);
            webBrowser1.Name = "webBrowser1";
            webBrowser1.Size = new System.Drawing.Size(464, 299);
            webBrowser1.TabIndex = 12;
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.Location = new System.Drawing.Point(5, 37);
            label2.Name = "label2";
            label2.Size = new System.Drawing.Size(37, 13);
            label2.TabIndex = 11;
            label2.Text = "Value:";
            // 
            // btnHelp
            // 
            btnHelp.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            btnHelp.Location = new System.Drawing.Point(386, 359);
            btnHelp.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            btnHelp.Name = "button1";
            btnHelp.Size = new System.Drawing.Size(86, 22);
            btnHelp.TabIndex = 13;
            btnHelp.Text = "Help";
            btnHelp.Click += new System.EventHandler(this.button1_Click);
            // 
            // WebForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(478, 390);
            this.Controls.Add(btnHelp);
            this.Controls.Add(label2);
            this.Controls.Add(webBrowser1);
            this.Controls.Add(btnOK);
            this.Controls.Add(btnCancel);
            this.Controls.Add(textBox1);
            this.Controls.Add(label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.Name = "WebForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "HTML Visualizer";
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void button1_Click(object sender, EventArgs e)
        {
            IBM.Data.Tools.Provider.Package.Common.VSServiceProvider.HelpDisplayHelpFromKeyword("vs.ibmdb.data.htmlvisualizer");
        }

        /// <summary>
        /// The switch only moves focus and never clicks. The base call still runs for every key,
        /// and its result decides whether the key counts as handled.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            switch (keyData)
            {
                case Keys.Alt | Keys.C:
                    this.btnCancel.Focus();
                    break;
                case Keys.Alt | Keys.H:
                    this.btnHelp.Focus();
                    break;
                default:
                    break;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

	}
}
