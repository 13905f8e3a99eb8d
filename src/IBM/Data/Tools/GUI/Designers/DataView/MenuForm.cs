/*
 * Shows a small tool window of three links for choosing how to display an XML document in a
 * DataViewMainView. Hovering over a link or focusing it makes ChangeLinkColors paint it dark blue
 * with white text. The other links are reset to the colours of a hidden label. Clicking the XML or
 * HTML link builds the matching visualizer form, gives it SourceDocument and
 * SourceDocumentLocation, and passes it to ParentForm.ShowTransformedXml. The clear link passes
 * null instead. ParentForm must be set before any link is clicked, and the window closes as soon
 * as it loses activation.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using IBM.Data.Tools.Utilities.Common;

namespace IBM.Data.Tools.GUI.Designers.DataView
{
	public class MenuForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.LinkLabel xlmDesignerLink;
		private System.Windows.Forms.LinkLabel clearDataLink;
        private System.Windows.Forms.LinkLabel _unusedLink;
        private System.Windows.Forms.LinkLabel htmlVisLink;
		private System.ComponentModel.Container components = null;
        private XmlDocument sourceDocument;
        private DataViewMainView parentForm;
        private string sourceDocumentLocation;

		public MenuForm()
		{
            // Starts empty so the location handed to a visualizer is never null unless a caller
            // sets it.
            sourceDocumentLocation = "";

            // The labels exist only after InitializeComponent, so the localized texts below must
            // be set after it. They replace the design-time English texts.
            InitializeComponent();

            this.ShowInTaskbar = false;
            xlmDesignerLink.Text = CNLS.loadString( "XML_DES" /*"XML Designer"*/ );
            clearDataLink.Text = CNLS.loadString( "CLEAR_DATA" /*"Clear Data"*/ );
            htmlVisLink.Text = CNLS.loadString( "HTML_VIS" /*"HTML Visualizer"*/ );
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing) 
        {
            // Only managed components are released, and only when called from Dispose rather than
            // a finalizer.
            if(disposing) 
            {
                if(components != null) 
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.xlmDesignerLink = new System.Windows.Forms.LinkLabel();
            this.clearDataLink = new System.Windows.Forms.LinkLabel();
            this._unusedLink = new System.Windows.Forms.LinkLabel();
            this.htmlVisLink = new System.Windows.Forms.LinkLabel();
            this.SuspendLayout();
            // 
            // xlmDesignerLink
            // 
            this.xlmDesignerLink.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.xlmDesignerLink.AutoSize = true;
            this.xlmDesignerLink.LinkBehavior = System.Windows.Forms.LinkBehavior.NeverUnderline;
            this.xlmDesignerLink.LinkColor = System.Drawing.SystemColors.WindowText;
            this.xlmDesignerLink.Location = new System.Drawing.Point(0, 0);
            this.xlmDesignerLink.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.xlmDesignerLink.Name = "linkLabel1";
            this.xlmDesignerLink.Size = new System.Drawing.Size(110, 20);
            this.xlmDesignerLink.TabIndex = 0;
            this.xlmDesignerLink.TabStop = true;
            this.xlmDesignerLink.Text = "XML Designer";
            this.xlmDesignerLink.Enter += new System.EventHandler(this.HtmlVisLink_FocusMe);
            this.xlmDesignerLink.MouseMove += new System.Windows.Forms.MouseEventHandler(this.xlmDesignerLink_MouseEnter);
            this.xlmDesignerLink.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.LinkLabel1_LinkClicked);
            // 
            // clearDataLink
            // 
            this.clearDataLink.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.clearDataLink.AutoSize = true;
            this.clearDataLink.LinkBehavior = System.Windows.Forms.LinkBehavior.NeverUnderline;
            this.clearDataLink.LinkColor = System.Drawing.SystemColors.WindowText;
            this.clearDataLink.Location = new System.Drawing.Point(-2, 40);
            this.clearDataLink.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.clearDataLink.Name = "linkLabel2";
            this.clearDataLink.Size = new System.Drawing.Size(85, 20);
            this.clearDataLink.TabIndex = 1;
            this.clearDataLink.TabStop = true;
            this.clearDataLink.Text = "Clear Data";
            this.clearDataLink.Enter += new System.EventHandler(this.GridVisLink_FocusMe);
            this.clearDataLink.MouseMove += new System.Windows.Forms.MouseEventHandler(this.ClearDataLink_MouseEnter);
            this.clearDataLink.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.LinkLabel2_LinkClicked);
            // 
            // linkLabel3
            // 
            this._unusedLink.AutoSize = true;
            this._unusedLink.LinkColor = System.Drawing.SystemColors.WindowText;
            this._unusedLink.Location = new System.Drawing.Point(-150, -154);
            this._unusedLink.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this._unusedLink.Name = "linkLabel3";
            this._unusedLink.Size = new System.Drawing.Size(80, 20);
            this._unusedLink.TabIndex = 2;
            this._unusedLink.TabStop = true;
            this._unusedLink.Text = "linkLabel3";
            this._unusedLink.Visible = false;
            // 
            // linkLabel4
            // 
            this.htmlVisLink.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.htmlVisLink.AutoSize = true;
            this.htmlVisLink.LinkBehavior = System.Windows.Forms.LinkBehavior.NeverUnderline;
            this.htmlVisLink.LinkColor = System.Drawing.SystemColors.WindowText;
            this.htmlVisLink.Location = new System.Drawing.Point(-2, 20);
            this.htmlVisLink.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.htmlVisLink.Name = "linkLabel4";
            this.htmlVisLink.Size = new System.Drawing.Size(124, 20);
            this.htmlVisLink.TabIndex = 3;
            this.htmlVisLink.TabStop = true;
            this.htmlVisLink.Text = "HTML Visualizer";
            this.htmlVisLink.Enter += new System.EventHandler(this.GridDesignerLink_FocusMe);
            this.htmlVisLink.MouseMove += new System.Windows.Forms.MouseEventHandler(this.htmlVisLink_MouseEnter);
            this.htmlVisLink.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.htmlVisLink_LinkClicked);
            // 
            // MenuForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.ClientSize = new System.Drawing.Size(127, 61);
            this.ControlBox = false;
            this.Controls.Add(this.htmlVisLink);
            this.Controls.Add(this._unusedLink);
            this.Controls.Add(this.clearDataLink);
            this.Controls.Add(this.xlmDesignerLink);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.Name = "MenuForm";
            this.Deactivate += new System.EventHandler(this.MenuForm_Leave);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
		#endregion
        /// <summary>
        /// Wired to Deactivate, so clicking anywhere outside the window dismisses it.
        /// </summary>
        protected void MenuForm_Leave(Object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Wired to MouseMove, so the highlight is applied again on every mouse move over the link.
        /// </summary>
        protected void xlmDesignerLink_MouseEnter(Object sender, MouseEventArgs e)
        {
            ChangeLinkColors(xlmDesignerLink);
        }

        protected void ClearDataLink_MouseEnter(Object sender, MouseEventArgs e)
        {
            ChangeLinkColors(clearDataLink);
        }

        protected void htmlVisLink_MouseEnter(Object sender, MouseEventArgs e)
        {
            ChangeLinkColors(htmlVisLink);
        }

        /// <summary>
        /// The XML shown by the visualizers. When it is null, a click stores and passes a new empty
        /// XmlDocument.
        /// </summary>
        public XmlDocument SourceDocument
        {
            get
            {
                return sourceDocument;
            }
            set
            {
                sourceDocument = value;
            }
        }

        /// <summary>
        /// The view that receives the chosen visualizer. It is read without a null check on every
        /// click.
        /// </summary>
        public DataViewMainView ParentForm
        {
            get
            {
                return parentForm;
            }
            set
            {
                parentForm = value;
            }
        }

        /// <summary>
        /// Chooses the highlighted link by its Name set in InitializeComponent ("linkLabel1",
        /// "linkLabel2", "linkLabel4"). Any other name leaves all colours unchanged. Restoring
        /// colours from the invisible _unusedLink returns the other two links to their design-time
        /// look.
        /// </summary>
        private void ChangeLinkColors(Control ctrl)
        {
            switch (ctrl.Name)
            {
                case "linkLabel1":
                    xlmDesignerLink.BackColor = Color.DarkBlue;
                    xlmDesignerLink.LinkColor = Color.White;
                    // Focus can raise Enter on the link, and its handler calls back here with the
                    // same link, which only reapplies these colours.
                    xlmDesignerLink.Focus();
                    clearDataLink.BackColor = _unusedLink.BackColor;
                    clearDataLink.LinkColor = _unusedLink.LinkColor;
                    htmlVisLink.BackColor = _unusedLink.BackColor;
                    htmlVisLink.LinkColor = _unusedLink.LinkColor;
                    break;
                case "linkLabel2":
                    clearDataLink.BackColor = Color.DarkBlue;
                    clearDataLink.LinkColor = Color.White;
                    clearDataLink.Focus();
                    xlmDesignerLink.BackColor = _unusedLink.BackColor;
                    xlmDesignerLink.LinkColor = _unusedLink.LinkColor;
                    htmlVisLink.BackColor = _unusedLink.BackColor;
                    htmlVisLink.LinkColor = _unusedLink.LinkColor;
                    break;
                case "linkLabel4":
                    htmlVisLink.BackColor = Color.DarkBlue;
                    htmlVisLink.LinkColor = Color.White;
                    htmlVisLink.Focus();
                    xlmDesignerLink.BackColor = _unusedLink.BackColor;
                    xlmDesignerLink.LinkColor = _unusedLink.LinkColor;
                    clearDataLink.BackColor = _unusedLink.BackColor;
                    clearDataLink.LinkColor = _unusedLink.LinkColor;
                    break;
            }
        }

        /// <summary>
        /// The path or name passed to each visualizer together with the document.
        /// </summary>
        public string SourceDocumentLocation
        {
            get
            {
                return sourceDocumentLocation;
            }
            set
            {
                sourceDocumentLocation = value;
            }
        }

        /// <summary>
        /// Handles Enter on the XML designer link and highlights that link.
        /// </summary>
        private void HtmlVisLink_FocusMe(Object sender, EventArgs e)
        {
            ChangeLinkColors(xlmDesignerLink);
        }

        private void GridVisLink_FocusMe(Object sender, EventArgs e)
        {
            ChangeLinkColors(clearDataLink);
        }

        private void GridDesignerLink_FocusMe(Object sender, EventArgs e)
        {
            ChangeLinkColors(htmlVisLink);
        }

        /// <summary>
        /// Opens the XML text visualizer. Each click creates a new form, and ParentForm decides
        /// where it is shown.
        /// </summary>
        private void LinkLabel1_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
        {
            TextVisualizerForm xlmView;
            xlmView = new TextVisualizerForm();

            if (sourceDocument == null)
            {
                sourceDocument = new XmlDocument();
            }

            xlmView.SourceDocument = sourceDocument;
            xlmView.SourceDocumentLocation = SourceDocumentLocation;
            ParentForm.ShowTransformedXml(xlmView);
        }

        private void LinkLabel2_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
        {
            // Passing null asks the parent view to clear the transformed display.
            ParentForm.ShowTransformedXml(null);
        }

        /// <summary>
        /// Opens the HTML visualizer with the same document and location as the XML view.
        /// </summary>
        private void htmlVisLink_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
        {
            HtmlVisualizerForm htmlView;
            htmlView = new HtmlVisualizerForm();

            if (sourceDocument == null)
            {
                sourceDocument = new XmlDocument();
            }

            htmlView.SourceDocument = sourceDocument;
            htmlView.SourceDocumentLocation = SourceDocumentLocation;
            ParentForm.ShowTransformedXml(htmlView);
        }
	}
}
