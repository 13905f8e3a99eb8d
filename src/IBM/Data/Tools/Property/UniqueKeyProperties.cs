using System.ComponentModel;

namespace IBM.Data.Tools.Property
{
	/// <summary>
	/// The properties of a unique key of a table.
	/// </summary>
	public class UniqueKeyProperties : TableKeyProperties
	{
		private bool isUnique = true;

		/// <summary>
		/// Whether the key's values are unique: always, for a unique key.
		/// </summary>
		[Browsable(false)]
		public bool IsUnique
		{
			get { return isUnique; }
			set { isUnique = value; }
		}
	}
}
