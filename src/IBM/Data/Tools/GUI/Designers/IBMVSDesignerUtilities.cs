using System.Text.RegularExpressions;

namespace IBM.Data.Tools.GUI.Designers
{
	/// <summary>
	/// Helpers of the routine designers for the text of a routine.
	/// </summary>
	public class IBMVSDesignerUtilities
	{
		// A routine's header: CREATE [OR REPLACE] PROCEDURE|FUNCTION name, up to its parameter list.
		private static readonly Regex Header = new Regex(@"^\s*CREATE\s+(OR\s+REPLACE\s+)?(PROCEDURE|FUNCTION)\s+[^(]*\(",
			RegexOptions.IgnoreCase | RegexOptions.Singleline);
		// Where a routine's body starts: a label and BEGIN, BEGIN, or RETURN.
		private static readonly Regex BodyStart = new Regex(@"(\b[A-Za-z_][A-Za-z0-9_]*\s*:\s*)?\bBEGIN\b|\bRETURN\b", RegexOptions.IgnoreCase);

		/// <summary>
		/// Where the body of a routine's CREATE statement starts (after its header, its parameters
		/// and options): 0 for a text that is no CREATE statement, or has no body.
		/// </summary>
		public static long LocateSPBodyStart(string source)
		{
			if (source == null)
				return 0;
			Match header = Header.Match(source);
			if (!header.Success)
				return 0;
			int depth = 1, i = header.Length;
			for (; i < source.Length && depth > 0; i++)
			{
				if (source[i] == '(')
					depth++;
				else if (source[i] == ')')
					depth--;
			}
			Match body = BodyStart.Match(source, i);
			return body.Success ? body.Index : 0;
		}

		/// <summary>
		/// The body of a routine: the text of its CREATE statement from where the body starts, or
		/// the text itself when it is no CREATE statement.
		/// </summary>
		public static string LocateSPBody(string source)
		{
			if (source == null)
				return "";
			return source.Substring((int)LocateSPBodyStart(source)).Trim();
		}
	}
}
