using IBM.Data.Tools.Provider.Common;

namespace IBM.Data.Tools.IBMObjects
{
	/// <summary>
	/// A routine of the database: a procedure here, a function as FunctionObject. Its privilege
	/// (EXECUTE) is granted through the routine privilege provider.
	/// </summary>
	public class RoutineObject : SchemaObject2
	{
		private string moduleName = "";

		/// <summary>
		/// The module the routine belongs to; empty for a routine of no module.
		/// </summary>
		public string ModuleName()
		{
			return moduleName;
		}

		protected override VSPrivilege PrivilegeProvider
		{
			get { return Connection == null ? null : Connection.VsConnInst.PrivilegeRoutineObjectProvider; }
		}
	}
}
