using System;

namespace IBM.Data.Tools.db2vcmui.eventargs
{
	/// <summary>
	/// A message for the user that a designer raises: its text and the caption of the box that
	/// shows it.
	/// </summary>
	public class MessageEventArgs : EventArgs
	{
		private object messageText;
		private string caption;

		public MessageEventArgs(object messageText) : this(messageText, "")
		{
		}

		public MessageEventArgs(object messageText, string caption)
		{
			this.messageText = messageText;
			this.caption = caption;
		}

		public object GetMessageText()
		{
			return messageText;
		}

		public string GetCaption()
		{
			return caption;
		}
	}
}
