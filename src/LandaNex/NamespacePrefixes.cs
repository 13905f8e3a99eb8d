/*
 * Declares the XML namespace prefixes for DADX, WSDL and the reserved xml prefix.
 */
using LandaNex;

namespace LandaNex
{
	public class NamespacePrefixes
	{
		public const string DadxPrefix = "dadx";
		public const string WsdlPrefix = "wsdl";
		public const string XmlPrefix = "xml";		
	}

}
