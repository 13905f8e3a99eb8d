/*
 * Drives the web service designer for table DB2INST1.EMP from naming to deployment and back.
 * Prepare names the service and sets its port by timer while the advanced options dialog is up.
 * The test then checks four things: a name with a space makes no project, the WSDL is generated,
 * the deployed service answers on its own port, and a reopened stored service refuses drop. A
 * procedure operation must come out as a CALL, and a name already stored is reported. The finally
 * block shuts the server down and removes the stored row, procedure and files, whether or not the
 * asserts passed.
 */
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Windows.Forms;

using IBM.Data.Tools.Extension.Common;
using IBM.Data.Tools.GUI.Designers;
using IBM.Data.Tools.GUI.Designers.ServerManagement;
using IBM.Data.Tools.Provider.Common;
using IBM.Data.Tools.Utilities.Common;
using IBM.Data.Tools.Widgets;
using Xunit;

namespace LandaNex.Tests
{
	public class DataWebServiceTests
	{
		/// <summary>
		/// Names the service and points it at the application server stand-in on a port of this
		/// run's own, through the advanced options as a user does.
		/// </summary>
		private static WebSvceInfoView Prepare(IBMVSDesigner designer, string name, int port)
		{
			WebSvceInfoView view = (WebSvceInfoView)designer.GetView(0);
			view.Controls.Find("txtWebSvceName", true)[0].Text = name;
			// Started before the button click, so it is already ticking while the dialog that the
			// click opens is up. It stops after accepting once, so later dialogs are left alone.
			Timer answer = new Timer { Interval = 100 };
			answer.Tick += (sender, e) =>
			{
				foreach (Form form in Application.OpenForms)
				{
					// Other open forms, such as the designer's own window, are skipped, and the
					// timer keeps polling every 100 ms until the options dialog is visible.
					if (form is WebSvceAdvOptionsWidget && form.Visible)
					{
						form.Controls.Find("txtPort", true)[0].Text = port.ToString();
						form.AcceptButton.PerformClick();
						answer.Stop();
						return;
					}
				}
			};
			answer.Start();
			((Button)view.Controls.Find("btnAdvOptions", true)[0]).PerformClick();
			return view;
		}

		[Fact]
		public void ServiceOfATableIsNamedDeploysRunsIsStoredReopensWithoutDropAndKeepsItsName()
		{
			// Names and port of this run alone: the project folder and archives are in the shared
			// temporary folder.
			string name = "DSWS" + Process.GetCurrentProcess().Id;
			// Port 0 has the system choose an unused loopback port, which is read back and
			// released for the application server to use.
			TcpListener free = new TcpListener(IPAddress.Loopback, 0);
			free.Start();
			int port = ((IPEndPoint)free.LocalEndpoint).Port;
			free.Stop();
			string server = Path.Combine(ExtensionUtil.ToolsLocation, "AppServer");
			// The server reads its port from conf/port, written before any deploy so that the
			// server and the consumer's URL agree.
			File.WriteAllText(Path.Combine(server, "conf", "port"), port.ToString());
			try
			{
				IBMVSDesigner designer = Designers.Launch("DSWSDesignerFactory", "DB2INST1.EMP");
				// The space in the name must keep the execute from reporting creation and from
				// making the project folder.
				WebSvceInfoView view = Prepare(designer, name + " BAD", port);
				Assert.DoesNotContain(CNLS.loadString("WEBSERVICE_CREATE_MSG"), Designers.Click(designer, CNLS.loadString("TOOLBAR_EXECUTE_SCRIPT_CMD")));
				Assert.False(Directory.Exists(Path.Combine(Path.GetTempPath(), "dwsdotnetprojects", "svcProject" + name + " BAD")));
				// The same view is renamed, so the port already set stays.
				view.Controls.Find("txtWebSvceName", true)[0].Text = name;
				Assert.Equal(4, view.OperationsWidget.gridColumns.DataSource.Rows.Count);
				string wsdl = Designers.Click(designer, CNLS.loadString("TOOLBAR_SHOW_SCRIPT_CMD"));
				Assert.Contains("<wsdl:operation name=\"Operation4\">", wsdl);
				Assert.Contains("<xsd:element name=\"SALARY\" nillable=\"true\" type=\"xsd:decimal\"", wsdl);

				// The deploy output must carry the success message followed by the service name.
				string deploy = Designers.Click(designer, CNLS.loadString("TOOLBAR_EXECUTE_SCRIPT_CMD"));
				Assert.Contains(CNLS.loadString("WEBSERVICE_DEPLOY_SUCCESS") + " " + name, deploy);
				IBMWebServiceConsumer consumer = new IBMWebServiceConsumer();
				consumer.Initialize("http://localhost:" + port + "/svcProject" + name + "/wsdl");
				Assert.Equal(new[] { "Operation1", "Operation2", "Operation3", "Operation4" }, consumer.GetOperations());
				consumer.InitializeParamInfo("Operation3");
				Assert.Equal("INTEGER", consumer.ParamNameDbTypeList["p1"]);
				Assert.Contains("Operation1", Designers.Click(designer, CNLS.loadString("cmdidWebServiceRun")));
				designer.Close();

				// Launched by the service's name, the designer reads the stored definition rather
				// than the table.
				designer = Designers.Launch("DSWSDesignerFactory", name);
				view = (WebSvceInfoView)designer.GetView(0);
				Assert.Equal(4, view.OperationsWidget.gridColumns.DataSource.Rows.Count);
				Assert.Contains("Operation1", Designers.Click(designer, CNLS.loadString("cmdidWebServiceRun")));
				// Click throws when the drop button is absent or disabled, which is what a
				// reopened service must show.
				Assert.Throws<System.Exception>(() => Designers.Click(designer, CNLS.loadString("TOOLBAR_DROP_CMD")));
				designer.Close();

				// An operation calls a procedure whose name holds a word of SQL.
				Designers.Run("-- <ScriptOptions statementSeparator=\"@\"/>\nCREATE PROCEDURE UPDATE_BONUS (IN X INTEGER) LANGUAGE SQL\nBEGIN END\n@");
				designer = Designers.Launch("DSWSDesignerFactory", "DB2INST1.EMP");
				view = Prepare(designer, name, port);
				// The procedure's name begins with the SQL word UPDATE, yet the generated
				// configuration must still call it.
				view.OperationsWidget.gridColumns.DataSource.Rows.Add("Operation5", "DB2INST1.UPDATE_BONUS");
				System.Xml.XmlDocument config;
				view.BuildGeneratorConfig(out config);
				Assert.Contains("CALL DB2INST1.UPDATE_BONUS (", config.OuterXml);
				// The deploy above stored this name, so a second service of the same name is
				// refused.
				Assert.Contains(CNLS.loadString("USER_ERROR_WEBSERVICE_NAME_EXISTS"), Designers.Click(designer, CNLS.loadString("TOOLBAR_EXECUTE_SCRIPT_CMD")));
				designer.Close();
			}
			finally
			{
				Process.Start(Path.Combine(server, "bin", "shutdown.bat")).WaitForExit();
				Designers.Run("DROP PROCEDURE IF EXISTS UPDATE_BONUS");
				// The ? parameter is bound to the run's name, so only this run's row is deleted.
				VSCommand remove = Designers.Connection().VsConnInst.CreateCommand("DELETE FROM SYSWS.DTWSPRJ95 WHERE SVCNAME = ?");
				IDbDataParameter stored = remove.DbCommandInst.CreateParameter();
				stored.Value = name;
				remove.DbCommandInst.Parameters.Add(stored);
				remove.ExecuteCommand();
				Directory.Delete(Path.Combine(Path.GetTempPath(), "dwsdotnetprojects", "svcProject" + name), true);
				// File.Delete ignores a missing file, so archives that were never made do not stop
				// the cleanup.
				File.Delete(Path.Combine(Path.GetTempPath(), "Temp", "svcProject" + name + ".zip"));
				File.Delete(Path.Combine(Path.GetTempPath(), "Temp", "svcProject" + name + ".war"));
				File.Delete(Path.Combine(server, "deploy", "svcProject" + name + ".war"));
			}
		}
	}
}
