using System.Xml;

namespace IBM.Data.Tools.IBMObjects
{
	/// <summary>
	/// A parameter of a function, or a column a table function returns.
	/// </summary>
	public class ColumnDefinition : ParameterObject2
	{
		public ColumnDefinition(string name, string dataType) : base(name, dataType)
		{
		}

		public ColumnDefinition(XmlNode column) : base(column)
		{
		}
	}
}
