using System;
using System.Collections;
using System.Data.Common;

using IBM.Data.DB2;
using IBM.Data.Tools.Provider.Common;
using IBM.Data.Tools.Utilities.Common;

namespace IBM.Data.Tools.IBMObjects
{
	/// <summary>
	/// The privileges that one grantee (a user, a group or role, or PUBLIC) holds on an object: the
	/// object's schema and name, the grantee, and a map from each privilege's name to its value as
	/// the privileges grid shows it (PRIVILEGE_NO, PRIVILEGE_YES, or PRIVILEGE_GRANT for one held
	/// with the grant option). With a data connection as its Parent it reads from the server's
	/// catalog the users and the groups or roles that privileges can be granted to.
	/// </summary>
	public class PrivilegeItem : Core, IPrivilege
	{
		private string schemaName = "";
		private string authIdOrRoleName = "";
		// The grantee's kind as the catalog names it: U user, G group, R role; ' ' for one that is
		// no user and was not read from the catalog (a group or a role, as the server has them).
		private char granteeType = 'U';
		private SortedList privilegeMap = new SortedList();
		private bool deleted = false;

		#region Grantee and privileges
		public string SchemaName()
		{
			return schemaName;
		}

		public void SchemaName(string schema)
		{
			schemaName = schema == null ? "" : schema;
		}

		/// <summary>
		/// The grantee: an authorization ID (user or group), a role name, or PUBLIC.
		/// </summary>
		public string AuthIdOrRoleName()
		{
			return authIdOrRoleName;
		}

		public void AuthIdOrRoleName(string name)
		{
			authIdOrRoleName = name == null ? "" : name;
		}

		public bool IsUser()
		{
			return granteeType == 'U';
		}

		/// <summary>
		/// Makes the grantee a user, or no user (a group or a role; one read from the catalog keeps
		/// the kind it has there).
		/// </summary>
		public void IsUser(bool isUser)
		{
			if (isUser)
				granteeType = 'U';
			else if (granteeType == 'U')
				granteeType = ' ';
		}

		/// <summary>
		/// Whether the entry only names a role, with none of the object's privileges: the
		/// identifier grid shows grantees with privileges, and keeps such entries as they are.
		/// </summary>
		public bool IsRole()
		{
			return granteeType == 'R' && (privilegeMap == null || privilegeMap.Count == 0);
		}

		/// <summary>
		/// The grantee's kind as the catalog names it (U, G, R), or ' ' for a group or role of
		/// the grid (see IsUser).
		/// </summary>
		internal char GranteeType
		{
			get { return granteeType; }
			set { granteeType = value; }
		}

		/// <summary>
		/// The privileges by name, each with its value (see the class).
		/// </summary>
		public SortedList PrivilegeMap()
		{
			return privilegeMap;
		}

		public void PrivilegeMap(SortedList map)
		{
			privilegeMap = map == null ? new SortedList() : map;
		}

		public bool IsDeleted()
		{
			return deleted;
		}

		/// <summary>
		/// Marks the grantee as taken off the object: it is to lose all its privileges.
		/// </summary>
		public void IsDeleted(bool isDeleted)
		{
			deleted = isDeleted;
		}

		/// <summary>
		/// SchemaObject2.ACTION_FLAG.DELETED for a grantee taken off the object, else empty.
		/// </summary>
		public string ActionFlag()
		{
			return deleted ? SchemaObject2.ACTION_FLAG.DELETED.ToString() : "";
		}

		/// <summary>
		/// A copy with a map of its own.
		/// </summary>
		public override object Clone()
		{
			PrivilegeItem copy = (PrivilegeItem)base.Clone();
			copy.privilegeMap = privilegeMap == null ? new SortedList() : (SortedList)privilegeMap.Clone();
			return copy;
		}
		#endregion

		#region Grantees on the server
		/// <summary>
		/// The users known to the database: those that hold database authorities (SYSCAT.DBAUTH).
		/// </summary>
		public ArrayList GetUsers()
		{
			return ReadNames("SELECT DISTINCT GRANTEE FROM SYSCAT.DBAUTH WHERE GRANTEETYPE = ? ORDER BY GRANTEE", "U");
		}

		/// <summary>
		/// What privileges can be granted to besides users: the roles (SYSCAT.ROLES) where the
		/// server keeps groups in its catalog as roles, else the groups that hold database
		/// authorities (SYSCAT.DBAUTH).
		/// </summary>
		public ArrayList GetGroups()
		{
			DataConn connection = Parent as DataConn;
			if (connection != null && connection.VsConnInst.ListOfFeatures.IsFeatureSupported(ProviderFeature.Feature_GetCatalogGroups))
				return ReadNames("SELECT ROLENAME FROM SYSCAT.ROLES ORDER BY ROLENAME", null);
			return ReadNames("SELECT DISTINCT GRANTEE FROM SYSCAT.DBAUTH WHERE GRANTEETYPE = ? ORDER BY GRANTEE", "G");
		}

		/// <summary>
		/// Whether privileges can be granted to groups or roles as well as to users: so on DB2 for
		/// Linux, UNIX and Windows, and on a server that keeps roles in its catalog.
		/// </summary>
		public bool SupportsGroups()
		{
			DataConn connection = Parent as DataConn;
			if (connection == null)
				return false;
			return connection.DbPlatformName == "UW" || connection.VsConnInst.ListOfFeatures.IsFeatureSupported(ProviderFeature.Feature_GetCatalogGroups);
		}

		/// <summary>
		/// The names in the first column of a catalog query, with a grantee type as its one
		/// parameter where given.
		/// </summary>
		private ArrayList ReadNames(string query, string granteeTypeValue)
		{
			ArrayList names = new ArrayList();
			DataConn connection = Parent as DataConn;
			if (connection == null)
				return names;
			VSTrace.EnterIf(VSTrace.GetTraceSwitch(VSComponent.Privileges).TraceInfo);
			DbCommand command = connection.VsConnInst.DbConnectionInst.CreateCommand();
			command.CommandText = query;
			if (granteeTypeValue != null)
				command.Parameters.Add(new DB2Parameter("granteetype", DB2Type.VarChar) { Value = granteeTypeValue });
			using (DbDataReader reader = command.ExecuteReader())
			{
				while (reader.Read())
					names.Add(reader.GetString(0).Trim());
			}
			VSTrace.ExitIf(VSTrace.GetTraceSwitch(VSComponent.Privileges).TraceInfo);
			return names;
		}
		#endregion
	}
}
