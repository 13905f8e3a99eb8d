using System.ComponentModel;

namespace IBM.Data.Tools.Property
{
	/// <summary>
	/// The properties of the primary key of a table.
	/// </summary>
	public class PrimaryKeyProperties : TableKeyProperties
	{
		private bool isUnique = true;

		/// <summary>
		/// Whether the key's values are unique: always, for a primary key.
		/// </summary>
		[Browsable(false)]
		public bool IsUnique
		{
			get { return isUnique; }
			set { isUnique = value; }
		}
	}
}
