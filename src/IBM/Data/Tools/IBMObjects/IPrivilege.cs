namespace IBM.Data.Tools.IBMObjects
{
	/// <summary>
	/// The privileges that one grantee holds on an object (see PrivilegeItem), as the object's
	/// privilege list (SchemaObject2.Privileges) keeps them.
	/// </summary>
	public interface IPrivilege
	{
	}
}
