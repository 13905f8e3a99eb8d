// Stand-in for IBM's DB2 .NET provider (IBM.Data.DB2), handing on to Npgsql: turns DB2's CREATE INDEX
// into what PostgreSQL takes. PostgreSQL puts an index in the schema of its table, so a schema
// before the index's name is left out; it has no RANDOM order (left out), and no LEVEL2 PCTFREE,
// MINPCTUSED, reverse scan, page split, COMPRESS, NULL KEYS or COLLECT STATISTICS options (left
// out: its B-trees are read both ways). PCTFREE n becomes the fill factor 100 - n, and CLUSTER
// clusters the table on the new index (CLUSTER table USING index, after it is made). INCLUDE
// (columns) stays; any other option is passed on for the server to judge.
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;

namespace IBM.Data.DB2
{
	internal static class Db2Index
	{
		private static readonly Regex Head = new Regex(@"^\s*CREATE\s+(?<unique>UNIQUE\s+)?INDEX\s+", RegexOptions.IgnoreCase);
		private static readonly Regex RandomOrder = new Regex(@"\s+RANDOM\s*$", RegexOptions.IgnoreCase);

		/// <summary>
		/// A CREATE INDEX statement as PostgreSQL takes it; any other text as it is.
		/// </summary>
		internal static string Rewrite(string sql)
		{
			Match head = Head.Match(sql);
			if (!head.Success)
			{
				return sql;
			}
			List<string> words = Split(sql.Substring(head.Length));
			// name ON table ( columns ) options...
			if (words.Count < 4 || !words[1].Equals("ON", StringComparison.OrdinalIgnoreCase) || !words[3].StartsWith("("))
			{
				return sql;
			}
			string name = LastPart(words[0]);
			string table = words[2];
			StringBuilder columns = new StringBuilder();
			foreach (string column in SplitList(words[3].Substring(1, words[3].Length - 2)))
			{
				columns.Append(columns.Length > 0 ? ", " : "").Append(RandomOrder.Replace(column.Trim(), ""));
			}
			string include = "";
			int pctFree = -1;
			bool cluster = false;
			List<string> others = new List<string>();
			for (int i = 4; i < words.Count; i++)
			{
				string word = words[i].ToUpperInvariant();
				string next = i + 1 < words.Count ? words[i + 1].ToUpperInvariant() : "";
				if (word == "INCLUDE" && next.StartsWith("("))
				{
					include = " INCLUDE " + words[++i];
				}
				else if (word == "CLUSTER")
				{
					cluster = true;
				}
				else if (word == "PCTFREE" && int.TryParse(next, out pctFree))
				{
					i++;
				}
				else if (word == "LEVEL2" && next == "PCTFREE")
				{
					i += 2;
				}
				else if (word == "MINPCTUSED" || word == "COMPRESS")
				{
					i++;
				}
				else if ((word == "ALLOW" || word == "DISALLOW") && next == "REVERSE")
				{
					i += 2;
				}
				else if ((word == "INCLUDE" || word == "EXCLUDE") && next == "NULL")
				{
					i += 2;
				}
				else if (word == "PAGE" && next == "SPLIT")
				{
					i++;
					string split = i + 1 < words.Count ? words[i + 1].ToUpperInvariant() : "";
					if (split == "SYMMETRIC" || split == "HIGH" || split == "LOW")
					{
						i++;
					}
				}
				else if (word == "COLLECT")
				{
					while (i < words.Count && !words[i].Equals("STATISTICS", StringComparison.OrdinalIgnoreCase))
					{
						i++;
					}
				}
				else
				{
					others.Add(words[i]);
				}
			}
			StringBuilder pg = new StringBuilder("CREATE ");
			if (head.Groups["unique"].Success)
			{
				pg.Append("UNIQUE ");
			}
			pg.Append("INDEX ").Append(name).Append(" ON ").Append(table).Append(" (").Append(columns).Append(')').Append(include);
			if (pctFree >= 0)
			{
				pg.Append(" WITH (\"fillfactor\" = ").Append(100 - pctFree).Append(')');
			}
			foreach (string other in others)
			{
				pg.Append(' ').Append(other);
			}
			if (cluster)
			{
				pg.Append("; CLUSTER ").Append(table).Append(" USING ").Append(name);
			}
			return pg.ToString();
		}

		/// <summary>
		/// The words of a text: runs of characters between white space, a "quoted name" or a
		/// 'literal' counting as part of its word, a (parenthesised list) as one word, and a
		/// qualified name with its dots as one.
		/// </summary>
		private static List<string> Split(string text)
		{
			List<string> words = new List<string>();
			StringBuilder word = new StringBuilder();
			int i = 0;
			while (i < text.Length)
			{
				char c = text[i];
				if (char.IsWhiteSpace(c))
				{
					// A dot after white space (schema . name) keeps the word going.
					int after = i;
					while (after < text.Length && char.IsWhiteSpace(text[after]))
					{
						after++;
					}
					bool dotted = word.Length > 0 && (word[word.Length - 1] == '.' || (after < text.Length && text[after] == '.'));
					if (!dotted)
					{
						Flush(words, word);
					}
					i = after;
					continue;
				}
				if (c == '(')
				{
					Flush(words, word);
					int end = Closing(text, i);
					words.Add(text.Substring(i, end - i + 1));
					i = end + 1;
					continue;
				}
				if (c == '"' || c == '\'')
				{
					int end = QuoteEnd(text, i);
					word.Append(text, i, end - i + 1);
					i = end + 1;
					continue;
				}
				word.Append(c);
				i++;
			}
			Flush(words, word);
			return words;
		}

		private static void Flush(List<string> words, StringBuilder word)
		{
			if (word.Length > 0)
			{
				words.Add(word.ToString());
				word.Length = 0;
			}
		}

		/// <summary>The index of the ')' closing the '(' at start (the text's end if none).</summary>
		private static int Closing(string text, int start)
		{
			int depth = 0;
			for (int i = start; i < text.Length; i++)
			{
				char c = text[i];
				if (c == '"' || c == '\'')
				{
					i = QuoteEnd(text, i);
				}
				else if (c == '(')
				{
					depth++;
				}
				else if (c == ')' && --depth == 0)
				{
					return i;
				}
			}
			return text.Length - 1;
		}

		/// <summary>The index of the quote closing the one at start ("" and '' stay inside).</summary>
		private static int QuoteEnd(string text, int start)
		{
			char quote = text[start];
			for (int i = start + 1; i < text.Length; i++)
			{
				if (text[i] == quote)
				{
					if (i + 1 < text.Length && text[i + 1] == quote)
					{
						i++;
						continue;
					}
					return i;
				}
			}
			return text.Length - 1;
		}

		/// <summary>The items of a comma-separated list (commas inside quotes or parentheses aside).</summary>
		private static List<string> SplitList(string text)
		{
			List<string> items = new List<string>();
			int depth = 0;
			int from = 0;
			for (int i = 0; i < text.Length; i++)
			{
				char c = text[i];
				if (c == '"' || c == '\'')
				{
					i = QuoteEnd(text, i);
				}
				else if (c == '(')
				{
					depth++;
				}
				else if (c == ')')
				{
					depth--;
				}
				else if (c == ',' && depth == 0)
				{
					items.Add(text.Substring(from, i - from));
					from = i + 1;
				}
			}
			items.Add(text.Substring(from));
			return items;
		}

		/// <summary>The last part of a qualified name (schema.name gives name).</summary>
		private static string LastPart(string name)
		{
			int dot = -1;
			for (int i = 0; i < name.Length; i++)
			{
				if (name[i] == '"')
				{
					i = QuoteEnd(name, i);
				}
				else if (name[i] == '.')
				{
					dot = i;
				}
			}
			return name.Substring(dot + 1).Trim();
		}
	}
}
