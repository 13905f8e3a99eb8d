using IBM.Data.Tools.Property;

namespace IBM.Data.Tools.IBMObjects
{
	/// <summary>
	/// A unique key of a table: its name and its columns (ListOfColumns, ColumnObject by
	/// position 0, 1, ...). Its action flag says whether it is on the server (ACTION_NONE), to be
	/// added (ACTION_ADD) or to be dropped (ACTION_DELETE).
	/// </summary>
	public class KeyDefinition : TableWithColumns, IUniqueKey
	{
		/// <summary>
		/// Properties for a new unique key: their key is a copy of this one, to be added.
		/// </summary>
		public override object GetPropertyClass()
		{
			UniqueKeyProperties properties = new UniqueKeyProperties();
			properties.ContainedObject = NewKey();
			return properties;
		}

		/// <summary>
		/// A copy with no columns, to be added.
		/// </summary>
		protected KeyDefinition NewKey()
		{
			KeyDefinition key = (KeyDefinition)Clone();
			key.ListOfColumns = null;
			key.SetActionFlag(ACTION_FLAG.ACTION_ADD.ToString());
			return key;
		}
	}
}
