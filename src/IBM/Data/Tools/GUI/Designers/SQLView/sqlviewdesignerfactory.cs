using System.IO;
using IBM.Data.Tools.Extension.Common;

namespace IBM.Data.Tools.GUI.Designers.SQLView
{
  public class SQLViewDesignerFactory : IBMVSDesignerFactory
  {
    public SQLViewDesignerFactory() { }

    /// <summary>
    /// Fixed identifier the host uses to match this factory; changing it breaks lookup of the
    /// designer already registered under it.
    /// </summary>
    public override string FactoryID { get { return "B7420DCC-8CB7-4364-8187-47840CB8E8EC"; } }

    public override void GetDesignerInfo(out string designerAssemblyName, out string designerFullyQualifiedClassName)
    {
      // Path is rooted at the tools install folder, so LandaNex.dll must ship there.
      designerAssemblyName = Path.Combine(ExtensionUtil.ToolsLocation, "LandaNex.dll");
      designerFullyQualifiedClassName = "IBM.Data.Tools.GUI.Designers.SQLView.SQLViewDesigner";
    }
  }
}
