namespace IBM.Data.Tools.GUI.Designers
{
	/// <summary>
	/// Where views hear that an object they show was changed by a script.
	/// </summary>
	public class ObjectEventHub
	{
		public delegate void ObjectChangedHandler(object sender, IBMVSScriptEventArgs e);

		private static event ObjectChangedHandler ObjectChanged;

		public static void AddObjectChangedHandler(ObjectChangedHandler handler)
		{
			ObjectChanged += handler;
		}
	}
}
