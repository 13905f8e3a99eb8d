/*
 * Exercises the data view designer against DB2 tables. Each test recreates a table through
 * Designers.Run, opens it with DataViewDesignerFactory, edits the DataTable behind the grid, and
 * saves through the designer's SaveDocument or the view's Update button. Results are checked by
 * reading the table back with Rows, which flattens it to text, and, where shown, by the SQL the
 * save reports. The cases cover keyed and keyless tables, rows still being typed in the grid's new
 * row, imports flagged with IsImportInProgress that must be inserted once, and discards by Cancel,
 * Refresh or Apply.
 */
using System;
using System.Data;
using System.Reflection;
using System.Windows.Forms;

using IBM.Data.Tools.GUI.Designers;
using IBM.Data.Tools.GUI.Designers.DataView;
using IBM.Data.Tools.Provider.Common;
using IBM.Data.Tools.Utilities.Common;
using IBM.Data.Tools.Widgets;
using Xunit;

namespace LandaNex.Tests
{
	public class DataViewTests
	{
		/// <summary>
		/// Flattens a query's result to text, values joined by commas and each row ended by a
		/// semicolon; a NULL converts to an empty string, so rows (2, 'b') and (3, NULL) give
		/// "2,b;3,;".
		/// </summary>
		private static string Rows(string query)
		{
			string error;
			DataTable rows = ((DataSet)Designers.Connection().VsConnInst.ExecuteScript(query, VSTransactionOption.NoCommit, out error)[0]).Tables[0];
			// The query must report no error, or the test fails here and not at a string
			// comparison.
			Assert.Equal("", error);
			string text = "";
			foreach (DataRow row in rows.Rows)
				text += string.Join(",", Array.ConvertAll(row.ItemArray, value => Convert.ToString(value))) + ";";
			return text;
		}

		/// <summary>
		/// Makes the table anew with these rows and opens its data view; returns its grid's rows.
		/// </summary>
		private static DataTable Open(string table, string columns, string rows, out IBMVSDesigner designer)
		{
			// The table is dropped and made anew so that each run starts from only these rows.
			Designers.Run("DROP TABLE IF EXISTS " + table);
			Designers.Run("CREATE TABLE " + table + " (" + columns + ")");
			Designers.Run("INSERT INTO " + table + " VALUES " + rows);
			designer = Designers.Launch("DataViewDesignerFactory", table);
			return ((DataViewMainView)designer.GetView(0)).DataGrid.DataSource;
		}

		/// <summary>
		/// Saves as the IDE's File Save does; returns the lines of the output pane and the texts of
		/// the message boxes.
		/// </summary>
		private static string Save(IBMVSDesigner designer)
		{
			return Designers.Answering(() => ((IBMVSScriptDesigner)designer).SaveDocument());
		}

		[Fact]
		public void RowsAreShownFilteredEditedSavedAndCancelled()
		{
			Designers.Run("DROP TABLE IF EXISTS DVP");
			Designers.Run("CREATE TABLE DVP (ID INTEGER NOT NULL PRIMARY KEY, NAME VARCHAR(20), DOC XML)");
			Designers.Run("INSERT INTO DVP VALUES (1, 'a', '<a/>'), (2, 'b', '<b/>'), (3, 'c', NULL)");
			IBMVSDesigner designer = Designers.Launch("DataViewDesignerFactory", "DVP");
			DataViewMainView view = (DataViewMainView)designer.GetView(0);
			Assert.Equal(3, view.DataGrid.DataSource.Rows.Count);

			DataTable conditions = view.DataFilter.gridCondition.DataSource;
			// The first condition row compares a column with ">" against "1", and MAX_ROWS caps
			// the rows fetched at one: of IDs 2 and 3, the grid must show 2.
			conditions.Rows[0][1] = ">";
			conditions.Rows[0][2] = "1";
			view.DataFilter.MAX_ROWS = "1";
			view.DataFilter.btnApply_Click(null, EventArgs.Empty);
			Assert.Equal(1, view.DataGrid.DataSource.Rows.Count);
			Assert.Equal(2, view.DataGrid.DataSource.Rows[0]["ID"]);

			conditions.Rows[0][1] = "";
			// An empty operator drops the condition and -1 lifts the cap, so all three rows come
			// back before the edits.
			view.DataFilter.MAX_ROWS = "-1";
			view.DataFilter.btnApply_Click(null, EventArgs.Empty);
			DataTable rows = view.DataGrid.DataSource;
			rows.Rows[0]["NAME"] = "x";
			rows.Rows.Add(new object[] { 4, "d", "<d/>" });
			// Deletes row index 2, ID 3, in the refetched table, while the added ID 4 is left to
			// be inserted.
			rows.Rows[2].Delete();
			string output = Save(designer);
			// The reported statements are parameterized and find the updated and deleted rows by
			// the key ID.
			Assert.Contains("UPDATE DB2INST1.DVP SET ID=?,NAME=?,DOC=? WHERE ID=?", output);
			Assert.Contains("INSERT INTO DB2INST1.DVP (ID,NAME,DOC) VALUES(?,?,?)", output);
			Assert.Contains("DELETE FROM DB2INST1.DVP WHERE ID=?", output);
			Assert.Equal("1,x,<a/>;2,b,<b/>;4,d,<d/>;", Rows("SELECT * FROM DVP ORDER BY ID"));

			rows.Rows[0]["NAME"] = "y";
			rows.Rows[1].Delete();
			// Cancel must undo both the uncommitted edit and the deletion, leaving the table with
			// no pending changes.
			view.ActionButtons.CancelButton.PerformClick();
			Assert.Equal("x", rows.Rows[0]["NAME"]);
			Assert.Equal(3, rows.Rows.Count);
			Assert.Null(rows.GetChanges());

			// A row added in the grid (Down on its last row) and still being typed into is cancelled too.
			DataGridView grid = (DataGridView)view.DataGrid.Grid.Controls["view"];
			// The grid's last row is its new row; Down from there, sent through the protected
			// OnKeyDown by reflection, starts a row being typed.
			grid.CurrentCell = grid[0, grid.RowCount - 1];
			typeof(Control).GetMethod("OnKeyDown", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(grid, new object[] { new KeyEventArgs(Keys.Down) });
			grid[0, grid.RowCount - 1].Value = 5;
			// Typing a value puts the row in the table's default view before it is ended, so the
			// view counts four rows.
			Assert.Equal(4, rows.DefaultView.Count);
			view.ActionButtons.CancelButton.PerformClick();
			Assert.Equal(3, rows.DefaultView.Count);
			Assert.Null(rows.GetChanges());
			designer.Close();
		}

		[Fact]
		public void RowsAreUpdatedAndDeletedByTheirKeyElseByTheirComparableColumns()
		{
			Designers.Run("DROP TABLE IF EXISTS DVK");
			// The key is the second column, so the update and the delete must find rows by ID, not
			// by position; Rows lists NAME first.
			Designers.Run("CREATE TABLE DVK (NAME VARCHAR(20), ID INTEGER NOT NULL PRIMARY KEY)");
			Designers.Run("INSERT INTO DVK VALUES ('a', 1), ('b', 2), ('c', 3)");
			IBMVSDesigner designer = Designers.Launch("DataViewDesignerFactory", "DVK");
			DataTable rows = ((DataViewMainView)designer.GetView(0)).DataGrid.DataSource;
			rows.Rows[0]["NAME"] = "x";
			rows.Rows[1].Delete();
			Save(designer);
			Assert.Equal("x,1;c,3;", Rows("SELECT * FROM DVK ORDER BY ID"));
			designer.Close();

			// No key: an XML column is not compared, the others are.
			Designers.Run("DROP TABLE IF EXISTS DVN");
			Designers.Run("CREATE TABLE DVN (DOC XML, ID INTEGER, NAME VARCHAR(20))");
			Designers.Run("INSERT INTO DVN VALUES ('<a/>', 1, 'a'), ('<b/>', 2, 'b')");
			designer = Designers.Launch("DataViewDesignerFactory", "DVN");
			rows = ((DataViewMainView)designer.GetView(0)).DataGrid.DataSource;
			rows.Rows[0].Delete();
			// With no key, each comparable column adds two parameters so that a NULL original
			// matches by IS NULL and any other by equality; the XML column DOC is left out of the
			// WHERE.
			Assert.Contains("DELETE FROM DB2INST1.DVN WHERE ((? = 1 AND ID IS NULL) OR ID=?) AND ((? = 1 AND NAME IS NULL) OR NAME=?)", Save(designer));
			Assert.Equal("<b/>,2,b;", Rows("SELECT * FROM DVN"));
			designer.Close();
		}

		[Fact]
		public void AChangedKeyAKeylessRowARowBeingTypedAndAnImportAreSavedOnce()
		{
			// A changed key value is found by the key's original value.
			IBMVSDesigner designer;
			DataTable rows = Open("DVC", "ID INTEGER NOT NULL PRIMARY KEY, NAME VARCHAR(20)", "(1, 'a'), (2, 'b')", out designer);
			DataViewMainView view = (DataViewMainView)designer.GetView(0);
			// The key itself is changed, so the UPDATE must find the row by its original ID 1, not
			// the new 10.
			rows.Rows[0]["ID"] = 10;
			Save(designer);
			Assert.Equal("2,b;10,a;", Rows("SELECT * FROM DVC ORDER BY ID"));

			// Update inserts a row still being typed into the grid's new row.
			DataGridView grid = (DataGridView)view.DataGrid.Grid.Controls["view"];
			grid.CurrentCell = grid[0, grid.RowCount - 1];
			// Down from the new row starts row 3, which Update must insert although it was never
			// ended; NAME stays NULL.
			typeof(Control).GetMethod("OnKeyDown", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(grid, new object[] { new KeyEventArgs(Keys.Down) });
			grid[0, grid.RowCount - 1].Value = 3;
			Designers.Answering(() => view.ActionButtons.UpdateButton.PerformClick());
			Assert.Equal("2,b;3,;10,a;", Rows("SELECT * FROM DVC ORDER BY ID"));

			// Imported rows, once saved, leave nothing to save again.
			rows.Rows.Clear();
			rows.Rows.Add(new object[] { 4, "d" });
			((DataViewDesigner)designer).IsImportInProgress = true;
			Save(designer);
			Assert.Equal(0, designer.IsDesignerDirty());
			// A second save must not insert ID 4 again, which would fail on its key and show the
			// save error caption.
			Assert.DoesNotContain(CNLS.loadString("DATA_VIEW_ERROR_SAVE_CAPTION"), Save(designer));
			Assert.Equal("2,b;3,;4,d;10,a;", Rows("SELECT * FROM DVC ORDER BY ID"));
			designer.Close();

			// No key: a row is found by the original values of its columns, NULL ones too.
			rows = Open("DVL", "ID INTEGER, NAME VARCHAR(20)", "(1, 'a'), (2, NULL), (3, NULL)", out designer);
			rows.Rows[0]["NAME"] = "x";
			// Row (2, NULL) is found only if its NULL NAME is matched as NULL; the same holds for
			// deleting (3, NULL).
			rows.Rows[1]["ID"] = 20;
			rows.Rows[2].Delete();
			Save(designer);
			Assert.Equal("1,x;20,;", Rows("SELECT * FROM DVL ORDER BY ID"));
			designer.Close();
		}

		[Fact]
		public void AnImportIsSavedByInsertingEveryRowOfTheGrid()
		{
			Designers.Run("DROP TABLE IF EXISTS DVI");
			Designers.Run("CREATE TABLE DVI (ID INTEGER NOT NULL PRIMARY KEY, NAME VARCHAR(20))");
			Designers.Run("INSERT INTO DVI VALUES (1, 'a')");
			DataViewDesigner designer = (DataViewDesigner)Designers.Launch("DataViewDesignerFactory", "DVI");
			DataViewMainView view = (DataViewMainView)designer.GetView(0);
			DataTable rows = view.DataGrid.DataSource;
			// As in an import, the grid holds only the new rows; ID 1 stays in the table because
			// Clear deletes nothing.
			rows.Rows.Clear();
			rows.Rows.Add(new object[] { 2, "b" });
			rows.Rows.Add(new object[] { 3, "c" });
			designer.IsImportInProgress = true;
			// The view's Update saves the import once, as File > Save does; a later change is
			// saved as an edit.
			Designers.Answering(() => view.ActionButtons.UpdateButton.PerformClick());
			// Saving the import must clear the flag, so that the next Update saves the edit of ID
			// 2 as an UPDATE rather than inserting both rows again, which the primary key would
			// refuse.
			Assert.False(designer.IsImportInProgress);
			rows.Rows[0]["NAME"] = "x";
			Assert.DoesNotContain(CNLS.loadString("DATA_VIEW_ERROR_SAVE_CAPTION"), Designers.Answering(() => view.ActionButtons.UpdateButton.PerformClick()));
			Assert.Equal("1,a;2,x;3,c;", Rows("SELECT * FROM DVI ORDER BY ID"));
			designer.Close();
		}

		[Fact]
		public void RowsWithValuesPastThirtyTwoBitsAreInsertedUpdatedAndDeleted()
		{
			IBMVSDesigner designer;
			// The IDs are past Int32.MaxValue, 2147483647, so they must be carried as 64-bit
			// values in each statement.
			DataTable rows = Open("DVB", "ID BIGINT NOT NULL PRIMARY KEY, NAME VARCHAR(20)", "(5000000000, 'a'), (5000000001, 'c')", out designer);
			rows.Rows[0]["NAME"] = "x";
			rows.Rows[1].Delete();
			rows.Rows.Add(new object[] { 6000000000L, "b" });
			Save(designer);
			Assert.Equal("5000000000,x;6000000000,b;", Rows("SELECT * FROM DVB ORDER BY ID"));
			designer.Close();
		}

		[Fact]
		public void AnXmlCellClearedAfterASortIsTheOneShown()
		{
			IBMVSDesigner designer;
			Open("DVS", "ID INTEGER NOT NULL PRIMARY KEY, NAME VARCHAR(20), DOC XML", "(1, 'a', '<a/>'), (2, 'b', '<b/>')", out designer);
			DataViewMainView view = (DataViewMainView)designer.GetView(0);
			DataGridView grid = (DataGridView)view.DataGrid.Grid.Controls["view"];
			// After the descending sort the grid shows ID 2 above ID 1, so its displayed order and
			// the DataTable's order differ.
			grid.Sort(grid.Columns[0], System.ComponentModel.ListSortDirection.Descending);
			view.DataGrid.Grid.Row = 1;
			view.DataGrid.Grid.Col = 3;
			// The expected rows show that the cell at Row 1, Col 3 clears ID 2's document, the one
			// on the first displayed row, and leaves ID 1's.
			view.ShowTransformedXml(null);
			Save(designer);
			Assert.Equal("1,a,<a/>;2,b,;", Rows("SELECT * FROM DVS ORDER BY ID"));
			designer.Close();
		}

		[Fact]
		public void AnImportDiscardedByRefreshApplyOrCancelLeavesLaterChangesSavedAsEdits()
		{
			IBMVSDesigner designer;
			Open("DVR", "ID INTEGER NOT NULL PRIMARY KEY, NAME VARCHAR(20)", "(1, 'a')", out designer);
			DataViewMainView view = (DataViewMainView)designer.GetView(0);
			// Each of Refresh, Apply and Cancel is tried in turn, each on a fresh unsaved import
			// row.
			Action[] discards = { view.ActionButtons.RefreshButton.PerformClick, () => view.DataFilter.btnApply_Click(null, EventArgs.Empty), view.ActionButtons.CancelButton.PerformClick };
			for (int i = 0; i < discards.Length; i++)
			{
				view.DataGrid.DataSource.Rows.Add(new object[] { 2, "b" });
				((DataViewDesigner)designer).IsImportInProgress = true;
				// The discard's message boxes are answered with OK; the added row is thrown away.
				Designers.Answering(discards[i], "OK");
				view.DataGrid.DataSource.Rows[0]["NAME"] = "x" + i;
				Assert.DoesNotContain(CNLS.loadString("DATA_VIEW_ERROR_SAVE_CAPTION"), Designers.Answering(() => view.ActionButtons.UpdateButton.PerformClick()));
				// Only ID 1, renamed, remains: the discard cleared the import so the edit saved as
				// an UPDATE and row 2 was never inserted.
				Assert.Equal("1,x" + i + ";", Rows("SELECT * FROM DVR"));
			}
			designer.Close();
		}
	}
}
