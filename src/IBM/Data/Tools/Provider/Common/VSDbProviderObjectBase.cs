using System.Collections;

namespace IBM.Data.Tools.Provider.Common
{
	/// <summary>
	/// The provider of a folder of objects (tables, views): it keeps options per object for the
	/// designers, such as the data view's filter conditions, while the connection is open.
	/// </summary>
	public class VSDbProviderObjectBase
	{
		private Hashtable options = new Hashtable();

		/// <summary>
		/// The options kept for schema.name, or "" when none are.
		/// </summary>
		public string GetOptions(string schema, string name)
		{
			string kept = options[schema + "." + name] as string;
			return kept == null ? "" : kept;
		}

		/// <summary>
		/// Keeps options (an XML text) for schema.name, in place of those kept before.
		/// </summary>
		public void SetOptions(string schema, string name, string optionsXml)
		{
			options[schema + "." + name] = optionsXml;
		}
	}
}
