using System.Collections;

using IBM.Data.Tools.db2vcmui.nongui.utilities;
using IBM.Data.Tools.IBMObjects;

namespace IBM.Data.Tools.Provider.Common
{
	/// <summary>
	/// The DDL of the check constraints of a table (TableObject2.listOfCheckConstraints, ConstraintDefinition), as DB2
	/// writes it:
	///   ALTER TABLE table ADD CONSTRAINT name CHECK (condition)
	///   ALTER TABLE table DROP CONSTRAINT name
	/// DB2 can't alter a check constraint, so a renamed or changed one is dropped and added again.
	/// A constraint is found in the original table (the table as it is on the server) by the
	/// identity it shares with its copies (ConstraintDefinition.Key), so a renamed one drops the
	/// name it has there.
	/// </summary>
	public partial class VSTable
	{
		#region Check constraints
		/// <summary>
		/// The statements (separated by ";" and a new line) that give the table the check
		/// constraints of its list, from what the original one had (none when original is null, a
		/// new table): first the drops, then the additions.
		/// </summary>
		public string GetCheckConstraintsDDL(TableObject2 original, TableObject2 table)
		{
			ArrayList statements = new ArrayList();
			AddStatements(statements, GetDropCheckConstraintsDDL(original, table));
			AddStatements(statements, GetAddCheckConstraintsDDL(original, table));
			return string.Join(";" + "\n", (string[])statements.ToArray(typeof(string)));
		}

		/// <summary>
		/// The DROP CONSTRAINT statements (separated by ";" and a new line): of the constraints
		/// of the original flagged to be dropped (ACTION_DELETE, DROP), of those that were
		/// renamed or changed (to be added again), and of those the list no longer has. Nothing
		/// for a new table.
		/// </summary>
		public string GetDropCheckConstraintsDDL(TableObject2 original, TableObject2 table)
		{
			ArrayList statements = new ArrayList();
			if (original == null || table == null)
				return "";
			foreach (ConstraintDefinition constraint in Constraints(table))
			{
				ConstraintDefinition before = FindConstraint(original, constraint);
				if (before == null)
					continue;
				if (IsDropped(constraint) || !constraint.SameDefinition(before))
					statements.Add(GetDropCheckConstraintDDL(before, table));
			}
			foreach (ConstraintDefinition before in Constraints(original))
			{
				if (!IsDropped(before) && !HasConstraint(table, before))
					statements.Add(GetDropCheckConstraintDDL(before, table));
			}
			return string.Join(";" + "\n", (string[])statements.ToArray(typeof(string)));
		}

		/// <summary>
		/// The ADD CONSTRAINT statements (separated by ";" and a new line) of the constraints the
		/// original does not have as they are: new, renamed or changed ones; all of them (but
		/// those flagged to be dropped) for a new table.
		/// </summary>
		public string GetAddCheckConstraintsDDL(TableObject2 original, TableObject2 table)
		{
			ArrayList statements = new ArrayList();
			if (table == null)
				return "";
			foreach (ConstraintDefinition constraint in Constraints(table))
			{
				if (IsDropped(constraint))
					continue;
				ConstraintDefinition before = original == null ? null : FindConstraint(original, constraint);
				if (before == null || !constraint.SameDefinition(before))
					statements.Add(GetAddCheckConstraintDDL(constraint, table));
			}
			return string.Join(";" + "\n", (string[])statements.ToArray(typeof(string)));
		}

		/// <summary>
		/// ALTER TABLE table ADD CONSTRAINT name CHECK (condition); without a name, DB2 names the
		/// constraint itself (ADD CHECK (condition)).
		/// </summary>
		public string GetAddCheckConstraintDDL(ConstraintDefinition constraint, TableWithColumns table)
		{
			string ddl = "ALTER TABLE " + IdentifierFormatter.FormatQualifiedName(table.Schema, table.Name, null) + " ADD ";
			if (constraint.Name != null && constraint.Name.Trim().Length > 0)
				ddl += "CONSTRAINT " + IdentifierFormatter.FormatIdentifier(constraint.Name) + " ";
			return ddl + "CHECK (" + constraint.Expression.Trim() + ")";
		}

		/// <summary>
		/// ALTER TABLE table DROP CONSTRAINT name.
		/// </summary>
		public string GetDropCheckConstraintDDL(ConstraintDefinition constraint, TableWithColumns table)
		{
			return "ALTER TABLE " + IdentifierFormatter.FormatQualifiedName(table.Schema, table.Name, null)
				+ " DROP CONSTRAINT " + IdentifierFormatter.FormatIdentifier(constraint.Name);
		}

		/// <summary>
		/// The check constraints of a table, in the order of their keys.
		/// </summary>
		private static ArrayList Constraints(TableObject2 table)
		{
			ArrayList constraints = new ArrayList();
			if (table.listOfCheckConstraints == null)
				return constraints;
			foreach (object value in table.listOfCheckConstraints.Values)
			{
				ConstraintDefinition constraint = value as ConstraintDefinition;
				if (constraint != null)
					constraints.Add(constraint);
			}
			return constraints;
		}

		/// <summary>
		/// The constraint of the original table that a constraint stands for (the same identity),
		/// or null for a new one.
		/// </summary>
		private static ConstraintDefinition FindConstraint(TableObject2 original, ConstraintDefinition constraint)
		{
			foreach (ConstraintDefinition candidate in Constraints(original))
			{
				if (candidate.Key == constraint.Key && !IsDropped(candidate))
					return candidate;
			}
			return null;
		}

		/// <summary>
		/// Whether a table's list has a constraint of that identity (flagged to be dropped or not).
		/// </summary>
		private static bool HasConstraint(TableObject2 table, ConstraintDefinition constraint)
		{
			foreach (ConstraintDefinition candidate in Constraints(table))
			{
				if (candidate.Key == constraint.Key)
					return true;
			}
			return false;
		}

		private static bool IsDropped(ConstraintDefinition constraint)
		{
			return constraint.GetActionFlag() == SchemaObject2.ACTION_FLAG.ACTION_DELETE.ToString();
		}

		private static void AddStatements(ArrayList statements, string text)
		{
			if (text != null && text.Length > 0)
				statements.Add(text);
		}
		#endregion
	}
}
