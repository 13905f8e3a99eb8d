using System;
using System.Collections;
using System.Reflection;
using System.Windows.Forms;

using IBM.Data.Tools.IBMObjects;
using IBM.Data.Tools.Provider.Package.Common;
using IBM.Data.Tools.Utilities.Common;

namespace IBM.Data.Tools.GUI.Designers
{
	/// <summary>
	/// A designer: the document that the IDE shows for one object. It makes its views from the
	/// (assembly path, type name) pairs of its view list and shows one at a time, under a toolbar
	/// with its own items (and a button a view where it has more than one).
	/// </summary>
	public class IBMVSDesigner : IBMVSDesignerCore
	{
		private Core inputObject = null;
		private Core originalInputObject = null;
		private object[] userData = null;
		private DataConn hierarchyConnection = null;
		private ArrayList listOfDesignerViews = new ArrayList();
		private ArrayList listOfToolBarItems = new ArrayList();
		private ArrayList builtInToolBarItems = new ArrayList();
		// How GetDesignerToolBarItems gave each of the designer's own items: shown, enabled.
		private ArrayList readToolBarStates = new ArrayList();
		private IBMVSDesignerView defaultView = null;
		private string managerID = "";
		private Microsoft.VisualStudio.Data.DataViewHierarchyAccessor dataViewHierarchy = null;
		private string moniker = "";
		private ToolStrip toolBar;
		private Panel viewArea;

		public IBMVSDesigner()
		{
			viewArea = new Panel();
			viewArea.Name = "viewArea";
			viewArea.Dock = DockStyle.Fill;
			toolBar = new ToolStrip();
			toolBar.Name = "toolBar";
			toolBar.Dock = DockStyle.Top;
			toolBar.GripStyle = ToolStripGripStyle.Hidden;
			// Leaving an edit for the toolbar validates it (see JoinEdits).
			toolBar.CausesValidation = true;
			Controls.Add(viewArea);
			Controls.Add(toolBar);
		}

		#region Properties
		/// <summary>
		/// The object the designer edits.
		/// </summary>
		public Core InputObject
		{
			get { return inputObject; }
			set { inputObject = value; }
		}

		/// <summary>
		/// A copy of the input object as it was given, to compare the edited one with.
		/// </summary>
		public Core OriginalInputObject
		{
			get { return originalInputObject; }
		}

		public object[] UserData
		{
			get { return userData; }
			set { userData = value; }
		}

		/// <summary>
		/// The designer's mode; once it changes, the designer's own toolbar items are read again.
		/// </summary>
		public override IBMVSCodeGenerator.CodeGeneratorMode Mode
		{
			get { return base.Mode; }
			set
			{
				bool changed = value != base.Mode;
				base.Mode = value;
				if (changed && readToolBarStates.Count > 0)
					ReadToolBarItemsAgain();
			}
		}

		public ArrayList ListOfDesignerViews
		{
			get { return listOfDesignerViews; }
		}

		public ArrayList ListOfToolBarItems
		{
			get { return listOfToolBarItems; }
		}

		/// <summary>
		/// The framework's own items on this designer's toolbar (see IBMVSDesignerToolBarImp).
		/// </summary>
		public ArrayList BuiltInToolBarItems
		{
			get { return builtInToolBarItems; }
		}

		/// <summary>
		/// The view shown; setting it shows that view.
		/// </summary>
		public IBMVSDesignerView DefaultView
		{
			get { return defaultView; }
			set
			{
				defaultView = value;
				foreach (IBMVSDesignerView view in listOfDesignerViews)
					view.Visible = view == value;
			}
		}

		/// <summary>
		/// The view shown (the default view).
		/// </summary>
		public IBMVSDesignerView CurrentActiveView
		{
			get { return DefaultView; }
			set { DefaultView = value; }
		}

		public string ManagerID
		{
			get { return managerID; }
			set { managerID = value; }
		}

		/// <summary>
		/// The IDE's Server Explorer hierarchy of the designer's connection, where a designer shows
		/// an object it made; the host (the IDE's stand-in) has none to give.
		/// </summary>
		public Microsoft.VisualStudio.Data.DataViewHierarchyAccessor DataViewHierarchy
		{
			get { return dataViewHierarchy; }
			set { dataViewHierarchy = value; }
		}

		/// <summary>
		/// The name of the designer's document in the IDE (its object's identity).
		/// </summary>
		public string Moniker
		{
			get { return moniker; }
			set { moniker = value; }
		}
		#endregion

		#region Set-up
		/// <summary>
		/// Makes the designer ready for its input: its hooks run in this order: InitializeDesigner,
		/// InitializeSqlAnalyzer, the views (made and initialized), the toolbar, XMLParsing,
		/// SetDefaultView.
		/// </summary>
		internal void Setup(Core input, object[] designerUserData, DataConn connection, string connectionXml, IBMVSCodeGenerator.CodeGeneratorMode mode)
		{
			inputObject = input;
			originalInputObject = input == null ? null : (Core)input.Clone();
			userData = designerUserData;
			hierarchyConnection = connection;
			DataConnectionXML = connectionXml;
			Mode = mode;
			IBMVSDesignerToolBarImp.DesignerInSetup = this;
			InitializeDesigner(designerUserData);
			AppendXmlNodes(XMLManagerRootTagName);
			InitializeSqlAnalyzer(connectionXml);
			CreateViews();
			CreateToolBar();
			XMLParsing();
			SetDefaultView();
			IBMVSDesignerToolBarImp.DesignerInSetup = null;
		}

		private void CreateViews()
		{
			ArrayList pairs = GetDesignerViews();
			for (int i = 0; i + 1 < pairs.Count; i += 2)
			{
				Type viewType = Assembly.LoadFrom((string)pairs[i]).GetType((string)pairs[i + 1], true);
				IBMVSDesignerView view = (IBMVSDesignerView)Activator.CreateInstance(viewType);
				view.ParentDesigner = this;
				view.Dock = DockStyle.Fill;
				view.Visible = false;
				viewArea.Controls.Add(view);
				listOfDesignerViews.Add(view);
				view.Initialize(this, DataConnectionXML);
			}
		}

		private void CreateToolBar()
		{
			ArrayList shown = new ArrayList();
			foreach (IBMVSDesignerView view in listOfDesignerViews)
			{
				if (!view.Hidden)
					shown.Add(view);
			}
			if (shown.Count > 1)
			{
				foreach (IBMVSDesignerView view in shown)
				{
					ToolStripButton viewButton = new ToolStripButton(view.DesignerTitle, view.ToolbarActivateImage);
					viewButton.ToolTipText = view.ToolbarActivateToolTip;
					viewButton.Tag = view;
					viewButton.Click += new EventHandler(ViewButton_Click);
					toolBar.Items.Add(viewButton);
				}
				toolBar.Items.Add(new ToolStripSeparator());
			}
			ArrayList items = GetDesignerToolBarItems();
			if (items != null)
				listOfToolBarItems.AddRange(items);
			foreach (IBMVSDesignerToolBarItem item in listOfToolBarItems)
			{
				toolBar.Items.Add(item.Button);
				readToolBarStates.Add(new bool[] { item.Visible, item.Enabled });
			}
			foreach (IBMVSDesignerToolBarItem item in builtInToolBarItems)
				toolBar.Items.Add(item.Button);
		}

		/// <summary>
		/// Reads the designer's own items again (an item may show by the mode, as Run once the
		/// object is on the server): an item takes the state it reads with where that differs from
		/// the one it read with before, and keeps what the designer set on it since otherwise.
		/// </summary>
		private void ReadToolBarItemsAgain()
		{
			ArrayList items = GetDesignerToolBarItems();
			for (int i = 0; items != null && i < items.Count && i < listOfToolBarItems.Count; i++)
			{
				IBMVSDesignerToolBarItem read = (IBMVSDesignerToolBarItem)items[i];
				IBMVSDesignerToolBarItem item = (IBMVSDesignerToolBarItem)listOfToolBarItems[i];
				bool[] before = (bool[])readToolBarStates[i];
				if (read.Visible != before[0])
					item.Visible = read.Visible;
				if (read.Enabled != before[1])
					item.Enabled = read.Enabled;
				readToolBarStates[i] = new bool[] { read.Visible, read.Enabled };
			}
		}

		private void ViewButton_Click(object sender, EventArgs e)
		{
			IBMVSDesignerView view = (IBMVSDesignerView)((ToolStripItem)sender).Tag;
			if (view == defaultView)
				return;
			if (defaultView != null)
			{
				defaultView.DeActivate();
				// The edits of the view left reach the object, which the other views show.
				JoinEdits(defaultView);
			}
			DefaultView = view;
			view.Activate();
		}
		#endregion

		#region Hooks
		/// <summary>
		/// Hook: reads the designer's initializer (its user data) before the views are made.
		/// </summary>
		protected virtual void InitializeDesigner(object[] designerInitializer)
		{
		}

		/// <summary>
		/// Hook: sets up the SQL analyzer for the designer's connection.
		/// </summary>
		protected virtual void InitializeSqlAnalyzer(string connectionXml)
		{
		}

		/// <summary>
		/// Hook: the views, as pairs of assembly path and full type name.
		/// </summary>
		protected virtual ArrayList GetDesignerViews()
		{
			return new ArrayList();
		}

		/// <summary>
		/// Hook: the designer's own toolbar items.
		/// </summary>
		protected virtual ArrayList GetDesignerToolBarItems()
		{
			return new ArrayList();
		}

		/// <summary>
		/// Hook: fills the views from the input object once they exist.
		/// </summary>
		protected virtual void XMLParsing()
		{
		}

		/// <summary>
		/// Hook: chooses the view shown first; the first one unless overridden.
		/// </summary>
		protected virtual void SetDefaultView()
		{
			if (listOfDesignerViews.Count > 0)
				DefaultView = (IBMVSDesignerView)listOfDesignerViews[0];
		}

		/// <summary>
		/// Hook: the designer's document was brought to the front.
		/// </summary>
		protected virtual void ActivateView()
		{
		}

		/// <summary>
		/// 1 when the designer holds changes that are not saved, else 0.
		/// </summary>
		public virtual int IsDesignerDirty()
		{
			return 0;
		}
		#endregion

		#region Services
		/// <summary>
		/// Writes what the views show into the input object.
		/// </summary>
		public void ReSetTheObject()
		{
			foreach (IBMVSDesignerView view in listOfDesignerViews)
				JoinEdits(view);
		}

		/// <summary>
		/// Writes what a view shows into the input object, the edit in hand included: the control
		/// being edited hands it on as the focus leaves it for the toolbar (a click on the
		/// toolbar takes no focus).
		/// </summary>
		private void JoinEdits(IBMVSDesignerView view)
		{
			if (ContainsFocus)
				toolBar.Focus();
			view.ToObject(inputObject);
		}

		/// <summary>
		/// Takes the input object as it is now as the original one.
		/// </summary>
		protected void AcceptInputObject()
		{
			originalInputObject = inputObject == null ? null : (Core)inputObject.Clone();
		}

		public IBMVSDesignerView GetView(int index)
		{
			if (index < 0 || index >= listOfDesignerViews.Count)
				return null;
			return (IBMVSDesignerView)listOfDesignerViews[index];
		}

		/// <summary>
		/// The data connection of the input object, else the one selected in the IDE when the
		/// designer was launched.
		/// </summary>
		public DataConn getDataConnectionFromHierarchy()
		{
			DataConn connection = inputObject == null ? null : inputObject.Parent as DataConn;
			return connection != null ? connection : hierarchyConnection;
		}

		/// <summary>
		/// Brings the designer's document to the front.
		/// </summary>
		public override bool Activate()
		{
			for (Control control = Parent; control != null; control = control.Parent)
			{
				TabPage page = control as TabPage;
				if (page != null && page.Parent is TabControl)
					((TabControl)page.Parent).SelectedTab = page;
			}
			Focus();
			ActivateView();
			return base.Activate();
		}

		/// <summary>
		/// Closes the designer's document: its views, then the designer, raise their close event.
		/// </summary>
		public void Close()
		{
			foreach (IBMVSDesignerView view in listOfDesignerViews)
				view.RaiseClose();
			RaiseClose();
			IBMVSDesignerManager.Forget(this);
			if (Parent != null)
				Parent.Controls.Remove(this);
			Dispose();
		}

		/// <summary>
		/// The IDE's automation object; the host (the IDE's stand-in) has none.
		/// </summary>
		public EnvDTE._DTE GetTheDTEObject()
		{
			return null;
		}

		/// <summary>
		/// Writes a line to the IDE's output pane.
		/// </summary>
		public static void WriteOutput(string text)
		{
			VSServiceProvider.OutputManagerInst.AddMessage(text);
		}
		#endregion
	}
}
