namespace IBM.Data.Tools.Debugger
{
	/// <summary>
	/// The IDE's debug environment (a service of the IDE): its state, and the designers that hear
	/// of its changes.
	/// </summary>
	public interface IDebugEnvironment
	{
		void AdviseDebugEnvironmentEvents(IDebugEnvironmentEvents sink);

		void UnadviseDebugEnvironmentEvents(IDebugEnvironmentEvents sink);

		void GetDebugState(out DebugState state);
	}
}
