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
		public static bool GetStatementTerminator(out string statementTerminator)
		{
			statementTerminator = ReadSetting("STATEMENT_TERMINATOR");
			return statementTerminator != null && statementTerminator.Trim().Length > 0;
		}

		/// <summary>
		/// The name of the font of the designers' forms (FONT_NAME); the system's dialog font
		/// when none is set.
		/// </summary>
		public static void GetFontName(out string fontName)
		{
			fontName = ReadSetting("FONT_NAME");
			if (fontName == null || fontName.Trim().Length == 0)
				fontName = System.Windows.Forms.Control.DefaultFont.Name;
		}

		/// <summary>
		/// The size in points of the font of the designers' forms (FONT_SIZE); that of the
		/// system's dialog font when none (or no positive number) is set.
		/// </summary>
		public static void GetFontSize(out float fontSize)
		{
			if (!Single.TryParse(ReadSetting("FONT_SIZE"), System.Globalization.NumberStyles.Float,
					System.Globalization.CultureInfo.InvariantCulture, out fontSize) || fontSize <= 0)
				fontSize = System.Windows.Forms.Control.DefaultFont.SizeInPoints;
		}

		/// <summary>
		/// The number of rows the data view shows at most (MAX_ROWS; -1 for all): 1000 when none
		/// (or no number) is set, and then false.
		/// </summary>
		public static bool getMaxRows(out int maxRows)
		{
			if (Int32.TryParse(ReadSetting("MAX_ROWS"), out maxRows))
				return true;
			maxRows = 1000;
			return false;
		}

		/// <summary>
		/// The name a new data web service is given; false when none is set.
		/// </summary>
		public static bool GetServiceName(out string serviceName)
		{
			serviceName = ReadSetting("SERVICE_NAME");
			return serviceName != null && serviceName.Trim().Length > 0;
		}

		/// <summary>
		/// Gives a viewer the font of the settings (FONT_NAME, FONT_SIZE in points), where one is set.
		/// </summary>
		public static void ApplyFont(System.Windows.Forms.Control viewer)
		{
			string name = ReadSetting("FONT_NAME");
			string size = ReadSetting("FONT_SIZE");
			float points;
			if (name == null && size == null)
				return;
			if (size == null || !float.TryParse(size, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out points))
				points = viewer.Font.Size;
			viewer.Font = new System.Drawing.Font(name == null ? viewer.Font.FontFamily.Name : name, points);
		}

		/// <summary>
		/// The schema the designers make routines in; false when none is set (the connection's
		/// current schema is used).
		/// </summary>
		public static bool GetTargetSchema(out string targetSchema)
		{
			targetSchema = ReadSetting("TARGET_SCHEMA");
			return targetSchema != null && targetSchema.Trim().Length > 0;
		}

		/// <summary>
		/// The location of the data provider (PROVIDER_LOCATION); false when none is set.
		/// </summary>
		public static bool GetProviderLocation(out string location)
		{
			location = ReadSetting("PROVIDER_LOCATION");
			return location != null && location.Trim().Length > 0;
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
