using System;

namespace IBM.Data.Tools.db2vcmui.eventargs
{
	/// <summary>
	/// An event that carries a message or an object (TheString), a title (the caption of the box
	/// that shows a message), and the values of a list event (Args: the item, its old name or text,
	/// its index).
	/// </summary>
	public class MessageEventArgs : EventArgs
	{
		private object theString;
		private string title = "";
		private object[] args;

		public MessageEventArgs(object value)
		{
			theString = value;
			args = value as object[];
		}

		public object TheString
		{
			get { return theString; }
			set { theString = value; }
		}

		public string Title
		{
			get { return title; }
			set { title = value; }
		}

		public object[] Args
		{
			get { return args; }
		}

		public object Message()
		{
			return theString;
		}

		public void Message(object value)
		{
			theString = value;
		}

		public void Caption(string text)
		{
			title = text;
		}

		public object GetMessageText()
		{
			return theString;
		}

		public string GetCaption()
		{
			return title;
		}
	}
}
