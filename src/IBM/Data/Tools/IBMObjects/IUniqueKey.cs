namespace IBM.Data.Tools.IBMObjects
{
	/// <summary>
	/// A unique key of a table (KeyDefinition).
	/// </summary>
	public interface IUniqueKey
	{
	}
}
