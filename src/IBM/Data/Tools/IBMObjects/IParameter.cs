namespace IBM.Data.Tools.IBMObjects
{
	/// <summary>
	/// A parameter of a routine, as a property class shows and edits it.
	/// </summary>
	public interface IParameter
	{
	}
}
