/*
 * Hosts the mapping diagram (mappingWidget) above a property grid and keeps the grid in step with
 * the diagram. Activating an arrow or selecting a tree node pushes that object into the grid, and
 * deleting an arrow or table clears it. OnLoadSections passes the connection and default schema
 * from the parent designer's UserData into the widget, then starts the widget's tool_init. The
 * designer's ExecuteScript calls LoadConnectionData, which runs the registration dialog and copies
 * the registered names into the widget. The designer's Import button later reads those names from
 * the widget.
 */
using System;
using System.Runtime.InteropServices; 
using System.Drawing;
using System.ComponentModel;
using System.Collections;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Schema;

using IBM.Data.Tools.GUI.Designers.XMLSchema;
using IBM.Data.Tools.Widgets;
using IBM.Data.Tools.IBMObjects;
using IBM.Data.Tools.Provider.Common;
using IBM.Data.Tools.Utilities.Common;
using IBM.Data.Tools.Common;
using IBM.Data.Tools.GUI.Designers;

using EnvDTE;

using System.IO;

namespace IBM.Data.Tools.GUI.Designers.AnnotatedXMLSchema {
	/// <summary>
	/// Main view: the mapping diagram sits on top and the property grid for the selected arrow or
	/// node sits below. UserData is read by index: [1] is the VSConnection, [2] the DTE, [3] the
	/// default schema.
	/// </summary>
	public class AnnotatedXSRMainView : IBMVSDesignerView {

	                /// <summary>
	                /// Reparents a native window into this control.
	                /// </summary>
	                [DllImport("user32", CharSet = CharSet.Ansi)]
			public static extern int SetParent(IntPtr hWndChild, IntPtr hWndNewParent);

		public IBMVSCodeGenerator.CodeGeneratorMode GeneratorMode = IBMVSCodeGenerator.CodeGeneratorMode.SP;
		public string TagText = "";
		/// <summary>
		/// Stays empty unless OnLoadSections finds a parent DataConn; it then holds the InnerXml of
		/// the document built from that connection.
		/// </summary>
		private string currentPackageName = "";
		private IBM.Data.Tools.Widgets.PropertyControlWidget propertycontrol;
		/// <summary>
		/// Internal because the designer's Import toolbar handler reads currentSchemaName and
		/// currentXSRName from this widget.
		/// </summary>
		internal GraphGenerator mappingWidget;
		/// <summary>
		/// Set by tool_init to the new XML Schema document window; view_close closes it only when
		/// this is non-null.
		/// </summary>
		private EnvDTE.Window activeWindow;
		private EnvDTE._DTE environmentDTE;
		private bool disposed = false;

		/// <summary>
		/// InitializeComponent must run first, because it creates both widgets that the following
		/// lines dereference.
		/// </summary>
		public AnnotatedXSRMainView() 
		{
			InitializeComponent();
			propertycontrol.TitleCaption = CNLS.loadString("AXSM_LINK_PROPS");
			mappingWidget.TitleCaption  = CNLS.loadString("AXSM_LINK_EDITOR");


			// These override the false values set in InitializeComponent, so both sections start
			// expanded.
			mappingWidget.ExpandInitially = true;
			propertycontrol.ExpandInitially = true;
			
			//subscribe event handlers for arrows
			mappingWidget.flowChart.ArrowClicked += new MindFusion.FlowChartX.ArrowMouseEvent(ArrowClickedHandler);
			// Activating an arrow, not clicking it, is what drives the property grid; the click
			// handler does nothing.
			mappingWidget.flowChart.ArrowActivated += new MindFusion.FlowChartX.ArrowEvent(ArrowActiveChanged);
			// tree node selection
			mappingWidget.AfterNodeSelect += new IBM.Data.Tools.GUI.Designers.AnnotatedXMLSchema.GraphGenerator.AfterSelectHandler(tree_AfterSelect);
			// coordinates call back
			this.Scroll +=new ScrollEventHandler(AnnotatedXSRMainView_Scroll);
			// Both deletions clear the grid so it doesn't keep showing the properties of an object
			// that is gone.
			this.mappingWidget.flowChart.ArrowDeleted += new MindFusion.FlowChartX.ArrowEvent(ArrowDeletedHandler);
			this.mappingWidget.flowChart.TableDeleted += new MindFusion.FlowChartX.TableEvent(TableDeletedHandler); 

		}

		
		private void TableDeletedHandler(object sender, MindFusion.FlowChartX.TableEventArgs e)
		{
			// Any exception from clearing the grid is swallowed, so the chart's delete event
			// finishes regardless.
			try
			{
				propertycontrol.PropertyClass = null;
			}
			catch
			{
			}
		}
		private void ArrowDeletedHandler(object sender, MindFusion.FlowChartX.ArrowEventArgs e)
		{
			try
			{
				propertycontrol.PropertyClass = null;
			}
			catch
			{
			}
		}
		private void ArrowClickedHandler(object sender, MindFusion.FlowChartX.ArrowMouseArgs e)
		{
		}
		
		private void ArrowActiveChanged(object sender, MindFusion.FlowChartX.ArrowEventArgs e)
		{
			try
			{
				// An arrow's Tag is expected to be an ArrayList holding [TreeNode, ArrowTag].
				// Other tags return here, and a list that is too short throws into the empty
				// catch.
				System.Collections.ArrayList currentTag = e.Arrow.Tag as ArrayList;
				if(currentTag == null)
					return;
				// If slot 0 isn't a TreeNode, the tree selection is left as it was, but the grid
				// is still set from slot 1, which may be null.
				System.Windows.Forms.TreeNode temp = currentTag[0] as TreeNode;
				if(temp != null)
					mappingWidget.tree.SelectedNode = temp;
				ArrowTag at = currentTag[1] as ArrowTag;
				propertycontrol.PropertyClass = at;
			}
			catch{}
		}
				
		
		private void AnnotatedXSRMainView_Scroll(object sender, ScrollEventArgs e)
		{
			// Scrolling moves the child controls, so the widget recomputes its coordinates.
			mappingWidget.setCoordinates();
		}
		// sees the event handler from mappingWidget.
		private void tree_AfterSelect(object sender, TreeViewEventArgs e)
		{
		    // Only nodes tagged with an ArrowTag change the grid. The schema object is wrapped in
		    // ObjectLocked so the grid shows it read-only and expanded.
		    ArrowTag at  = e.Node.Tag as IBM.Data.Tools.GUI.Designers.AnnotatedXMLSchema.ArrowTag;
		    if(at == null)
		        return;
		    XmlSchemaObject xso = at.currentXSRObject;
			ObjectLocked ol = new ObjectLocked(xso);
			propertycontrol.PropertyClass = ol;
			propertycontrol.PropertyGrid.SelectedGridItem.Expanded = true;
		}
		
		/// <summary>
		/// For a combined key, ToString lists the key code first. For example, Control|G gives "G,
		/// Control", which is upper-cased to "G, CONTROL", and the text before the comma, "G", is
		/// returned. A single key such as G has no comma, so the result is null.
		/// </summary>
		private string convertKeyToString(Keys key)
		{
			// Because the values of this enumeration are the combinations of Shift, Ctrl and Alt values
			// with a key code, get code of key 
			string str = key.ToString().Trim().ToUpper();

			int comapPos = str.IndexOf(",");

			if (comapPos < 0)
				return null;

			return str.Substring(0, comapPos);
		}
		

		#region Component Designer generated code
		/// <summary>
		/// Layout: the diagram sits at (3,3) with size 434x357, and the property grid sits below it
		/// at y=366 with height 89, inside a 440x458 view.
		/// </summary>
		private void InitializeComponent() 
		{
			this.propertycontrol = new IBM.Data.Tools.Widgets.PropertyControlWidget();
			this.mappingWidget = new GraphGenerator();

			this.SuspendLayout();
			
			// 
			// propertycontrol
			// 
			this.propertycontrol.CodeGenerator = null;
			this.propertycontrol.CollapseExpandButton = null;
			this.propertycontrol.DataConnectionXML = null;
			this.propertycontrol.ExpandInitially = false;
			this.propertycontrol.IncludeConnectionXML = true;
			this.propertycontrol.Location = new System.Drawing.Point(0, 366);
			this.propertycontrol.MasterModelDOM = null;
			this.propertycontrol.Mode = IBMVSCodeGenerator.CodeGeneratorMode.SP;
			this.propertycontrol.ModelDOMXpath = null;
			this.propertycontrol.Name = "linkprop";
			this.propertycontrol.OriginalMasterModelDOM = null;
			this.propertycontrol.PropertyClass = null;
			this.propertycontrol.Sectionlize = true;
			this.propertycontrol.Size = new System.Drawing.Size(368, 89);
			this.propertycontrol.TabIndex = 1;
			this.propertycontrol.UIManager = null;
			this.propertycontrol.Value = null;
			this.propertycontrol.XMLManagerRootTagName = "IBM_VS_WIDGET_MANAGER";

			// 
			// mappingWidget
			// 
			mappingWidget.CodeGenerator = null;
			mappingWidget.CollapseExpandButton = null;
			mappingWidget.DataConnectionXML = null;
			mappingWidget.ExpandInitially = false;
			mappingWidget.IncludeConnectionXML = true;
			mappingWidget.Location = new System.Drawing.Point(3, 3);
			mappingWidget.MasterModelDOM = null;
			mappingWidget.Mode = IBMVSCodeGenerator.CodeGeneratorMode.SP;
			mappingWidget.ModelDOMXpath = null;
			mappingWidget.Name = "mappingXSD1";
			mappingWidget.OriginalMasterModelDOM = null;
			mappingWidget.Sectionlize = true;
			mappingWidget.Size = new System.Drawing.Size(434, 357);
			mappingWidget.TabIndex = 0;
			mappingWidget.UIManager = null;
			mappingWidget.Value = null;
			mappingWidget.XMLManagerRootTagName = "IBM_VS_WIDGET_MANAGER";

			//
			// this
			// 
			this.Controls.Add(this.mappingWidget);
			this.Controls.Add(this.propertycontrol);
			this.Name = "AnnotatedXSRMainView";
			this.Size = new System.Drawing.Size(440, 458);
			this.ResumeLayout(false);
		}
		#endregion
		
		public override void Reset()
		{
		}

		protected override void OnDesignerNameChanged(string toolbarstyleselection) 
		{
		}
		/// <summary>
		/// Order matters: the dialog is modal, and its XSRName and XSRSchemaName are copied into
		/// the widget only after it closes, and only when it was confirmed.
		/// </summary>
		public void LoadConnectionData()
		{
                        IBM.Data.Tools.Provider.Common.VSConnection vsconn;
			// UserData slot 1 supplies the connection and slot 3 the string given to the dialog as
			// DefaultSchema.
			Object[] objArray = this.ParentDesigner.UserData;

			vsconn = objArray[1] as IBM.Data.Tools.Provider.Common.VSConnection;;
                                                                          
			// The dialog is offered the widget's output file name with the .xsd extension.
			String filename = mappingWidget.getOutputFileName(".xsd");
			RegisterAnnotatedSchemaForm nameDialog = new RegisterAnnotatedSchemaForm();
                        string currentServerType = objArray[3] as string;
                        nameDialog.FileName = filename;
                        nameDialog.DefaultSchema = currentServerType;
			// The DTE and the data view hierarchy are handed to the dialog only when present, and
			// again to the widget after the dialog closes.
			if (this.ParentDesigner.GetTheDTEObject() != null)
			{
				nameDialog.DteObject = this.ParentDesigner.GetTheDTEObject();
			}
			if (this.ParentDesigner.DataViewHierarchy != null)
				nameDialog.DataViewAccessor = this.ParentDesigner.DataViewHierarchy;
			nameDialog.Connection  = vsconn;
			// A cancelled dialog leaves the name of the object registered before.
			if (nameDialog.ShowDialog() == DialogResult.OK)
			{
				mappingWidget.currentXSRName = nameDialog.XSRName;
				mappingWidget.currentSchemaName = nameDialog.XSRSchemaName;
			}
			// Set whatever the dialog's result was.
			mappingWidget.isObjectLook = true;			
			if (this.ParentDesigner.GetTheDTEObject() != null)
			{
				mappingWidget.flowEnv = this.ParentDesigner.GetTheDTEObject();
			}
			if (this.ParentDesigner.DataViewHierarchy != null)
				mappingWidget.dvh = this.ParentDesigner.DataViewHierarchy;
		}

		//create and activate dataView
		protected override void InitializeWidgets(IBMVSWidgetManager UIManager, string toolbarstyleselection)
		{
			//Access User Data here
			Object[] objArray = this.ParentDesigner.UserData;
			// Only the toolbar image is set here; the widgets themselves are fed in
			// OnLoadSections.
			IBM.Data.Tools.Provider.Common.VSConnection vsconn = objArray[1] as IBM.Data.Tools.Provider.Common.VSConnection;
	    	
	    	// UI Generated toolbar activate image
            this.ToolbarActivateImage = DB2DesignerGraphics.GetIndexesAltImage();
		}	
	    	
		/// <summary>
		/// Creates an object node in the hierarchy, then shows Server Explorer and refreshes the
		/// connection. It returns 0 on every path, including when there is no hierarchy or a DTE
		/// command throws.
		/// </summary>
		public int OpenServerExplorer()
		{	     		    	
			if (this.ParentDesigner.DataViewHierarchy != null)
			{
				this.ParentDesigner.DataViewHierarchy.CreateObjectNode();
				EnvDTE._DTE environmentDTE;
				try
				{
					environmentDTE = this.ParentDesigner.GetTheDTEObject();
					environmentDTE.ExecuteCommand("View.ServerExplorer", "");
					environmentDTE.ExecuteCommand("OtherContextMenus.DatabaseConnection.Refresh", "");
				}
				catch
				{
					return 0;
				}
			}
			return 0;
		}
		
		private byte[] ByteFromFile(string AFile)
		{
			byte[] bBin=null;
			// The whole file is read with one Read call into an array sized to the stream length.
			FileStream strOpen = new FileStream(AFile, FileMode.Open, FileAccess.Read);
			bBin=new byte[strOpen.Length];
			strOpen.Read(bBin,0,bBin.Length);
			strOpen.Close();
			return bBin;
		}
		
		protected override void OnLoadSections()
		{
			F1HelpKeyword = "vs.ibmdb.dsgnr.annotatedxmlschema";
			AnnotatedXSRDesigner designer;
			IBM.Data.Tools.Provider.Common.VSConnection vsconn;
			XmlDocument xmldata;

			try 
			{
				// Hot-key failures are ignored so that loading the sections continues.
				this.AssignTheSectionHotKey(CNLS.loadString("AXSM_LINK_EDITOR"), mappingWidget.CollapseExpandButton);
				this.AssignTheSectionHotKey(CNLS.loadString("AXSM_LINK_PROPS"), propertycontrol.CollapseExpandButton);
			}
			catch {}

			// currentPackageName is set only when the parent designer has a parent connection.
			designer = this.ParentDesigner as AnnotatedXSRDesigner;
			if (designer != null)
			{
				// The designer's input object's parent is expected to be a DataConn.
				IBM.Data.Tools.IBMObjects.DataConn parentConn = (IBM.Data.Tools.IBMObjects.DataConn) designer.InputObject.Parent;
				if (parentConn != null)
				{
					xmldata = XmlObjectUtil.CreateXmlDocument(parentConn);

					if (xmldata != null)
						currentPackageName = xmldata.InnerXml;
				}
			}

			Object[] objArray = this.ParentDesigner.UserData;

			vsconn = objArray[1] as IBM.Data.Tools.Provider.Common.VSConnection;
			
			// The list stays empty unless the connection has a DataConn with a live VsConnInst.
			ArrayList schema_list = new ArrayList();
			IBM.Data.Tools.IBMObjects.DataConn dataconn = vsconn.DataConn;
			if (dataconn != null && dataconn.VsConnInst != null)
				UIUtilities.GetListOfSchemas(dataconn, out schema_list);

			string temp = objArray[3] as string;
			// The connection and the default schema from UserData slot 3 must be on the widget
			// before tool_init runs, with this view as the sender.
			mappingWidget.DataConnectionXML = temp;
			mappingWidget.vsconn = vsconn;
			mappingWidget.tool_init(this, new System.EventArgs());			
		}	
		
		public override void NLSize() 		    
		{
			this.DesignerTitle = "Annotated XML Schema";										    
		}		    		    		    

		private void OnViewEvent(object sender, System.EventArgs e)
		{
		}

		public override void FromObject(IBM.Data.Tools.IBMObjects.Core coreObject)
		{
			// Only UserData is read; nothing is loaded into the view.
			Object[] objArray = this.ParentDesigner.UserData;
		}

		public void ResetView()
		{
		}

		public override void ToObject(IBM.Data.Tools.IBMObjects.Core coreObject)
		{
		}

		/// <summary>
		/// The listed Ctrl shortcuts are handled and then still passed to the base's shortcuts, so
		/// the base class sees every key.
		/// </summary>
		protected override bool ProcessShortcut(ref Message msg, Keys keyData)
		{
			switch (keyData)
			{
				case Keys.Control | Keys.G:
					mappingWidget.HandleCtrlG();
					break;
				case Keys.Control | Keys.J:
					mappingWidget.HandleCtrlJ();
					break;
				case Keys.Control | Keys.K:
					mappingWidget.HandleCtrlK();
					break;
				case Keys.Control | Keys.T:
					// The tree is prepared before it receives focus.
					mappingWidget.PrepareTreeFocus();
					mappingWidget.tree.Focus();
					break;
			}
			return base.ProcessShortcut(ref msg, keyData);
		}
		
		private void tool_init(object sender, System.EventArgs e)
		{
			object[] objArray = this.ParentDesigner.UserData;
			if (objArray != null) 
			{
				// UserData slot 2 is the DTE. A new file is created from the General\XML Schema
				// template and marked unsaved. Its native window is then reparented into this
				// control through SetParent.
				environmentDTE = objArray[2] as EnvDTE._DTE;
				activeWindow = environmentDTE.ItemOperations.NewFile(@"General\XML Schema","","");
				activeWindow.Document.Saved = false;
				SetParent(activeWindow.HWnd,this.Handle);
			}
		}

		private void view_close(object sender, IBMVSDesignerCloseEventArgs e)
		{
			if (activeWindow == null)
				return;
			if (!disposed)
			{
				// The user is prompted to save the hosted schema document before it closes.
				activeWindow.Close(EnvDTE.vsSaveChanges.vsSaveChangesPrompt);
			}
		}

		private bool view_activate(object sender, IBMVSDesignerActivateEventArgs e)
		{
			return true;
		}
	}
}
