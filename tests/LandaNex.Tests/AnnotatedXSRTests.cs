using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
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
		private const string Order = "<xs:schema xmlns:xs=\"http://www.w3.org/2001/XMLSchema\"><xs:element name=\"order\"><xs:complexType><xs:sequence>" +
			"<xs:element name=\"quantity\" type=\"xs:int\"/></xs:sequence><xs:attribute name=\"part\" type=\"xs:string\"/></xs:complexType></xs:element></xs:schema>";

		/// <summary>
		/// Runs an action, answering each window that it opens with answer (a message box first),
		/// after the timer's tick (a window that the answer opens is answered in turn).
		/// </summary>
		private static void Answering(Action action, Action<Form> answer)
		{
			Timer timer = new Timer { Interval = 200 };
			HashSet<Form> answered = new HashSet<Form>();
			timer.Tick += (sender, e) =>
			{
				Form form = Application.OpenForms.Cast<Form>().Where(open => open.Modal && open.Visible && !answered.Contains(open))
					.OrderBy(open => open.Name == "OpenSourceForm" || open is RegisterAnnotatedSchemaForm).FirstOrDefault();
				if (form == null)
					return;
				answered.Add(form);
				form.BeginInvoke((Action)(() =>
				{
					answer(form);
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

		private static void Click(Control form, string name)
		{
			((Button)form.Controls.Find(name, true)[0]).PerformClick();
		}

		[Fact]
		public void AnXsdFileIsMappedOntoTwoColumnsAndRegisteredAnnotatedAfterAWsdlWithNoSchemaIsRefused()
		{
			Designers.Run("CREATE TABLE IF NOT EXISTS AXT1 (PART VARCHAR(20), QUANTITY INTEGER)");
			Designers.Run("DELETE FROM SYSIBM.SYSXSROBJECTS WHERE XSROBJECTNAME = 'AXSRT1'");
			string folder = Path.Combine(Path.GetTempPath(), "axsrtests");
			Directory.CreateDirectory(folder);
			File.WriteAllText(Path.Combine(folder, "order.xsd"), Order);
			File.WriteAllText(Path.Combine(folder, "none.wsdl"), "<definitions xmlns=\"http://schemas.xmlsoap.org/wsdl/\"/>");
			string refused = null;
			IBMVSDesigner designer = null;
			Answering(() => designer = Designers.Launch("AnnotatedXSRDesignerFactory", ""), form =>
			{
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
			Assert.NotNull(refused);
			AnnotatedXSRMainView view = (AnnotatedXSRMainView)designer.GetView(0);
			GraphGenerator mapping = (GraphGenerator)view.Controls["mappingXSD1"];
			ToolStrip tools = (ToolStrip)mapping.Controls["mappingToolBar"];
			((ToolStripComboBox)tools.Items["tableList"]).SelectedItem = "DB2INST1.AXT1";
			tools.Items.Cast<ToolStripItem>().First(item => item.Text == CNLS.loadString("AXSM_ADD_TABLE")).PerformClick();
			Table table = (Table)mapping.flowChart.Tables[0];
			TreeNode order = mapping.tree.Nodes[0];
			foreach (TreeNode node in new[] { order.Nodes[0], order.Nodes[1] })
			{
				mapping.tree.SelectedNode = node;
				table.CurrentRow = node.Index;
				mapping.flowChart.ActiveObject = table;
				mapping.HandleCtrlJ();
			}
			ArrowTag shown = (ArrowTag)((PropertyControlWidget)view.Controls["linkprop"]).PropertyClass;
			Assert.Equal(new[] { "/order/quantity", "DB2INST1.AXT1.QUANTITY" }, new[] { shown.SourceLocation, shown.TargetLocation });

			ToolStripItem execute = ((ToolStrip)designer.Controls["toolBar"]).Items.Cast<ToolStripItem>().First(item => item.Text == CNLS.loadString("TOOLBAR_EXECUTE_SCRIPT_CMD"));
			Answering(() => execute.PerformClick(), form =>
			{
				((XSRMainView)form.Controls.Cast<Control>().First(control => control is XSRMainView)).ObjectHeader.txtObjectID.Text = "AXSRT1";
				Click(form, "okButton");
			});
			string annotated = File.ReadAllText(Path.Combine(folder, "order.annotated.xsd"));
			Assert.Contains("<db2-xdb:column>PART</db2-xdb:column>", annotated);
			Assert.Contains("<db2-xdb:column>QUANTITY</db2-xdb:column>", annotated);
			string error;
			DataTable registered = ((DataSet)Designers.Connection().VsConnInst.ExecuteScript("SELECT STATUS, DECOMPOSITION FROM SYSIBM.SYSXSROBJECTS WHERE XSROBJECTNAME = 'AXSRT1'",
				VSTransactionOption.NoCommit, out error)[0]).Tables[0];
			Assert.Equal(new object[] { "C", "Y" }, registered.Rows[0].ItemArray);

			// The active arrow removed, the schema written again maps the other column alone, once.
			mapping.HandleCtrlK();
			annotated = File.ReadAllText(mapping.getOutputFileName(".xsd"));
			Assert.DoesNotContain("QUANTITY", annotated);
			Assert.Single(annotated.Split(new[] { "<db2-xdb:rowSetMapping" }, StringSplitOptions.None).Skip(1));
			designer.Close();
		}
	}
}
