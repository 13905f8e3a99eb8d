namespace IBM.Data.Tools.Widgets
{
	/// <summary>
	/// What a view says about one property of a property class while it shows it (its
	/// PropertyCommands): whether the property can be edited now. A command names its property
	/// by the property's own name (Owner) or by the text the property grid shows for it.
	/// </summary>
	public class PropertyCommand
	{
		private string name;
		private bool readOnly;
		private bool initiallyReadOnly;

		/// <param name="name">the property's name, or the text the grid shows for it</param>
		/// <param name="readOnly">whether the property can't be edited now</param>
		/// <param name="initiallyReadOnly">the state the command was made with</param>
		public PropertyCommand(string name, bool readOnly, bool initiallyReadOnly)
		{
			this.name = name == null ? "" : name;
			this.readOnly = readOnly;
			this.initiallyReadOnly = initiallyReadOnly;
		}

		public string Name
		{
			get { return name; }
		}

		public bool ReadOnly
		{
			get { return readOnly; }
			set { readOnly = value; }
		}
	}
}
