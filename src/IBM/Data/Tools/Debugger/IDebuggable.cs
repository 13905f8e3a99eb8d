namespace IBM.Data.Tools.Debugger
{
	/// <summary>
	/// A designer whose object the IDE's debugger can step into (its Step Into command).
	/// </summary>
	public interface IDebuggable
	{
		void LaunchDebugger();

		void QueryStatusDebug(out bool queryEnabled, out bool setChecked);
	}
}
