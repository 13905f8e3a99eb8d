using System.Collections.Generic;

namespace IBM.Data.Tools.IBMObjects
{
	/// <summary>
	/// A function of the database that calls an operation of a web service (SOAP over HTTP): the
	/// WSDL that describes the service, the operation, and its parameters by name (ParamNameList,
	/// in their order) with their mode (IN, OUT or INOUT), XML Schema type in the WSDL, the SQL
	/// type that holds them and its size. Its IN and INOUT parameters are the function's, its OUT
	/// and INOUT ones what it returns. With late binding the address of the service is given when
	/// the function is called; WSSoapEnv takes the response as VARCHAR, ResponseMsgSize as a CLOB.
	/// </summary>
	public class WebServiceFunction : FunctionObject
	{
		public string WSDLURL { get; set; } = "";
		public string WSDLOperation { get; set; } = "";
		public List<string> ParamNameList { get; set; } = new List<string>();
		public Dictionary<string, string> ParamMode { get; set; } = new Dictionary<string, string>();
		public Dictionary<string, string> ParamWSDLType { get; set; } = new Dictionary<string, string>();
		public Dictionary<string, string> ParamDB2Type { get; set; } = new Dictionary<string, string>();
		public Dictionary<string, string> ParamSize { get; set; } = new Dictionary<string, string>();
		public bool LateBinding { get; set; }
		public bool WSSoapEnv { get; set; } = true;
		public bool ResponseMsgSize { get; set; }
	}
}
