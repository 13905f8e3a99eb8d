namespace IBM.Data.Tools.Property
{
	/// <summary>
	/// The properties of a parameter of a function, as those of a procedure's (a function's
	/// parameters are IN parameters).
	/// </summary>
	public class UDFParamProperties : SPParamProperties
	{
	}
}
