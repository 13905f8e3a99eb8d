namespace IBM.Data.Tools.Debugger
{
	/// <summary>
	/// The state of the IDE's debug environment: no session (eDebugStateDesignMode), a session
	/// running (eDebugStateDebugMode), or one that has ended (eDebugStateZombie).
	/// </summary>
	public enum DebugState
	{
		eDebugStateDesignMode, eDebugStateDebugMode, eDebugStateZombie
	}
}
