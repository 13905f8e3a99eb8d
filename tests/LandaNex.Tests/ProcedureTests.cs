/*
 * Exercises stored-procedure support at three levels: the designer UI, the DDL provider that turns
 * routine objects into CREATE, ALTER and COMMENT text, and the script generator that builds
 * procedure code from parameters and statements. The UI test deploys, reopens, runs, alters and
 * drops one procedure, and checks the catalog through Query after each step. The DDL test compares
 * clones of the RoutineObject built by Procedure to see which differences give an empty alter, a
 * CREATE OR REPLACE, or a drop and recreate. A further test creates a SQL procedure directly and
 * reads its options back from the catalog.
 */
using System.Collections;
using System.Data;
using System.Windows.Forms;

using IBM.Data.Tools.GUI.Designers;
using IBM.Data.Tools.GUI.Designers.SP;
using IBM.Data.Tools.IBMObjects;
using IBM.Data.Tools.Property;
using IBM.Data.Tools.Provider.Common;
using IBM.Data.Tools.Utilities.Common;
using Xunit;

namespace LandaNex.Tests
{
	public class ProcedureTests
	{
		/// <summary>
		/// Runs the SQL without committing and returns the first table of the first result, failing
		/// the test on any error text.
		/// </summary>
		private static DataTable Query(string sql)
		{
			string error;
			ArrayList results = Designers.Connection().VsConnInst.ExecuteScript(sql, VSTransactionOption.NoCommit, out error);
			Assert.Equal("", error);
			return ((DataSet)results[0]).Tables[0];
		}

		/// <summary>
		/// Searches every control below the first view, and indexing the result throws if no
		/// control has that name.
		/// </summary>
		private static SpIdentificationWidget Identification(IBMVSDesigner designer)
		{
			return (SpIdentificationWidget)designer.GetView(0).Controls.Find("spidWidget1", true)[0];
		}

		/// <summary>
		/// Rows are counted from 1 here: the first added parameter is row 1, and its properties are
		/// stored as the row's user data.
		/// </summary>
		private static SPParamProperties Parameter(SPMainView view, int row)
		{
			return (SPParamProperties)view.ParameterWidget.paramGridWidget.gridColumns.UserData(row);
		}

		[Fact]
		public void NewProcedureDeploysThenOpensWithItsParametersChangesItsCommentAndDrops()
		{
			Designers.Run("DROP PROCEDURE IF EXISTS SPT1");
			IBMVSDesigner designer = Designers.Launch("SPDesignerFactory", "");
			SPMainView view = (SPMainView)designer.GetView(0);
			Identification(designer).SpNameTextBox.Text = "SPT1";
			Identification(designer).CommentTextBox.Text = "doubles X";
			// Two clicks add two parameters. Only the names and the second one's mode are set, so
			// both keep the type that the script shows as INTEGER.
			view.ParameterWidget.paramGridWidget.btnAdd.PerformClick();
			view.ParameterWidget.paramGridWidget.btnAdd.PerformClick();
			// The lowercase names come back uppercased, as both the script and the reopened
			// designer show.
			Parameter(view, 1).Name = "x";
			Parameter(view, 2).Name = "y";
			Parameter(view, 2).Mode = "OUT";
			view.GetCodeEditor("ibmvsideCodeEditor1").SetText("P1: BEGIN\n  SET Y = X * 2;\nEND P1");

			string script = Designers.Click(designer, CNLS.loadString("TOOLBAR_SHOW_SCRIPT_CMD"));
			Assert.Contains("CREATE PROCEDURE DB2INST1.SPT1 (IN X INTEGER, OUT Y INTEGER)", script);
			Assert.Contains("COMMENT ON PROCEDURE DB2INST1.SPT1 IS 'doubles X'", script);
			Designers.Click(designer, CNLS.loadString("TOOLBAR_EXECUTE_SCRIPT_CMD"));
			// CALL with 21 returns the OUT value doubled; NULL fills the OUT position.
			Assert.Equal(42, Query("CALL SPT1(21, NULL)").Rows[0]["Y"]);
			designer.Close();

			// Opening by the lowercase name still finds SPT1.
			designer = Designers.Launch("SPDesignerFactory", "spt1");
			view = (SPMainView)designer.GetView(0);
			Assert.Equal("SPT1", Identification(designer).SpNameTextBox.Text);
			Assert.Equal("doubles X", Identification(designer).CommentTextBox.Text);
			Assert.Equal("X", Parameter(view, 1).Name);
			Assert.Equal("OUT", Parameter(view, 2).Mode);
			Assert.Contains("SET Y = X * 2;", view.GetCodeEditor("ibmvsideCodeEditor1").GetText());
			// RunRoutine supplies "21" as the input while the designer executes the procedure, and
			// it returns the output text.
			string output = Designers.RunRoutine(() => ((IBM.Data.Tools.Debugger.IExecutable)designer).Execute(), "21");
			Assert.Contains("Y = 42", output);
			// The result also lands in a data-view designer keyed by schema and specific name, and
			// that designer's first user data item is the DataSet.
			string key = "DB2INST1." + ((RoutineObject)designer.InputObject).SpecificName;
			DataSet result = (DataSet)IBMVSDesignerManager.FindDesigner(IBM.Data.Tools.GUI.Designers.DataView.DataViewDesignerFactory.DataViewDesignerFactoryID, key).UserData[0];
			Assert.Equal(42, result.Tables[0].Rows[0]["Y"]);
			// Only the comment changes here, so executing must update REMARKS while keeping the
			// routine.
			Identification(designer).CommentTextBox.Text = "twice X";
			Designers.Click(designer, CNLS.loadString("TOOLBAR_EXECUTE_SCRIPT_CMD"));
			Assert.Equal("twice X", Query("SELECT REMARKS FROM SYSCAT.ROUTINES WHERE ROUTINENAME = 'SPT1'").Rows[0][0]);

			Designers.Click(designer, CNLS.loadString("TOOLBAR_DROP_CMD"));
			Assert.Equal(0, Query("SELECT ROUTINENAME FROM SYSCAT.ROUTINES WHERE ROUTINENAME = 'SPT1'").Rows.Count);
		}

		/// <summary>
		/// Builds a fresh procedure on each call, so one copy can be cloned and changed while
		/// another serves as the unchanged original. Parameters are keyed by their position.
		/// </summary>
		private static RoutineObject Procedure()
		{
			RoutineObject procedure = new RoutineObject { Parent = Designers.Connection(), Schema = "DB2INST1", Name = "SPT2", SpecificName = "SQL1" };
			procedure.Comment = "counts";
			procedure.Body = "BEGIN\n  SET Y = X;\nEND";
			procedure.Parameters.Add(1, new ParameterObject2("X", "INTEGER") { Position = 1 });
			procedure.Parameters.Add(2, new ParameterObject2("Y", "VARCHAR") { Position = 2, Mode = "OUT", Length = 20 });
			procedure.Privileges(new System.Collections.Generic.List<IPrivilege>());
			return procedure;
		}

		[Fact]
		public void ProcedureDdlReplacesInPlaceRemakesAChangedSignatureAndRefusesAnUnnamedParameter()
		{
			VSProc ddl = Designers.Connection().VsConnInst.ProceduresFolderProvider;
			RoutineObject original = Procedure();
			// With no debug option set, the DDL states DISALLOW DEBUG MODE and has no DYNAMIC
			// RESULT SETS line. The VARCHAR's Length of 20 prints as VARCHAR(20).
			Assert.Equal("CREATE PROCEDURE DB2INST1.SPT2 (IN X INTEGER, OUT Y VARCHAR(20))\n\tSPECIFIC DB2INST1.SQL1\n\tLANGUAGE SQL\n\tDISALLOW DEBUG MODE\n"
				+ "BEGIN\n  SET Y = X;\nEND", ddl.GetCreateDDL(original));

			RoutineObject commented = (RoutineObject)original.Clone();
			commented.Comment = "counts rows";
			// A comment change alone gives no ALTER text and shows up only in GetComments, yet
			// IsModified still reports it.
			Assert.Equal("", ddl.GetAlterDDL(original, commented));
			Assert.Equal("COMMENT ON PROCEDURE DB2INST1.SPT2 IS 'counts rows'", ddl.GetComments(original, commented));
			Assert.True(commented.IsModified(original, new bool[2]));

			// Debug mode and result sets change but the signature does not, so the procedure is
			// replaced in place and no comment statement is needed.
			RoutineObject debugged = (RoutineObject)original.Clone();
			((DebugRoutine)debugged).DebugOption = DebugRoutine.DebugModeOptions.DEBUG_MODE_ALL;
			debugged.ResultSets(1);
			Assert.StartsWith("CREATE OR REPLACE PROCEDURE DB2INST1.SPT2 (IN X INTEGER, OUT Y VARCHAR(20))\n\tSPECIFIC DB2INST1.SQL1\n\tDYNAMIC RESULT SETS 1\n"
				+ "\tLANGUAGE SQL\n\tALLOW DEBUG MODE", ddl.GetAlterDDL(original, debugged));
			Assert.Equal("", ddl.GetComments(original, debugged));
			// With an empty specific name the alter is still a replace.
			debugged.SpecificName = "";
			Assert.StartsWith("CREATE OR REPLACE PROCEDURE DB2INST1.SPT2", ddl.GetAlterDDL(original, debugged));

			// Renaming a parameter changes the signature, so the old procedure is dropped by its
			// specific name and recreated, with '@' between the statements. The comment is then
			// issued again.
			RoutineObject renamed = (RoutineObject)original.Clone();
			((ParameterObject2)renamed.Parameters[1]).Name = "Z";
			Assert.StartsWith("DROP SPECIFIC PROCEDURE DB2INST1.SQL1\n@\nCREATE PROCEDURE DB2INST1.SPT2 (IN Z INTEGER,", ddl.GetAlterDDL(original, renamed));
			Assert.Equal("COMMENT ON PROCEDURE DB2INST1.SPT2 IS 'counts'", ddl.GetComments(original, renamed));

			((ParameterObject2)renamed.Parameters[2]).Name = " ";
			// A name of only a space is refused, with a message carrying the procedure name and
			// the parameter position 2.
			VSCreateDDLException refused = Assert.Throws<VSCreateDDLException>(() => ddl.GetAlterDDL(original, renamed));
			Assert.Equal(CNLS.loadString("SP_DDL_NO_PARAM_NAME", new string[] { "SPT2", "2" }), refused.Message);
			// A freshly built procedure equals the original, so IsModified reports no change.
			Assert.False(Procedure().IsModified(original, new bool[2]));
		}

		[Fact]
		public void TheStandInRunsASqlProcedureAndKeepsItsDb2OptionsInTheCatalog()
		{
			// The leading option sets '@' as the statement separator, so the semicolons inside the
			// body do not split the script.
			Designers.Run("DROP PROCEDURE IF EXISTS SPT3");
			Designers.Run("-- <ScriptOptions statementSeparator=\"@\"/>\nCREATE PROCEDURE SPT3 (IN A VARCHAR(20), INOUT B DECIMAL(9,2))\n"
				+ "  SPECIFIC SPT3SPEC DYNAMIC RESULT SETS 1 LANGUAGE SQL ALLOW DEBUG MODE\n"
				+ "L1: BEGIN\n  DECLARE V INTEGER DEFAULT 3;\n  IF LENGTH(A) > 2 THEN SET B = B + V; ELSE SET B = 0; END IF;\nEND L1\n@");
			// With 'abc' (length 3 > 2), B becomes 2.5 + 3 = 5.5. With 'ab' the ELSE branch sets B
			// to 0.
			Assert.Equal(5.5m, Query("CALL SPT3('abc', 2.5)").Rows[0]["B"]);
			Assert.Equal(0m, Query("CALL SPT3('ab', 2.5)").Rows[0]["B"]);
			// The catalog keeps the specific name, one result set, the debug mode and the count of
			// two parameters.
			DataRow routine = Query("SELECT SPECIFICNAME, RESULT_SETS, DEBUG_MODE, PARM_COUNT FROM SYSCAT.ROUTINES WHERE ROUTINENAME = 'SPT3'").Rows[0];
			Assert.Equal(new object[] { "SPT3SPEC", 1, "ALLOW", 2 }, routine.ItemArray);
			DataRow parameter = Query("SELECT TYPENAME, LENGTH, SCALE, ROWTYPE FROM SYSCAT.ROUTINEPARMS WHERE SPECIFICNAME = 'SPT3SPEC' AND ORDINAL = 2").Rows[0];
			// The DECIMAL(9,2) parameter is stored as its type, length 9 and scale 2.
			Assert.Equal(new object[] { "DECIMAL", 9, 2, "B" }, parameter.ItemArray);

			Designers.Run("DROP SPECIFIC PROCEDURE SPT3SPEC");
			Assert.Equal(0, Query("SELECT ROUTINENAME FROM SYSCAT.ROUTINES WHERE ROUTINENAME = 'SPT3'").Rows.Count);
		}

		[Fact]
		public void TheScriptGeneratorBindsParametersAndReturnsTheRowsOfItsQueries()
		{
			// Builds a generator session from the connection's XML with no designer involved.
			StoredProcedureDesigner session = new StoredProcedureDesigner(Designers.Connection().VsConnInst.GetXml(), null, null);
			session.SPName = "p2";
			session.SchemaName = "DB2INST1";
			// The comment is "see " followed by 90 x's. The header puts "see" on its own line,
			// then 80 x's, then the remaining 10.
			session.Comment = "see " + new string('x', 90);
			ParameterObject2 dept = session.CreateParameter("DEPT", "SMALLINT");
			dept.Position = 1;
			ParameterObject2 count = session.CreateParameter("N", "INTEGER");
			count.Position = 2;
			count.Mode = "OUT";
			// The keys are parameter names, and Position sets the order in the signature.
			session.ParametersList.Add("DEPT", dept);
			session.ParametersList.Add("N", count);
			IFunctionBody rows = session.CreateStatement("C1");
			// The :DEPT reference is rewritten as P2.DEPT inside the cursor.
			rows.Text("SELECT NAME FROM STAFF WHERE DEPT = :DEPT");
			IFunctionBody into = session.CreateStatement("C2");
			// SELECT INTO :N is turned into a select into N_TMP, which is copied to N before the
			// end. A statement of this kind gets no cursor.
			into.Text("SELECT COUNT(*) INTO :N FROM STAFF");
			session.SQLStatementsList.Add("C1", rows);
			session.SQLStatementsList.Add("C2", into);

			// Line ends are normalised so that the expected strings can use \n.
			string code = session.GenerateSpCode(false).Replace("\r\n", "\n");
			// An OUT SQLCODE_OUT parameter follows the user's parameters, and the procedure name
			// is uppercased.
			Assert.Contains("CREATE PROCEDURE DB2INST1.P2(\n\t\tIN DEPT SMALLINT,\n\t\tOUT N INTEGER,\n\t\tOUT SQLCODE_OUT INTEGER)", code);
			Assert.Contains("DECLARE\tN_TMP\tINTEGER;", code);
			Assert.Contains("DECLARE C1 CURSOR WITH RETURN FOR\n\tSELECT NAME FROM STAFF WHERE DEPT = P2.DEPT;", code);
			Assert.DoesNotContain("DECLARE C2", code);
			Assert.Contains("OPEN C1;\n\nSELECT COUNT(*) INTO N_TMP FROM STAFF;", code);
			Assert.Contains("SET N =  N_TMP;\n\nEND P1", code);
			Assert.Contains("-- see\n-- " + new string('x', 80) + "\n-- xxxxxxxxxx\n", code);
		}
	}
}
