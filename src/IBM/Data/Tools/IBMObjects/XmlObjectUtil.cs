using System.Xml;

namespace IBM.Data.Tools.IBMObjects
{
	public class XmlObjectUtil
	{
		/// <summary>
		/// The data connection described as the designers' editors read it (see
		/// VSConnection.GetXml), or null for none.
		/// </summary>
		public static XmlDocument CreateXmlDocument(DataConn dataConn)
		{
			if (dataConn == null || dataConn.VsConnInst == null)
				return null;
			XmlDocument document = new XmlDocument();
			document.LoadXml(dataConn.VsConnInst.GetXml());
			return document;
		}
	}
}
