/*
 * Holds one web service's adapter name, service name, test URL, credentials and operation
 * defaults. Each new instance starts with a single default operation and placeholder file names.
 */
namespace LandaNex
{
	public class ServiceSettings
	{
		public string AdapterName;
		public string ServiceName;
		public string TestUrl;
		public string UserID;
		public string Password;

		public OperationDefaults[] Operations;
		
		/// <summary>
		/// These placeholders equal the DesignerStrings key names, not real paths.
		/// </summary>
		public string DadxFileName		= "DadxAbsoluteFileName";
		public string DadxDescriptionText	= "DadxDescription";
		public string WsdlFileName		= "WsdlAbsoluteFileName";
		public bool OpenTestClientEnabled	= true;
                
		public ServiceSettings()
		{
			this.Operations = new OperationDefaults[]{new OperationDefaults()};
		}
	}

	public class OperationDefaults
	{
		public string DefaultKind = "Query";
		public string DefaultName = "OperationName";
		public string DefaultDescription = "OperationDescription";
	}
}
