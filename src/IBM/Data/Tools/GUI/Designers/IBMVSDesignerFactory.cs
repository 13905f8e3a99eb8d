namespace IBM.Data.Tools.GUI.Designers
{
	/// <summary>
	/// Tells the IDE, by a fixed identifier, which assembly and class make a designer.
	/// </summary>
	public abstract class IBMVSDesignerFactory
	{
		public abstract string FactoryID { get; }

		public abstract void GetDesignerInfo(out string designerAssemblyName, out string designerFullyQualifiedClassName);
	}
}
