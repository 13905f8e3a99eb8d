// Stand-in for IBM's DB2 .NET provider (IBM.Data.DB2), handing on to Npgsql: DB2's
//   CREATE TRIGGER name [NO CASCADE] BEFORE|AFTER|INSTEAD OF event ON table
//   [REFERENCING OLD|NEW [ROW] [AS] name | OLD|NEW TABLE [AS] name ...] FOR EACH ROW|STATEMENT
//   MODE DB2SQL triggered-action
// does not run on PostgreSQL, whose triggers run a function, and PostgreSQL drops a trigger by the
// name of its table too. So these become calls of the stand-in server's procedures
// SYSIBM.CREATE_TRIGGER (a trigger function with the action as its body, the row names as aliases
// of OLD and NEW, and the trigger) and SYSIBM.DROP_TRIGGER (stubs/setup.sql). The names and the
// action are turned as any DB2 text is; a transition table name stays a REFERENCING clause of the
// trigger, as PostgreSQL has it.
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;

namespace IBM.Data.DB2
{
	internal static class Db2Trigger
	{
		private const RegexOptions Options = RegexOptions.IgnoreCase | RegexOptions.Singleline;
		private static readonly Regex Create = new Regex(@"^\s*CREATE\s+TRIGGER\s+(?<name>\S+)\s+(NO\s+CASCADE\s+)?"
			+ @"(?<event>(BEFORE|AFTER|INSTEAD\s+OF)\s.*?\sON\s+\S+?)\s+(REFERENCING\s+(?<names>.*?)\s+)?"
			+ @"FOR\s+EACH\s+(?<each>ROW|STATEMENT)\s+MODE\s+DB2SQL\s+(?<action>.*?)[\s;]*$", Options);
		private static readonly Regex Referencing = new Regex(@"(?<which>OLD_TABLE|NEW_TABLE|(OLD|NEW)(\s+(ROW|TABLE))?)\s+(AS\s+)?(?<name>\S+)", Options);
		private static readonly Regex Drop = new Regex(@"^\s*DROP\s+TRIGGER\s+(?<name>\S+)\s*$", Options);

		/// <summary>
		/// A CREATE TRIGGER or DROP TRIGGER statement as the call that does its work on the
		/// stand-in; any other text as it is.
		/// </summary>
		internal static string Rewrite(string sql)
		{
			Match drop = Drop.Match(sql);
			if (drop.Success)
			{
				return "CALL SYSIBM.DROP_TRIGGER(" + NameArguments(drop.Groups["name"].Value) + ")";
			}
			Match create = Create.Match(sql);
			if (!create.Success)
			{
				return sql;
			}
			string evt = Turned(create.Groups["event"].Value);
			StringBuilder aliases = new StringBuilder();
			foreach (Match name in Referencing.Matches(create.Groups["names"].Value))
			{
				string which = Regex.Replace(name.Groups["which"].Value.ToUpperInvariant(), @"[\s_]+", " ");
				string alias = Turned(name.Groups["name"].Value);
				if (which.EndsWith("TABLE"))
				{
					evt += " REFERENCING " + which + " AS " + alias;
				}
				else
				{
					aliases.Append(alias).Append(" ALIAS FOR ").Append(which.Substring(0, 3)).Append("; ");
				}
			}
			return "CALL SYSIBM.CREATE_TRIGGER(" + NameArguments(create.Groups["name"].Value) + ", " + Literal(evt) + ", "
				+ Literal(create.Groups["each"].Value.ToUpperInvariant()) + ", " + Literal(aliases.ToString()) + ", "
				+ Literal(Turned(create.Groups["action"].Value)) + ", " + Literal(sql.Trim()) + ")";
		}

		/// <summary>
		/// The schema ('' for the current one) and name of a trigger, as two literals.
		/// </summary>
		private static string NameArguments(string name)
		{
			List<string> parts = Db2SqlText.SplitName(name);
			return Literal(parts.Count > 1 ? parts[0] : "") + ", " + Literal(parts[parts.Count - 1]);
		}

		private static string Turned(string text)
		{
			int markers;
			return Db2SqlText.Rewrite(text, out markers);
		}

		private static string Literal(string text)
		{
			return "'" + text.Replace("'", "''") + "'";
		}
	}
}
