/*
 * Reports a fixed factory identifier and tells the inherited designer-factory logic which designer
 * to load, as an assembly file path in the tools folder plus a fully qualified class name.
 */
using System.Windows.Forms;
using IBM.Data.Tools;
using VSDesignSurface;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.IO;
using System.Resources;
using System.Runtime.Serialization.Formatters.Binary;
using IBM.Data.Tools.DbModel;
using IBM.Data.Tools.DbModel.DbObjects;
using IBM.Data.Tools.GUI.Overview;
using IBM.Data.Tools.VSDgnrIntegration;
using Microsoft.VisualStudio.TextManager.Interop;
using Microsoft.VisualStudio;
using IBM.Data.Tools.Editors;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio.Shell;
using IBM.Data.Tools.Misc;
using IBM.Data.Tools.Extension.Common;

namespace IBM.Data.Tools.GUI.Designers.Function
{
    /// <summary>
    /// Factory for function designers
    /// </summary>
    public class FunctionDesignerFactory : IBMVSDesignerFactory
    {
        /// <summary>
        /// Factory ID
        /// </summary>
        public override string FactoryID
        {
            get 
            {
                // The same constant string is returned on every call, so the identifier this
                // factory reports never varies at run time.
                return "B6C55FCB-23E8-4a26-9B7E-C65459C0DE91";                
            }
        }
        /// <summary>
        /// Get the designer information
        /// </summary>
        public override void GetDesignerInfo(out string designerAssemblyName, out string designerFullyQualifiedClassName)
        {
            // Path.Combine joins the tools folder with the file name, so the designer assembly is
            // expected to sit in that folder.
            designerAssemblyName = System.IO.Path.Combine(ExtensionUtil.ToolsLocation, "LandaNex.dll");
            // The two out values are returned together, so this class name must name a type inside
            // the assembly given above.
            designerFullyQualifiedClassName = "IBM.Data.Tools.GUI.Designers.Function.FunctionDesigner";
        }

    }
}
