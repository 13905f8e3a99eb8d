namespace IBM.Data.Tools.db2vcmui.gui
{
	/// <summary>
	/// A schema of the database, as a list of schemas shows it (by its name).
	/// </summary>
	public class SchemaObject
	{
		private string name;

		public SchemaObject(string name)
		{
			this.name = name == null ? "" : name;
		}

		public string Name
		{
			get { return name; }
		}

		public override string ToString()
		{
			return name;
		}
	}
}
