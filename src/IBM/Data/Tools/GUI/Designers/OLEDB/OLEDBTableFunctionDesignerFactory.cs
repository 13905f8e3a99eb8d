/*
 * Gives the base designer factory the ID of the OLE DB table function designer and, through
 * GetDesignerInfo, the assembly path and the full class name of the designer to load.
 */
namespace IBM.Data.Tools.GUI.Designers.OLEDB
{
	using IBM.Data.Tools.Extension.Common;

	/// <summary>
	/// Factory of the OLE DB table function designer.
	/// </summary>
	public class OLEDBTableFunctionDesignerFactory : IBMVSDesignerFactory
	{
		public static string OLEDBTableFunctionDesignerFactoryID = "591522DB-C428-496B-95B1-103C96394CFA";

		public override string FactoryID
		{
			get { return OLEDBTableFunctionDesignerFactoryID; }
		}

		public override void GetDesignerInfo(out string designerAssemblyName, out string designerFullyQualifiedClassName)
		{
			// The path is ExtensionUtil.ToolsLocation joined with the file name by Path.Combine,
			// so it follows wherever the tools folder is.
			designerAssemblyName = System.IO.Path.Combine(ExtensionUtil.ToolsLocation, "LandaNex.dll");
			designerFullyQualifiedClassName = "IBM.Data.Tools.GUI.Designers.OLEDB.OLEDBTableFunctionDesigner";
		}
	}
}
