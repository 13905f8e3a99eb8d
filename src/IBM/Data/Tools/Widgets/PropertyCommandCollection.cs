using System.Collections;

namespace IBM.Data.Tools.Widgets
{
	/// <summary>
	/// The commands of a property class's properties (PropertyCommand), by name: one command a
	/// name, a later one of the same name taking the place of the earlier.
	/// </summary>
	public class PropertyCommandCollection
	{
		private Hashtable commands = new Hashtable();

		public int Count
		{
			get { return commands.Count; }
		}

		public bool Contains(string name)
		{
			return name != null && commands.ContainsKey(name);
		}

		/// <summary>
		/// The command of that name, or null.
		/// </summary>
		public PropertyCommand this[string name]
		{
			get { return name == null ? null : (PropertyCommand)commands[name]; }
		}

		public void Add(PropertyCommand command)
		{
			if (command != null)
				commands[command.Name] = command;
		}
	}
}
