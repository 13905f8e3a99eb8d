using System.ComponentModel;

using IBM.Data.Tools.DataType.Common;
using IBM.Data.Tools.IBMObjects;
using IBM.Data.Tools.Utilities.Common;

namespace IBM.Data.Tools.Property
{
	/// <summary>
	/// The properties of a parameter of a procedure: its name, mode (IN, OUT or INOUT), data type,
	/// length, scale and comment. A new one is an IN parameter of type INTEGER, PARMn.
	/// </summary>
	public class SPParamProperties : UIPropertyClass
	{
		private ParameterObject2 parameter = new ParameterObject2(null, null);

		[Browsable(false)]
		public override IParameter ContainedObject
		{
			get { return parameter; }
			set
			{
				ParameterObject2 given = value as ParameterObject2;
				if (given != null)
					parameter = (ParameterObject2)given.Clone();
			}
		}

		[Category("SPPARAM_PROP_CATEGORY")]
		[DisplayName("TABCOL_PROP_NAME")]
		[Description("SPPARAM_PROP_NAME_DESC")]
		public string Name
		{
			get { return parameter.Name; }
			set { parameter.Name = SQLIdentifierFormatter.FormatUserIdentifier(value); }
		}

		[Category("SPPARAM_PROP_CATEGORY")]
		[DisplayName("SPPARAM_PROP_MODE")]
		[Description("SPPARAM_PROP_MODE_DESC")]
		[TypeConverter(typeof(ModeConverter))]
		public string Mode
		{
			get { return parameter.Mode; }
			set { parameter.Mode = value; }
		}

		/// <summary>
		/// The name of the parameter's data type; a new type takes its default length and scale.
		/// </summary>
		[Category("SPPARAM_PROP_CATEGORY")]
		[DisplayName("TABCOL_PROP_DATATYPE")]
		[Description("TABCOL_PROP_DATATYPE_DESC")]
		[TypeConverter(typeof(TableColumnProperties.ColumnTypeConverter))]
		public override string DataType
		{
			get { return parameter.DataType; }
			set
			{
				string typeName = value == null ? "" : value.Trim().ToUpperInvariant();
				if (typeName == parameter.DataType)
					return;
				parameter.DataType = typeName;
				parameter.Length = VSColumnTypes.DefaultLength(typeName);
				parameter.Scale = 0;
			}
		}

		[Category("SPPARAM_PROP_CATEGORY")]
		[DisplayName("TABCOL_PROP_LENGTH")]
		[Description("TABCOL_PROP_LENGTH_DESC")]
		public int Length
		{
			get { return parameter.Length; }
			set { parameter.Length = value; }
		}

		[Category("SPPARAM_PROP_CATEGORY")]
		[DisplayName("TABCOL_PROP_SCALE")]
		[Description("TABCOL_PROP_SCALE_DESC")]
		public int Scale
		{
			get { return parameter.Scale; }
			set { parameter.Scale = value; }
		}

		[Category("SPPARAM_PROP_CATEGORY")]
		[DisplayName("TABCOL_PROP_COMMENT")]
		[Description("SPPARAM_PROP_COMMENT_DESC")]
		public string Comment
		{
			get { return parameter.Comment; }
			set { parameter.Comment = value; }
		}

		/// <summary>
		/// Length is read-only for a type without a length, Scale for one without a scale.
		/// </summary>
		protected override bool IsPropertyReadOnly(string propertyName)
		{
			if (propertyName == "Length")
				return !VSColumnTypes.HasLength(DataType);
			if (propertyName == "Scale")
				return !VSColumnTypes.HasScale(DataType);
			return false;
		}

		/// <summary>
		/// Offers the modes of a parameter.
		/// </summary>
		public class ModeConverter : StringConverter
		{
			public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
			{
				return true;
			}

			public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
			{
				return true;
			}

			public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
			{
				return new StandardValuesCollection(new string[] { "IN", "OUT", "INOUT" });
			}
		}
	}
}
