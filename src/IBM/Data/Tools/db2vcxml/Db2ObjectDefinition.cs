namespace IBM.Data.Tools.db2vcxml
{
	/// <summary>
	/// The description of a DB2 object as XML: its text and the tag of its element in it (a
	/// connection's description is a CONNECTION element).
	/// </summary>
	public class Db2ObjectDefinition
	{
		private string tag;
		private string xml;

		public Db2ObjectDefinition(string tag, string xml)
		{
			this.tag = tag;
			this.xml = xml;
		}

		public string Tag
		{
			get { return tag; }
		}

		public string Xml
		{
			get { return xml; }
		}
	}
}
