namespace IBM.Data.Tools.Utilities.Common
{
	/// <summary>
	/// Turns names as a user types them into names as the server keeps them in its catalog.
	/// </summary>
	public class SQLIdentifierFormatter
	{
		/// <summary>
		/// A typed name as DB2 reads it: one in double quotes as written inside them (a doubled
		/// quote standing for one), any other trimmed and in upper case. Null gives "".
		/// </summary>
		public static string FormatUserIdentifier(string name)
		{
			if (name == null)
				return "";
			string text = name.Trim();
			if (text.Length >= 2 && text.StartsWith("\"") && text.EndsWith("\""))
				return text.Substring(1, text.Length - 2).Replace("\"\"", "\"");
			return text.ToUpperInvariant();
		}

		/// <summary>
		/// A comment as the text of a string literal: each quote doubled. Null gives "".
		/// </summary>
		public static string FormatUserComment(string comment)
		{
			return comment == null ? "" : comment.Replace("'", "''");
		}

		/// <summary>
		/// A name as the catalog holds it, as a user types it: in double quotes (a quote in it
		/// doubled) unless it is an ordinary identifier in upper case, or always where
		/// onlyWhenNeeded is false. True when it was quoted.
		/// </summary>
		public static bool QuoteIdentifier(bool onlyWhenNeeded, string name, out string typed)
		{
			string text = name == null ? "" : name;
			bool quote = !onlyWhenNeeded || !System.Text.RegularExpressions.Regex.IsMatch(text, "^[A-Z_][A-Z0-9_]*$");
			typed = quote ? "\"" + text.Replace("\"", "\"\"") + "\"" : text;
			return quote;
		}

		/// <summary>
		/// A name of the model (as the catalog holds it) as it stays in the model: one in double
		/// quotes as written inside them, any other trimmed. Null gives "".
		/// </summary>
		public static string FormatModelIdentifier(string name)
		{
			if (name == null)
				return "";
			string text = name.Trim();
			if (text.Length >= 2 && text.StartsWith("\"") && text.EndsWith("\""))
				return text.Substring(1, text.Length - 2).Replace("\"\"", "\"");
			return text;
		}
	}
}
