using System;

namespace IBM.Data.Tools.GUI.Designers
{
	/// <summary>
	/// Raised when a designer view becomes the active one.
	/// </summary>
	public class IBMVSDesignerActivateEventArgs : EventArgs
	{
	}
}
