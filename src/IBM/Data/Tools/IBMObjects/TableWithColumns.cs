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

		#region Catalog
		/// <summary>
		/// Reads the columns of the table or view from the catalog (SYSCAT.COLUMNS).
		/// </summary>
		public void RefreshColumns()
		{
			SortedList columns = new SortedList();
			DbCommand command = CatalogCommand("SELECT COLNAME, TYPENAME, NULLS FROM SYSCAT.COLUMNS WHERE TABSCHEMA = ? AND TABNAME = ? ORDER BY COLNO");
			using (DbDataReader reader = command.ExecuteReader())
			{
				while (reader.Read())
				{
					ColumnObject column = new ColumnObject(reader.GetString(0), reader.GetString(1).Trim(), reader.GetString(2) != "N");
					column.Parent = this;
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
		/// A query of the catalog about this table or view (its schema and name the two values).
		/// </summary>
		protected DbCommand CatalogCommand(string query)
		{
			DbCommand command = Connection.VsConnInst.DbConnectionInst.CreateCommand();
			command.CommandText = query;
			command.Parameters.Add(new DB2Parameter("schema", DB2Type.VarChar) { Value = Schema });
			command.Parameters.Add(new DB2Parameter("name", DB2Type.VarChar) { Value = Name });
			return command;
		}
		#endregion
	}
}
