namespace IBM.Data.Tools.IBMObjects
{
	/// <summary>
	/// A check constraint of a table, as the constraint list of the object model holds it
	/// (TableObject2.listOfCheckConstraints); ConstraintDefinition is the one kind there is.
	/// </summary>
	public interface IConstraint
	{
		/// <summary>
		/// The place of the constraint in the designer's list (its grid row).
		/// </summary>
		int PositionProp { get; set; }
	}
}
