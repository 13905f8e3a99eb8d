using System.Collections;
using System.Collections.Generic;
using System.Data.Common;

using IBM.Data.DB2;
using IBM.Data.Tools.db2vcmui.nongui.utilities;
using IBM.Data.Tools.IBMObjects;

namespace IBM.Data.Tools.Provider.Common
{
	/// <summary>
	/// The privilege of routines, EXECUTE (GRANT EXECUTE ON FUNCTION or ON PROCEDURE), as
	/// SYSCAT.ROUTINEAUTH records it. DB2 revokes it only with RESTRICT.
	/// </summary>
	public class VSPrivilegeRoutine : VSPrivilege
	{
		public override ArrayList AvailablePrivileges(SchemaObject2 target)
		{
			ArrayList privileges = new ArrayList();
			privileges.Add(Privilege("EXECUTE", true));
			return privileges;
		}

		protected override string ObjectClause(SchemaObject2 target)
		{
			return (target is FunctionObject ? "FUNCTION " : "PROCEDURE ") + IdentifierFormatter.FormatQualifiedName(target.Schema, target.Name, null);
		}

		protected override string RevokeClause
		{
			get { return " RESTRICT"; }
		}

		/// <summary>
		/// The REVOKE and GRANT statements that give a routine its privileges: those that changed
		/// from the original's; of a routine made (again, original null) all but those of its
		/// creator, the connection's user, to whom DB2 gives EXECUTE on CREATE and refuses a grant
		/// (SQL0554N).
		/// </summary>
		public string GetGrantRevokeStatement(RoutineObject original, RoutineObject routine)
		{
			if (original != null)
				return GetGrantRevokeStatement(original.Privileges(), routine.Privileges(), routine);
			string creator = ((DataConn)routine.Parent).UserName;
			return GetGrantRevokeStatement(routine.Privileges().FindAll(privilege => !(privilege is PrivilegeItem && ((PrivilegeItem)privilege).IsUser()
				&& string.Compare(((PrivilegeItem)privilege).AuthIdOrRoleName().Trim(), creator, true) == 0)), routine);
		}

		/// <summary>
		/// The grants of every routine of that schema, name and type (F function, P procedure).
		/// </summary>
		protected override DbCommand PrivilegesQuery(SchemaObject2 target, DbConnection connection)
		{
			DbCommand command = connection.CreateCommand();
			command.CommandText = "SELECT A.GRANTEE, A.GRANTEETYPE, A.EXECUTEAUTH FROM SYSCAT.ROUTINEAUTH A JOIN SYSCAT.ROUTINES R " +
				"ON R.ROUTINESCHEMA = A.SCHEMA AND R.SPECIFICNAME = A.SPECIFICNAME " +
				"WHERE R.ROUTINESCHEMA = ? AND R.ROUTINENAME = ? AND R.ROUTINETYPE = ? ORDER BY A.GRANTEE";
			command.Parameters.Add(new DB2Parameter("schema", DB2Type.VarChar) { Value = target.Schema });
			command.Parameters.Add(new DB2Parameter("name", DB2Type.VarChar) { Value = target.Name });
			command.Parameters.Add(new DB2Parameter("type", DB2Type.VarChar) { Value = target is FunctionObject ? "F" : "P" });
			return command;
		}
	}
}
