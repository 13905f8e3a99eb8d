// Stand-in for IBM's DB2 .NET provider (IBM.Data.DB2), handing on to Npgsql: DB2's SQL functions.
//
// CREATE [OR REPLACE] FUNCTION name (parameters) RETURNS type | TABLE (columns) options body, of
// LANGUAGE SQL (a function of another language, or with PostgreSQL's AS body, is sent as it is),
// becomes a PostgreSQL SQL function whose body (between $fn$; Npgsql splits text on a
// ";" outside quotes, so PostgreSQL's BEGIN ATOMIC bodies can't be sent) holds the statements of
// DB2's (those of a compound statement [label:] BEGIN [ATOMIC] ... END [label], else the one),
// rewritten as any DB2 text: RETURN of a query as the query, RETURN of an expression as its SELECT;
// comments are dropped; its unqualified names are those of the schemas current when it is made,
// as on DB2 (SET search_path FROM CURRENT). Of DB2's options,
// CALLED ON NULL INPUT and RETURNS NULL ON NULL INPUT are kept; the others (SPECIFIC,
// [NOT] DETERMINISTIC, [NO] EXTERNAL ACTION, READS SQL DATA, CONTAINS SQL, ...) are dropped, the
// specific name, the declared types of the parameters and of what the function returns, and the DB2
// text being kept by a call of SYSIBM.SET_ROUTINE_OPTIONS sent with the CREATE statement, so that
// the catalog views give them back. A return type is one name with its size in parentheses.
// DROP SPECIFIC FUNCTION becomes a call of SYSIBM.DROP_SPECIFIC_ROUTINE (stubs/setup.sql) in
// Db2Procedure.
//
// The commands that run a function: DB2's VALUES expression (without parentheses) becomes
// VALUES (expression), and a table function's FROM TABLE(f(...)) becomes FROM f(...).
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;

namespace IBM.Data.DB2
{
	internal static class Db2Function
	{
		private static readonly Regex Create = new Regex(@"^\s*CREATE\s+(?<replace>OR\s+REPLACE\s+)?FUNCTION\s+(?<name>" + Db2Procedure.Qualified + @")\s*\(",
			RegexOptions.IgnoreCase | RegexOptions.Singleline);
		private static readonly Regex Returns = new Regex(@"^\s*RETURNS\s+(?:(?<table>TABLE\s*\()|(?<type>" + Db2Procedure.Name + @"(?:\s*\([^)]*\))?))",
			RegexOptions.IgnoreCase | RegexOptions.Singleline);
		// A function of another language than SQL, or with PostgreSQL's body, is no DB2 SQL function.
		private static readonly Regex OtherLanguage = new Regex(@"\bLANGUAGE\s+(?!SQL\b)|\bAS\s*[$']", RegexOptions.IgnoreCase);
		private static readonly Regex NullInput = new Regex(@"\b(?:CALLED|RETURNS\s+NULL)\s+ON\s+NULL\s+INPUT\b", RegexOptions.IgnoreCase);
		// Where the body starts after the options: a compound statement, else RETURN.
		private static readonly Regex Body = new Regex(@"(?:\b[A-Za-z_][A-Za-z0-9_]*\s*:\s*)?\bBEGIN\b|\bRETURN\b", RegexOptions.IgnoreCase);
		private static readonly Regex Return = new Regex(@"^\s*RETURN\b\s*(?<value>.*?)\s*;?\s*$", RegexOptions.IgnoreCase | RegexOptions.Singleline);
		private static readonly Regex Query = new Regex(@"^\s*\(*\s*(?:SELECT|WITH|VALUES)\b", RegexOptions.IgnoreCase);
		private static readonly Regex Values = new Regex(@"^\s*VALUES\s+(?!\()(?<value>.*?)\s*$", RegexOptions.IgnoreCase | RegexOptions.Singleline);
		private static readonly Regex TableCall = new Regex(@"(?<=\bFROM\s+)TABLE\s*\(", RegexOptions.IgnoreCase);

		/// <summary>
		/// A CREATE FUNCTION or run of a function as PostgreSQL takes it; any other text as it is.
		/// </summary>
		internal static string Rewrite(string sql)
		{
			Match values = Values.Match(sql);
			if (values.Success)
			{
				return "VALUES (" + values.Groups["value"].Value + ")";
			}
			for (Match call = TableCall.Match(sql); call.Success; call = TableCall.Match(sql))
			{
				int close = Db2Procedure.Close(sql, call.Index + call.Length);
				if (close < 0)
				{
					break;
				}
				sql = sql.Substring(0, call.Index) + sql.Substring(call.Index + call.Length, close - call.Index - call.Length) + sql.Substring(close + 1);
			}
			Match create = Create.Match(sql);
			return create.Success ? CreateFunction(sql, create) : sql;
		}

		private static string CreateFunction(string sql, Match create)
		{
			int close = Db2Procedure.Close(sql, create.Index + create.Length);
			Match returns = close < 0 ? Match.Empty : Returns.Match(sql.Substring(close + 1));
			if (!returns.Success)
			{
				return sql;
			}
			string parameters = sql.Substring(create.Index + create.Length, close - create.Index - create.Length);
			int end = close + 1 + returns.Index + returns.Length;
			string returned = returns.Groups["type"].Value;
			bool table = returns.Groups["table"].Success;
			if (table)
			{
				int columnsEnd = Db2Procedure.Close(sql, end);
				if (columnsEnd < 0)
				{
					return sql;
				}
				returned = sql.Substring(end, columnsEnd - end);
				end = columnsEnd + 1;
			}
			string rest = WithoutComments(sql.Substring(end));
			Match body = Body.Match(rest);
			string options = body.Success ? rest.Substring(0, body.Index) : rest;
			if (OtherLanguage.IsMatch(options))
			{
				return sql;
			}
			List<string> types = Db2Procedure.Types(parameters);
			types.AddRange(table ? Db2Procedure.Types(returned) : new List<string>(new string[] { returned.Trim() }));
			Match nullInput = NullInput.Match(options);
			StringBuilder text = new StringBuilder("CREATE ");
			text.Append(create.Groups["replace"].Success ? "OR REPLACE " : "").Append("FUNCTION ").Append(create.Groups["name"].Value);
			text.Append("(").Append(parameters).Append(") RETURNS ").Append(table ? "TABLE (" + returned + ")" : returned).Append(" LANGUAGE SQL SET \"search_path\" FROM CURRENT");
			text.Append(nullInput.Success ? " " + nullInput.Value : "").Append("\n");
			text.Append(FunctionBody(body.Success ? rest.Substring(body.Index) : "")).Append(";\n");
			return text.Append(Db2Procedure.RoutineOptions(sql, create.Groups["name"].Value, options, "0", "DISALLOW", types)).ToString();
		}

		/// <summary>
		/// A function's body as the body of a PostgreSQL SQL function: its statements (those of a
		/// compound statement, else the one) rewritten as any DB2 text, between $fn$, the last
		/// one's result being what the function returns.
		/// </summary>
		private static string FunctionBody(string body)
		{
			Match block = Db2Procedure.Block.Match(body);
			StringBuilder statements = new StringBuilder();
			int markers;
			foreach (string statement in Db2Procedure.Split(block.Success ? block.Groups["inner"].Value : body, ';'))
			{
				if (statement.Trim().Length > 0)
				{
					statements.Append("\t").Append(Db2SqlText.Rewrite(Statement(statement), out markers)).Append(";\n");
				}
			}
			return "AS $fn$\n" + statements + "$fn$";
		}

		/// <summary>
		/// A statement of a body: RETURN of a query as the query, RETURN of an expression as its
		/// SELECT; any other as it is.
		/// </summary>
		private static string Statement(string statement)
		{
			Match returned = Return.Match(statement);
			if (!returned.Success)
			{
				return statement.Trim();
			}
			string value = returned.Groups["value"].Value;
			return Query.IsMatch(value) ? value : "SELECT " + value;
		}

		/// <summary>
		/// The text without its -- comments (outside string literals and quoted names).
		/// </summary>
		private static string WithoutComments(string text)
		{
			StringBuilder kept = new StringBuilder(text.Length);
			char quote = '\0';
			for (int i = 0; i < text.Length; i++)
			{
				char c = text[i];
				if (quote == '\0' && c == '-' && i + 1 < text.Length && text[i + 1] == '-')
				{
					while (i < text.Length && text[i] != '\n')
					{
						i++;
					}
					kept.Append('\n');
					continue;
				}
				Db2Procedure.Nesting(c, ref quote);
				kept.Append(c);
			}
			return kept.ToString();
		}
	}
}
