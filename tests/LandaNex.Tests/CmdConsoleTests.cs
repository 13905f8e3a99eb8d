/*
 * Types statements after the command console's prompt and clicks Execute. Each check looks at the
 * end of the editor text: the echoed statement, its output, and a fresh "=>" prompt.
 */
using IBM.Data.Tools.GUI.Designers;
using IBM.Data.Tools.Utilities.Common;
using Xunit;

namespace LandaNex.Tests
{
	public class CmdConsoleTests
	{
		/// <summary>
		/// The editor keeps its whole history. The statement is appended after the last prompt, and
		/// the full text is returned.
		/// </summary>
		private static string Enter(IBMVSDesigner console, CodeView editor, string statement)
		{
			editor.SetText(editor.GetText() + statement);
			Designers.Click(console, CNLS.loadString("BUTTON_EXECUTE"));
			return editor.GetText();
		}

		[Fact]
		public void StatementsAfterThePromptShowTheirOutput()
		{
			Designers.Run("DROP TABLE IF EXISTS CC1");
			IBMVSDesigner console = Designers.Launch("CmdConsoleFactory", "console test");
			CodeView editor = ((ScriptCodeEditorView)console.GetView(0)).GetCodeEditor("ibmvsideCodeEditor1");
			Assert.Equal("=>", editor.GetText());

			Assert.EndsWith("=>CREATE TABLE CC1 (ID INTEGER, NAME VARCHAR(8))\n" + CNLS.loadString("MSG_COMMAND_SUCCESS") + "\n=>",
				Enter(console, editor, "CREATE TABLE CC1 (ID INTEGER, NAME VARCHAR(8))"));
			Enter(console, editor, "INSERT INTO CC1 VALUES (1, 'a'), (22, 'bcd')");
			string rows = CNLS.loadString("MSG_COMMAND_SELECT", new string[] { "2" });
			// Columns are separated by tabs, and values are padded to the column's widest value,
			// as "1 " is beside "22".
			Assert.EndsWith("=>SELECT * FROM CC1\nID\tNAME\t\n1 \ta   \t\n22\tbcd \t\n" + rows + "\n=>",
				Enter(console, editor, "SELECT * FROM CC1"));

			string error = Enter(console, editor, "SELECT * FROM CC_MISSING");
			Assert.EndsWith("=>SELECT * FROM CC_MISSING\nrelation \"CC_MISSING\" does not exist SQLSTATE=42P01\n=>", error);
			console.Close();
		}
	}
}
