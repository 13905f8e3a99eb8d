using System.Data;
using System.Windows.Forms;

using IBM.Data.Tools.db2vcmui.gui;
using IBM.Data.Tools.GUI.Designers;
using IBM.Data.Tools.GUI.Designers.Table;
using IBM.Data.Tools.Property;
using IBM.Data.Tools.Provider.Common;
using IBM.Data.Tools.Utilities.Common;
using IBM.Data.Tools.Widgets;
using Xunit;

namespace LandaNex.Tests
{
	/// <summary>
	/// The table designer worked through its pages as a user does: the toolbar's view buttons and
	/// items, the lists' buttons, the grids' cells and the editors.
	/// </summary>
	public class TableDesignerTests
	{
		private static readonly string ShowScript = CNLS.loadString("TOOLBAR_SHOW_SCRIPT_CMD");
		private static readonly string ExecuteScript = CNLS.loadString("TOOLBAR_EXECUTE_SCRIPT_CMD");

		private static object Scalar(string sql)
		{
			string error;
			DataSet result = (DataSet)Designers.Connection().VsConnInst.ExecuteScript(sql, VSTransactionOption.NoCommit, out error)[0];
			return result.Tables[0].Rows.Count == 0 || result.Tables[0].Rows[0].IsNull(0) ? null : result.Tables[0].Rows[0][0];
		}

		/// <summary>
		/// Shows a view of the designer with its toolbar button.
		/// </summary>
		private static T Show<T>(IBMVSDesigner designer, int view) where T : IBMVSDesignerView
		{
			foreach (ToolStripItem item in ((ToolStrip)designer.Controls["toolBar"]).Items)
			{
				if (item.Tag == designer.GetView(view))
					item.PerformClick();
			}
			return (T)designer.GetView(view);
		}

		/// <summary>
		/// Types a value into a cell of a grid, or picks it in the cell's list of choices, and
		/// leaves the cell.
		/// </summary>
		private static void Edit(GridControlWidget grid, int row, int col, string value)
		{
			DataGridView view = (DataGridView)grid.Grid.Controls["view"];
			view.CurrentCell = view[col - grid.Grid.Cols.Fixed, row - grid.Grid.Rows.Fixed];
			view.BeginEdit(true);
			if (view.EditingControl != null)
			{
				view.EditingControl.Text = value;
				view.EndEdit();
				return;
			}
			ComboBox choices = (ComboBox)grid.Grid.Controls["comboEditor"];
			choices.SelectedItem = value;
			view.Focus();
		}

		/// <summary>
		/// Types a text into an SQL editor, which keeps the focus.
		/// </summary>
		private static void Type(Control view, string editorName, string text)
		{
			IBMVSSQLEditor editor = (IBMVSSQLEditor)view.Controls[editorName];
			editor.db2IntellisenseEditorWidget.Focus();
			editor.db2IntellisenseEditorWidget.Text = text;
		}

		private static void Forward(ColumnsSelectorWidget selector, int availableRow)
		{
			selector.gridAvailableColumns.Row = availableRow;
			selector.btnForward.PerformClick();
		}

		private static TableColumnsView NewTable(IBMVSDesigner designer, string name, int columns)
		{
			TableColumnsView view = (TableColumnsView)designer.GetView(0);
			((ObjectNameWidget)view.Controls.Find("objectNameWidget1", true)[0]).ObjectName = name;
			// The user opens the columns' section, then adds the columns (COLUMN1, ...).
			((Button)view.columnsGridWidget.CollapseExpandButton).PerformClick();
			for (int i = 0; i < columns; i++)
				view.columnsGridWidget.btnAdd.PerformClick();
			return view;
		}

		/// <summary>
		/// A new table whose first column is made NOT NULL, and a new key on the keys page.
		/// </summary>
		private static TableKeysView NewTableAndKey(IBMVSDesigner designer, string name, int columns)
		{
			TableColumnsView view = NewTable(designer, name, columns);
			((TableColumnProperties)view.columnsGridWidget.gridColumns.UserData(1)).Nullable = false;
			TableKeysView keys = Show<TableKeysView>(designer, 1);
			keys.KeysList.btnAdd.PerformClick();
			return keys;
		}

		/// <summary>
		/// A new index of the first column on the indexes page.
		/// </summary>
		private static void NewIndex(IBMVSDesigner designer, string name)
		{
			Control indexes = Show<TableIndexView>(designer, 2);
			KeysListWidget indexList = (KeysListWidget)indexes.Controls["keysListWidget1"];
			indexList.btnAdd.PerformClick();
			Edit(indexList.gridKeys, 1, 1, name);
			Forward((ColumnsSelectorWidget)indexes.Controls["columnsSelectorWidget1"], 1);
		}

		[Fact]
		public void KeysAndACheckConstraintReachTheScriptAsTheyAreEditedAndAKeyOfNoColumnsIsRefused()
		{
			Designers.Run("DROP TABLE IF EXISTS TDT1");
			IBMVSDesigner designer = Designers.Launch("TableDesignerFactory", null);
			// The keys page offers the column made NOT NULL on the columns page just left.
			TableKeysView keys = NewTableAndKey(designer, "TDT1", 2);
			Assert.Contains(CNLS.loadString("TABLE_KEYS_VIEW_ERR_NO_COLUMNS", new string[] { "" }), Designers.Click(designer, ShowScript));
			Forward(keys.ColumnsSelector, 1);
			Edit(keys.KeysList.gridKeys, 1, 1, "PK_TDT1");

			// A second key made a foreign key is one, and the primary key stays as it was.
			keys.KeysList.btnAdd.PerformClick();
			Edit(keys.KeysList.gridKeys, 2, 1, "FK_TDT1");
			Edit(keys.KeysList.gridKeys, 2, 2, keys.ForeignKeyLabel);
			Assert.IsType<ForeignKeyProperties>(keys.KeysList.gridKeys.UserData(2));
			Assert.Contains(CNLS.loadString("TABLE_KEYS_VIEW_ERR_FOREIGN_KEY", new string[] { "FK_TDT1" }), Designers.Click(designer, ShowScript));
			keys.KeysList.btnRemove.PerformClick();

			// The expression typed into the check constraint's editor is in the first script.
			TableCheckConstraintsView checks = Show<TableCheckConstraintsView>(designer, 4);
			((KeysListWidget)checks.Controls["keysListWidget1"]).btnAdd.PerformClick();
			Type(checks, "ibmvssqlEditor1", "COLUMN2 > 0");
			string script = Designers.Click(designer, ShowScript);
			Assert.Contains("CONSTRAINT PK_TDT1 PRIMARY KEY (COLUMN1)", script);
			Assert.Contains("CHECK (COLUMN2 > 0)", script);
			designer.Close();
		}

		[Fact]
		public void AnIndexAndATriggerAreMadeAndReadBackAndTheIndexIsDropped()
		{
			Designers.Run("DROP TABLE IF EXISTS TDT2");
			Designers.Run("DROP TABLE IF EXISTS TDL2");
			Designers.Run("CREATE TABLE TDL2 (ID INTEGER)");
			IBMVSDesigner designer = Designers.Launch("TableDesignerFactory", null);
			NewTable(designer, "TDT2", 1);
			NewIndex(designer, "TDT2_IX");
			Control triggers = Show<IBM.Data.Tools.GUI.Designers.Triggers.TriggersView>(designer, 5);
			((KeysListWidget)triggers.Controls["keysListWidget1"]).btnAdd.PerformClick();
			Type(triggers, "ibmvssqlEditor1", "INSERT INTO TDL2 VALUES (N.COLUMN1)");
			string script = Designers.Click(designer, ExecuteScript);
			Assert.Contains("CREATE INDEX TDT2_IX ON DB2INST1.TDT2 (COLUMN1 ASC)", script);
			Assert.Contains("FOR EACH ROW MODE DB2SQL", script);
			Designers.Run("INSERT INTO TDT2 VALUES (7)");
			Assert.Equal(7, Scalar("SELECT ID FROM TDL2"));
			designer.Close();

			// Opened again, the table shows its index and its trigger as DB2 words it.
			designer = Designers.Launch("TableDesignerFactory", "DB2INST1.TDT2");
			KeysListWidget triggerList = (KeysListWidget)Show<IBMVSDesignerView>(designer, 5).Controls["keysListWidget1"];
			Assert.Equal("NEWTRIGGER1", triggerList.gridKeys.GetValue(1, 1));
			Assert.Equal("INSERT INTO TDL2 VALUES (N.COLUMN1)", ((IBMVSSQLEditor)designer.GetView(5).Controls["ibmvssqlEditor1"]).Text.Trim());
			KeysListWidget indexList = (KeysListWidget)Show<IBMVSDesignerView>(designer, 2).Controls["keysListWidget1"];
			Assert.Equal("TDT2_IX", indexList.gridKeys.GetValue(1, 1));
			indexList.gridKeys.Row = 1;
			indexList.btnRemove.PerformClick();
			Assert.Contains("DROP INDEX DB2INST1.TDT2_IX", Designers.Click(designer, ExecuteScript));
			Assert.Null(Scalar("SELECT INDNAME FROM SYSCAT.INDEXES WHERE INDNAME = 'TDT2_IX'"));
			Designers.Click(designer, CNLS.loadString("TOOLBAR_DROP_CMD"));
			Assert.Null(Scalar("SELECT TABNAME FROM SYSCAT.TABLES WHERE TABNAME = 'TDT2'"));
		}

		[Fact]
		public void EachDeployInOneWindowSendsOnlyTheNextChangeAndTheConsoleShowsItInTheOrderOfItsStatements()
		{
			Designers.Run("DROP TABLE IF EXISTS TDT3");
			Designers.Run("DROP TABLE IF EXISTS TDL3");
			Designers.Run("CREATE TABLE TDL3 (ID INTEGER)");
			IBMVSDesigner designer = Designers.Launch("TableDesignerFactory", null);
			TableKeysView keys = NewTableAndKey(designer, "TDT3", 1);
			Forward(keys.ColumnsSelector, 1);
			Edit(keys.KeysList.gridKeys, 1, 1, "PK_TDT3");
			NewIndex(designer, "TDT3_IX");
			Assert.Contains("CREATE INDEX TDT3_IX", Designers.Click(designer, ExecuteScript));

			// A column added after the CREATE deploys alone, as after reopening.
			Show<TableColumnsView>(designer, 0).columnsGridWidget.btnAdd.PerformClick();
			string script = Designers.Click(designer, ExecuteScript);
			Assert.Contains("ALTER TABLE DB2INST1.TDT3 ADD COLUMN COLUMN2", script);
			Assert.DoesNotContain("PK_TDT3", script);
			Assert.DoesNotContain("TDT3_IX", script);
			Assert.Contains(CNLS.loadString("MSG_COMMAND_SUCCESS"), script);
			designer.Close();

			// The existing table gets a trigger, then a second one: only the second is made.
			designer = Designers.Launch("TableDesignerFactory", "DB2INST1.TDT3");
			Control triggers = Show<IBM.Data.Tools.GUI.Designers.Triggers.TriggersView>(designer, 5);
			KeysListWidget triggerList = (KeysListWidget)triggers.Controls["keysListWidget1"];
			triggerList.btnAdd.PerformClick();
			Type(triggers, "ibmvssqlEditor1", "INSERT INTO TDL3 VALUES (N.COLUMN1)");
			Assert.Contains("CREATE TRIGGER NEWTRIGGER1", Designers.Click(designer, ExecuteScript));
			triggerList.btnAdd.PerformClick();
			Type(triggers, "ibmvssqlEditor1", "INSERT INTO TDL3 VALUES (N.COLUMN2)");
			script = Designers.Click(designer, ExecuteScript);
			Assert.DoesNotContain("TRIGGER NEWTRIGGER1", script);
			Assert.Contains("CREATE TRIGGER NEWTRIGGER2", script);
			Assert.Contains(CNLS.loadString("MSG_COMMAND_SUCCESS"), script);
			designer.Close();

			// The console shows the tables of two statements in their order.
			IBMVSDesigner console = Designers.Launch("CmdConsoleFactory", "console test");
			CodeView editor = ((ScriptCodeEditorView)console.GetView(0)).GetCodeEditor("ibmvsideCodeEditor1");
			editor.SetText("=>SELECT COLNAME FROM SYSCAT.COLUMNS WHERE TABNAME = 'TDT3' ORDER BY COLNO; "
				+ "SELECT TRIGNAME FROM SYSCAT.TRIGGERS WHERE TABNAME = 'TDT3' ORDER BY TRIGNAME");
			Designers.Click(console, CNLS.loadString("BUTTON_EXECUTE"));
			string rows = CNLS.loadString("MSG_COMMAND_SELECT", new string[] { "2" });
			Assert.EndsWith("TRIGNAME\nCOLNAME\t\nCOLUMN1\t\nCOLUMN2\t\n" + rows + "\nTRIGNAME   \t\nNEWTRIGGER1\t\nNEWTRIGGER2\t\n" + rows + "\n=>",
				editor.GetText());
			console.Close();
		}
	}
}
