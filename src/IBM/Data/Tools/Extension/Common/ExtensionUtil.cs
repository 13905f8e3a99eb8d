using System;
using System.IO;

namespace IBM.Data.Tools.Extension.Common
{
	/// <summary>
	/// Where the designer plug-ins are installed: the folder that LandaNex.dll is loaded from.
	/// </summary>
	public class ExtensionUtil
	{
		public static string ToolsLocation
		{
			get { return Path.GetDirectoryName(typeof(ExtensionUtil).Assembly.Location); }
		}
	}
}
