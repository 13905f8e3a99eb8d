using System.Collections;
using System.Data;
using System.Windows.Forms;

using IBM.Data.Tools.GUI.Designers;
using IBM.Data.Tools.IBMObjects;
using IBM.Data.Tools.Provider.Common;
using IBM.Data.Tools.Utilities.Common;
using IBM.Data.Tools.Widgets;
using Xunit;

namespace LandaNex.Tests
{
	/// <summary>
	/// The privileges view (AuthorizationView) on an object of the database stand-in, held by a
	/// script designer as the designers hold it: it shows the object's privileges as the catalog
	/// has them, the user changes them, and the GRANT and REVOKE statements of the change run.
	/// </summary>
	public class AuthorizationTests
	{
		/// <summary>
		/// These are the privileges grid's texts for no privilege, the privilege, and the privilege
		/// with grant option. Set writes them into cells, and the tests compare PrivilegeMap values
		/// with them.
		/// </summary>
		private static readonly string No = CNLS.loadString("PRIVILEGE_NO");
		private static readonly string Yes = CNLS.loadString("PRIVILEGE_YES");
		private static readonly string WithGrant = CNLS.loadString("PRIVILEGE_GRANT");

		/// <summary>
		/// xUnit builds an instance for each test, so this runs before every test. It drops what an
		/// earlier run left, the view before the table it selects from, then makes the grantees and
		/// the bare table again.
		/// </summary>
		public AuthorizationTests()
		{
			Designers.Run("DROP FUNCTION IF EXISTS ATF1");
			Designers.Run("DROP VIEW IF EXISTS ATV1");
			Designers.Run("DROP TABLE IF EXISTS ATT1");
			Designers.Run("DROP ROLE IF EXISTS AUTHU1");
			Designers.Run("DROP ROLE IF EXISTS AUTHR1");
			Designers.Run("CREATE USER AUTHU1");
			Designers.Run("CREATE ROLE AUTHR1");
			Designers.Run("CREATE TABLE ATT1 (ID INTEGER)");
		}

		/// <summary>
		/// This names an object already in the catalog under DB2INST1 on the shared connection.
		/// Nothing is read from the catalog here, so a test calls RefreshAuthorizations itself when
		/// it needs to.
		/// </summary>
		private static T Existing<T>(string name) where T : SchemaObject2, new()
		{
			return new T { Name = name, Schema = "DB2INST1", Parent = Designers.Connection() };
		}

		/// <summary>
		/// The view in a script designer whose input is the object: it shows the original object's
		/// privileges, as a designer shows them when the view is first activated.
		/// </summary>
		private static PrivilegesWidget Show(IBMVSScriptDesigner designer, SchemaObject2 obj, SchemaObject2 original)
		{
			DB2DesignerGraphics.EnsureInstance();
			// Edits go into the designer's input, while FromObject below fills the grids from the
			// original, so the two start equal.
			designer.InputObject = obj;
			AuthorizationView view = new AuthorizationView();
			view.ParentDesigner = designer;
			designer.ListOfDesignerViews.Add(view);
			view.Dock = DockStyle.Fill;
			designer.Controls.Add(view);
			Form window = new Form { Controls = { designer } };
			// Taking the designer out of the window closes the window as well.
			window.ControlRemoved += (sender, e) => window.Close();
			window.Show();
			view.Initialize(designer, "");
			view.FromObject(original);
			return (PrivilegesWidget)view.Controls["pvw"];
		}

		/// <summary>
		/// Picks a grantee in the identifier grid.
		/// </summary>
		private static void Pick(PrivilegesWidget privileges, string grantee)
		{
			GridControlWidget identifiers = privileges.IdentifierGrid;
			// Row 0 is skipped, and column 2 holds the grantee's name. If no row matches, the
			// current row stays as it was and the assertion below fails.
			for (int row = 1; row < identifiers.Rows; row++)
			{
				if (identifiers.GetValue(2, row) == grantee)
					identifiers.Row = row;
			}
			Assert.Equal(grantee, identifiers.GetValue(2, identifiers.Row));
		}

		/// <summary>
		/// Picks a grantee and sets one of its privileges in the privileges grid.
		/// </summary>
		private static void Set(PrivilegesWidget privileges, string grantee, string privilege, string value)
		{
			Pick(privileges, grantee);
			GridControlWidget grid = privileges.PrivilegesGrid;
			// Column 1 holds the privilege's name and column 2 its value for the picked grantee. A
			// privilege with no row is silently left unset.
			for (int row = 1; row < grid.Rows; row++)
			{
				if (grid.GetValue(1, row) == privilege)
					grid.Grid[row, 2] = value;
			}
		}

		/// <summary>
		/// A grantee added with the Add button, as a user or role of that name.
		/// </summary>
		private static void Add(PrivilegesWidget privileges, string type, string grantee)
		{
			privileges.btnAdd.PerformClick();
			// The Add button appends a row at the end, so the last row is the new one.
			int row = privileges.IdentifierGrid.Rows - 1;
			privileges.IdentifierGrid.Grid[row, 1] = CNLS.loadString(type);
			privileges.IdentifierGrid.Grid[row, 2] = grantee;
		}

		/// <summary>
		/// A grantee's privileges (N, Y, G) as SYSCAT.TABAUTH has them, or null when it has none.
		/// </summary>
		private static string TableAuth(string table, string grantee, string columns)
		{
			string error;
			ArrayList results = Designers.Connection().VsConnInst.ExecuteScript("SELECT " + columns + " FROM SYSCAT.TABAUTH WHERE TABNAME = '" +
				table + "' AND GRANTEE = '" + grantee + "'", VSTransactionOption.ScriptExec_NoTransaction, out error);
			DataTable result = ((DataSet)results[0]).Tables[0];
			// The asked columns of the first row are joined without a separator: INSERTAUTH Y and
			// SELECTAUTH N give "YN". No row at all gives null.
			return result.Rows.Count == 0 ? null : string.Join("", result.Rows[0].ItemArray);
		}

		[Fact]
		public void ChangedPrivilegesAreRevokedAndGrantedOnTheServer()
		{
			Designers.Run("CREATE VIEW ATV1 AS SELECT ID FROM ATT1");
			Designers.Run("GRANT SELECT ON TABLE ATV1 TO USER AUTHU1");
			IBMVSScriptDesigner designer = new IBMVSScriptDesigner();
			ViewObject view = Existing<ViewObject>("ATV1");
			ViewObject original = (ViewObject)view.Clone();
			PrivilegesWidget privileges = Show(designer, view, original);

			Set(privileges, "AUTHU1", "SELECT", No);
			Set(privileges, "AUTHU1", "INSERT", Yes);
			Add(privileges, "PRIVILEGE_ROLE", "AUTHR1");
			Set(privileges, "AUTHR1", "SELECT", WithGrant);
			designer.ReSetTheObject();
			string statements = Designers.Connection().VsConnInst.PrivilegeTableObjectProvider.GetGrantRevokeStatement(original.Privileges(), view.Privileges(), view);

			// Revokes come before grants, and statements are joined by ";\n". The added role is
			// granted TO ROLE WITH GRANT OPTION.
			Assert.Equal("REVOKE SELECT ON TABLE DB2INST1.ATV1 FROM USER AUTHU1;\n" +
				"GRANT INSERT ON TABLE DB2INST1.ATV1 TO USER AUTHU1;\n" +
				"GRANT SELECT ON TABLE DB2INST1.ATV1 TO ROLE AUTHR1 WITH GRANT OPTION", statements);
			Designers.Run(statements);
			Assert.Equal("YN", TableAuth("ATV1", "AUTHU1", "INSERTAUTH, SELECTAUTH"));
			// This is GRANTEETYPE R for the role, INSERTAUTH N, and SELECTAUTH G for the grant
			// option.
			Assert.Equal("RNG", TableAuth("ATV1", "AUTHR1", "GRANTEETYPE, INSERTAUTH, SELECTAUTH"));
			designer.Close();
		}

		[Fact]
		public void EditingTheObjectLeavesTheOriginalsPrivilegesAlone()
		{
			Designers.Run("GRANT SELECT ON TABLE ATT1 TO USER AUTHU1");
			IBMVSScriptDesigner designer = new IBMVSScriptDesigner();
			SchemaObject2 table = Existing<SchemaObject2>("ATT1");
			// Privileges are read before the clone is taken, so both objects start with AUTHU1's
			// SELECT.
			table.RefreshAuthorizations();
			SchemaObject2 original = (SchemaObject2)table.Clone();
			PrivilegesWidget privileges = Show(designer, table, original);

			Set(privileges, "AUTHU1", "SELECT", WithGrant);
			designer.ReSetTheObject();

			PrivilegeItem before = (PrivilegeItem)original.Privileges().Find(p => ((PrivilegeItem)p).AuthIdOrRoleName() == "AUTHU1");
			PrivilegeItem after = (PrivilegeItem)table.Privileges().Find(p => ((PrivilegeItem)p).AuthIdOrRoleName() == "AUTHU1");
			// The original keeps plain SELECT, so the clone does not share privilege items with
			// the edited object.
			Assert.Equal(Yes, before.PrivilegeMap()["SELECT"]);
			Assert.Equal(WithGrant, after.PrivilegeMap()["SELECT"]);
			designer.Close();
		}

		[Fact]
		public void RemovedGranteeLosesAllItsPrivileges()
		{
			Designers.Run("GRANT SELECT, INSERT ON TABLE ATT1 TO USER AUTHU1 WITH GRANT OPTION");
			IBMVSScriptDesigner designer = new IBMVSScriptDesigner();
			SchemaObject2 table = Existing<SchemaObject2>("ATT1");
			SchemaObject2 original = (SchemaObject2)table.Clone();
			PrivilegesWidget privileges = Show(designer, table, original);

			Pick(privileges, "AUTHU1");
			privileges.btnRemove.PerformClick();
			designer.ReSetTheObject();
			string statements = Designers.Connection().VsConnInst.PrivilegeTableObjectProvider.GetGrantRevokeStatement(original.Privileges(), table.Privileges(), table);

			// Removing the grantee revokes everything it held in one statement, with the
			// privileges in alphabetical order.
			Assert.Equal("REVOKE INSERT, SELECT ON TABLE DB2INST1.ATT1 FROM USER AUTHU1", statements);
			Designers.Run(statements);
			Assert.Null(TableAuth("ATT1", "AUTHU1", "SELECTAUTH"));
			designer.Close();
		}

		[Fact]
		public void GrantAllOnANewObjectGrantsEveryPrivilegeWithTheGrantOption()
		{
			IBMVSScriptDesigner designer = new IBMVSScriptDesigner();
			ViewObject view = Existing<ViewObject>("ATV1");
			PrivilegesWidget privileges = Show(designer, view, (ViewObject)view.Clone());

			Add(privileges, "PRIVILEGE_USER", "AUTHU1");
			privileges.btnGrantAll.PerformClick();
			designer.ReSetTheObject();
			// ATV1 does not exist yet, so the two-argument overload gives the grants of the new
			// object alone.
			string statements = Designers.Connection().VsConnInst.PrivilegeTableObjectProvider.GetGrantRevokeStatement(view.Privileges(), view);

			// CONTROL is granted in its own statement without the grant option, and the other four
			// privileges are granted together with it.
			Assert.Equal("GRANT CONTROL ON TABLE DB2INST1.ATV1 TO USER AUTHU1;\n" +
				"GRANT DELETE, INSERT, SELECT, UPDATE ON TABLE DB2INST1.ATV1 TO USER AUTHU1 WITH GRANT OPTION", statements);
			// The view is made only after the script is built, and before the script runs.
			Designers.Run("CREATE VIEW ATV1 AS SELECT ID FROM ATT1");
			Designers.Run(statements);
			Assert.Equal("YGG", TableAuth("ATV1", "AUTHU1", "CONTROLAUTH, SELECTAUTH, UPDATEAUTH"));
			designer.Close();
		}

		[Fact]
		public void ExecuteOnARoutineIsRevokedWithRestrictAndGranted()
		{
			Designers.Run("CREATE FUNCTION ATF1 () RETURNS INTEGER LANGUAGE SQL RETURN 1");
			Designers.Run("GRANT EXECUTE ON FUNCTION ATF1 TO PUBLIC");
			IBMVSScriptDesigner designer = new IBMVSScriptDesigner();
			FunctionObject function = Existing<FunctionObject>("ATF1");
			FunctionObject original = (FunctionObject)function.Clone();
			PrivilegesWidget privileges = Show(designer, function, original);

			Set(privileges, "PUBLIC", "EXECUTE", No);
			Add(privileges, "PRIVILEGE_USER", "AUTHU1");
			Set(privileges, "AUTHU1", "EXECUTE", Yes);
			designer.ReSetTheObject();
			string statements = Designers.Connection().VsConnInst.PrivilegeRoutineObjectProvider.GetGrantRevokeStatement(original.Privileges(), function.Privileges(), function);

			// Revoking from a routine ends in RESTRICT.
			Assert.Equal("REVOKE EXECUTE ON FUNCTION DB2INST1.ATF1 FROM PUBLIC RESTRICT;\n" +
				"GRANT EXECUTE ON FUNCTION DB2INST1.ATF1 TO USER AUTHU1", statements);
			Designers.Run(statements);
			FunctionObject reread = Existing<FunctionObject>("ATF1");
			reread.RefreshAuthorizations();
			// PUBLIC is gone, and AUTHU1 sits beside db2inst1, which the revoke left alone.
			Assert.Equal(new[] { "AUTHU1", "db2inst1" }, reread.Privileges().ConvertAll(p => ((PrivilegeItem)p).AuthIdOrRoleName()).ToArray());
			designer.Close();
		}
	}
}
