namespace IBM.Data.Tools.Widgets
{
	/// <summary>
	/// The designers' code generation as the widgets' files name it
	/// (Widgets.IBMVSCodeGenerator.CodeGeneratorMode): the same modes as
	/// IBM.Data.Tools.GUI.Designers.IBMVSCodeGenerator.
	/// </summary>
	public class IBMVSCodeGenerator : IBM.Data.Tools.GUI.Designers.IBMVSCodeGenerator
	{
	}
}
