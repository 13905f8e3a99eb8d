namespace IBM.Data.Tools.Widgets
{
	/// <summary>
	/// The z/OS options of a procedure on a DB2 for z/OS version 7 server.
	/// </summary>
	public class OS390SPOptionPropertiesV7 : OS390SPOptionProperties
	{
	}
}
