using System.IO;
using IBM.Data.Tools.Extension.Common;
using IBM.Data.Tools.Utilities.Common;
using Microsoft.VisualStudio.Shell.Interop;

namespace IBM.Data.Tools.GUI.Designers.DataView
{
    /// <summary>
    ///This DataViewDesignerFactory is used to load DataView Designer 
    /// </summary>
    public class DataViewDesignerFactory : IBMVSDesignerFactory
    {
        /// <summary>
        /// This static ID is the same for every factory instance and is set once by the static
        /// constructor.
        /// </summary>
        public static string DataViewDesignerFactoryID;

        public DataViewDesignerFactory()
        {
        }

        /// <summary>
        ///  Get the known factory ID
        /// </summary>
        public override string FactoryID
        {
           get
           { 
              return DataViewDesignerFactoryID;
           }
        }
		/// <summary>
        /// Identifies the Designer to create and load
        /// </summary>
      public override void GetDesignerInfo(out string designerAssemblyName, out string designerFullyQualifiedClassName)
        {
           // The dll and class name where your Designer inherits from IBMVSScriptDesigner
            designerAssemblyName = Path.Combine(ExtensionUtil.ToolsLocation,"LandaNex.dll");
            designerFullyQualifiedClassName = "IBM.Data.Tools.GUI.Designers.DataView.DataViewDesigner";
        }

        static DataViewDesignerFactory()
        {
           // The factory ID is a fixed GUID string; changing it breaks lookup of this factory by
           // its registered identity.
           DataViewDesignerFactoryID="68E2DA2F-D1D4-48f3-9DA5-A4660DBD9B9D" ;
        }
    }
}
