using System;
using System.Windows.Forms;
using System.Xml;

namespace IBM.Data.Tools.GUI.Designers
{
	/// <summary>
	/// Base of every widget of the designers: a user control that may be shown as a section (a
	/// caption button above it that collapses and expands it) of the view it stands in.
	/// </summary>
	public class IBMVSWidgetCore : UserControl
	{
		private bool expandInitially = false;
		private bool sectionlize = false;
		private XmlDocument masterModelDOM = null;
		private string modelDOMXpath = null;
		private object uiManager = null;
		private object widgetValue = null;

		/// <summary>
		/// A section starts expanded only when this is set.
		/// </summary>
		public bool ExpandInitially
		{
			get { return expandInitially; }
			set { expandInitially = value; }
		}

		/// <summary>
		/// The widget is shown as a section of its view, under a caption button.
		/// </summary>
		public bool Sectionlize
		{
			get { return sectionlize; }
			set { sectionlize = value; }
		}

		public XmlDocument MasterModelDOM
		{
			get { return masterModelDOM; }
			set { masterModelDOM = value; }
		}

		public string ModelDOMXpath
		{
			get { return modelDOMXpath; }
			set { modelDOMXpath = value; }
		}

		/// <summary>
		/// The view or designer that manages this widget.
		/// </summary>
		public object UIManager
		{
			get { return uiManager; }
			set { uiManager = value; }
		}

		public object Value
		{
			get { return widgetValue; }
			set { widgetValue = value; }
		}

		/// <summary>
		/// The caption button of the widget's section; none but for a widget manager.
		/// </summary>
		public virtual Control CollapseExpandButton
		{
			get { return null; }
			set { }
		}

		/// <summary>
		/// Gives the widget's controls accessible names; a widget manager names its children.
		/// </summary>
		public virtual void Accesselize()
		{
		}
	}
}
