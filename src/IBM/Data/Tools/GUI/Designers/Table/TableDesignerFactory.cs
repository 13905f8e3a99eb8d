using IBM.Data.Tools.Extension.Common;

namespace IBM.Data.Tools.GUI.Designers.Table
{
    public class TableDesignerFactory : IBMVSDesignerFactory
    {
        public TableDesignerFactory()
        {
        }

        public override string FactoryID
        {
            // The host identifies this factory by this GUID string, so changing it breaks the link
            // to any registration that refers to it.
            get { return "660CCF19-FB6B-41ab-8EE3-65F76B3F31BF"; }
        }

        public override void GetDesignerInfo(out string designerAssemblyName,
            out string designerFullyQualifiedClassName)
        {
            designerAssemblyName = System.IO.Path.Combine(ExtensionUtil.ToolsLocation, "LandaNex.dll");
            // Must match the designer's namespace and class name inside LandaNex.dll, or the host
            // cannot create the editor.
            designerFullyQualifiedClassName = "IBM.Data.Tools.GUI.Designers.Table.TableDesigner";
        }
    }
}
