namespace IBM.Data.Tools.IBMObjects
{
	/// <summary>
	/// A user-defined function of one of the kinds the function providers make: an SQL function
	/// (FunctionObject) here; each kind of function designer hands its own to VSFunc.
	/// </summary>
	public interface IFunction
	{
	}
}
