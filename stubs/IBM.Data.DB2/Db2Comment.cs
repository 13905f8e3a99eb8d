// Stand-in for IBM's DB2 .NET provider (IBM.Data.DB2), handing on to Npgsql: DB2 comments on a view
// with COMMENT ON TABLE, which PostgreSQL takes for tables only, so that statement becomes a call of
// the stand-in server's procedure SYSIBM.COMMENT_ON_TABLE (stubs/setup.sql), which comments on the
// table or view of that name. DB2's COMMENT ON XSROBJECT schema.name IS '...' comments on an object
// of the XML schema repository, which PostgreSQL lacks; it becomes a call of SYSIBM.COMMENT_ON_XSROBJECT,
// with the name's parts as DB2 reads them (unquoted in upper case; no schema: null, the current schema).
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace IBM.Data.DB2
{
	internal static class Db2Comment
	{
		private static readonly Regex Statement = new Regex(@"^\s*COMMENT\s+ON\s+(?<kind>TABLE|XSROBJECT)\s+(?<name>.+?)\s+IS\s+(?<text>'(?:[^']|'')*')\s*$",
			RegexOptions.IgnoreCase | RegexOptions.Singleline);

		/// <summary>
		/// A COMMENT ON TABLE or XSROBJECT statement as the call that does its work on the stand-in;
		/// any other text as it is.
		/// </summary>
		internal static string Rewrite(string sql)
		{
			Match match = Statement.Match(sql);
			if (!match.Success)
			{
				return sql;
			}
			string text = match.Groups["text"].Value;
			if (match.Groups["kind"].Value.ToUpperInvariant() == "TABLE")
			{
				int markers;
				string name = Db2SqlText.Rewrite(match.Groups["name"].Value, out markers);
				return "CALL SYSIBM.COMMENT_ON_TABLE('" + name.Replace("'", "''") + "', " + text + ")";
			}
			List<string> parts = Db2SqlText.SplitName(match.Groups["name"].Value);
			string schema = parts.Count > 1 ? "'" + parts[0].Replace("'", "''") + "'" : "NULL";
			return "CALL SYSIBM.COMMENT_ON_XSROBJECT(" + schema + ", '" + parts[parts.Count - 1].Replace("'", "''") + "', " + text + ")";
		}
	}
}
