namespace IBM.Data.Tools.IBMObjects
{
	/// <summary>
	/// A user-defined function of the database.
	/// </summary>
	public class FunctionObject : RoutineObject
	{
		/// <summary>
		/// The module the function belongs to; empty for a function of no module.
		/// </summary>
		public string FunctionModuleName()
		{
			return ModuleName();
		}
	}
}
