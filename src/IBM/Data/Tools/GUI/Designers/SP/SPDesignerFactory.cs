using System;

namespace IBM.Data.Tools.GUI.Designers.SP
{
	/// <summary>
	/// Factory for the stored procedure designer
	/// </summary>
	public class SPDesignerFactory : IBMVSDesignerFactory
	{
		/// <summary>
		/// SPDesignerFactory
		/// </summary>
		public static String SPDesignerFactoryID = "D7C2005F-5BD7-4d2d-9186-225EB75A5132";

		/// <summary>
		/// SPDesignerFactory
		/// </summary>
		public SPDesignerFactory() { }

		/// <summary>
		/// Gets the factory ID.
		/// </summary>
		/// <value>The factory ID.</value>
		public override String FactoryID
		{
			get
			{
				// Returns the shared static ID so the factory and any lookup by the static field
				// agree.
				return SPDesignerFactory.SPDesignerFactoryID;
			}
		}

		/// <summary>
		/// Request for Package LandaNex Location
		/// </summary>
		/// <param name="designerAssemblyName"></param>
		/// <param name="designerFullyQualifiedClassName"></param>
		public override void GetDesignerInfo(out String designerAssemblyName, out String designerFullyQualifiedClassName)
		{
			// The designer assembly is resolved under the tools install location, so the DLL must
			// ship there.
			designerAssemblyName = System.IO.Path.Combine(
				IBM.Data.Tools.Extension.Common.ExtensionUtil.ToolsLocation,"LandaNex.dll");
			// The class is named as a string, not via typeof, so renaming or moving SPDesigner
			// will not be caught at compile time.
			designerFullyQualifiedClassName = "IBM.Data.Tools.GUI.Designers.SP.SPDesigner";
		}
	}
}
