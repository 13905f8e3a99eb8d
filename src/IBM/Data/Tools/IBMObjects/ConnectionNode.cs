namespace IBM.Data.Tools.IBMObjects
{
	/// <summary>
	/// An object of a data connection's tree as a designer is given it: its name, comment and
	/// parent (the data connection, DataConn), an object on the server (IServerCore).
	/// </summary>
	public interface ConnectionNode : IServerCore
	{
		string Name { get; set; }

		string Comment { get; }

		Core Parent { get; }
	}
}
