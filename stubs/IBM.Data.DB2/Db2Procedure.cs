// Stand-in for IBM's DB2 .NET provider (IBM.Data.DB2), handing on to Npgsql: DB2's CREATE [OR REPLACE]
// PROCEDURE ... LANGUAGE SQL, whose body is SQL PL, becomes a PL/pgSQL procedure, and DB2's DROP
// SPECIFIC PROCEDURE (or FUNCTION) a call of the stand-in server's SYSIBM.DROP_SPECIFIC_ROUTINE
// (stubs/setup.sql).
//
// The procedure keeps its name and parameters (IN, OUT, INOUT; names and types rewritten as
// Db2SqlText rewrites any DB2 text). DB2's options are dropped (PostgreSQL has none of them):
// SPECIFIC, DYNAMIC RESULT SETS and ALLOW/DISALLOW/DISABLE DEBUG MODE are kept, with the declared
// types of the parameters and the DB2 text, by a call of SYSIBM.SET_ROUTINE_OPTIONS sent with the
// CREATE statement, so that the catalog views give them back. The body (a compound statement
// [label:] BEGIN [ATOMIC] ... END [label], or one statement) goes between $$: its leading DECLARE of
// variables (name type [DEFAULT value]) make PL/pgSQL's DECLARE section, SET v = e (at the start of a
// statement, or after THEN or ELSE) becomes v := e, and every other statement is rewritten as DB2
// text; the outer label is dropped. What else SQL PL has (handlers, cursors WITH RETURN, ELSEIF,
// WHILE ... DO, LEAVE) is sent as it is, and the server says what it does not take.
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;

namespace IBM.Data.DB2
{
	internal static class Db2Procedure
	{
		internal const string Name = @"(?:""(?:[^""]|"""")*""|[A-Za-z_][A-Za-z0-9_$#@]*)";

		internal const string Qualified = Name + @"(?:\s*\.\s*" + Name + ")?";

		private static readonly Regex Create = new Regex(@"^\s*CREATE\s+(?<replace>OR\s+REPLACE\s+)?PROCEDURE\s+(?<name>" + Qualified + @")\s*\(",
			RegexOptions.IgnoreCase | RegexOptions.Singleline);
		private static readonly Regex DropSpecific = new Regex(@"^\s*DROP\s+SPECIFIC\s+(?<kind>PROCEDURE|FUNCTION)\s+(?<name>" + Qualified + @")\s*$",
			RegexOptions.IgnoreCase | RegexOptions.Singleline);
		private static readonly Regex Specific = new Regex(@"\bSPECIFIC\s+(?<name>" + Qualified + ")", RegexOptions.IgnoreCase);
		private static readonly Regex ResultSets = new Regex(@"\bRESULT\s+SETS\s+(?<count>[0-9]+)", RegexOptions.IgnoreCase);
		private static readonly Regex DebugMode = new Regex(@"\b(?<mode>ALLOW|DISALLOW|DISABLE)\s+DEBUG\s+MODE\b", RegexOptions.IgnoreCase);
		// Where the body starts after the options: a compound statement, else the first statement.
		private static readonly Regex Compound = new Regex(@"(?:\b[A-Za-z_][A-Za-z0-9_]*\s*:\s*)?\bBEGIN\b", RegexOptions.IgnoreCase);
		private static readonly Regex Statement = new Regex(@"\b(?:SET|INSERT|UPDATE|DELETE|MERGE|CALL|VALUES|SELECT|IF|WHILE|FOR|LOOP|REPEAT|RETURN|SIGNAL)\b",
			RegexOptions.IgnoreCase);
		internal static readonly Regex Block = new Regex(@"^\s*(?:[A-Za-z_][A-Za-z0-9_]*\s*:\s*)?BEGIN(?:\s+ATOMIC)?\b(?<inner>.*)\bEND(?:\s+[A-Za-z_][A-Za-z0-9_]*)?\s*;?\s*$",
			RegexOptions.IgnoreCase | RegexOptions.Singleline);
		private static readonly Regex Declare = new Regex(@"^\s*DECLARE\s+(?!(?:CONTINUE|EXIT|UNDO)\s+HANDLER\b)(?<name>" + Name + @")\s+(?!CURSOR\b|CONDITION\b)(?<type>.+?)(?:\s+DEFAULT\s+(?<value>.+))?\s*$",
			RegexOptions.IgnoreCase | RegexOptions.Singleline);
		// SET at the start of a statement, or after the THEN or ELSE of an IF.
		private static readonly Regex Assignment = new Regex(@"^(?<before>\s*(?:.*\b(?:THEN|ELSE)\s+)?)SET\s+(?<target>" + Name + @")\s*=(?<value>.*)$",
			RegexOptions.IgnoreCase | RegexOptions.Singleline);
		private static readonly Regex Mode = new Regex(@"^\s*(?:IN|OUT|INOUT)\s+", RegexOptions.IgnoreCase);

		/// <summary>
		/// A CREATE PROCEDURE or DROP SPECIFIC PROCEDURE (or FUNCTION) statement as PostgreSQL takes
		/// it; any other text as it is.
		/// </summary>
		internal static string Rewrite(string sql)
		{
			Match drop = DropSpecific.Match(sql);
			if (drop.Success)
			{
				List<string> parts = Db2SqlText.SplitName(drop.Groups["name"].Value);
				return "CALL \"SYSIBM\".\"DROP_SPECIFIC_ROUTINE\"('" + drop.Groups["kind"].Value.ToUpperInvariant() + "', " + (parts.Count > 1 ? Literal(parts[0]) : "NULL") + ", "
					+ Literal(parts[parts.Count - 1]) + ")";
			}
			Match create = Create.Match(sql);
			if (!create.Success)
			{
				return sql;
			}
			int close = Close(sql, create.Index + create.Length);
			if (close < 0)
			{
				return sql;
			}
			string parameters = sql.Substring(create.Index + create.Length, close - create.Index - create.Length);
			string rest = sql.Substring(close + 1);
			Match body = Compound.Match(rest);
			if (!body.Success)
			{
				body = Statement.Match(rest);
			}
			string options = body.Success ? rest.Substring(0, body.Index) : rest;
			Match resultSets = ResultSets.Match(options);
			Match debugMode = DebugMode.Match(options);
			int markers;
			StringBuilder text = new StringBuilder("CREATE ");
			text.Append(create.Groups["replace"].Success ? "OR REPLACE " : "").Append("PROCEDURE ");
			text.Append(Db2SqlText.Rewrite(create.Groups["name"].Value, out markers)).Append("(").Append(Db2SqlText.Rewrite(parameters, out markers));
			text.Append(") LANGUAGE plpgsql AS $sp$\n").Append(Body(body.Success ? rest.Substring(body.Index) : "")).Append("\n$sp$;\n");
			return text.Append(RoutineOptions(sql, create.Groups["name"].Value, options, resultSets.Success ? resultSets.Groups["count"].Value : "0",
				debugMode.Success ? debugMode.Groups["mode"].Value.ToUpperInvariant() : "DISALLOW", Types(parameters))).ToString();
		}

		/// <summary>
		/// The call of SYSIBM.SET_ROUTINE_OPTIONS, sent with the CREATE statement sql of a routine,
		/// that keeps what PostgreSQL drops of it: its specific name (of its options), result sets,
		/// debug mode, declared types (of its parameters and what it returns) and DB2 text.
		/// </summary>
		internal static string RoutineOptions(string sql, string routine, string options, string resultSets, string debugMode, List<string> types)
		{
			List<string> name = Db2SqlText.SplitName(routine);
			Match specific = Specific.Match(options);
			StringBuilder text = new StringBuilder("CALL \"SYSIBM\".\"SET_ROUTINE_OPTIONS\"(");
			text.Append(name.Count > 1 ? Literal(name[0]) : "NULL").Append(", ").Append(Literal(Last(name))).Append(", ");
			text.Append(specific.Success ? Literal(Last(Db2SqlText.SplitName(specific.Groups["name"].Value))) : "NULL").Append(", ");
			text.Append(resultSets).Append(", ").Append(Literal(debugMode)).Append(", ARRAY[");
			for (int i = 0; i < types.Count; i++)
			{
				text.Append(i > 0 ? ", " : "").Append(Literal(types[i].ToUpperInvariant()));
			}
			return text.Append("]::text[], ").Append(Literal(sql.Trim())).Append(")").ToString();
		}

		/// <summary>
		/// The declared types of a list of parameters or columns ([mode] name type [DEFAULT value]).
		/// </summary>
		internal static List<string> Types(string declarations)
		{
			List<string> types = new List<string>();
			foreach (string declaration in Split(declarations, ','))
			{
				string declared = Mode.Replace(declaration, "").Trim();
				int space = Regex.Match(declared, @"^" + Name + @"\s*").Length;
				types.Add(Regex.Replace(declared.Substring(space), @"\s+DEFAULT\s.*$", "", RegexOptions.IgnoreCase | RegexOptions.Singleline).Trim());
			}
			return types;
		}

		/// <summary>
		/// A body of SQL PL as a PL/pgSQL block.
		/// </summary>
		private static string Body(string body)
		{
			Match block = Block.Match(body);
			string inner = block.Success ? block.Groups["inner"].Value : body;
			StringBuilder declarations = new StringBuilder();
			StringBuilder statements = new StringBuilder();
			bool declaring = true;
			int markers;
			foreach (string statement in Split(inner, ';'))
			{
				if (statement.Trim().Length == 0)
				{
					continue;
				}
				Match declare = Declare.Match(statement);
				declaring = declaring && declare.Success;
				if (declaring)
				{
					declarations.Append("\t").Append(Db2SqlText.Rewrite(declare.Groups["name"].Value, out markers)).Append(" ")
						.Append(Db2SqlText.Rewrite(declare.Groups["type"].Value, out markers));
					if (declare.Groups["value"].Success)
					{
						declarations.Append(" DEFAULT ").Append(Db2SqlText.Rewrite(declare.Groups["value"].Value, out markers));
					}
					declarations.Append(";\n");
					continue;
				}
				Match assignment = Assignment.Match(statement);
				if (assignment.Success)
				{
					statements.Append("\t").Append(Db2SqlText.Rewrite(assignment.Groups["before"].Value.TrimStart(), out markers))
						.Append(Db2SqlText.Rewrite(assignment.Groups["target"].Value, out markers)).Append(" := ")
						.Append(Db2SqlText.Rewrite(assignment.Groups["value"].Value.Trim(), out markers)).Append(";\n");
				}
				else
				{
					statements.Append("\t").Append(Db2SqlText.Rewrite(statement.Trim(), out markers)).Append(";\n");
				}
			}
			return (declarations.Length > 0 ? "DECLARE\n" + declarations : "") + "BEGIN\n" + statements + "END;";
		}

		/// <summary>
		/// How a character of a text changes the depth of its parentheses: +1, -1, or 0 (also within
		/// quotes); quote follows the quote the text is in ('\0' outside quotes).
		/// </summary>
		internal static int Nesting(char c, ref char quote)
		{
			if (quote != '\0')
			{
				quote = c == quote ? '\0' : quote;
			}
			else if (c == '\'' || c == '"')
			{
				quote = c;
			}
			else
			{
				return c == '(' ? 1 : c == ')' ? -1 : 0;
			}
			return 0;
		}

		/// <summary>The index of the ')' that closes the '(' before start, or -1.</summary>
		internal static int Close(string sql, int start)
		{
			int depth = 1;
			char quote = '\0';
			for (int i = start; i < sql.Length; i++)
			{
				depth += Nesting(sql[i], ref quote);
				if (depth == 0)
				{
					return i;
				}
			}
			return -1;
		}

		/// <summary>The parts of a text between separators outside parentheses and quotes.</summary>
		internal static List<string> Split(string text, char separator)
		{
			List<string> parts = new List<string>();
			int depth = 0, start = 0;
			char quote = '\0';
			for (int i = 0; i < text.Length; i++)
			{
				depth += Nesting(text[i], ref quote);
				if (text[i] == separator && depth == 0 && quote == '\0')
				{
					parts.Add(text.Substring(start, i - start));
					start = i + 1;
				}
			}
			if (text.Substring(start).Trim().Length > 0)
			{
				parts.Add(text.Substring(start));
			}
			return parts;
		}

		private static string Last(List<string> parts)
		{
			return parts[parts.Count - 1];
		}

		internal static string Literal(string text)
		{
			return "'" + text.Replace("'", "''") + "'";
		}
	}
}
