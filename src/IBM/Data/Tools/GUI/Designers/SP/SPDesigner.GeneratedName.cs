using System.Collections;

using IBM.Data.Tools.IBMObjects;

namespace IBM.Data.Tools.GUI.Designers.SP
{
	public partial class SPDesigner
	{
		/// <summary>
		/// The name a server whose procedures are found by a path of schemas gives a procedure:
		/// its name and the types of its parameters, NAME(INTEGER, VARCHAR(20)).
		/// </summary>
		internal string BuildGeneratedName(SortedList parameters, string name)
		{
			ArrayList types = new ArrayList();
			foreach (ParameterObject2 parameter in parameters.Values)
				types.Add(parameter.TypeText(true, false));
			return name + "(" + string.Join(", ", (string[])types.ToArray(typeof(string))) + ")";
		}
	}
}
