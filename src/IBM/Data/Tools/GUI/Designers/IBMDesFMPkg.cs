using System;
using System.ComponentModel.Design;

namespace IBM.Data.Tools.GUI.Designers
{
	/// <summary>
	/// The designers' package in the IDE: the services the IDE offers them (its debugger, its
	/// debug environment, ...), by type. The IDE hands its services in (AddService); a service it
	/// does not have is null.
	/// </summary>
	public class IBMDesFMPkg : ServiceContainer
	{
		private static IBMDesFMPkg instance = new IBMDesFMPkg();

		public static IBMDesFMPkg Instance
		{
			get { return instance; }
		}
	}
}
