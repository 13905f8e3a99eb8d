namespace IBM.Data.Tools.IBMObjects
{
	/// <summary>
	/// A parameter of a routine, or a column a routine returns: its name (Name), data type
	/// (DataType, kept as ColumnEntry.dataTypeDescriptor), length, scale, default and comment (ColumnEntry), and
	/// what is to happen to it (ActionFlag).
	/// </summary>
	public class ParameterObject : ColumnEntry, IParameter
	{
		/// <summary>
		/// The name of the data type (INTEGER, VARCHAR, ...).
		/// </summary>
		public string DataType
		{
			get { return dataTypeDescriptor == null ? "" : dataTypeDescriptor.ToString(); }
			set { dataTypeDescriptor = new db2vcmui.nongui.ActionResult(value); }
		}

		/// <summary>
		/// What is to happen to the parameter (an ACTION_FLAG name; the same as ActionFlagName()).
		/// </summary>
		public string ActionFlag
		{
			get { return ActionFlagName(); }
			set { ActionFlagName(value); }
		}

		/// <summary>
		/// The name of the data type (the same as DataType).
		/// </summary>
		public string DataTypeName()
		{
			return DataType;
		}
	}
}
