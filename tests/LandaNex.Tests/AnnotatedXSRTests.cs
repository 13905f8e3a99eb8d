/*
 * Drives the annotated XML schema designer end to end against a DB2 connection. Each test writes
 * schema files to a per-process temp folder, launches the designer, and fills its modal dialogs
 * through Answering, which polls for modal windows on a timer while the launching or clicking call
 * is blocked. A column is mapped by selecting a tree node, making a table row current and
 * activating the table before HandleCtrlJ, so the node's index picks the row. Registration goes
 * through the Execute toolbar button, and the results are checked in the written annotated files
 * and in the SYSIBM XSR catalog tables.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;

using IBM.Data.Tools.GUI.Designers;
using IBM.Data.Tools.GUI.Designers.AnnotatedXMLSchema;
using IBM.Data.Tools.GUI.Designers.XMLSchema;
using IBM.Data.Tools.Provider.Common;
using IBM.Data.Tools.Utilities.Common;
using IBM.Data.Tools.Widgets;
using MindFusion.FlowChartX;
using Xunit;

namespace LandaNex.Tests
{
	public class AnnotatedXSRTests
	{
		/// <summary>
		/// One element, order, with a quantity child element and a part attribute, so the tree has
		/// two nodes to map onto the two columns of AXT1.
		/// </summary>
		private const string Order = "<xs:schema xmlns:xs=\"http://www.w3.org/2001/XMLSchema\"><xs:element name=\"order\"><xs:complexType><xs:sequence>" +
			"<xs:element name=\"quantity\" type=\"xs:int\"/></xs:sequence><xs:attribute name=\"part\" type=\"xs:string\"/></xs:complexType></xs:element></xs:schema>";

		// A folder of this run's own, which the tests of another worktree don't write.
		private static readonly string Folder = Path.Combine(Path.GetTempPath(), "axsrtests" + Process.GetCurrentProcess().Id);

		/// <summary>
		/// Runs an action, answering each window that it opens with answer (a message box first),
		/// after the timer's tick (a window that the answer opens is answered in turn).
		/// </summary>
		private static void Answering(Action action, Action<Form> answer)
		{
			// A WinForms timer ticks on the UI thread, so it still fires while action is blocked
			// inside a modal dialog's message loop.
			Timer timer = new Timer { Interval = 200 };
			HashSet<Form> answered = new HashSet<Form>();
			// Each tick answers at most one window; the answered set keeps a window from being
			// handed to answer twice while an earlier answer is still running.
			timer.Tick += (sender, e) =>
			{
				// OrderBy puts false before true, so a message box or other window is picked ahead
				// of OpenSourceForm or RegisterAnnotatedSchemaForm when both are open, such as a
				// refusal box opened from OpenSourceForm's own OK.
				Form form = Application.OpenForms.Cast<Form>().Where(open => open.Modal && open.Visible && !answered.Contains(open))
					.OrderBy(open => open.Name == "OpenSourceForm" || open is RegisterAnnotatedSchemaForm).FirstOrDefault();
				if (form == null)
					return;
				answered.Add(form);
				// Queued rather than called here, so the answer runs after the tick handler
				// returns, in the window's message loop.
				form.BeginInvoke((Action)(() =>
				{
					answer(form);
					// Removed only after answer returns: if the window stays open (a refused OK),
					// a later tick answers it again, now seeing state the earlier answer set.
					answered.Remove(form);
				}));
			};
			timer.Start();
			try
			{
				action();
			}
			finally
			{
				timer.Stop();
			}
		}

		/// <summary>
		/// Finds the first control of that name at any depth and clicks it; the name must exist and
		/// be a Button, or the index or cast throws.
		/// </summary>
		private static void Click(Control form, string name)
		{
			((Button)form.Controls.Find(name, true)[0]).PerformClick();
		}

		[Fact]
		public void AnXsdFileIsMappedOntoTwoColumnsAndRegisteredAnnotatedAfterAWsdlWithNoSchemaIsRefused()
		{
			// The table is kept across runs, but the registered object is deleted first so that
			// registering AXSRT1 again starts from an empty catalog row.
			Designers.Run("CREATE TABLE IF NOT EXISTS AXT1 (PART VARCHAR(20), QUANTITY INTEGER)");
			Designers.Run("DELETE FROM SYSIBM.SYSXSROBJECTS WHERE XSROBJECTNAME = 'AXSRT1'");
			string folder = Folder;
			Directory.CreateDirectory(folder);
			File.WriteAllText(Path.Combine(folder, "order.xsd"), Order);
			File.WriteAllText(Path.Combine(folder, "none.wsdl"), "<definitions xmlns=\"http://schemas.xmlsoap.org/wsdl/\"/>");
			// Stays null until the refusal box is answered; the handler below uses it to choose
			// between the WSDL attempt and the file.
			string refused = null;
			IBMVSDesigner designer = null;
			Answering(() => designer = Designers.Launch("AnnotatedXSRDesignerFactory", ""), form =>
			{
				// Any window that is not OpenSourceForm is taken as the refusal of the schema-less
				// WSDL; its title is kept and it is closed.
				if (form.Name != "OpenSourceForm")
				{
					refused = form.Text;
					form.Close();
				}
				else if (refused == null)
				{
					((RadioButton)form.Controls.Find("optFromWebService", true)[0]).Checked = true;
					form.Controls.Find("txtWebServiceLink", true)[0].Text = Path.Combine(folder, "none.wsdl");
					Click(form, "btnOk");
				}
				else
				{
					((RadioButton)form.Controls.Find("optfromFile", true)[0]).Checked = true;
					form.Controls.Find("txtFileName", true)[0].Text = Path.Combine(folder, "order.xsd");
					Click(form, "btnOk");
				}
			});
			// Proves the WSDL was refused before the .xsd file was accepted.
			Assert.NotNull(refused);
			AnnotatedXSRMainView view = (AnnotatedXSRMainView)designer.GetView(0);
			GraphGenerator mapping = (GraphGenerator)view.Controls["mappingXSD1"];
			ToolStrip tools = (ToolStrip)mapping.Controls["mappingToolBar"];
			((ToolStripComboBox)tools.Items["tableList"]).SelectedItem = "DB2INST1.AXT1";
			// The toolbar item is found by its localized text, so this follows the strings CNLS
			// loads.
			tools.Items.Cast<ToolStripItem>().First(item => item.Text == CNLS.loadString("AXSM_ADD_TABLE")).PerformClick();
			Table table = (Table)mapping.flowChart.Tables[0];
			TreeNode order = mapping.tree.Nodes[0];
			// Node index i is mapped onto row i of the table, so the tree's first two nodes must
			// line up with AXT1's column order.
			foreach (TreeNode node in new[] { order.Nodes[0], order.Nodes[1] })
			{
				mapping.tree.SelectedNode = node;
				table.CurrentRow = node.Index;
				mapping.flowChart.ActiveObject = table;
				// The active object must be the table with a current row set, or HandleCtrlJ has
				// no row to link the selected node to.
				mapping.HandleCtrlJ();
			}
			// The link property panel shows the last arrow made, that of the second pass.
			ArrowTag shown = (ArrowTag)((PropertyControlWidget)view.Controls["linkprop"]).PropertyClass;
			Assert.Equal(new[] { "/order/quantity", "DB2INST1.AXT1.QUANTITY" }, new[] { shown.SourceLocation, shown.TargetLocation });

			ToolStripItem execute = ((ToolStrip)designer.Controls["toolBar"]).Items.Cast<ToolStripItem>().First(item => item.Text == CNLS.loadString("TOOLBAR_EXECUTE_SCRIPT_CMD"));
			// The registration dialog is answered by naming the object AXSRT1 in its XSRMainView
			// and pressing OK.
			Answering(() => execute.PerformClick(), form =>
			{
				((XSRMainView)form.Controls.Cast<Control>().First(control => control is XSRMainView)).ObjectHeader.txtObjectID.Text = "AXSRT1";
				Click(form, "okButton");
			});
			// Executing writes the annotated schema beside the source, with ".annotated" put
			// before the extension.
			string annotated = File.ReadAllText(Path.Combine(folder, "order.annotated.xsd"));
			Assert.Contains("<db2-xdb:column>PART</db2-xdb:column>", annotated);
			Assert.Contains("<db2-xdb:column>QUANTITY</db2-xdb:column>", annotated);
			string error;
			DataTable registered = ((DataSet)Designers.Connection().VsConnInst.ExecuteScript("SELECT STATUS, DECOMPOSITION FROM SYSIBM.SYSXSROBJECTS WHERE XSROBJECTNAME = 'AXSRT1'",
				VSTransactionOption.NoCommit, out error)[0]).Tables[0];
			// The catalog row of the registered object must hold the flags C and Y in STATUS and
			// DECOMPOSITION.
			Assert.Equal(new object[] { "C", "Y" }, registered.Rows[0].ItemArray);

			// The active arrow removed, the schema written again maps the other column alone, once.
			mapping.HandleCtrlK();
			annotated = File.ReadAllText(mapping.getOutputFileName(".xsd"));
			Assert.DoesNotContain("QUANTITY", annotated);
			// Splitting on the opening of rowSetMapping and skipping the text before the first
			// gives one piece per mapping; exactly one must remain.
			Assert.Single(annotated.Split(new[] { "<db2-xdb:rowSetMapping" }, StringSplitOptions.None).Skip(1));
			designer.Close();
		}

		/// <summary>
		/// Runs a query without committing and returns the first result table; the error text is
		/// not checked.
		/// </summary>
		private static DataTable Query(string sql)
		{
			string error;
			return ((DataSet)Designers.Connection().VsConnInst.ExecuteScript(sql, VSTransactionOption.NoCommit, out error)[0]).Tables[0];
		}

		[Fact]
		public void AMappingOntoAnIncludedDocumentIsRegisteredInItThenTheObjectIsASourceAndItsImportTestsIt()
		{
			// Both documents share the urn:lib target namespace, as xs:include requires; {0} takes
			// each document's body.
			const string Lib = "<xs:schema xmlns:xs=\"http://www.w3.org/2001/XMLSchema\" targetNamespace=\"urn:lib\" xmlns=\"urn:lib\" elementFormDefault=\"qualified\">{0}</xs:schema>";
			Designers.Run("CREATE TABLE IF NOT EXISTS AXT2 (TITLE VARCHAR(50), AUTHOR VARCHAR(50))");
			Designers.Run("DELETE FROM SYSIBM.SYSXSROBJECTS WHERE XSROBJECTNAME = 'AXSRT2'");
			Directory.CreateDirectory(Folder);
			File.WriteAllText(Path.Combine(Folder, "parts.xsd"), string.Format(Lib, "<xs:element name=\"author\" type=\"xs:string\"/>"));
			File.WriteAllText(Path.Combine(Folder, "main.xsd"), string.Format(Lib, "<xs:include schemaLocation=\"parts.xsd\"/><xs:element name=\"book\"><xs:complexType><xs:sequence>" +
				"<xs:element name=\"title\" type=\"xs:string\"/><xs:element ref=\"author\"/></xs:sequence></xs:complexType></xs:element>"));
			string shown = null;
			IBMVSDesigner designer = null;
			// Every window is given main.xsd and OK, which relies on the dialog's default source
			// choice being a file.
			Answering(() => designer = Designers.Launch("AnnotatedXSRDesignerFactory", ""), form =>
			{
				form.Controls.Find("txtFileName", true)[0].Text = Path.Combine(Folder, "main.xsd");
				Click(form, "btnOk");
			});
			GraphGenerator mapping = (GraphGenerator)designer.GetView(0).Controls["mappingXSD1"];
			ToolStrip tools = (ToolStrip)mapping.Controls["mappingToolBar"];
			((ToolStripComboBox)tools.Items["tableList"]).SelectedItem = "DB2INST1.AXT2";
			tools.Items.Cast<ToolStripItem>().First(item => item.Text == CNLS.loadString("AXSM_ADD_TABLE")).PerformClick();
			Table table = (Table)mapping.flowChart.Tables[0];
			TreeNode book = mapping.tree.Nodes.Cast<TreeNode>().First(node => node.Text == "book");
			// Both children of book are mapped by index: title onto row 0 and author onto row 1.
			foreach (TreeNode node in book.Nodes)
			{
				mapping.tree.SelectedNode = node;
				table.CurrentRow = node.Index;
				mapping.flowChart.ActiveObject = table;
				mapping.HandleCtrlJ();
			}
			ToolStrip toolBar = (ToolStrip)designer.Controls["toolBar"];
			Answering(() => toolBar.Items.Cast<ToolStripItem>().First(item => item.Text == CNLS.loadString("TOOLBAR_EXECUTE_SCRIPT_CMD")).PerformClick(), form =>
			{
				((XSRMainView)form.Controls.Cast<Control>().First(control => control is XSRMainView)).ObjectHeader.txtObjectID.Text = "AXSRT2";
				Click(form, "okButton");
			});
			// The included document holds author's mapping, and is registered so.
			DataTable documents = Query("SELECT H.HTYPE, H.SCHEMALOCATION, C.COMPONENT FROM SYSIBM.SYSXSROBJECTS X JOIN SYSIBM.SYSXSROBJECTHIERARCHIES H ON H.XSROBJECTID = X.XSROBJECTID " +
				"JOIN SYSIBM.SYSXSROBJECTCOMPONENTS C ON C.XSRCOMPONENTID = H.XSRCOMPONENTID WHERE X.XSROBJECTNAME = 'AXSRT2' ORDER BY H.HTYPE DESC");
			// One catalog row per document: the primary schema and the included one. HTYPE DESC
			// sorts the primary first, which the assertions below rely on.
			Assert.Equal(2, documents.Rows.Count);
			// The components are stored as bytes and read back as UTF-8.
			string primary = Encoding.UTF8.GetString((byte[])documents.Rows[0][2]), included = Encoding.UTF8.GetString((byte[])documents.Rows[1][2]);
			Assert.Contains("<db2-xdb:column>TITLE</db2-xdb:column>", primary);
			Assert.DoesNotContain("AUTHOR", primary);
			// The primary document's include is rewritten to point at the annotated copy of
			// parts.xsd, under the same location registered for it.
			Assert.Contains("schemaLocation=\"parts.annotated.xsd\"", primary);
			Assert.Equal("parts.annotated.xsd", documents.Rows[1][1]);
			Assert.Contains("<db2-xdb:column>AUTHOR</db2-xdb:column>", included);
			// The included document registered must be the same text as the file written to disk.
			Assert.Equal(included, File.ReadAllText(Path.Combine(Folder, "parts.annotated.xsd")));

			// Import: the annotation test of the object registered decomposes a sample document.
			string result = null;
			// Every window opened by Import is closed; only the annotation test form is filled in
			// first, and its result is read before it closes.
			Answering(() => toolBar.Items.Cast<ToolStripItem>().First(item => item.Text == CNLS.loadString("IMPORT_DATA_TOOLBAR_LABEL")).PerformClick(), form =>
			{
				if (form is AnnotationTestForm)
				{
					form.Controls.Find("richTextBox1", true)[0].Text = "<book xmlns=\"urn:lib\"><title>t</title><author>a</author></book>";
					((Button)form.Controls.Find("button3", true)[0]).PerformClick();
					result = form.Controls.Find("textBox2", true)[0].Text;
				}
				form.Close();
			});
			// The expected result is the localized message for a successful test decomposition.
			Assert.Equal(CNLS.loadString("XSRMTEST1"), result);
			designer.Close();

			// The registered object of two documents is a source, with its tree. Alt+W goes to the
			// schema box and keeps the schema in it.
			string kept = null;
			// Any window but OpenSourceForm would be an error shown while loading the registered
			// object; shown stays null if none appears.
			Answering(() => designer = Designers.Launch("AnnotatedXSRDesignerFactory", ""), form =>
			{
				if (form.Name != "OpenSourceForm")
					shown = form.Text;
				else
				{
					((RadioButton)form.Controls.Find("optFromXSR", true)[0]).Checked = true;
					IBM.Data.Tools.db2vcmui.gui.DB2SchemaConnComboBox schema = (IBM.Data.Tools.db2vcmui.gui.DB2SchemaConnComboBox)form.Controls.Find("cmbXSRSchema", true)[0];
					schema.DB2SchemaName = "SYSIBM";
					// ProcessCmdKey is non-public, so it is called by reflection with an empty
					// Message and the Alt+W keys.
					form.GetType().GetMethod("ProcessCmdKey", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(form, new object[] { new Message(), Keys.Alt | Keys.W });
					// Read before the schema is set to DB2INST1 below, to check that Alt+W left
					// SYSIBM in the box.
					kept = schema.DB2SchemaName;
					schema.DB2SchemaName = "DB2INST1";
					form.Controls.Find("cmbXSRName", true)[0].Text = "AXSRT2";
					Click(form, "btnOk");
				}
				// Closes the dialog if OK left it open; answered again later, it would only be
				// closed.
				form.Close();
			});
			Assert.Null(shown);
			Assert.Equal("SYSIBM", kept);
			mapping = (GraphGenerator)designer.GetView(0).Controls["mappingXSD1"];
			book = mapping.tree.Nodes.Cast<TreeNode>().First(node => node.Text == "book");
			// The object's two documents are merged into one tree: book keeps title and then the
			// included author.
			Assert.Equal(new[] { "title", "author" }, book.Nodes.Cast<TreeNode>().Select(node => node.Text));
			designer.Close();
		}
	}
}
