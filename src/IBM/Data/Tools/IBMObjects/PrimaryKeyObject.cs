using IBM.Data.Tools.Property;

namespace IBM.Data.Tools.IBMObjects
{
	/// <summary>
	/// The primary key of a table: a unique key whose columns take no nulls.
	/// </summary>
	public class PrimaryKeyObject : KeyDefinition, IPrimaryKey
	{
		/// <summary>
		/// Properties for a new primary key: their key is a copy of this one, to be added.
		/// </summary>
		public override object GetPropertyClass()
		{
			PrimaryKeyProperties properties = new PrimaryKeyProperties();
			properties.ContainedObject = NewKey();
			return properties;
		}
	}
}
