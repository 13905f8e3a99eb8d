using IBM.Data.Tools.Provider.Common;

namespace IBM.Data.Tools.Debugger
{
	/// <summary>
	/// Runs a procedure on a connection without the debugger (the IDE's Execute command). The run
	/// itself (asking the parameter values in ProcedureRunOptionsDlg, the CALL, and its results in
	/// the data view designer) comes with the data view designer: until then Execute is not
	/// offered.
	/// </summary>
	public class DebugLaunch
	{
		public static void ExecuteWithoutDebugging(VSConnection connection, string name, string schema, string specificName)
		{
		}

		public static void QueryStatusExecute(VSConnection connection, string name, string schema, string specificName, out bool enabled, out bool isChecked)
		{
			enabled = false;
			isChecked = false;
		}
	}
}
