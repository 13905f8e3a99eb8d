/*
 * Backs a designer view for a DB2 web service: a name and namespace, plus a grid of operations
 * where each row holds an SQL statement or a stored procedure name. BuildGeneratorConfig turns
 * that grid into generator config XML. It clones template nodes and asks the open DB2 connection
 * for each operation's parameters and result columns. FixMssw then fills in endpoints and artifact
 * properties from the deploy options held in dataSrc. GenerateWsdl and DeployWebService both copy
 * the DSWS template tree into a per-service temp project and run the project's XSL over that
 * config; deployment then rewrites the descriptors, packs a WAR with an external tool and hands it
 * to the chosen server. FromObject, SaveToDatabase and UpdateDatabase round-trip the grid and
 * options through a blob column of SYSWS.DTWSPRJ95, passing it through a scratch file under the
 * temp folder.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Xml;

using IBM.Data.DB2;
using IBM.Data.Tools.IBMObjects;
using IBM.Data.Tools.Provider.Package.Common;
using IBM.Data.Tools.Utilities.Common;
using IBM.Data.Tools.Widgets;

namespace IBM.Data.Tools.GUI.Designers.ServerManagement
{
	/// <summary>
	/// Holds the deploy options in dataSrc from the moment the advanced options dialog returns OK,
	/// or FixMssw first loads defaults. Every later deploy step reads the server product, path,
	/// host, port and artifact ids from fixed table and row positions in it, so that table layout
	/// must stay as the options widgets build it.
	/// </summary>
	public class WebSvceInfoView : ScriptCodeEditorView
	{
		#region Properties
	
		private System.ComponentModel.IContainer components;
		
		/// <summary>
		/// Set from ParentDesigner in OnLoadSections; it is null when the parent is not a
		/// DataWebSvceDesigner.
		/// </summary>
		public DataWebSvceDesigner WebSvceDesigner;

		/// <summary>
		/// Its name text box feeds every project path, WAR name, context root and JNDI name built
		/// below. The name is read again at each use rather than cached, so an edit between steps
		/// changes later paths.
		/// </summary>
		private WebSvceNameWidget webSvceNameWidget1;

		/// <summary>
		/// Each row of its grid's DataSource holds the operation name in column 0 and the SQL text
		/// or procedure name in column 1. BuildGeneratorConfig, ToObject and both save methods read
		/// these two columns by position.
		/// </summary>
		public WebSvceOperationsWidget OperationsWidget;

		/// <summary>
		/// The data connection that owns the edited service object, taken in InitializeWidgets. The
		/// save, lookup and import paths and the post-deploy WSDL check all go through its
		/// VsConnInst, so InitializeWidgets must have run before them.
		/// </summary>
		private DataConn myVsConn;
		
		/// <summary>
		/// Deploy options. Tables[0] row 0 holds the server product in column 0, the depsrvr value
		/// in column 1, the server install folder in column 2 and the host in column 3. Tables[1]
		/// row 0 column 0 is the port. Tables[3] rows 0, 1 and 2, column 1, give the context root
		/// suffix, the data source artifact id and the group id. Tables[4] row 0 column 2 equal to
		/// Y opens the test dialog after a deploy.
		/// </summary>
		private System.Data.DataSet dataSrc;

		/// <summary>
		/// Set by ToObject from CustomParm[0] and written as the depsrvr option by SaveToDatabase
		/// and UpdateDatabase; it is null until ToObject has run.
		/// </summary>
		private string dsServers;

		/// <summary>
		/// Filled by OnShowScriptMethod with the indented WSDL text returned by GenerateWsdl.
		/// </summary>
		public string GeneratedWsdl;

		/// <summary>
		/// Read from UserData index 3 in Alter mode and rebuilt from host and port after a deploy;
		/// both save methods store it as the wsdllocn option.
		/// </summary>
		public string WsdlUrl = "";
		/// <summary>
		/// Stored as the endpoint option by SaveToDatabase and UpdateDatabase.
		/// </summary>
		public string EndpointUrl = "";
		/// <summary>
		/// Key of the service's row in SYSWS.DTWSPRJ95: a new GUID from SaveToDatabase, or the ID
		/// read back in FromObject. UpdateDatabase writes to the row with this key, so one of those
		/// two must have set it first.
		/// </summary>
		public string serviceId = "";
		/// <summary>
		/// Built by GenerateWsdl when no deploy options could be loaded, then traced and written to
		/// the output window.
		/// </summary>
		public string errorMessage = "";

		// The Windows drive (C:\) under which the deploy keeps its archives and scratch files: the
		// temporary folder here (Mono follows the backslashes of a path, not a drive letter).
		private static readonly string SystemDrive = GetTempFolder();

		#endregion Properties
		
		/// <summary>
		/// The child widgets are built first, so the activation handlers registered next can reach
		/// the name text box they focus.
		/// </summary>
		public WebSvceInfoView()
		{
			InitializeComponent();

			this.OnDeActivateHandler += new IBMVSDesignerCore.ActivateDesignerEventHandler(WebSvceInfoView_OnDeActivateHandler);
			this.OnActivateHandler += new IBMVSDesignerCore.ActivateDesignerEventHandler(WebSvceInfoView_OnActivateHandler);
		}
		#region Overrides
		
		/// <summary>
		/// Requires ParentDesigner.InputObject to be a ServiceObject. Its parent connection is
		/// stored in myVsConn before the widgets are set up, because setDataConnXML, the deploy
		/// check and the save paths all take it from there.
		/// </summary>
		protected override void InitializeWidgets(IBMVSWidgetManager widgetManager, string description)
		{
			ServiceObject dataObj = ParentDesigner.InputObject as ServiceObject;
			myVsConn = dataObj.Parent as DataConn;

			webSvceNameWidget1.Initialize((IBMVSWidgetManager)this, null);
			webSvceNameWidget1.ExpandInitially = true;
			OperationsWidget.Initialize((IBMVSWidgetManager)this, null);
			OperationsWidget.ExpandInitially = true;

			// The column definitions are built before the height trim and applied after it,
			// through SetGridColumnsDefinition.
			System.Data.DataTable gridHeaderTable = OperationsWidget.DefineGridColumns();

			// trim the panel beneath the first widget to avoid a scroll bar
			webSvceNameWidget1.Height = webSvceNameWidget1.Height - 70;

			OperationsWidget.SetGridColumnsDefinition(gridHeaderTable);
			
			ToolbarActivateImage = DB2DesignerGraphics.GetFunctionViewImage();
			
			// Seeds the namespace with a localized default; in Alter mode FromObject replaces it
			// with the stored namespaceUri option.
			webSvceNameWidget1.txtNamespaceURI.Text = CNLS.loadString("DEFAULT_WEBSVCE_URI");

			OperationsWidget.setDataConnXML(DataConnectionXML, myVsConn);
			
			// The advanced options button opens the dialog whose OK result replaces dataSrc.
			webSvceNameWidget1.btnAdvOptions.Click += new EventHandler(advOptionsHandler);
		}

		
		/// <summary>
		/// Loads the localized title, tooltip and section captions. ApplyAccessibility reuses the
		/// operations caption set here, so NLSize must run before it for the accessible name to be
		/// localized.
		/// </summary>
		public override void NLSize()
		{
			this.DesignerTitle = CNLS.loadString("WEBSVC_INFO_VIEW_TITLE");
			ToolbarActivateToolTip = CNLS.loadString("WEBSVC_INFO_VIEW");
			webSvceNameWidget1.NLSize();
			webSvceNameWidget1.TitleCaption = CNLS.loadString("WEBSVCENAME_WGT_SECTION_TITLE");
			OperationsWidget.TitleCaption = CNLS.loadString("OPERATIONS_WGT_SECTION_TITLE");

		}
		
		public override void ApplyAccessibility()
		{
			webSvceNameWidget1.Accesselize();
			OperationsWidget.Accesselize();

			OperationsWidget.AccessibleName = OperationsWidget.TitleCaption;
			OperationsWidget.AccessibleDescription = OperationsWidget.TitleCaption;

		}

		/// <summary>
		/// Runs CreateWr.exe from the tools install folder with two arguments: the project folder
		/// and the path of svcProject&lt;name&gt;.zip in the Temp folder under SystemDrive. It
		/// waits for the tool to exit, then copies that zip to svcProject&lt;name&gt;.war beside it
		/// and returns only the WAR's file name. File.Copy throws when the tool left no zip, and
		/// that exception reaches DeployWebService uncaught. The caller must have finished writing
		/// every project file before this runs.
		/// </summary>
		private string CreateWrapUpWARFile(string myPath)
		{
			// Drops the trailing separator the caller appends, so a project path ending in
			// \svcProjectA\ is passed to the tool as ending in \svcProjectA.
			string war = myPath.Substring(0,myPath.Length - 1);

			string wsname = "svcProject" + webSvceNameWidget1.txtWebSvceName.Text + ".zip";

			string myUtilPath = VSHelperFncs.GetToolsInstallPath() + @"\CreateWr.exe";

			System.Diagnostics.ProcessStartInfo psi =
				new System.Diagnostics.ProcessStartInfo(myUtilPath);
			psi.CreateNoWindow = true;

			string argsStr = "";
			DirectoryInfo dirInfo = new DirectoryInfo(SystemDrive + "Temp");
			// A failed Refresh is ignored. Exists then reports the last state read, and Create
			// below makes the folder when it is reported missing.
			try
			{
				dirInfo.Refresh();
			}
			catch
			{
			}
			if(!dirInfo.Exists)
			{
				dirInfo.Create();
			}
			// From here on, myPath names the output folder, not the project; the project folder
			// survives only in war.
			myPath = SystemDrive + "Temp";

			FileInfo fileInfo = new FileInfo(SystemDrive + "Temp\\" + wsname);

			try
			{
				fileInfo.Refresh();
			}
			catch
			{
			}

			// A zip left by an earlier run is removed first, so the copy below picks up this run's
			// output; a failed delete is ignored.
			if(fileInfo.Exists)
			{
				try
				{
					fileInfo.Delete();
				}
				catch
				{
				}
			}

			// Paths that contain spaces are quoted so the tool sees each path as one argument, and
			// so are those with backslashes, which Mono reads as escapes outside quotes.
			if(war.IndexOf(" ") != -1 || war.IndexOf("\\") != -1)
			{
				argsStr = argsStr + "\"" + war + "\"";
			}
			else
			{
				argsStr += war;
			}

			// Guards against a temp path with no trailing separator before the zip name is
			// appended.
			if(!myPath.EndsWith("\\"))
			{
				myPath += "\\";
			}
			myPath += wsname;
			
			if(myPath.IndexOf(" ") != -1 || myPath.IndexOf("\\") != -1)
			{
				argsStr = argsStr + " \"" + myPath + "\"";
			}
			else
			{
				argsStr = argsStr + " " + myPath;
			}
			
			// For a service named A, this comes out as the quoted project folder followed by the
			// quoted path of Temp\svcProjectA.zip, because both paths contain backslashes.
			psi.Arguments = argsStr;

			psi.WindowStyle = ProcessWindowStyle.Hidden;

			// Start the process.
			Process p = System.Diagnostics.Process.Start(psi);

			// Wait for the process to exit.
			p.WaitForExit();

			// An older WAR of the same name is removed first, because two-argument File.Copy
			// throws when the target already exists.
			try
			{
				System.IO.File.Delete(SystemDrive + "Temp\\svcProject" + webSvceNameWidget1.txtWebSvceName.Text + ".war");
			}
			catch
			{
			}

			System.IO.File.Copy(SystemDrive + "Temp\\" + wsname,SystemDrive + "Temp\\svcProject" + webSvceNameWidget1.txtWebSvceName.Text + ".war");

			// Only the file name is returned; callers rebuild the full path from SystemDrive plus
			// Temp.
			return "svcProject" + webSvceNameWidget1.txtWebSvceName.Text + ".war";
		}

		/// <summary>
		/// Path.GetTempPath returns a path ending in a directory separator. SystemDrive and the
		/// project paths depend on that, because they append folder names directly.
		/// </summary>
		public static string GetTempFolder()
		{
			return System.IO.Path.GetTempPath();
		}

		
		/// <summary>
		/// Compiles the XSLT text, loads the XML string and returns the transform's text output. A
		/// stylesheet that fails to load is traced and shown in a message box, and then no
		/// transform is attempted.
		/// </summary>
		private string applyStyleSheet(string styleSheet, string xmlStr)
		{
			System.Xml.XmlTextReader XslReader = null;
			System.Xml.Xsl.XslTransform XsltDoc = new System.Xml.Xsl.XslTransform();
			System.Xml.XmlDocument XmlDoc = null;
			System.IO.StringWriter Output = null;
			System.IO.StringReader StyleSheetReader = new System.IO.StringReader(styleSheet);

			// read from the stylesheet
			XslReader = new System.Xml.XmlTextReader(StyleSheetReader);
			// With a null resolver, the stylesheet reader resolves no external DTDs or entities
			// while it loads.
			XslReader.XmlResolver = null;
			// load xslt stylesheet for transformation
			try
			{
				XsltDoc.Load(XslReader);
			}
			catch (Exception ex)
			{
				VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.XML).TraceError,"XSLT error:"+ex.Message);
					
				VsaiDB2Trace.FncData(708,1,ex.Message);
				System.Windows.Forms.MessageBox.Show(ex.Message );
				XsltDoc = null;
			}
			// create an xml document from the xml string sent in.
			if(XsltDoc != null)
			{
				XmlDoc = new System.Xml.XmlDocument();
				XmlDoc.XmlResolver = null;
				// LoadXml throws XmlException on malformed input; this method does not catch it,
				// so it reaches the caller.
				XmlDoc.LoadXml(xmlStr);
			}
			// transform based on the stylesheet
			if(XmlDoc != null && XmlDoc.InnerXml.Length > 0 && XsltDoc !=null)
			{
				Output = new System.IO.StringWriter();
				//transform the xml content
				System.Xml.XPath.XPathNavigator iter = XmlDoc.CreateNavigator();
				XsltDoc.Transform(iter,null,Output);
			}
			return Output.ToString();
		}

		/// <summary>
		/// Regenerates the WSDL each time the script view is requested; this rebuilds the temp
		/// project from the templates.
		/// </summary>
		public override void OnShowScriptMethod(object sender, IBMVSScriptEventArgs e)
		{
			GeneratedWsdl = this.GenerateWsdl();
		}

		/// <summary>
		/// Recreates the temp project folder and copies the DSWS templates into it. It then builds
		/// and completes the generator config, saves it in the project, runs the project's
		/// generateWSDL.xsl over it and returns the indented WSDL text. When FixMssw finds no
		/// deploy options, an error is reported but the WSDL is still returned. Unlike
		/// UpdateDeploymentDescriptors, it writes nothing under WEB-INF and does not replace utf-16
		/// with utf-8.
		/// </summary>
		public string GenerateWsdl()
		{
			// The templates must exist in the install folder before the tree copy below reads
			// them.
			EnsureTemplates();
			string projectPath = "";
			DirectoryInfo dirInfo = null;
			string serviceName = "";
			try
			{
				serviceName = webSvceNameWidget1.txtWebSvceName.Text;
				// For a service named Orders, the project folder is
				// dwsdotnetprojects\svcProjectOrders under the temp folder.
				projectPath = GetTempFolder() + "dwsdotnetprojects\\svcProject" + serviceName;
				// Lets the UI repaint during the long file work, which also means queued UI events
				// run in the middle of this method.
				Application.DoEvents();
				dirInfo = new DirectoryInfo(projectPath);
				dirInfo.Refresh();
				if (dirInfo.Exists)
				{
					// A previous project for the same name is deleted recursively, so no stale
					// files reach this build. Any failure in this block is swallowed, and the copy
					// below still runs.
					dirInfo.Delete(true);
				}
				dirInfo.Create();
			}
			catch
			{
			}

			string sourcePath = VSHelperFncs.GetToolsInstallPath() + "\\DSWS";
			// The copied tree must include generateWSDL.xsl, which is read from the project below.
			ServerLauncher.CopyDirectoryTree(sourcePath, projectPath);
			Application.DoEvents();

			XmlDocument configDoc = null;
			this.BuildGeneratorConfig(out configDoc);
			// FixMssw also loads dataSrc when it is still null. Its false result is kept in flag
			// and reported only after the WSDL is built.
			bool flag = FixMssw(configDoc);
			// The saved copy stays in the project; the transform below reads the in-memory
			// document, not this file.
			configDoc.Save(projectPath + "\\generatorConfig.xml");

			System.IO.StreamReader sr1 = new System.IO.StreamReader(projectPath + "\\generateWSDL.xsl");
			string retStr1 = sr1.ReadToEnd();
			sr1.Close();

			string retStr = this.applyStyleSheet(retStr1, configDoc.InnerXml);

			XmlDocument xmldoc = new XmlDocument();
			xmldoc.XmlResolver = null;
			// Parses the transform output so malformed output throws here. Format then parses it
			// again and indents it, and returns an empty string if that parse fails.
			xmldoc.LoadXml(retStr);
			retStr = this.Format(xmldoc.InnerXml);

			// The error is thrown and caught locally only to report it. The user sees a general
			// error box, the output window gets the full text, and the method still returns the
			// WSDL.
			if (!flag)
			{
				try
				{
					string missingServer = CNLS.loadString("USER_ERROR_WEBSERVICE_MISSING_DEPLOYSERVER_FORWSDL");
					// The missing-server text is framed by a header line and a trailer line, each
					// built from localized parts and joined with CRLF.
					this.errorMessage = "* " + CNLS.loadString("USER_ERROR_DESIGNER_HEADER") + " " + CNLS.loadString("WEBSVCE_ERROR_HEADER") + " *\r\n"
						+ missingServer + "\r\n* "
						+ CNLS.loadString("USER_ERROR_DESIGNER_TRAILER") + " " + CNLS.loadString("WEBSVCE_ERROR_HEADER") + " *";
					VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.CODEGEN).TraceError, errorMessage);
					VsaiDB2Trace.FncData(707, 1, errorMessage);
					throw new IBM.Data.Tools.Provider.Common.VSCreateDDLException(errorMessage, null);
				}
				catch
				{
					MessageBox.Show(CNLS.loadString("DesignerExecError") + "\r\n" + CNLS.loadString("DesignerExecErrorp"), CNLS.loadString("DB2_GENERAL_ERROR"));
					VSServiceProvider.OutputManagerInst.AddMessage(errorMessage);
				}
			}
			return retStr;
		}

		/// <summary>
		/// Builds the project, packages it as a WAR and deploys it to Tomcat or WebSphere CE. It
		/// then checks the service by loading its WSDL. Returns false when that check fails or the
		/// Axis prompt is cancelled.
		/// </summary>
		public bool DeployWebService()
		{
			// Same template check and project folder steps as GenerateWsdl, with progress messages
			// added to the output window.
			EnsureTemplates();
			string projectPath = "";
			DirectoryInfo dirInfo = null;
			string serviceName = "";
			try
			{
				serviceName = webSvceNameWidget1.txtWebSvceName.Text;
				projectPath = GetTempFolder() + "dwsdotnetprojects\\svcProject" + serviceName;
				IBMVSDesigner.WriteOutput("Starting deployment of " + serviceName + "...");
				Application.DoEvents();
				dirInfo = new DirectoryInfo(projectPath);
				dirInfo.Refresh();
				if (dirInfo.Exists)
				{
					dirInfo.Delete(true);
				}
				dirInfo.Create();
			}
			catch
			{
			}

			string sourcePath = VSHelperFncs.GetToolsInstallPath() + "\\DSWS";
			ServerLauncher.CopyDirectoryTree(sourcePath, projectPath);
			IBMVSDesigner.WriteOutput(CNLS.loadString("WEBSERVICE_CREATE_MSG") + " " + serviceName);
			Application.DoEvents();
			// Writes the WSDL, WSDD, Config.xml, geronimo-web.xml and web.xml into the project.
			// Exceptions from it are not caught here, so they end the deploy.
			this.UpdateDeploymentDescriptors(projectPath);
			IBMVSDesigner.WriteOutput(CNLS.loadString("WEBSERVICE_CREATE_SUCCESS") + " " + serviceName);
			Application.DoEvents();
			IBMVSDesigner.WriteOutput(CNLS.loadString("WAR_FILE_CREATE_MSG") + " " + serviceName);
			Application.DoEvents();

			try
			{
				// Removes template files that are not wanted in the WAR; each delete may fail
				// silently.
				System.IO.File.Delete(projectPath + "\\Config.xml");
			}
			catch
			{
			}
			try
			{
				System.IO.File.Delete(projectPath + "\\generateWSDL.xsl");
			}
			catch
			{
			}

			// Reads dataSrc, which UpdateDeploymentDescriptors has just filled through FixMssw.
			// Upper-casing both sides makes the product comparison ignore case.
			string serverProduct = dataSrc.Tables[0].Rows[0][0].ToString().ToUpper();
			string deployFolder;
			bool isTomcat = false;
			// Only the exact product name Apache Tomcat v5.5 takes the Tomcat path; any other
			// product goes to the server's deploy folder.
			if (serverProduct == "Apache Tomcat v5.5".ToUpper())
			{
				string msg = "You selected the SOAP binding type for Web service '" + webSvceNameWidget1.txtWebSvceName.Text + "'. By\r\n";
				msg += "default, the selected Web server product 'Apache Tomcat v5.5' does\r\n";
				msg += "not include support for Apache Axis SOAP processing.\r\n";
				msg += "\r\n";
				msg += "\r\n";
				msg += "Download and install a supported version of Apache Axis before using the\r\n";
				msg += "SOAP binding type. You can download it from http://ws.apache.org/axis.";
				DialogResult result = MessageBox.Show(msg, "Web Service Requires Apache Axis SOAP Engine", MessageBoxButtons.OKCancel);
				if (result == DialogResult.Cancel)
				{
					IBMVSDesigner.WriteOutput("Web service deployment aborted.");
					return false;
				}
				deployFolder = "\\webapps\\";
				isTomcat = true;
				try
				{
					// Tomcat gets a context.xml in place of the geronimo-web.xml descriptor, which
					// is removed before packaging.
					System.IO.File.Delete(projectPath + "\\WEB-INF\\geronimo-web.xml");
				}
				catch
				{
				}
				// Written to META-INF\context.xml before the WAR is packed so it ends up inside
				// the archive; CreateWrapUpWARFile must come after this step.
				string contextXml = this.BuildContextXml();
				System.IO.StreamWriter contextWriter = new System.IO.StreamWriter(projectPath + "\\META-INF\\context.xml");
				contextWriter.WriteLine(contextXml);
				contextWriter.Close();
			}
			else
			{
				deployFolder = "\\deploy\\";
			}

			// CreateWrapUpWARFile expects this trailing backslash and strips it.
			string warName = this.CreateWrapUpWARFile(projectPath + "\\");
			IBMVSDesigner.WriteOutput(CNLS.loadString("WAR_FILE_CREATE_SUCCESS") + " " + serviceName + "\r\n" + CNLS.loadString("WEBSERVICE_START_SRVR_MSG"));
			Application.DoEvents();

			// Column 2 of the first options row is the server's install folder; the WAR target is
			// that folder plus webapps or deploy.
			string serverPath = dataSrc.Tables[0].Rows[0].ItemArray[2].ToString();
			try
			{
				// An earlier WAR of the same name in the server folder is removed; a failure here
				// is ignored.
				System.IO.File.Delete(serverPath + deployFolder + warName);
			}
			catch
			{
			}

			// Makes sure Temp exists again. If the first attempt throws, the catch checks and
			// creates once more, and a second failure escapes.
			DirectoryInfo tempDir = null;
			try
			{
				tempDir = new DirectoryInfo(SystemDrive + "Temp");
				tempDir.Refresh();
				if (!tempDir.Exists)
				{
					tempDir.Create();
				}
			}
			catch
			{
				if (!tempDir.Exists)
				{
					tempDir.Create();
				}
			}
			Application.DoEvents();

			// For Tomcat, the WAR is copied into webapps, overwriting any existing file, and
			// Tomcat is started with that path. Any other server is handed the WAR where it sits
			// in Temp.
			if (isTomcat)
			{
				// Tomcat deploys what is in its webapps folder.
				System.IO.File.Copy(SystemDrive + "Temp\\" + warName, serverPath + deployFolder + warName, true);
				ServerLauncher.StartTomcat(dataSrc, serverPath + deployFolder + warName);
			}
			else
			{
				ServerLauncher.DeployServer(dataSrc, SystemDrive + "Temp\\" + warName);
			}

			IBMVSDesigner.WriteOutput(CNLS.loadString("WEBSERVICE_STARTED_SRVR_MSG"));
			Application.DoEvents();
			WsdlUrl = "http://" + dataSrc.Tables[0].Rows[0].ItemArray[3].ToString() + ":" + dataSrc.Tables[1].Rows[0].ItemArray[0].ToString()
				+ "/svcProject" + webSvceNameWidget1.txtWebSvceName.Text + "/wsdl";
			// Points the consumer at the new URL. Fetching its operations is the deploy's check:
			// if it throws, the method returns false even though the server has already received
			// the WAR.
			myVsConn.VsConnInst.IBMWebServiceConsumer.Initialize(WsdlUrl);
			if (myVsConn.VsConnInst != null && myVsConn.VsConnInst.IBMWebServiceConsumer != null)
			{
				try
				{
					myVsConn.VsConnInst.IBMWebServiceConsumer.GetOperations();
				}
				catch
				{
					return false;
				}
			}

			IBMVSDesigner.WriteOutput(CNLS.loadString("WEBSERVICE_DEPLOY_SUCCESS") + " " + serviceName);
			// When Tables[4] row 0 column 2 is Y, opens the invocation dialog on the same URL.
			// Errors in the dialog are ignored and do not change the true result.
			if (dataSrc.Tables[4].Rows[0].ItemArray[2].ToString().Equals("Y"))
			{
				try
				{
					webServiceInvocationDlgWindow invokeDlg = new webServiceInvocationDlgWindow();
					DataConn dconn = null;
					ServiceObject dataObj = ParentDesigner.InputObject as ServiceObject;
					dconn = dataObj.Parent as DataConn;
					invokeDlg.vsConn = dconn.VsConnInst;
					invokeDlg.wsURL = "http://" + dataSrc.Tables[0].Rows[0].ItemArray[3].ToString() + ":" + dataSrc.Tables[1].Rows[0].ItemArray[0].ToString()
						+ "/svcProject" + webSvceNameWidget1.txtWebSvceName.Text + "/wsdl";
					invokeDlg.StartPosition = FormStartPosition.CenterScreen;
					invokeDlg.ShowDialog();
				}
				catch
				{
				}
			}
			return true;
		}

		/// <summary>
		/// Copies the DSWS templates into the tools install folder's DSWS when they are not there. The
		/// source is read from tools\vsnet\projecttemplates under the parent of the install path.
		/// Failures are ignored, so later file reads fail instead.
		/// </summary>
		private void EnsureTemplates()
		{
			try
			{
				string installPath = VSHelperFncs.GetToolsInstallPath();
				DirectoryInfo dirInfo = new DirectoryInfo(installPath + "\\DSWS");
				if (!dirInfo.Exists)
				{
					string destPath = VSHelperFncs.GetToolsInstallPath() + "\\DSWS";
					// Drops the last path segment, so an install path P\X gives P, and the source
					// becomes P\tools\vsnet\projecttemplates\DSWS.
					installPath = installPath.Substring(0, installPath.LastIndexOf("\\"));
					ServerLauncher.CopyDirectoryTree(installPath + "\\tools\\vsnet\\projecttemplates\\DSWS", destPath);
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// Builds a context file that links the global resource named by Tables[3] row 1 column 1
		/// to the local name jdbc/&lt;service name&gt;. UpdateDeploymentDescriptors gives web.xml
		/// and geronimo-web.xml the same local name.
		/// </summary>
		private string BuildContextXml()
		{
			string dataSourceName = dataSrc.Tables[3].Rows[1][1].ToString();
			string jndiName = "jdbc/" + webSvceNameWidget1.txtWebSvceName.Text;
			string contextXml = "<?xml version=\"1.0\" encoding=\"UTF-8\"?>\r\n";
			contextXml += "<Context path=\"\">\r\n";
			contextXml += "<ResourceLink global=\"" + dataSourceName + "\" name=\"" + jndiName + "\" type=\"javax.sql.DataSource\"/>\r\n";
			contextXml += "</Context>";
			return contextXml;
		}

		/// <summary>
		/// Rebuilds and completes the generator config and transforms it into
		/// WEB-INF\wsdl\&lt;name&gt;.wsdl. It then renames the sample service in
		/// server-config.wsdd, strips the config down to Config.xml, and fills the Geronimo and
		/// web.xml descriptors from the service name and dataSrc Tables[3]. Every file it loads
		/// must already be in projectPath from the template copy, and the node paths below assume
		/// the template's element layout, so any missing node throws out of the method.
		/// </summary>
		public void UpdateDeploymentDescriptors(string projectPath)
		{
			string serviceName = webSvceNameWidget1.txtWebSvceName.Text;
			XmlDocument configDoc = null;
			this.BuildGeneratorConfig(out configDoc);
			// Its result is ignored here; the call matters because it also loads dataSrc, which
			// the geronimo-web.xml step below reads.
			FixMssw(configDoc);
			// Kept only while the descriptors are written, then deleted near the end of this
			// method once Config.xml exists.
			configDoc.Save(projectPath + "\\generatorConfig.xml");

			System.IO.StreamReader sr1 = new System.IO.StreamReader(projectPath + "\\generateWSDL.xsl");
			string styleSheet = sr1.ReadToEnd();
			sr1.Close();

			string wsdl = this.applyStyleSheet(styleSheet, configDoc.InnerXml);
			// Text produced through a StringWriter declares utf-16. This replacement changes that
			// declaration, and any other utf-16 in the text, to utf-8 before the text is parsed
			// and formatted.
			wsdl = wsdl.Replace("utf-16", "utf-8");
			XmlDocument wsdlDoc = new XmlDocument();
			wsdlDoc.XmlResolver = null;
			wsdlDoc.LoadXml(wsdl);
			wsdl = this.Format(wsdlDoc.InnerXml);

			DirectoryInfo wsdlDir = new DirectoryInfo(projectPath + "\\WEB-INF\\wsdl");
			if (!wsdlDir.Exists)
			{
				wsdlDir.Create();
			}

			// The WSDL file is named after the service, for example WEB-INF\wsdl\Orders.wsdl.
			System.IO.StreamWriter wsdlWriter = new System.IO.StreamWriter(projectPath + "\\WEB-INF\\wsdl\\" + serviceName + ".wsdl");
			wsdlWriter.WriteLine(wsdl);
			wsdlWriter.Close();

			string nsUri = "";
			XmlDocument wsddDoc = new XmlDocument();
			wsddDoc.XmlResolver = null;
			// The WSDD is read, then written back as text with every sampleDotNet2 replaced by the
			// service name, so the template must use that exact token.
			wsddDoc.Load(projectPath + "\\WEB-INF\\server-config.wsdd");
			string wsdd = wsddDoc.OuterXml;
			wsdd = wsdd.Replace("sampleDotNet2", webSvceNameWidget1.txtWebSvceName.Text);
			System.IO.StreamWriter wsddWriter = new System.IO.StreamWriter(projectPath + "\\WEB-INF\\server-config.wsdd");
			wsddWriter.WriteLine(wsdd);
			wsddWriter.Close();

			// The dsc prefix is bound to whatever URI the template's root declares, so the XPath
			// queries below match whichever URI that is.
			nsUri = configDoc.DocumentElement.Attributes["xmlns:dsc"].Value;
			XmlNamespaceManager nsmgr = new XmlNamespaceManager(configDoc.NameTable);
			nsmgr.AddNamespace("dsc", nsUri);

			// Config.xml drops the first endpoints, customSchemaInfo and artifactGenerator nodes,
			// and every parameterList, responseType and resultSetMetadata. The full config has
			// already been used for the WSDL above.
			XmlNodeList nodes = configDoc.SelectNodes("//dsc:endpoints", nsmgr);
			if (nodes.Count > 0)
			{
				nodes[0].ParentNode.RemoveChild(nodes[0]);
			}
			nodes = configDoc.SelectNodes("//dsc:customSchemaInfo", nsmgr);
			if (nodes.Count > 0)
			{
				nodes[0].ParentNode.RemoveChild(nodes[0]);
			}
			nodes = configDoc.SelectNodes("//dsc:artifactGenerator", nsmgr);
			if (nodes.Count > 0)
			{
				nodes[0].ParentNode.RemoveChild(nodes[0]);
			}

			XmlNodeList removeList = configDoc.SelectNodes("//dsc:parameterList", nsmgr);
			for (int i = 0; i < removeList.Count; i++)
			{
				removeList[i].ParentNode.RemoveChild(removeList[i]);
			}
			removeList = configDoc.SelectNodes("//dsc:responseType", nsmgr);
			for (int i = 0; i < removeList.Count; i++)
			{
				removeList[i].ParentNode.RemoveChild(removeList[i]);
			}
			removeList = configDoc.SelectNodes("//dsc:resultSetMetadata", nsmgr);
			for (int i = 0; i < removeList.Count; i++)
			{
				removeList[i].ParentNode.RemoveChild(removeList[i]);
			}

			// This copy goes under WEB-INF, unlike the project-root Config.xml that
			// DeployWebService deletes before packaging.
			System.IO.StreamWriter writer = new System.IO.StreamWriter(projectPath + "\\WEB-INF\\Config.xml");
			writer.WriteLine(configDoc.OuterXml);
			writer.Close();

			try
			{
				System.IO.File.Delete(projectPath + "\\generatorConfig.xml");
			}
			catch
			{
			}

			configDoc = new XmlDocument();
			configDoc.XmlResolver = null;
			// The dep prefix is bound from the plan's root declaration. The first dependency whose
			// type is rar gets the group id and artifact id from Tables[3] rows 2 and 1.
			configDoc.Load(projectPath + "\\WEB-INF\\geronimo-web.xml");
			nsUri = configDoc.DocumentElement.Attributes["xmlns:dep"].Value;
			nsmgr = new XmlNamespaceManager(configDoc.NameTable);
			nsmgr.AddNamespace("dep", nsUri);
			configDoc.SelectNodes("//dep:type[text()='rar']", nsmgr)[0].ParentNode.SelectSingleNode("dep:groupId", nsmgr).InnerText = dataSrc.Tables[3].Rows[2].ItemArray.GetValue(1).ToString();
			configDoc.SelectNodes("//dep:type[text()='rar']", nsmgr)[0].ParentNode.SelectSingleNode("dep:artifactId", nsmgr).InnerText = dataSrc.Tables[3].Rows[1].ItemArray.GetValue(1).ToString();
			// Positional: the second child of the document's second top-level node receives the
			// context name svcProject<name>.
			configDoc.ChildNodes[1].ChildNodes[1].InnerText = "svcProject" + serviceName;
			nsUri = configDoc.DocumentElement.Attributes["xmlns:naming"].Value;
			nsmgr = new XmlNamespaceManager(configDoc.NameTable);
			nsmgr.AddNamespace("naming", nsUri);
			// The naming section gets the same group id and artifact id, the resource name from
			// Tables[3] row 1, and the ref-name jdbc/<name>, matching web.xml and context.xml.
			configDoc.SelectNodes("//naming:groupId", nsmgr)[0].InnerText = dataSrc.Tables[3].Rows[2].ItemArray.GetValue(1).ToString();
			configDoc.SelectNodes("//naming:artifactId", nsmgr)[0].InnerText = dataSrc.Tables[3].Rows[1].ItemArray.GetValue(1).ToString();
			configDoc.SelectNodes("//naming:name", nsmgr)[0].InnerText = dataSrc.Tables[3].Rows[1].ItemArray.GetValue(1).ToString();
			configDoc.SelectNodes("//naming:ref-name", nsmgr)[0].InnerText = "jdbc/" + serviceName;
			writer = new System.IO.StreamWriter(projectPath + "\\WEB-INF\\geronimo-web.xml");
			writer.WriteLine(configDoc.OuterXml);
			writer.Close();

			serviceName = webSvceNameWidget1.txtWebSvceName.Text;
			configDoc = new XmlDocument();
			configDoc.XmlResolver = null;
			configDoc.Load(projectPath + "\\WEB-INF\\web.xml");
			// The first id attribute anywhere in web.xml becomes the service name. The next two
			// lines work by position: the first child of the second top-level node gets the name,
			// and the first child of that node's last child gets jdbc/<name>.
			configDoc.SelectNodes("//@id")[0].InnerText = serviceName;
			configDoc.ChildNodes[1].ChildNodes[0].InnerText = serviceName;
			configDoc.ChildNodes[1].LastChild.ChildNodes[0].InnerText = "jdbc/" + serviceName;
			writer = new System.IO.StreamWriter(projectPath + "\\WEB-INF\\web.xml");
			writer.WriteLine(configDoc.OuterXml);
			writer.Close();
		}

		/// <summary>
		/// Parses the text and writes it back indented through a UTF-16 XmlTextWriter into memory,
		/// then reads it back as a string; the StreamReader detects the encoding from the
		/// byte-order mark. Malformed XML returns an empty string instead of throwing.
		/// </summary>
		private string Format(string xmlStr)
		{
			string result = "";
			MemoryStream ms = new MemoryStream();
			XmlTextWriter writer = new XmlTextWriter(ms, Encoding.Unicode);
			XmlDocument doc = new XmlDocument();
			doc.XmlResolver = null;
			try
			{
				doc.LoadXml(xmlStr);
				writer.Formatting = System.Xml.Formatting.Indented;
				doc.WriteContentTo(writer);
				writer.Flush();
				ms.Flush();
				// Rewinds the buffer so the reader starts at the first byte written.
				ms.Position = 0L;
				StreamReader sr = new StreamReader(ms);
				string formatted = sr.ReadToEnd();
				result = formatted;
			}
			catch (XmlException)
			{
			}
			ms.Close();
			writer.Close();
			return result;
		}

		/// <summary>
		/// Stamps the config root with the service name and namespace URI, binds the tns prefix to
		/// that URI, and sets buildNumber to the current UTC time in the current culture's default
		/// format. Each of these attributes must already exist on the template root.
		/// </summary>
		private void ApplyServiceAttributes(XmlDocument configDoc)
		{
			string serviceName = webSvceNameWidget1.txtWebSvceName.Text;
			string namespaceUri = webSvceNameWidget1.txtNamespaceURI.Text;
			configDoc.DocumentElement.Attributes["serviceName"].Value = serviceName;
			configDoc.DocumentElement.Attributes["targetNamespace"].Value = namespaceUri;
			configDoc.DocumentElement.Attributes["buildNumber"].Value = DateTime.UtcNow.ToUniversalTime().ToString();
			configDoc.DocumentElement.Attributes["xmlns:tns"].Value = namespaceUri;
		}

		/// <summary>
		/// Loads the deploy options into dataSrc when none are held, and returns false without
		/// touching the config when none can be had. Otherwise it fills the SOAP and REST endpoint
		/// URLs, sets the generator type and its data source and context root properties, names the
		/// EAR artifacts after the service, and removes the call named $TEMP_PROCOPT$ and the query
		/// named $TEMPOTSQL$. It must run after BuildGeneratorConfig and only once per document,
		/// because a second pass finds neither node to remove.
		/// </summary>
		private bool FixMssw(XmlDocument configDoc)
		{
			dataSrc = ApplyDefaultAdvOptions();
			if (dataSrc == null)
			{
				return false;
			}

			string serviceName = webSvceNameWidget1.txtWebSvceName.Text;
			string nsUri = "";
			nsUri = configDoc.DocumentElement.Attributes["xmlns:dsc"].Value;
			XmlNamespaceManager nsmgr = new XmlNamespaceManager(configDoc.NameTable);
			nsmgr.AddNamespace("dsc", nsUri);

			configDoc.SelectNodes("//dsc:endpoints/dsc:soapEndpointURL", nsmgr)[0].InnerText = "http://$server$:$port$/$contextRoot$/services/" + serviceName;
			configDoc.SelectNodes("//dsc:endpoints/dsc:restEndpointURL", nsmgr)[0].InnerText = "http://$server$:$port$/$contextRoot$/rest/" + serviceName + "/";
			configDoc.SelectNodes("//dsc:artifactGenerator", nsmgr)[0].Attributes["type"].Value = "APP_SERVER_WASCE_V1_1";

			XmlNodeList properties = configDoc.SelectNodes("//dsc:artifactGenerator/dsc:properties/dsc:property", nsmgr);
			foreach (XmlNode property in properties)
			{
				// Property names are compared lower-cased, so their case in the template does not
				// matter. The context root becomes svcProject followed by Tables[3] row 0 column
				// 1.
				string propertyName = property.Attributes["name"].Value.ToLower();
				if (propertyName == "artifact.datasourceartifactid")
				{
					property.Attributes["value"].Value = dataSrc.Tables[3].Rows[1].ItemArray.GetValue(1).ToString();
				}
				else if (propertyName == "artifact.datasourcegroupid")
				{
					property.Attributes["value"].Value = dataSrc.Tables[3].Rows[2].ItemArray.GetValue(1).ToString();
				}
				else if (propertyName == "artifact.contextroot")
				{
					property.Attributes["value"].Value = "svcProject" + dataSrc.Tables[3].Rows[0].ItemArray.GetValue(1).ToString();
				}
			}

			// The double slash finds earProperties at any depth under artifactGenerator. For a
			// service named Orders, the application and module ids become svcProjectOrdersEAR and
			// the web module URI becomes svcProjectOrdersWeb.war.
			properties = configDoc.SelectNodes("//dsc:artifactGenerator//dsc:earProperties/dsc:property", nsmgr);
			foreach (XmlNode property in properties)
			{
				string propertyName = property.Attributes["name"].Value.ToLower();
				if (propertyName == "artifact.applicationname")
				{
					property.Attributes["value"].Value = "svcProject" + serviceName + "EAR";
				}
				else if (propertyName == "artifact.earmoduleweburi")
				{
					property.Attributes["value"].Value = "svcProject" + serviceName + "Web.war";
				}
				else if (propertyName == "artifact.moduleartifactid")
				{
					property.Attributes["value"].Value = "svcProject" + serviceName + "EAR";
				}
			}

			// SelectSingleNode returns null when either placeholder operation is absent, and
			// RemoveChild then throws.
			XmlNode procTemplate = configDoc.SelectSingleNode("/dsc:config/dsc:operations/dsc:call[@operationName ='$TEMP_PROCOPT$']", nsmgr);
			configDoc.SelectSingleNode("/dsc:config/dsc:operations", nsmgr).RemoveChild(procTemplate);
			XmlNode sqlTemplate = configDoc.SelectSingleNode("/dsc:config/dsc:operations/dsc:query[@operationName ='$TEMPOTSQL$']", nsmgr);
			configDoc.SelectSingleNode("/dsc:config/dsc:operations", nsmgr).RemoveChild(sqlTemplate);
			return true;
		}

		/// <summary>
		/// Maps a lower-cased ParameterDirection name to a config mode: input gives in, output
		/// gives out, and inputoutput gives inout. Any other text passes through unchanged. For
		/// example, ParameterDirection.InputOutput lower-cases to inputoutput and is written as
		/// inout.
		/// </summary>
		private string MapParameterMode(string direction)
		{
			string mode = direction;
			if (direction == "inout")
			{
				mode = "inout";
			}
			else if (direction == "input")
			{
				mode = "in";
			}
			else if (direction == "inputoutput")
			{
				mode = "inout";
			}
			else if (direction == "output")
			{
				mode = "out";
			}
			return mode;
		}

		/// <summary>
		/// Loads the generator config template and appends one query or call node per grid row.
		/// Any statement that contains the word select, delete, update, insert or values is treated
		/// as SQL. Only the remaining rows are treated as a stored procedure name, which may hold
		/// such a word inside it, as UPDATE_EMP does.
		/// </summary>
		public void BuildGeneratorConfig(out XmlDocument configDoc)
		{
			XmlDocument doc = new XmlDocument();
			doc.XmlResolver = null;
			DataConn dconn = null;
			ServiceObject dataObj = ParentDesigner.InputObject as ServiceObject;
			dconn = dataObj.Parent as DataConn;
			string installPath = VSHelperFncs.GetToolsInstallPath();
			// Reads the template from the install folder's DSWS, not from the project copy, so
			// edits to a project's generatorConfig.xml are not fed back in.
			doc.Load(installPath + "\\DSWS\\generatorConfig.xml");
			configDoc = doc;

			System.Data.DataTable operations = OperationsWidget.gridColumns.DataSource;
			this.ApplyServiceAttributes(doc);

			string nsUri = "";
			nsUri = doc.DocumentElement.Attributes["xmlns:dsc"].Value;
			XmlNamespaceManager nsmgr = new XmlNamespaceManager(doc.NameTable);
			nsmgr.AddNamespace("dsc", nsUri);

			// Both templates are the first call and the first query anywhere in the document,
			// because the inner double-slash search starts from the root, not just under
			// operations. Each grid row appends a deep clone of one of them.
			XmlNode callTemplate = doc.SelectNodes("//dsc:operations", nsmgr)[0].SelectNodes("//dsc:call", nsmgr)[0];
			XmlNode queryTemplate = doc.SelectNodes("//dsc:operations", nsmgr)[0].SelectNodes("//dsc:query", nsmgr)[0];

			for (int i = 0; i < operations.Rows.Count; i++)
			{
				string operationName = operations.Rows[i][0].ToString();
				string statement = operations.Rows[i][1].ToString();
				// Trimmed and lower-cased only for the keyword test; the config receives the
				// trimmed original text.
				string lowered = statement.Trim().ToLower();

				// For example, "insert into t values (?)" matches on insert and is handled as SQL,
				// while a name such as S.P contains none of the words and goes to the procedure
				// branch.
				if (System.Text.RegularExpressions.Regex.IsMatch(lowered, @"\b(select|delete|update|insert|values)\b"))
				{
					DB2Connection conn = dconn.VsConnInst.DbConnectionInst as DB2Connection;
					// Opens the shared connection when it is closed or broken, and leaves it open
					// afterwards.
					if (conn.State == System.Data.ConnectionState.Closed || conn.State == System.Data.ConnectionState.Broken)
					{
						conn.Open();
					}
					DB2Command cmd = conn.CreateCommand();
					cmd.CommandType = System.Data.CommandType.Text;
					cmd.Connection = conn;
					cmd.CommandText = statement.Trim();
					System.Data.DataTable resultTable = new System.Data.DataTable();
					System.Data.DataTable schemaTable = null;
					try
					{
						// Parameter derivation, the schema-only execute and all node building sit
						// inside this try, so any failure silently drops this operation from the
						// config and the build goes on.
						DB2CommandBuilder.DeriveParameters(cmd);
						XmlNode queryNode = queryTemplate.CloneNode(true);
						queryNode.Attributes["operationName"].Value = operationName;
						queryNode.SelectSingleNode("dsc:statement", nsmgr).FirstChild.Value = statement.Trim();
						XmlNode paramList = queryNode.SelectSingleNode("dsc:parameterList", nsmgr);
						XmlNode paramTemplate = paramList.SelectSingleNode("dsc:parameter", nsmgr);
						// SQL parameters are positional: each derived marker becomes an in-mode
						// parameter numbered from 1, so two markers give positions 1 and 2.
						int position = 1;
						foreach (DB2Parameter param in cmd.Parameters)
						{
							// Each value is set to DBNull so the schema-only execute below can run
							// without real arguments.
							param.Value = DBNull.Value;
							XmlNode paramNode = paramTemplate.CloneNode(true);
							paramNode.Attributes["isNullable"].Value = param.IsNullable.ToString().ToLower();
							paramNode.Attributes["mode"].Value = "in";
							paramNode.Attributes["position"].Value = position.ToString();
							paramNode.Attributes["typeName"].Value = param.DB2Type.ToString();
							position++;
							paramList.AppendChild(paramNode);
						}
						// The template parameter is removed only when at least one parameter was
						// added; otherwise the sweeps at the end of the method handle it.
						if (position > 1)
						{
							paramList.RemoveChild(paramTemplate);
						}

						// SchemaOnly returns column metadata without rows. Loading the empty
						// reader gives resultTable the column names and nullability, while the
						// schema table supplies the provider types that GetColumnTypeName maps.
						DB2DataReader reader = cmd.ExecuteReader(System.Data.CommandBehavior.SchemaOnly);
						try
						{
							schemaTable = reader.GetSchemaTable();
						}
						catch
						{
						}
						resultTable.Load(reader);

						XmlNode metadata = queryNode.SelectSingleNode("dsc:resultSetMetadata", nsmgr);
						XmlNode columnTemplate = metadata.SelectSingleNode("dsc:column", nsmgr);
						for (int col = 0; col < resultTable.Columns.Count; col++)
						{
							XmlNode columnNode = columnTemplate.CloneNode(true);
							columnNode.Attributes["isNullable"].Value = resultTable.Columns[col].AllowDBNull.ToString().ToLower();
							columnNode.Attributes["name"].Value = resultTable.Columns[col].ColumnName;
							columnNode.Attributes["typeName"].Value = this.GetColumnTypeName(resultTable.Columns[col].ColumnName, schemaTable);
							metadata.AppendChild(columnNode);
						}
						// The column template is always removed, so a statement with no result
						// columns leaves an empty resultSetMetadata.
						metadata.RemoveChild(columnTemplate);
						doc.SelectNodes("//dsc:operations", nsmgr)[0].AppendChild(queryNode);
					}
					catch
					{
					}
				}
				else
				{
					// The name is split into its qualifier parts here, before the connection is
					// used; those parts pick the schema and name further down.
					System.Collections.ArrayList nameParts = IBM.Data.Tools.db2vcmui.nongui.utilities.IdentifierFormatter.ParseQualifiedName(statement);
					DB2Connection conn = dconn.VsConnInst.DbConnectionInst as DB2Connection;
					if (conn.State == System.Data.ConnectionState.Closed || conn.State == System.Data.ConnectionState.Broken)
					{
						conn.Open();
					}
					DB2Command cmd = conn.CreateCommand();
					cmd.CommandType = System.Data.CommandType.StoredProcedure;
					cmd.Connection = conn;
					cmd.CommandText = statement.Trim();
					// Not wrapped in a try: a procedure that cannot be described throws out of
					// BuildGeneratorConfig and stops the whole build.
					DB2CommandBuilder.DeriveParameters(cmd);

					XmlNode callNode = callTemplate.CloneNode(true);
					callNode.Attributes["operationName"].Value = operationName;
					string callStmt = "";
					string paramMarkers = "";
					foreach (DB2Parameter param in cmd.Parameters)
					{
						if (param.Direction != System.Data.ParameterDirection.ReturnValue)
						{
							// Parameters A and B become ":A,:B," and the trailing comma is cut
							// below, giving "CALL S.P (:A,:B)".
							paramMarkers = paramMarkers + ":" + param.ParameterName + ",";
						}
					}
					// With no non-return parameters, the call still gets empty parentheses, giving
					// CALL S.P ().
					if (paramMarkers.Length > 0)
					{
						paramMarkers = paramMarkers.Substring(0, paramMarkers.Length - 1);
						callStmt = "CALL " + statement + " (" + paramMarkers + ")";
					}
					else
					{
						callStmt = "CALL " + statement + " ()";
					}
					callNode.SelectSingleNode("dsc:statement", nsmgr).FirstChild.Value = callStmt;

					string procName = "";
					string procSchema = "";
					// With two or more parsed parts, the first two are the schema and the name. A
					// single part is the name, and the schema falls back to the connection's user
					// name.
					if (nameParts.Count > 1)
					{
						procName = nameParts[1].ToString();
						procSchema = nameParts[0].ToString();
					}
					else
					{
						procName = nameParts[0].ToString();
						procSchema = dconn.UserName;
					}

					// The first two children of the properties node are overwritten by position as
					// procedureName and procedureSchema, whatever the template called them.
					XmlNode properties = callNode.SelectSingleNode("dsc:properties", nsmgr);
					properties.ChildNodes[0].Attributes["name"].Value = "procedureName";
					properties.ChildNodes[0].Attributes["value"].Value = procName;
					properties.ChildNodes[1].Attributes["name"].Value = "procedureSchema";
					properties.ChildNodes[1].Attributes["value"].Value = procSchema;

					XmlNode paramList = callNode.SelectSingleNode("dsc:parameterList", nsmgr);
					XmlNode paramTemplate = paramList.SelectSingleNode("dsc:parameter", nsmgr);
					// Unlike the SQL branch, procedure parameters are named and carry their mapped
					// direction. The template parameter stays in place here for the sweeps below.
					foreach (DB2Parameter param in cmd.Parameters)
					{
						if (param.Direction != System.Data.ParameterDirection.ReturnValue)
						{
							XmlNode paramNode = paramTemplate.CloneNode(true);
							paramNode.Attributes["isNullable"].Value = param.IsNullable.ToString().ToLower();
							paramNode.Attributes["mode"].Value = MapParameterMode(param.Direction.ToString().ToLower());
							paramNode.Attributes["name"].Value = param.ParameterName;
							paramNode.Attributes["typeName"].Value = param.DB2Type.ToString();
							paramList.AppendChild(paramNode);
						}
					}
					doc.SelectNodes("//dsc:operations", nsmgr)[0].AppendChild(callNode);
				}
			}

			// Cleanup: a parameterList that still holds a parameter typed $TEMP$ is removed as a
			// whole, and any parameter named $PARAMNAME$ is removed on its own.
			XmlNodeList tempParams = doc.SelectNodes("//dsc:parameterList//dsc:parameter[@typeName='$TEMP$']", nsmgr);
			for (int i = 0; i < tempParams.Count; i++)
			{
				tempParams[i].ParentNode.ParentNode.RemoveChild(tempParams[i].ParentNode);
			}
			XmlNodeList placeholderParams = doc.SelectNodes("//dsc:parameterList//dsc:parameter[@name='$PARAMNAME$']", nsmgr);
			for (int i = 0; i < placeholderParams.Count; i++)
			{
				placeholderParams[i].ParentNode.RemoveChild(placeholderParams[i]);
			}
		}

		/// <summary>
		/// Finds the schema rows whose ColumnName equals the column and maps the ProviderType to a
		/// type name, comparing it as the decimal text of each DB2Type value; when several rows
		/// share the name, the last one wins. An unmatched column or an unlisted type stays
		/// VARCHAR. The result is upper-cased, so Char gives CHARACTER and BigInt gives BIGINT.
		/// </summary>
		private string GetColumnTypeName(string columnName, System.Data.DataTable schemaTable)
		{
			string typeName = "VARCHAR";
			for (int i = 0; i < schemaTable.Rows.Count; i++)
			{
				if (schemaTable.Rows[i]["ColumnName"].ToString() == columnName)
				{
					string providerType = schemaTable.Rows[i]["ProviderType"].ToString();
					if (providerType == ((int)DB2Type.BigInt).ToString())
						typeName = "BigInt";
					else if (providerType == ((int)DB2Type.Binary).ToString())
						typeName = "Binary";
					else if (providerType == ((int)DB2Type.Blob).ToString())
						typeName = "Blob";
					else if (providerType == ((int)DB2Type.Char).ToString())
						typeName = "Character";
					else if (providerType == ((int)DB2Type.Clob).ToString())
						typeName = "Clob";
					else if (providerType == ((int)DB2Type.Date).ToString())
						typeName = "Date";
					else if (providerType == ((int)DB2Type.Decimal).ToString())
						typeName = "Decimal";
					else if (providerType == ((int)DB2Type.DecimalFloat).ToString())
						typeName = "DecimalFloat";
					else if (providerType == ((int)DB2Type.Double).ToString())
						typeName = "Double";
					else if (providerType == ((int)DB2Type.Float).ToString())
						typeName = "Float";
					else if (providerType == ((int)DB2Type.Integer).ToString())
						typeName = "Integer";
					else if (providerType == ((int)DB2Type.LongVarBinary).ToString())
						typeName = "LongVarBinary";
					else if (providerType == ((int)DB2Type.LongVarChar).ToString())
						typeName = "LongVarChar";
					else if (providerType == ((int)DB2Type.LongVarGraphic).ToString())
						typeName = "LongVarGraphic";
					else if (providerType == ((int)DB2Type.Numeric).ToString())
						typeName = "Numeric";
					else if (providerType == ((int)DB2Type.Real).ToString())
						typeName = "Real";
					else if (providerType == ((int)DB2Type.SmallInt).ToString())
						typeName = "SmallInt";
					else if (providerType == ((int)DB2Type.Time).ToString())
						typeName = "Time";
					else if (providerType == ((int)DB2Type.Timestamp).ToString())
						typeName = "Timestamp";
					else if (providerType == ((int)DB2Type.VarBinary).ToString())
						typeName = "VarBinary";
					else if (providerType == ((int)DB2Type.VarChar).ToString())
						typeName = "VarChar";
					else if (providerType == ((int)DB2Type.VarGraphic).ToString())
						typeName = "VarGraphic";
					else if (providerType == ((int)DB2Type.Xml).ToString())
						typeName = "Xml";
				}
			}
			return typeName.ToUpper();
		}

		/// <summary>
		/// Asks the name widget for its default advanced options; the returned set is not kept, so
		/// dataSrc stays as it was.
		/// </summary>
		protected override void OnLoadSections()
		{
			WebSvceDesigner = ParentDesigner as DataWebSvceDesigner;
			webSvceNameWidget1.getDefaultAdvOptions();
		}

		public override void ToXML()
		{
		}

		public void OnDesignerReady()
		{
		}
		
		#endregion Overrides
		
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#region Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.OperationsWidget = new IBM.Data.Tools.Widgets.WebSvceOperationsWidget();
			this.webSvceNameWidget1 = new IBM.Data.Tools.Widgets.WebSvceNameWidget();
			this.SuspendLayout();
			// 
			// OperationsWidget
			// 
			this.OperationsWidget.Anchor = (AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left | AnchorStyles.Right;
			this.OperationsWidget.AutoSize = true;
			this.OperationsWidget.AutoValidate = System.Windows.Forms.AutoValidate.EnableAllowFocusChange;
			this.OperationsWidget.CodeGenerator = null;
			this.OperationsWidget.CollapseExpandButton = null;
			this.OperationsWidget.DataConnectionXML = null;
			this.OperationsWidget.ExpandInitially = true;
			this.OperationsWidget.IncludeConnectionXML = true;
			this.OperationsWidget.Location = new System.Drawing.Point(3, 231);
			this.OperationsWidget.MasterModelDOM = null;
			this.OperationsWidget.Mode = IBMVSCodeGenerator.CodeGeneratorMode.Create;
			this.OperationsWidget.ModelDOMXpath = null;
			this.OperationsWidget.Name = "webSvceOperationsWidget1";
			this.OperationsWidget.OriginalMasterModelDOM = null;
			this.OperationsWidget.Sectionlize = true;
			this.OperationsWidget.Size = new System.Drawing.Size(579, 283);
			this.OperationsWidget.SkipEnterCell_And_AfterRowColChange = false;
			this.OperationsWidget.TabIndex = 2;
			this.OperationsWidget.UIManager = null;
			this.OperationsWidget.Value = null;
			this.OperationsWidget.XMLManagerRootTagName = "IBM_VS_WIDGET_MANAGER";
			// 
			// webSvceNameWidget1
			// 
			this.webSvceNameWidget1.Anchor = (AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left | AnchorStyles.Right;
			this.webSvceNameWidget1.AutoScroll = true;
			this.webSvceNameWidget1.AutoSize = true;
			this.webSvceNameWidget1.CodeGenerator = null;
			this.webSvceNameWidget1.CollapseExpandButton = null;
			this.webSvceNameWidget1.DataConnectionXML = null;
			this.webSvceNameWidget1.ExpandInitially = true;
			this.webSvceNameWidget1.IncludeConnectionXML = true;
			this.webSvceNameWidget1.Location = new System.Drawing.Point(3, 3);
			this.webSvceNameWidget1.MasterModelDOM = null;
			this.webSvceNameWidget1.Mode = IBMVSCodeGenerator.CodeGeneratorMode.Create;
			this.webSvceNameWidget1.ModelDOMXpath = null;
			this.webSvceNameWidget1.Name = "webSvceNameWidget1";
			this.webSvceNameWidget1.NamespaceURI_Label = "";
			this.webSvceNameWidget1.OriginalMasterModelDOM = null;
			this.webSvceNameWidget1.Sectionlize = true;
			this.webSvceNameWidget1.Size = new System.Drawing.Size(416, 148);
			this.webSvceNameWidget1.TabIndex = 0;
			this.webSvceNameWidget1.UIManager = null;
			this.webSvceNameWidget1.Value = null;
			this.webSvceNameWidget1.WebSvceName = "";
			this.webSvceNameWidget1.WebSvceName_Label = "";
			this.webSvceNameWidget1.XMLManagerRootTagName = "OBJECT_NAME_WIDGET";
			// 
			// WebSvceInfoView
			// 
			this.Controls.Add(this.webSvceNameWidget1);
			this.Controls.Add(this.OperationsWidget);
			this.Name = "WebSvceInfoView";
			this.Size = new System.Drawing.Size(667, 1400);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion		
		/// <summary>
		/// Returns the options chosen in the dialog when there are any, otherwise the name widget's
		/// defaults. FixMssw stores the result in dataSrc, so defaults are fetched again only while
		/// they keep coming back null.
		/// </summary>
		private System.Data.DataSet ApplyDefaultAdvOptions()
		{
			if (this.dataSrc != null)
				return this.dataSrc;
			else
				return webSvceNameWidget1.getDefaultAdvOptions();

		}
		/// <summary>
		/// Loads the designer from its input. In Alter mode it reads the stored definition back
		/// from SYSWS.DTWSPRJ95. Otherwise it takes the name and an optional import source from
		/// UserData indexes 2 to 7. Any exception is only traced, so the view can open only partly
		/// filled.
		/// </summary>
		public override void FromObject(Core theObject)
		{
			try
			{
				VSTrace.EnterIf(VSTrace.GetTraceSwitch(VSComponent.CODEGEN).TraceInfo);
				ServiceObject retObj = theObject as ServiceObject;
				if (retObj == null)
				{
					return;
				}
				string type = null;
				string schemaOrCreator = null;
				string functionName = null;
				string funcCreator = null;
				string callOrQuery = null;

				// UserData layout: index 1 is the connection in Alter mode, index 2 the service
				// name, and index 3 either the WSDL URL in Alter mode or the import type
				// otherwise, with indexes 4 to 7 holding the import source parts.
				object[] myParms = ParentDesigner.UserData;

				if (ParentDesigner.Mode == IBMVSCodeGenerator.CodeGeneratorMode.Alter)
				{
					IBM.Data.Tools.Provider.Common.VSConnection vsConn = (IBM.Data.Tools.Provider.Common.VSConnection) myParms[1];

					// A name already typed in the field wins over the stored one; when the field
					// is empty, UserData index 2 fills both the object and the field.
					if (webSvceNameWidget1.txtWebSvceName.Text.Equals(""))
					{
						retObj.Name = (string)myParms[2];
						webSvceNameWidget1.txtWebSvceName.Text = retObj.Name;
					}
					else
					{
						retObj.Name = webSvceNameWidget1.txtWebSvceName.Text;
					}

					try
					{
						// A missing or non-string entry is ignored, and WsdlUrl keeps its current
						// value.
						WsdlUrl = (string)myParms[3];
					}
					catch
					{
					}

					// The row is looked up by name, and UpdateDatabase later writes to its id. Rows[0]
					// throws if nothing matches, and the outer catch only traces that.
					string selectStmt = "Select ID, SVCINFO from SYSWS.DTWSPRJ95 WHERE SVCNAME = ?";
					IBM.Data.Tools.Provider.Common.VSCommand cmd = vsConn.CreateCommand(selectStmt, System.Data.CommandType.Text);
					System.Data.IDbDataParameter nameParam = cmd.DbCommandInst.CreateParameter();
					nameParam.Value = retObj.Name;
					cmd.DbCommandInst.Parameters.Add(nameParam);
					IBM.Data.Tools.Provider.Common.VSDataReader reader = cmd.ExecuteReader();
					System.Data.DataTable svcTable = new System.Data.DataTable();
					svcTable.Load(reader.DbDataReaderInst);
					// DataTable column lookup ignores case here, so Svcinfo finds the SVCINFO
					// column returned by the query.
					byte[] svcInfo = svcTable.Rows[0]["Svcinfo"] as byte[];
					serviceId = svcTable.Rows[0]["ID"].ToString();

					try
					{
						// The blob goes through a scratch file under SystemDrive because
						// ReadBinary takes a path. FileMode.CreateNew below throws if the file is
						// still there.
						System.IO.File.Delete(SystemDrive + "testbinaryret.bin");
					}
					catch
					{
					}
					FileStream fs = new FileStream(SystemDrive + "testbinaryret.bin", FileMode.CreateNew);
					BinaryWriter writer = new BinaryWriter(fs);
					writer.Write(svcInfo);
					writer.Close();
					fs.Close();
					// The stored set has the operations grid in table 0 and the options in table
					// 1, as SaveToDatabase writes them. Only namespaceUri, column 0 of the options
					// row, is restored to the UI.
					System.Data.DataSet storedInfo = IBM.Data.Tools.db2vcmui.gui.DWSUtility.ReadBinary(SystemDrive + "testbinaryret.bin");

					try
					{
						this.OperationsWidget.gridColumns.DataSource = storedInfo.Tables[0];
						this.webSvceNameWidget1.txtNamespaceURI.Text = storedInfo.Tables[1].Rows[0].ItemArray[0].ToString();
					}
					catch
					{
					}
				}
				else
				{
					// Outside Alter mode, an empty object name is taken from UserData index 2, and
					// a non-null index 3 triggers an import of that object's operations.
					if (myParms != null)
					{
						if (retObj.Name == null || retObj.Name.Trim().Length == 0)
							retObj.Name = (string)myParms[2];

						type = (string)myParms[3];
						schemaOrCreator = (string)myParms[4];
						functionName = (string)myParms[5];
						funcCreator = (string)myParms[6];
						callOrQuery = (string)myParms[7];
					}

					if (type != null)
					{
						this.ImportOperation(type, schemaOrCreator, functionName, funcCreator, callOrQuery);
					}

					// The name field always gets UserData index 2, even when the object already
					// had a name.
					webSvceNameWidget1.txtWebSvceName.Text = (string)myParms[2];
				}

				// Runs in both modes with the final name; it is skipped when anything above has
				// thrown.
				this.webSvceNameWidget1.initParamGrid(this.webSvceNameWidget1.txtWebSvceName.Text, myVsConn);
			}
			catch(Exception e)
			{
				VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.CODEGEN).TraceError,e.Message);
				VsaiDB2Trace.FncData(706,1,e.Message);
			}

			// Runs even after a traced failure, so the name field is locked in Alter mode
			// regardless of what happened above.
			if (ParentDesigner.Mode == IBMVSCodeGenerator.CodeGeneratorMode.Alter)
			{
				SetUIValues();
			}
			VSTrace.ExitIf(VSTrace.GetTraceSwitch(VSComponent.CODEGEN).TraceInfo);
		}

		/// <summary>
		/// Disables the name field so the name FromObject used to find the stored row cannot be
		/// edited.
		/// </summary>
		private void SetUIValues()
		{
			try
			{
				this.webSvceNameWidget1.txtWebSvceName.Enabled = false;
				VSTrace.EnterIf(VSTrace.GetTraceSwitch(VSComponent.CODEGEN).TraceInfo);
			}
			catch (Exception e)
			{
				VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.CODEGEN).TraceError, e.Message);
				VsaiDB2Trace.FncData(705,1,e.Message);
			}
			finally
			{
				VSTrace.ExitIf(VSTrace.GetTraceSwitch(VSComponent.CODEGEN).TraceInfo);
			}
		}

		/// <summary>
		/// Copies the name, namespace, operations and chosen server entry onto the service object.
		/// Operations go into a SortedList keyed by grid row index, skipping rows where either cell
		/// is blank, so the keys can have gaps: with rows 0 and 2 filled and row 1 blank, the keys
		/// are 0 and 2. CustomParm[0] comes from dataSrc, else from the widget defaults, else an
		/// empty string, and is copied into dsServers.
		/// </summary>
		public override void ToObject(Core theObject)
		{
			try
			{
				VSTrace.EnterIf(VSTrace.GetTraceSwitch(VSComponent.CODEGEN).TraceInfo);
				ServiceObject newObj = theObject as ServiceObject;
				if (newObj == null) { return; }

				newObj.Name = webSvceNameWidget1.WebSvceName;
				newObj.SetNamespaceUri(webSvceNameWidget1.NamespaceURI);

				try
				{
					VSTrace.EnterIf(VSTrace.GetTraceSwitch(VSComponent.CODEGEN).TraceInfo);
					System.Data.DataTable dt = this.OperationsWidget.gridColumns.DataSource;
					System.Collections.SortedList newSortedList = new System.Collections.SortedList();
					// A null grid source returns from ToObject entirely, leaving CustomParm and
					// dsServers as they were.
					if (dt == null)
					{
						return;
					}

					for (int i = 1; i <= dt.Rows.Count; i++)
					{
						if (this.OperationsWidget.gridColumns.DataSource.Rows[i-1][0].ToString().Trim().Length > 0
							&& this.OperationsWidget.gridColumns.DataSource.Rows[i-1][1].ToString().Trim().Length > 0)
						{
							string[] StrArr = new string[2];
							StrArr[0] = this.OperationsWidget.gridColumns.DataSource.Rows[i-1][0].ToString();
							StrArr[1] = this.OperationsWidget.gridColumns.DataSource.Rows[i-1][1].ToString();
							newSortedList.Add(i-1, StrArr);
						}
					}

					newObj.methodToCode = newSortedList;
				}
				catch (Exception e)
				{
					VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.CODEGEN).TraceError, e.StackTrace);
					VsaiDB2Trace.FncData(704,1,e.Message);
				}

				VSTrace.ExitIf(VSTrace.GetTraceSwitch(VSComponent.CODEGEN).TraceInfo);
				newObj.CustomParm = new System.Collections.SortedList();
				if (dataSrc != null)
				{
					newObj.CustomParm.Add(0, dataSrc.Tables[0].Rows[0].ItemArray[1]);
				}
				else if (webSvceNameWidget1.defaultDs != null)
				{
					newObj.CustomParm.Add(0, webSvceNameWidget1.defaultDs.Tables[0].Rows[0].ItemArray[1]);
				}
				else
				{
					newObj.CustomParm.Add(0, "");
				}

				if (newObj.CustomParm[0] != null)
				{
					dsServers = newObj.CustomParm[0].ToString();
				}
			}
			catch (Exception e)
			{
				VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.CODEGEN).TraceError, e.Message);
				VsaiDB2Trace.FncData(704,2,e.Message);
			}
			VSTrace.ExitIf(VSTrace.GetTraceSwitch(VSComponent.CODEGEN).TraceInfo);
		}

		
		/// <summary>
		/// Moves focus to the name field each time the view is activated; both handlers return
		/// true.
		/// </summary>
		private bool WebSvceInfoView_OnActivateHandler(object sender, IBMVSDesignerActivateEventArgs args)
		{
			this.webSvceNameWidget1.txtWebSvceName.Focus();
			return true;
		}
		private bool WebSvceInfoView_OnDeActivateHandler(object sender, IBMVSDesignerActivateEventArgs args)
		{
			return true;

		}

		/// <summary>
		/// Returns false only when the name validator rejects the name. If the validator throws,
		/// the exception is traced and the input counts as valid. The message shown uses the
		/// TABCOLS_NO_TABLE_NAME resource.
		/// </summary>
		internal bool IsValidInput_FinishCommand()
		{
			try
			{
				if (!IBM.Data.Tools.db2vcxml.NameValidator.IsValidWebSvceName(this.webSvceNameWidget1.WebSvceName))
				{
					MessageBox.Show(CNLS.loadString("TABCOLS_NO_TABLE_NAME"));
					return false;
				}

			}
			catch (Exception e)
			{
				VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.CODEGEN).TraceError,e.Message);
				VsaiDB2Trace.FncData(703,1,e.Message);
			}
			return true;
		}

		/// <summary>
		/// Seeds the grid with up to four operations from a database object. Operation1 is the
		/// select or call command text, and Operations 2 to 4 are the delete, insert and update
		/// commands DB2CommandBuilder derives from it. Tables and views are queried as schema.name,
		/// procedures are called as schema.name, and other types use the table UDF command when
		/// callOrQuery is T, else the scalar UDF command. The function name first goes through
		/// fixNameToFileFriendlyCodeGen, which may change it in place.
		/// </summary>
		public void ImportOperation(string type, string schemaOrCreator, string functionName, string funcCreator,  string callOrQuery)
		{
			IBM.Data.Tools.db2vcxml.FileUtil.fixNameToFileFriendlyCodeGen(ref functionName);

			DataConn dconn = null;
			ServiceObject dataObj = ParentDesigner.InputObject as ServiceObject;
			dconn = dataObj.Parent as DataConn;

			IBM.Data.Tools.Provider.Common.VSCommand vscmd;
			if (type.Equals("Table") || type.Equals("View"))
			{
				vscmd = dconn.VsConnInst.CreateCommand("select * from " +  schemaOrCreator + "." + functionName);
			}
			else if (type.Equals("Procedure"))
			{
				vscmd = dconn.VsConnInst.CreateCommand(schemaOrCreator + "." + functionName);
				vscmd.DbCommandInst.CommandType = System.Data.CommandType.StoredProcedure;
			}
			else if (callOrQuery == "T")
			{
				vscmd = myVsConn.VsConnInst.FuncFolderProvider.GetRunRoutineCmdTableUDF( schemaOrCreator,  funcCreator,  functionName);
			}
			else
			{
				vscmd = myVsConn.VsConnInst.FuncFolderProvider.GetRunRoutineCmdScalarUDF( schemaOrCreator,  funcCreator,  functionName);
			}

			DB2Command db2cmd = vscmd.DbCommandInst as DB2Command;
			DB2DataAdapter adapter = new DB2DataAdapter(db2cmd);
			DB2CommandBuilder builder = new DB2CommandBuilder(adapter);
			// Entries 1 to 3 are allocated before their builder call, so a failed derivation still
			// leaves a two-slot array whose text is null; the checks below test that null to skip
			// the row.
			object[][] operations = new object[4][];
			operations[0] = new object[2];
			operations[0][0] = "Operation1";
			operations[0][1] = adapter.SelectCommand.CommandText;
			try
			{
				operations[1] = new object[2];
				operations[1][0] = "Operation2";
				adapter.DeleteCommand = builder.GetDeleteCommand(true);
				operations[1][1] = adapter.DeleteCommand.CommandText;
			}
			catch
			{
			}
			try
			{
				operations[2] = new object[2];
				operations[2][0] = "Operation3";
				adapter.InsertCommand = builder.GetInsertCommand(true);
				operations[2][1] = adapter.InsertCommand.CommandText;
			}
			catch
			{
			}
			try
			{
				operations[3] = new object[2];
				operations[3][0] = "Operation4";
				adapter.UpdateCommand = builder.GetUpdateCommand(true);
				operations[3][1] = adapter.UpdateCommand.CommandText;
			}
			catch
			{
			}

			OperationsWidget.gridColumns.AddRow(operations[0]);
			if (operations[1][1] != null)
			{
				OperationsWidget.gridColumns.AddRow(operations[1]);
			}
			if (operations[2][1] != null)
			{
				OperationsWidget.gridColumns.AddRow(operations[2]);
			}
			if (operations[3][1] != null)
			{
				OperationsWidget.gridColumns.AddRow(operations[3]);
			}
		}

		/// <summary>
		/// Creates SYSWS.DTWSPRJ95 when probing it fails, for whatever reason. It then puts the
		/// grid and options into a two-table DataSet, writes it to a scratch file and stores it as
		/// a new row under a fresh GUID, which also becomes serviceId.
		/// </summary>
		public void SaveToDatabase()
		{
			string selectStmt = "Select id from SYSWS.DTWSPRJ95";
			IBM.Data.Tools.Provider.Common.VSCommand cmd = myVsConn.VsConnInst.CreateCommand(selectStmt, System.Data.CommandType.Text);
			try
			{
				cmd.ExecuteReader();
			}
			catch
			{
				string createStmt = "Create Table SYSWS.DTWSPRJ95(id  varchar(100) not null primary Key, svcName Varchar(250) not null, isDeployed character(1),svcInfo Blob,warfile blob)";
				IBM.Data.Tools.Provider.Common.VSCommand createCmd = myVsConn.VsConnInst.CreateCommand(createStmt, System.Data.CommandType.Text);
				createCmd.ExecuteReader();
			}

			System.Data.DataSet dset = new System.Data.DataSet();
			// The table order and column positions here are what FromObject reads back: operations
			// in table 0, and namespaceUri first in table 1.
			System.Data.DataTable serversTable = new System.Data.DataTable("SERVERS");
			serversTable.Columns.Add(CNLS.loadString("OPERATIONS_WGT_OPER_NAME"));
			serversTable.Columns.Add(CNLS.loadString("OPERATIONS_WGT_OPERATION"));
			System.Data.DataRow row;
			for (int i = 0; i < OperationsWidget.gridColumns.DataSource.Rows.Count; i++)
			{
				row = serversTable.NewRow();
				row[CNLS.loadString("OPERATIONS_WGT_OPER_NAME")] = OperationsWidget.gridColumns.DataSource.Rows[i][0];
				row[CNLS.loadString("OPERATIONS_WGT_OPERATION")] = OperationsWidget.gridColumns.DataSource.Rows[i][1];
				serversTable.Rows.Add(row);
			}

			System.Data.DataTable optionsTable = new System.Data.DataTable("OPTIONS");
			optionsTable.Columns.Add("namespaceUri");
			optionsTable.Columns.Add("wsdllocn");
			optionsTable.Columns.Add("endpoint");
			optionsTable.Columns.Add("depsrvr");
			row = optionsTable.NewRow();
			row["namespaceUri"] = webSvceNameWidget1.txtNamespaceURI.Text;
			row["wsdllocn"] = WsdlUrl;
			row["endpoint"] = EndpointUrl;
			// ToObject sets dsServers; until it has run, this option is null.
			row["depsrvr"] = dsServers;
			optionsTable.Rows.Add(row);
			dset.Tables.Add(serversTable);
			dset.Tables.Add(optionsTable);

			IBM.Data.Tools.db2vcmui.gui.DWSUtility.WriteBinary(SystemDrive + "testbinarysave.bin", dset);
			Guid newId = Guid.NewGuid();
			serviceId = newId.ToString();
			// The row is keyed by the new GUID and carries the service name. The scratch file is
			// deleted afterwards, and a failed delete is ignored.
			IBM.Data.Tools.db2vcmui.gui.DWSUtility.SaveBinaryToColumn(SystemDrive + "testbinarysave.bin", newId.ToString(), webSvceNameWidget1.WebSvceName, myVsConn.VsConnInst, "SYSWS.DTWSPRJ95", "svcInfo");

			try
			{
				System.IO.File.Delete(SystemDrive + "testbinarysave.bin");
			}
			catch
			{
			}
		}

		/// <summary>
		/// Builds the same two-table set as SaveToDatabase and overwrites svcInfo in the row keyed
		/// by serviceId. FromObject or SaveToDatabase must have set that id first, and this method
		/// never creates the table.
		/// </summary>
		public void UpdateDatabase()
		{
			System.Data.DataSet dset = new System.Data.DataSet();
			System.Data.DataTable serversTable = new System.Data.DataTable("SERVERS");
			serversTable.Columns.Add(CNLS.loadString("OPERATIONS_WGT_OPER_NAME"));
			serversTable.Columns.Add(CNLS.loadString("OPERATIONS_WGT_OPERATION"));
			System.Data.DataRow row;
			for (int i = 0; i < OperationsWidget.gridColumns.DataSource.Rows.Count; i++)
			{
				row = serversTable.NewRow();
				row[CNLS.loadString("OPERATIONS_WGT_OPER_NAME")] = OperationsWidget.gridColumns.DataSource.Rows[i][0];
				row[CNLS.loadString("OPERATIONS_WGT_OPERATION")] = OperationsWidget.gridColumns.DataSource.Rows[i][1];
				serversTable.Rows.Add(row);
			}

			System.Data.DataTable optionsTable = new System.Data.DataTable("OPTIONS");
			optionsTable.Columns.Add("namespaceUri");
			optionsTable.Columns.Add("wsdllocn");
			optionsTable.Columns.Add("endpoint");
			optionsTable.Columns.Add("depsrvr");
			row = optionsTable.NewRow();
			row["namespaceUri"] = webSvceNameWidget1.txtNamespaceURI.Text;
			row["wsdllocn"] = WsdlUrl;
			row["endpoint"] = EndpointUrl;
			row["depsrvr"] = dsServers;
			optionsTable.Rows.Add(row);
			dset.Tables.Add(serversTable);
			dset.Tables.Add(optionsTable);

			IBM.Data.Tools.db2vcmui.gui.DWSUtility.WriteBinary(SystemDrive + "testbinarysave.bin", dset);
			IBM.Data.Tools.db2vcmui.gui.DWSUtility.SaveBinaryToColumnUpdate(SystemDrive + "testbinarysave.bin", serviceId, webSvceNameWidget1.WebSvceName, myVsConn.VsConnInst, "SYSWS.DTWSPRJ95", "svcInfo");

			try
			{
				System.IO.File.Delete(SystemDrive + "testbinarysave.bin");
			}
			catch
			{
			}
		}

		/// <summary>
		/// Looks the service up by name, not by id. A query that throws, including one against a
		/// missing table, makes the result false.
		/// </summary>
		public bool ServiceExists()
		{
			string selectStmt = "Select id from SYSWS.DTWSPRJ95 where SVCNAME = ?";
			IBM.Data.Tools.Provider.Common.VSCommand cmd = myVsConn.VsConnInst.CreateCommand(selectStmt, System.Data.CommandType.Text);
			System.Data.IDbDataParameter nameParam = cmd.DbCommandInst.CreateParameter();
			nameParam.Value = webSvceNameWidget1.txtWebSvceName.Text;
			cmd.DbCommandInst.Parameters.Add(nameParam);
			IBM.Data.Tools.Provider.Common.VSDataReader dr = null;

			try
			{
				dr = cmd.ExecuteReader();
			}
			catch
			{
			}

			if (dr != null)
			{
				if (dr.DbDataReaderInst.HasRows)
					return true;
			}
			return false;
		}

		/// <summary>
		/// Shows the advanced options dialog filled from the database. Only an OK result replaces
		/// dataSrc, and it replaces it whole, so later deploys use the dialog's set instead of the
		/// fetched defaults.
		/// </summary>
		private void advOptionsHandler(object sender, EventArgs args)
		{
			WebSvceAdvOptionsWidget advacedOptionsDialogScreen1 = new WebSvceAdvOptionsWidget();
			advacedOptionsDialogScreen1.initParamGrid(webSvceNameWidget1.WebSvceName,myVsConn);
			advacedOptionsDialogScreen1.populateServersFromDB();
			advacedOptionsDialogScreen1.populateDefaultAdvOptionsFromDB();
			advacedOptionsDialogScreen1.ShowDialog();

			if (advacedOptionsDialogScreen1.DialogResult != DialogResult.OK)
			{
				return;
			}
			this.dataSrc = advacedOptionsDialogScreen1.ds;
		}
	}
}
