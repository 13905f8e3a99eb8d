namespace IBM.Data.Tools.Task.Common
{
	/// <summary>
	/// Takes the result sets of a task that runs on its own.
	/// </summary>
	public abstract class TaskRequestor
	{
		/// <summary>
		/// Called with each result set of the task; true when it was taken.
		/// </summary>
		public virtual bool OnResultSetEvent(object sender, ResultsetEventArgs e)
		{
			return false;
		}
	}
}
