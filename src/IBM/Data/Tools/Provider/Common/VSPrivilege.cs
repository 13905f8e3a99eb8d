using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.Common;
using System.Text;

using IBM.Data.Tools.db2vcmui.nongui.utilities;
using IBM.Data.Tools.IBMObjects;
using IBM.Data.Tools.Utilities.Common;

namespace IBM.Data.Tools.Provider.Common
{
	/// <summary>
	/// The privileges of one kind of object (tables and views, or routines): which ones there are,
	/// those that the grantees hold as the catalog records them, and the GRANT and REVOKE statements
	/// that give the grantees the privileges of a privilege list.
	/// A privilege's value is PRIVILEGE_NO, PRIVILEGE_YES or PRIVILEGE_GRANT (held with the grant
	/// option), as the privileges grid shows it; the catalog writes them N, Y and G.
	/// </summary>
	public abstract class VSPrivilege
	{
		#region The kind of object
		/// <summary>
		/// The privileges that can be held on the object (VSDBPrivilege), in the catalog's order.
		/// </summary>
		public abstract ArrayList AvailablePrivileges(SchemaObject2 target);

		/// <summary>
		/// The object as GRANT names it after ON, for example TABLE SCHEMA.NAME.
		/// </summary>
		protected abstract string ObjectClause(SchemaObject2 target);

		/// <summary>
		/// What ends a REVOKE statement of this kind of object.
		/// </summary>
		protected virtual string RevokeClause
		{
			get { return ""; }
		}

		/// <summary>
		/// The catalog query of the privileges held on the object: one row a grantor and grantee
		/// with GRANTEE, GRANTEETYPE and then a column (N, Y or G) for each privilege of
		/// AvailablePrivileges, in that order.
		/// </summary>
		protected abstract DbCommand PrivilegesQuery(SchemaObject2 target, DbConnection connection);

		/// <summary>
		/// A privilege that can be granted with the grant option (values No, Yes and With grant)
		/// or without it (No and Yes).
		/// </summary>
		protected static VSDBPrivilege Privilege(string name, bool grantable)
		{
			ArrayList values = new ArrayList();
			values.Add(CNLS.loadString("PRIVILEGE_NO"));
			values.Add(CNLS.loadString("PRIVILEGE_YES"));
			if (grantable)
				values.Add(CNLS.loadString("PRIVILEGE_GRANT"));
			return new VSDBPrivilege(name, values, CNLS.loadString("PRIVILEGE_NO"));
		}
		#endregion

		#region Reading
		/// <summary>
		/// The privileges that the grantees hold on the object, read from the catalog: one
		/// PrivilegeItem a grantee, with every privilege of AvailablePrivileges in its map (what
		/// several grantors gave counts once, the grant option first). None for an object that is
		/// not on the server or has no connection.
		/// </summary>
		public List<IPrivilege> ReadPrivileges(SchemaObject2 target)
		{
			List<IPrivilege> privileges = new List<IPrivilege>();
			DataConn connection = target.Parent as DataConn;
			if (connection == null || target.Name == null || target.Name.Length == 0)
				return privileges;
			VSTrace.EnterIf(VSTrace.GetTraceSwitch(VSComponent.Privileges).TraceInfo);
			ArrayList available = AvailablePrivileges(target);
			Hashtable byGrantee = new Hashtable();
			DbCommand command = PrivilegesQuery(target, connection.VsConnInst.DbConnectionInst);
			using (DbDataReader reader = command.ExecuteReader())
			{
				while (reader.Read())
				{
					string grantee = reader.GetString(0).Trim();
					char type = reader.GetString(1).Trim()[0];
					string key = type + ":" + grantee;
					PrivilegeItem item = (PrivilegeItem)byGrantee[key];
					if (item == null)
					{
						item = new PrivilegeItem();
						item.Parent = connection;
						item.Name = target.Name;
						item.SchemaName(target.Schema);
						item.AuthIdOrRoleName(grantee);
						item.GranteeType = type;
						foreach (VSDBPrivilege privilege in available)
							item.PrivilegeMap()[privilege.PrivilegeName] = CNLS.loadString("PRIVILEGE_NO");
						byGrantee[key] = item;
						privileges.Add(item);
					}
					for (int i = 0; i < available.Count; i++)
					{
						string name = ((VSDBPrivilege)available[i]).PrivilegeName;
						string held = reader.IsDBNull(i + 2) ? "N" : reader.GetString(i + 2).Trim();
						if (Strength(held) > Strength(Code(item.PrivilegeMap()[name])))
							item.PrivilegeMap()[name] = Value(held);
					}
				}
			}
			VSTrace.ExitIf(VSTrace.GetTraceSwitch(VSComponent.Privileges).TraceInfo);
			return privileges;
		}
		#endregion

		#region GRANT and REVOKE
		/// <summary>
		/// The GRANT statements that give a new object's grantees their privileges.
		/// </summary>
		public string GetGrantRevokeStatement(List<IPrivilege> privileges, IServerCore serverObject)
		{
			return GetGrantRevokeStatement(null, privileges, serverObject);
		}

		/// <summary>
		/// The REVOKE and GRANT statements that make the privileges of the original list into those
		/// of the new one, separated by ";": a grantee that is gone or marked deleted loses what it
		/// held; for each privilege, No to Yes grants it, to With grant grants it with the grant
		/// option, Yes to With grant grants it again with the option, With grant to Yes revokes it
		/// and grants it again (DB2 revokes no grant option alone), and to No revokes it. The
		/// REVOKE statements come first.
		/// </summary>
		public string GetGrantRevokeStatement(List<IPrivilege> originalPrivileges, List<IPrivilege> privileges, IServerCore serverObject)
		{
			VSTrace.EnterIf(VSTrace.GetTraceSwitch(VSComponent.Privileges).TraceInfo);
			SchemaObject2 target = (SchemaObject2)serverObject;
			string on = " ON " + ObjectClause(target);
			bool roles = HasCatalogRoles(target);
			ArrayList beforeKeys = new ArrayList();
			ArrayList afterKeys = new ArrayList();
			Hashtable before = HeldPrivileges(originalPrivileges, beforeKeys);
			Hashtable after = HeldPrivileges(privileges, afterKeys);
			ArrayList statements = new ArrayList();
			foreach (string key in beforeKeys)
			{
				Grantee was = (Grantee)before[key];
				Grantee now = (Grantee)after[key];
				ArrayList revoked = new ArrayList();
				foreach (DictionaryEntry held in was.Codes)
				{
					string code = now == null ? "N" : now.Code((string)held.Key);
					if ((string)held.Value != "N" && (code == "N" || ((string)held.Value == "G" && code == "Y")))
						revoked.Add(held.Key);
				}
				if (revoked.Count > 0)
					statements.Add("REVOKE " + String.Join(", ", (string[])revoked.ToArray(typeof(string))) + on + " FROM " + was.Clause(roles) + RevokeClause);
			}
			foreach (string key in afterKeys)
			{
				Grantee now = (Grantee)after[key];
				Grantee was = (Grantee)before[key];
				ArrayList granted = new ArrayList();
				ArrayList grantedWithOption = new ArrayList();
				foreach (DictionaryEntry held in now.Codes)
				{
					string code = was == null ? "N" : was.Code((string)held.Key);
					if ((string)held.Value == "Y" && code != "Y")
						granted.Add(held.Key);
					else if ((string)held.Value == "G" && code != "G")
						grantedWithOption.Add(held.Key);
				}
				if (granted.Count > 0)
					statements.Add("GRANT " + String.Join(", ", (string[])granted.ToArray(typeof(string))) + on + " TO " + now.Clause(roles));
				if (grantedWithOption.Count > 0)
					statements.Add("GRANT " + String.Join(", ", (string[])grantedWithOption.ToArray(typeof(string))) + on + " TO " + now.Clause(roles) + " WITH GRANT OPTION");
			}
			VSTrace.ExitIf(VSTrace.GetTraceSwitch(VSComponent.Privileges).TraceInfo);
			return String.Join(";\n", (string[])statements.ToArray(typeof(string)));
		}

		/// <summary>
		/// The grantees of a privilege list that are not deleted, by kind and name (upper case),
		/// in the order of the list (keys); a grantee listed twice takes its later values.
		/// </summary>
		private static Hashtable HeldPrivileges(List<IPrivilege> privileges, ArrayList keys)
		{
			Hashtable grantees = new Hashtable();
			if (privileges == null)
				return grantees;
			foreach (IPrivilege privilege in privileges)
			{
				PrivilegeItem item = privilege as PrivilegeItem;
				if (item == null || item.IsDeleted() || item.AuthIdOrRoleName().Trim().Length == 0)
					continue;
				Grantee grantee = new Grantee(item);
				string key = (grantee.IsPublic ? "PUBLIC" : (item.IsUser() ? "U:" : "G:") + item.AuthIdOrRoleName().Trim().ToUpperInvariant());
				Grantee listed = (Grantee)grantees[key];
				if (listed == null)
				{
					keys.Add(key);
					grantees[key] = grantee;
				}
				else
				{
					foreach (DictionaryEntry held in grantee.Codes)
						listed.Codes[held.Key] = held.Value;
				}
			}
			return grantees;
		}

		/// <summary>
		/// Whether the object's server keeps groups in its catalog as roles.
		/// </summary>
		private static bool HasCatalogRoles(SchemaObject2 target)
		{
			DataConn connection = target.Parent as DataConn;
			return connection != null && connection.VsConnInst.ListOfFeatures.IsFeatureSupported(ProviderFeature.Feature_GetCatalogGroups);
		}

		/// <summary>
		/// One grantee of a privilege list: how GRANT names it, and its privileges as N, Y and G.
		/// </summary>
		private class Grantee
		{
			private PrivilegeItem item;
			public SortedList Codes = new SortedList();

			public Grantee(PrivilegeItem item)
			{
				this.item = item;
				SortedList map = item.PrivilegeMap();
				if (map == null)
					return;
				foreach (DictionaryEntry held in map)
					Codes[held.Key.ToString().ToUpperInvariant()] = VSPrivilege.Code(held.Value);
			}

			public bool IsPublic
			{
				get { return String.Compare(item.AuthIdOrRoleName().Trim(), "PUBLIC", true) == 0; }
			}

			public string Code(string privilege)
			{
				string code = (string)Codes[privilege];
				return code == null ? "N" : code;
			}

			/// <summary>
			/// USER name, GROUP name, ROLE name or PUBLIC. A grantee that is no user and was not
			/// read from the catalog is a role where the server keeps roles, else a group.
			/// </summary>
			public string Clause(bool roles)
			{
				if (IsPublic)
					return "PUBLIC";
				string name = IdentifierFormatter.FormatIdentifier(item.AuthIdOrRoleName().Trim());
				switch (item.GranteeType)
				{
					case 'U':
						return "USER " + name;
					case 'G':
						return "GROUP " + name;
					case 'R':
						return "ROLE " + name;
					default:
						return (roles ? "ROLE " : "GROUP ") + name;
				}
			}
		}
		#endregion

		#region Values
		/// <summary>
		/// N, Y or G for a value of the privileges grid.
		/// </summary>
		internal static string Code(object value)
		{
			string text = value == null ? "" : value.ToString();
			if (text == CNLS.loadString("PRIVILEGE_GRANT"))
				return "G";
			if (text == CNLS.loadString("PRIVILEGE_YES"))
				return "Y";
			return "N";
		}

		/// <summary>
		/// The value of the privileges grid for N, Y or G.
		/// </summary>
		internal static string Value(string code)
		{
			if (code == "G")
				return CNLS.loadString("PRIVILEGE_GRANT");
			if (code == "Y")
				return CNLS.loadString("PRIVILEGE_YES");
			return CNLS.loadString("PRIVILEGE_NO");
		}

		private static int Strength(string code)
		{
			return code == "G" ? 2 : code == "Y" ? 1 : 0;
		}
		#endregion
	}
}
