using System;
using System.IO;
using System.Xml;

using IBM.Data.Tools.Extension.Common;
using IBM.Data.Tools.Utilities.Common;

namespace IBM.Data.Tools.db2vcxml
{
	/// <summary>
	/// Reads the designers' settings: DesignerSettings.xml beside LandaNex.dll, one element a
	/// setting under its root, for example
	///   &lt;DESIGNER_SETTINGS&gt;&lt;STATEMENT_TERMINATOR&gt;@&lt;/STATEMENT_TERMINATOR&gt;&lt;/DESIGNER_SETTINGS&gt;
	/// A setting that is not there (or no file) is not set: the designers use their own default.
	/// </summary>
	public class DesignerSettingsLoader
	{
		public const string SettingsFileName = "DesignerSettings.xml";

		/// <summary>
		/// The statement terminator the designers write between the statements of a routine's
		/// script; false when none is set.
		/// </summary>
		public static bool r(out string statementTerminator)
		{
			statementTerminator = ReadSetting("STATEMENT_TERMINATOR");
			return statementTerminator != null && statementTerminator.Trim().Length > 0;
		}

		/// <summary>
		/// The schema the designers make routines in; false when none is set (the connection's
		/// current schema is used).
		/// </summary>
		public static bool m(out string targetSchema)
		{
			targetSchema = ReadSetting("TARGET_SCHEMA");
			return targetSchema != null && targetSchema.Trim().Length > 0;
		}

		/// <summary>
		/// The text of a setting, or null when it is not set.
		/// </summary>
		private static string ReadSetting(string name)
		{
			string path = Path.Combine(ExtensionUtil.ToolsLocation, SettingsFileName);
			if (!File.Exists(path))
				return null;
			try
			{
				XmlDocument settings = new XmlDocument();
				settings.Load(path);
				XmlNode node = settings.DocumentElement == null ? null : settings.DocumentElement.SelectSingleNode(name);
				return node == null ? null : node.InnerText;
			}
			catch (Exception e)
			{
				VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.Designers).TraceError, SettingsFileName + ": " + e.Message);
				return null;
			}
		}
	}
}
