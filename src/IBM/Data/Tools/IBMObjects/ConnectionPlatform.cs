using System;
using System.Xml;

using IBM.Data.Tools.db2vcmui.nongui;
using IBM.Data.Tools.db2vcxml;

namespace IBM.Data.Tools.IBMObjects
{
	/// <summary>
	/// The platform of a connection's server, read from the connection's description (the
	/// provider connection's GetXml: PLATFORM UW, OS390, AS400 or IDS; VERSION; SCHEMA), and the
	/// product the code is made for (b).
	/// </summary>
	public class ConnectionPlatform
	{
		public enum Product
		{
			Db2, SqlServer
		}

		protected DB2SQLParserAnalyzer analyzer;
		private string platform = "";
		private string schema = "";
		private int version = 0;
		private Product product = Product.Db2;

		public ConnectionPlatform(string connectionXml)
		{
			Read(connectionXml);
		}

		public ConnectionPlatform(string connectionXml, Db2ObjectDefinition connection)
		{
			Read(connectionXml == null || connectionXml.Trim().Length == 0 ? connection.Xml : connectionXml);
		}

		public ConnectionPlatform(Db2ObjectDefinition connection)
		{
			Read(connection.Xml);
		}

		private void Read(string connectionXml)
		{
			if (connectionXml == null || connectionXml.Trim().Length == 0)
				return;
			XmlDocument document = new XmlDocument();
			document.LoadXml(connectionXml);
			platform = Value(document, "PLATFORM").ToUpperInvariant();
			schema = Value(document, "SCHEMA");
			string major = Value(document, "VERSION").Split('.')[0];
			Int32.TryParse(major, out version);
		}

		private static string Value(XmlDocument document, string name)
		{
			XmlNode node = document.SelectSingleNode("//" + name);
			return node == null ? "" : node.InnerText.Trim();
		}

		/// <summary>
		/// Sets the product the code is made for.
		/// </summary>
		public void SetProduct(Product productName)
		{
			product = productName;
		}

		/// <summary>
		/// The server is DB2 for i.
		/// </summary>
		public bool IsAS400()
		{
			return platform == "AS400";
		}

		public bool IsOS390()
		{
			return platform == "OS390";
		}

		/// <summary>
		/// The server is DB2 for Linux, UNIX and Windows.
		/// </summary>
		public bool IsLUW()
		{
			return platform == "UW" || platform == "LUW";
		}

		/// <summary>
		/// The analyzer of the SQL of the connection's database.
		/// </summary>
		public DB2SQLParserAnalyzer Analyzer
		{
			get { return analyzer; }
		}

		/// <summary>
		/// The connection's current schema.
		/// </summary>
		public string Schema()
		{
			return schema;
		}

		/// <summary>
		/// The major version of the server.
		/// </summary>
		public int DBVersionNumber
		{
			get { return version; }
		}
	}
}
