using System.Collections;

namespace IBM.Data.Tools.IBMObjects
{
	/// <summary>
	/// An index of a table: its name (Name) in its schema (Schema, which the index views call its
	/// owner: h, GetOwner), its key columns in their order (Columns: names by position 0, 1, ...,
	/// each ASC, DESC or RANDOM in Orders under the same key), whether its keys are unique,
	/// whether it is the table's clustering index, and how its pages are filled and split.
	/// A system-generated index (made by DB2 for a primary or unique key) comes and goes with its
	/// key. Its action flag says what is to happen to it on the server: nothing (it is there as it
	/// is), add (it is to be made), edited (it is to be dropped and made again).
	/// </summary>
	public class DbIndex : SchemaObject2, IIndex
	{
		public const string Ascending = "ASC";
		public const string Descending = "DESC";
		public const string Random = "RANDOM";
		public const string Symmetric = "SYMMETRIC";
		public const string High = "HIGH";
		public const string Low = "LOW";

		private SortedList columns = new SortedList();
		private SortedList orders = new SortedList();
		private bool isUnique = false;
		private bool cluster = false;
		private int pctFree = -1;
		private int level2PctFree = -1;
		private int minPctUsed = 0;
		private bool allowReverseScans = true;
		private string pageSplit = Symmetric;
		private string comment = "";
		private bool systemGenerated = false;

		#region Properties
		/// <summary>
		/// The names of the key columns, in their order (keys 0, 1, ...).
		/// </summary>
		public SortedList Columns
		{
			get { return columns; }
			set { columns = value == null ? new SortedList() : value; }
		}

		/// <summary>
		/// The order of each key column (ASC, DESC or RANDOM), under the key of its column; ASC
		/// where none is given.
		/// </summary>
		public SortedList Orders
		{
			get { return orders; }
			set { orders = value == null ? new SortedList() : value; }
		}

		public bool IsUnique
		{
			get { return isUnique; }
			set { isUnique = value; }
		}

		/// <summary>
		/// Whether the table's rows are kept in the order of this index (CLUSTER; one a table).
		/// </summary>
		public bool Cluster
		{
			get { return cluster; }
			set { cluster = value; }
		}

		/// <summary>
		/// The percentage of each leaf page left free when the index is built (PCTFREE); -1 for
		/// the server's default (10).
		/// </summary>
		public int PctFree
		{
			get { return pctFree; }
			set { pctFree = value; }
		}

		/// <summary>
		/// The percentage of each page of the level above the leaves left free (LEVEL2 PCTFREE);
		/// -1 for the server's default (that of the leaves).
		/// </summary>
		public int Level2PctFree
		{
			get { return level2PctFree; }
			set { level2PctFree = value; }
		}

		/// <summary>
		/// The percentage of a leaf page below which it is merged with a neighbour online
		/// (MINPCTUSED); 0 for never.
		/// </summary>
		public int MinPctUsed
		{
			get { return minPctUsed; }
			set { minPctUsed = value; }
		}

		/// <summary>
		/// Whether the index can be scanned in both directions (ALLOW REVERSE SCANS) or only in
		/// the order it was defined in (DISALLOW REVERSE SCANS).
		/// </summary>
		public bool AllowReverseScans
		{
			get { return allowReverseScans; }
			set { allowReverseScans = value; }
		}

		/// <summary>
		/// How a full leaf page is split: SYMMETRIC (in the middle), HIGH or LOW (for keys that
		/// grow at one end).
		/// </summary>
		public string PageSplit
		{
			get { return pageSplit; }
			set { pageSplit = value == null || value.Trim().Length == 0 ? Symmetric : value.Trim().ToUpper(); }
		}

		public string Comment
		{
			get { return comment; }
			set { comment = value == null ? "" : value; }
		}

		/// <summary>
		/// Whether DB2 made the index for a primary or unique key of the table.
		/// </summary>
		public bool SystemGenerated
		{
			get { return systemGenerated; }
			set { systemGenerated = value; }
		}
		#endregion

		#region Methods
		/// <summary>
		/// The schema of the index (its owner, to the index views).
		/// </summary>
		public string GetOwner()
		{
			return Schema;
		}

		/// <summary>
		/// The owner of the index (the same as GetOwner).
		/// </summary>
		public string Owner()
		{
			return GetOwner();
		}

		/// <summary>
		/// The order of the key column at a position (ASC where none is given).
		/// </summary>
		public string OrderAt(int position)
		{
			object key = columns.GetKey(position);
			string order = orders[key] as string;
			return order == null || order.Length == 0 ? Ascending : order;
		}

		/// <summary>
		/// A copy with column lists of its own.
		/// </summary>
		public override object Clone()
		{
			DbIndex copy = (DbIndex)base.Clone();
			copy.columns = new SortedList(columns);
			copy.orders = new SortedList(orders);
			return copy;
		}

		/// <summary>
		/// Whether another index is defined as this one is: the same key columns in the same
		/// order, uniqueness, clustering, and page settings (the comment aside).
		/// </summary>
		public bool SameDefinition(DbIndex other)
		{
			if (other == null || other.isUnique != isUnique || other.cluster != cluster || other.pctFree != pctFree
				|| other.level2PctFree != level2PctFree || other.minPctUsed != minPctUsed
				|| other.allowReverseScans != allowReverseScans || other.pageSplit != pageSplit
				|| other.columns.Count != columns.Count)
				return false;
			for (int i = 0; i < columns.Count; i++)
			{
				if (!object.Equals(other.columns.GetByIndex(i), columns.GetByIndex(i)) || other.OrderAt(i) != OrderAt(i))
					return false;
			}
			return true;
		}
		#endregion
	}
}
