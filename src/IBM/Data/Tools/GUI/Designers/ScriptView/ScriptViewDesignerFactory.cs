/*
 * Reports the script view designer's factory identity and names the assembly file and class to
 * load for it, building the assembly path from the tools install location.
 */
using Microsoft.VisualStudio.Shell.Interop;
using IBM.Data.Tools.GUI.PropertyViews;

using IBM.Db2.Tools.Design;

namespace IBM.Data.Tools.GUI.Designers.ScriptView
{	
	// 
	//  This Factory Method creates the actual designers from the factory.
	//  
	public class ScriptViewDesignerFactory : IBMVSDesignerFactory
	{
        /// <summary>
        /// FactoryID reads this field on every call.
        /// </summary>
        public static string ScriptViewDesignerFactoryID = "5046E7F5-3C2E-4a2c-AB1A-ACB2B2B77D70";
		public ScriptViewDesignerFactory( )
        {
		}
		#region IVsDesignerFactory Members
		
		public override string FactoryID
		{
			get { return ScriptViewDesignerFactoryID;}
		}

        public override void GetDesignerInfo(out string designerAssemblyName, out string designerFullyQualifiedClassName)
        {
            // Path.Combine throws ArgumentNullException if ToolsLocation is null.
            designerAssemblyName = System.IO.Path.Combine(IBM.Data.Tools.Extension.Common.ExtensionUtil.ToolsLocation, "LandaNex.dll");
            // A plain string, so renaming the designer class needs a matching edit here.
            designerFullyQualifiedClassName = "IBM.Data.Tools.GUI.Designers.ScriptView.ScriptViewDesigner";
        }
        
		#endregion
	}
}
