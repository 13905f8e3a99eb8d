using System;

namespace IBM.Data.Tools.GUI.Designers
{
	/// <summary>
	/// One view of a designer: a page of widgets that the designer creates from its view list and
	/// shows one at a time.
	/// </summary>
	public class IBMVSDesignerView : IBMVSDesignerCore
	{
		private IBMVSDesigner parentDesigner = null;
		private string f1HelpKeyword = "";

		public IBMVSDesigner ParentDesigner
		{
			get { return parentDesigner; }
			set { parentDesigner = value; }
		}

		/// <summary>
		/// The help keyword of the view, given to the IDE's help when the view is active.
		/// </summary>
		public string F1HelpKeyword
		{
			get { return f1HelpKeyword; }
			set { f1HelpKeyword = value; }
		}

		/// <summary>
		/// Joins the view to its designer, then lets the view set up its widgets.
		/// </summary>
		public override void Initialize(IBMVSWidgetManager parent, string dataConnectionXml)
		{
			base.Initialize(parent, dataConnectionXml);
			if (ParentDesigner == null)
				ParentDesigner = parent as IBMVSDesigner;
			InitializeWidgets(parent, dataConnectionXml);
		}

		/// <summary>
		/// Hook: sets up the view's widgets once the view is joined to its designer.
		/// </summary>
		protected virtual void InitializeWidgets(IBMVSWidgetManager parent, string dataConnectionXml)
		{
		}
	}
}
