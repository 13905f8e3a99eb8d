namespace IBM.Data.Tools.IBMObjects
{
	/// <summary>
	/// A trigger of a table or view, as the trigger lists of the object model hold it
	/// (TableWithColumns.ListOfTriggers); TriggerObject is the one kind there is.
	/// </summary>
	public interface ITrigger
	{
	}
}
