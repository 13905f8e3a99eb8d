/*
 * Drives the OLE DB table-function designer end to end against a live connection. It names the
 * function, tests a failing and then a working connection string, maps two columns of a source
 * table, shows and deploys the script, and reads the function's rows back through SQL. Query runs
 * each check with NoCommit and fails on any error text, and Rows flattens a table into one string
 * for exact comparison. The steps must run in this order because each view reads what the previous
 * one set.
 */
using System.Collections;
using System.Data;

using IBM.Data.Tools.GUI.Designers;
using IBM.Data.Tools.GUI.Designers.Oledb;
using IBM.Data.Tools.Provider.Common;
using IBM.Data.Tools.Utilities.Common;
using IBM.Data.Tools.Widgets;
using Xunit;

namespace LandaNex.Tests
{
	public class OLEDBTests
	{
		/// <summary>
		/// Runs the SQL without committing and returns the first table of the first result. An
		/// empty error string is required, so any server message fails the test before the cast.
		/// </summary>
		private static DataTable Query(string sql)
		{
			string error;
			ArrayList results = Designers.Connection().VsConnInst.ExecuteScript(sql, VSTransactionOption.NoCommit, out error);
			Assert.Equal("", error);
			return ((DataSet)results[0]).Tables[0];
		}

		/// <summary>
		/// Joins each row's values with spaces and ends every row with a semicolon, so the column
		/// row (ID, INTEGER) becomes "ID INTEGER;". An empty table gives an empty string.
		/// </summary>
		internal static string Rows(DataTable table)
		{
			string text = "";
			foreach (DataRow row in table.Rows)
				text += string.Join(" ", row.ItemArray) + ";";
			return text;
		}

		[Fact]
		public void ATableFunctionOfAnOleDbTableReturnsTheRowsOfTheColumnsMapped()
		{
			// IF EXISTS lets the first run pass when no earlier function is left over.
			Designers.Run("DROP FUNCTION IF EXISTS OLEDBT1");
			IBMVSDesigner designer = Designers.Launch("OLEDBTableFunctionDesignerFactory", "");
			OLEDBFunctionView function = (OLEDBFunctionView)designer.GetView(0);
			((FunctionNameWidget)function.Controls.Find("FunctionNameWidget1", true)[0]).ObjectName = "OLEDBT1";
			function.ProviderWidget.txtSpecOLEDBCS.Text = "Provider=X;Data Source=OTHER";
			// The text that Answering returns for the click must start with the general error
			// before the working connection string is tried.
			Assert.StartsWith(CNLS.loadString("DB2_GENERAL_ERROR") + ":", Designers.Answering(() => function.ProviderWidget.btnTestOLEDBConn.PerformClick()));
			function.ProviderWidget.txtSpecOLEDBCS.Text = "Data Source=SAMPLE";
			Assert.StartsWith(CNLS.loadString("OLEDB_FN_CONN_SUCCESS") + ":", Designers.Answering(() => function.ProviderWidget.btnTestOLEDBConn.PerformClick()));

			Designers.Click(designer, CNLS.loadString("OLEDB_FN_DATA_VIEW"));
			OLEDBDataView data = (OLEDBDataView)designer.GetView(1);
			data.sourceDataWidget.comboTblName.SelectedItem = "DB2INST1.EMP";
			// The available grid lists each source column with its type, and the sample grid holds
			// the table's four rows.
			Assert.Equal("ID INTEGER;NAME VARCHAR(40);DEPT CHARACTER(3);SALARY DECIMAL(9,2);", Rows(data.columnsSelectorWidget.gridAvailableColumns.DataSource));
			Assert.Equal(4, data.sampleDataWidget.gridSampleData.DataSource.Rows.Count);
			// Row 1 is forwarded twice, and the script below expects ID then NAME, so each forward
			// leaves the next column at row 1.
			for (int i = 0; i < 2; i++)
			{
				data.columnsSelectorWidget.gridAvailableColumns.Row = 1;
				data.columnsSelectorWidget.btnForward.PerformClick();
			}

			// The EXTERNAL NAME puts the source table and the connection string between '!' marks.
			Assert.Contains("CREATE FUNCTION DB2INST1.OLEDBT1 ()\n\tRETURNS TABLE (ID INTEGER, NAME VARCHAR(40))\n\tLANGUAGE OLEDB\n\tEXTERNAL NAME '!DB2INST1.EMP!Data Source=SAMPLE'",
				Designers.Click(designer, CNLS.loadString("TOOLBAR_SHOW_SCRIPT_CMD")));
			Designers.Click(designer, CNLS.loadString("TOOLBAR_EXECUTE_SCRIPT_CMD"));
			Assert.Equal("10 Haas;20 Thompson;30 Kwan;50 Geyer;", Rows(Query("SELECT * FROM TABLE(OLEDBT1()) AS T ORDER BY ID")));
			// The sample grid reads from its own function, and its unqualified name is kept so the
			// check after Close can confirm that closing removed it from the catalog.
			string sample = data.sampleDataWidget.fnName.Substring("DB2INST1.".Length);
			designer.Close();
			Assert.Equal(0, Query("SELECT FUNCNAME FROM SYSCAT.FUNCTIONS WHERE FUNCNAME = '" + sample + "'").Rows.Count);
			Designers.Run("DROP FUNCTION OLEDBT1");
		}
	}
}
