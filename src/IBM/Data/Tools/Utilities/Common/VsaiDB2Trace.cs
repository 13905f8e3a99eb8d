using System.Diagnostics;

namespace IBM.Data.Tools.Utilities.Common
{
	/// <summary>
	/// Numbered function trace of the designers: entry, return code and data records, written
	/// through the DB2DesignersUtil trace switch.
	/// </summary>
	public class VsaiDB2Trace
	{
		public enum Functions { SQLView_Designer = 400 }
		public enum ErrorLevels { ErrorWarnings = 1 }
		public class RecordType
		{
			public const int VSAIERROR = 1;
		}

		private static TraceSwitch Switch
		{
			get { return VSTrace.GetTraceSwitch(VSComponent.DB2DesignersUtil); }
		}

		public static void FncEntry(int function)
		{
			Trace.WriteLineIf(Switch.TraceVerbose, "Function " + function + " entry");
		}

		public static void FncRetcode(int function, int returnCode)
		{
			Trace.WriteLineIf(Switch.TraceVerbose, "Function " + function + " return " + returnCode);
		}

		public static void FncData(int function, int probe, string data)
		{
			Trace.WriteLineIf(Switch.TraceError, "Function " + function + " probe " + probe + ": " + data);
		}
	}
}
