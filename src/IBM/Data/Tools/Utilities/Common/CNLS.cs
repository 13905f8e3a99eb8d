using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace IBM.Data.Tools.Utilities.Common
{
	/// <summary>
	/// The designers' string table. It is one plain key=value text table (CNLS.strings) embedded
	/// in the assembly, read once, on first use. Lines starting with '#' are comments, "\n" in a
	/// value is a newline, and a key that is not in the table comes back as the key itself.
	/// </summary>
	public class CNLS
	{
		#region Fields
		private const string ResourceName = "CNLS.strings";
		private static readonly object tableLock = new object();
		private static Hashtable table;
		#endregion Fields

		#region Public methods
		public static string loadString(string key)
		{
			if (key == null)
				return null;
			string text = Table[key] as string;
			return text ?? key;
		}

		/// <summary>
		/// Loads the text and fills its {0}-style placeholders from args. A text that does not
		/// format is returned unfilled.
		/// </summary>
		public static string loadString(string key, string[] args)
		{
			string text = loadString(key);
			if (text == null || args == null || args.Length == 0)
				return text;
			try
			{
				return string.Format(CultureInfo.CurrentCulture, text, (object[])args);
			}
			catch (FormatException)
			{
				return text;
			}
		}

		/// <summary>
		/// Sets the control's text to the text of the key.
		/// </summary>
		public static void loadStringControlText(string key, Control control)
		{
			if (control != null)
				control.Text = loadString(key);
		}
		#endregion Public methods

		#region Private methods
		private static Hashtable Table
		{
			get
			{
				lock (tableLock)
				{
					if (table == null)
						table = Load();
					return table;
				}
			}
		}

		private static Hashtable Load()
		{
			Hashtable result = new Hashtable();
			try
			{
				using (Stream stream = typeof(CNLS).Assembly.GetManifestResourceStream(ResourceName))
				{
					if (stream == null)
					{
						VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.DB2DesignersUtil).TraceError, "CNLS: resource " + ResourceName + " is missing");
						return result;
					}
					using (StreamReader reader = new StreamReader(stream, Encoding.UTF8))
					{
						string line;
						while ((line = reader.ReadLine()) != null)
						{
							if (line.TrimStart().StartsWith("#"))
								continue;
							int equals = line.IndexOf('=');
							if (equals <= 0)
								continue;
							// The value is kept as written, trailing blanks included.
							result[line.Substring(0, equals).Trim()] = Unescape(line.Substring(equals + 1));
						}
					}
				}
			}
			catch (Exception e)
			{
				VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.DB2DesignersUtil).TraceError, "CNLS: " + e.Message);
			}
			return result;
		}

		/// <summary>
		/// Turns "\n" into a newline and "\\" into one backslash; any other backslash stays.
		/// </summary>
		private static string Unescape(string value)
		{
			if (value.IndexOf('\\') < 0)
				return value;
			StringBuilder text = new StringBuilder(value.Length);
			for (int i = 0; i < value.Length; i++)
			{
				char c = value[i];
				if (c == '\\' && i + 1 < value.Length && (value[i + 1] == 'n' || value[i + 1] == '\\'))
				{
					i++;
					c = value[i] == 'n' ? '\n' : '\\';
				}
				text.Append(c);
			}
			return text.ToString();
		}
		#endregion Private methods
	}
}
