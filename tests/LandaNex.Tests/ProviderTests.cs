/*
 * Checks the provider layer directly. It covers how ExecuteScript splits a script into statements,
 * reports a failing one and applies each transaction option, and how view DDL is produced for a
 * create and for changes. Count reads a row count without committing.
 */
using System.Collections;
using System.Data;

using IBM.Data.Tools.IBMObjects;
using IBM.Data.Tools.Provider.Common;
using Xunit;

namespace LandaNex.Tests
{
	public class ProviderTests
	{
		/// <summary>
		/// Convert.ToInt32 accepts whatever numeric type the COUNT(*) value arrives as.
		/// </summary>
		private static int Count(string table)
		{
			string error;
			ArrayList results = Designers.Connection().VsConnInst.ExecuteScript("SELECT COUNT(*) FROM " + table, VSTransactionOption.NoCommit, out error);
			return System.Convert.ToInt32(((DataSet)results[0]).Tables[0].Rows[0][0]);
		}

		[Fact]
		public void ScriptsSplitOutsideLiteralsAndHonourTheirTransactionOption()
		{
			VSConnection connection = Designers.Connection().VsConnInst;
			Designers.Run("DROP TABLE IF EXISTS PT1");
			Designers.Run("CREATE TABLE PT1 (ID INTEGER, NAME VARCHAR(20))");
			string error;

			// The semicolons inside the literal and the comment do not split the script, which
			// leaves two statements. The INSERT yields a rows-affected table with count 1, and the
			// SELECT returns the stored 'a;b'.
			ArrayList results = connection.ExecuteScript("INSERT INTO PT1 VALUES (1, 'a;b');\n-- a comment; with a semicolon\nSELECT NAME FROM PT1", VSTransactionOption.TransactionOnIfSuccess, out error);
			Assert.Equal("", error);
			Assert.Equal(VSConnection.RowsAffectedTable, ((DataSet)results[0]).Tables[0].TableName);
			Assert.Equal(1, ((DataSet)results[0]).Tables[0].Rows[0][0]);
			Assert.Equal("a;b", ((DataSet)results[1]).Tables[0].Rows[0]["NAME"]);

			connection.ExecuteScript("INSERT INTO PT1 VALUES (2, 'c');\n\nINSERT INTO PT_NONE VALUES (3)", VSTransactionOption.TransactionOnIfSuccess, out error);
			Assert.EndsWith(": statement 2: line 3", error);
			Assert.Equal(1, Count("PT1"));

			// Rollback discards a successful insert, while NoCommit keeps the first insert even
			// though the second one fails, which gives 2.
			connection.ExecuteScript("INSERT INTO PT1 VALUES (2, 'c')", VSTransactionOption.Rollback, out error);
			Assert.Equal(1, Count("PT1"));
			connection.ExecuteScript("INSERT INTO PT1 VALUES (2, 'c');INSERT INTO PT_NONE VALUES (3)", VSTransactionOption.NoCommit, out error);
			Assert.Equal(2, Count("PT1"));
		}

		[Fact]
		public void ViewDdlRecreatesAChangedDefinitionAndLeavesACommentAlone()
		{
			VSView ddl = new VSView();
			// The trailing semicolon is dropped, and CheckOption "Local" becomes WITH LOCAL CHECK
			// OPTION.
			ViewObject original = new ViewObject { Schema = "DB2INST1", Name = "V1", SQLBody = "SELECT ID FROM T1;", CheckOption = "Local" };
			Assert.Equal("CREATE VIEW DB2INST1.V1 AS\nSELECT ID FROM T1\nWITH LOCAL CHECK OPTION", ddl.GetCreateDDL(original));

			ViewObject commented = (ViewObject)original.Clone();
			commented.Comment = "new";
			// A comment change alone gives no alter DDL, yet it still counts as a change.
			Assert.Equal("", ddl.GetAlterDDL(original, commented));
			Assert.True(commented.IsViewObjectChanged(original, new bool[2]));

			ViewObject renamed = (ViewObject)original.Clone();
			renamed.Name = "v 2";
			renamed.CheckOption = "None";
			// With BgenNewLine false the statements share one line. The rename drops and recreates
			// the view, the name containing a space is quoted, and CheckOption "None" adds no
			// clause.
			ddl.BgenNewLine = false;
			Assert.Equal("DROP VIEW DB2INST1.V1; CREATE VIEW DB2INST1.\"v 2\" AS SELECT ID FROM T1", ddl.GetAlterDDL(original, renamed));
		}
	}
}
