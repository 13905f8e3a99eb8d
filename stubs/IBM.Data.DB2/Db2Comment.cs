// Stand-in for IBM's DB2 .NET provider (IBM.Data.DB2), handing on to Npgsql: DB2 comments on a view
// with COMMENT ON TABLE, which PostgreSQL takes for tables only, so that statement becomes a call of
// the stand-in server's procedure SYSIBM.COMMENT_ON_TABLE (stubs/setup.sql), which comments on the
// table or view of that name.
using System.Text.RegularExpressions;

namespace IBM.Data.DB2
{
	internal static class Db2Comment
	{
		private static readonly Regex Statement = new Regex(@"^\s*COMMENT\s+ON\s+TABLE\s+(?<name>.+?)\s+IS\s+(?<text>'(?:[^']|'')*')\s*$",
			RegexOptions.IgnoreCase | RegexOptions.Singleline);

		/// <summary>
		/// A COMMENT ON TABLE statement as the call that does its work on the stand-in; any other
		/// text as it is.
		/// </summary>
		internal static string Rewrite(string sql)
		{
			Match match = Statement.Match(sql);
			if (!match.Success)
			{
				return sql;
			}
			int markers;
			string name = Db2SqlText.Rewrite(match.Groups["name"].Value, out markers);
			return "CALL SYSIBM.COMMENT_ON_TABLE('" + name.Replace("'", "''") + "', " + match.Groups["text"].Value + ")";
		}
	}
}
