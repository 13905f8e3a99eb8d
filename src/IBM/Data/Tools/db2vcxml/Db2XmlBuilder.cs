using System.Xml;

namespace IBM.Data.Tools.db2vcxml
{
	/// <summary>
	/// Finds the descriptions of DB2 objects in XML.
	/// </summary>
	public class Db2XmlBuilder
	{
		/// <summary>
		/// Loads a definition's XML into a document and finds the first element of its tag there
		/// (node stays null when there is none).
		/// </summary>
		public static void locateNodeWithTag(XmlDocument document, Db2ObjectDefinition definition, ref XmlNode node)
		{
			if (definition == null || definition.Xml == null || definition.Xml.Trim().Length == 0)
				return;
			document.LoadXml(definition.Xml);
			node = document.SelectSingleNode("//" + definition.Tag);
		}
	}
}
