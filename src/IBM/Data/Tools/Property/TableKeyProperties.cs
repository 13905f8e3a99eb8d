using System.Collections;
using System.ComponentModel;

using IBM.Data.Tools.Widgets;

namespace IBM.Data.Tools.Property
{
	/// <summary>
	/// The properties of a key of a table as the keys view shows them: a row of its key list
	/// (name and type, the type one of the view's key labels) and the property grid under it.
	/// The key's own values are kept here (Name, Columns), apart from the key they were read from
	/// (ContainedObject), which stays as it is until the view writes the keys into the table.
	/// </summary>
	public class TableKeyProperties : GlobalizedClassAttribute
	{
		private string keyType = "";
		private string name = "";
		private SortedList columns = new SortedList();
		private object containedObject = null;

		[Category("KEY_PROP_CATEGORY")]
		[DisplayName("KEY_PROP_NAME")]
		[Description("KEY_PROP_NAME_DESC")]
		public string Name
		{
			get { return name; }
			set { name = value == null ? "" : value.Trim(); }
		}

		/// <summary>
		/// The kind of key: the keys view's label of primary, unique or foreign keys.
		/// </summary>
		[Category("KEY_PROP_CATEGORY")]
		[DisplayName("KEY_PROP_TYPE")]
		[Description("KEY_PROP_TYPE_DESC")]
		[ReadOnly(true)]
		public string KeyType
		{
			get { return keyType; }
			set { keyType = value == null ? "" : value; }
		}

		/// <summary>
		/// The names of the key's columns, in their order (keys 0, 1, ...).
		/// </summary>
		[Browsable(false)]
		public SortedList Columns
		{
			get { return columns; }
			set { columns = value == null ? new SortedList() : value; }
		}

		[Category("KEY_PROP_CATEGORY")]
		[DisplayName("KEY_PROP_COLUMNS")]
		[Description("KEY_PROP_COLUMNS_DESC")]
		[ReadOnly(true)]
		public string ColumnNames
		{
			get { return Join(columns); }
		}

		/// <summary>
		/// The key the properties were read from (a new one, to be added, for a new key).
		/// </summary>
		[Browsable(false)]
		public object ContainedObject
		{
			get { return containedObject; }
			set { containedObject = value; }
		}

		/// <summary>
		/// The names of a list, separated by ", ".
		/// </summary>
		protected static string Join(SortedList names)
		{
			string text = "";
			if (names == null)
				return text;
			foreach (object value in names.Values)
			{
				IBM.Data.Tools.IBMObjects.Core column = value as IBM.Data.Tools.IBMObjects.Core;
				text += (text.Length > 0 ? ", " : "") + (column != null ? column.Name : System.Convert.ToString(value));
			}
			return text;
		}
	}
}
