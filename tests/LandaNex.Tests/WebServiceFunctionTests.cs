/*
 * Tests user-defined functions that call a SOAP service. Wsdl writes a document/literal WSDL with
 * the operations getQuote and ping to the temporary folder. The first test loads that file into
 * the function designer, picks getQuote and narrows a parameter's size. It then checks the
 * generated CREATE FUNCTION and its SOAP call, deploys it, and expects a call to fail with an
 * error. The second test fills a WebServiceFunction object directly, with late binding and an
 * INOUT parameter, and checks the table function DDL its provider makes. Rows flattens the
 * parameter grid into one string for comparison.
 */
using System;
using System.Collections;
using System.Data;
using System.IO;
using System.Windows.Forms;

using IBM.Data.Tools.GUI.Designers;
using IBM.Data.Tools.IBMObjects;
using IBM.Data.Tools.Utilities.Common;
using IBM.Data.Tools.Widgets;
using Xunit;

namespace LandaNex.Tests
{
	public class WebServiceFunctionTests
	{
		/// <summary>
		/// A service of two operations (document/literal): getQuote(symbol, days) gives price,
		/// ping(host) gives reply.
		/// </summary>
		private const string Quotes = "<definitions xmlns=\"http://schemas.xmlsoap.org/wsdl/\" xmlns:soap=\"http://schemas.xmlsoap.org/wsdl/soap/\" "
			+ "xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\" xmlns:tns=\"urn:quotes\" targetNamespace=\"urn:quotes\">"
			+ "<types><xsd:schema targetNamespace=\"urn:quotes\" elementFormDefault=\"qualified\">{0}</xsd:schema></types>{1}"
			+ "<service name=\"Quotes\"><port name=\"QuotesPort\" binding=\"tns:QuotesBinding\"><soap:address location=\"http://localhost:8080/quotes\"/></port></service></definitions>";

		/// <summary>
		/// Writes the service's WSDL to a file; its path.
		/// </summary>
		internal static string Wsdl()
		{
			// The file name is fixed, so each call overwrites the file with the same content.
			string wsdl = Path.Combine(Path.GetTempPath(), "wsudftests.wsdl");
			string elements = "", messages = "", operations = "", bindings = "";
			// Each triple holds the operation name, its input fields and its output fields,
			// written as name:type pairs separated by spaces.
			foreach (string[] operation in new string[][] { new[] { "getQuote", "symbol:string days:int", "price:double" }, new[] { "ping", "host:string", "reply:string" } })
			{
				// i = 1 builds the request from operation[1], named getQuote. i = 2 builds the
				// response from operation[2], named getQuoteResponse.
				for (int i = 1; i < 3; i++)
				{
					string name = operation[0] + (i == 1 ? "" : "Response");
					elements += "<xsd:element name=\"" + name + "\"><xsd:complexType><xsd:sequence>";
					// "symbol:string days:int" gives the elements symbol of xsd:string and days of
					// xsd:int.
					foreach (string value in operation[i].Split(' '))
						elements += "<xsd:element name=\"" + value.Split(':')[0] + "\" type=\"xsd:" + value.Split(':')[1] + "\"/>";
					elements += "</xsd:sequence></xsd:complexType></xsd:element>";
					// Each message has a single part, "parameters", that refers to the wrapper
					// element, as document/literal style expects.
					messages += "<message name=\"" + name + "\"><part name=\"parameters\" element=\"tns:" + name + "\"/></message>";
				}
				operations += "<operation name=\"" + operation[0] + "\"><input message=\"tns:" + operation[0] + "\"/><output message=\"tns:" + operation[0] + "Response\"/></operation>";
				// The soapAction urn:quotes#getQuote is the action the generated function later
				// passes to its SOAP call.
				bindings += "<operation name=\"" + operation[0] + "\"><soap:operation soapAction=\"urn:quotes#" + operation[0] + "\"/>"
					+ "<input><soap:body use=\"literal\"/></input><output><soap:body use=\"literal\"/></output></operation>";
			}
			// Quotes has only the placeholders {0} and {1}: the schema elements go into {0}, and
			// the messages, port type and binding go into {1}.
			File.WriteAllText(wsdl, string.Format(Quotes, elements, messages + "<portType name=\"QuotesType\">" + operations + "</portType>"
				+ "<binding name=\"QuotesBinding\" type=\"tns:QuotesType\"><soap:binding style=\"document\" transport=\"http://schemas.xmlsoap.org/soap/http\"/>" + bindings + "</binding>"));
			return wsdl;
		}

		[Fact]
		public void AnOperationsParametersMakeAFunctionThatCallsTheService()
		{
			Designers.Run("DROP FUNCTION IF EXISTS WSQ1");
			IBMVSDesigner designer = Designers.Launch("WSUDFDesignerFactory", "");
			Control view = designer.GetView(0);
			WSDLWidget service = (WSDLWidget)view.Controls.Find("wsdlWidget1", true)[0];
			// A WSDL that cannot be read is reported.
			service.wsdlURLTxtBox.Text = Path.Combine(Path.GetTempPath(), "none", "none.wsdl");
			// Answering returns the message box's caption and ": " before its texts, so a caption
			// of Error gives "Error: ".
			Assert.StartsWith("Error: ", Designers.Answering(service.browseBtn.PerformClick));
			service.wsdlURLTxtBox.Text = Wsdl();
			service.browseBtn.PerformClick();
			Assert.Equal(new object[] { "getQuote", "ping" }, new ArrayList(service.wsdlOpeartionsComboBox.Items).ToArray());
			service.wsdlOpeartionsComboBox.SelectedItem = "getQuote";
			DataTable parameters = service.gridControlWidget1.DataSource;
			// Each row reads name, mode, XML type, SQL type and size. The empty size of price
			// leaves "DOUBLE ;".
			Assert.Equal("symbol IN string VARCHAR 254;days IN int INTEGER 4;price OUT double DOUBLE ;", Rows(parameters));
			// Column 4 is the size, so symbol becomes VARCHAR(10) in the script.
			parameters.Rows[0][4] = "10";
			((FunctionNameWidget)view.Controls.Find("functionNameWidget1", true)[0]).ObjectName = "WSQ1";

			string script = Designers.Click(designer, CNLS.loadString("TOOLBAR_SHOW_SCRIPT_CMD"));
			Assert.Contains("CREATE FUNCTION WSQ1 (\"symbol\" VARCHAR(10), \"days\" INTEGER)\n\tRETURNS DOUBLE\n", script);
			// The string parameter has & and < escaped before it enters the XML, and the integer
			// is cast to VARCHAR(254).
			Assert.Contains("DB2XML.SOAPHTTPNV('http://localhost:8080/quotes', 'urn:quotes#getQuote', '<tns:getQuote xmlns:tns=\"urn:quotes\"><tns:symbol>' || "
				+ "REPLACE(REPLACE(\"symbol\", '&', '&amp;'), '<', '&lt;') || '</tns:symbol><tns:days>' || CAST(\"days\" AS VARCHAR(254)) || '</tns:days></tns:getQuote>')", script);
			Designers.Click(designer, CNLS.loadString("TOOLBAR_EXECUTE_SCRIPT_CMD"));
			// The deployed function exists, but calling it must raise an error naming the missing
			// SOAP request.
			Exception call = Assert.ThrowsAny<Exception>(() => Designers.Run("VALUES WSQ1('IBM', 5)"));
			Assert.Contains("sends no SOAP request", call.Message);
			Designers.Run("DROP FUNCTION WSQ1");
		}

		/// <summary>
		/// A function of several results is a table function of one row; with late binding it
		/// sends to the address it is given, and a response of up to 1M is a CLOB.
		/// </summary>
		[Fact]
		public void SeveralResultsMakeATableFunctionThatSendsToTheAddressGiven()
		{
			Designers.Run("DROP FUNCTION IF EXISTS WSQ2");
			WebServiceFunction function = new WebServiceFunction { Name = "WSQ2", Parent = Designers.Connection(), WSDLURL = Wsdl(), WSDLOperation = "getQuote",
				LateBinding = true, ResponseMsgSize = true };
			// days is INOUT, so it is both an argument and a result column. price is OUT only, so
			// it is a result column only.
			foreach (string[] parameter in new[] { new[] { "symbol", "IN", "VARCHAR", "8" }, new[] { "days", "INOUT", "INTEGER", "4" }, new[] { "price", "OUT", "DOUBLE", "" } })
			{
				function.ParamNameList.Add(parameter[0]);
				function.ParamMode[parameter[0]] = parameter[1];
				function.ParamDB2Type[parameter[0]] = parameter[2];
				function.ParamSize[parameter[0]] = parameter[3];
			}
			string create = Designers.Connection().VsConnInst.FuncFolderProvider.GetCreateDDL(function);
			// Late binding puts ENDPOINT_URL first among the arguments. Two results make a table
			// function.
			Assert.Contains("WSQ2 (ENDPOINT_URL VARCHAR(256), \"symbol\" VARCHAR(8), \"days\" INTEGER)\n\tRETURNS TABLE (\"days\" INTEGER, \"price\" DOUBLE)", create);
			Designers.Run(create);
			// The error message must echo the address given in the call.
			Exception call = Assert.ThrowsAny<Exception>(() => Designers.Run("SELECT * FROM TABLE(WSQ2('http://localhost/q', 'IBM', 5))"));
			Assert.Contains("SOAPHTTPNC is a stand-in: it sends no SOAP request (to http://localhost/q)", call.Message);
			Designers.Run("DROP FUNCTION WSQ2");
		}

		private static string Rows(DataTable table)
		{
			string text = "";
			foreach (DataRow row in table.Rows)
				text += string.Join(" ", Array.ConvertAll(row.ItemArray, Convert.ToString)) + ";";
			return text;
		}
	}
}
