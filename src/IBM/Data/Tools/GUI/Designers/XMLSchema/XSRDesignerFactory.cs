/*
 * Gives the designer host a fixed factory ID and the assembly path and class name of the
 * XSRDesigner to load.
 */
namespace IBM.Data.Tools.GUI.Designers.XMLSchema
{
	using IBM.Data.Tools.Extension.Common;

	public class XSRDesignerFactory : IBMVSDesignerFactory
	{
		public static string XSRDesignerFactoryID = "B555C92E-3889-4182-AFA3-C41821E8E356";
		public XSRDesignerFactory()
		{
		}
		/// <summary>
		/// BaseIBMVSEditorFactory callback
		/// </summary>
		public override string FactoryID
		{
			get { return XSRDesignerFactoryID; }
		}
		/// <summary>
		/// BaseIBMVSEditorFactory callback
		/// </summary>
		public override void GetDesignerInfo(out string designerAssemblyName, out string designerFullyQualifiedClassName)
		{
			// The path is rebuilt from ExtensionUtil.ToolsLocation on every call, while the class
			// name is a fixed string rather than read from a type.
			designerAssemblyName = System.IO.Path.Combine(ExtensionUtil.ToolsLocation, 
				"LandaNex.dll");
			designerFullyQualifiedClassName = "IBM.Data.Tools.GUI.Designers.XMLSchema.XSRDesigner";
		}
	}
}
