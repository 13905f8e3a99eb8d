namespace IBM.Data.Tools.IBMObjects
{
	/// <summary>
	/// An index of a table, as the index lists of the object model hold it
	/// (TableWithColumns.ListOfIndexes); DbIndex is the kind there is.
	/// </summary>
	public interface IIndex
	{
	}
}
