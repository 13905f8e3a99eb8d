/*
 * Lists the string keys for the operation name and description, the DADX and WSDL file paths, and
 * the test-client option.
 */
namespace LandaNex
{
	public class DesignerStrings
	{		
		public const string OperationKey = "Operation";
		public const string OperationDescriptionKey = "OperationDescription";
		public const string DadxAbsoluteFileNameKey = "DadxAbsoluteFileName";
		public const string DadxDescriptionKey = "DadxDescription";
		public const string WsdlAbsoluteFileNameKey = "WsdlAbsoluteFileName";
		public const string OpenTestClientKey = "OpenTestClient";
	}

}
