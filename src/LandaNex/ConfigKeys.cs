/*
 * Names the configuration section and entry tags as string constants, so code that reads and
 * writes the settings uses one spelling.
 */
using LandaNex;

namespace LandaNex
{
	public class ConfigKeys
	{
		public const string DataAdaptersTag = "DATA_ADAPTERS";
		public const string DataAdapterTag = "DATA_ADAPTER";
		public const string WsdlLocationTag = "WSDL_Location";
		public const string TestUrlTag = "TestUrl";
		public const string WsdlDocTag = "WSDoc";
		public const string OperationDocTag = "OperationDoc";
		public const string WebServicesTag = "WebServices";
	}
}
