using System.Collections;
using System.Collections.Generic;
using System.Data.Common;

using IBM.Data.DB2;
using IBM.Data.Tools.Provider.Common;

namespace IBM.Data.Tools.IBMObjects
{
	/// <summary>
	/// An object of the database that lives in a schema, under a data connection.
	/// </summary>
	public class SchemaObject2 : Core, IServerCore
	{
		private string schema = "";

		public virtual string Schema
		{
			get { return schema; }
			set { schema = value; }
		}

		/// <summary>
		/// The data connection the object belongs to.
		/// </summary>
		protected DataConn Connection
		{
			get { return Parent as DataConn; }
		}

		/// <summary>
		/// A query of the catalog about this object (its schema and name the two values).
		/// </summary>
		protected DbCommand CatalogCommand(string query)
		{
			DbCommand command = Connection.VsConnInst.DbConnectionInst.CreateCommand();
			command.CommandText = query;
			command.Parameters.Add(new DB2Parameter("schema", DB2Type.VarChar) { Value = Schema });
			command.Parameters.Add(new DB2Parameter("name", DB2Type.VarChar) { Value = Name });
			return command;
		}

		#region Privileges
		/// <summary>
		/// What is to happen to a part of an object or one of its grantees.
		/// </summary>
		public enum ACTION_FLAG
		{
			DELETED,
			// A part of a table or view (a trigger): as it is on the server (NOP), to be made
			// (ADD), dropped (REMOVE), or dropped and made again (ALTER).
			NOP, ADD, REMOVE, ALTER,
			// A key of a table: as it is on the server, to be added, to be dropped.
			ACTION_NONE, ACTION_ADD, ACTION_DELETE,
			// An index of a table (the index view's names): as it is on the server, to be made,
			// changed (dropped and made again). Values of their own: a value with two names
			// prints as either (Mono's ToString gives "edited" for an ALTER that equals it).
			nothing, add, edited,
			// A check constraint (the check constraints view's names): as it is on the server, to be
			// dropped.
			NONE = ACTION_NONE, DROP = ACTION_DELETE,
			// An XML index (the XML index view's names): as it is on the server, to be made, to be
			// dropped.
			INT_NONE = ACTION_NONE, INT_ADD = ACTION_ADD, INT_DELETE = ACTION_DELETE
		}

		// The grantees' privileges on the object (PrivilegeItem); null until read or set.
		private List<IPrivilege> privileges = null;
		// The names of the roles of the designer's roles section.
		private ArrayList roles = new ArrayList();

		public string SchemaName()
		{
			return Schema;
		}

		/// <summary>
		/// The provider of the GRANT and REVOKE statements of this kind of object: that of tables
		/// and views unless a kind says otherwise.
		/// </summary>
		protected virtual VSPrivilege PrivilegeProvider
		{
			get { return Connection == null ? null : Connection.VsConnInst.PrivilegeTableObjectProvider; }
		}

		/// <summary>
		/// The privileges that can be held on the object (VSDBPrivilege).
		/// </summary>
		public ArrayList AvailablePrivileges()
		{
			return PrivilegeProvider == null ? new ArrayList() : PrivilegeProvider.AvailablePrivileges(this);
		}

		/// <summary>
		/// The grantees' privileges on the object; read from the catalog the first time they are
		/// asked for (none for an object that is not on the server yet).
		/// </summary>
		public List<IPrivilege> Privileges()
		{
			if (privileges == null)
				RefreshAuthorizations();
			return privileges;
		}

		public void Privileges(List<IPrivilege> list)
		{
			privileges = list;
		}

		public ArrayList Roles()
		{
			return roles;
		}

		public void Roles(ArrayList list)
		{
			roles = list == null ? new ArrayList() : list;
		}

		/// <summary>
		/// Reads the grantees' privileges on the object from the catalog again.
		/// </summary>
		public void RefreshAuthorizations()
		{
			privileges = PrivilegeProvider == null ? new List<IPrivilege>() : PrivilegeProvider.ReadPrivileges(this);
		}

		/// <summary>
		/// A copy with privilege and role lists of its own, so that the copy and the original can
		/// be changed apart.
		/// </summary>
		public override object Clone()
		{
			SchemaObject2 copy = (SchemaObject2)base.Clone();
			if (privileges != null)
			{
				copy.privileges = new List<IPrivilege>();
				foreach (IPrivilege privilege in privileges)
				{
					System.ICloneable cloneable = privilege as System.ICloneable;
					copy.privileges.Add(cloneable == null ? privilege : (IPrivilege)cloneable.Clone());
				}
			}
			copy.roles = (ArrayList)roles.Clone();
			return copy;
		}
		#endregion

		/// <summary>
		/// The property class that shows and edits a new object of this kind in a property grid
		/// (its object a copy of this one), or null for a kind that has none.
		/// </summary>
		public virtual object GetPropertyClass()
		{
			return null;
		}

		/// <summary>
		/// Properties for a new object of this kind (the same as GetPropertyClass).
		/// </summary>
		public object CreatePropertyClass()
		{
			return GetPropertyClass();
		}

		// What is to happen to the object on the server (an ACTION_FLAG name).
		private string actionFlag = ACTION_FLAG.ACTION_NONE.ToString();

		public string GetActionFlag()
		{
			return actionFlag;
		}

		public void SetActionFlag(string flag)
		{
			actionFlag = flag;
		}

		/// <summary>
		/// The action flag (the same as GetActionFlag).
		/// </summary>
		public string ActionFlag()
		{
			return GetActionFlag();
		}

		/// <summary>
		/// Sets the action flag (the same as SetActionFlag).
		/// </summary>
		public void ActionFlag(string flag)
		{
			SetActionFlag(flag);
		}

		/// <summary>
		/// The schema of the object (the same as SchemaName).
		/// </summary>
		public string ObjectSchema()
		{
			return SchemaName();
		}

		/// <summary>
		/// Properties for a new object of this kind (the same as GetPropertyClass).
		/// </summary>
		public object PropertyClass()
		{
			return GetPropertyClass();
		}

		/// <summary>
		/// The script that deployed the object ran: the object is as it is on the server
		/// (ACTION_NONE), and the grantees whose privileges were revoked are no more among its
		/// privileges.
		/// </summary>
		public void MarkDeployed()
		{
			SetActionFlag(ACTION_FLAG.ACTION_NONE.ToString());
			if (privileges == null)
				return;
			privileges.RemoveAll(delegate(IPrivilege privilege)
			{
				PrivilegeItem item = privilege as PrivilegeItem;
				return item != null && item.IsDeleted();
			});
		}
	}
}
