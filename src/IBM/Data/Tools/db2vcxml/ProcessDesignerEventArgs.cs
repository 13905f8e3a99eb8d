using System;

namespace IBM.Data.Tools.db2vcxml
{
	/// <summary>
	/// A viewer's request to process what it designed: the form of its data (such as "xml") and
	/// what is to be made of it (such as "code").
	/// </summary>
	public class ProcessDesignerEventArgs : EventArgs
	{
		public readonly string Data;
		public readonly string Target;

		public ProcessDesignerEventArgs(string data, string target)
		{
			Data = data;
			Target = target;
		}
	}
}
