using System;
using System.Collections;
using System.Text;

using IBM.Data.Tools.Property;

namespace IBM.Data.Tools.IBMObjects
{
	/// <summary>
	/// A trigger of a table or view (TABSCHEMA.TABNAME): when it fires (TriggerTime BEFORE, AFTER
	/// or INSTEAD OF), on which event (TriggerEvent INSERT, UPDATE or DELETE, with the UPDATE OF
	/// columns in COLUMNS), for each row or for each statement (Granularity ROW or STATEMENT), the
	/// names of its REFERENCING clause, and its triggered action (ITRIGSTATEMENT: an optional
	/// WHEN (condition) and the SQL statement, often BEGIN ATOMIC ... END). ACTION tells the
	/// designer what to do with it on the server (a SchemaObject2.ACTION_FLAG name).
	/// </summary>
	public class TriggerObject : SchemaObject2, ITrigger
	{
		#region Constants
		public const string Before = "BEFORE";
		public const string After = "AFTER";
		public const string InsteadOf = "INSTEAD OF";
		public const string Insert = "INSERT";
		public const string Update = "UPDATE";
		public const string Delete = "DELETE";
		public const string Row = "ROW";
		public const string Statement = "STATEMENT";
		#endregion

		#region Fields
		private string action = ACTION_FLAG.ADD.ToString();
		private string triggeredAction = "";
		private SortedList columns = new SortedList();
		private string tableSchema = "";
		private string tableName = "";
		private string triggerTime = After;
		private string triggerEvent = Insert;
		private string granularity = Row;
		private string oldRowName = "";
		private string newRowName = "";
		private string oldTableName = "";
		private string newTableName = "";
		private bool readable = true;
		#endregion

		#region Properties
		/// <summary>
		/// The schema of the trigger (the same as Schema); empty for the current schema.
		/// </summary>
		public string SCHEMA
		{
			get { return Schema; }
			set { Schema = value; }
		}

		/// <summary>
		/// What is to happen to the trigger: NOP (it is on the server as it is), ADD (it is to
		/// be made), REMOVE (to be dropped) or ALTER (to be dropped and made again).
		/// </summary>
		public string ACTION
		{
			get { return action; }
			set { action = value; }
		}

		/// <summary>
		/// The triggered action: [WHEN (condition)] and the SQL statement the trigger runs.
		/// </summary>
		public string ITRIGSTATEMENT
		{
			get { return triggeredAction; }
			set { triggeredAction = value == null ? "" : value; }
		}

		/// <summary>
		/// The names of the columns of an UPDATE OF trigger, in their order (keys 0, 1, ...);
		/// empty when any update fires it.
		/// </summary>
		public SortedList COLUMNS
		{
			get { return columns; }
			set { columns = value == null ? new SortedList() : value; }
		}

		public string TABSCHEMA
		{
			get { return tableSchema; }
			set { tableSchema = value == null ? "" : value; }
		}

		public string TABNAME
		{
			get { return tableName; }
			set { tableName = value == null ? "" : value; }
		}

		/// <summary>
		/// BEFORE, AFTER or INSTEAD OF (the triggers of a view).
		/// </summary>
		public string TriggerTime
		{
			get { return triggerTime; }
			set { triggerTime = value; }
		}

		/// <summary>
		/// INSERT, UPDATE or DELETE.
		/// </summary>
		public string TriggerEvent
		{
			get { return triggerEvent; }
			set { triggerEvent = value; }
		}

		/// <summary>
		/// ROW (FOR EACH ROW) or STATEMENT (FOR EACH STATEMENT).
		/// </summary>
		public string Granularity
		{
			get { return granularity; }
			set { granularity = value; }
		}

		/// <summary>
		/// REFERENCING OLD AS: the name of the row before the change (empty for none).
		/// </summary>
		public string OldRowName
		{
			get { return oldRowName; }
			set { oldRowName = value == null ? "" : value; }
		}

		/// <summary>
		/// REFERENCING NEW AS: the name of the row after the change (empty for none).
		/// </summary>
		public string NewRowName
		{
			get { return newRowName; }
			set { newRowName = value == null ? "" : value; }
		}

		/// <summary>
		/// REFERENCING OLD TABLE AS: the name of the rows before the change (empty for none).
		/// </summary>
		public string OldTableName
		{
			get { return oldTableName; }
			set { oldTableName = value == null ? "" : value; }
		}

		/// <summary>
		/// REFERENCING NEW TABLE AS: the name of the rows after the change (empty for none).
		/// </summary>
		public string NewTableName
		{
			get { return newTableName; }
			set { newTableName = value == null ? "" : value; }
		}

		/// <summary>
		/// Whether the trigger's definition could be read into its parts. A trigger of the
		/// catalog whose text could not be (one that fires on several events, say) holds that
		/// whole text in ITRIGSTATEMENT; it can be kept or dropped, but not changed.
		/// </summary>
		public bool IsReadable
		{
			get { return readable; }
		}
		#endregion

		#region Methods
		/// <summary>
		/// A copy with a column list of its own.
		/// </summary>
		public override object Clone()
		{
			TriggerObject copy = (TriggerObject)base.Clone();
			copy.columns = new SortedList(columns);
			return copy;
		}

		/// <summary>
		/// Properties for a new trigger: their trigger is a copy of this one.
		/// </summary>
		public override object GetPropertyClass()
		{
			TriggerProperties properties = new TriggerProperties();
			properties.ContainedObject = (ITrigger)Clone();
			return properties;
		}

		/// <summary>
		/// Whether another trigger is defined as this one is: the same name, table, time, event,
		/// columns, granularity, REFERENCING names and triggered action (but for the white space
		/// around it).
		/// </summary>
		public bool SameDefinition(TriggerObject other)
		{
			if (other == null || other.Name != Name || other.SCHEMA != SCHEMA || other.TABSCHEMA != TABSCHEMA
				|| other.TABNAME != TABNAME || other.TriggerTime != TriggerTime || other.TriggerEvent != TriggerEvent
				|| other.Granularity != Granularity || other.OldRowName != OldRowName || other.NewRowName != NewRowName
				|| other.OldTableName != OldTableName || other.NewTableName != NewTableName
				|| other.ITRIGSTATEMENT.Trim() != ITRIGSTATEMENT.Trim() || other.COLUMNS.Count != COLUMNS.Count)
				return false;
			for (int i = 0; i < COLUMNS.Count; i++)
			{
				if (!Object.Equals(other.COLUMNS.GetByIndex(i), COLUMNS.GetByIndex(i)))
					return false;
			}
			return true;
		}

		/// <summary>
		/// The trigger as the catalog (SYSCAT.TRIGGERS) describes it: TRIGTIME (B, A or I),
		/// TRIGEVENT (I, U or D; M for several), GRANULARITY (R or S) and TEXT, its CREATE TRIGGER
		/// statement, which gives the UPDATE OF columns, the REFERENCING names and the action.
		/// </summary>
		internal void ReadCatalog(string time, string triggerEventCode, string granularityCode, string text)
		{
			TriggerTime = time == "B" ? Before : time == "I" ? InsteadOf : After;
			TriggerEvent = triggerEventCode == "U" ? Update : triggerEventCode == "D" ? Delete : Insert;
			Granularity = granularityCode == "S" ? Statement : Row;
			readable = triggerEventCode != "M" && new StatementReader(text == null ? "" : text).Read(this);
			if (!readable)
			{
				COLUMNS = new SortedList();
				OldRowName = NewRowName = OldTableName = NewTableName = "";
				ITRIGSTATEMENT = text;
			}
		}
		#endregion

		#region Reading the text of a trigger
		/// <summary>
		/// Reads the parts of a CREATE TRIGGER statement that the catalog's codes do not give:
		///   CREATE [OR REPLACE] TRIGGER name [NO CASCADE] BEFORE|AFTER|INSTEAD OF
		///   INSERT|DELETE|UPDATE [OF column, ...] ON table
		///   [REFERENCING {OLD|NEW} [ROW|TABLE] [AS] name | OLD_TABLE|NEW_TABLE [AS] name ...]
		///   [FOR EACH ROW|STATEMENT] [MODE DB2SQL] triggered-action
		/// </summary>
		private class StatementReader
		{
			private string text;
			private int position;

			public StatementReader(string statement)
			{
				text = statement;
			}

			/// <summary>
			/// Gives the trigger the columns, REFERENCING names and action of the statement; false
			/// (and the trigger left as it is) when the statement is not of that form.
			/// </summary>
			public bool Read(TriggerObject trigger)
			{
				position = 0;
				SortedList updateColumns = new SortedList();
				string oldRow = "", newRow = "", oldTable = "", newTable = "";
				if (!Accept("CREATE"))
					return false;
				if (Accept("OR") && !Accept("REPLACE"))
					return false;
				if (!Accept("TRIGGER") || ReadName(true) == null)
					return false;
				if (Accept("NO") && !Accept("CASCADE"))
					return false;
				if (!Accept("BEFORE") && !Accept("AFTER") && !(Accept("INSTEAD") && Accept("OF")))
					return false;
				if (Accept("UPDATE"))
				{
					if (Accept("OF"))
					{
						do
						{
							string column = ReadName(false);
							if (column == null)
								return false;
							updateColumns.Add(updateColumns.Count, column);
						}
						while (AcceptSymbol(','));
					}
				}
				else if (!Accept("INSERT") && !Accept("DELETE"))
					return false;
				// One event only: the designer shows a trigger of one event.
				if (!Accept("ON") || ReadName(true) == null)
					return false;
				if (Accept("REFERENCING"))
				{
					while (true)
					{
						bool old;
						bool table = false;
						if (Accept("OLD_TABLE") || Accept("NEW_TABLE"))
						{
							old = Previous.StartsWith("OLD");
							table = true;
						}
						else if (Accept("OLD") || Accept("NEW"))
						{
							old = Previous == "OLD";
							if (Accept("TABLE"))
								table = true;
							else
								Accept("ROW");
						}
						else
							break;
						Accept("AS");
						string name = ReadName(false);
						if (name == null)
							return false;
						if (table && old)
							oldTable = name;
						else if (table)
							newTable = name;
						else if (old)
							oldRow = name;
						else
							newRow = name;
					}
				}
				if (Accept("FOR") && !(Accept("EACH") && (Accept("ROW") || Accept("STATEMENT"))))
					return false;
				if (Accept("MODE") && !Accept("DB2SQL"))
					return false;
				trigger.COLUMNS = updateColumns;
				trigger.OldRowName = oldRow;
				trigger.NewRowName = newRow;
				trigger.OldTableName = oldTable;
				trigger.NewTableName = newTable;
				trigger.ITRIGSTATEMENT = text.Substring(position).Trim();
				return true;
			}

			// The word that Accept took last, in upper case.
			private string Previous = "";

			private void SkipSpace()
			{
				while (position < text.Length)
				{
					if (Char.IsWhiteSpace(text[position]))
						position++;
					else if (String.CompareOrdinal(text, position, "--", 0, 2) == 0)
					{
						while (position < text.Length && text[position] != '\n')
							position++;
					}
					else if (String.CompareOrdinal(text, position, "/*", 0, 2) == 0)
					{
						int end = text.IndexOf("*/", position + 2, StringComparison.Ordinal);
						position = end < 0 ? text.Length : end + 2;
					}
					else
						break;
				}
			}

			private static bool IsWordChar(char c)
			{
				return Char.IsLetterOrDigit(c) || c == '_' || c == '$' || c == '#' || c == '@';
			}

			/// <summary>
			/// Takes the next word if it is that keyword (in any case).
			/// </summary>
			private bool Accept(string keyword)
			{
				SkipSpace();
				int end = position;
				while (end < text.Length && IsWordChar(text[end]))
					end++;
				if (end == position || String.Compare(text.Substring(position, end - position), keyword, StringComparison.OrdinalIgnoreCase) != 0)
					return false;
				Previous = keyword.ToUpperInvariant();
				position = end;
				return true;
			}

			private bool AcceptSymbol(char symbol)
			{
				SkipSpace();
				if (position >= text.Length || text[position] != symbol)
					return false;
				position++;
				return true;
			}

			/// <summary>
			/// Takes a name as the catalog holds it: a delimited one as written, an ordinary one in
			/// upper case; with qualified, also a schema.name (the last part is returned). Null when
			/// there is no name.
			/// </summary>
			private string ReadName(bool qualified)
			{
				string part = ReadPart();
				while (part != null && qualified && AcceptSymbol('.'))
					part = ReadPart();
				return part;
			}

			private string ReadPart()
			{
				SkipSpace();
				if (position >= text.Length)
					return null;
				if (text[position] == '"')
				{
					StringBuilder name = new StringBuilder();
					int at = position + 1;
					while (at < text.Length)
					{
						if (text[at] == '"')
						{
							if (at + 1 < text.Length && text[at + 1] == '"')
							{
								name.Append('"');
								at += 2;
								continue;
							}
							position = at + 1;
							return name.ToString();
						}
						name.Append(text[at++]);
					}
					return null;
				}
				int end = position;
				while (end < text.Length && IsWordChar(text[end]))
					end++;
				if (end == position)
					return null;
				string word = text.Substring(position, end - position);
				position = end;
				return word.ToUpperInvariant();
			}
		}
		#endregion
	}
}
