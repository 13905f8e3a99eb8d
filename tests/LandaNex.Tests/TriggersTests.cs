using System.Collections.Generic;
using System.Windows.Forms;

using IBM.Data.Tools.GUI.Designers;
using IBM.Data.Tools.GUI.Designers.Triggers;
using IBM.Data.Tools.IBMObjects;
using IBM.Data.Tools.Widgets;
using Xunit;

namespace LandaNex.Tests
{
	public class TriggersTests
	{
		/// <summary>
		/// Four triggers of a table on the stand-in (made in PostgreSQL's own syntax, which the
		/// client stand-in passes on), as the table designer's input object reads them.
		/// </summary>
		private static TableWithColumns TableWithFourTriggers()
		{
			Designers.Run("DROP TABLE IF EXISTS TRT1");
			Designers.Run("CREATE TABLE TRT1 (ID INTEGER, NAME VARCHAR(20))");
			// One statement with a ";" in its body: not through a script, which would split it there.
			System.Data.Common.DbCommand function = Designers.Connection().VsConnInst.DbConnectionInst.CreateCommand();
			function.CommandText = "CREATE OR REPLACE FUNCTION TRF() RETURNS TRIGGER LANGUAGE PLPGSQL AS $$ BEGIN RETURN NULL; END $$";
			function.ExecuteNonQuery();
			foreach (string name in new string[] { "TRA", "TRB", "TRC", "TRD" })
				Designers.Run("CREATE TRIGGER " + name + " AFTER INSERT ON TRT1 FOR EACH ROW EXECUTE FUNCTION TRF()");
			TableWithColumns table = new TableWithColumns();
			table.Parent = Designers.Connection();
			table.Schema = "DB2INST1";
			table.Name = "TRT1";
			table.RefreshColumns();
			table.RefreshTriggers();
			return table;
		}

		private static string Flags(TableWithColumns table)
		{
			string flags = "";
			foreach (ITrigger trigger in table.ListOfTriggers)
				flags += ((TriggerObject)trigger).Name + ":" + ((TriggerObject)trigger).ACTION + " ";
			return flags.Trim();
		}

		[Fact]
		public void ADroppedTriggerIsRemovedAndTheUnchangedOnesFromTheFirstMovedRowAreRemade()
		{
			TableWithColumns table = TableWithFourTriggers();
			TableWithColumns original = (TableWithColumns)table.Clone();
			IBMVSDesigner designer = new IBMVSDesigner();
			designer.InputObject = table;
			designer.ManagerID = "TABLE";
			TriggersView view = new TriggersView();
			view.ParentDesigner = designer;
			Form window = new Form();
			window.Controls.Add(view);
			window.Show();
			view.Initialize(designer, Designers.Connection().VsConnInst.GetXml());
			view.FromObject(table);
			KeysListWidget list = (KeysListWidget)view.Controls["keysListWidget1"];
			Assert.Equal(5, list.gridKeys.Rows);

			// TRD (row 4) is dropped; TRC (row 3) goes up over TRB; a new trigger is added last.
			list.gridKeys.Row = 4;
			list.btnRemove.PerformClick();
			list.gridKeys.Row = 3;
			list.btnUp.PerformClick();
			list.btnAdd.PerformClick();
			Assert.Equal("TRC", list.gridKeys.GetValue(1, 2));
			view.ToObject(table);
			Assert.Equal("TRD:REMOVE TRA:NOP TRC:ALTER TRB:ALTER NEWTRIGGER5:ADD", Flags(table));

			// The script drops the dropped and the moved triggers, then makes the moved ones again
			// in their new order, and the new one.
			string ddl = Designers.Connection().VsConnInst.TablesFolderProvider.GetTriggersDDL(original, table);
			string[] statements = ddl.Split(';');
			Assert.Equal(6, statements.Length);
			Assert.Equal("DROP TRIGGER DB2INST1.TRD", statements[0].Trim());
			Assert.Equal("DROP TRIGGER DB2INST1.TRC", statements[1].Trim());
			Assert.Equal("DROP TRIGGER DB2INST1.TRB", statements[2].Trim());
			Assert.StartsWith("CREATE TRIGGER DB2INST1.TRC AFTER INSERT ON DB2INST1.TRT1", statements[3].Trim());
			Assert.StartsWith("CREATE TRIGGER DB2INST1.TRB AFTER INSERT ON DB2INST1.TRT1", statements[4].Trim());
			Assert.StartsWith("CREATE TRIGGER NEWTRIGGER5 AFTER INSERT ON DB2INST1.TRT1", statements[5].Trim());
			window.Close();
		}
	}
}
