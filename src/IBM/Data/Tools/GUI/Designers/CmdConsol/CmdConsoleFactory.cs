/*
 * Supplies the IBMVSDesignerFactory base class with the command console designer's identity and
 * location. It gives a factory ID string that matches the class's Guid attribute. Through
 * GetDesignerInfo it gives the designer's assembly path and full class name. The class keeps no
 * instance state, and both results come from fixed strings plus ExtensionUtil.ToolsLocation.
 */
using System;
using System.Runtime.InteropServices;
using Microsoft.VisualStudio.TextManager.Interop;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio;
using EnvDTE;
using System.Security.Permissions;
using System.ComponentModel.Design;
using System.ComponentModel;
using IBM.Data.Tools.Extension.Common.EntityConverter;
using IBM.Data.Tools.Extension.Common;
using IBM.Data.DB2.Design;
using IBMDbExts = IBM.Data.Tools.GUI.Designers.DBExtenders;
using System.IO;
using IBM.Data.Tools.GUI.Designers.DBExtenders;
using IBM.Data.Tools.GUI.Designers.Common.Boiler;
using IBM.Data.Tools.GUI.Designers.Common.WindowsDesigner;
using IBM.Data.Tools.GUI.Designers.Common.Resources;
using IBM.Data.OpenDB.Tools.Management;
using System.Data.Common;
using IBM.Data.Tools.GUI.Designers.View;
using IBM.Data.Tools.GUI.Designers.View.ConnectionView;
using IBM.Data.Tools.GUI.Designers.Common.VSIntegration;
using IBM.Data.Tools.Extension.Common.EntityModel;
using IBM.Data.Tools.GUI.Designers.DBExtenders.Boiler;

namespace IBM.Data.Tools.GUI.Designers.CmdConsol
{
	/// <summary>
	/// Factory for CmdConsole Designer
	/// </summary>
	
	#region CmdConsoleFactory class definition
	[	Guid("f25ff209-14e3-468a-98fb-c1f4dc64ab5c")
	]
	public class CmdConsoleFactory : IBMVSDesignerFactory
	{
		#region Public members
		/// <summary>
		/// Holds the same GUID as the Guid attribute above, only in upper case, so a change to one
		/// should be mirrored in the other.
		/// </summary>
		public static string CmdConsoleDesignerFactoryID = "F25FF209-14E3-468A-98FB-C1F4DC64AB5C";
		#endregion Public members

		#region Constructor
		public CmdConsoleFactory()
		{
		}
		#endregion Constructor

		#region FactoryID override
		public override string FactoryID
		{
			get
			{
				return CmdConsoleDesignerFactoryID;
			}
		}
		#endregion FactoryID override
		
		#region Get designer info override
		public override void GetDesignerInfo(out string designerAssemblyName, out string designerFullyQualifiedClassName)
		{
			// Path.Combine appends the file name to the tools folder, so the assembly is looked
			// for there.
			designerAssemblyName = System.IO.Path.Combine(ExtensionUtil.ToolsLocation, "LandaNex.dll");
			// This type name must exist in the assembly named above.
			designerFullyQualifiedClassName = "IBM.Data.Tools.GUI.Designers.CmdConsoleDesign.CmdConsoleDesigner";
		}
		#endregion Get designer info override

	}
	#endregion CmdConsoleFactory class definition
}
