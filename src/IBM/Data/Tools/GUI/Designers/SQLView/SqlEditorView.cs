using System;
using System.Data;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

using IBM.Data.Tools.Provider.Common;
using IBM.Data.Tools.db2vcmui.gui;
using IBM.Data.Tools.Extension.Common;
using IBM.Data.Tools.Utilities.Common;

namespace IBM.Data.Tools.GUI.Designers.SQLView
{
	/// <summary>
	/// SQL editing view that runs its text against a connection into a table, checks syntax by
	/// preparing a command, and can lock editing.
	/// </summary>
	public class SqlEditorView : IBMVSDesignerView
	{
		#region Member Variables

		private System.ComponentModel.IContainer components;
		/// <summary>
		/// Raised for both the execute and the check syntax buttons; a listener cannot tell them
		/// apart except by the sender.
		/// </summary>
		public delegate void ButtonClickedHandler(object sender, EventArgs args);
		public event ButtonClickedHandler ButtonClicked;

		// User Interface design objects
		private System.Windows.Forms.Button CheckSyntaxButton;
		private System.Windows.Forms.Button btnExecute;
		public IBM.Data.Tools.db2vcmui.gui.IBMVSSQLEditor SyntaxEditor;
		private System.Windows.Forms.ImageList imageList1;

		// End variables

		// Begin RuntimeMode Variables

		private VSConnection myConnection;
		private System.Data.DataTable myTable;

		// End variables

		#endregion Member Variables

		public IBMVSSQLEditor SyntaxEditorControl
		{
			get
			{
				return SyntaxEditor;
			}
		}

		public SqlEditorView()
		{
			InitializeComponent();

			ToolTip tooltip2 = new ToolTip();
			// The check syntax button is hidden and sized to zero, so this tooltip is only seen if
			// that button is shown again.
			tooltip2.SetToolTip(CheckSyntaxButton, CNLS.loadString("BUTTON_CHECKSYNTAX_TOOLTIP"));

			// Accessibility
			this.SyntaxEditor.AccessibleName = CNLS.loadString("DATA_FILTER_FRM_SQL_COND");
			this.SyntaxEditor.AccessibleDescription = CNLS.loadString("DATA_FILTER_FRM_SQL_COND");

			this.btnExecute.AccessibleName = CNLS.loadString("BUTTON_EXECUTE");
			this.btnExecute.AccessibleDescription = CNLS.loadString("BUTTON_EXECUTE");

			this.CheckSyntaxButton.AccessibleName = CNLS.loadString("BUTTON_CHECK_SYNTAX");
			this.CheckSyntaxButton.AccessibleDescription = CNLS.loadString("BUTTON_CHECK_SYNTAX");
		}

		/// <summary>This method is used to put the cursor in the SQL
		/// editing box once the SQL dialog opens.</summary>
		public void FocusSyntaxEditor()
		{
			this.SyntaxEditor.SetFocus();
		}	

		/// <summary>
		/// Resets the display. Nothing needs to be done for this view.
		/// </summary>
		public override void Reset()
		{
		}

		#region Code Generator Implementation

		/// <summary>
		/// Returns the text currently held by the SQL editor.
		/// </summary>
		public override string GetEditorText()
		{
			return (SyntaxEditor.Text);
		}

		/// <summary>
		/// Replaces the text held by the SQL editor.
		/// </summary>
		public override void SetEditorText(string value)
		{
			SyntaxEditor.Text = value;
		}

		#endregion

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
      
			base.Dispose( disposing );
		}

		// Begin Runtime Code

		/// <summary>   
		/// This sets the connection against which the SQL is run.
		/// </summary>   
		public VSConnection Connection
		{
			set
			{
				myConnection = value;
			}
			get
			{
				return myConnection;
			}
		}

		/// <summary>   
		/// This property returns the DataTable, which is comprised of the Columns
		/// returned from the user's SQL as well as the result rows.
		/// </summary>   
		public System.Data.DataTable Table
		{
			set
			{
				myTable = value;
			}
			get
			{
				return myTable;
			}
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary> 
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SqlEditorView));
			this.imageList1 = new System.Windows.Forms.ImageList(this.components);
			this.CheckSyntaxButton = new System.Windows.Forms.Button();
			this.btnExecute = new System.Windows.Forms.Button();
			this.SyntaxEditor = new IBM.Data.Tools.db2vcmui.gui.IBMVSSQLEditor();
			this.SuspendLayout();
			// 
			// imageList1
			// 
			this.imageList1.ImageSize = new System.Drawing.Size(16, 16);
			this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
			this.imageList1.TransparentColor = System.Drawing.SystemColors.ButtonFace;
			this.imageList1.Images.SetKeyName(0, "sql_excute.gif");
			this.imageList1.Images.SetKeyName(1, "sql_check.gif");
			// 
			// cmdCheckSyntax
			// 
			this.CheckSyntaxButton.Anchor = System.Windows.Forms.AnchorStyles.None;
			this.CheckSyntaxButton.ImageIndex = 1;
			this.CheckSyntaxButton.ImageList = this.imageList1;
			this.CheckSyntaxButton.Location = new System.Drawing.Point(592, 35);
			this.CheckSyntaxButton.Name = "cmdCheckSyntax";
			this.CheckSyntaxButton.Size = new System.Drawing.Size(0, 0);
			this.CheckSyntaxButton.TabIndex = 11;
			this.CheckSyntaxButton.Tag = "";
			this.CheckSyntaxButton.Visible = false;
			this.CheckSyntaxButton.Click += new System.EventHandler(this.this_CheckSyntaxButtonClickHandler);
			// 
			// cmdExecute
			// 
			this.btnExecute.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			this.btnExecute.AutoSize = true;
			this.btnExecute.BackColor = System.Drawing.SystemColors.Control;
			this.btnExecute.Font = new System.Drawing.Font("Arial", 8.25f);
			this.btnExecute.Text = CNLS.loadString("WIZ_QUERY_BUILDER_BTN");
			this.btnExecute.Location = new System.Drawing.Point(592, 4);
			this.btnExecute.Margin = new System.Windows.Forms.Padding(1, 3, 3, 3);
			this.btnExecute.Name = "cmdExecute";
            this.btnExecute.Size = new System.Drawing.Size(20, 20);
			this.btnExecute.TabIndex = 10;
			this.btnExecute.Visible = true;
			this.btnExecute.Click += new System.EventHandler(this_ExecuteButtonClickHandler);
			// 
			// IBMVSSQLEditor
			// 
			this.SyntaxEditor.AccessibleRole = System.Windows.Forms.AccessibleRole.Text;
			this.SyntaxEditor.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.SyntaxEditor.AutoScroll = true;
			this.SyntaxEditor.AutoSize = true;
			this.SyntaxEditor.CodeGenerator = null;
			this.SyntaxEditor.CollapseExpandButton = null;
			this.SyntaxEditor.DataConnectionXML = null;
			this.SyntaxEditor.DB2SQLAnalyzer = null;
			this.SyntaxEditor.DontDisplaySQLError = false;
			this.SyntaxEditor.ExpandInitially = false;
			this.SyntaxEditor.Font = new System.Drawing.Font("Arial", 8.25f);
			this.SyntaxEditor.IncludeConnectionXML = true;
			this.SyntaxEditor.Location = new System.Drawing.Point(4, 30);
			this.SyntaxEditor.Margin = new System.Windows.Forms.Padding(3, 3, 2, 3);
			this.SyntaxEditor.MasterModelDOM = null;
			this.SyntaxEditor.Mode = IBMVSCodeGenerator.CodeGeneratorMode.RuntimeMode;
			this.SyntaxEditor.ModelDOMXpath = null;
			this.SyntaxEditor.Name = "ibmvssqlDisplayerControl1";
			this.SyntaxEditor.OriginalMasterModelDOM = null;
			this.SyntaxEditor.ReadOnly = false;
			this.SyntaxEditor.Sectionlize = true;
			this.SyntaxEditor.Size = new System.Drawing.Size(614, 243);
			this.SyntaxEditor.SQLValidateButton = null;
			this.SyntaxEditor.TabIndex = 9;
			this.SyntaxEditor.UIManager = null;
			this.SyntaxEditor.Value = null;
			this.SyntaxEditor.XMLManagerRootTagName = "IBM_VS_WIDGET_MANAGER";
			this.SyntaxEditor.Load += new System.EventHandler(this.ibmvssqlDisplayerControl1_Load);
			// 
			// IBMVSSQLEditor
			// 
			this.Controls.Add(this.CheckSyntaxButton);
			this.Controls.Add(this.btnExecute);
			this.Controls.Add(this.SyntaxEditor);
			this.Name = "VSSQLEditor";
			this.Size = new System.Drawing.Size(620, 251);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		// Handler to initalize the editor

		public void InitializeEditor(string SQLtext)
		{
			SyntaxEditor.Initialize(SQLtext);
		}


		private void ibmvssqlDisplayerControl1_Load(object sender, EventArgs e)
		{

		}

		/// <summary>   
		/// Runs the SQL of the editor against the connection and stores the
		/// result in <c>Table</c>. Errors are shown in a message box.
		/// </summary>
		/// <returns>true if the query ran, false otherwise.</returns>
		public bool ExecuteQuery()
		{
			bool res = false;
			if (myConnection != null)
			{
				try
				{
					System.Data.DataTable mytbl = null;
					VSCommand mycmd;
					// The command text is the whole editor text as typed, with no trimming or
					// splitting.
					mycmd = myConnection.CreateCommand(this.SyntaxEditor.Text, CommandType.Text);
					// The rollback option is passed so that running the statement here does not
					// keep its changes.
					mytbl = mycmd.GetDataTable(VSTransactionOption.Rollback);
					// Table is replaced only on success; after a failure it still holds the
					// previous result, so callers should check the return value.
					this.Table = mytbl;
					res = true;
				}
				catch (IBM.Data.Tools.Provider.Common.VSCommandException ie)
				{
					System.Windows.Forms.MessageBox.Show(ie.Message, CNLS.loadString("DATA_VIEW_ERROR"));
				}
				catch (System.Exception se)
				{
					System.Windows.Forms.MessageBox.Show(se.Message, CNLS.loadString("DATA_VIEW_ERROR"));
				}
			}
			else
			{
				// This message is a literal and is not loaded through CNLS like the other texts.
				System.Windows.Forms.MessageBox.Show("Connection is null");
			}
			return res;
		}

		//Handler for the Execute SQL button

		private void this_ExecuteButtonClickHandler(Object sender, EventArgs e)
		{
			try
			{
				// Exceptions from the listeners are swallowed here, so a failing handler gives no
				// sign to the user.
				if(this.ButtonClicked != null)
					this.ButtonClicked(sender, e);
			}
			catch (System.Exception)
			{
			}
		}

		/// <summary>
		/// This method makes the sql text uneditable and disables the buttons.
		/// </summary>
		public void DisableEditing()
		{
			// Read-only is set on the inner widget, not on SyntaxEditor itself, whose ReadOnly
			// property stays unchanged.
			this.SyntaxEditor.db2IntellisenseEditorWidget.BackColor = System.Drawing.SystemColors.ButtonFace;
			this.SyntaxEditor.db2IntellisenseEditorWidget.ReadOnly = true;
			this.CheckSyntaxButton.Enabled = false;
			this.btnExecute.Enabled = false;
			// Menu items are chosen by position, so this assumes the editor's context menu has at
			// least seven items in a fixed order. Indexes 3 and 5 stay enabled.
			this.SyntaxEditor.ContextMenu.MenuItems[0].Enabled = false;
			this.SyntaxEditor.ContextMenu.MenuItems[1].Enabled = false;
			this.SyntaxEditor.ContextMenu.MenuItems[2].Enabled = false;
			this.SyntaxEditor.ContextMenu.MenuItems[4].Enabled = false;
			this.SyntaxEditor.ContextMenu.MenuItems[6].Enabled = false;
		}
		/// <summary>
		/// Check if the sql in the text box is valid
		/// </summary>
		/// <returns>true if query is valid. False otherwise.</returns>
		public bool ValidateSyntax()
		{
			bool res = false;
			// Blank or whitespace-only text returns false with no message and never reaches the
			// connection.
			if (this.SyntaxEditor.Text.Trim().Length == 0)
			{
				return false;
			}
			if (myConnection == null)
			{
				System.Windows.Forms.MessageBox.Show("Connection is null");
				return res;
			}
			try
			{
				VSCommand mycmd;
				mycmd = myConnection.CreateCommand(this.SyntaxEditor.Text, CommandType.Text);
				// Prepare only asks the server to compile the statement without running it, so a
				// syntax error shows as an exception without side effects.
				mycmd.DbCommandInst.Prepare();
				res = true;
				MessageBox.Show(this, CNLS.loadString("SQL_VALIDATION_SUCCESS"), CNLS.loadString("SQL_VALIDATION_SUCCESS_TITLE"),MessageBoxButtons.OK,MessageBoxIcon.Information);
			}
			catch (IBM.Data.Tools.Provider.Common.VSCommandException ie)
			{
				// The full error text goes to the output window while the message box shows only a
				// general notice.
				IBMVSDesigner.WriteOutput(CNLS.loadString("MSG_PASS_SYNTAX2") + "\r\n" + ie.Message);
				System.Windows.Forms.MessageBox.Show(CNLS.loadString("MSG_PASS_SYNTAX"), CNLS.loadString("DATA_VIEW_ERROR"));
			}
			catch (System.Exception se)
			{
				IBMVSDesigner.WriteOutput(CNLS.loadString("MSG_PASS_SYNTAX2") + "\r\n" + se.Message);
				System.Windows.Forms.MessageBox.Show(CNLS.loadString("MSG_PASS_SYNTAX"), CNLS.loadString("DATA_VIEW_ERROR"));
			}
			return res;

		}

		private void this_CheckSyntaxButtonClickHandler(Object sender, EventArgs e)
		{
			try
			{
				// The result is ignored and listeners are told even when validation fails.
				this.ValidateSyntax();
				if(this.ButtonClicked != null)
					this.ButtonClicked(sender, e);
			}
			catch (System.Exception)
			{
			}
		}
	}
}
