namespace IBM.Data.Tools.Provider.Package.Common
{
	/// <summary>
	/// The output pane: a message added here goes to whatever shows the pane.
	/// </summary>
	public class OutputManager
	{
		public delegate void MessageHandler(string message);

		/// <summary>
		/// Raised with each message; the IDE shows it in its output pane.
		/// </summary>
		public event MessageHandler MessageAdded;

		public void AddMessage(string message)
		{
			if (MessageAdded != null)
				MessageAdded(message);
		}
	}
}
