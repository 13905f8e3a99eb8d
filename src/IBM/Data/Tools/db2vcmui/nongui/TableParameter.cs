namespace IBM.Data.Tools.db2vcmui.nongui
{
	/// <summary>
	/// A parameter that a column of a table is mapped to (the import of columns).
	/// </summary>
	public interface TableParameter
	{
	}
}
