using System.Text.RegularExpressions;

namespace IBM.Data.Tools.db2vcmui.nongui.utilities
{
	/// <summary>
	/// Writes names as DB2 reads them: an ordinary name (upper-case letters, digits and "_",
	/// starting with a letter) as it is, any other delimited in double quotes.
	/// </summary>
	public class IdentifierFormatter
	{
		private static Regex ordinary = new Regex("^[A-Z][A-Z0-9_]*$");

		public static string FormatIdentifier(string name)
		{
			if (name == null)
				return "";
			return ordinary.IsMatch(name) ? name : "\"" + name.Replace("\"", "\"\"") + "\"";
		}

		/// <summary>
		/// schema.name, or the name alone where the schema is empty.
		/// </summary>
		public static string FormatQualifiedName(string schema, string name, object options)
		{
			if (schema == null || schema.Trim().Length == 0)
				return FormatIdentifier(name);
			return FormatIdentifier(schema.Trim()) + "." + FormatIdentifier(name);
		}
	}
}
