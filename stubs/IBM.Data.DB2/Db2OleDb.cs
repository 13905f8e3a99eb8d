// Stand-in for IBM's DB2 .NET provider (IBM.Data.DB2), handing on to Npgsql: DB2's OLE DB table
// functions. DB2 reads the rows of a function made by
//   CREATE FUNCTION name () RETURNS TABLE (columns) ... LANGUAGE OLEDB EXTERNAL NAME '[server]!rowset[!connect string[!options]]'
// from a rowset (a table, or a query) of an OLE DB provider, a Windows service that is not here.
// The database stand-in is the only OLE DB source (stubs/setup.sql): such a statement becomes the
// CREATE FUNCTION of a DB2 SQL function (which Db2Function then turns) whose body selects the
// rowset's columns of the function's column names, each cast to its declared type. A rowset is
// DB2 SQL text, in which [name] (the quoted name of OLE DB providers' SQL) stands for the name;
// the connect string is not read here (the stand-in's OLEDBTESTCONNECT tells whether it names the
// database). OLEDBListColumns(connect string, 'rowset'), the stand-in's list of a rowset's
// columns, gets its rowset as PostgreSQL takes it: a name quoted (folded as DB2 folds it), or a
// query rewritten as any DB2 text.
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace IBM.Data.DB2
{
	internal static class Db2OleDb
	{
		private static readonly Regex Create = new Regex(@"^\s*CREATE\s+(?:OR\s+REPLACE\s+)?FUNCTION\b", RegexOptions.IgnoreCase);
		private static readonly Regex Language = new Regex(@"\bLANGUAGE\s+OLEDB\b", RegexOptions.IgnoreCase);
		private static readonly Regex ExternalName = new Regex(@"\bEXTERNAL\s+NAME\s+'(?<name>(?:[^']|'')*)'", RegexOptions.IgnoreCase);
		private static readonly Regex ReturnsTable = new Regex(@"\bRETURNS\s+TABLE\s*\(", RegexOptions.IgnoreCase);
		private static readonly Regex ListColumns = new Regex(@"\bOLEDBListColumns\s*\(\s*(?<source>'(?:[^']|'')*')\s*,\s*'(?<rowset>(?:[^']|'')*)'\s*\)",
			RegexOptions.IgnoreCase);
		private static readonly Regex Bracketed = new Regex(@"\[(?<name>[^\]]*)\]");
		private static readonly Regex Query = new Regex(@"^\s*\(*\s*(?:SELECT|WITH|VALUES)\b", RegexOptions.IgnoreCase);

		/// <summary>
		/// A CREATE FUNCTION of language OLEDB as DB2's SQL function, the rowsets of OLEDBListColumns
		/// as PostgreSQL takes them; any other text as it is.
		/// </summary>
		internal static string Rewrite(string sql)
		{
			sql = ListColumns.Replace(sql, delegate (Match call)
			{
				return "OLEDBListColumns(" + call.Groups["source"].Value + ", " + Db2Procedure.Literal(PostgreSqlRowset(call.Groups["rowset"].Value.Replace("''", "'"))) + ")";
			});
			Match external = ExternalName.Match(sql);
			Match returns = ReturnsTable.Match(sql);
			int close = returns.Success ? Db2Procedure.Close(sql, returns.Index + returns.Length) : -1;
			if (!Create.IsMatch(sql) || !Language.IsMatch(sql) || !external.Success || close < 0)
			{
				return sql;
			}
			List<string> columns = new List<string>();
			foreach (string column in Db2Procedure.Split(sql.Substring(returns.Index + returns.Length, close - returns.Index - returns.Length), ','))
			{
				string declared = column.Trim();
				int name = Regex.Match(declared, "^" + Db2Procedure.Name).Length;
				columns.Add("CAST(T." + declared.Substring(0, name) + " AS " + declared.Substring(name).Trim() + ")");
			}
			string[] parts = external.Groups["name"].Value.Replace("''", "'").Split('!');
			string rowset = Bracketed.Replace(parts[parts.Length > 1 ? 1 : 0], "${name}").Trim();
			return Language.Replace(ExternalName.Replace(sql, ""), "LANGUAGE SQL").TrimEnd() + "\nRETURN SELECT " + string.Join(", ", columns.ToArray())
				+ " FROM " + (Query.IsMatch(rowset) ? "(" + rowset + ")" : rowset) + " AS T";
		}

		/// <summary>
		/// A rowset as PostgreSQL takes it: a query rewritten as any DB2 text, else the quoted parts
		/// of its name.
		/// </summary>
		private static string PostgreSqlRowset(string rowset)
		{
			string text = Bracketed.Replace(rowset, "${name}").Trim();
			int markers;
			if (Query.IsMatch(text))
			{
				return Db2SqlText.Rewrite(text, out markers);
			}
			List<string> parts = Db2SqlText.SplitName(text);
			for (int i = 0; i < parts.Count; i++)
			{
				parts[i] = Db2SqlText.Quote(parts[i]);
			}
			return string.Join(".", parts.ToArray());
		}
	}
}
