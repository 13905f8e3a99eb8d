using System.Collections;

namespace IBM.Data.Tools.GUI.Designers.QBuilderHandle
{
	/// <summary>
	/// The queries of the IDE's query-builder documents, by document number. The IDE's query
	/// builder is not here, so no document registers a query.
	/// </summary>
	public class QueryBuilderHelper
	{
		private static Hashtable queries = new Hashtable();

		/// <summary>
		/// The query of a query-builder document, or null.
		/// </summary>
		public static string GetQueryText(int queryBuilderId)
		{
			return queries[queryBuilderId] as string;
		}
	}
}
