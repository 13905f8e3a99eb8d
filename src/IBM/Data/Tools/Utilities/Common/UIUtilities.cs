using System;

namespace IBM.Data.Tools.Utilities.Common
{
	public class UIUtilities
	{
		/// <summary>
		/// The major and minor numbers of a server version such as "09.07.0000" (0 where a part
		/// is missing or not a number).
		/// </summary>
		public static void getDBMajorMinorVersion(string version, out int major, out int minor)
		{
			string[] parts = (version ?? "").Split('.');
			if (!Int32.TryParse(parts[0], out major))
				major = 0;
			if (parts.Length < 2 || !Int32.TryParse(parts[1], out minor))
				minor = 0;
		}
	}
}
