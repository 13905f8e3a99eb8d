// Stand-in for IBM's DB2 .NET provider (IBM.Data.DB2), handing on to Npgsql: the parameters of a
// DB2Command, in marker order.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.Common;

namespace IBM.Data.DB2
{
	public class DB2ParameterCollection : DbParameterCollection
	{
		private readonly List<DB2Parameter> items = new List<DB2Parameter>();

		internal DB2ParameterCollection()
		{
		}

		internal List<DB2Parameter> ToList()
		{
			return new List<DB2Parameter>(items);
		}

		public DB2Parameter Add(DB2Parameter parameter)
		{
			items.Add(parameter);
			return parameter;
		}

		public DB2Parameter Add(string parameterName, DB2Type db2Type)
		{
			return Add(new DB2Parameter(parameterName, db2Type));
		}

		public DB2Parameter Add(string parameterName, DB2Type db2Type, int size)
		{
			return Add(new DB2Parameter(parameterName, db2Type, size));
		}

		public override int Add(object value)
		{
			items.Add((DB2Parameter)value);
			return items.Count - 1;
		}

		public override void AddRange(Array values)
		{
			foreach (object value in values)
			{
				Add(value);
			}
		}

		public override void Clear()
		{
			items.Clear();
		}

		public override bool Contains(object value)
		{
			return items.Contains(value as DB2Parameter);
		}

		public override bool Contains(string value)
		{
			return IndexOf(value) >= 0;
		}

		public override void CopyTo(Array array, int index)
		{
			((ICollection)items).CopyTo(array, index);
		}

		public override int Count
		{
			get { return items.Count; }
		}

		public override IEnumerator GetEnumerator()
		{
			return items.GetEnumerator();
		}

		protected override DbParameter GetParameter(int index)
		{
			return items[index];
		}

		protected override DbParameter GetParameter(string parameterName)
		{
			int index = IndexOf(parameterName);
			if (index < 0)
			{
				throw new IndexOutOfRangeException("No parameter named " + parameterName + ".");
			}
			return items[index];
		}

		public override int IndexOf(object value)
		{
			return items.IndexOf(value as DB2Parameter);
		}

		public override int IndexOf(string parameterName)
		{
			return items.FindIndex(p => string.Equals(p.ParameterName, parameterName, StringComparison.OrdinalIgnoreCase));
		}

		public override void Insert(int index, object value)
		{
			items.Insert(index, (DB2Parameter)value);
		}

		public override bool IsFixedSize
		{
			get { return false; }
		}

		public override bool IsReadOnly
		{
			get { return false; }
		}

		public override bool IsSynchronized
		{
			get { return false; }
		}

		public override void Remove(object value)
		{
			items.Remove(value as DB2Parameter);
		}

		public override void RemoveAt(int index)
		{
			items.RemoveAt(index);
		}

		public override void RemoveAt(string parameterName)
		{
			RemoveAt(IndexOf(parameterName));
		}

		protected override void SetParameter(int index, DbParameter value)
		{
			items[index] = (DB2Parameter)value;
		}

		protected override void SetParameter(string parameterName, DbParameter value)
		{
			SetParameter(IndexOf(parameterName), value);
		}

		public override object SyncRoot
		{
			get { return ((ICollection)items).SyncRoot; }
		}
	}
}
