/*
 * Drives the SQL view designer through one view's life: running its query, checking syntax,
 * deploying with a comment, reopening to clear the comment, and dropping the view. Scalar returns
 * the first value of a query, or null when there is no row or the value is NULL. That lets a
 * removed comment or a dropped view be asserted with Assert.Null.
 */
using System.Data;
using System.Windows.Forms;

using IBM.Data.Tools.GUI.Designers;
using IBM.Data.Tools.GUI.Designers.SQLView;
using IBM.Data.Tools.IBMObjects;
using IBM.Data.Tools.Provider.Common;
using IBM.Data.Tools.Utilities.Common;
using IBM.Data.Tools.Widgets;
using Xunit;

namespace LandaNex.Tests
{
	public class SQLViewTests
	{
		private static object Scalar(string sql)
		{
			string error;
			DataSet result = (DataSet)Designers.Connection().VsConnInst.ExecuteScript(sql, VSTransactionOption.NoCommit, out error)[0];
			return result.Tables[0].Rows.Count == 0 || result.Tables[0].Rows[0].IsNull(0) ? null : result.Tables[0].Rows[0][0];
		}

		[Fact]
		public void NewViewRunsChecksAndDeploysThenAlterAndDrop()
		{
			Designers.Run("DROP VIEW IF EXISTS SVV1");
			Designers.Run("DROP TABLE IF EXISTS SVT1");
			Designers.Run("CREATE TABLE SVT1 (ID INTEGER, NAME VARCHAR(20))");
			Designers.Run("INSERT INTO SVT1 VALUES (1, 'a'), (2, 'b'), (3, 'c')");

			IBMVSDesigner designer = Designers.Launch("SQLViewDesignerFactory", "");
			SQLViewMainView view = (SQLViewMainView)designer.GetView(0);
			view.ObjectHeader.ObjectName = "SVV1";
			view.ObjectHeader.ObjectComment = "the view's rows";
			// Execute runs the query itself, so the grid shows the 2 of the 3 inserted rows that
			// have ID > 1.
			view.SQL = "SELECT ID, NAME FROM SVT1 WHERE ID > 1";
			Designers.Click(designer, CNLS.loadString("BUTTON_EXECUTE"));
			GridControlWidget grid = (GridControlWidget)view.Controls.Find("gridControlWidget1", true)[0];
			Assert.Equal(2, grid.DataSource.Rows.Count);

			// An incomplete WHERE fails the syntax check, and the valid query then passes it.
			view.SQL = "SELECT ID FROM SVT1 WHERE";
			Assert.Contains(CNLS.loadString("MSG_PASS_SYNTAX2"), Designers.Click(designer, CNLS.loadString("BUTTON_CHECK_SYNTAX")));
			view.SQL = "SELECT ID, NAME FROM SVT1 WHERE ID > 1";
			Assert.Contains(CNLS.loadString("SQL_VALIDATION_SUCCESS_TITLE"), Designers.Click(designer, CNLS.loadString("BUTTON_CHECK_SYNTAX")));

			// Line breaks are flattened so the script can be compared as one line. The apostrophe
			// in the comment is doubled inside the SQL literal.
			string script = Designers.Click(designer, CNLS.loadString("TOOLBAR_SHOW_SCRIPT_CMD"));
			Assert.Contains("CREATE VIEW DB2INST1.SVV1 AS SELECT ID, NAME FROM SVT1 WHERE ID > 1 ; COMMENT ON TABLE DB2INST1.SVV1 IS 'the view''s rows'",
				script.Replace("\r", "").Replace("\n", " "));
			Designers.Click(designer, CNLS.loadString("TOOLBAR_EXECUTE_SCRIPT_CMD"));
			Assert.Equal("the view's rows", Scalar("SELECT REMARKS FROM SYSCAT.TABLES WHERE TABNAME = 'SVV1'"));
			designer.Close();

			// Opening by the lowercase name loads the stored view together with its schema.
			designer = Designers.Launch("SQLViewDesignerFactory", "svv1");
			view = (SQLViewMainView)designer.GetView(0);
			Assert.Equal("SVV1", view.ObjectHeader.ObjectName);
			Assert.Equal("DB2INST1", view.ObjectHeader.ObjectSchema);
			Assert.Contains("WHERE", view.SQL.ToUpper());
			// Clearing the comment and executing leaves REMARKS NULL.
			view.ObjectHeader.ObjectComment = "";
			Designers.Click(designer, CNLS.loadString("TOOLBAR_EXECUTE_SCRIPT_CMD"));
			Assert.Null(Scalar("SELECT REMARKS FROM SYSCAT.TABLES WHERE TABNAME = 'SVV1'"));

			// The drop button removes the view from the catalog, so Scalar finds no row.
			Designers.Click(designer, CNLS.loadString("TOOLBAR_DROP_CMD"));
			Assert.Null(Scalar("SELECT VIEWNAME FROM SYSCAT.VIEWS WHERE VIEWNAME = 'SVV1'"));
		}
	}
}
