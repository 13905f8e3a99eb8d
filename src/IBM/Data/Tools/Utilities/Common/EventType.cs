namespace IBM.Data.Tools.Utilities.Common
{
	/// <summary>
	/// The kind of a record of the function trace (VsaiDB2Trace.FncData's probe).
	/// </summary>
	public enum EventType
	{
		GENERAL = 1
	}
}
