namespace IBM.Data.Tools.Provider.Common
{
	/// <summary>
	/// What the connection's commands do with a statement.
	/// </summary>
	public enum VSDbCommandInstOption
	{
		Execute
	}
}
