using System;
using System.Collections.Generic;
using System.Xml;

using IBM.Data.Tools.DataType.Common;
using IBM.Data.Tools.IBMObjects;
using IBM.Data.Tools.Utilities.Common;

namespace IBM.Data.Tools.Provider.Common
{
	/// <summary>
	/// The statements of web service functions (WebServiceFunction): an SQL function that sends a
	/// request of a web service's operation with the server's SOAP functions and returns values of
	/// the response. It is dropped as an SQL function is.
	/// </summary>
	public partial class VSFunc
	{
		/// <summary>
		/// The CREATE FUNCTION statement of a web service function. Its parameters are the
		/// operation's IN and INOUT ones (with late binding, first ENDPOINT_URL, the address of the
		/// service), whose values make the request's body as the WSDL (read again from its URL)
		/// describes it: DB2XML.SOAPHTTPNV sends it (SOAPHTTPNC, for a response of up to 1M as a
		/// CLOB) to the service's SOAP address with the operation's SOAP action. It returns the
		/// OUT and INOUT ones, each the text of the response's element of its name as its SQL
		/// type: one as a scalar function, several as a table function of one row; with none, the
		/// response. VSCreateDDLException when it has no name or the WSDL can't be read.
		/// </summary>
		private string GetWebServiceCreateStatement(WebServiceFunction function)
		{
			if (SQLIdentifierFormatter.FormatModelIdentifier(function.Name).Length == 0)
				throw new VSCreateDDLException(CNLS.loadString("FN_DDL_NO_NAME"), null);
			string address, action;
			XmlQualifiedName wrapper;
			try
			{
				connection.IBMWebServiceConsumer.Initialize(function.WSDLURL);
				connection.IBMWebServiceConsumer.GetRequestInfo(function.WSDLOperation, out address, out action, out wrapper);
			}
			catch (Exception e)
			{
				throw new VSCreateDDLException(e.Message, null);
			}
			string response = function.ResponseMsgSize ? "CLOB" : "VARCHAR";
			string returnType = function.ResponseMsgSize ? "CLOB(1M)" : "VARCHAR(3072)";
			List<string> parameters = new List<string>();
			List<string> returned = new List<string>();
			List<string> values = new List<string>();
			List<string> request = new List<string>();
			string text = "<tns:" + wrapper.Name + " xmlns:tns=\"" + wrapper.Namespace + "\">";
			if (function.LateBinding)
				parameters.Add("ENDPOINT_URL VARCHAR(256)");
			foreach (string name in function.ParamNameList)
			{
				string mode = Value(function.ParamMode, name);
				int length;
				string type = VSColumnTypes.TypeText(Value(function.ParamDB2Type, name), int.TryParse(Value(function.ParamSize, name), out length) ? length : 0, 0);
				if (mode == "IN" || mode == "INOUT")
				{
					parameters.Add(VSProc.Sql(name) + " " + type);
					request.Add(VSTable.StringLiteral(text + "<tns:" + name + ">"));
					request.Add(RequestText(VSProc.Sql(name), type));
					text = "</tns:" + name + ">";
				}
				if (mode == "OUT" || mode == "INOUT")
				{
					returned.Add(VSProc.Sql(name) + " " + type);
					returnType = type;
					values.Add("CAST(DB2XML.EXTRACT" + response + "(DB2XML.XML" + response + "(R.RESPONSE), " + VSTable.StringLiteral("//" + name) + ") AS " + type + ")");
				}
			}
			request.Add(VSTable.StringLiteral(text + "</tns:" + wrapper.Name + ">"));
			if (values.Count == 0)
				values.Add("R.RESPONSE");
			string create = "CREATE FUNCTION " + VSProc.QualifiedName(function, function.Name) + " (" + string.Join(", ", parameters.ToArray()) + ")\n\t"
				+ (returned.Count > 1 ? "RETURNS TABLE (" + string.Join(", ", returned.ToArray()) + ")" : "RETURNS " + returnType);
			if (SQLIdentifierFormatter.FormatModelIdentifier(function.SpecificName).Length > 0)
				create += "\n\tSPECIFIC " + VSProc.QualifiedName(function, function.SpecificName);
			return create + "\n\tLANGUAGE SQL READS SQL DATA EXTERNAL ACTION NOT DETERMINISTIC\nRETURN SELECT " + string.Join(", ", values.ToArray())
				+ "\n\tFROM (SELECT DB2XML.SOAPHTTPN" + (function.ResponseMsgSize ? "C" : "V") + "(" + (function.LateBinding ? "ENDPOINT_URL" : VSTable.StringLiteral(address))
				+ ", " + VSTable.StringLiteral(action) + ", " + string.Join(" || ", request.ToArray()) + ") AS RESPONSE FROM SYSIBM.SYSDUMMY1) AS R";
		}

		/// <summary>
		/// A parameter's value as the text of its element in a request: a string with its markup
		/// characters escaped, any other value as a string.
		/// </summary>
		private static string RequestText(string parameter, string type)
		{
			if (type.Contains("CHAR") || type.Contains("CLOB") || type.Contains("GRAPHIC"))
				return "REPLACE(REPLACE(" + parameter + ", '&', '&amp;'), '<', '&lt;')";
			return "CAST(" + parameter + " AS VARCHAR(254))";
		}

		private static string Value(Dictionary<string, string> values, string name)
		{
			string value;
			return values != null && values.TryGetValue(name, out value) && value != null ? value : "";
		}
	}
}
