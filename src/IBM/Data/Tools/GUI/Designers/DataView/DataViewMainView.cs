/*
 * Runs a designer page that shows table or procedure data in an editable grid, with a filter
 * widget above it and a command-button strip below it. The constructor takes the grid and buttons
 * from the composite data view and connects the grid events and button clicks to handlers. Binary
 * cells open a blob editor that can replace the cell with the bytes of a chosen file. XML cell
 * content goes out to text or HTML viewers, and ShowXmlText and SyncSelectedColumn write edited
 * XML back only when it differs from the cell. While the shared XML window is visible, the grid's
 * current cell is locked so that write-back targets a fixed cell.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Data.Common;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.IO;
using System.Xml;
using C1.Win.C1FlexGrid;
using IBM.Data.DB2;
using IBM.Data.Tools.GUI.Designers;
using IBM.Data.Tools.Provider.Common;
using IBM.Data.Tools.Utilities.Common;
using IBM.Data.Tools.Widgets;
using IBM.Data.Tools.db2vcmui;


namespace IBM.Data.Tools.GUI.Designers.DataView
{	
	///
	/// This class encapsulates the DataView Page
	/// It defines the on-screen page design, page UI elements,
	/// associated page buttons and actions
	///
	public partial class DataViewMainView : IBMVSDesignerView
	{
		#region Private fields

		private bool featureSupported = false;
		private bool HasErrors = false;
		private IBM.Data.Tools.Provider.Common.VSCommand command;
		private System.Windows.Forms.SaveFileDialog saveFileDialog;
		private System.Windows.Forms.OpenFileDialog importFileDialog;
		/// <summary>
		/// Indices 2 and 3 are read together as the parts of a qualified name, used in error output
		/// and in viewer location strings.
		/// </summary>
		private object[] DesignerData;
        private MenuForm cellPopup = null;
        private ComplexToolWindow toolWindow = null;
		private bool cellEditingEnabled = false;
        private HtmlVisualizerForm xmlViewer = null;
		private VSDataAdapter dataAdapter = null;
		private DbDataAdapter dataAdapter2;
		private VSConnection connection;

        #endregion Private fields

        #region UI objects

        #region MDL Control Objects
        /// <summary>
        /// DataFilterWidget object
        /// </summary>
        public IBM.Data.Tools.Widgets.DataFilterWidget FilterWidget = null;
        /// <summary>
        /// Assigned from the composite data view right after InitializeComponent, so it is null
        /// until the constructor has run.
        /// </summary>
        private IBM.Data.Tools.Widgets.GridControlWidget gridControl = null;
        private IBM.Data.Tools.Widgets.VSDataView dataView = null;
		private IBM.Data.Tools.Widgets.CommandButtonWidget commandButtons = null;

		#endregion MDL Control Objects
#pragma warning disable 1591
        public bool HasPendingChanges = false;

        private System.Windows.Forms.ImageList imageList;

        private System.Windows.Forms.ContextMenuStrip contextMenu;
		/// <summary>
		/// Record the grid's current row and column when the XML text viewer is opened from the
		/// cell popup.
		/// </summary>
		private int savedRow, savedColumn;

        #endregion UI objects
        private System.Data.DataSet dataSet;

		#region Miscellaneous Window Handling Code

        [System.Runtime.InteropServices.DllImport("User32.dll")]
        private static extern bool SendMessage(IntPtr hWnd, uint Msg, uint wParam, uint lParam);
		
        #endregion Miscellaneous Window Handling Code
        private System.ComponentModel.IContainer components;

        #region Properties

        /// <summary>
        /// Convenience Property to allow all managers/listeners to
        /// add or remove Command button functionality 
        /// </summary>
        /// <value>CommandButtonWidget</value>
        public IBM.Data.Tools.Widgets.CommandButtonWidget ActionButtons
        {
            get
            {
                return commandButtons;
            }
        }
        #endregion
#pragma warning restore 1591


		/// <summary>
		/// Static helper that returns the system temporary folder path, including its trailing
		/// separator.
		/// </summary>
		public static string GetTempDirectory()
		{
			return System.IO.Path.GetTempPath();
		}


		#region Utilities


        /// <summary>
        /// Commits the pending edits in the grid to its bound data source.
        /// </summary>
        public void CommitGridEdits()
        {
            try
            {
                // The currency manager for the grid's data source and member owns the pending
                // edit; ending it pushes a half-typed cell value into the bound row before a save
                // reads the data.
                CurrencyManager cm = (CurrencyManager)this.BindingContext[gridControl.Grid.DataSource, gridControl.Grid.DataMember];
                cm.EndCurrentEdit();
            }
            catch (System.Exception exp)
            {
                // A failed commit is reported twice: once to the output pane with the object's
                // qualified name in brackets, and once in a message box without it.
                IBMVSDesigner.WriteOutput(IBM.Data.Tools.Utilities.Common.CNLS.loadString("DATA_VIEW_ERROR_SAVE_CAPTION") + "\n\r" + exp.Message 
                    + "[" + IBM.Data.Tools.db2vcmui.nongui.utilities.IdentifierFormatter.FormatQualifiedName(DesignerData[2].ToString(), DesignerData[3].ToString(), null) + "]");
                MessageBox.Show(IBM.Data.Tools.Utilities.Common.CNLS.loadString("DATA_VIEW_ERROR_SAVE_CAPTION")+ "\n\r" + exp.Message, IBM.Data.Tools.Utilities.Common.CNLS.loadString("DATA_VIEW_ERROR_SAVE_CAPTION"));
            }
        }//CommitGridEdits
		
		///
		///Set focus inside widget
		///
		public void FocusFilter()
		{
			FilterWidget.ExpandInitially = true;
			FilterWidget.FilterGrid.SetFocus();
			FilterWidget.FilterGrid.Grid.Focus();
			// Sets column 1 and then column 2 before fixing row 1, so the filter grid's cursor
			// ends at row 1, column 2, and focus finally rests on the Apply button.
			FilterWidget.FilterGrid.Grid.Col = 1;
			FilterWidget.FilterGrid.Grid.Col = 2;
			FilterWidget.FilterGrid.Grid.Row = 1;
			FilterWidget.ApplyButtonControl.Focus();
		}//FocusFilter
		
		#endregion Utilities

#region Load Data methods
		
		/// <summary>
		/// Asks for the procedure run options, runs the procedure and
		/// shows its result in the grid.
		/// </summary>
		private void RunProcedureOptions()
		{
			try
			{
                object[] oa = null;
                oa = ParentDesigner.UserData;
                // The user data array is read by position: index 6 is the connection, index 2 the
                // schema, and indices 7 and 8 are passed straight to the run-options dialog.
                IBM.Data.Tools.Provider.Common.VSConnection d_conn = oa[6] as VSConnection;
                string aschemaName = oa[2] as string;

                ProcedureRunOptionsDlg inputDlg = new ProcedureRunOptionsDlg(ProcParamDataView.MODE.EXECUTE, d_conn, aschemaName, oa[7] as string, oa[8] as string);

                ProcParamDataView inputTbl = inputDlg.ProcedureRuntOptionWidget;
                inputDlg.ShowDialog();
				if (inputDlg.DialogResult ==  DialogResult.Cancel)
					return;

                // A null result is turned into an empty table, so a procedure that returns nothing
                // clears the grid instead of leaving old rows.
                object result = inputTbl.Result;

                if (result == null)
                {
                    result = new DataTable();
                }

                // Matches the exact type name, so only a plain DataTable takes this path; any
                // other object goes to the DataSet cast and returns silently if that cast yields
                // null.
                if (result.GetType().Name.Equals("DataTable"))
                {
                    System.Data.DataTable resultCache = result as System.Data.DataTable;
                    gridControl.DataSource = resultCache;
                    gridControl.Grid.ExtendLastCol = false;
                    gridControl.Grid.Refresh();
                    gridControl.SetFocus();
                    return;
                }

                System.Data.DataSet ds = result as System.Data.DataSet;
                if (ds == null)
                    return;

                // Two or more result sets cannot share one grid, so the filter is disabled and
                // each table goes to its own section, labelled with user data indices 2 and 3.
                if (ds.Tables.Count >= 2)
                {
                    FilterWidget.Disable();
                    this.SetupMultipleResultSections(ds, oa[2].ToString(), oa[3].ToString());
                    return;
                }

                // A DataSet with exactly one table is shown in the main grid; with zero tables
                // this indexer throws, and the catch below reports the error.
                gridControl.DataSource = ds.Tables[0];
                gridControl.Grid.ExtendLastCol = false;
                gridControl.Grid.Refresh();
                gridControl.SetFocus();
            }
            catch (System.Exception e)
            {
                MessageBox.Show(e.Message, IBM.Data.Tools.Utilities.Common.CNLS.loadString("DATA_VIEW_ERROR_CAPTION"));
                IBMVSDesigner.WriteOutput(IBM.Data.Tools.Utilities.Common.CNLS.loadString("DATA_VIEW_ERROR_CAPTION") + ":" + e.Message);
            }
        }//RunProcedureOptions

		private void OnDeleteClicked()
		{
		}

        #endregion

        #region Constructor
        ///
        /// Constructor
        /// 
        /// Constructor for the IBM DataView package 
        /// 
        public DataViewMainView()
        {
            //Components utilities
            InitializeComponent();
            // The grid and the button strip belong to the data view built by InitializeComponent,
            // so these assignments must follow it and precede any use of either field.
            gridControl = dataView.DataGrid;
            commandButtons = dataView.CommandButtons;

            // Entry trace for function id 103; the matching exit and return-code traces at the end
            // run only when construction succeeds.
            IBM.Data.Tools.Utilities.Common.VSTrace.EnterIf(VSTrace.GetTraceSwitch(IBM.Data.Tools.Utilities.Common.VSComponent.DataView).TraceInfo);
            IBM.Data.Tools.Utilities.Common.VsaiDB2Trace.FncEntry(103);

            try
            {

                // Registers for designer close so an open XML window can be shut along with the
                // page.
                base.OnCloseHandler += new IBMVSDesignerCore.CloseDesignerEventHandler(OnDesignerClosing);

                ExpandInitially = true;

                // Enable cursor for grid control
                gridControl.Grid.ShowCursor = true;

                // Default selection mode
                gridControl.Grid.SelectionMode = SelectionModeEnum.Default;

                // Set grid to allow add rows
                gridControl.Grid.AllowAddNew = true;

                // Set grid to allow delete rows
                gridControl.Grid.AllowDelete = true;

                gridControl.Grid.ExtendLastCol = false;

                // Set button event handlers on grid bottom command widget
                commandButtons.ButtonRefreshClicked +=
                    new CommandButtonWidget.ButtonRefreshClickedEventHandler(HandleRefreshRequest);
                // Delete, cancel and update go to the row-level handlers, while the import and
                // export buttons are routed to OnAnalyze and OnFinish.
                commandButtons.ButtonDelClicked +=
                    new CommandButtonWidget.ButtonDeleteClickedEventHandler(DeleteSelectedRows);
                commandButtons.ButtonCancelClicked +=
                    new CommandButtonWidget.ButtonCancelClickedEventHandler(CancelChanges);
                commandButtons.ButtonUpdateClicked +=
                    new CommandButtonWidget.ButtonUpdateClickedEventHandler(HandleDesignerSave);
                commandButtons.ButtonImportClicked +=
                    new CommandButtonWidget.ButtonImportClickedEventHandler(OnAnalyze);
                commandButtons.ButtonExportClicked +=
                    new CommandButtonWidget.ButtonExportClickedEventHandler(OnFinish);

				gridControl.Grid.EnterCell +=new EventHandler(UpdateRecordLabel);
				gridControl.Grid.CellButtonClick +=new RowColEventHandler(OnCellButtonClick);
				// The enter-cell, cell-button and validate-edit handlers wire the record label,
				// the binary and XML cell editors and edit validation into the grid.
				gridControl.Grid.ValidateEdit +=new ValidateEditEventHandler(OnValidateEdit);
                // Keeps one row frozen, and gives the Frozen style the window background so that
                // row is not shaded differently from the others.
                gridControl.Grid.Rows.Frozen = 1;
                CellStyle frozenStyle = gridControl.Grid.Styles["Frozen"];
                if (frozenStyle != null)
                    frozenStyle.BackColor = System.Drawing.SystemColors.Window;

                // Lets OnBeforeRowColChange veto cursor moves while the XML window is open.
                gridControl.Grid.BeforeRowColChange += new RangeEventHandler(OnBeforeRowColChange);
            }
            catch (System.Exception exc)
            {
                IBM.Data.Tools.Utilities.Common.VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(IBM.Data.Tools.Utilities.Common.VSComponent.ASDesigner).TraceError, "InitializeTheChildren: this.ParentDesigner.UserData is null");
                // The real exception's stack trace goes only to the trace output; the caller
                // receives a new exception with a fixed message and no inner exception.
                IBM.Data.Tools.Utilities.Common.VsaiDB2Trace.FncData(103, 1, exc.StackTrace);
                throw new System.Exception("InitializeTheChildren: this.ParentDesigner.UserData is null");
            }

            IBM.Data.Tools.Utilities.Common.VSTrace.ExitIf(VSTrace.GetTraceSwitch(IBM.Data.Tools.Utilities.Common.VSComponent.DataView).TraceInfo);
            IBM.Data.Tools.Utilities.Common.VsaiDB2Trace.FncRetcode(103, 0);
        }

		#endregion Constructor

		#region Startup

        private string columnName = "";
        #endregion Startup

        #region Event handling page buttons
		
		private void OnDesignerClosing(object source, IBMVSDesignerCloseEventArgs args)
		{
            try
            {
                // The shared XML window is closed only when this page has a tool window set; any
                // error is swallowed so the designer still closes.
                if (toolWindow != null)
                {
                    IBMDesFMPkg.CloseXMLWindow();
                }
            }
            catch
            {
            }

		}//OnDesignerClosing

        private void OnBeforeRowColChange(object sender, C1.Win.C1FlexGrid.RangeEventArgs e)
        {
            if (IBMDesFMPkg.XMLWindow == null)
                return;
            if (IBMDesFMPkg.XMLWindow.Visible == false)
                return;
            // Cancelling the move keeps the current cell fixed while the XML window is visible, so
            // text edited there stays tied to the cell it came from.
            e.Cancel = true;
        }

		#endregion Event handling page buttons

		#region Cell editors

		private void RefreshScriptView()
		{
		    XmlDocument doc = null;
		    try
		    {
		        // Any earlier viewer is closed and dropped first, so at most one script view from
		        // this page is open at a time.
		        if (xmlViewer != null)
		            xmlViewer.Close();

		        xmlViewer = null;
		        doc = LoadCellXmlDocument();
		        if (doc == null)
		            return;
		        // A new viewer is opened only when the cell holds XML with non-empty content; an
		        // empty or unloadable cell just leaves the old viewer closed.
		        if (doc.InnerXml.Length == 0)
		            return;

		        xmlViewer = new HtmlVisualizerForm();
		        xmlViewer.SourceDocument = doc;
		        this.ShowTransformedXml(xmlViewer);
		    }
		    catch (System.Exception e)
		    {
		        MessageBox.Show(e.Message, "Script View");
		    }
		}

        private void OnCellButtonClick(object sender, RowColEventArgs e)
        {
            try
            {
                // Only columns whose UserData is the string binary get the blob editor. Other
                // columns return here. The menu code after the catch runs only when something in
                // this try throws, such as a column whose UserData is null.
                if (gridControl.Grid.Cols[e.Col].UserData.ToString() != "binary")
                    return;

                BlobVisualizerForm blobEditor = new BlobVisualizerForm();
                try
                {
                    // The value is read from the grid cell itself, so the row shown after a sort is
                    // the row used, as it is when the new data is written back below.
                    blobEditor.BlobData = gridControl.Grid[e.Row, e.Col] as byte[];
                }
                catch
                {
                    //do nothing
                }
                if (blobEditor.BlobData == null)
                {
                    // With no bytes in the cell there is nothing to interpret, so the type
                    // selector is disabled.
                    blobEditor.TypeComboBox.Enabled = false;
                }

                blobEditor.StartPosition = FormStartPosition.Manual;
                Rectangle r1 = gridControl.Grid.GetCellRect(e.Row, e.Col, true);
                r1 = gridControl.Grid.RectangleToScreen(r1);
                // Right-aligns the editor under the cell: for a cell whose right edge is at screen
                // x 500 and an editor 300 wide, the editor's left edge is at 200, just below the
                // cell's bottom.
                blobEditor.Location = new Point(r1.Right - blobEditor.Width, r1.Bottom);
                blobEditor.Cancelled = false;
                blobEditor.FileName = "";
                blobEditor.ShowDialog(this);

                if (blobEditor.Cancelled)
                    return;

                //For lob file
                if (blobEditor.FileName.Length == 0)
                    return;

                string strNewFileName;
                strNewFileName = blobEditor.FileName;
                if (strNewFileName.Trim().Length <= 0)
                {
                    return;
                }

                byte[] binDataBuff = null;

                // The whole file is read into a buffer sized to its length and stored in the cell
                // as a byte array; a missing or locked file throws into the catch below.
                FileStream fs = new FileStream(strNewFileName, FileMode.Open, FileAccess.Read);
                binDataBuff  = new byte[fs.Length];
                fs.Read(binDataBuff, 0, binDataBuff.Length);
                fs.Close();

                gridControl.Grid[e.Row, e.Col] = binDataBuff;
                return;
            }
            catch
            {
            }

            // With cell editing enabled, a button click reopens the script view instead of showing
            // the menu.
            if (cellEditingEnabled)
            {
                RefreshScriptView();
                return;
            }

            // A second click while the popup is visible closes it, so the cell button acts as a
            // toggle.
            if (cellPopup != null && cellPopup.Visible)
            {
                cellPopup.Close();
                return;
            }

            cellPopup = new MenuForm();
            cellPopup.StartPosition = FormStartPosition.Manual;
            System.Drawing.Rectangle rect = gridControl.Grid.GetCellRect(e.Row, e.Col, true);
            rect = gridControl.Grid.RectangleToScreen(rect);
            cellPopup.Location = new Point(rect.Right + 200, rect.Bottom + 200);
            Point p = new Point(rect.Left, rect.Bottom);

            contextMenu = new ContextMenuStrip();
            ToolStripMenuItem xmlItem = new ToolStripMenuItem();
            ToolStripMenuItem htmlItem = new ToolStripMenuItem();
            ToolStripMenuItem clearItem = new ToolStripMenuItem();
            xmlItem.Click += new EventHandler(OnXmlDesignClick);
            htmlItem.Click += new EventHandler(OnHtmlVisualizeClick);
            clearItem.Click += new EventHandler(OnClearDataClick);
            xmlItem.Text = IBM.Data.Tools.Utilities.Common.CNLS.loadString("XML_DES");
            htmlItem.Text = IBM.Data.Tools.Utilities.Common.CNLS.loadString("HTML_VIS");
            clearItem.Text = IBM.Data.Tools.Utilities.Common.CNLS.loadString("CLEAR_DATA");
            contextMenu.Items.AddRange(new ToolStripItem[] { xmlItem, htmlItem, clearItem });
            contextMenu.Left = rect.Left + 100;
            contextMenu.Top = rect.Bottom + 200;
            // ContextMenuStrip.Show takes screen coordinates, so the menu opens at the cell's
            // bottom-left corner.
            contextMenu.Show(p);
        }

        private void OnClearDataClick(object sender, EventArgs e)
        {
            // Passing null to the viewer method is how the clear-data menu item is handled.
            this.ShowTransformedXml(null);
        }

        private void OnHtmlVisualizeClick(object sender, EventArgs e)
        {
            HtmlVisualizerForm htmlViewer = new HtmlVisualizerForm();
            XmlDocument doc = LoadCellXmlDocument();
            // A cell without loadable XML still opens the viewer, with an empty document.
            if (doc == null)
            {
                doc = new XmlDocument();
            }

            htmlViewer.SourceDocument = doc;
            // The location shown in the viewer is schema.table.column, built from user data
            // indices 2 and 3 and the current column's caption, each part formatted as an
            // identifier.
            htmlViewer.SourceDocumentLocation = IBM.Data.Tools.Utilities.Common.SQLIdentifierFormatter.FormatModelIdentifier(DesignerData[2].ToString()) + "."
                + IBM.Data.Tools.db2vcmui.nongui.utilities.IdentifierFormatter.FormatIdentifier(DesignerData[3].ToString()) + "."
                + IBM.Data.Tools.db2vcmui.nongui.utilities.IdentifierFormatter.FormatIdentifier(gridControl.Grid.Cols[gridControl.Grid.Col].Caption);
            this.ShowTransformedXml(htmlViewer);
        }

        private void OnXmlDesignClick(object sender, EventArgs e)
        {
            savedRow = gridControl.Grid.Row;
            savedColumn = gridControl.Grid.Col;
            TextVisualizerForm textViewer = new TextVisualizerForm();
            XmlDocument doc = LoadCellXmlDocument();
            if (doc == null)
            {
                doc = new XmlDocument();
            }

            textViewer.SourceDocument = doc;
            textViewer.SourceDocumentLocation = IBM.Data.Tools.Utilities.Common.SQLIdentifierFormatter.FormatModelIdentifier(DesignerData[2].ToString()) + "."
                + IBM.Data.Tools.db2vcmui.nongui.utilities.IdentifierFormatter.FormatIdentifier(DesignerData[3].ToString()) + "."
                + IBM.Data.Tools.db2vcmui.nongui.utilities.IdentifierFormatter.FormatIdentifier(gridControl.Grid.Cols[gridControl.Grid.Col].Caption);
            this.ShowTransformedXml(textViewer);
        }

        /// <summary>
        /// Parses text edited outside the grid and writes it to the cell when it differs. Null or
        /// empty text is ignored, and unparsable text shows the parser message and leaves the cell
        /// as it was.
        /// </summary>
        public void ShowXmlText(string xml)
        {
            XmlDocument doc1 = null;
            XmlDocument doc2 = null;

            if (xml == null)
            {
                return;
            }
            if (xml.Length == 0)
            {
                return;
            }

            try
            {
                doc1 = new XmlDocument();
                // Whitespace is preserved and external resolution is turned off, so the InnerXml
                // comparison below sees the text as typed, and loading never fetches outside
                // resources.
                doc1.PreserveWhitespace = true;
                doc1.XmlResolver = null;
                doc1.LoadXml(xml);
            }
            catch (System.Exception e)
            {
                MessageBox.Show(e.Message, "Error");
                return;
            }

            doc2 = LoadCellXmlDocument();
            // Writing only on a difference keeps an unchanged document from being written back:
            // text that round-trips to the same InnerXml as the cell is dropped.
            if (doc2.InnerXml == doc1.InnerXml)
                return;
            SetCellValue(doc1.InnerXml);
        }

        public void SyncSelectedColumn()
        {
            // The XML view is expected at index 1 of the parent's view list; if that slot holds
            // another view type, nothing is synchronised.
            DataViewXmlView xmlView = ParentDesigner.ListOfDesignerViews[1] as DataViewXmlView;

            if (xmlView == null)
            {
                return;
            }
            if (xmlView.columnName.Length == 0)
            {
                return;
            }

            gridControl.Grid.Cols[xmlView.columnName].Selected = true;
            try
            {
                // SafeIndex converts the named column to a grid column index; if that fails the
                // cursor stays where it is, but the column was already marked selected above.
                gridControl.Grid.Col = gridControl.Grid.Cols[xmlView.columnName].SafeIndex;
            }
            catch
            {
            }
            gridControl.Grid.Row = gridControl.Grid.Row;

            XmlDocument doc2 = new XmlDocument();
            doc2.PreserveWhitespace = true;
            doc2.XmlResolver = null;
            // The XML view's initial text is parsed with the same settings as ShowXmlText, so both
            // comparisons treat whitespace alike.
            doc2.LoadXml(xmlView.initialText);
            XmlDocument doc1 = LoadCellXmlDocument();
            if (doc1.InnerXml == doc2.InnerXml)
            {
                return;
            }
            SetCellValue(doc2.InnerXml);
        }

		#endregion Cell editors

        #region non-public functions

		/// <summary>
		/// Fills the filter widget's validation list from the
		/// designer's column table.
		/// </summary>
		private void LoadValidationColumns()
		{
			object[] userData = ParentDesigner.UserData;
			// User data shorter than nine entries has no column table at index 8, so the filter
			// gets no validation list.
			if (userData.Length < 9)
				return;

			DataTable validationTable = userData[8] as DataTable;
			SortedList validationList = new SortedList();
			if (validationTable == null)
				return;

			foreach (DataRow row in validationTable.Rows)
			{
				// Keys and values are both column 0 and column 1 joined by a dot, for example a
				// row holding ORDERS and ID gives ORDERS.ID; SortedList.Add throws if two rows
				// produce the same key.
				validationList.Add(row[0] + "." + row[1], row[0] + "." + row[1]);
			}
			// The extra entry maps the key empty to an empty string; every key built from a row
			// contains a dot, so it cannot clash with them.
			validationList.Add("empty", "");
			FilterWidget.PopulateValidationList(validationList);
			// The filter keeps the raw table as well as the sorted list built from it.
			FilterWidget.XSRS = validationTable;
		}

		#endregion non-public functions
	} 
}
