using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;

namespace IBM.Data.Tools.GUI.Designers
{
	/// <summary>
	/// A widget that holds other widgets. A designer's view lays its section widgets out top to
	/// bottom, each under a caption button that collapses and expands it. Each keeps its height
	/// but the last expanded one, which takes the room that is left.
	/// </summary>
	public class IBMVSWidgetManager : IBMVSWidgetCore
	{
		private const int CaptionHeight = 22;
		private const int MinimumSectionHeight = 60;
		private IBMVSCodeGenerator codeGenerator = null;
		private string dataConnectionXML = null;
		private bool includeConnectionXML = true;
		private IBMVSCodeGenerator.CodeGeneratorMode mode = IBMVSCodeGenerator.CodeGeneratorMode.CONTROLLER;
		private XmlDocument originalMasterModelDOM = null;
		private string xmlManagerRootTagName = "IBM_VS_WIDGET_MANAGER";
		private string titleCaption = "";
		private Control collapseExpandButton = null;
		private ArrayList sections = new ArrayList();
		// Whether each section is expanded; Visible can't tell while the window is not shown.
		private Hashtable expanded = new Hashtable();
		// The height and top each section was given, kept while the sections are laid out.
		private Hashtable heights = new Hashtable();
		private Hashtable tops = new Hashtable();
		// Only a designer's view lays its widgets out as sections.
		private bool laysOutSections = false;
		// The widget was hidden itself (Visible can't tell while the window is not shown).
		private bool hidden = false;
		private object userData = null;

		#region Properties
		public IBMVSCodeGenerator CodeGenerator
		{
			get { return codeGenerator; }
			set { codeGenerator = value; }
		}

		public string DataConnectionXML
		{
			get { return dataConnectionXML; }
			set { dataConnectionXML = value; }
		}

		public bool IncludeConnectionXML
		{
			get { return includeConnectionXML; }
			set { includeConnectionXML = value; }
		}

		public virtual IBMVSCodeGenerator.CodeGeneratorMode Mode
		{
			get { return mode; }
			set { mode = value; }
		}

		public XmlDocument OriginalMasterModelDOM
		{
			get { return originalMasterModelDOM; }
			set { originalMasterModelDOM = value; }
		}

		public string XMLManagerRootTagName
		{
			get { return xmlManagerRootTagName; }
			set { xmlManagerRootTagName = value; }
		}

		/// <summary>
		/// What the widget is set up with (its initializer).
		/// </summary>
		public object UserData
		{
			get { return userData; }
			set { userData = value; }
		}

		/// <summary>
		/// The caption of the widget's section button.
		/// </summary>
		public string TitleCaption
		{
			get { return titleCaption; }
			set
			{
				titleCaption = value;
				if (collapseExpandButton != null)
					collapseExpandButton.Text = value;
			}
		}

		/// <summary>
		/// The caption button of the widget's section; made by the manager that lays it out.
		/// </summary>
		public override Control CollapseExpandButton
		{
			get { return collapseExpandButton; }
			set { collapseExpandButton = value; }
		}
		#endregion

		#region Initialization
		/// <summary>
		/// Joins the widget to the manager that holds it and makes the sections of its own widgets.
		/// </summary>
		public virtual void Initialize(IBMVSWidgetManager parent, string dataConnectionXml)
		{
			if (parent != null)
				UIManager = parent;
			InitConnectionXml(dataConnectionXml);
			laysOutSections = parent is IBMVSDesigner;
			BuildSections();
			AppendXmlNodes(XMLManagerRootTagName);
			InitializeWidget(parent, dataConnectionXml);
			NLSize();
			ApplyAccessibility();
		}

		/// <summary>
		/// Hook: sets the widget up once it is joined to its manager.
		/// </summary>
		protected virtual void InitializeWidget(IBMVSWidgetManager parent, string dataConnectionXml)
		{
		}

		/// <summary>
		/// Hook: loads the widget's texts in the user's language.
		/// </summary>
		public virtual void NLSize()
		{
		}

		/// <summary>
		/// Hook: accessible names and tab order.
		/// </summary>
		public virtual void ApplyAccessibility()
		{
		}

		/// <summary>
		/// Alt and the letter after the "&amp;" of a label moves the focus to the control it labels
		/// (the view the widget stands in does it).
		/// </summary>
		public virtual void AssignTheHotKey(string label, Control control)
		{
			IBMVSWidgetManager manager = UIManager as IBMVSWidgetManager;
			if (manager != null && manager != this)
				manager.AssignTheHotKey(label, control);
		}

		/// <summary>
		/// Hook: back to the widget's first state.
		/// </summary>
		public virtual void Reset()
		{
		}

		public void InitConnectionXml(string dataConnectionXml)
		{
			if (IncludeConnectionXML)
				DataConnectionXML = dataConnectionXml;
		}

		/// <summary>
		/// Gives every child control an accessible name, from its name where it has none.
		/// </summary>
		public override void Accesselize()
		{
			foreach (Control control in Controls)
			{
				if (control.AccessibleName == null || control.AccessibleName.Length == 0)
					control.AccessibleName = control.Name;
			}
		}
		#endregion

		#region Model DOM
		/// <summary>
		/// Hook: writes what the widget shows into its node of the model DOM.
		/// </summary>
		public virtual void ToXML()
		{
		}

		/// <summary>
		/// Hook: shows what its node of the model DOM holds.
		/// </summary>
		public virtual void FromXML()
		{
		}

		/// <summary>
		/// The element of that name under the widget's node of the model DOM (made when missing).
		/// A widget with no model DOM of its own shares that of its manager; one with no manager
		/// makes one, its root named XMLManagerRootTagName. ModelDOMXpath, when set, names the
		/// widget's node, else it is the root.
		/// </summary>
		public XmlNode GetXmlNodeRelative(string name)
		{
			XmlNode node = ModelNode();
			if (node == null)
				return null;
			XmlNode child = node.SelectSingleNode(name);
			if (child == null)
				child = node.AppendChild(node.OwnerDocument.CreateElement(name));
			return child;
		}

		/// <summary>
		/// The widget's node of the model DOM.
		/// </summary>
		public XmlNode GetXMLNodeAbsolute()
		{
			return ModelNode();
		}

		/// <summary>
		/// Adds the elements of an XML text under a node of the model DOM.
		/// </summary>
		public void ImportIntoTheXMLModel(string xml, XmlNode parent)
		{
			XmlDocumentFragment fragment = parent.OwnerDocument.CreateDocumentFragment();
			fragment.InnerXml = xml;
			parent.AppendChild(fragment);
		}

		/// <summary>
		/// Hook: makes the widget's elements in the model DOM (under its root element of that name).
		/// </summary>
		protected virtual void AppendXmlNodes(string rootTagName)
		{
		}

		/// <summary>
		/// The text of the element of that name under the widget's node of the model DOM ("" when
		/// it has none).
		/// </summary>
		public string GetXmlNodeValueRelative(string name)
		{
			XmlNode node = ModelNode();
			XmlNode child = node == null ? null : node.SelectSingleNode(name);
			return child == null ? "" : child.InnerText;
		}

		/// <summary>
		/// Makes an element of that name under a node of the model DOM (under the widget's node
		/// when it is null).
		/// </summary>
		public XmlNode CreateAndAppendNode(string name, XmlNode parent)
		{
			XmlNode under = parent != null ? parent : ModelNode();
			if (under == null)
				return null;
			return under.AppendChild(under.OwnerDocument.CreateElement(name));
		}

		private XmlNode ModelNode()
		{
			if (MasterModelDOM == null)
			{
				IBMVSWidgetManager manager = UIManager as IBMVSWidgetManager;
				if (manager != null && manager != this)
					return manager.ModelNode();
				XmlDocument document = new XmlDocument();
				document.AppendChild(document.CreateElement(XMLManagerRootTagName));
				MasterModelDOM = document;
			}
			if (ModelDOMXpath == null || ModelDOMXpath.Length == 0)
				return MasterModelDOM.DocumentElement;
			return MasterModelDOM.SelectSingleNode(ModelDOMXpath);
		}
		#endregion

		#region Sections
		private void BuildSections()
		{
			sections.Clear();
			if (!laysOutSections)
				return;
			ArrayList widgets = new ArrayList();
			foreach (Control control in Controls)
			{
				IBMVSWidgetManager widget = control as IBMVSWidgetManager;
				if (widget != null && widget.Sectionlize)
				{
					widgets.Add(widget);
					if (tops[widget] == null)
						tops[widget] = widget.Top;
				}
			}
			if (widgets.Count == 0)
				return;
			// Sections follow the order in which the widgets were placed, top to bottom.
			widgets.Sort(new TopComparer(tops));
			foreach (IBMVSWidgetManager widget in widgets)
			{
				Button caption = new Button();
				caption.Name = widget.Name + "Caption";
				caption.Text = widget.TitleCaption;
				caption.TextAlign = ContentAlignment.MiddleLeft;
				caption.FlatStyle = FlatStyle.Flat;
				caption.UseMnemonic = true;
				caption.Tag = widget;
				caption.Click += new EventHandler(SectionCaption_Click);
				widget.CollapseExpandButton = caption;
				expanded[widget] = widget.ExpandInitially;
				if (heights[widget] == null)
					heights[widget] = widget.Height;
				widget.Visible = widget.ExpandInitially;
				Controls.Add(caption);
				sections.Add(widget);
			}
			LayoutSections();
		}

		/// <summary>
		/// Makes the sections again, as the widgets' Sectionlize and ExpandInitially now say (a
		/// view may set them while it sets its widgets up).
		/// </summary>
		protected void ReloadSections()
		{
			foreach (IBMVSWidgetManager widget in sections)
			{
				if (widget.CollapseExpandButton != null)
				{
					Controls.Remove(widget.CollapseExpandButton);
					widget.CollapseExpandButton.Dispose();
				}
				widget.CollapseExpandButton = null;
			}
			BuildSections();
		}

		private void SectionCaption_Click(object sender, EventArgs e)
		{
			Control widget = (Control)((Control)sender).Tag;
			Collapse(widget, IsExpanded(widget));
		}

		/// <summary>
		/// Collapses or expands a section of this manager.
		/// </summary>
		public void Collapse(Control widget, bool collapse)
		{
			expanded[widget] = !collapse;
			widget.Visible = !collapse;
			LayoutSections();
		}

		/// <summary>
		/// Takes a section off the page, with its caption.
		/// </summary>
		public void RemoveSection(Control widget)
		{
			if (!sections.Contains(widget))
				return;
			sections.Remove(widget);
			widget.Visible = false;
			((IBMVSWidgetManager)widget).CollapseExpandButton.Visible = false;
			LayoutSections();
		}

		private bool IsExpanded(Control widget)
		{
			return expanded[widget] == null || (bool)expanded[widget];
		}

		protected override void SetVisibleCore(bool value)
		{
			hidden = !value;
			base.SetVisibleCore(value);
		}

		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);
			LayoutSections();
		}

		private void LayoutSections()
		{
			if (sections.Count == 0)
				return;
			int width = ClientSize.Width;
			int top = 0;
			// A widget that is no section stays where it stands; the sections follow it unless it
			// is hidden.
			foreach (Control control in Controls)
			{
				IBMVSWidgetManager widget = control as IBMVSWidgetManager;
				if (widget != null && !widget.Sectionlize && !widget.hidden)
					top = Math.Max(top, widget.Bottom);
			}
			IBMVSWidgetManager last = null;
			foreach (IBMVSWidgetManager widget in sections)
			{
				if (IsExpanded(widget))
					last = widget;
			}
			foreach (IBMVSWidgetManager widget in sections)
			{
				widget.CollapseExpandButton.SetBounds(0, top, width, CaptionHeight);
				top += CaptionHeight;
				if (!IsExpanded(widget))
					continue;
				int height = (int)heights[widget];
				if (widget == last)
				{
					int rest = ClientSize.Height - top - CaptionHeight * (sections.Count - 1 - sections.IndexOf(widget));
					height = Math.Max(rest, MinimumSectionHeight);
				}
				widget.SetBounds(0, top, width, height);
				top += height;
			}
		}

		private class TopComparer : IComparer
		{
			private Hashtable tops;

			public TopComparer(Hashtable tops)
			{
				this.tops = tops;
			}

			public int Compare(object x, object y)
			{
				return ((int)tops[x]).CompareTo((int)tops[y]);
			}
		}
		#endregion
	}
}
