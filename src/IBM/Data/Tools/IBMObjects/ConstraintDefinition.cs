using System;
using System.Collections;
using System.Data.Common;

using IBM.Data.DB2;
using IBM.Data.Tools.Property;

namespace IBM.Data.Tools.IBMObjects
{
	/// <summary>
	/// A check constraint of a table: its name and its check condition (Expression, the text
	/// between the parentheses of CHECK (...)). Its action flag says whether it is on the server
	/// (ACTION_NONE), to be added (ACTION_ADD, a new one) or to be dropped (ACTION_DELETE). A
	/// constraint and its copies share one identity (Key), by which the DDL finds the constraint
	/// of the table on the server that an edited one stands for, even when it was renamed.
	/// </summary>
	public class ConstraintDefinition : SchemaObject2, IConstraint
	{
		// Makes the default names of the constraints made in one millisecond differ.
		private static int newConstraints = 0;

		private string expression = "";
		private int position = 0;
		private string serverName = "";
		private string key = Guid.NewGuid().ToString("N");

		/// <summary>
		/// A new constraint, to be added.
		/// </summary>
		public ConstraintDefinition()
		{
			SetActionFlag(ACTION_FLAG.ACTION_ADD.ToString());
		}

		#region Properties
		/// <summary>
		/// The check condition, as written between the parentheses of CHECK (...).
		/// </summary>
		public string Expression
		{
			get { return expression; }
			set { expression = value == null ? "" : value; }
		}

		public int PositionProp
		{
			get { return position; }
			set { position = value; }
		}

		/// <summary>
		/// The identity the constraint shares with its copies.
		/// </summary>
		public string Key
		{
			get { return key; }
		}

		/// <summary>
		/// The name the constraint had when it was last taken as it is (see SetOriginalName(string)).
		/// </summary>
		public string OriginalName
		{
			get { return serverName; }
		}
		#endregion

		/// <summary>
		/// Takes a name as the one the constraint had when it was loaded.
		/// </summary>
		public void SetOriginalName(string name)
		{
			serverName = name == null ? "" : name;
		}

		/// <summary>
		/// Properties for a new constraint: their constraint is a copy of this one with an
		/// identity and a default name (CC and the time) of its own, to be added.
		/// </summary>
		public override object GetPropertyClass()
		{
			ConstraintDefinition constraint = (ConstraintDefinition)Clone();
			constraint.key = Guid.NewGuid().ToString("N");
			constraint.Name = "CC" + DateTime.Now.ToString("yyMMddHHmmssfff") + (System.Threading.Interlocked.Increment(ref newConstraints) % 10).ToString();
			constraint.SetOriginalName("");
			constraint.SetActionFlag(ACTION_FLAG.ACTION_ADD.ToString());
			CheckConstraintProperties properties = new CheckConstraintProperties();
			properties.ContainedObject = constraint;
			return properties;
		}

		/// <summary>
		/// Whether another constraint is defined as this one is: the same name and condition (but
		/// for the white space in it).
		/// </summary>
		public bool SameDefinition(ConstraintDefinition other)
		{
			return other != null && Name == other.Name && Normalize(Expression) == Normalize(other.Expression);
		}

		private static string Normalize(string text)
		{
			return string.Join(" ", (text ?? "").Split(new char[] { ' ', '\t', '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries));
		}

		#region Catalog
		/// <summary>
		/// The check constraints of a table, read from the catalog (SYSCAT.CHECKS, TYPE C), by
		/// name, each as it is on the server (ACTION_NONE) under the positions 1, 2, ... as the
		/// check constraints view keeps them.
		/// </summary>
		public static SortedList ReadCheckConstraints(TableWithColumns table)
		{
			SortedList constraints = new SortedList();
			DataConn connection = table == null ? null : table.Parent as DataConn;
			if (connection == null || connection.VsConnInst == null)
				return constraints;
			DbCommand command = connection.VsConnInst.DbConnectionInst.CreateCommand();
			command.CommandText = "SELECT CONSTNAME, TEXT FROM SYSCAT.CHECKS WHERE TABSCHEMA = ? AND TABNAME = ? AND TYPE = 'C' ORDER BY CONSTNAME";
			command.Parameters.Add(new DB2Parameter("schema", DB2Type.VarChar) { Value = table.Schema });
			command.Parameters.Add(new DB2Parameter("name", DB2Type.VarChar) { Value = table.Name });
			using (DbDataReader reader = command.ExecuteReader())
			{
				while (reader.Read())
				{
					ConstraintDefinition constraint = new ConstraintDefinition();
					constraint.Parent = connection;
					constraint.Schema = table.Schema;
					constraint.Name = reader.GetString(0);
					constraint.Expression = reader.IsDBNull(1) ? "" : reader.GetString(1).Trim();
					constraint.SetOriginalName(constraint.Name);
					constraint.PositionProp = constraints.Count + 1;
					constraint.SetActionFlag(ACTION_FLAG.ACTION_NONE.ToString());
					constraints.Add(constraints.Count + 1, constraint);
				}
			}
			return constraints;
		}
		#endregion
	}
}
