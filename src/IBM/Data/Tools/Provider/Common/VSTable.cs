using System.Collections;
using System.Collections.Generic;
using System.Text;

using IBM.Data.Tools.db2vcmui.nongui.utilities;
using IBM.Data.Tools.IBMObjects;

namespace IBM.Data.Tools.Provider.Common
{
	/// <summary>
	/// The DDL of tables: here, that of the triggers of a table or view. DB2 fires the triggers
	/// of one table, time and event in the order they were made, and can't alter a trigger, so a
	/// changed trigger is dropped and made again, and so is every trigger that exists after it in
	/// the list: the list's order is then the order the triggers fire in.
	/// </summary>
	public partial class VSTable : VSDbProviderObjectBase
	{
		private bool bgenNewLine = true;

		/// <summary>
		/// The clauses of a statement start on lines of their own; else the statement is one line.
		/// </summary>
		public bool BgenNewLine
		{
			get { return bgenNewLine; }
			set { bgenNewLine = value; }
		}

		private string NewLine
		{
			get { return bgenNewLine ? "\n" : " "; }
		}

		/// <summary>
		/// The statements (separated by ";" and a new line) that give the table or view the
		/// triggers of its list, from what the original one had (none when original is null, a
		/// new table): first the drops, of the triggers flagged REMOVE or ALTER and of those made
		/// again; then, in the list's order, the triggers flagged ADD or ALTER, a trigger flagged
		/// NOP whose definition differs from the original's, and every trigger that exists after
		/// one of these.
		/// </summary>
		public string GetTriggersDDL(TableWithColumns original, TableWithColumns table)
		{
			ArrayList drops = new ArrayList();
			ArrayList creates = new ArrayList();
			bool remaking = false;
			foreach (ITrigger item in table.ListOfTriggers)
			{
				TriggerObject trigger = item as TriggerObject;
				if (trigger == null)
					continue;
				string action = trigger.ACTION;
				if (action == SchemaObject2.ACTION_FLAG.REMOVE.ToString())
				{
					if (original != null)
						drops.Add(GetDropTriggerDDL(trigger));
				}
				else if (action == SchemaObject2.ACTION_FLAG.ADD.ToString() || original == null)
				{
					creates.Add(GetCreateTriggerDDL(trigger, table));
					remaking = true;
				}
				else if (remaking || action == SchemaObject2.ACTION_FLAG.ALTER.ToString() || Changed(original, trigger))
				{
					drops.Add(GetDropTriggerDDL(trigger));
					creates.Add(GetCreateTriggerDDL(trigger, table));
					remaking = true;
				}
			}
			drops.AddRange(creates);
			return string.Join(";" + "\n", (string[])drops.ToArray(typeof(string)));
		}

		/// <summary>
		/// The CREATE TRIGGER statement of a trigger, on its table (TABSCHEMA.TABNAME):
		///   CREATE TRIGGER name [NO CASCADE] BEFORE|AFTER|INSTEAD OF event ON table
		///   [REFERENCING ...] FOR EACH ROW|STATEMENT MODE DB2SQL triggered-action
		/// A trigger whose definition could not be read is made by the text the catalog gave.
		/// </summary>
		public string GetCreateTriggerDDL(TriggerObject trigger)
		{
			return GetCreateTriggerDDL(trigger, null);
		}

		public string GetDropTriggerDDL(TriggerObject trigger)
		{
			return "DROP TRIGGER " + IdentifierFormatter.FormatQualifiedName(trigger.SCHEMA, trigger.Name, null);
		}

		/// <summary>
		/// The CREATE TRIGGER statement, on the table or view given (else the trigger's own).
		/// </summary>
		private string GetCreateTriggerDDL(TriggerObject trigger, TableWithColumns table)
		{
			if (!trigger.IsReadable)
				return trigger.ITRIGSTATEMENT.Trim();
			StringBuilder ddl = new StringBuilder();
			ddl.Append("CREATE TRIGGER ").Append(IdentifierFormatter.FormatQualifiedName(trigger.SCHEMA, trigger.Name, null));
			if (trigger.TriggerTime == TriggerObject.Before)
				ddl.Append(" NO CASCADE");
			ddl.Append(' ').Append(trigger.TriggerTime).Append(' ').Append(trigger.TriggerEvent);
			if (trigger.TriggerEvent == TriggerObject.Update && trigger.COLUMNS.Count > 0)
			{
				ddl.Append(" OF ");
				for (int i = 0; i < trigger.COLUMNS.Count; i++)
				{
					if (i > 0)
						ddl.Append(", ");
					ddl.Append(IdentifierFormatter.FormatIdentifier((string)trigger.COLUMNS.GetByIndex(i)));
				}
			}
			string tableSchema = table == null ? trigger.TABSCHEMA : table.Schema;
			string tableName = table == null ? trigger.TABNAME : table.Name;
			ddl.Append(" ON ").Append(IdentifierFormatter.FormatQualifiedName(tableSchema, tableName, null));
			string referencing = Referencing("OLD AS ", trigger.OldRowName) + Referencing("NEW AS ", trigger.NewRowName)
				+ Referencing("OLD TABLE AS ", trigger.OldTableName) + Referencing("NEW TABLE AS ", trigger.NewTableName);
			if (referencing.Length > 0)
				ddl.Append(NewLine).Append("REFERENCING").Append(referencing);
			ddl.Append(NewLine).Append("FOR EACH ").Append(trigger.Granularity).Append(" MODE DB2SQL");
			ddl.Append(NewLine).Append(trigger.ITRIGSTATEMENT.Trim().TrimEnd(';').Trim());
			return ddl.ToString();
		}

		private static string Referencing(string clause, string name)
		{
			if (name == null || name.Length == 0)
				return "";
			return " " + clause + IdentifierFormatter.FormatIdentifier(name);
		}

		/// <summary>
		/// Whether the original table has the trigger (by schema and name) defined otherwise.
		/// </summary>
		private static bool Changed(TableWithColumns original, TriggerObject trigger)
		{
			TriggerObject before = FindTrigger(original, trigger);
			return before != null && !trigger.SameDefinition(before);
		}

		/// <summary>
		/// The trigger of the same schema and name in the original table, or null.
		/// </summary>
		private static TriggerObject FindTrigger(TableWithColumns original, TriggerObject trigger)
		{
			foreach (ITrigger item in original.ListOfTriggers)
			{
				TriggerObject candidate = item as TriggerObject;
				if (candidate != null && candidate.SCHEMA == trigger.SCHEMA && candidate.Name == trigger.Name
					&& candidate.ACTION != SchemaObject2.ACTION_FLAG.ADD.ToString())
					return candidate;
			}
			return null;
		}

		#region Indexes
		/// <summary>
		/// The statements (separated by ";" and a new line) that give the table the indexes of
		/// its list (DbIndex), from what the original one had (none when original is null, a new
		/// table). DB2 can't alter an index, so a changed one is dropped and made again. First the
		/// drops: of the original's indexes the list no longer has, of those flagged to be
		/// dropped (ACTION_DELETE, REMOVE, DELETED), and of those made again (flagged add or
		/// edited, or defined otherwise than in the original); then the CREATE INDEX statements of
		/// those and of the new ones, each followed by its COMMENT ON INDEX; last COMMENT ON INDEX
		/// for the indexes that stay but whose comment changed. The indexes DB2 made for keys
		/// (SystemGenerated) come and go with their keys and are left alone.
		/// </summary>
		public string GetIndexesDDL(TableWithColumns original, TableWithColumns table)
		{
			ArrayList drops = new ArrayList();
			ArrayList creates = new ArrayList();
			ArrayList comments = new ArrayList();
			if (original != null)
			{
				foreach (IIndex item in original.ListOfIndexes)
				{
					DbIndex before = item as DbIndex;
					if (before != null && !before.SystemGenerated && FindIndex(table, before) == null)
						drops.Add(GetDropIndexDDL(before));
				}
			}
			foreach (IIndex item in table.ListOfIndexes)
			{
				DbIndex index = item as DbIndex;
				if (index == null || index.SystemGenerated)
					continue;
				DbIndex before = original == null ? null : FindIndex(original, index);
				if (IsFlagged(index, SchemaObject2.ACTION_FLAG.ACTION_DELETE, SchemaObject2.ACTION_FLAG.REMOVE, SchemaObject2.ACTION_FLAG.DELETED))
				{
					if (before != null)
						drops.Add(GetDropIndexDDL(before));
					continue;
				}
				if (before != null)
				{
					if (!IsFlagged(index, SchemaObject2.ACTION_FLAG.add, SchemaObject2.ACTION_FLAG.ACTION_ADD, SchemaObject2.ACTION_FLAG.ADD,
						SchemaObject2.ACTION_FLAG.edited, SchemaObject2.ACTION_FLAG.ALTER) && index.SameDefinition(before))
					{
						if (index.Comment != before.Comment)
							comments.Add(GetCommentOnIndexDDL(index));
						continue;
					}
					drops.Add(GetDropIndexDDL(before));
				}
				creates.Add(GetCreateIndexDDL(index, table));
				if (index.Comment.Length > 0)
					creates.Add(GetCommentOnIndexDDL(index));
			}
			drops.AddRange(creates);
			drops.AddRange(comments);
			return string.Join(";" + "\n", (string[])drops.ToArray(typeof(string)));
		}

		/// <summary>
		/// The CREATE INDEX statement of an index of a table, as DB2 writes it:
		///   CREATE [UNIQUE] INDEX name ON table (column ASC|DESC|RANDOM, ...)
		///   [CLUSTER] [PCTFREE n] [LEVEL2 PCTFREE n] [MINPCTUSED n]
		///   ALLOW|DISALLOW REVERSE SCANS [PAGE SPLIT HIGH|LOW]
		/// (the options left at the server's default are not written). An index without columns
		/// can't be made: VSCreateDDLException.
		/// </summary>
		public string GetCreateIndexDDL(DbIndex index, TableWithColumns table)
		{
			if (index is DbXMLIndex)
				return GetCreateXMLIndexDDL((DbXMLIndex)index, table);
			string name = IdentifierFormatter.FormatQualifiedName(index.GetOwner(), index.Name, null);
			if (index.Columns.Count == 0)
				throw new VSCreateDDLException(IBM.Data.Tools.Utilities.Common.CNLS.loadString("INDEX_ERR_NO_COLUMNS", new string[] { name }), null);
			StringBuilder ddl = new StringBuilder();
			ddl.Append("CREATE ");
			if (index.IsUnique)
				ddl.Append("UNIQUE ");
			ddl.Append("INDEX ").Append(name).Append(" ON ").Append(IdentifierFormatter.FormatQualifiedName(table.Schema, table.Name, null));
			ddl.Append(" (");
			for (int i = 0; i < index.Columns.Count; i++)
			{
				if (i > 0)
					ddl.Append(", ");
				ddl.Append(IdentifierFormatter.FormatIdentifier(System.Convert.ToString(index.Columns.GetByIndex(i)))).Append(' ').Append(index.OrderAt(i));
			}
			ddl.Append(')').Append(NewLine);
			if (index.Cluster)
				ddl.Append("CLUSTER ");
			if (index.PctFree >= 0)
				ddl.Append("PCTFREE ").Append(index.PctFree).Append(' ');
			if (index.Level2PctFree >= 0)
				ddl.Append("LEVEL2 PCTFREE ").Append(index.Level2PctFree).Append(' ');
			if (index.MinPctUsed > 0)
				ddl.Append("MINPCTUSED ").Append(index.MinPctUsed).Append(' ');
			ddl.Append(index.AllowReverseScans ? "ALLOW REVERSE SCANS" : "DISALLOW REVERSE SCANS");
			if (index.PageSplit != DbIndex.Symmetric)
				ddl.Append(" PAGE SPLIT ").Append(index.PageSplit);
			return ddl.ToString();
		}

		public string GetDropIndexDDL(DbIndex index)
		{
			return "DROP INDEX " + IdentifierFormatter.FormatQualifiedName(index.GetOwner(), index.Name, null);
		}

		/// <summary>
		/// COMMENT ON INDEX name IS 'comment' (an empty comment takes the index's away).
		/// </summary>
		public string GetCommentOnIndexDDL(DbIndex index)
		{
			return "COMMENT ON INDEX " + IdentifierFormatter.FormatQualifiedName(index.GetOwner(), index.Name, null)
				+ " IS '" + index.Comment.Replace("'", "''") + "'";
		}

		/// <summary>
		/// The index of the same schema and name in a table's list, or null.
		/// </summary>
		private static DbIndex FindIndex(TableWithColumns table, DbIndex index)
		{
			foreach (IIndex item in table.ListOfIndexes)
			{
				DbIndex candidate = item as DbIndex;
				if (candidate != null && candidate.GetOwner() == index.GetOwner() && candidate.Name == index.Name)
					return candidate;
			}
			return null;
		}

		/// <summary>
		/// Whether the action flag of an object is one of these (by value: the names of one
		/// value are one flag).
		/// </summary>
		private static bool IsFlagged(SchemaObject2 item, params SchemaObject2.ACTION_FLAG[] flags)
		{
			string flag = item.GetActionFlag();
			if (flag == null || !System.Enum.IsDefined(typeof(SchemaObject2.ACTION_FLAG), flag))
				return false;
			SchemaObject2.ACTION_FLAG value = (SchemaObject2.ACTION_FLAG)System.Enum.Parse(typeof(SchemaObject2.ACTION_FLAG), flag);
			return System.Array.IndexOf(flags, value) >= 0;
		}
		#endregion
	}
}
