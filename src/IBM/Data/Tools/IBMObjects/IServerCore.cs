namespace IBM.Data.Tools.IBMObjects
{
	/// <summary>
	/// An object that lives on the database server, such as a table, a view or a routine: what
	/// the providers generate statements for.
	/// </summary>
	public interface IServerCore
	{
	}
}
