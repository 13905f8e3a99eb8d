using System;

namespace IBM.Data.Tools.GUI.Designers
{
	/// <summary>
	/// Raised when a designer closes.
	/// </summary>
	public class IBMVSDesignerCloseEventArgs : EventArgs
	{
	}
}
