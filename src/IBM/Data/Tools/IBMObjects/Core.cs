using System;

namespace IBM.Data.Tools.IBMObjects
{
	/// <summary>
	/// Root of the object model: a named object under a parent (a data connection is the root of a
	/// tree).
	/// </summary>
	public class Core : ICloneable
	{
		private string name = "";
		private Core parent = null;

		public virtual string Name
		{
			get { return name; }
			set { name = value; }
		}

		public Core Parent
		{
			get { return parent; }
			set { parent = value; }
		}

		/// <summary>
		/// A copy of the object that keeps its parent.
		/// </summary>
		public virtual object Clone()
		{
			return MemberwiseClone();
		}
	}
}
