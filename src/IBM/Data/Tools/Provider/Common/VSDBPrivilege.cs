using System.Collections;

namespace IBM.Data.Tools.Provider.Common
{
	/// <summary>
	/// A privilege that can be held on a kind of object (SELECT on a table, EXECUTE on a routine):
	/// its name as GRANT writes it, the values the privileges grid offers for it and the value a
	/// new grantee starts with.
	/// </summary>
	public class VSDBPrivilege
	{
		private string privilegeName;
		private ArrayList privilegeValues;
		private object defaultValue;

		public VSDBPrivilege(string privilegeName, ArrayList privilegeValues, object defaultValue)
		{
			this.privilegeName = privilegeName;
			this.privilegeValues = privilegeValues;
			this.defaultValue = defaultValue;
		}

		public string PrivilegeName
		{
			get { return privilegeName; }
		}

		public ArrayList PrivilegeValues
		{
			get { return privilegeValues; }
		}

		public object DefaultValue
		{
			get { return defaultValue; }
		}
	}
}
