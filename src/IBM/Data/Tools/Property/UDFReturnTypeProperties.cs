using System.ComponentModel;

using IBM.Data.Tools.IBMObjects;

namespace IBM.Data.Tools.Property
{
	/// <summary>
	/// The properties of what a function returns: its return type (a scalar function), or one of
	/// the columns it returns (a table function), with the precision and units of its type. It
	/// has no mode.
	/// </summary>
	public class UDFReturnTypeProperties : SPParamProperties
	{
		[Browsable(false)]
		public new string Mode
		{
			get { return base.Mode; }
			set { base.Mode = value; }
		}

		[Browsable(false)]
		public int Precision
		{
			get { return ((ParameterObject2)ContainedObject).Precision; }
			set { ((ParameterObject2)ContainedObject).Precision = value; }
		}

		[Browsable(false)]
		public string Units
		{
			get { return ((ParameterObject2)ContainedObject).Units; }
			set { ((ParameterObject2)ContainedObject).Units = value; }
		}
	}
}
