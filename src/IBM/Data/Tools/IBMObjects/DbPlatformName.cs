namespace IBM.Data.Tools.IBMObjects
{
	/// <summary>
	/// The DB2 platforms a routine's code is made for: z/OS (OS390, ZOS), i (AS400, ISERIES) and
	/// Linux, UNIX and Windows (LUW).
	/// </summary>
	public enum DbPlatformName
	{
		OS390, AS400, LUW, ZOS, ISERIES
	}
}
