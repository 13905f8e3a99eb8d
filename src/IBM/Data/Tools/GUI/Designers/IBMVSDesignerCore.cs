using System;
using System.Drawing;

using IBM.Data.Tools.db2vcmui.nongui;

namespace IBM.Data.Tools.GUI.Designers
{
	/// <summary>
	/// What designers and their views share: a title, the image and tooltip of the toolbar button
	/// that activates it, and the activation and close events.
	/// </summary>
	public class IBMVSDesignerCore : IBMVSWidgetManager
	{
		public delegate bool ActivateDesignerEventHandler(object sender, IBMVSDesignerActivateEventArgs e);
		public delegate void CloseDesignerEventHandler(object sender, IBMVSDesignerCloseEventArgs e);
		public delegate void BeforeSaveDesignerEventHandler(object cancel, IBMVSDesignerCloseEventArgs e);

		public event ActivateDesignerEventHandler OnActivateHandler;
		public event ActivateDesignerEventHandler OnDeActivateHandler;
		public event CloseDesignerEventHandler OnCloseHandler;

		private string designerTitle = "";
		private Image toolbarActivateImage = null;
		private string toolbarActivateToolTip = "";
		private DB2SQLParserAnalyzer sqlAnalyzer = null;
		private bool useSections = true;

		public string DesignerTitle
		{
			get { return designerTitle; }
			set { designerTitle = value; }
		}

		public Image ToolbarActivateImage
		{
			get { return toolbarActivateImage; }
			set { toolbarActivateImage = value; }
		}

		public string ToolbarActivateToolTip
		{
			get { return toolbarActivateToolTip; }
			set { toolbarActivateToolTip = value; }
		}

		/// <summary>
		/// The analyzer of the SQL that the designer's editors hold.
		/// </summary>
		public DB2SQLParserAnalyzer SQLAnalyzer
		{
			get { return sqlAnalyzer; }
			set { sqlAnalyzer = value; }
		}

		/// <summary>
		/// The designer lays its widgets out as sections.
		/// </summary>
		public bool UseSections
		{
			get { return useSections; }
			set { useSections = value; }
		}

		/// <summary>
		/// Raises the activation event; false when a handler refuses it.
		/// </summary>
		public virtual bool Activate()
		{
			bool activated = true;
			if (OnActivateHandler != null)
			{
				foreach (ActivateDesignerEventHandler handler in OnActivateHandler.GetInvocationList())
					activated &= handler(this, new IBMVSDesignerActivateEventArgs());
			}
			return activated;
		}

		public virtual void DeActivate()
		{
			if (OnDeActivateHandler != null)
				OnDeActivateHandler(this, new IBMVSDesignerActivateEventArgs());
		}

		/// <summary>
		/// Hook: the name of the designed object changed.
		/// </summary>
		protected virtual void OnDesignerNameChanged(string name)
		{
		}

		protected internal void RaiseClose()
		{
			if (OnCloseHandler != null)
				OnCloseHandler(this, new IBMVSDesignerCloseEventArgs());
		}
	}
}
