using System.Collections;
using System.Data;
using System.IO;
using System.Windows.Forms;

using IBM.Data.Tools.GUI.Designers;
using IBM.Data.Tools.GUI.Designers.DataView;
using IBM.Data.Tools.GUI.Designers.Function;
using IBM.Data.Tools.GUI.Designers.Oledb;
using IBM.Data.Tools.GUI.Designers.SP;
using IBM.Data.Tools.IBMObjects;
using IBM.Data.Tools.Property;
using IBM.Data.Tools.Provider.Common;
using IBM.Data.Tools.Utilities.Common;
using IBM.Data.Tools.Widgets;
using Xunit;

namespace LandaNex.Tests
{
	public class FunctionTests
	{
		private static DataTable Query(string sql)
		{
			string error;
			ArrayList results = Designers.Connection().VsConnInst.ExecuteScript(sql, VSTransactionOption.NoCommit, out error);
			Assert.Equal("", error);
			return ((DataSet)results[0]).Tables[0];
		}

		private static FunctionNameWidget Identification(IBMVSDesigner designer)
		{
			return (FunctionNameWidget)designer.GetView(0).Controls.Find("FunctionNameWidget1", true)[0];
		}

		/// <summary>
		/// Grid rows start at 1, and each row's UserData holds its properties object.
		/// </summary>
		private static SPParamProperties Row(SPParamGridWidget grid, int row)
		{
			return (SPParamProperties)grid.gridColumns.UserData(row);
		}

		[Fact]
		public void NewScalarFunctionDeploysThenOpensChangesRunsInTheDataViewAndDrops()
		{
			Designers.Run("DROP FUNCTION IF EXISTS FT1");
			IBMVSDesigner designer = Designers.Launch("FunctionDesignerFactory", "");
			FunctionMainView view = (FunctionMainView)designer.GetView(0);
			Identification(designer).ObjectName = "FT1";
			Identification(designer).ObjectComment = "doubles X";
			((Button)view.ParametersSection.CollapseExpandButton).PerformClick();
			view.ParametersSection.paramGridWidget.btnAdd.PerformClick();
			// Row 1 is the parameter just added. Its name is typed in lower case and shows in the
			// script as X.
			Row(view.ParametersSection.paramGridWidget, 1).Name = "x";
			// A new function returns BIGINT until this is changed.
			Assert.Equal("BIGINT", Row(view.ReturnTypeSection.returnTypeGridWidget1, 1).DataType);
			Row(view.ReturnTypeSection.returnTypeGridWidget1, 1).DataType = "INTEGER";
			view.GetCodeEditor("ibmvsideCodeEditor1").SetText("RETURN X * 2");

			// Click returns the texts of the message boxes and output lines the command produced,
			// and the script is among them.
			string script = Designers.Click(designer, CNLS.loadString("TOOLBAR_SHOW_SCRIPT_CMD"));
			Assert.Contains("CREATE FUNCTION DB2INST1.FT1 (X INTEGER)\n\tRETURNS INTEGER\n\tLANGUAGE SQL\nRETURN X * 2", script);
			Assert.Contains("COMMENT ON FUNCTION DB2INST1.FT1 IS 'doubles X'", script);
			Designers.Click(designer, CNLS.loadString("TOOLBAR_EXECUTE_SCRIPT_CMD"));
			// This is 21 doubled, and it comes back as an integer.
			Assert.Equal(42, Query("VALUES FT1(21)").Rows[0][0]);

			// Opening by the lower-case name still finds FT1.
			designer = Designers.Launch("FunctionDesignerFactory", "ft1");
			view = (FunctionMainView)designer.GetView(0);
			Assert.Equal("doubles X", Identification(designer).ObjectComment);
			((Button)view.ParametersSection.CollapseExpandButton).PerformClick();
			Assert.Equal("X", Row(view.ParametersSection.paramGridWidget, 1).Name);
			Assert.Equal("INTEGER", Row(view.ReturnTypeSection.returnTypeGridWidget1, 1).DataType);
			Assert.Equal("RETURN X * 2", view.GetCodeEditor("ibmvsideCodeEditor1").GetText().Trim());
			// Unchanged, it deploys nothing: the privileges it holds stay as the catalog has them.
			Assert.Equal("", ((IBMVSScriptDesigner)designer).GetScript().Trim());
			// Only the body changes here, so the function is replaced in place.
			view.GetCodeEditor("ibmvsideCodeEditor1").SetText("RETURN X * 3");
			Assert.Contains("CREATE OR REPLACE FUNCTION DB2INST1.FT1 (X INTEGER)", Designers.Click(designer, CNLS.loadString("TOOLBAR_EXECUTE_SCRIPT_CMD")));

			designer = Designers.Launch("FunctionDesignerFactory", "FT1");
			// RunRoutine types 21 as the run dialog's first parameter and clicks Run.
			Designers.RunRoutine(() => Designers.Click(designer, CNLS.loadString("cmdidFunctionRun")), "21");
			// The data view designer is found by schema plus specific name. It holds the result,
			// which is 63 because the body now multiplies by 3.
			string key = "DB2INST1." + ((FunctionObject)designer.InputObject).SpecificName;
			DataSet result = (DataSet)IBMVSDesignerManager.FindDesigner(DataViewDesignerFactory.DataViewDesignerFactoryID, key).UserData[0];
			Assert.Equal(63, result.Tables[0].Rows[0][0]);

			Designers.Click(designer, CNLS.loadString("TOOLBAR_DROP_CMD"));
			Assert.Equal(0, Query("SELECT FUNCNAME FROM SYSCAT.FUNCTIONS WHERE FUNCNAME = 'FT1'").Rows.Count);
		}

		/// <summary>
		/// Each return column is written as "NAME TYPE;", for example "ID INTEGER;".
		/// </summary>
		private static string Columns(ReturnTypeGridWidget grid)
		{
			string text = "";
			foreach (ParameterObject2 column in grid.GetParameters().Values)
				text += column.Name + " " + column.TypeText(true, false) + ";";
			return text;
		}

		[Fact]
		public void ATableFunctionTakesTheColumnsOfItsQueryAndReturnsItsRows()
		{
			Designers.Run("DROP FUNCTION IF EXISTS FT2");
			IBMVSDesigner designer = Designers.Launch("FunctionDesignerFactory", "");
			FunctionMainView view = (FunctionMainView)designer.GetView(0);
			Identification(designer).ObjectName = "FT2";
			// Choosing the table output type swaps in a table function template and default
			// columns, which are checked next.
			Identification(designer).ObjectOutputTypeControl.Text = CNLS.loadString("WIS_UDF_OUT_TABLE_TYPE");
			Assert.Contains("F1: BEGIN ATOMIC", view.GetCodeEditor("ibmvsideCodeEditor1").GetText());
			Assert.Equal("NAME VARCHAR(128);CREATOR VARCHAR(128);TYPE CHARACTER(1);CTIME TIMESTAMP;", Columns(view.ReturnTypeSection.returnTypeGridWidget1));

			view.GetCodeEditor("ibmvsideCodeEditor1").SetText("F1: BEGIN ATOMIC\n-- the staff\nRETURN SELECT ID, NAME FROM EMP WHERE SALARY > 40000;\nEND");
			((Button)view.ReturnTypeSection.CollapseExpandButton).PerformClick();
			((Button)view.ReturnTypeSection.returnTypeGridWidget1.Controls.Find("btnDiscover", true)[0]).PerformClick();
			// Discover took these columns from the RETURN query in the body, with EMP's declared
			// types.
			Assert.Equal("ID INTEGER;NAME VARCHAR(40);", Columns(view.ReturnTypeSection.returnTypeGridWidget1));
			Designers.Click(designer, CNLS.loadString("TOOLBAR_EXECUTE_SCRIPT_CMD"));
			Assert.Equal(3, Query("SELECT * FROM TABLE(FT2()) AS T").Rows.Count);
			Designers.Run("DROP FUNCTION FT2");
		}

		/// <summary>
		/// A scalar function built in code: VARCHAR(10) in, VARCHAR(11) out, with specific name
		/// SQL1.
		/// </summary>
		private static FunctionObject Function()
		{
			FunctionObject function = new FunctionObject { Parent = Designers.Connection(), Schema = "DB2INST1", Name = "FT3", SpecificName = "SQL1" };
			function.Body = "RETURN X || 'a'";
			function.Parameters.Add(1, new ParameterObject2("X", "VARCHAR") { Position = 1, Length = 10 });
			function.ReturnColumns.Add(1, new ParameterObject2("", "VARCHAR") { Position = 1, Length = 11 });
			return function;
		}

		[Fact]
		public void FunctionDdlReplacesABodyInPlaceRemakesAChangedSignatureAndRefusesWhatIsUnnamed()
		{
			VSFunc ddl = Designers.Connection().VsConnInst.FuncFolderProvider;
			FunctionObject original = Function();
			Assert.Equal("CREATE FUNCTION DB2INST1.FT3 (X VARCHAR(10))\n\tRETURNS VARCHAR(11)\n\tSPECIFIC DB2INST1.SQL1\n\tLANGUAGE SQL\nRETURN X || 'a'",
				ddl.GetCreateDDL(original));

			FunctionObject commented = (FunctionObject)original.Clone();
			commented.Comment = "adds a";
			// A comment alone changes no DDL. It comes out of GetComments as its own statement.
			Assert.Equal("", ddl.GetAlterDDL(original, commented));
			Assert.Equal("COMMENT ON FUNCTION DB2INST1.FT3 IS 'adds a'", ddl.GetComments(original, commented));

			FunctionObject changed = (FunctionObject)original.Clone();
			changed.Body = "RETURN X || 'b'";
			changed.SpecificName = "";
			// The specific name is blanked, yet the replace keeps the original's SQL1.
			Assert.StartsWith("CREATE OR REPLACE FUNCTION DB2INST1.FT3 (X VARCHAR(10))\n\tRETURNS VARCHAR(11)\n\tSPECIFIC DB2INST1.SQL1", ddl.GetAlterDDL(original, changed));

			FunctionObject table = (FunctionObject)original.Clone();
			table.OutputType = CNLS.loadString("WIS_UDF_OUT_TABLE_TYPE");
			((ParameterObject2)table.ReturnColumns[1]).Name = "Y";
			// A switch to a table function is not done in place. The old function is dropped by
			// its specific name and made again, with "\n@\n" between the statements.
			Assert.StartsWith("DROP SPECIFIC FUNCTION DB2INST1.SQL1\n@\nCREATE FUNCTION DB2INST1.FT3 (X VARCHAR(10))\n\tRETURNS TABLE (Y VARCHAR(11))",
				ddl.GetAlterDDL(original, table));
			Assert.Equal("", ddl.GetComments(original, table));

			((ParameterObject2)table.ReturnColumns[1]).Name = " ";
			// A blank name counts as none. The message names the function and the column's
			// position, 1.
			Assert.Equal(CNLS.loadString("FN_DDL_NO_COLUMN_NAME", new string[] { "FT3", "1" }), Assert.Throws<VSCreateDDLException>(() => ddl.GetCreateDDL(table)).Message);
			table.ReturnColumns.Clear();
			Assert.Equal(CNLS.loadString("FN_DDL_NO_RETURN_TYPE", new string[] { "FT3" }), Assert.Throws<VSCreateDDLException>(() => ddl.GetCreateDDL(table)).Message);
			table.Name = "";
			// With neither a name nor return columns, the name error is the one raised.
			Assert.Equal(CNLS.loadString("FN_DDL_NO_NAME"), Assert.Throws<VSCreateDDLException>(() => ddl.GetCreateDDL(table)).Message);
		}

		[Fact]
		public void TheStandInMakesDb2SqlFunctionsRunsThemAndKeepsTheirDeclaredTypes()
		{
			Designers.Run("DROP FUNCTION IF EXISTS FT4");
			// The ScriptOptions comment makes "@" the statement separator, so the semicolons
			// inside the body do not split the statement.
			Designers.Run("-- <ScriptOptions statementSeparator=\"@\"/>\nCREATE FUNCTION FT4 (D CHAR(3)) RETURNS TABLE (N VARCHAR(40), S DECIMAL(9,2))\n"
				+ "  SPECIFIC FT4SPEC LANGUAGE SQL DETERMINISTIC NO EXTERNAL ACTION READS SQL DATA\n"
				+ "L1: BEGIN ATOMIC\n  -- of one department; comment\n  RETURN SELECT NAME, SALARY FROM EMP WHERE DEPT = D;\nEND L1\n@");
			Assert.Equal("Kwan", Query("SELECT N FROM TABLE(FT4('C01')) AS T").Rows[0][0]);
			// Sorted by ROWTYPE then ORDINAL, the rows are D, then N, then S, so row 2 is S with
			// its length 9 and scale 2.
			DataTable parameters = Query("SELECT ROWTYPE, ORDINAL, PARMNAME, TYPENAME, LENGTH, SCALE FROM SYSCAT.FUNCPARMS WHERE SPECIFICNAME = 'FT4SPEC' ORDER BY ROWTYPE, ORDINAL");
			Assert.Equal(new object[] { "P", 1, "D", "CHAR", 3, 0 }, parameters.Rows[0].ItemArray);
			Assert.Equal(new object[] { "R", 2, "S", "DECIMAL", 9, 2 }, parameters.Rows[2].ItemArray);
			Assert.Equal("T", Query("SELECT TYPE FROM SYSCAT.FUNCTIONS WHERE SPECIFICNAME = 'FT4SPEC'").Rows[0][0]);

			// The function is dropped by its specific name, which takes the function itself away.
			Designers.Run("DROP SPECIFIC FUNCTION FT4SPEC");
			Assert.Equal(0, Query("SELECT FUNCNAME FROM SYSCAT.FUNCTIONS WHERE FUNCNAME = 'FT4'").Rows.Count);
		}

		/// <summary>
		/// OLE DB and web service functions deploy their comment; Get operations lists the
		/// operations of the WSDL read last; a procedure or function dropped and made again
		/// grants the others what they held, and its creator nothing (DB2 gives it EXECUTE).
		/// </summary>
		[Fact]
		public void FunctionsOfOtherSourcesDeployTheirCommentAndRemadeRoutinesGrantOthersOnly()
		{
			foreach (string drop in new[] { "FUNCTION IF EXISTS OLEDBT2", "FUNCTION IF EXISTS WSQ3", "FUNCTION IF EXISTS FT5", "PROCEDURE IF EXISTS SPT5", "ROLE IF EXISTS RTU1" })
				Designers.Run("DROP " + drop);
			IBMVSDesigner designer = Designers.Launch("OLEDBTableFunctionDesignerFactory", "");
			Identification(designer).ObjectName = "OLEDBT2";
			Identification(designer).ObjectComment = "staff";
			((OLEDBFunctionView)designer.GetView(0)).ProviderWidget.txtSpecOLEDBCS.Text = "Data Source=SAMPLE";
			// The data view is opened from the toolbar. The EMP table is picked there, and its
			// first available column is moved to the chosen ones.
			Designers.Click(designer, CNLS.loadString("OLEDB_FN_DATA_VIEW"));
			OLEDBDataView data = (OLEDBDataView)designer.GetView(1);
			data.sourceDataWidget.comboTblName.SelectedItem = "DB2INST1.EMP";
			data.columnsSelectorWidget.gridAvailableColumns.Row = 1;
			data.columnsSelectorWidget.btnForward.PerformClick();
			Designers.Click(designer, CNLS.loadString("TOOLBAR_EXECUTE_SCRIPT_CMD"));
			designer.Close();

			designer = Designers.Launch("WSUDFDesignerFactory", "");
			WSDLWidget service = (WSDLWidget)designer.GetView(0).Controls.Find("wsdlWidget1", true)[0];
			string rates = Path.Combine(Path.GetTempPath(), "wsudfrates.wsdl");
			// This is a copy of the shared WSDL with its operations renamed, so the combo's items
			// show which file was read last.
			File.WriteAllText(rates, File.ReadAllText(WebServiceFunctionTests.Wsdl()).Replace("getQuote", "getRate").Replace("ping", "echo"));
			service.wsdlURLTxtBox.Text = WebServiceFunctionTests.Wsdl();
			service.browseBtn.PerformClick();
			service.wsdlURLTxtBox.Text = rates;
			service.browseBtn.PerformClick();
			// Only the second file's operations are listed, so browsing again replaces the list.
			Assert.Equal(new object[] { "getRate", "echo" }, new ArrayList(service.wsdlOpeartionsComboBox.Items).ToArray());
			Assert.Equal("symbol", service.gridControlWidget1.DataSource.Rows[0][0]);
			((FunctionNameWidget)designer.GetView(0).Controls.Find("functionNameWidget1", true)[0]).ObjectName = "WSQ3";
			((FunctionNameWidget)designer.GetView(0).Controls.Find("functionNameWidget1", true)[0]).ObjectComment = "rates";
			Designers.Click(designer, CNLS.loadString("TOOLBAR_EXECUTE_SCRIPT_CMD"));
			// Rows are ordered by name, descending, so WSQ3's remark comes before OLEDBT2's.
			Assert.Equal("rates;staff;", OLEDBTests.Rows(Query("SELECT REMARKS FROM SYSCAT.FUNCTIONS WHERE FUNCNAME IN ('OLEDBT2', 'WSQ3') ORDER BY FUNCNAME DESC")));
			designer.Close();

			// RTU1 holds EXECUTE on both routines before they are remade.
			Designers.Run("CREATE USER RTU1");
			Designers.Run("CREATE FUNCTION FT5 (X INTEGER) RETURNS INTEGER LANGUAGE SQL RETURN X + 1");
			Designers.Run("-- <ScriptOptions statementSeparator=\"@\"/>\nCREATE PROCEDURE SPT5 (IN X INTEGER, OUT Y INTEGER) LANGUAGE SQL\nBEGIN SET Y = X + 1; END\n@");
			Designers.Run("GRANT EXECUTE ON FUNCTION FT5 TO USER RTU1");
			Designers.Run("GRANT EXECUTE ON PROCEDURE SPT5 TO USER RTU1");
			designer = Designers.Launch("SPDesignerFactory", "SPT5");
			SPMainView procedure = (SPMainView)designer.GetView(0);
			((SPParamProperties)procedure.ParameterWidget.paramGridWidget.gridColumns.UserData(1)).Name = "Z";
			procedure.GetCodeEditor("ibmvsideCodeEditor1").SetText("BEGIN SET Y = Z + 1; END");
			// The parameter is renamed together with its use in the body, and the script grants
			// RTU1 again. The next assertion checks that it grants nothing to db2inst1.
			string script = Designers.Click(designer, CNLS.loadString("TOOLBAR_EXECUTE_SCRIPT_CMD"));
			Assert.Contains("GRANT EXECUTE ON PROCEDURE DB2INST1.SPT5 TO USER RTU1\n@", script);
			Assert.DoesNotContain("db2inst1", script);
			designer = Designers.Launch("FunctionDesignerFactory", "FT5");
			FunctionMainView function = (FunctionMainView)designer.GetView(0);
			((Button)function.ParametersSection.CollapseExpandButton).PerformClick();
			Row(function.ParametersSection.paramGridWidget, 1).Name = "Z";
			function.GetCodeEditor("ibmvsideCodeEditor1").SetText("RETURN Z + 1");
			Assert.Contains("GRANT EXECUTE ON FUNCTION DB2INST1.FT5 TO USER RTU1\n@", Designers.Click(designer, CNLS.loadString("TOOLBAR_EXECUTE_SCRIPT_CMD")));
			// Both routines kept RTU1's grant. Rows for db2inst1 are left out of the check.
			Assert.Equal("FT5 RTU1;SPT5 RTU1;", OLEDBTests.Rows(Query("SELECT R.ROUTINENAME, A.GRANTEE FROM SYSCAT.ROUTINEAUTH A JOIN SYSCAT.ROUTINES R "
				+ "ON R.SPECIFICNAME = A.SPECIFICNAME WHERE R.ROUTINENAME IN ('FT5', 'SPT5') AND A.GRANTEE <> 'db2inst1' ORDER BY 1")));
			foreach (string drop in new[] { "FUNCTION OLEDBT2", "FUNCTION WSQ3", "FUNCTION FT5", "PROCEDURE SPT5", "ROLE RTU1" })
				Designers.Run("DROP " + drop);
		}
	}
}
