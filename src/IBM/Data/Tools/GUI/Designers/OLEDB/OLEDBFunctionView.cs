/*
 * Provides the designer view for an OLEDB table function. It holds three collapsible widgets for
 * the function name, the OLEDB provider and the options. It wires their events and moves values
 * between the designer's input object and those widgets. InitializeWidgets takes the connection
 * from the input node's parent DataConn. It enables choosing an existing OLEDB connection only
 * when that connection's server matches the local machine. The click and text handlers keep
 * SelectedConnectionString in step with the chosen connection source, and ToObject copies it into
 * an OLEDBFunction. Changing the connection clears the table or query chosen in the designer's
 * second view.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.ComponentModel;
using System.Net;
using IBM.Data.Tools.Utilities.Common;
using IBM.Data.Tools.Utilities.XML;
using IBM.Data.Tools.Widgets;
using IBM.Data.Tools.Provider.Common;
using System.Collections;
using IBM.Data.Tools.db2vcmui;
using IBM.Data.Tools.db2vcnui;
using IBM.Data.Tools.db2vcmui.gui;
using IBM.Data.Tools.db2vcmui.nongui.utilities;
using IBM.Data.Tools.IBMObjects;
using IBM.Data.Tools.GUI.Designers.OLEDB;

namespace IBM.Data.Tools.GUI.Designers.Oledb
{    
	/// <summary>
	/// Function view for a table function for OLEDB.
	/// </summary>
	public class OLEDBFunctionView : IBMVSDesignerView
	{
		/// <summary>
		/// Designer components
		/// </summary>
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Function Name Designer Widget
		/// </summary>
		private IBM.Data.Tools.Widgets.FunctionNameWidget ObjectNamesWidget;

		/// <summary>
		/// The table function designer that owns this view
		/// </summary>
		public OLEDBTableFunctionDesigner TableFunctionDesigner;

		/// <summary>
		/// The OLEDB provider widget that this view supports
		/// </summary>
		public IBM.Data.Tools.Widgets.OLEDBProviderWidget ProviderWidget;

		/// <summary>
		/// The Options widget that this view supports
		/// </summary>
		public IBM.Data.Tools.Widgets.OLEDBOptionsWidget OptionsWidget;

		/// <summary>
		/// Variable which holds value of new connection string 
		/// </summary>
		public string SelectedConnectionString;

		/// <summary>
		/// Variable which holds value of the previously chosen connection string
		/// </summary>
		public string LastConnectionString = "";
		private string newTableName = CNLS.loadString("DEFAULT_TABLE_NAME");
		/// <summary>
		/// Constructor
		/// </summary>
		public OLEDBFunctionView()
		{
			// Creates and lays out the three widgets; InitializeWidgets and the event handlers
			// depend on these fields being set here.
			this.InitializeComponent();

			// Activation moves focus to the function name box; deactivation always returns true
			// and does nothing else.
			this.OnDeActivateHandler += new IBMVSDesignerCore.ActivateDesignerEventHandler(OnDeactivateDesignerView);
			this.OnActivateHandler += new IBMVSDesignerCore.ActivateDesignerEventHandler(OnActivateDesignerView);
		}

        /// <summary>
        /// Initialize the Designer view.
        ///
        /// </summary>
        protected override void InitializeWidgets(IBMVSWidgetManager myManager, string ParameterMode)
        {
            int count = 0;
            string localMachine;
            string ipAddress;
            string hostName = "";
            string[] substring;
            int dx;

            IBM.Data.Tools.IBMObjects.DataConn dConn = null;
            // If the input object is not a ConnectionNode, or its parent is not a DataConn,
            // ProviderWidget.vsConn keeps whatever value it already had.
            IBM.Data.Tools.IBMObjects.ConnectionNode theTableObject = ParentDesigner.InputObject as IBM.Data.Tools.IBMObjects.ConnectionNode;

            if (theTableObject != null)
                dConn = theTableObject.Parent as IBM.Data.Tools.IBMObjects.DataConn;

            if (dConn != null)
                ProviderWidget.vsConn = dConn.VsConnInst;

            localMachine = "";
            hostName = "";
            ipAddress = "";
            substring = new string[4];
            dx = 0;

            // Splits the current connection string into four parts; only the fourth part is used
            // below, as a server that may be followed by a colon and a port.
            IdentifierFormatter.ParseConnectionString(ProviderWidget.vsConn.DbConnectionInst.ConnectionString,
                out substring[0], out substring[1], out substring[2], out substring[3]);

            // Fills localMachine with this machine's name and returns its addresses, which the
            // loop below compares against the server's host part.
            IPAddress[] addy = IdentifierFormatter.GetLocalAndHostAddresses((string[])null, out localMachine);
            // Resolves the local machine name to its full host name, so a server written as a
            // fully qualified name can also match.
            hostName = Dns.GetHostEntry(localMachine).HostName;
            // dx marks the first colon; with no colon it stays -1 and ipAddress stays empty.
            dx = substring[3].IndexOf(":");

            if (dx > -1)
            {
                ipAddress = substring[3].Substring(0, dx);
            }

            // Uses case-sensitive comparisons. A server with no port must match the local name or
            // "localhost" exactly; with a port, the part before the colon may also match the
            // resolved host name. For example, "localhost:50000" gives dx = 9 and ipAddress
            // "localhost", so this branch runs.
            if (substring[3].Equals(localMachine)
                || substring[3].Equals("localhost")
                || ipAddress.Equals(hostName)
                || ipAddress.Equals(localMachine)
                || ipAddress.Equals("localhost"))
            {
                ProviderWidget.rbtnSelOLEDBConn.Enabled = true;
                ProviderWidget.lblChooseExistingConn.Enabled = true;
                ProviderWidget.populateCombo();
            }
            else if (dx > -1)
            {
                for (count = 0; count < addy.Length; count++)
                {
                    if (ipAddress.Equals(addy[count].ToString()))
                    {
                        ProviderWidget.rbtnSelOLEDBConn.Enabled = true;
                        ProviderWidget.lblChooseExistingConn.Enabled = true;
                        ProviderWidget.populateCombo();
                    }
                }
            }
            
            // Initialize the Name Widget
            this.ObjectNamesWidget.Initialize(this, null);
            // Set after Initialize; InitializeComponent starts the provider and options widgets
            // collapsed, so this makes all three start expanded.
            this.ObjectNamesWidget.ExpandInitially = true;
            // Every edit to the name box is copied into the parent designer's input object.
            this.ObjectNamesWidget.txtObjectName.TextChanged += new EventHandler(txtObjectName_TextChanged);

			// Initialize the OLEDB provider widget
            this.ProviderWidget.Initialize(this, null);
            this.ProviderWidget.ExpandInitially = true;

			// Initialize the OLEDB options widget
            this.OptionsWidget.Initialize(this, null);
            this.OptionsWidget.ExpandInitially = true;

			// These handlers keep SelectedConnectionString in step with the text box and the combo
			// box, and run the connection test.
			this.ProviderWidget.txtSpecOLEDBCS.TextChanged += new EventHandler(txtSpecOLEDBCS_TextChanged);
			this.ProviderWidget.btnTestOLEDBConn.Click += new EventHandler(btnTestOLEDBConn_Click);
			this.ProviderWidget.comboChooseExistingConn.SelectedIndexChanged += new EventHandler(comboChooseExistingConn_SelectedIndexChanged);
			this.ProviderWidget.rbtnSelOLEDBConn.Click += new EventHandler(rbtnSelOLEDBConn_Click);
			this.ProviderWidget.rbtnSpecOLEDBCS.Click += new EventHandler(rbtnSpecOLEDBCS_Click);
            base.ToolbarActivateImage = DB2DesignerGraphics.GetTableFunctionViewImage();
        }

        /// <summary>
        /// Initialize the Designer view strings with date from NLS area.
        /// </summary>
        public override void NLSize()
        {
            // The title and the toolbar tooltip use the same localized string.
            DesignerTitle = CNLS.loadString("OLEDB_FN_VIEW");
            ToolbarActivateToolTip = CNLS.loadString("OLEDB_FN_VIEW");

            ObjectNamesWidget.NLSize();
            ProviderWidget.NLSize();
            OptionsWidget.NLSize();
        }

        /// <summary>
        /// Sets the accessibility information of the widgets.
        /// </summary>
        public override void ApplyAccessibility()
        {
            // Each widget sets its own accessibility data.
            ObjectNamesWidget.Accesselize();
            ProviderWidget.Accesselize();
            OptionsWidget.Accesselize();
        }

        /// <summary>
        /// Loads the schemas and the specific name from the designer's input object.
        /// </summary>
        protected override void OnLoadSections()
        {
            // TableFunctionDesigner stays null when the parent is another designer type; in that
            // case neither the schema list nor the specific name is loaded.
            TableFunctionDesigner = ParentDesigner as OLEDBTableFunctionDesigner;

            if (TableFunctionDesigner != null)
            {
                IBM.Data.Tools.IBMObjects.ConnectionNode theTableObject = ParentDesigner.InputObject as IBM.Data.Tools.IBMObjects.ConnectionNode;

                if (theTableObject != null)
                {
                    IBM.Data.Tools.IBMObjects.DataConn dConn = theTableObject.Parent as IBM.Data.Tools.IBMObjects.DataConn;

                    // The schema combo is filled only when the connection node hangs under a
                    // DataConn.
                    if (dConn != null)
                        ObjectNamesWidget.txtObjectSchema.PopulateTheSchemaComboBox(dConn.VsConnInst);

                    // The node's name is used as the starting specific name.
                    ObjectNamesWidget.ObjectSpecificName = theTableObject.Name;
                }
            }

            // Keyword used to look up F1 help for this view.
            F1HelpKeyword = "vs.ibmdb.dsgnr.tablefunction";
        }

        public override void ToXML()
        {
        }

        public void ReleaseState()
        {
        }

        protected override void Dispose(bool disposing)
        {
            // The view disposes its designer container only when called from Dispose(); the base
            // class handles the rest.
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Places the three widgets top to bottom at fixed points, all anchored on every side.
        /// Layout is suspended while their properties are set and resumed once at the end.
        /// </summary>
        private void InitializeComponent()
        {
			this.ObjectNamesWidget = new IBM.Data.Tools.Widgets.FunctionNameWidget();
			this.ProviderWidget = new IBM.Data.Tools.Widgets.OLEDBProviderWidget();
			this.OptionsWidget = new IBM.Data.Tools.Widgets.OLEDBOptionsWidget();
			this.SuspendLayout();

			//////////////////////
			// ObjectNamesWidget
			//////////////////////
			this.ObjectNamesWidget.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
				| System.Windows.Forms.AnchorStyles.Left)
				| System.Windows.Forms.AnchorStyles.Right));
			this.ObjectNamesWidget.AutoScroll = true;
			this.ObjectNamesWidget.AutoSize = true;
			this.ObjectNamesWidget.CodeGenerator = null;
			this.ObjectNamesWidget.CollapseExpandButton = null;
			this.ObjectNamesWidget.DataConnectionXML = null;
			this.ObjectNamesWidget.ExpandInitially = true;
			this.ObjectNamesWidget.IncludeConnectionXML = true;
			this.ObjectNamesWidget.Location = new System.Drawing.Point(51, 3);
			this.ObjectNamesWidget.MasterModelDOM = null;
			this.ObjectNamesWidget.Mode = IBM.Data.Tools.Widgets.IBMVSCodeGenerator.CodeGeneratorMode.Runtime;
			this.ObjectNamesWidget.ModelDOMXpath = null;
			this.ObjectNamesWidget.Name = "FunctionNameWidget1";
			this.ObjectNamesWidget.ObjectComment = "";
			this.ObjectNamesWidget.ObjectComment_Label = "";
			this.ObjectNamesWidget.ObjectName = "";
			this.ObjectNamesWidget.ObjectName_Label = "";
			this.ObjectNamesWidget.ObjectSchema = "";
			this.ObjectNamesWidget.ObjectSchema_Label = "";
			this.ObjectNamesWidget.ObjectSpecificName = "";
			this.ObjectNamesWidget.ObjectSpecificName_Label = "";
			this.ObjectNamesWidget.OriginalMasterModelDOM = null;
			this.ObjectNamesWidget.Sectionlize = true;
			this.ObjectNamesWidget.Size = new System.Drawing.Size(376, 112);
			this.ObjectNamesWidget.TabIndex = 0;
			this.ObjectNamesWidget.UIManager = null;
			this.ObjectNamesWidget.Value = null;
			this.ObjectNamesWidget.XMLManagerRootTagName = "OBJECT_NAME_WIDGET";
			//////////////////////
			// ProviderWidget
			//////////////////////
			this.ProviderWidget.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
				| System.Windows.Forms.AnchorStyles.Left)
				| System.Windows.Forms.AnchorStyles.Right));
			this.ProviderWidget.AutoSize = true;
			this.ProviderWidget.CodeGenerator = null;
			this.ProviderWidget.CollapseExpandButton = null;
			this.ProviderWidget.DataConnectionXML = null;
			this.ProviderWidget.ExpandInitially = false;
			this.ProviderWidget.IncludeConnectionXML = true;
			this.ProviderWidget.Location = new System.Drawing.Point(85, 126);
			this.ProviderWidget.MasterModelDOM = null;
			this.ProviderWidget.Mode = IBM.Data.Tools.Widgets.IBMVSCodeGenerator.CodeGeneratorMode.Runtime;
			this.ProviderWidget.ModelDOMXpath = null;
			this.ProviderWidget.Name = "OLEDBProviderWidget1";
			this.ProviderWidget.OriginalMasterModelDOM = null;
			this.ProviderWidget.Sectionlize = true;
			this.ProviderWidget.Size = new System.Drawing.Size(376, 246);
			this.ProviderWidget.TabIndex = 1;
			this.ProviderWidget.UIManager = null;
			this.ProviderWidget.Value = null;
			this.ProviderWidget.XMLManagerRootTagName = "IBM_VS_WIDGET_MANAGER";
			//////////////////////
			// OptionsWidget
			//////////////////////
			this.OptionsWidget.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
				| System.Windows.Forms.AnchorStyles.Left)
				| System.Windows.Forms.AnchorStyles.Right));
			this.OptionsWidget.AutoSize = true;
			this.OptionsWidget.CodeGenerator = null;
			this.OptionsWidget.CollapseExpandButton = null;
			this.OptionsWidget.DataConnectionXML = null;
			this.OptionsWidget.ExpandInitially = false;
			this.OptionsWidget.IncludeConnectionXML = true;
			this.OptionsWidget.Location = new System.Drawing.Point(92, 373);
			this.OptionsWidget.MasterModelDOM = null;
			this.OptionsWidget.Mode = IBM.Data.Tools.Widgets.IBMVSCodeGenerator.CodeGeneratorMode.Runtime;
			this.OptionsWidget.ModelDOMXpath = null;
			this.OptionsWidget.Name = "OLEDBOptionsWidget1";
			this.OptionsWidget.OriginalMasterModelDOM = null;
			this.OptionsWidget.Sectionlize = true;
			this.OptionsWidget.Size = new System.Drawing.Size(376, 258);
			this.OptionsWidget.TabIndex = 2;
			this.OptionsWidget.UIManager = null;
			this.OptionsWidget.Value = null;
			this.OptionsWidget.XMLManagerRootTagName = "IBM_VS_WIDGET_MANAGER";
			//////////////////////
			// OLEDBFunctionView
			//////////////////////
			this.Controls.Add(this.ObjectNamesWidget);
			this.Controls.Add(this.ProviderWidget);
			this.Controls.Add(this.OptionsWidget);
			this.Name = "OLEDBFunctionView";
			this.Size = new System.Drawing.Size(457, 522);
			this.Load += new System.EventHandler(this.OLEDBFunctionView_Load);
			this.ResumeLayout(false);
			this.PerformLayout();

        }

        private void OLEDBFunctionView_Load(object sender, System.EventArgs e)
        {
        }

        private void txtDescription_TextChanged(object sender, EventArgs e)
        {
        }

        public override void FromObject(IBM.Data.Tools.IBMObjects.Core anObject)
        {
            try
            {
                VSTrace.EnterIf(VSTrace.GetTraceSwitch(VSComponent.OLEDBFunctionView_CS).TraceInfo);

                // Any object that is not a ConnectionNode is ignored.
                IBM.Data.Tools.IBMObjects.ConnectionNode theObject = anObject as IBM.Data.Tools.IBMObjects.ConnectionNode;

                if (theObject == null)
                    return;

                object[] uDList = this.ParentDesigner.UserData;

                if (uDList != null)
                {
                    // A blank or whitespace-only name is replaced by the first entry of the
                    // designer's UserData. That entry must be a string, or the cast throws and the
                    // catch below only logs it.
                    if (theObject.Name == null || theObject.Name.Trim().Length == 0)
                    {
                        theObject.Name = (string)uDList[0];
                    }
                }

                anObject.Name = theObject.Name;
                ObjectNamesWidget.ObjectName = theObject.Name;
                // These casts require the node to also be a SchemaObject2 and a FunctionObject. If
                // one cast fails, the exception is logged, and the fields set before it keep their
                // new values.
                ObjectNamesWidget.ObjectSchema = ((IBM.Data.Tools.IBMObjects.SchemaObject2)theObject).ObjectSchema();
                ObjectNamesWidget.ObjectSpecificName = ((IBM.Data.Tools.IBMObjects.FunctionObject)theObject).FunctionSpecificName;
                ObjectNamesWidget.ObjectComment = theObject.Comment;
            }
            catch (System.Exception e)
            {
                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.OLEDBFunctionView_CS).TraceError, e.Message);
            }

            VSTrace.ExitIf(VSTrace.GetTraceSwitch(VSComponent.OLEDBFunctionView_CS).TraceInfo);
        }

        /// <summary>
        /// Writes the function's names, comment, connection string and options into it.
        /// </summary>
        public override void ToObject(IBM.Data.Tools.IBMObjects.Core anObject)
        {
            // Objects that are not an OLEDBFunction are left untouched.
            OLEDBFunction function = anObject as OLEDBFunction;
            if (function == null)
                return;
            function.Name = ObjectNamesWidget.ObjectName;
            function.Schema = ObjectNamesWidget.ObjectSchema;
            function.SpecificName = ObjectNamesWidget.ObjectSpecificName;
            function.Comment = ObjectNamesWidget.ObjectComment;
            // Holds whatever the last text, combo or radio-button event stored. It is null if none
            // of those events has fired.
            function.ConnectString = SelectedConnectionString;
            // The collating sequence flag is taken directly from the options check box.
            function.CollatingSequence = OptionsWidget.chkCollatingSequence.Checked;
        }

        /// <summary>
        ///  Disables the object name field
        /// </summary>
        private void DisableObjectNameField()
        {
            try
            {
                VSTrace.EnterIf(VSTrace.GetTraceSwitch(VSComponent.OLEDBFunctionView_CS).TraceInfo);
                // Turns off only the object name field of the name widget; any failure is logged.
                ObjectNamesWidget.EnableField(IBM.Data.Tools.Widgets.FunctionNameWidget.OBJECT_FIELDS.OBJECTNAME, false);
            }
            catch (System.Exception e)
            {
                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.OLEDBFunctionView_CS).TraceError, e.Message);
            }

            VSTrace.ExitIf(VSTrace.GetTraceSwitch(VSComponent.OLEDBFunctionView_CS).TraceInfo);
        }

        /// <summary>
        ///  Activate
        /// </summary>
        private bool OnActivateDesignerView(object sender, IBMVSDesignerActivateEventArgs e)
        {
            ObjectNamesWidget.txtObjectName.Focus();
            return true;
        }

        /// <summary>
        ///  DeActivate
        /// </summary>
        private bool OnDeactivateDesignerView(object sender, IBMVSDesignerActivateEventArgs e)
        {
            return true;
        }

        /// <summary>
        /// To check whether routine name entered by user is valid or not.
        /// return true, if valid routine name.
        /// return false, if an invalid name.
        /// Routine Name Rules:
        /// - DB2 rules
        /// - No SPACE
        /// Routine Name can contain
        /// - any chars from the DB2 SQL vocabulary
        /// - lowercase char a-z
        /// - uppercase char A-Z
        /// - digits 0-9
        /// - special chars _ @ #
        /// </summary>
        private bool IsValidTableName()
        {
            try
            {
                // An invalid name shows a message and returns false. If the validator throws, the
                // exception is logged and the method returns true.
                if (!db2vcxml.NameValidator.IsValidName(ObjectNamesWidget.ObjectName))
                {
                    MessageBox.Show(CNLS.loadString("TABCOLS_NO_TABLE_NAME"));
                    return false;
                }
            }
            catch (System.Exception e)
            {
                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.OLEDBFunctionView_CS).TraceError, e.Message);
            }

            return true;
        }

        /// <summary>
        /// To check whether routie name is valid.
        /// </summary>
        private void CheckForValidRoutineName(object sender, IBMVSDesignerActivateEventArgs e)
        {
            // Only writes a fixed trace line at the error level.
            VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.OLEDBFunctionView_CS).TraceError, "test");
        }

        /// <summary>
        /// Gets the list of schemas
        /// </summary>
        public ListBox BuildSchemaListBox()
        {
			// Builds a new, unattached ListBox with one schema name per entry, in the SortedList's
			// key order.
			ListBox aListBox = new ListBox();
			SortedList aList = this.ObjectNamesWidget.txtObjectSchema.ListOfSchemaObjects;
			for(int i=0; i<aList.Count; i++)
			{
				SchemaObject aSchema = aList.GetByIndex(i) as SchemaObject;
				aListBox.Items.Add(aSchema.Name);
			}

            return aListBox;
        }

        /// <summary>
        ///  Gets the tables in the connection
        /// </summary>
        public ArrayList GetTablesInConnection()
        {
            // Delegates to the provider widget's own table lookup.
            return ProviderWidget.GetTblsInConn();
        }

        public OLEDBDataView GetDataView()
        {
            try
            {
                VSTrace.EnterIf(VSTrace.GetTraceSwitch(VSComponent.OLEDBFunctionView_CS).TraceInfo);

                if (this.ParentDesigner != null)
                {
                    OLEDBDataView aDataView = null;

                    // The data view is expected at index 1 of the designer's views. Null is
                    // returned if there are fewer than two views, if that view is another type, or
                    // if an exception was logged.
                    if (this.ParentDesigner.ListOfDesignerViews.Count > 1)
                        aDataView = this.ParentDesigner.ListOfDesignerViews[1] as OLEDBDataView;

                    if (aDataView != null)
                        return aDataView;

                }
            }
            catch (System.Exception e)
            {
                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.OLEDBFunctionView_CS).TraceError, e.Message);
            }

            VSTrace.ExitIf(VSTrace.GetTraceSwitch(VSComponent.OLEDBFunctionView_CS).TraceInfo);

            return null;
        }
 
        private void txtSpecOLEDBCS_TextChanged(object sender, EventArgs e)
        {
            // The test button is enabled only while the typed connection string is non-empty. The
            // typed text becomes the selected connection either way.
            if (ProviderWidget.txtSpecOLEDBCS.Text.Length > 0)
            {
                ProviderWidget.btnTestOLEDBConn.Enabled = true;
            }
            else
            {
                ProviderWidget.btnTestOLEDBConn.Enabled = false;
            }

            SelectedConnectionString = ProviderWidget.txtSpecOLEDBCS.Text;
        }

        private void comboChooseExistingConn_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Picking an entry makes the combo text the selected connection string.
            SelectedConnectionString = ProviderWidget.comboChooseExistingConn.Text;
        }

        private void rbtnSelOLEDBConn_Click(object sender, EventArgs e)
        {
            // LastConnectionString starts as "", so the first click with a non-empty entry clears
            // the data view's selection. For example, with Last "" and combo "DSN=a", the
            // selection is cleared and Last becomes "DSN=a"; clicking again with "DSN=a" clears
            // nothing.
            SelectedConnectionString = ProviderWidget.comboChooseExistingConn.Text;

            if (LastConnectionString != null && SelectedConnectionString != null)
            {
                if (!LastConnectionString.Equals(SelectedConnectionString))
                {
                    GetDataView().selectedTableOrQuery = null;
                }

                LastConnectionString = SelectedConnectionString;
            }
        }

        private void rbtnSpecOLEDBCS_Click(object sender, EventArgs e)
        {
            // Same change check as the existing-connection button, but the value comes from the
            // typed connection string.
            SelectedConnectionString = ProviderWidget.txtSpecOLEDBCS.Text;

            if (LastConnectionString != null && SelectedConnectionString != null)
            {
                if (!LastConnectionString.Equals(SelectedConnectionString))
                {
                    GetDataView().selectedTableOrQuery = null;
                }

                LastConnectionString = SelectedConnectionString;
            }
        }

        private void btnTestOLEDBConn_Click(object sender, EventArgs e)
        {
            string cmdStr = null;
            int retResult = 0;
            VSCommand cmd;
            DataSet ds;

            // The test query runs over the provider widget's DB2 connection, so none can be made
            // without it.
            if (ProviderWidget.vsConn == null)
            {
                MessageBox.Show(this, CNLS.loadString("OLEDBPROVIDER_WGT_CONN_NULL"), CNLS.loadString("DB2_GENERAL_ERROR"));
                return;
            }

            // The connection string is placed inside the function call exactly as the widget
            // formats it.
            cmdStr = "VALUES OLEDBTESTCONNECT(" + ProviderWidget.GetConnString() + ")";

            try
            {
                cmd = ProviderWidget.vsConn.CreateCommand(cmdStr, CommandType.Text);

                // The first column of the first row is parsed as a base-10 integer. A value of 1
                // means success; any other value shows the wrong-file-path message.
                ds = cmd.GetDataSetBasic(true);
                retResult = Convert.ToInt32(ds.Tables[0].Rows[0][0].ToString(), 10);

                if (retResult == 1)
                {
                    MessageBox.Show(this, CNLS.loadString("TestConnectionSucceeded"), CNLS.loadString("OLEDB_FN_CONN_SUCCESS"));
                }
                else
                {
                    MessageBox.Show(this, CNLS.loadString("OLEDBPROVIDER_WGT_CONN_WRONGFILEPATH"), CNLS.loadString("DB2_GENERAL_ERROR"));
                }
            }
            catch (VSCommandException)
            {
                MessageBox.Show(this, CNLS.loadString("OLEDBPROVIDER_WGT_CONN_WRONGFILEPATH"), CNLS.loadString("DB2_GENERAL_ERROR"));
            }
        }

        private void txtObjectName_TextChanged(object sender, EventArgs e)
        {
            // Keeps the input object's name equal to the name box on every keystroke.
            this.ParentDesigner.InputObject.Name = ObjectNamesWidget.ObjectName;
        }
	}
}
