using System.Collections;
using System.Data.Common;

using IBM.Data.DB2;
using IBM.Data.Tools.db2vcmui.nongui.utilities;
using IBM.Data.Tools.IBMObjects;

namespace IBM.Data.Tools.Provider.Common
{
	/// <summary>
	/// The privileges of tables and views (GRANT ... ON TABLE), as SYSCAT.TABAUTH records them.
	/// A table has CONTROL, ALTER, DELETE, INDEX, INSERT, REFERENCES, SELECT and UPDATE; a view
	/// CONTROL, DELETE, INSERT, SELECT and UPDATE. CONTROL is never held with the grant option.
	/// </summary>
	public class VSPrivilegeTable : VSPrivilege
	{
		// The privileges of a table with their SYSCAT.TABAUTH columns, in the catalog's order.
		private static readonly string[,] TablePrivileges = {
			{ "CONTROL", "CONTROLAUTH" }, { "ALTER", "ALTERAUTH" }, { "DELETE", "DELETEAUTH" }, { "INDEX", "INDEXAUTH" },
			{ "INSERT", "INSERTAUTH" }, { "REFERENCES", "REFAUTH" }, { "SELECT", "SELECTAUTH" }, { "UPDATE", "UPDATEAUTH" }
		};
		private static readonly string[] ViewPrivileges = { "CONTROL", "DELETE", "INSERT", "SELECT", "UPDATE" };

		public override ArrayList AvailablePrivileges(SchemaObject2 target)
		{
			ArrayList privileges = new ArrayList();
			for (int i = 0; i < TablePrivileges.GetLength(0); i++)
			{
				string name = TablePrivileges[i, 0];
				if (target is ViewObject && System.Array.IndexOf(ViewPrivileges, name) < 0)
					continue;
				privileges.Add(Privilege(name, name != "CONTROL"));
			}
			return privileges;
		}

		protected override string ObjectClause(SchemaObject2 target)
		{
			return "TABLE " + IdentifierFormatter.FormatQualifiedName(target.Schema, target.Name, null);
		}

		protected override DbCommand PrivilegesQuery(SchemaObject2 target, DbConnection connection)
		{
			string columns = "";
			foreach (VSDBPrivilege privilege in AvailablePrivileges(target))
			{
				for (int i = 0; i < TablePrivileges.GetLength(0); i++)
				{
					if (TablePrivileges[i, 0] == privilege.PrivilegeName)
						columns += ", " + TablePrivileges[i, 1];
				}
			}
			DbCommand command = connection.CreateCommand();
			command.CommandText = "SELECT GRANTEE, GRANTEETYPE" + columns + " FROM SYSCAT.TABAUTH WHERE TABSCHEMA = ? AND TABNAME = ? ORDER BY GRANTEE";
			command.Parameters.Add(new DB2Parameter("schema", DB2Type.VarChar) { Value = target.Schema });
			command.Parameters.Add(new DB2Parameter("name", DB2Type.VarChar) { Value = target.Name });
			return command;
		}
	}
}
