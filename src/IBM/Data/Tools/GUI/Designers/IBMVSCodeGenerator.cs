namespace IBM.Data.Tools.GUI.Designers
{
	/// <summary>
	/// Code generation of the designers: the mode a widget, view or designer works in.
	/// </summary>
	public class IBMVSCodeGenerator
	{
		public enum CodeGeneratorMode
		{
			CONTROLLER, EXPRESSIONS, Create, Alter, CreateMode, EditMode, RuntimeMode, EXISTING
		}
	}
}
