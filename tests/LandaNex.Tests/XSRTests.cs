/*
 * Drives the XML schema repository designer through its controls and toolbar, then checks
 * SYSIBM.SYSXSROBJECTS and SYSXSROBJECTHIERARCHIES with queries. Schema files are written to a
 * temp folder named for the process and opened into the designer header. Clicking the
 * execute-script command registers them and returns the text the tests match against. The first
 * test registers with a comment and runs the import button's annotation test through a timer that
 * handles the modal forms it opens; it then reopens the object and changes its comment. The second
 * covers a name made by the server and a registration that fails and leaves no rows.
 */
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;

using IBM.Data.Tools.GUI.Designers;
using IBM.Data.Tools.GUI.Designers.XMLSchema;
using IBM.Data.Tools.Provider.Common;
using IBM.Data.Tools.Utilities.Common;
using Xunit;

namespace LandaNex.Tests
{
	public class XSRTests
	{
		/// <summary>
		/// Used with string.Format, where {0} takes the schema body, so the text must hold no other
		/// braces.
		/// </summary>
		private const string Schema = "<xs:schema xmlns:xs=\"http://www.w3.org/2001/XMLSchema\" targetNamespace=\"urn:shop\">{0}</xs:schema>";

		/// <summary>
		/// Runs the SQL with NoCommit and returns the first table of the first result; the out
		/// error text is not checked.
		/// </summary>
		private static DataTable Query(string sql)
		{
			string error;
			return ((DataSet)Designers.Connection().VsConnInst.ExecuteScript(sql, VSTransactionOption.NoCommit, out error)[0]).Tables[0];
		}

		/// <summary>
		/// order.xsd, which includes item.xsd beside it; the path of order.xsd.
		/// </summary>
		private static string SchemaFiles(string includes)
		{
			// The process id in the folder name keeps separate processes apart; CreateDirectory
			// does not fail on an existing folder, and both files are rewritten on each call.
			string folder = Path.Combine(Path.GetTempPath(), "xsrtests" + Process.GetCurrentProcess().Id);
			Directory.CreateDirectory(folder);
			File.WriteAllText(Path.Combine(folder, "item.xsd"), string.Format(Schema, "<xs:element name=\"item\"/>"));
			// Only order.xsd gets the include text, making it the primary document and item.xsd
			// the included one beside it.
			File.WriteAllText(Path.Combine(folder, "order.xsd"), string.Format(Schema, includes + "<xs:element name=\"order\"/>"));
			return Path.Combine(folder, "order.xsd");
		}

		private static string Execute(IBMVSDesigner designer)
		{
			// Returns what Designers.Click gives for the execute-script command; the tests match
			// registration and error messages in it.
			return Designers.Click(designer, CNLS.loadString("TOOLBAR_EXECUTE_SCRIPT_CMD"));
		}

		[Fact]
		public void ASchemaAndItsIncludedDocumentAreRegisteredWithACommentThenTheCommentChanges()
		{
			// Removes any earlier XSRT1 registration so the counts start from zero.
			Designers.Run("DELETE FROM SYSIBM.SYSXSROBJECTS WHERE XSROBJECTNAME = 'XSRT1'");
			IBMVSDesigner designer = Designers.Launch("XSRDesignerFactory", "");
			XSRMainView view = (XSRMainView)designer.GetView(0);
			view.ObjectHeader.txtObjectID.Text = "XSRT1";
			// No primary schema file: nothing is registered.
			Execute(designer);
			// Compared as 0L: Assert.Equal with an object on one side matches only if the count is
			// boxed as a long.
			Assert.Equal(0L, Query("SELECT COUNT(*) FROM SYSIBM.SYSXSROBJECTS WHERE XSROBJECTNAME = 'XSRT1'").Rows[0][0]);

			view.ObjectHeader.OpenXSR(SchemaFiles("<xs:include schemaLocation=\"item.xsd\"/>"));
			view.ObjectHeader.decomposeControl.Text = "True";
			view.ObjectHeader.ObjectComment = "the shop's orders";
			Assert.Contains("registered XML schema repository object XSRT1", Execute(designer));
			// ORDER BY H.HTYPE DESC puts the primary row "P" before the included row "D", which
			// the row-index checks below rely on.
			DataTable registered = Query("SELECT X.XSROBJECTSCHEMA, X.STATUS, X.DECOMPOSITION, X.REMARKS, H.HTYPE, H.SCHEMALOCATION FROM SYSIBM.SYSXSROBJECTS X " +
				"JOIN SYSIBM.SYSXSROBJECTHIERARCHIES H ON H.XSROBJECTID = X.XSROBJECTID WHERE X.XSROBJECTNAME = 'XSRT1' ORDER BY H.HTYPE DESC");
			Assert.Equal(2, registered.Rows.Count);
			Assert.Equal(new object[] { "DB2INST1", "C", "Y", "the shop's orders", "P" }, new object[] {
				registered.Rows[0][0], registered.Rows[0][1], registered.Rows[0][2], registered.Rows[0][3], registered.Rows[0][4] });
			Assert.Equal("D", registered.Rows[1][4]);
			Assert.Equal("item.xsd", registered.Rows[1][5]);
			// The Import button's annotation test decomposes a document with the object, in the
			// schema it was registered in (none was typed); a message box it shows is closed.
			string result = null;
			// A Windows Forms timer ticks on the UI thread while the Import click runs a modal
			// loop, so it can reach the forms that click opens.
			Timer answer = new Timer { Interval = 200 };
			answer.Tick += (sender, e) =>
			{
				foreach (Form form in Application.OpenForms.Cast<Form>().Where(open => open.Modal && open.Visible).ToArray())
				{
					// Any other modal form, such as a message box, is closed; the annotation test
					// form is handled only once, guarded by result.
					if (!(form is AnnotationTestForm))
						form.Close();
					else if (result == null)
					{
						// Set at once so later ticks, which can fire before the queued work runs,
						// do not queue it again.
						result = "";
						form.BeginInvoke((MethodInvoker)delegate
						{
							form.Controls.Find("richTextBox1", true)[0].Text = "<order xmlns=\"urn:shop\"/>";
							((Button)form.Controls.Find("button3", true)[0]).PerformClick();
							// The output text box is read before Close, and its text becomes the
							// compared result.
							result = form.Controls.Find("textBox2", true)[0].Text;
							form.Close();
						});
					}
				}
			};
			answer.Start();
			((ToolStrip)designer.Controls["toolBar"]).Items.Cast<ToolStripItem>().First(item => item.Text == CNLS.loadString("IMPORT_DATA_TOOLBAR_LABEL")).PerformClick();
			// The timer is stopped only after the click returns, once its modal forms are closed.
			answer.Stop();
			Assert.Equal(CNLS.loadString("XSRMTEST1"), result);
			// Registered, it is clean until its comment changes.
			Assert.Equal(0, designer.IsDesignerDirty());
			view.ObjectHeader.ObjectComment = "orders";
			Assert.Equal(1, designer.IsDesignerDirty());
			designer.Close();

			// Reopened by schema-qualified name; the loaded name, comment and included document
			// are checked, and the name box is disabled for an existing object.
			designer = Designers.Launch("XSRDesignerFactory", "DB2INST1.XSRT1");
			view = (XSRMainView)designer.GetView(0);
			Assert.Equal("XSRT1", view.ObjectHeader.txtObjectID.Text);
			Assert.Equal("the shop's orders", view.ObjectHeader.ObjectComment);
			Assert.Equal("item.xsd", view.ObjectHeader.IncludedDocuments.Rows[0][0]);
			Assert.False(view.ObjectHeader.txtObjectID.Enabled);
			view.ObjectHeader.ObjectComment = "orders";
			Execute(designer);
			Assert.Equal("orders", Query("SELECT REMARKS FROM SYSIBM.SYSXSROBJECTS WHERE XSROBJECTNAME = 'XSRT1'").Rows[0][0]);
			designer.Close();
		}

		[Fact]
		public void ABlankNameIsMadeByTheServerAndAMissingIncludedDocumentRollsBack()
		{
			IBMVSDesigner designer = Designers.Launch("XSRDesignerFactory", "");
			XSRMainView view = (XSRMainView)designer.GetView(0);
			view.ObjectHeader.OpenXSR(SchemaFiles("<xs:include schemaLocation=\"item.xsd\"/>"));
			Execute(designer);
			// No name was typed, so the name is read back from the box after execution; the count
			// then expects both hierarchy rows under a complete status.
			string name = view.ObjectHeader.txtObjectID.Text;
			Assert.StartsWith("SQL", name);
			Assert.Equal(2L, Query("SELECT COUNT(*) FROM SYSIBM.SYSXSROBJECTS X JOIN SYSIBM.SYSXSROBJECTHIERARCHIES H ON H.XSROBJECTID = X.XSROBJECTID " +
				"WHERE X.XSROBJECTNAME = '" + name + "' AND X.STATUS = 'C'").Rows[0][0]);
			// The generated name differs on each run, so it is deleted here by value.
			Designers.Run("DELETE FROM SYSIBM.SYSXSROBJECTS WHERE XSROBJECTNAME = '" + name + "'");
			designer.Close();

			// An included document that is not given: the server refuses to complete the object,
			// and nothing of it stays.
			Designers.Run("DELETE FROM SYSIBM.SYSXSROBJECTS WHERE XSROBJECTNAME = 'XSRT2'");
			designer = Designers.Launch("XSRDesignerFactory", "");
			view = (XSRMainView)designer.GetView(0);
			view.ObjectHeader.OpenXSR(SchemaFiles("<xs:include schemaLocation=\"item.xsd\"/>"));
			// The include stays in order.xsd while its row is removed, so the error names item.xsd
			// and the zero count shows that no partial object remains.
			view.ObjectHeader.IncludedDocuments.Rows.RemoveAt(0);
			view.ObjectHeader.txtObjectID.Text = "XSRT2";
			Assert.Contains("item.xsd\" that", Execute(designer));
			Assert.Equal(0L, Query("SELECT COUNT(*) FROM SYSIBM.SYSXSROBJECTS WHERE XSROBJECTNAME = 'XSRT2'").Rows[0][0]);
			designer.Close();
		}
	}
}
