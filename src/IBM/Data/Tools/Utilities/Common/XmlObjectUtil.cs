using System.Xml;

using IBM.Data.Tools.IBMObjects;

namespace IBM.Data.Tools.Utilities.Common
{
	public class XmlObjectUtil
	{
		/// <summary>
		/// The description of a data connection (VSConnection.GetXml) as a document.
		/// </summary>
		public static XmlDocument CreateXmlDocument(DataConn connection)
		{
			XmlDocument document = new XmlDocument();
			document.XmlResolver = null;
			document.LoadXml(connection.VsConnInst.GetXml());
			return document;
		}
	}
}
