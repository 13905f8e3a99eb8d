using System.Collections;

namespace IBM.Data.Tools.IBMObjects
{
	/// <summary>
	/// A data web service: its name, target namespace and operations (by grid index, each a
	/// string[] { operation name, SQL statement or procedure name }), and its deploy options
	/// (CustomParm: 0 the deploy server).
	/// </summary>
	public class ServiceObject : Core
	{
		private string namespaceUri = "";
		public SortedList methodToCode = new SortedList();
		public SortedList CustomParm = new SortedList();

		public void SetNamespaceUri(string uri)
		{
			namespaceUri = uri == null ? "" : uri;
		}

		public override object Clone()
		{
			ServiceObject copy = (ServiceObject)base.Clone();
			copy.methodToCode = (SortedList)methodToCode.Clone();
			copy.CustomParm = (SortedList)CustomParm.Clone();
			return copy;
		}

		/// <summary>
		/// Whether the name, namespace or operations differ from the original's.
		/// </summary>
		public override bool IsDirty(Core original)
		{
			ServiceObject service = original as ServiceObject;
			if (service == null || base.IsDirty(original) || namespaceUri != service.namespaceUri || methodToCode.Count != service.methodToCode.Count)
				return true;
			for (int i = 0; i < methodToCode.Count; i++)
			{
				string[] operation = (string[])methodToCode.GetByIndex(i);
				string[] was = service.methodToCode[methodToCode.GetKey(i)] as string[];
				if (was == null || operation[0] != was[0] || operation[1] != was[1])
					return true;
			}
			return false;
		}
	}
}
