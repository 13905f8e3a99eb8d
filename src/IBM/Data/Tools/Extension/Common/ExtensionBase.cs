namespace IBM.Data.Tools.Extension.Common
{
	/// <summary>
	/// An extension of the IDE's data tools, such as a data provider: the assembly it is in.
	/// </summary>
	public class ExtensionBase
	{
		/// <summary>
		/// The name of the extension's assembly (without its extension).
		/// </summary>
		public string AssemblyName
		{
			get { return GetType().Assembly.GetName().Name; }
		}
	}
}
