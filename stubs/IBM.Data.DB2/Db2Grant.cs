// Stand-in for IBM's DB2 .NET provider (IBM.Data.DB2), handing on to Npgsql: turns DB2's GRANT and
// REVOKE of privileges on tables, views and routines into PostgreSQL's before the rest of the text is
// rewritten (Db2SqlText).
//
// DB2 names the kind of each grantee (USER A, GROUP B, ROLE C, PUBLIC); PostgreSQL has roles only
// and takes GROUP as a noise word, so USER and ROLE are dropped. DB2's table privileges CONTROL,
// ALTER and INDEX have no PostgreSQL privilege of their name: CONTROL is granted as ALL PRIVILEGES,
// ALTER as TRIGGER (the part of ALTER that PostgreSQL grants apart) and INDEX as TRUNCATE (a
// privilege DB2 does not have), and SYSCAT.TABAUTH in stubs/setup.sql reads them back the same way.
// So on the stand-in REVOKE CONTROL takes all the table privileges, where DB2 leaves the others.
using System.Text.RegularExpressions;

namespace IBM.Data.DB2
{
	internal static class Db2Grant
	{
		private static readonly Regex Statement = new Regex(@"^(?<head>\s*(?:GRANT|REVOKE)\s+)(?<privileges>.*?)(?<on>\s+ON\s+)(?<rest>.*)$",
			RegexOptions.IgnoreCase | RegexOptions.Singleline);

		// What follows ON for objects that are not tables or views.
		private static readonly Regex OtherObject = new Regex(@"^(?:FUNCTION|PROCEDURE|SPECIFIC|METHOD|SEQUENCE|SCHEMA|DATABASE|INDEX|PACKAGE|" +
			@"TABLESPACE|SERVER|VARIABLE|MODULE|TYPE|XSROBJECT|WORKLOAD)\s", RegexOptions.IgnoreCase);

		private static readonly Regex TablePrivilege = new Regex(@"\b(?:CONTROL|ALTER|INDEX)\b", RegexOptions.IgnoreCase);

		private static readonly Regex GranteeKind = new Regex(@"(?<before>\b(?:TO|FROM)\s+|,\s*)(?:USER|ROLE)\s+", RegexOptions.IgnoreCase);

		/// <summary>
		/// A GRANT or REVOKE statement as PostgreSQL takes it; any other text as it is.
		/// </summary>
		internal static string Rewrite(string sql)
		{
			Match match = Statement.Match(sql);
			if (!match.Success)
			{
				return sql;
			}
			string privileges = match.Groups["privileges"].Value;
			string rest = match.Groups["rest"].Value;
			if (!OtherObject.IsMatch(rest))
			{
				privileges = TablePrivilege.Replace(privileges, delegate (Match word)
				{
					switch (word.Value.ToUpperInvariant())
					{
						case "CONTROL":
							return "ALL PRIVILEGES";
						case "ALTER":
							return "TRIGGER";
						default:
							return "TRUNCATE";
					}
				});
			}
			rest = GranteeKind.Replace(rest, "${before}");
			return match.Groups["head"].Value + privileges + match.Groups["on"].Value + rest;
		}
	}
}
