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

		/// <summary>
		/// The parts of a name such as SCHEMA.NAME: [schema, name], or [name] alone. A part in
		/// double quotes is taken as written, any other in upper case (as DB2 reads it).
		/// </summary>
		public static System.Collections.ArrayList ParseQualifiedName(string qualifiedName)
		{
			System.Collections.ArrayList names = new System.Collections.ArrayList();
			foreach (Match part in Regex.Matches(qualifiedName ?? "", "\"((?:[^\"]|\"\")*)\"|([^.]+)"))
				names.Add(part.Groups[1].Success ? part.Groups[1].Value.Replace("\"\"", "\"") : part.Groups[2].Value.Trim().ToUpperInvariant());
			return names;
		}

		/// <summary>
		/// The name of a key as the model keeps it: trimmed ("" for null).
		/// </summary>
		public static string FormatKeyName(string name)
		{
			return name == null ? "" : name.Trim();
		}

		/// <summary>
		/// A name or value as the text of an element of a model DOM ("" for null; the DOM
		/// escapes what XML can't hold as it is).
		/// </summary>
		public static string FormatForXml(string text)
		{
			return text == null ? "" : text;
		}

		/// <summary>
		/// A name as the text of an element of a model DOM (the same as FormatForXml).
		/// </summary>
		public static string GetDB2EncodedString(string text)
		{
			return FormatForXml(text);
		}

		/// <summary>
		/// The text of the child element of that name of a node of a model DOM, "" when there is
		/// none.
		/// </summary>
		public static string GetDB2DecodedString(System.Xml.XmlNode parent, string childName)
		{
			System.Xml.XmlNode child = parent == null ? null : parent.SelectSingleNode(childName);
			return child == null ? "" : child.InnerText;
		}
	}
}
