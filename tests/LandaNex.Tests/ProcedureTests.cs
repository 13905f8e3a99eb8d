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
		private static DataTable Query(string sql)
		{
			string error;
			ArrayList results = Designers.Connection().VsConnInst.ExecuteScript(sql, VSTransactionOption.NoCommit, out error);
			Assert.Equal("", error);
			return ((DataSet)results[0]).Tables[0];
		}

		private static SpIdentificationWidget Identification(IBMVSDesigner designer)
		{
			return (SpIdentificationWidget)designer.GetView(0).Controls.Find("spidWidget1", true)[0];
		}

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
			view.ParameterWidget.paramGridWidget.btnAdd.PerformClick();
			view.ParameterWidget.paramGridWidget.btnAdd.PerformClick();
			Parameter(view, 1).Name = "x";
			Parameter(view, 2).Name = "y";
			Parameter(view, 2).Mode = "OUT";
			view.GetCodeEditor("ibmvsideCodeEditor1").SetText("P1: BEGIN\n  SET Y = X * 2;\nEND P1");

			string script = Designers.Click(designer, CNLS.loadString("TOOLBAR_SHOW_SCRIPT_CMD"));
			Assert.Contains("CREATE PROCEDURE DB2INST1.SPT1 (IN X INTEGER, OUT Y INTEGER)", script);
			Assert.Contains("COMMENT ON PROCEDURE DB2INST1.SPT1 IS 'doubles X'", script);
			Designers.Click(designer, CNLS.loadString("TOOLBAR_EXECUTE_SCRIPT_CMD"));
			Assert.Equal(42, Query("CALL SPT1(21, NULL)").Rows[0]["Y"]);
			designer.Close();

			designer = Designers.Launch("SPDesignerFactory", "spt1");
			view = (SPMainView)designer.GetView(0);
			Assert.Equal("SPT1", Identification(designer).SpNameTextBox.Text);
			Assert.Equal("doubles X", Identification(designer).CommentTextBox.Text);
			Assert.Equal("X", Parameter(view, 1).Name);
			Assert.Equal("OUT", Parameter(view, 2).Mode);
			Assert.Contains("SET Y = X * 2;", view.GetCodeEditor("ibmvsideCodeEditor1").GetText());
			Identification(designer).CommentTextBox.Text = "twice X";
			Designers.Click(designer, CNLS.loadString("TOOLBAR_EXECUTE_SCRIPT_CMD"));
			Assert.Equal("twice X", Query("SELECT REMARKS FROM SYSCAT.ROUTINES WHERE ROUTINENAME = 'SPT1'").Rows[0][0]);

			Designers.Click(designer, CNLS.loadString("TOOLBAR_DROP_CMD"));
			Assert.Equal(0, Query("SELECT ROUTINENAME FROM SYSCAT.ROUTINES WHERE ROUTINENAME = 'SPT1'").Rows.Count);
		}
	}
}
