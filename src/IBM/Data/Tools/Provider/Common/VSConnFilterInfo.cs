using System.Data;

namespace IBM.Data.Tools.Provider.Common
{
	/// <summary>
	/// The IDE's filters of a connection: a name prefix a folder of objects (FolderOptions: a
	/// row a folder, [1] its name such as "XmlSchemas", [2] the prefix) and the prefixes of the
	/// schemas shown (SchemaFilter, separated by blanks).
	/// </summary>
	public class VSConnFilterInfo
	{
		private DataSet folderOptions = new DataSet();
		private string schemaFilter = "";

		public DataSet FolderOptions
		{
			get { return folderOptions; }
			set { folderOptions = value; }
		}

		public string SchemaFilter
		{
			get { return schemaFilter; }
			set { schemaFilter = value; }
		}
	}
}
