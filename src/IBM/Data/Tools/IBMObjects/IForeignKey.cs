namespace IBM.Data.Tools.IBMObjects
{
	/// <summary>
	/// A foreign key of a table (ForeignKeyObject).
	/// </summary>
	public interface IForeignKey
	{
	}
}
