/*
 * Runs a three-statement script in the script view and checks that the final SELECT's rows fill
 * the grid. It then checks that a query on a missing table shows the server's error text.
 */
using System.Data;

using IBM.Data.Tools.GUI.Designers;
using IBM.Data.Tools.Utilities.Common;
using Xunit;

namespace LandaNex.Tests
{
	public class ScriptViewTests
	{
		[Fact]
		public void ExecuteShowsTheRowsOfTheScriptAndTheServerErrorOfABadOne()
		{
			Designers.Run("DROP TABLE IF EXISTS SV1");
			IBMVSDesigner designer = Designers.Launch("ScriptViewDesignerFactory", "script test");
			ScriptViewMain view = (ScriptViewMain)designer.GetView(0);
			CodeView editor = view.GetCodeEditor("ibmvsideCodeEditor1");

			// The lowercase sv1 matches SV1 because unquoted names fold to uppercase, and the grid
			// shows the SELECT's two rows.
			editor.SetText("CREATE TABLE SV1 (ID INTEGER, NAME VARCHAR(20));\nINSERT INTO SV1 VALUES (1,'a'),(2,'b');\nSELECT * FROM sv1;");
			Designers.Click(designer, CNLS.loadString("BUTTON_EXECUTE"));
			DataTable shown = view.GridControlWidget1.DataSource;
			Assert.Equal(2, shown.Rows.Count);
			Assert.Equal("NAME", shown.Columns[1].ColumnName);
			Assert.Equal("b", shown.Rows[1]["NAME"]);
			// The result section is expanded and fits in the view below the editor.
			Assert.True(view.GridControlWidget1.Visible && view.GridControlWidget1.Bottom <= view.ClientSize.Height);

			editor.SetText("SELECT * FROM SV_MISSPELT");
			// The returned text holds both the generic data-view error and the server message
			// naming the table.
			string seen = Designers.Click(designer, CNLS.loadString("BUTTON_EXECUTE"));
			Assert.Contains("SV_MISSPELT", seen);
			Assert.Contains(CNLS.loadString("DATA_VIEW_ERROR"), seen);
			designer.Close();
		}
	}
}
