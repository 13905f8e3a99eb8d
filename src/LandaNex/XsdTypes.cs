/*
 * Lists XSD type names, each with the xsd prefix, used as column data types.
 */
namespace LandaNex
{
	public class XsdTypes
	{
		//column data types
		public const string XsdLong = "xsd:long";
		public const string XsdString = "xsd:string";
		public const string XsdDate = "xsd:date";
		public const string XsdDecimal = "xsd:decimal";
		public const string XsdDouble = "xsd:double";
		public const string XsdInt = "xsd:int";
		public const string XsdFloat = "xsd:float";
		public const string XsdShort = "xsd:short";
		public const string XsdTime = "xsd:time";
		/// <summary>
		/// dateTime keeps the XSD camel case, and each of these strings has to match the schema
		/// type name exactly.
		/// </summary>
		public const string XsdDateTime = "xsd:dateTime";
		public const string XsdByte = "xsd:byte";
	}
}
