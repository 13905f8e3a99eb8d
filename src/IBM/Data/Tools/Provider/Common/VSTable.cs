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
	public class VSTable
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
	}
}
