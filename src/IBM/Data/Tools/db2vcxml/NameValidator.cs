namespace IBM.Data.Tools.db2vcxml
{
	/// <summary>
	/// Checks names of database objects as the designers keep them (as the catalog holds them).
	/// </summary>
	public class NameValidator
	{
		/// <summary>
		/// The longest name DB2 takes for an object such as a trigger or a table.
		/// </summary>
		public const int MaxNameLength = 128;

		/// <summary>
		/// Whether a name can name an object: not empty nor only blanks, not longer than DB2
		/// takes, and without a character that no identifier may hold (NUL).
		/// </summary>
		public static bool IsValidName(string name)
		{
			if (name == null || name.Trim().Length == 0 || name.Length > MaxNameLength)
				return false;
			return name.IndexOf('\0') < 0;
		}

		/// <summary>
		/// Whether a name can name a data web service: it names the service's project, archive,
		/// URL and WSDL, so a letter or "_" and then letters, digits and "_" only.
		/// </summary>
		public static bool IsValidWebSvceName(string name)
		{
			return IsValidName(name) && System.Text.RegularExpressions.Regex.IsMatch(name, "^[A-Za-z_][A-Za-z0-9_]*$");
		}

		/// <summary>
		/// Whether a name can name a table (as IsValidName).
		/// </summary>
		public static bool isValidDb2Table(string name)
		{
			return IsValidName(name);
		}
	}
}
