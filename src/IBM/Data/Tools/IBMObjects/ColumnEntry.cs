using IBM.Data.Tools.db2vcmui.nongui;

namespace IBM.Data.Tools.IBMObjects
{
	/// <summary>
	/// What a column of a table has besides its name, type and nullability (ColumnObject): the
	/// length (or precision) and scale of its type, its default value as DB2 writes it in a
	/// DEFAULT clause ("" for none), its comment, the name it has on the server ("" for a column
	/// not made yet) and what is to happen to it (ActionFlagName(): an ACTION_FLAG name).
	/// </summary>
	public class ColumnEntry : Core
	{
		private int length = 0;
		private int scale = 0;
		private string defaultValue = "";
		private string comment = "";
		private string serverName = "";
		private string actionFlag = SchemaObject2.ACTION_FLAG.ACTION_NONE.ToString();

		/// <summary>
		/// The data type of a parameter or of a column a routine returns.
		/// </summary>
		public ActionResult dataTypeDescriptor;

		/// <summary>
		/// The length of a string or LOB type, the precision of DECIMAL; 0 where the type has none.
		/// </summary>
		public int Length
		{
			get { return length; }
			set { length = value < 0 ? 0 : value; }
		}

		/// <summary>
		/// The scale of DECIMAL; 0 for other types.
		/// </summary>
		public int Scale
		{
			get { return scale; }
			set { scale = value < 0 ? 0 : value; }
		}

		/// <summary>
		/// The default value as a DEFAULT clause writes it ('text', 12, CURRENT DATE); "" for none.
		/// </summary>
		public string DefaultValue
		{
			get { return defaultValue; }
			set { defaultValue = value == null ? "" : value.Trim(); }
		}

		public string Comment
		{
			get { return comment; }
			set { comment = value == null ? "" : value; }
		}

		/// <summary>
		/// The name the column has on the server; "" for a column that is not made yet.
		/// </summary>
		public string ServerName
		{
			get { return serverName; }
			set { serverName = value == null ? "" : value; }
		}

		/// <summary>
		/// What is to happen to the column (an ACTION_FLAG name: ACTION_NONE, ACTION_ADD, ...).
		/// </summary>
		public string ActionFlagName()
		{
			return actionFlag;
		}

		public void ActionFlagName(string flag)
		{
			actionFlag = flag == null ? SchemaObject2.ACTION_FLAG.ACTION_NONE.ToString() : flag;
		}

		/// <summary>
		/// Gives it the data type of a descriptor.
		/// </summary>
		public void SetDataTypeDescriptor(ActionResult type)
		{
			dataTypeDescriptor = type;
		}

		/// <summary>
		/// Sets the length (see Length).
		/// </summary>
		public void SetLength(int length)
		{
			Length = length;
		}

		/// <summary>
		/// Sets the default value (see DefaultValue).
		/// </summary>
		public void SetDefaultValue(string value)
		{
			DefaultValue = value;
		}
	}
}
