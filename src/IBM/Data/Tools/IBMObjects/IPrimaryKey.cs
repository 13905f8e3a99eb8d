namespace IBM.Data.Tools.IBMObjects
{
	/// <summary>
	/// The primary key of a table (PrimaryKeyObject).
	/// </summary>
	public interface IPrimaryKey
	{
	}
}
