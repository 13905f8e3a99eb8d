namespace IBM.Data.Tools.Debugger
{
	/// <summary>
	/// What a designer hears from the IDE's debug environment.
	/// </summary>
	public interface IDebugEnvironmentEvents
	{
		int DebugModeChanged(DebugState eDbgState);
	}
}
