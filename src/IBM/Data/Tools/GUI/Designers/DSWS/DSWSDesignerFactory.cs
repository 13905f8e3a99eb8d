/*
 * Points the designer framework to the assembly and class that implement this designer. The
 * assembly path joins the tools install location from ExtensionUtil with a fixed file name.
 */
using System.IO;
using IBM.Data.Tools.Extension.Common;

namespace IBM.Data.Tools.GUI.Designers.DSWS
{
    public class DSWSDesignerFactory : IBM.Data.Tools.GUI.Designers.IBMVSDesignerFactory
    {
        public DSWSDesignerFactory()
        {
        }
        /// <summary>
        /// The same constant identifier is returned on every call.
        /// </summary>
        public override string FactoryID
        {
            get { return "18A6DB3F-3FEB-46ba-BFD2-CA45F8E862BC"; }
        }
        public override void GetDesignerInfo(out string designerAssemblyName, out string designerFullyQualifiedClassName)
        {
            designerAssemblyName = Path.Combine(ExtensionUtil.ToolsLocation ,"LandaNex.dll");
            // The name is returned as a string only, so nothing here checks that the class exists
            // in that assembly.
            designerFullyQualifiedClassName = "IBM.Data.Tools.GUI.Designers.ServerManagement.DataWebSvceDesigner";

        }
    }
}
