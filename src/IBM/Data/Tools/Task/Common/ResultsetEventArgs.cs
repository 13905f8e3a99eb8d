using System;
using System.Data;

namespace IBM.Data.Tools.Task.Common
{
	/// <summary>
	/// A result set of a task.
	/// </summary>
	public class ResultsetEventArgs : EventArgs
	{
		private DataSet result;

		public ResultsetEventArgs(DataSet result)
		{
			this.result = result;
		}

		public DataSet Result
		{
			get { return result; }
		}
	}
}
