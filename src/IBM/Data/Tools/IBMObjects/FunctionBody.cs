using System.Xml;

namespace IBM.Data.Tools.IBMObjects
{
	/// <summary>
	/// The body of a function in the script generator's session model: the statement whose
	/// result the function returns (the columns it returns: ReturnedColumns(bool, ConnectionPlatform, ...)).
	/// </summary>
	public class FunctionBody : IFunctionBody
	{
		public FunctionBody()
		{
		}

		public FunctionBody(XmlNode statement) : base(statement)
		{
		}
	}
}
