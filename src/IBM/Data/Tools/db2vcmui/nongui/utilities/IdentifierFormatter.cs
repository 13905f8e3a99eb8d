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

		#region Names in the procedure designer
		/// <summary>
		/// A typed name as SQL text writes it: one in double quotes as it is, any other trimmed
		/// and in upper case (as DB2 reads it). Null gives "".
		/// </summary>
		public static string FormatSqlName(string name)
		{
			if (name == null)
				return "";
			string text = name.Trim();
			return text.StartsWith("\"") && text.EndsWith("\"") && text.Length >= 2 ? text : text.ToUpperInvariant();
		}

		/// <summary>
		/// A name as SQL text writes it (the same as FormatSqlName).
		/// </summary>
		public static string Qualify(string name)
		{
			return FormatSqlName(name);
		}

		/// <summary>
		/// A schema as SQL text writes it before the "." of a qualified name (the same as FormatSqlName).
		/// </summary>
		public static string FormatSchemaName(string schema)
		{
			return FormatSqlName(schema);
		}

		/// <summary>
		/// A name as Informix reads it: one in double quotes as it is, any other trimmed and in
		/// lower case.
		/// </summary>
		public static string FormatInformixName(string name)
		{
			string text = name == null ? "" : name.Trim();
			return text.StartsWith("\"") && text.EndsWith("\"") && text.Length >= 2 ? text : text.ToLowerInvariant();
		}

		/// <summary>
		/// A name as the catalog holds it: the text between double quotes (a doubled quote
		/// standing for one), any other trimmed. Null gives "".
		/// </summary>
		public static string FormatModelIdentifier(string name)
		{
			return IBM.Data.Tools.Utilities.Common.SQLIdentifierFormatter.FormatModelIdentifier(name);
		}

		/// <summary>
		/// The parts of a DB2 connection string: its database, user, password and server
		/// (host[:port]); "" for one it does not give.
		/// </summary>
		public static void ParseConnectionString(string connectionString, out string database, out string user, out string password, out string server)
		{
			System.Data.Common.DbConnectionStringBuilder parts = new System.Data.Common.DbConnectionStringBuilder();
			parts.ConnectionString = connectionString == null ? "" : connectionString;
			database = Part(parts, "Database");
			user = Part(parts, "UID");
			password = Part(parts, "PWD");
			server = Part(parts, "Server");
		}

		private static string Part(System.Data.Common.DbConnectionStringBuilder parts, string key)
		{
			object value;
			return parts.TryGetValue(key, out value) ? System.Convert.ToString(value) : "";
		}

		/// <summary>
		/// The addresses of this machine (those of its name, and the loopback addresses) and of
		/// the hosts named (none for null); localMachine gets this machine's name.
		/// </summary>
		public static System.Net.IPAddress[] GetLocalAndHostAddresses(string[] hosts, out string localMachine)
		{
			localMachine = System.Net.Dns.GetHostName();
			System.Collections.Generic.List<System.Net.IPAddress> addresses = new System.Collections.Generic.List<System.Net.IPAddress>(
				new System.Net.IPAddress[] { System.Net.IPAddress.Loopback, System.Net.IPAddress.IPv6Loopback });
			addresses.AddRange(System.Net.Dns.GetHostAddresses(localMachine));
			foreach (string host in hosts == null ? new string[0] : hosts)
				addresses.AddRange(System.Net.Dns.GetHostAddresses(host));
			return addresses.ToArray();
		}

		/// <summary>
		/// The name of a data type without its length (VARCHAR of VARCHAR(20)).
		/// </summary>
		public static string GetBaseTypeName(string typeName)
		{
			string text = typeName == null ? "" : typeName.Trim();
			int open = text.IndexOf('(');
			return (open < 0 ? text : text.Substring(0, open)).Trim().ToUpperInvariant();
		}

		/// <summary>
		/// The name of a data type without its length (the same as GetBaseTypeName).
		/// </summary>
		public static string BaseTypeName(string typeName)
		{
			return GetBaseTypeName(typeName);
		}

		/// <summary>
		/// The text of the child element of that name of a node ("" when there is none; the same
		/// as GetDB2DecodedString).
		/// </summary>
		public static string GetNodeValue(System.Xml.XmlNode parent, string childName)
		{
			return GetDB2DecodedString(parent, childName);
		}

		/// <summary>
		/// The text of the child element of that name of a node (the same as GetNodeValue).
		/// </summary>
		public static string NodeValue(System.Xml.XmlNode parent, string childName)
		{
			return GetNodeValue(parent, childName);
		}

		/// <summary>
		/// The text of the child element of a node that holds a flag: False when there is none.
		/// </summary>
		public static string FlagNodeValue(System.Xml.XmlNode parent, string childName)
		{
			string value = GetNodeValue(parent, childName).Trim();
			return value.Length == 0 ? bool.FalseString : value;
		}

		/// <summary>
		/// Writes a text into a file (made, or written over); the file's full path.
		/// </summary>
		public static string WriteTextFile(string path, string text)
		{
			System.IO.File.WriteAllText(path, text);
			return System.IO.Path.GetFullPath(path);
		}

		/// <summary>
		/// The text of a file, or null where no file is named or there is none.
		/// </summary>
		public static string ReadTextFile(string path)
		{
			if (path == null || path.Trim().Length == 0 || !System.IO.File.Exists(path))
				return null;
			return System.IO.File.ReadAllText(path);
		}
		#endregion
	}
}
