using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.Common;

using IBM.Data.DB2;

namespace IBM.Data.Tools.IBMObjects
{
	/// <summary>
	/// A table or view with its columns (ListOfColumns: ColumnObject by position 0, 1, ...) and
	/// its triggers (ListOfTriggers, in the order they fire). An existing one reads them from the
	/// catalog (RefreshColumns, RefreshTriggers).
	/// </summary>
	public class TableWithColumns : SchemaObject2
	{
		private SortedList listOfColumns = new SortedList();
		private List<ITrigger> listOfTriggers = new List<ITrigger>();
		private List<IIndex> listOfIndexes = new List<IIndex>();

		#region Properties
		public SortedList ListOfColumns
		{
			get { return listOfColumns; }
			set { listOfColumns = value == null ? new SortedList() : value; }
		}

		/// <summary>
		/// The triggers, in the order they fire: DB2 fires the triggers of one time and event in
		/// the order they were made.
		/// </summary>
		public List<ITrigger> ListOfTriggers
		{
			get { return listOfTriggers; }
			set { listOfTriggers = value == null ? new List<ITrigger>() : value; }
		}

		/// <summary>
		/// The indexes of the table (DbIndex).
		/// </summary>
		public List<IIndex> ListOfIndexes
		{
			get { return listOfIndexes; }
			set { listOfIndexes = value == null ? new List<IIndex>() : value; }
		}

		/// <summary>
		/// The schema of the table (the same as Schema).
		/// </summary>
		public string SCHEMA
		{
			get { return Schema; }
			set { Schema = value; }
		}
		#endregion

		#region Copies
		/// <summary>
		/// A copy with column and trigger lists (and columns and triggers) of its own.
		/// </summary>
		public override object Clone()
		{
			TableWithColumns copy = (TableWithColumns)base.Clone();
			copy.listOfColumns = new SortedList();
			CloneSortedListOfColumns(listOfColumns, ref copy.listOfColumns);
			copy.listOfTriggers = new List<ITrigger>();
			CloneTriggers(listOfTriggers, ref copy.listOfTriggers);
			copy.listOfIndexes = new List<IIndex>();
			foreach (IIndex index in listOfIndexes)
				copy.listOfIndexes.Add((IIndex)((Core)index).Clone());
			return copy;
		}

		/// <summary>
		/// Adds a copy of each trigger of the source to the target (made when null).
		/// </summary>
		public static void CloneTriggers(List<ITrigger> source, ref List<ITrigger> target)
		{
			if (target == null)
				target = new List<ITrigger>();
			if (source == null)
				return;
			foreach (ITrigger trigger in source)
				target.Add((ITrigger)((Core)trigger).Clone());
		}

		/// <summary>
		/// Puts a copy of each column of the source into the target (made when null), under the
		/// same key.
		/// </summary>
		public static void CloneSortedListOfColumns(SortedList source, ref SortedList target)
		{
			if (target == null)
				target = new SortedList();
			if (source == null)
				return;
			foreach (DictionaryEntry entry in source)
			{
				Core column = entry.Value as Core;
				target[entry.Key] = column == null ? entry.Value : column.Clone();
			}
		}

		/// <summary>
		/// Puts the entries of the source into the target (made when null), under the same key:
		/// a copy of each value that can be copied, else the value itself.
		/// </summary>
		public static void CloneSortedListByReflection(SortedList source, ref SortedList target)
		{
			if (target == null)
				target = new SortedList();
			if (source == null)
				return;
			foreach (DictionaryEntry entry in source)
			{
				ICloneable value = entry.Value as ICloneable;
				target[entry.Key] = value == null ? entry.Value : value.Clone();
			}
		}

		/// <summary>
		/// Puts the entries of the source into the target (made when null), under the same key.
		/// </summary>
		public static void CopyKeyValuePairsToSortedList(SortedList source, ref SortedList target)
		{
			if (target == null)
				target = new SortedList();
			if (source == null)
				return;
			foreach (DictionaryEntry entry in source)
				target[entry.Key] = entry.Value;
		}
		#endregion

		#region Changes
		/// <summary>
		/// Whether the table differs from the original one (the one it was copied from);
		/// viewChanged are the designer's flags of the views shown so far.
		/// </summary>
		public bool IsModified(Core original, bool[] viewChanged)
		{
			return IsChanged(original as TableWithColumns, viewChanged);
		}

		/// <summary>
		/// Whether the table's name, schema, columns or triggers differ from the original one's.
		/// </summary>
		protected virtual bool IsChanged(TableWithColumns original, bool[] viewChanged)
		{
			if (original == null || original.Name != Name || original.Schema != Schema || original.ListOfColumns.Count != ListOfColumns.Count)
				return true;
			for (int i = 0; i < ListOfColumns.Count; i++)
			{
				ColumnObject column = ListOfColumns.GetByIndex(i) as ColumnObject;
				ColumnObject before = original.ListOfColumns.GetByIndex(i) as ColumnObject;
				if (column == null || before == null)
					continue;
				if (column.Name != before.Name || column.GetDataType() != before.GetDataType() || column.Length != before.Length
					|| column.Scale != before.Scale || column.IsNullable() != before.IsNullable()
					|| column.DefaultValue != before.DefaultValue || column.Comment != before.Comment)
					return true;
			}
			foreach (ITrigger trigger in ListOfTriggers)
			{
				TriggerObject item = trigger as TriggerObject;
				if (item != null && item.ACTION != ACTION_FLAG.NOP.ToString())
					return true;
			}
			return false;
		}

		/// <summary>
		/// The script that altered the table ran: its columns are on the server under the names
		/// they have now, its triggers are those that were not dropped, each as it is on the
		/// server (NOP).
		/// </summary>
		public void MarkColumnsAndTriggersDeployed()
		{
			foreach (object item in ListOfColumns.Values)
			{
				ColumnObject column = item as ColumnObject;
				if (column == null)
					continue;
				column.ServerName = column.Name;
				column.ActionFlagName(ACTION_FLAG.ACTION_NONE.ToString());
			}
			List<ITrigger> triggers = new List<ITrigger>();
			foreach (ITrigger trigger in ListOfTriggers)
			{
				TriggerObject item = trigger as TriggerObject;
				if (item != null && item.ACTION == ACTION_FLAG.REMOVE.ToString())
					continue;
				if (item != null)
					item.ACTION = ACTION_FLAG.NOP.ToString();
				triggers.Add(trigger);
			}
			ListOfTriggers = triggers;
		}
		#endregion

		#region Catalog
		/// <summary>
		/// Reads the columns of the table or view from the catalog (SYSCAT.COLUMNS), each as it is
		/// on the server (its ServerName its name).
		/// </summary>
		public void RefreshColumns()
		{
			SortedList columns = new SortedList();
			DbCommand command = CatalogCommand("SELECT COLNAME, TYPENAME, NULLS, LENGTH, SCALE, \"DEFAULT\", REMARKS FROM SYSCAT.COLUMNS WHERE TABSCHEMA = ? AND TABNAME = ? ORDER BY COLNO");
			using (DbDataReader reader = command.ExecuteReader())
			{
				while (reader.Read())
				{
					ColumnObject column = new ColumnObject(reader.GetString(0), reader.GetString(1).Trim(), reader.GetString(2) != "N");
					column.Parent = this;
					column.Length = Convert.ToInt32(reader.GetValue(3));
					column.Scale = Convert.ToInt32(reader.GetValue(4));
					column.DefaultValue = reader.IsDBNull(5) ? "" : reader.GetString(5);
					column.Comment = reader.IsDBNull(6) ? "" : reader.GetString(6);
					column.ServerName = column.Name;
					columns.Add(columns.Count, column);
				}
			}
			ListOfColumns = columns;
		}

		/// <summary>
		/// Reads the triggers of the table or view from the catalog (SYSCAT.TRIGGERS), in the
		/// order they were made (then by name), each as it is on the server (NOP).
		/// </summary>
		public void RefreshTriggers()
		{
			List<ITrigger> triggers = new List<ITrigger>();
			DbCommand command = CatalogCommand("SELECT TRIGSCHEMA, TRIGNAME, TRIGTIME, TRIGEVENT, GRANULARITY, TEXT " +
				"FROM SYSCAT.TRIGGERS WHERE TABSCHEMA = ? AND TABNAME = ? ORDER BY CREATE_TIME, TRIGNAME");
			using (DbDataReader reader = command.ExecuteReader())
			{
				while (reader.Read())
				{
					TriggerObject trigger = new TriggerObject();
					trigger.Parent = Parent;
					trigger.SCHEMA = reader.GetString(0).Trim();
					trigger.Name = reader.GetString(1);
					trigger.TABSCHEMA = Schema;
					trigger.TABNAME = Name;
					trigger.ReadCatalog(reader.GetString(2), reader.GetString(3), reader.GetString(4), reader.IsDBNull(5) ? "" : reader.GetString(5));
					trigger.ACTION = ACTION_FLAG.NOP.ToString();
					triggers.Add(trigger);
				}
			}
			ListOfTriggers = triggers;
		}

		/// <summary>
		/// Reads the indexes of the table from the catalog (SYSCAT.INDEXES, SYSCAT.INDEXCOLUSE),
		/// each as it is on the server (nothing); XML indexes are left out.
		/// </summary>
		public void RefreshIndexes()
		{
			List<IIndex> indexes = new List<IIndex>();
			DbIndex index = null;
			DbCommand command = CatalogCommand("SELECT I.INDSCHEMA, I.INDNAME, I.UNIQUERULE, I.INDEXTYPE, I.PCTFREE, I.LEVEL2PCTFREE, " +
				"I.MINPCTUSED, I.REVERSE_SCANS, I.PAGESPLIT, I.SYSTEM_REQUIRED, I.REMARKS, U.COLNAME, U.COLORDER " +
				"FROM SYSCAT.INDEXES I JOIN SYSCAT.INDEXCOLUSE U ON U.INDSCHEMA = I.INDSCHEMA AND U.INDNAME = I.INDNAME " +
				"WHERE I.TABSCHEMA = ? AND I.TABNAME = ? AND I.INDEXTYPE NOT LIKE 'X%' ORDER BY I.INDSCHEMA, I.INDNAME, U.COLSEQ");
			using (DbDataReader reader = command.ExecuteReader())
			{
				while (reader.Read())
				{
					string schema = reader.GetString(0).Trim();
					string name = reader.GetString(1);
					if (index == null || index.Schema != schema || index.Name != name)
					{
						index = new DbIndex();
						index.Parent = Parent;
						index.Schema = schema;
						index.Name = name;
						index.IsUnique = reader.GetString(2) != "D";
						index.Cluster = reader.GetString(3).Trim() == "CLUS";
						index.PctFree = Convert.ToInt32(reader.GetValue(4));
						index.Level2PctFree = Convert.ToInt32(reader.GetValue(5));
						index.MinPctUsed = Convert.ToInt32(reader.GetValue(6));
						index.AllowReverseScans = reader.GetString(7) == "Y";
						string split = reader.GetString(8);
						index.PageSplit = split == "H" ? DbIndex.High : split == "L" ? DbIndex.Low : DbIndex.Symmetric;
						index.SystemGenerated = Convert.ToInt32(reader.GetValue(9)) != 0;
						index.Comment = reader.IsDBNull(10) ? "" : reader.GetString(10);
						index.SetActionFlag(ACTION_FLAG.nothing.ToString());
						indexes.Add(index);
					}
					// Included columns (I) are no key columns.
					string order = reader.GetString(12);
					if (order == "I")
						continue;
					int position = index.Columns.Count;
					index.Columns.Add(position, reader.GetString(11));
					index.Orders.Add(position, order == "D" ? DbIndex.Descending : order == "R" ? DbIndex.Random : DbIndex.Ascending);
				}
			}
			ListOfIndexes = indexes;
		}

		#endregion
	}
}
