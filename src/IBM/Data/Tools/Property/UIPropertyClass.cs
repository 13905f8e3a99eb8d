using System.ComponentModel;

using IBM.Data.Tools.IBMObjects;
using IBM.Data.Tools.Widgets;

namespace IBM.Data.Tools.Property
{
	/// <summary>
	/// The properties of a parameter of a routine as a grid row and a property grid show them:
	/// they edit a copy of the parameter they are given (ContainedObject).
	/// </summary>
	public abstract class UIPropertyClass : GlobalizedClassAttribute
	{
		[Browsable(false)]
		public abstract IParameter ContainedObject { get; set; }

		/// <summary>
		/// The name of the parameter's data type.
		/// </summary>
		public abstract string DataType { get; set; }
	}
}
