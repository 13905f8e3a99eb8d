namespace IBM.Data.Tools.IBMObjects
{
	/// <summary>
	/// A SQL script, the input of the script view.
	/// </summary>
	public class ScriptObj : Core
	{
		private string scriptText = "";

		public string ScriptText
		{
			get { return scriptText; }
			set { scriptText = value; }
		}
	}
}
