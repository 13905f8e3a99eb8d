using System;
using System.Collections;
using System.Diagnostics;

namespace IBM.Data.Tools.Utilities.Common
{
	/// <summary>
	/// Tracing of the designers, one switch a component. A switch's level comes from the
	/// application's configuration (system.diagnostics/switches, named as the component); it is off
	/// by default.
	/// </summary>
	public class VSTrace
	{
		private static Hashtable switches = new Hashtable();

		public static TraceSwitch GetTraceSwitch(VSComponent component)
		{
			lock (switches)
			{
				TraceSwitch traceSwitch = switches[component] as TraceSwitch;
				if (traceSwitch == null)
				{
					traceSwitch = new TraceSwitch(component.ToString(), component.ToString());
					switches[component] = traceSwitch;
				}
				return traceSwitch;
			}
		}

		public static void WriteLineIf(bool condition, string message)
		{
			Trace.WriteLineIf(condition, message);
		}

		public static void EnterIf(bool condition)
		{
			if (condition)
				Trace.WriteLine("Enter " + new StackFrame(1).GetMethod().Name);
		}

		public static void ExitIf(bool condition)
		{
			if (condition)
				Trace.WriteLine("Exit " + new StackFrame(1).GetMethod().Name);
		}

		public static void EnterIf(bool condition, string message)
		{
			Trace.WriteLineIf(condition, "Enter " + message);
		}

		public static void ExitIf(bool condition, string message)
		{
			Trace.WriteLineIf(condition, "Exit " + message);
		}
	}
}
