using System;

namespace IBM.Data.Tools.GUI.Designers
{
	/// <summary>
	/// A designer's script event; Cancel stops the framework's own handling of it.
	/// </summary>
	public class IBMVSScriptEventArgs : EventArgs
	{
		private IBMVSDesigner designer;
		private bool cancel = false;

		public IBMVSScriptEventArgs(IBMVSDesigner designer)
		{
			this.designer = designer;
		}

		public IBMVSDesigner Designer
		{
			get { return designer; }
		}

		public bool Cancel
		{
			get { return cancel; }
			set { cancel = value; }
		}
	}
}
