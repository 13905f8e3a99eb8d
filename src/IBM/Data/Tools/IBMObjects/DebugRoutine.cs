using System.Collections;

namespace IBM.Data.Tools.IBMObjects
{
	/// <summary>
	/// What a routine has that can be debugged: its specific name and version, which name it to
	/// the debugger, its body (the SQL PL text from BEGIN to END), its parameters
	/// (ParameterObject2 by name) and the debug option it is made with (a).
	/// </summary>
	public class DebugRoutine : SchemaObject2
	{
		/// <summary>
		/// How a routine can be debugged: DB2's ALLOW, DISALLOW and DISABLE DEBUG MODE as the
		/// catalog gives them (eAllow, DISALLOW, DISABLE), and the choices of the designer's debug
		/// mode box (DEBUG_MODE_OFF: no debugging, DEBUG_MODE_ALL: debugging allowed,
		/// DEBUG_MODE_SOURCE: from the source only).
		/// </summary>
		public enum DebugModeOptions
		{
			eAllow, DISALLOW, DISABLE, DEBUG_MODE_OFF, DEBUG_MODE_ALL, DEBUG_MODE_SOURCE
		}

		private string specificName = "";
		private string version = "";
		private string body = "";
		private SortedList parameters = new SortedList();
		private DebugModeOptions debugOption = DebugModeOptions.DEBUG_MODE_OFF;

		/// <summary>
		/// The name that tells the routine from others of its name (its signature's); "" for
		/// the server's choice.
		/// </summary>
		public string SpecificName
		{
			get { return specificName; }
			set { specificName = value == null ? "" : value; }
		}

		/// <summary>
		/// The version of the routine (z/OS); "" for none.
		/// </summary>
		public string Version
		{
			get { return version; }
			set { version = value == null ? "" : value; }
		}

		/// <summary>
		/// Sets the version, which z/OS's designer shows as the specific name.
		/// </summary>
		public void OS390SpecificName(string text)
		{
			Version = text;
		}

		/// <summary>
		/// Sets the specific name.
		/// </summary>
		public void RoutineSpecificName(string text)
		{
			SpecificName = text;
		}

		public string Body
		{
			get { return body; }
			set { body = value == null ? "" : value; }
		}

		public string GetBody()
		{
			return Body;
		}

		public void SetBody(string text)
		{
			Body = text;
		}

		/// <summary>
		/// The parameters (ParameterObject2), by position (1, 2, ...).
		/// </summary>
		public SortedList Parameters
		{
			get { return parameters; }
			set { parameters = value == null ? new SortedList() : value; }
		}

		/// <summary>
		/// The debug option the routine is made with (DEBUG_MODE_OFF, DEBUG_MODE_ALL or
		/// DEBUG_MODE_SOURCE).
		/// </summary>
		public DebugModeOptions DebugOption
		{
			get { return debugOption; }
			set { debugOption = value; }
		}

		/// <summary>
		/// A copy with parameters of its own.
		/// </summary>
		public override object Clone()
		{
			DebugRoutine copy = (DebugRoutine)base.Clone();
			copy.parameters = new SortedList();
			foreach (DictionaryEntry parameter in parameters)
				copy.parameters.Add(parameter.Key, ((Core)parameter.Value).Clone());
			return copy;
		}
	}
}
