// Stand-in for IBM's DB2 .NET provider (IBM.Data.DB2), handing on to Npgsql: PostgreSQL has no index
// over XML data, so DB2's
//   CREATE [UNIQUE] INDEX name ON table (xml-column) GENERATE KEY USING XMLPATTERN 'pattern'
//   AS SQL type [IGNORE | REJECT INVALID VALUES]
// becomes a call of the stand-in server's procedure SYSIBM.CREATE_XML_INDEX (stubs/setup.sql),
// which makes a PostgreSQL expression index on the values the pattern selects and keeps DB2's
// definition of the index for the catalog (SYSCAT.INDEXXMLPATTERNS).
using System.Text.RegularExpressions;

namespace IBM.Data.DB2
{
	internal static class Db2XmlIndex
	{
		private static readonly Regex Statement = new Regex(
			@"^\s*CREATE\s+(?<unique>UNIQUE\s+)?INDEX\s+(?<name>.+?)\s+ON\s+(?<table>.+?)\s*\(\s*(?<column>[^()]+?)\s*\)\s*" +
			@"GENERATE\s+KEY\s+USING\s+XMLPATTERN\s+(?<pattern>'(?:[^']|'')*')\s+AS\s+SQL\s+(?<type>.+?)" +
			@"(?:\s+(?<invalid>IGNORE|REJECT)\s+INVALID\s+VALUES)?\s*$",
			RegexOptions.IgnoreCase | RegexOptions.Singleline);

		/// <summary>
		/// A CREATE INDEX statement of an index over XML data as the call that does its work on the
		/// stand-in; any other text as it is.
		/// </summary>
		internal static string Rewrite(string sql)
		{
			Match match = Statement.Match(sql);
			if (!match.Success)
			{
				return sql;
			}
			return "CALL SYSIBM.CREATE_XML_INDEX(" + Name(match, "name") + ", " + Name(match, "table") + ", " + Name(match, "column") + ", "
				+ match.Groups["pattern"].Value + ", '" + match.Groups["type"].Value.Replace("'", "''") + "', "
				+ (match.Groups["unique"].Success ? "TRUE" : "FALSE") + ", "
				+ (match.Groups["invalid"].Value.ToUpperInvariant() == "REJECT" ? "TRUE" : "FALSE") + ")";
		}

		/// <summary>
		/// A name of the statement as a string literal, as PostgreSQL reads the name (quoted upper
		/// case where DB2 folds it).
		/// </summary>
		private static string Name(Match match, string group)
		{
			int markers;
			string name = Db2SqlText.Rewrite(match.Groups[group].Value, out markers);
			return "'" + name.Replace("'", "''") + "'";
		}
	}
}
