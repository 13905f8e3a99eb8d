// Stand-in for IBM's DB2 .NET provider (IBM.Data.DB2), handing on to Npgsql: turns DB2 SQL text into
// PostgreSQL SQL text before it is sent.
//
// DB2 folds unquoted identifiers to UPPER case, PostgreSQL to lower case. So every unquoted regular
// identifier that is not SQL syntax is upper-cased and double-quoted (t1 -> "T1",
// SYSIBM.SYSTABLES -> "SYSIBM"."SYSTABLES"), and result columns come back named in upper case as on
// DB2. Quoted identifiers, string literals ('..', X'..', $$..$$), comments (--, /* */) and numbers are
// left alone. Each ? parameter marker becomes @p1, @p2, ... in order (bound by position).
//
// A word stays unquoted (is syntax) when, checked in this order:
//   - it stands next to a '.' (a qualified name part): never syntax, always quoted;
//   - it follows '::' (a PostgreSQL cast to a type name): always left as it is;
//   - it is followed by '(' and names a built-in function in pg_catalog (COUNT(, SUBSTR(,
//     LENGTH(, ...), unless the word before it introduces a name (TABLE LOG (, INTO T (, ...);
//   - it is a PostgreSQL keyword (pg_get_keywords(), any category: R, T, C or U), except the words
//     of IdentifierWords below, which are names unless their neighbours make them syntax;
//   - it is PUBLIC (the grantee), or a language name after LANGUAGE.
// DB2 type names that PostgreSQL lacks (CLOB, BLOB, DBCLOB, GRAPHIC, VARGRAPHIC, VARBINARY, DECFLOAT,
// DATE, DOUBLE) end up quoted in upper case and are domains of those names in stubs/setup.sql; a
// domain takes no length, so a size in parentheses after them (CLOB(1M), VARGRAPHIC(20)) is dropped.
using System;
using System.Collections.Generic;
using System.Text;
using Npgsql;

namespace IBM.Data.DB2
{
	internal static class Db2SqlText
	{
		private enum Kind { Space, Word, Quoted, Literal, Number, Marker, Punct }

		private struct Token
		{
			public Kind Kind;
			public string Text;
			public Token(Kind kind, string text) { Kind = kind; Text = text; }
		}

		// PostgreSQL keywords (upper case) and the names of pg_catalog functions (upper case), loaded
		// once per process from the first connection opened.
		private static HashSet<string> keywords;
		private static HashSet<string> functions;
		private static readonly object loadLock = new object();

		// Unreserved PostgreSQL keywords that DB2 catalogs and user tables use as column names (for
		// example SYSIBM.SYSTABLES.NAME/TYPE, SYSIBM.SYSROUTINES.SCHEMA/LANGUAGE, SYSCAT.VIEWS.TEXT/VALID,
		// SYSCAT.COLUMNS.NULLS, SYSCAT.*.OWNER/DEFINER), and DOUBLE, a DB2 type name. They are names
		// (quoted upper case) except where IsSyntaxHere finds them used as syntax. COMMENT, DATA
		// TYPE's partners and the like that are only ever syntax in DB2 SQL are not listed.
		private static readonly HashSet<string> IdentifierWords = new HashSet<string>
		{
			"NAME", "TYPE", "OWNER", "VALUE", "DATA", "SCHEMA", "LANGUAGE", "TEXT", "DEFINER", "VALID", "NULLS", "DOUBLE"
		};

		// A word after one of these names an object, even when '(' follows (CREATE TABLE LOG (...)).
		private static readonly HashSet<string> NameIntroducers = new HashSet<string>
		{
			"TABLE", "INTO", "REFERENCES", "VIEW", "INDEX", "FUNCTION", "PROCEDURE", "SPECIFIC", "TRIGGER", "CALL"
		};

		// Language names after LANGUAGE (CREATE PROCEDURE ... LANGUAGE SQL).
		private static readonly HashSet<string> LanguageNames = new HashSet<string>
		{
			"SQL", "C", "JAVA", "COBOL", "CLR", "OLE", "PLSQL", "PLPGSQL", "INTERNAL"
		};

		// DB2 type names that are domains in setup.sql; a size after them is dropped.
		private static readonly HashSet<string> SizedDomains = new HashSet<string>
		{
			"CLOB", "BLOB", "DBCLOB", "GRAPHIC", "VARGRAPHIC", "VARBINARY", "DECFLOAT"
		};

		// Words that may follow the number in a size: CLOB(1 M), VARGRAPHIC(20 CODEUNITS16).
		private static readonly HashSet<string> SizeWords = new HashSet<string>
		{
			"K", "M", "G", "OCTETS", "CODEUNITS16", "CODEUNITS32", "CHARACTERS"
		};

		/// <summary>Loads the keyword and function names once per process.</summary>
		internal static void LoadWords(NpgsqlConnection connection)
		{
			lock (loadLock)
			{
				if (keywords != null)
				{
					return;
				}
				HashSet<string> words = Load(connection, "SELECT upper(word) FROM pg_get_keywords()");
				functions = Load(connection, "SELECT DISTINCT upper(proname) FROM pg_proc WHERE pronamespace = 'pg_catalog'::regnamespace");
				keywords = words;
			}
		}

		private static HashSet<string> Load(NpgsqlConnection connection, string sql)
		{
			HashSet<string> result = new HashSet<string>();
			using (NpgsqlCommand cmd = new NpgsqlCommand(sql, connection))
			using (NpgsqlDataReader reader = cmd.ExecuteReader())
			{
				while (reader.Read())
				{
					result.Add(reader.GetString(0));
				}
			}
			return result;
		}

		/// <summary>
		/// Rewrites DB2 SQL text for PostgreSQL (see the top of this file). markers gets the number of
		/// ? markers, which are now @p1..@pN (Npgsql parameters), or $1..$N with markerPrefix "$".
		/// </summary>
		internal static string Rewrite(string sql, out int markers)
		{
			return Rewrite(sql, "@p", out markers);
		}

		internal static string Rewrite(string sql, string markerPrefix, out int markers)
		{
			markers = 0;
			if (keywords == null)
			{
				throw new InvalidOperationException("No DB2 connection has been opened yet.");
			}
			sql = Db2XmlIndex.Rewrite(Db2Comment.Rewrite(Db2Grant.Rewrite(Db2Function.Rewrite(Db2OleDb.Rewrite(Db2Procedure.Rewrite(sql ?? ""))))));
			sql = Db2Index.Rewrite(sql);
			sql = Db2Trigger.Rewrite(sql);
			sql = Db2Table.Rewrite(sql);
			List<Token> tokens = Tokenize(sql);
			StringBuilder output = new StringBuilder(sql.Length + 32);
			for (int i = 0; i < tokens.Count; i++)
			{
				Token token = tokens[i];
				if (token.Kind == Kind.Marker)
				{
					markers++;
					output.Append(markerPrefix).Append(markers);
				}
				else if (token.Kind != Kind.Word || IsSyntax(tokens, i))
				{
					output.Append(token.Text);
				}
				else
				{
					output.Append(Quote(token.Text.ToUpperInvariant()));
					int close = SizeEnd(tokens, i);
					if (close > 0)
					{
						i = close;
					}
				}
			}
			return output.ToString();
		}

		/// <summary>
		/// Splits a routine name such as SYSPROC.XSR_REGISTER or "MySchema".P into its parts, folding
		/// unquoted parts to upper case as DB2 does.
		/// </summary>
		internal static List<string> SplitName(string name)
		{
			List<string> parts = new List<string>();
			foreach (Token token in Tokenize(name ?? ""))
			{
				if (token.Kind == Kind.Word)
				{
					parts.Add(token.Text.ToUpperInvariant());
				}
				else if (token.Kind == Kind.Quoted)
				{
					parts.Add(token.Text.Substring(1, token.Text.Length - 2).Replace("\"\"", "\""));
				}
			}
			return parts;
		}

		internal static string Quote(string identifier)
		{
			return "\"" + identifier.Replace("\"", "\"\"") + "\"";
		}

		private static bool IsSyntax(List<Token> tokens, int i)
		{
			string word = tokens[i].Text.ToUpperInvariant();
			Token prev = Neighbour(tokens, i, -1);
			Token next = Neighbour(tokens, i, 1);
			string prevWord = prev.Kind == Kind.Word ? prev.Text.ToUpperInvariant() : "";
			string nextWord = next.Kind == Kind.Word ? next.Text.ToUpperInvariant() : "";

			if (IsPunct(prev, ".") || IsPunct(next, "."))
			{
				return false;
			}
			if (IsPunct(prev, "::"))
			{
				return true;
			}
			if (IsPunct(next, "(") && functions.Contains(word) && !NameIntroducers.Contains(prevWord))
			{
				return true;
			}
			if (IdentifierWords.Contains(word))
			{
				return IsSyntaxHere(word, prevWord, nextWord, next);
			}
			if (keywords.Contains(word) || word == "PUBLIC")
			{
				return true;
			}
			return prevWord == "LANGUAGE" && LanguageNames.Contains(word);
		}

		/// <summary>Whether a word of IdentifierWords is used as syntax, judged by its neighbours.</summary>
		private static bool IsSyntaxHere(string word, string prevWord, string nextWord, Token next)
		{
			if (IsPunct(next, "=") || IsPunct(next, ",") || IsPunct(next, ")"))
			{
				return false;
			}
			switch (word)
			{
				case "TYPE":        // SET DATA TYPE, CREATE/ALTER/DROP TYPE, CREATE DISTINCT TYPE, COMMENT ON TYPE
					return prevWord == "DATA" || prevWord == "CREATE" || prevWord == "ALTER" || prevWord == "DROP"
						|| prevWord == "DISTINCT" || prevWord == "ON";
				case "DATA":        // SET DATA TYPE, READS SQL DATA, FOR BIT DATA
					return nextWord == "TYPE" || prevWord == "SQL" || prevWord == "BIT";
				case "SCHEMA":      // CREATE/ALTER/DROP SCHEMA, SET SCHEMA, CURRENT SCHEMA, ON SCHEMA, IN SCHEMA
					return prevWord == "CREATE" || prevWord == "ALTER" || prevWord == "DROP" || prevWord == "SET"
						|| prevWord == "CURRENT" || prevWord == "ON" || prevWord == "IN";
				case "LANGUAGE":    // LANGUAGE SQL
					return LanguageNames.Contains(nextWord);
				case "DEFINER":     // SECURITY DEFINER
					return prevWord == "SECURITY";
				case "VALID":       // NOT VALID
					return prevWord == "NOT";
				case "NULLS":       // NULLS FIRST/LAST, NULLS NOT DISTINCT
					return nextWord == "FIRST" || nextWord == "LAST" || nextWord == "NOT";
				case "OWNER":       // OWNER TO
					return nextWord == "TO";
				case "DOUBLE":      // DOUBLE PRECISION; DOUBLE alone is the domain "DOUBLE"
					return nextWord == "PRECISION";
				default:
					return false;
			}
		}

		/// <summary>
		/// For a sized domain type name followed by a size in parentheses (CLOB(1M)), the index of the
		/// closing parenthesis, so the size is dropped; otherwise -1.
		/// </summary>
		private static int SizeEnd(List<Token> tokens, int i)
		{
			if (!SizedDomains.Contains(tokens[i].Text.ToUpperInvariant()))
			{
				return -1;
			}
			int j = i + 1;
			while (j < tokens.Count && tokens[j].Kind == Kind.Space)
			{
				j++;
			}
			if (j >= tokens.Count || tokens[j].Text != "(")
			{
				return -1;
			}
			bool number = false;
			for (j++; j < tokens.Count; j++)
			{
				Token t = tokens[j];
				if (t.Text == ")")
				{
					return number ? j : -1;
				}
				if (t.Kind == Kind.Number)
				{
					number = true;
				}
				else if (!(t.Kind == Kind.Space || (t.Kind == Kind.Word && SizeWords.Contains(t.Text.ToUpperInvariant()))))
				{
					return -1;
				}
			}
			return -1;
		}

		private static Token Neighbour(List<Token> tokens, int i, int step)
		{
			for (int j = i + step; j >= 0 && j < tokens.Count; j += step)
			{
				if (tokens[j].Kind != Kind.Space)
				{
					return tokens[j];
				}
			}
			return new Token(Kind.Space, "");
		}

		private static bool IsPunct(Token token, string text)
		{
			return token.Kind == Kind.Punct && token.Text == text;
		}

		private static List<Token> Tokenize(string sql)
		{
			List<Token> tokens = new List<Token>();
			int i = 0;
			while (i < sql.Length)
			{
				char c = sql[i];
				int start = i;
				Kind kind;
				if (char.IsWhiteSpace(c))
				{
					while (i < sql.Length && char.IsWhiteSpace(sql[i])) i++;
					kind = Kind.Space;
				}
				else if (c == '-' && At(sql, i + 1) == '-')
				{
					while (i < sql.Length && sql[i] != '\n') i++;
					kind = Kind.Space;
				}
				else if (c == '/' && At(sql, i + 1) == '*')
				{
					int end = sql.IndexOf("*/", i + 2, StringComparison.Ordinal);
					i = end < 0 ? sql.Length : end + 2;
					kind = Kind.Space;
				}
				else if (c == '\'' || c == '"')
				{
					i = QuotedEnd(sql, i);
					kind = c == '"' ? Kind.Quoted : Kind.Literal;
				}
				else if (c == '$' && DollarTag(sql, i) != null)
				{
					string tag = DollarTag(sql, i);
					int end = sql.IndexOf(tag, i + tag.Length, StringComparison.Ordinal);
					i = end < 0 ? sql.Length : end + tag.Length;
					kind = Kind.Literal;
				}
				else if (char.IsDigit(c) || (c == '.' && char.IsDigit(At(sql, i + 1))))
				{
					while (i < sql.Length && (char.IsDigit(sql[i]) || sql[i] == '.')) i++;
					if ((At(sql, i) == 'E' || At(sql, i) == 'e') && (char.IsDigit(At(sql, i + 1))
						|| ((At(sql, i + 1) == '+' || At(sql, i + 1) == '-') && char.IsDigit(At(sql, i + 2)))))
					{
						i += 2;
						while (i < sql.Length && char.IsDigit(sql[i])) i++;
					}
					while (i < sql.Length && char.IsLetter(sql[i])) i++;   // size suffix: 1M, 2G
					kind = Kind.Number;
				}
				else if (char.IsLetter(c) || c == '_')
				{
					while (i < sql.Length && (char.IsLetterOrDigit(sql[i]) || sql[i] == '_' || sql[i] == '$' || sql[i] == '#' || sql[i] == '@')) i++;
					if (i - start <= 2 && At(sql, i) == '\'')
					{
						i = QuotedEnd(sql, i);     // X'0A', N'..', E'..', GX'..'
						kind = Kind.Literal;
					}
					else
					{
						kind = Kind.Word;
					}
				}
				else if (c == '?')
				{
					i++;
					kind = Kind.Marker;
				}
				else
				{
					i += (c == ':' && At(sql, i + 1) == ':') ? 2 : 1;
					kind = Kind.Punct;
				}
				tokens.Add(new Token(kind, sql.Substring(start, i - start)));
			}
			return tokens;
		}

		private static char At(string s, int i)
		{
			return i < s.Length ? s[i] : '\0';
		}

		/// <summary>The index after a '..' or ".." starting at i; a doubled quote inside is an escape.</summary>
		private static int QuotedEnd(string sql, int i)
		{
			char q = sql[i];
			i++;
			while (i < sql.Length)
			{
				if (sql[i] == q)
				{
					if (At(sql, i + 1) != q)
					{
						return i + 1;
					}
					i++;
				}
				i++;
			}
			return sql.Length;
		}

		/// <summary>The $tag$ opening a dollar-quoted string at i, or null.</summary>
		private static string DollarTag(string sql, int i)
		{
			int j = i + 1;
			while (j < sql.Length && (char.IsLetter(sql[j]) || sql[j] == '_')) j++;
			return At(sql, j) == '$' ? sql.Substring(i, j - i + 1) : null;
		}
	}
}
