// Plain stand-in for the IDE's Server Explorer (Visual Studio's Microsoft.VisualStudio.Data, which no
// package serves): the hierarchy of a data connection, where a designer shows an object it made. The
// host, the IDE's stand-in, has no Server Explorer, so it hands no hierarchy to the designers.
namespace Microsoft.VisualStudio.Data
{
	public class DataViewHierarchyAccessor
	{
		/// <summary>
		/// Shows the object a designer made under its connection's node (the stand-in has no nodes).
		/// </summary>
		public void CreateObjectNode()
		{
		}
	}
}
