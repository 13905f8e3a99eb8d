// Stand-in for IBM's DB2 .NET provider (IBM.Data.DB2), handing on to Npgsql: turns DB2's table
// statements that PostgreSQL writes otherwise into what it takes: RENAME TABLE name TO new-name
// becomes ALTER TABLE name RENAME TO new-name, and the IN tablespace clause that ends a CREATE
// TABLE statement becomes TABLESPACE tablespace.
using System.Text.RegularExpressions;

namespace IBM.Data.DB2
{
	internal static class Db2Table
	{
		private static readonly Regex Rename = new Regex(@"^\s*RENAME\s+(TABLE\s+)?(?!(INDEX|TABLESPACE|STOGROUP)\s)(?<name>.+?)\s+TO\s+(?<to>\S+)\s*$",
			RegexOptions.IgnoreCase | RegexOptions.Singleline);
		private static readonly Regex CreateIn = new Regex(@"^(?<create>\s*CREATE\s+TABLE\s.*\))\s*IN\s+(?<space>""(?:[^""]|"""")*""|[A-Za-z_][A-Za-z0-9_$#@]*)\s*$",
			RegexOptions.IgnoreCase | RegexOptions.Singleline);

		/// <summary>
		/// A RENAME TABLE statement, or a CREATE TABLE statement with an IN clause, as PostgreSQL
		/// takes it; any other text as it is.
		/// </summary>
		internal static string Rewrite(string sql)
		{
			Match rename = Rename.Match(sql);
			if (rename.Success)
			{
				return "ALTER TABLE " + rename.Groups["name"].Value + " RENAME TO " + rename.Groups["to"].Value;
			}
			Match create = CreateIn.Match(sql);
			if (create.Success)
			{
				return create.Groups["create"].Value + " TABLESPACE " + create.Groups["space"].Value;
			}
			return sql;
		}
	}
}
