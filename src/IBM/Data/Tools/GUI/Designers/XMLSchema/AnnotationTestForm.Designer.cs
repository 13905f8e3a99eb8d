#pragma warning disable CS1591

namespace IBM.Data.Tools.GUI.Designers.XMLSchema
{
    partial class AnnotationTestForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.txtInputFile = new System.Windows.Forms.TextBox();
            this.richTextBox1 = new System.Windows.Forms.RichTextBox();
            this.btnBrowse = new System.Windows.Forms.Button();
            this.lblInputFile = new System.Windows.Forms.Label();
            this.lblXmlSource = new System.Windows.Forms.Label();
            this.txtResult = new System.Windows.Forms.TextBox();
            this.lblResult = new System.Windows.Forms.Label();
            this.btnCancel = new System.Windows.Forms.Button();
            this.buttonTest = new System.Windows.Forms.Button();
            this.cmbValidation = new System.Windows.Forms.ComboBox();
            this.lblValidation = new System.Windows.Forms.Label();
            this.lblCommit = new System.Windows.Forms.Label();
            this.cmbCommit = new System.Windows.Forms.ComboBox();
            this.btnGenSample = new System.Windows.Forms.Button();
            this.btnHelp = new System.Windows.Forms.Button();
            this.lblWebService = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.WebServiceCheckBox = new System.Windows.Forms.CheckBox();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // txtInputFile
            // 
            this.txtInputFile.BackColor = System.Drawing.SystemColors.Control;
            this.txtInputFile.Location = new System.Drawing.Point(9, 21);
            this.txtInputFile.Name = "textBox1";
            this.txtInputFile.Size = new System.Drawing.Size(371, 20);
            this.txtInputFile.TabIndex = 1;
            // 
            // richTextBox1
            // 
            this.richTextBox1.Location = new System.Drawing.Point(9, 70);
            this.richTextBox1.Name = "richTextBox1";
            this.richTextBox1.Size = new System.Drawing.Size(391, 154);
            this.richTextBox1.TabIndex = 2;
            this.richTextBox1.Text = "";
            // 
            // btnBrowse
            // 
            this.btnBrowse.Location = new System.Drawing.Point(384, 19);
            this.btnBrowse.Name = "button1";
            this.btnBrowse.Size = new System.Drawing.Size(21, 22);
            this.btnBrowse.TabIndex = 1;
            this.btnBrowse.Text = "...";
            this.btnBrowse.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.btnBrowse.UseVisualStyleBackColor = true;
            this.btnBrowse.Click += new System.EventHandler(this.btnBrowse_Click);
            // 
            // lblInputFile
            // 
            this.lblInputFile.AutoSize = true;
            this.lblInputFile.Location = new System.Drawing.Point(9, 6);
            this.lblInputFile.Name = "label1";
            this.lblInputFile.Size = new System.Drawing.Size(72, 13);
            this.lblInputFile.TabIndex = 4;
            this.lblInputFile.Text = "Input XML file";
            // 
            // lblXmlSource
            // 
            this.lblXmlSource.AutoSize = true;
            this.lblXmlSource.Location = new System.Drawing.Point(9, 54);
            this.lblXmlSource.Name = "label2";
            this.lblXmlSource.Size = new System.Drawing.Size(80, 13);
            this.lblXmlSource.TabIndex = 5;
            this.lblXmlSource.Text = "XML file source";
            // 
            // txtResult
            // 
            this.txtResult.BackColor = System.Drawing.SystemColors.Window;
            this.txtResult.Location = new System.Drawing.Point(9, 344);
            this.txtResult.Name = "textBox2";
            this.txtResult.ReadOnly = true;
            this.txtResult.Size = new System.Drawing.Size(391, 20);
            this.txtResult.TabIndex = 6;
            this.txtResult.TabStop = false;
            // 
            // lblResult
            // 
            this.lblResult.AutoSize = true;
            this.lblResult.Location = new System.Drawing.Point(9, 328);
            this.lblResult.Name = "label3";
            this.lblResult.Size = new System.Drawing.Size(37, 13);
            this.lblResult.TabIndex = 7;
            this.lblResult.Text = "Result";
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(208, 376);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(93, 23);
            this.btnCancel.TabIndex = 6;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.buttonDone_Click);
            // 
            // buttonTest
            // 
            this.buttonTest.Location = new System.Drawing.Point(109, 376);
            this.buttonTest.Name = "button3";
            this.buttonTest.Size = new System.Drawing.Size(93, 23);
            this.buttonTest.TabIndex = 5;
            this.buttonTest.Text = "Test";
            this.buttonTest.UseVisualStyleBackColor = true;
            this.buttonTest.Click += new System.EventHandler(this.buttonTest_Click);
            // 
            // cmbValidation
            // 
            this.cmbValidation.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbValidation.FormattingEnabled = true;
            this.cmbValidation.Items.AddRange(new object[] {
            "True",
            "False"});
            this.cmbValidation.Location = new System.Drawing.Point(9, 244);
            this.cmbValidation.Name = "comboBox1";
            this.cmbValidation.Size = new System.Drawing.Size(391, 21);
            this.cmbValidation.TabIndex = 3;
            // 
            // lblValidation
            // 
            this.lblValidation.AutoSize = true;
            this.lblValidation.Location = new System.Drawing.Point(9, 227);
            this.lblValidation.Name = "label4";
            this.lblValidation.Size = new System.Drawing.Size(53, 13);
            this.lblValidation.TabIndex = 11;
            this.lblValidation.Text = "Validation";
            // 
            // lblCommit
            // 
            this.lblCommit.AutoSize = true;
            this.lblCommit.Location = new System.Drawing.Point(9, 278);
            this.lblCommit.Name = "label5";
            this.lblCommit.Size = new System.Drawing.Size(114, 13);
            this.lblCommit.TabIndex = 13;
            this.lblCommit.Text = "Commit after execution";
            // 
            // cmbCommit
            // 
            this.cmbCommit.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbCommit.FormattingEnabled = true;
            this.cmbCommit.Items.AddRange(new object[] {
            "True",
            "False"});
            this.cmbCommit.Location = new System.Drawing.Point(9, 294);
            this.cmbCommit.Name = "comboBox2";
            this.cmbCommit.Size = new System.Drawing.Size(391, 21);
            this.cmbCommit.TabIndex = 4;
            // 
            // btnGenSample
            // 
            this.btnGenSample.Location = new System.Drawing.Point(-6667, 7);
            this.btnGenSample.Name = "btnGenSample";
            this.btnGenSample.Size = new System.Drawing.Size(136, 24);
            this.btnGenSample.TabIndex = 0;
            this.btnGenSample.Text = "&Generate  Sample";
            this.btnGenSample.UseVisualStyleBackColor = true;
            this.btnGenSample.Visible = false;
            this.btnGenSample.Click += new System.EventHandler(this.btnGenSample_Click);
            // 
            // btnHelp
            // 
            this.btnHelp.Location = new System.Drawing.Point(307, 376);
            this.btnHelp.Name = "btnHelp";
            this.btnHelp.Size = new System.Drawing.Size(93, 23);
            this.btnHelp.TabIndex = 14;
            this.btnHelp.Text = "Help";
            this.btnHelp.UseVisualStyleBackColor = true;
            this.btnHelp.Click += new System.EventHandler(this.btnHelp_Click);
            // 
            // lblWebService
            // 
            this.lblWebService.AutoSize = true;
            this.lblWebService.Location = new System.Drawing.Point(6, 9);
            this.lblWebService.Name = "label6";
            this.lblWebService.Size = new System.Drawing.Size(86, 13);
            this.lblWebService.TabIndex = 16;
            this.lblWebService.Text = "Use web service";
            this.lblWebService.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.WebServiceCheckBox);
            this.groupBox1.Controls.Add(this.lblWebService);
            this.groupBox1.Location = new System.Drawing.Point(127, -5);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(132, 25);
            this.groupBox1.TabIndex = 17;
            this.groupBox1.TabStop = false;
            // 
            // WebServiceCheckBox
            // 
            this.WebServiceCheckBox.AutoSize = true;
            this.WebServiceCheckBox.Location = new System.Drawing.Point(99, 9);
            this.WebServiceCheckBox.Name = "chkBoxWS";
            this.WebServiceCheckBox.Size = new System.Drawing.Size(15, 14);
            this.WebServiceCheckBox.TabIndex = 0;
            this.WebServiceCheckBox.UseVisualStyleBackColor = true;
            this.WebServiceCheckBox.CheckedChanged += new System.EventHandler(this.WebServiceCheckBox_CheckedChanged);
            // 
            // AnnotationTestForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(410, 409);
            this.Controls.Add(this.btnHelp);
            this.Controls.Add(this.btnGenSample);
            this.Controls.Add(this.lblCommit);
            this.Controls.Add(this.cmbCommit);
            this.Controls.Add(this.lblValidation);
            this.Controls.Add(this.cmbValidation);
            this.Controls.Add(this.buttonTest);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.lblResult);
            this.Controls.Add(this.txtResult);
            this.Controls.Add(this.lblXmlSource);
            this.Controls.Add(this.lblInputFile);
            this.Controls.Add(this.btnBrowse);
            this.Controls.Add(this.richTextBox1);
            this.Controls.Add(this.txtInputFile);
            this.Controls.Add(this.groupBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AnnotationTestForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Test Form";
            this.Load += new System.EventHandler(this.AnnotationTestForm_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.TextBox txtInputFile;
        private System.Windows.Forms.RichTextBox richTextBox1;
        private System.Windows.Forms.Button btnBrowse;
        private System.Windows.Forms.Label lblInputFile;
        private System.Windows.Forms.Label lblXmlSource;
        private System.Windows.Forms.TextBox txtResult;
        private System.Windows.Forms.Label lblResult;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button buttonTest;
        private System.Windows.Forms.ComboBox cmbValidation;
        private System.Windows.Forms.Label lblValidation;
        private System.Windows.Forms.Label lblCommit;
        private System.Windows.Forms.ComboBox cmbCommit;
        private System.Windows.Forms.Button btnGenSample;
        private System.Windows.Forms.Button btnHelp;
        private System.Windows.Forms.Label lblWebService;
        private System.Windows.Forms.GroupBox groupBox1;
        public System.Windows.Forms.CheckBox WebServiceCheckBox;
    }
}

#pragma warning restore CS1591
