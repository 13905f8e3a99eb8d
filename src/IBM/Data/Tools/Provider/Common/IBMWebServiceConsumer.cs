using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Web.Services.Description;
using System.Xml;
using System.Xml.Schema;

namespace IBM.Data.Tools.Provider.Common
{
	/// <summary>
	/// Reads a web service's WSDL (SOAP, document/literal or rpc): its operations, the parameters
	/// of each (name, mode IN/OUT/INOUT, XML Schema type and the DB2 type that holds it), and
	/// calls an operation.
	/// </summary>
	public class IBMWebServiceConsumer
	{
		private const string XsdNamespace = "http://www.w3.org/2001/XMLSchema";
		private const string SoapEnvelopeNamespace = "http://schemas.xmlsoap.org/soap/envelope/";

		private ServiceDescription description;
		private XmlSchemaSet schemas;

		public List<string> ParamNames = new List<string>();
		public Dictionary<string, string> ParamNameWsdlModeList = new Dictionary<string, string>();
		public Dictionary<string, string> ParamNameWsdlTypeList = new Dictionary<string, string>();
		public Dictionary<string, string> ParamNameDbTypeList = new Dictionary<string, string>();

		/// <summary>
		/// Reads the WSDL at a URL (or file path).
		/// </summary>
		public void Initialize(string wsdlUrl)
		{
			using (Stream stream = File.Exists(wsdlUrl) ? (Stream)File.OpenRead(wsdlUrl) : new WebClient().OpenRead(wsdlUrl))
				description = ServiceDescription.Read(stream);
			schemas = new XmlSchemaSet();
			schemas.XmlResolver = null;
			foreach (XmlSchema schema in description.Types.Schemas)
				schemas.Add(schema);
			schemas.Compile();
		}

		/// <summary>
		/// The names of the service's operations, in the order of its port types.
		/// </summary>
		public List<string> GetOperations()
		{
			List<string> operations = new List<string>();
			foreach (PortType portType in description.PortTypes)
			{
				foreach (Operation operation in portType.Operations)
				{
					if (!operations.Contains(operation.Name))
						operations.Add(operation.Name);
				}
			}
			return operations;
		}

		/// <summary>
		/// Fills the parameter lists with the parameters of an operation: those of its input (IN),
		/// the values of simple type of its output (OUT), INOUT when in both.
		/// </summary>
		public void InitializeParamInfo(string operationName)
		{
			ParamNames.Clear();
			ParamNameWsdlModeList.Clear();
			ParamNameWsdlTypeList.Clear();
			ParamNameDbTypeList.Clear();
			Operation operation = FindOperation(operationName);
			foreach (OperationMessage message in operation.Messages)
			{
				string mode = message is OperationInput ? "IN" : "OUT";
				foreach (KeyValuePair<string, XmlQualifiedName> parameter in Parts(message))
				{
					if (parameter.Value.Namespace != XsdNamespace)
						continue;
					if (ParamNames.Contains(parameter.Key))
					{
						ParamNameWsdlModeList[parameter.Key] = "INOUT";
						continue;
					}
					ParamNames.Add(parameter.Key);
					ParamNameWsdlModeList[parameter.Key] = mode;
					ParamNameWsdlTypeList[parameter.Key] = parameter.Value.Name;
					ParamNameDbTypeList[parameter.Key] = DbType(parameter.Value.Name);
				}
			}
		}

		/// <summary>
		/// Calls an operation with the values of its input parameters (in the order of
		/// InitializeParamInfo's IN and INOUT ones) and returns the reply: the SOAP body's content,
		/// or the whole reply when it is no SOAP message (a fault comes back as the fault).
		/// </summary>
		public string Invoke(string operationName, List<string> values)
		{
			Operation operation = FindOperation(operationName);
			string address, action;
			XmlQualifiedName wrapper;
			GetRequestInfo(operationName, out address, out action, out wrapper);
			StringBuilder content = new StringBuilder("<tns:" + wrapper.Name + ">");
			int index = 0;
			foreach (KeyValuePair<string, XmlQualifiedName> parameter in Parts(operation.Messages.Input))
			{
				string value = index < values.Count ? values[index] : "";
				content.Append("<tns:" + parameter.Key + ">" + System.Security.SecurityElement.Escape(value) + "</tns:" + parameter.Key + ">");
				index++;
			}
			content.Append("</tns:" + wrapper.Name + ">");
			string envelope = "<?xml version=\"1.0\" encoding=\"utf-8\"?><soapenv:Envelope xmlns:soapenv=\"" + SoapEnvelopeNamespace +
				"\" xmlns:tns=\"" + wrapper.Namespace + "\"><soapenv:Body>" + content + "</soapenv:Body></soapenv:Envelope>";

			HttpWebRequest request = (HttpWebRequest)WebRequest.Create(address);
			request.Method = "POST";
			request.ContentType = "text/xml; charset=utf-8";
			request.Headers.Add("SOAPAction", "\"" + action + "\"");
			byte[] bytes = Encoding.UTF8.GetBytes(envelope);
			using (Stream stream = request.GetRequestStream())
				stream.Write(bytes, 0, bytes.Length);
			string reply;
			try
			{
				using (WebResponse response = request.GetResponse())
				using (StreamReader reader = new StreamReader(response.GetResponseStream()))
					reply = reader.ReadToEnd();
			}
			catch (WebException e)
			{
				if (e.Response == null)
					throw;
				using (StreamReader reader = new StreamReader(e.Response.GetResponseStream()))
					reply = reader.ReadToEnd();
			}
			XmlDocument document = new XmlDocument();
			document.XmlResolver = null;
			try
			{
				document.LoadXml(reply);
			}
			catch (XmlException)
			{
				return reply;
			}
			XmlNamespaceManager names = new XmlNamespaceManager(document.NameTable);
			names.AddNamespace("soapenv", SoapEnvelopeNamespace);
			XmlNode replyBody = document.SelectSingleNode("/soapenv:Envelope/soapenv:Body", names);
			return replyBody == null ? reply : replyBody.InnerXml;
		}

		/// <summary>
		/// Where and how a request of an operation is sent: the SOAP address of the service, the
		/// SOAP action of the operation, and the element of the SOAP body that holds the values of
		/// its input (each as an element of the same namespace): a document/literal message's one
		/// element, else (rpc) the operation in the WSDL's target namespace.
		/// </summary>
		public void GetRequestInfo(string operationName, out string address, out string action, out XmlQualifiedName wrapper)
		{
			Message input = description.Messages[FindOperation(operationName).Messages.Input.Message.Name];
			wrapper = input.Parts.Count == 1 && !input.Parts[0].Element.IsEmpty ? input.Parts[0].Element
				: new XmlQualifiedName(operationName, description.TargetNamespace);
			Endpoint(operationName, out address, out action);
		}

		private Operation FindOperation(string operationName)
		{
			foreach (PortType portType in description.PortTypes)
			{
				foreach (Operation operation in portType.Operations)
				{
					if (operation.Name == operationName)
						return operation;
				}
			}
			throw new ArgumentException("The web service has no operation " + operationName);
		}

		/// <summary>
		/// The SOAP address of the service and the SOAP action of an operation.
		/// </summary>
		private void Endpoint(string operationName, out string address, out string action)
		{
			address = null;
			action = "";
			foreach (Service service in description.Services)
			{
				foreach (Port port in service.Ports)
				{
					foreach (object extension in port.Extensions)
					{
						SoapAddressBinding soapAddress = extension as SoapAddressBinding;
						if (soapAddress == null || address != null)
							continue;
						address = soapAddress.Location;
						Binding binding = description.Bindings[port.Binding.Name];
						foreach (OperationBinding operation in binding.Operations)
						{
							if (operation.Name != operationName)
								continue;
							foreach (object operationExtension in operation.Extensions)
							{
								SoapOperationBinding soapOperation = operationExtension as SoapOperationBinding;
								if (soapOperation != null)
									action = soapOperation.SoapAction;
							}
						}
					}
				}
			}
			if (address == null)
				throw new InvalidOperationException("The web service has no SOAP address");
		}

		/// <summary>
		/// The values a message carries, by name with their types: the parts of an rpc message,
		/// or the elements of the one element of a document/literal message.
		/// </summary>
		private List<KeyValuePair<string, XmlQualifiedName>> Parts(OperationMessage operationMessage)
		{
			List<KeyValuePair<string, XmlQualifiedName>> parts = new List<KeyValuePair<string, XmlQualifiedName>>();
			Message message = description.Messages[operationMessage.Message.Name];
			foreach (MessagePart part in message.Parts)
			{
				if (part.Element.IsEmpty)
				{
					parts.Add(new KeyValuePair<string, XmlQualifiedName>(part.Name, part.Type));
					continue;
				}
				XmlSchemaElement element = schemas.GlobalElements[part.Element] as XmlSchemaElement;
				XmlSchemaComplexType type = element == null ? null : element.ElementSchemaType as XmlSchemaComplexType;
				XmlSchemaSequence sequence = type == null ? null : type.ContentTypeParticle as XmlSchemaSequence;
				if (sequence == null)
					continue;
				foreach (XmlSchemaObject item in sequence.Items)
				{
					XmlSchemaElement child = item as XmlSchemaElement;
					if (child != null)
						parts.Add(new KeyValuePair<string, XmlQualifiedName>(child.QualifiedName.Name, child.ElementSchemaType.QualifiedName));
				}
			}
			return parts;
		}

		/// <summary>
		/// The DB2 type that holds values of an XML Schema type.
		/// </summary>
		private static string DbType(string xsdType)
		{
			switch (xsdType)
			{
				case "int": case "integer": case "unsignedShort": return "INTEGER";
				case "short": case "byte": case "unsignedByte": case "boolean": return "SMALLINT";
				case "long": case "unsignedInt": return "BIGINT";
				case "decimal": case "unsignedLong": return "DECIMAL";
				case "float": return "REAL";
				case "double": return "DOUBLE";
				case "date": return "DATE";
				case "time": return "TIME";
				case "dateTime": return "TIMESTAMP";
				case "base64Binary": case "hexBinary": return "BLOB";
				default: return "VARCHAR";
			}
		}
	}
}
