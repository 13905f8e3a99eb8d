namespace IBM.Data.Tools.Debugger
{
	/// <summary>
	/// A designer whose object the IDE can run (its Execute command).
	/// </summary>
	public interface IExecutable
	{
		void Execute();

		void QueryStatusExecute(out bool queryEnabled, out bool setChecked);
	}
}
