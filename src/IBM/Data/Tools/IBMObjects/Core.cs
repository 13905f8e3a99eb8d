using System;

namespace IBM.Data.Tools.IBMObjects
{
	/// <summary>
	/// Root of the object model: a named object under a parent (a data connection is the root of a
	/// tree).
	/// </summary>
	public class Core : ICloneable
	{
		/// <summary>
		/// Whether a designer opens an object that is to be made (eNew) or one on the server (eEdit).
		/// </summary>
		public enum DesignerOpenMode
		{
			eNew, eEdit
		}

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

		/// <summary>
		/// Whether the object differs from the original one (given by its designer): by name here.
		/// </summary>
		public virtual bool IsDirty(Core original)
		{
			return original == null || Name != original.Name;
		}

		/// <summary>
		/// Whether a sorted list holds the item, or an object (or name) of the same name as the
		/// item's: key is the key of the first that matches (its place when the key is no
		/// number), or -1.
		/// </summary>
		public static bool ContainsMatch(System.Collections.SortedList list, object item, out int key)
		{
			key = -1;
			if (list == null || item == null)
				return false;
			Core itemObject = item as Core;
			string name = itemObject != null ? itemObject.Name : item.ToString();
			for (int i = 0; i < list.Count; i++)
			{
				object value = list.GetByIndex(i);
				Core valueObject = value as Core;
				if (value == item || (value != null && (valueObject != null ? valueObject.Name : value.ToString()) == name))
				{
					object found = list.GetKey(i);
					key = found is int ? (int)found : i;
					return true;
				}
			}
			return false;
		}
	}
}
