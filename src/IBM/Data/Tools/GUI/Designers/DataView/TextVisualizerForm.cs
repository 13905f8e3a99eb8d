namespace IBM.Data.Tools.GUI.Designers.DataView {
  using System;
  using System.ComponentModel;
  using System.Data;
  using System.Drawing;
  using System.Windows.Forms;
  using System.IO;
  using System.Xml;
  
  public class TextVisualizerForm : System.Windows.Forms.Form {
    private System.Windows.Forms.ContextMenu contextMenu;
    /// <summary>
    /// This is false unless Cancel was pressed. Closing from the title bar leaves it false, and so
    /// does an OK press when the XML loads.
    /// </summary>
    public bool Cancelled = false;
    private System.Data.DataSet ds;
    private System.Windows.Forms.TabControl _tabControl;
    private System.Windows.Forms.TabPage tabPageText;
    private System.Windows.Forms.RichTextBox _richTextBoxXML;
    private System.Windows.Forms.TabPage tabPageGrid;
    private System.Windows.Forms.DataGrid _dataGridXML;
    private System.Windows.Forms.Button btnOpenFile;
    private System.ComponentModel.IContainer components;
    private System.Xml.XmlDocument doc;
    private System.Windows.Forms.Label label4;
    private System.Windows.Forms.TextBox _textBoxSourceFile;
    private System.Windows.Forms.Button btnCancel;
    private System.Windows.Forms.Button btnOK;
    
    public TextVisualizerForm() {
      this.InitializeComponent();
      _richTextBoxXML.AllowDrop = true;
      _richTextBoxXML.Focus();
      _richTextBoxXML.DragDrop += new DragEventHandler(richTextBox_DragDrop);
      this.ShowInTaskbar = false;
      this.createContextMenu();
      this.Cancelled = false;
    }
    
    private void updateCnls()
    {
      // AccessibleName
      this._richTextBoxXML.AccessibleName = IBM.Data.Tools.Utilities.Common.CNLS.loadString("SOURCE");
      // AccessibleDescription
      this._richTextBoxXML.AccessibleDescription = IBM.Data.Tools.Utilities.Common.CNLS.loadString("SOURCE");

      // Text
      this._tabControl.TabPages[0].Text = IBM.Data.Tools.Utilities.Common.CNLS.loadString("TEXT_VIEW");
      // Text
      this._tabControl.TabPages[1].Text = IBM.Data.Tools.Utilities.Common.CNLS.loadString("GRID_VIEW");
      // AccessibleName
      this._tabControl.TabPages[0].AccessibleName = IBM.Data.Tools.Utilities.Common.CNLS.loadString("TEXT_VIEW");
      // AccessibleDescription
      this._tabControl.TabPages[0].AccessibleDescription = IBM.Data.Tools.Utilities.Common.CNLS.loadString("TEXT_VIEW");
      // AccessibleName
      this._tabControl.TabPages[1].AccessibleName = IBM.Data.Tools.Utilities.Common.CNLS.loadString("GRID_VIEW");
      // AccessibleDescription
      this._tabControl.TabPages[1].AccessibleDescription = IBM.Data.Tools.Utilities.Common.CNLS.loadString("GRID_VIEW");
      // AccessibleName
      this._dataGridXML.AccessibleName = IBM.Data.Tools.Utilities.Common.CNLS.loadString("GRID_VIEW");
      // AccessibleDescription
      this._dataGridXML.AccessibleDescription = IBM.Data.Tools.Utilities.Common.CNLS.loadString("GRID_VIEW");

      // Text
      this.label4.Text = IBM.Data.Tools.Utilities.Common.CNLS.loadString("SOURCE");
    }

    private void richTextBox_DragDrop(Object sender, DragEventArgs e)
    {
      // allow user to drag/drop text onto object viewer
      int position = 0;

      // Only the caret position is used, so a selection is kept and the dropped text is inserted
      // in front of it. For example, "abcd" with the caret at 2 and "X" dropped gives "abXcd".
      position = _richTextBoxXML.SelectionStart;
      string afterSelection = _richTextBoxXML.Text.Substring(position);
      _richTextBoxXML.Text = _richTextBoxXML.Text.Substring(0,position);
      // A drop that carries no text data makes GetData return null, and nothing is inserted.
      _richTextBoxXML.Text += e.Data.GetData(DataFormats.Text) as string;
      _richTextBoxXML.Text += afterSelection;
    }

    private static string getTempFolderPath() {
      return Path.GetTempPath();
    }
  
    protected override void Dispose(bool disposing) {
      if (disposing) {
        if (components != null) {
          components.Dispose();
        }
      }
      base.Dispose(disposing);
    }

    public XmlDocument SourceDocument
    {
      get
      {
        return doc;
      }
      set 
      {
        doc = value;
        // A null value throws here, before any view is touched. The text box always gets the new
        // XML, even when the grid is not rebuilt.
        this._richTextBoxXML.Text = doc.InnerXml;

        // An empty document leaves the grid bound to whatever it showed before.
        if(doc.InnerXml.Length == 0)
        {
          return;
        }
     
        ds = new DataSet("Model");
        StringReader reader2 = new StringReader(doc.InnerXml);
      
        // resolves the problem of wellformed but non-datagridviewable xml
        if (ds != null)
        {
          try            
          {
            // The read swallows its exceptions, so wellformed XML that cannot become tables
            // leaves the grid without rows.
            ds.ReadXml(reader2);                            
          } 
          catch (Exception)
          {

          }   

          DataViewManager dsViewManager = new DataViewManager(ds);          
          this._dataGridXML.DataSource = dsViewManager;

          try
          {
            // Expanding can fail when there is nothing to expand. That failure is ignored because
            // the grid is already bound.
            this._dataGridXML.Expand(0); //0 is root level 
          }
          catch{}
        }
      }
    }

    public string SourceDocumentLocation
    {
      get
      {
        return _textBoxSourceFile.Text;
      }
      set 
      {
        this._textBoxSourceFile.Text = value;
      }
    }    

    #region Windows Form Designer generated code
    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent() {
      this.label4 = new System.Windows.Forms.Label();
      this._textBoxSourceFile = new System.Windows.Forms.TextBox();
      this.btnCancel = new System.Windows.Forms.Button();
      this.btnOK = new System.Windows.Forms.Button();
      this._tabControl = new System.Windows.Forms.TabControl();
      this.tabPageText = new System.Windows.Forms.TabPage();
      this._richTextBoxXML = new System.Windows.Forms.RichTextBox();
      this.tabPageGrid = new System.Windows.Forms.TabPage();
      this._dataGridXML = new System.Windows.Forms.DataGrid();
      this.btnOpenFile = new System.Windows.Forms.Button();
      this._tabControl.SuspendLayout();
      this.tabPageText.SuspendLayout();
      this.tabPageGrid.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this._dataGridXML)).BeginInit();
      this.SuspendLayout();
      // 
      // label1
      // 
      this.label4.AutoSize = true;
      this.label4.Location = new System.Drawing.Point(12, 9);
      this.label4.Name = "label1";
      this.label4.Size = new System.Drawing.Size(44, 13);
      this.label4.TabIndex = 1;
      this.label4.Text = "Source:";
      // 
      // textBox1
      // 
      this._textBoxSourceFile.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
      this._textBoxSourceFile.Location = new System.Drawing.Point(62, 6);
      this._textBoxSourceFile.Name = "textBox1";
      this._textBoxSourceFile.ReadOnly = true;
      this._textBoxSourceFile.Size = new System.Drawing.Size(399, 20);
      this._textBoxSourceFile.TabIndex = 2;
      // 
      // btnCancel
      // 
      this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.btnCancel.Location = new System.Drawing.Point(375, 351);
      this.btnCancel.Name = "btnCancel";
      this.btnCancel.Size = new System.Drawing.Size(86, 27);
      this.btnCancel.TabIndex = 3;
      this.btnCancel.Text = "Cancel";
      this.btnCancel.Click += new System.EventHandler(this.BtnCancel_Click);
      // 
      // btnOK
      // 
      this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.btnOK.Location = new System.Drawing.Point(283, 351);
      this.btnOK.Name = "btnOK";
      this.btnOK.Size = new System.Drawing.Size(86, 27);
      this.btnOK.TabIndex = 4;
      this.btnOK.Text = "OK";
      this.btnOK.Click += new System.EventHandler(this.BtnOK_Click);
      // 
      // _tabControl
      // 
      this._tabControl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this._tabControl.Controls.Add(this.tabPageText);
      this._tabControl.Controls.Add(this.tabPageGrid);
      this._tabControl.Location = new System.Drawing.Point(12, 33);
      this._tabControl.Name = "tabControl1";
      this._tabControl.SelectedIndex = 0;
      this._tabControl.Size = new System.Drawing.Size(449, 312);
      this._tabControl.TabIndex = 13;
      this._tabControl.Selecting += new System.Windows.Forms.TabControlCancelEventHandler(this.TabControl_Selecting);
      this._tabControl.SelectedIndexChanged += new System.EventHandler(this.TabControl_SelectedIndexChanged);
      // 
      // tabPageText
      // 
      this.tabPageText.Controls.Add(this._richTextBoxXML);
      this.tabPageText.Location = new System.Drawing.Point(4, 22);
      this.tabPageText.Name = "tabPage1";
      this.tabPageText.Padding = new System.Windows.Forms.Padding(3);
      this.tabPageText.Size = new System.Drawing.Size(441, 286);
      this.tabPageText.TabIndex = 0;
      this.tabPageText.Text = "Text View";
      // 
      // richTextBox1
      // 
      this._richTextBoxXML.AcceptsTab = true;
      this._richTextBoxXML.Dock = System.Windows.Forms.DockStyle.Fill;
      this._richTextBoxXML.EnableAutoDragDrop = true;
      this._richTextBoxXML.Location = new System.Drawing.Point(3, 3);
      this._richTextBoxXML.Name = "richTextBox1";
      this._richTextBoxXML.Size = new System.Drawing.Size(435, 280);
      this._richTextBoxXML.TabIndex = 14;
      this._richTextBoxXML.Text = "";
      // 
      // tabPageGrid
      // 
      this.tabPageGrid.Controls.Add(this._dataGridXML);
      this.tabPageGrid.Location = new System.Drawing.Point(4, 22);
      this.tabPageGrid.Name = "tabPage2";
      this.tabPageGrid.Padding = new System.Windows.Forms.Padding(3);
      this.tabPageGrid.Size = new System.Drawing.Size(448, 286);
      this.tabPageGrid.TabIndex = 1;
      this.tabPageGrid.Text = "Grid View";
      // 
      // dataGrid1
      // 
      this._dataGridXML.AlternatingBackColor = System.Drawing.Color.White;
      this._dataGridXML.BackColor = System.Drawing.Color.White;
      this._dataGridXML.BackgroundColor = System.Drawing.SystemColors.Window;
      this._dataGridXML.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this._dataGridXML.CaptionFont = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Bold);
      this._dataGridXML.CaptionForeColor = System.Drawing.SystemColors.ControlLightLight;
      this._dataGridXML.DataMember = "";
      this._dataGridXML.Dock = System.Windows.Forms.DockStyle.Fill;
      this._dataGridXML.FlatMode = true;
      this._dataGridXML.Font = new System.Drawing.Font("Tahoma", 8F);
      this._dataGridXML.ForeColor = System.Drawing.Color.Black;
      this._dataGridXML.GridLineColor = System.Drawing.Color.Silver;
      this._dataGridXML.HeaderFont = new System.Drawing.Font("Tahoma", 8F);
      this._dataGridXML.HeaderForeColor = System.Drawing.SystemColors.WindowText;
      this._dataGridXML.LinkColor = System.Drawing.Color.Purple;
      this._dataGridXML.Location = new System.Drawing.Point(3, 3);
      this._dataGridXML.Name = "dataGrid1";
      this._dataGridXML.ParentRowsBackColor = System.Drawing.Color.Gray;
      this._dataGridXML.ParentRowsForeColor = System.Drawing.Color.White;
      this._dataGridXML.SelectionBackColor = System.Drawing.Color.Maroon;
      this._dataGridXML.SelectionForeColor = System.Drawing.Color.White;
      this._dataGridXML.Size = new System.Drawing.Size(442, 280);
      this._dataGridXML.TabIndex = 16;
      // 
      // btnOpenFile
      // 
      this.btnOpenFile.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.btnOpenFile.Location = new System.Drawing.Point(191, 351);
      this.btnOpenFile.Name = "btnOpenFile";
      this.btnOpenFile.Size = new System.Drawing.Size(86, 27);
      this.btnOpenFile.TabIndex = 14;
      this.btnOpenFile.Text = "Open File";
      this.btnOpenFile.Click += new System.EventHandler(this.BtnOpenFile_Click);
      // 
      // TextForm
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6, 13);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(473, 390);
      this.Controls.Add(this.btnOpenFile);
      this.Controls.Add(this._tabControl);
      this.Controls.Add(this.btnOK);
      this.Controls.Add(this.btnCancel);
      this.Controls.Add(this._textBoxSourceFile);
      this.Controls.Add(this.label4);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
      this.Name = "TextForm";
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
      this.Text = "Text Visualizer";
      this._tabControl.ResumeLayout(false);
      this.tabPageText.ResumeLayout(false);
      this.tabPageGrid.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this._dataGridXML)).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();

    }
    #endregion

    /// <summary>
    /// Cancel button marks the dialog as cancelled and closes.
    /// </summary>
    /// <param name="sender">Standard .NET event</param>
    /// <param name="e">Standard .NET event</param>
    private void BtnCancel_Click(object sender, System.EventArgs e) {
      this.Cancelled = true;
      this.Close();
    }
    
    /// <summary>
    /// OK button loads the edited text into the source document and closes.
    /// </summary>
    /// <param name="sender">Standard .NET event</param>
    /// <param name="e">Standard .NET event</param>
    private void BtnOK_Click(object sender, System.EventArgs e) {      
      if(this.doc != null)
      {
        // Malformed text is reported, and the dialog stays open with Cancelled not reset.
        try
        {
          this.doc.LoadXml(_richTextBoxXML.Text);
        }
        catch (XmlException exc)
        {
          MessageBox.Show(exc.Message, IBM.Data.Tools.Utilities.Common.CNLS.loadString("XML_DATA_VIEW"));
          return;
        }
      }

      this.Cancelled = false;
      this.Close();
    }
    
    /// <summary>
    /// Handles Tab Page value changed events
    /// </summary>
    /// <param name="sender">The sender object</param>
    /// <param name="e">A cancel event object for informing the sender if it should cancel</param>
    private void TabControl_SelectedIndexChanged(object sender, EventArgs e)
    {
    }

    /// <summary>
    /// Handles Tab Page changes, vaidates that the data in the text box is in XML format and refreshes the source grid view
    /// </summary>
    /// <param name="sender">The sender object</param>
    /// <param name="e">A TabControlCanceEventArgs object for informing the sender if it should cancel</param>
    private void TabControl_Selecting(System.Object sender, System.Windows.Forms.TabControlCancelEventArgs e)
    {
      // if we are going to the grid tab...
      if (e.TabPageIndex == 1)
      {
        // Blank or whitespace-only text lets the switch go ahead with the grid unchanged.
        if(_richTextBoxXML.Text.Trim().Length == 0)
        {
          return;
        }

        // The DataSet is rebuilt on every switch to the grid, so edits made in the text tab
        // replace all earlier grid data.
        ds = new DataSet("Model");
        XmlDocument sourceDocument = new XmlDocument();
        // Whitespace is preserved so that only wellformedness is tested and the text itself is not
        // normalised.
        sourceDocument.PreserveWhitespace  = true;
        try
        {
          sourceDocument.LoadXml(_richTextBoxXML.Text);
        }
        catch (XmlException exc)
        {
          MessageBox.Show(exc.Message +"\r\n" + IBM.Data.Tools.Utilities.Common.CNLS.loadString("MSG_NO_GRID") ,IBM.Data.Tools.Utilities.Common.CNLS.loadString("XML_DATA_VIEW"));
          e.Cancel = true;
          return;
        }

        if(sourceDocument.InnerXml.Length > 0)
        {
          StringReader reader = new StringReader(_richTextBoxXML.Text);
          if (ds != null)
          {
            try            
            {
                ds.ReadXml(reader);   
                  // The old binding is cleared first so the grid rebinds to the new DataSet below.
                  this._dataGridXML.DataSource = null;
            } 
            catch (Exception exc)
            {
              MessageBox.Show(exc.Message +"\r\n" + IBM.Data.Tools.Utilities.Common.CNLS.loadString("MSG_NO_GRID") ,IBM.Data.Tools.Utilities.Common.CNLS.loadString("XML_DATA_VIEW"));
              // The tab switch is cancelled, but the DataSet is still bound below with whatever
              // rows were read before the error.
              e.Cancel = true;
            }   

            DataViewManager dsViewManager = new DataViewManager(ds);          
            this._dataGridXML.DataSource = dsViewManager;
          }
          try
          {
            // A failure to expand is ignored, the same as in SourceDocument.
            this._dataGridXML.Expand(0); //0 is root level 
          }
          catch{}
        }
      }
      else if (e.TabPageIndex == 0)
      {
        // With no DataSet yet, the text is left as it is and an empty DataSet is created, so the
        // next return to this tab regenerates text from it.
        if (ds == null)
        {
          ds = new DataSet("Model");
          return;
        }

        try
        {
          // generate target xml fragement
          XmlDocument xmlDocument = new XmlDocument();
          xmlDocument.PreserveWhitespace  = true;
          // The grid's data is serialised back to XML so that grid edits replace the text. On any
          // failure the catch below keeps the current text.
          xmlDocument.LoadXml(ds.GetXml());
          if (xmlDocument.InnerXml.Length > 0)
          {
            // When the DataSet writes a NewDataSet root, only its children are shown, so that
            // wrapper element is kept out of the text.
            if (xmlDocument.SelectSingleNode("NewDataSet") == null)
            {
              _richTextBoxXML.Text = xmlDocument.InnerXml;
            }
            else
            {
              _richTextBoxXML.Text = xmlDocument.SelectSingleNode("NewDataSet").InnerXml;
            }
          }
        }
        catch
        {
        }
      }
    }

    /// <summary>
    /// Opens a file browser window where the user can then select an XML file, whose contents are then shown in the text view tab page
    /// </summary>
    /// <param name="sender">The object that called the function</param>
    /// <param name="e">The event associated with the caller</param>
    private void BtnOpenFile_Click(Object sender, EventArgs e)
    {
      try
      {
        OpenFileDialog browser = new OpenFileDialog();
        browser.FileName="";
        browser.Filter = "XML file|*.xml|All files|*.*";
        DialogResult result = browser.ShowDialog();

        if (result.Equals(DialogResult.Cancel) == false)
        {
          // CheckPathExists is the dialog's own option flag and says nothing about the file that
          // was chosen.
          Boolean fileExists = browser.CheckPathExists;
          if(fileExists)
          {
            if (browser.FileName.Trim().Length > 0)
            {
              XmlDocument newRoot = new XmlDocument();
              // With no resolver, external DTDs and entities referenced by the file are not
              // fetched while it loads.
              newRoot.XmlResolver = null;
              newRoot.Load(browser.FileName);
              if(newRoot.InnerXml.Length > 0)
              {
                // Assigning through the setter refreshes the text view and the grid together. A
                // file with no content is ignored.
                this.SourceDocument = newRoot;
              }
            }
          }
        }
      }
      catch(Exception exc)
      {
        // Any failure, from the dialog through loading and binding, is reported here and leaves
        // the current document in place.
        MessageBox.Show(exc.Message, "Error");
      }      
    }

    /*
     * Context menu event handlers
     */

    /// <summary>
    /// Creates the context menu for the text view tab page
    /// </summary>
    private void createContextMenu()
    {
      // Create a new ContextMenu object
      this.contextMenu = new System.Windows.Forms.ContextMenu();

      // Create menu items
      System.Windows.Forms.MenuItem itemUndo = new System.Windows.Forms.MenuItem();
      itemUndo.Text = "Undo";

      System.Windows.Forms.MenuItem itemCut = new System.Windows.Forms.MenuItem();
      itemCut.Text = "Cut";

      System.Windows.Forms.MenuItem itemCopy = new System.Windows.Forms.MenuItem();
      itemCopy.Text = "Copy";

      System.Windows.Forms.MenuItem itemPaste = new System.Windows.Forms.MenuItem();
      itemPaste.Text = "Paste";

      System.Windows.Forms.MenuItem itemSelectAll = new System.Windows.Forms.MenuItem();
      itemSelectAll.Text = "Select All";

      // Add the MenuItem objects to the ContextMenu.   
      this.contextMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {itemUndo, itemCut,itemCopy,itemPaste,itemSelectAll});

      // Add events to each menu item
      itemUndo.Click += new System.EventHandler(this.OnUndoClick);
      itemCut.Click += new System.EventHandler(this.OnCutClick);
      itemCopy.Click += new System.EventHandler(this.OnCopyClick);
      itemPaste.Click += new System.EventHandler(this.OnPasteClick);
      itemSelectAll.Click += new System.EventHandler(this.OnSelectAllClick);

      // Assign the ContextMenu to multiline textbox.
      this._richTextBoxXML.ContextMenu = this.contextMenu;
    }

    /// <summary>
    /// Context menu handler to perform the undo operation on the text view tab page
    /// </summary>
    /// <param name="sender">The object that called this function</param>
    /// <param name="e">Event object associated with the caller</param>
    public void OnUndoClick(Object sender, System.EventArgs e)
    {
      System.Windows.Forms.TextBoxBase textBoxBase = this._richTextBoxXML;
      textBoxBase.Undo();
    }
    
    /// <summary>
    /// Context menu handler to perform the cut operation on the text view tab page
    /// </summary>
    /// <param name="sender">The object that called this function</param>
    /// <param name="e">Event object associated with the caller</param>
    public void OnCutClick(Object sender, System.EventArgs e)
    {
      System.Windows.Forms.TextBoxBase textBoxBase = this._richTextBoxXML;
      textBoxBase.Cut();
    }
    
    /// <summary>
    /// Context menu handler to perform the copy operation on the text view tab page
    /// </summary>
    /// <param name="sender">The object that called this function</param>
    /// <param name="e">Event object associated with the caller</param>
    public void OnCopyClick(Object sender, System.EventArgs e)
    {
      System.Windows.Forms.TextBoxBase textBoxBase = this._richTextBoxXML;
      textBoxBase.Copy();
    }
    
    /// <summary>
    /// Context menu handler to perform the paste operation on the text view tab page
    /// </summary>
    /// <param name="sender">The object that called this function</param>
    /// <param name="e">Event object associated with the caller</param>
    public void OnPasteClick(Object sender, System.EventArgs e)
    {
      System.Windows.Forms.TextBoxBase textBoxBase = this._richTextBoxXML;
      textBoxBase.Paste();
    }

    /// <summary>
    /// Context menu handler to perform the 'select all' operation on the text view tab page
    /// </summary>
    /// <param name="sender">The object that called this function</param>
    /// <param name="e">Event object associated with the caller</param>
    public void OnSelectAllClick(Object sender, System.EventArgs e)
    {
      System.Windows.Forms.TextBoxBase textBoxBase = this._richTextBoxXML;
      textBoxBase.SelectAll();
    }
  }
}
