/*
 * Lets a host open a web service designer and its single view. Each of the two factories reports
 * an assembly path under the tools location and a class name to load. WSDesigner wires its own
 * handlers to the script events of its base class, and the before-execute and show-script events
 * fan out to every view in ListOfDesignerViews. GetDesignerViews names the single view as two
 * strings, and SetDefaultView takes the first entry of the resulting list. WebServiceMainView
 * fills itself with a viewer control and loads into it the XML file whose path is in UserData[2].
 */
using System;
using System.IO;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Collections;

using IBM.Data.Tools;
using IBM.Data.Tools.Utilities.Common;
using IBM.Data.Tools.IBMObjects;
using IBM.Data.Tools.GUI.Designers;
using IBM.Data.Tools.Extension.Common;
using IBM.Data.Tools.Provider.Common;
using IBM.Data.Tools.Provider.Package.Common;
using IBM.Data.Tools.db2vcmui.nongui;



namespace IBM.Data.Tools.GUI.Designers.WebService
{
    public class WSDesignerFactory : IBMVSDesignerFactory
    {
        public WSDesignerFactory()
        {
        }

        /// <summary>
        /// Fixed identifier string for this factory. The two factories in this file return
        /// different values.
        /// </summary>
        public override string FactoryID
        {
            get
            {
                return "963E8E2A-52AC-408a-A8C3-5471BDD56423";
            }
        }

        /// <summary>
        /// The class name is passed as a string, so it has to match the namespace-qualified name of
        /// WSDesigner in this file. The assembly path is ExtensionUtil.ToolsLocation joined with
        /// the file name.
        /// </summary>
        public override void GetDesignerInfo(out string designerAssemblyName, out string designerFullyQualifiedClassName)
        {
            designerAssemblyName = System.IO.Path.Combine(ExtensionUtil.ToolsLocation, @"LandaNex.dll");
            designerFullyQualifiedClassName = @"IBM.Data.Tools.GUI.Designers.WebService.WSDesigner";
        }

    }//end WSDesignerFactory

    public class WSUDFDesignerFactory : IBMVSDesignerFactory
    {
        public WSUDFDesignerFactory()
        {
        }

        public override string FactoryID
        {
            get
            {
                return "EC1137DA-FD41-4f09-83CD-BBC62EF64EE5";
            }
        }

        public override void GetDesignerInfo(out string designerAssemblyName, out string designerFullyQualifiedClassName)
        {
            designerAssemblyName = System.IO.Path.Combine(ExtensionUtil.ToolsLocation, @"LandaNex.dll");
            designerFullyQualifiedClassName = @"IBM.Data.Tools.GUI.Designers.WebService.WSUDFDesigner";
        }

    }

    public class WSDesigner : IBMVSScriptDesigner
    {
        public delegate void NotifyHandler(object sender, System.EventArgs e);

        public WSDesigner()
        {
            this.XMLManagerRootTagName = "TABLE";
            this.ManagerID = "TABLE";
        }

        protected override void InitializeDesigner(params object[] DesignerInitializer)
        {
            VSTrace.EnterIf(VSTrace.GetTraceSwitch(VSComponent.XML_DESIGNER_PLANCLERICAL).TraceInfo);

            // Only an explicit null reaches this throw, because calling with no arguments gives an
            // empty params array. The throw comes before any handler is added, so a failed call
            // leaves no subscriptions.
            if (DesignerInitializer == null)
            {
                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.XML_DESIGNER_PLANCLERICAL).TraceError, "ArgumentException: DesignerInitializer");
                throw new System.ArgumentException("DesignerInitializer");
            }

            // These use +=, so a second call would subscribe each handler again and run it twice
            // per event. After-execute goes to HandleAfterExecuteScript, not
            // NotifyViewsAfterExecute, so views get no after-execute call through this wiring.
            this.OnExecuteAfterScriptHandler += new IBMVSScriptDesigner.ScriptEventHandler(this.HandleAfterExecuteScript);
            this.OnExecuteBeforeScriptHandler += new IBMVSScriptDesigner.ScriptEventHandler(this.NotifyViewsBeforeExecute);
            this.OnSuccessfulScriptExecutionHandler += new IBMVSScriptDesigner.ScriptEventHandler(this.HandleSuccessfulExecution);
            this.OnShowScriptHandler += new IBMVSScriptDesigner.ScriptEventHandler(this.NotifyViewsShowScript);
            DB2DesignerGraphics.EnsureInstance();
            VSTrace.ExitIf(VSTrace.GetTraceSwitch(VSComponent.XML_DESIGNER_PLANCLERICAL).TraceInfo);
        }

        protected override void InitializeSqlAnalyzer(string xVarToDDL)
        {
            DataConn cnObj;

            // This is a direct cast, so a parent of another type throws InvalidCastException. A
            // null parent falls through to the return below.
            cnObj = (DataConn)(this.InputObject.Parent);

            if (cnObj == null)
                return;

            if (cnObj.VsConnInst == null)
                return;

            // The analyzer is built from the connection's XML. When either early return is taken,
            // SQLAnalyzer keeps whatever value it had.
            DB2SQLParserAnalyzer theparseSQLObj = new DB2SQLParserAnalyzer(cnObj.VsConnInst.GetXml());
            this.SQLAnalyzer = theparseSQLObj;

        }//end-InitializeSqlAnalyzer

        protected override void SetDefaultView()
        {
            // This takes the first view from the list built by GetDesignerViews. An empty list throws
            // here, and a non-view item gives a null DefaultView.
            this.DefaultView = this.ListOfDesignerViews[0] as IBMVSDesignerView;
            return;
        }//end-SetDefaultView

        /// <summary>
        /// The list holds two strings in a fixed order: the assembly path, then the
        /// namespace-qualified class name of WebServiceMainView.
        /// </summary>
        protected override ArrayList GetDesignerViews()
        {
            ArrayList views = new ArrayList();

            VSTrace.EnterIf(VSTrace.GetTraceSwitch(VSComponent.XML_DESIGNER_PLANCLERICAL).TraceInfo);
            string IBMDesignerLocation = System.IO.Path.Combine(ExtensionUtil.ToolsLocation, @"LandaNex.dll");
            views.Add(IBMDesignerLocation);
            views.Add("IBM.Data.Tools.GUI.Designers.WebService.WebServiceMainView");
            VSTrace.ExitIf(VSTrace.GetTraceSwitch(VSComponent.XML_DESIGNER_PLANCLERICAL).TraceInfo);
            return views;

        }

        public override string GetScript()
        {
            string sScript = null;
            VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.XML_DESIGNER_PLANCLERICAL).TraceError, sScript);
            return sScript;
        }


        protected override string GenerateCreateStatement()
        {
            string theStatement = null;

            try
            {
                VSTrace.EnterIf(VSTrace.GetTraceSwitch(VSComponent.XML_DESIGNER_PLANCLERICAL).TraceInfo);
            }
            catch (VSCreateDDLException)
            {

            }
            catch (System.Exception e)
            {
                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.XML_DESIGNER_PLANCLERICAL).TraceError, "Error in Code generation for create");
                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.XML_DESIGNER_PLANCLERICAL).TraceError, e.Message);
            }
            VSTrace.ExitIf(VSTrace.GetTraceSwitch(VSComponent.XML_DESIGNER_PLANCLERICAL).TraceInfo);
            return theStatement;
        }


        protected override string GenerateAlterStatement()
        {
            string theStatement = null;

            try
            {
                VSTrace.EnterIf(VSTrace.GetTraceSwitch(VSComponent.XML_DESIGNER_PLANCLERICAL).TraceInfo);
            }
            catch (VSCreateDDLException)
            {

            }
            catch (System.Exception e)
            {
                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.XML_DESIGNER_PLANCLERICAL).TraceError, "Error in code generation for alter");
                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.XML_DESIGNER_PLANCLERICAL).TraceError, e.Message);
            }
            VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.XML_DESIGNER_PLANCLERICAL).TraceError, theStatement);
            return theStatement;
        }

        protected override string GenerateGrantStatement()
        {
            string theStatement = null;
            return theStatement;
        }

        protected override string GenerateDropStatement()
        {
            string result = null;

            try
            {
                VSTrace.EnterIf(VSTrace.GetTraceSwitch(VSComponent.XML_DESIGNER_PLANCLERICAL).TraceInfo);
            }
            catch (VSCreateDDLException)
            {

            }
            catch (System.Exception e)
            {
                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.XML_DESIGNER_PLANCLERICAL).TraceError, e.StackTrace);
            }
            VSTrace.ExitIf(VSTrace.GetTraceSwitch(VSComponent.XML_DESIGNER_PLANCLERICAL).TraceInfo);
            return result;
        }

        protected string BuildExtraStatement()
        {
            string result = null;

            try
            {
                VSTrace.EnterIf(VSTrace.GetTraceSwitch(VSComponent.XML_DESIGNER_PLANCLERICAL).TraceInfo);
            }
            catch (VSCreateDDLException)
            {

            }
            catch (System.Exception e)
            {
                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.XML_DESIGNER_PLANCLERICAL).TraceError, e.StackTrace);
            }
            VSTrace.ExitIf(VSTrace.GetTraceSwitch(VSComponent.XML_DESIGNER_PLANCLERICAL).TraceInfo);
            return result;


        }

        /* This implementation IBMVSScriptDesigner.OnExecuteAfterScript */
        public void HandleAfterExecuteScript(object sender, IBMVSScriptEventArgs e)
        {
            return;
        }

        /* This implementation IBMVSScriptDesigner.OnSuccessfulScriptExecution */
        public void HandleSuccessfulExecution(object sender, IBMVSScriptEventArgs e)
        {

            return;
        }

        /// <summary>
        /// Items that are not IBMVSDesignerView are skipped. The views are called in list order.
        /// </summary>
        public void NotifyViewsAfterExecute(object sender, IBMVSScriptEventArgs e)
        {
            foreach (object item in this.ListOfDesignerViews)
            {
                IBMVSDesignerView theView = item as IBMVSDesignerView;
                if (theView != null)
                    theView.AfterExecuteScriptMethod(sender, e);
            }
        }

        /* This implementation IBMVSScriptDesigner.OnExecuteBeforeScript */
        public void NotifyViewsBeforeExecute(object sender, IBMVSScriptEventArgs e)
        {
            // Items that are not IBMVSDesignerView are skipped through the as/null check. Each
            // view is called in list order with the same sender and arguments.
            foreach (object item in this.ListOfDesignerViews)
            {
                IBMVSDesignerView theView = item as IBMVSDesignerView;
                if (theView != null)
                    theView.OnExecuteBeforeScript(sender, e);
            }
        }

        /* This implementation IBMVSScriptDesigner.OnShowScript */
        public void NotifyViewsShowScript(object sender, IBMVSScriptEventArgs e)
        {
            // Same fan-out as above, forwarding show-script to each view's OnShowScriptMethod.
            foreach (object item in this.ListOfDesignerViews)
            {
                IBMVSDesignerView theView = item as IBMVSDesignerView;
                if (theView != null)
                    theView.OnShowScriptMethod(sender, e);
            }
        }



        /// <summary>
        /// ReSetTheObject always runs before the comparison. The method returns 1 when
        /// InputObject.IsDirty reports a change against OriginalInputObject, otherwise 0.
        /// </summary>
        public override int IsDesignerDirty()
        {
            this.ReSetTheObject();
            if (this.InputObject.IsDirty(this.OriginalInputObject))
                return 1;
            return 0;

        }
    }

    public class WebServiceMainView : IBMVSDesignerView
    {
        #region Class specific code
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// The viewer control is created in InitializeComponent and docked to fill the whole view.
        /// </summary>
        LandaNex.WebServiceViewer webServiceViewer1;

        #endregion

        public WebServiceMainView() : base()
        {

            //Required for windows form support
            InitializeComponent();
        }

        /// <summary>
        /// Disposes the designer container when disposing is true, then lets the base release the
        /// view.
        /// </summary>
        protected override void Dispose(bool disposing)
        {

            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Shows the DADX and WSDL settings of the file that the designer was opened on
        /// (UserData[2]): a statement definition (DATA_ADAPTER, DA_SELECT_STMNT, ...), or a DADX
        /// file, whose operations and their descriptions are those of the data adapter named as
        /// the file.
        /// </summary>
        public override void FromObject(Core theObject)
        {
            // A null UserData, one with fewer than three entries, or a non-string third entry all
            // give a null path. Both null and "" return without touching the viewer.
            string path = this.UserData == null || this.UserData.Length < 3 ? null : this.UserData[2] as string;
            if (path == null || path.Length == 0)
                return;
            System.Xml.XmlDocument document = new System.Xml.XmlDocument();
            // With no resolver, DTDs and external entities named in the file are not fetched while
            // loading.
            document.XmlResolver = null;
            // A missing file or malformed XML throws here. Nothing in this method catches it, so
            // the exception reaches the caller.
            document.Load(path);
            // For example "C:\work\Orders.dadx" gives "Orders", which becomes the adapter name in
            // the snippet below, <DATA_ADAPTER><DA_NAME>Orders</DA_NAME></DATA_ADAPTER>.
            string baseName = Path.GetFileNameWithoutExtension(path);
            // The root is compared by qualified name, prefix included. A DADX root written with
            // another prefix takes the InitializeViewer branch and gets the whole document as
            // text.
            if (document.DocumentElement.Name == "dadx:DADX")
                this.webServiceViewer1.LoadOperations("<DATA_ADAPTER><DA_NAME>" + baseName + "</DA_NAME></DATA_ADAPTER>", baseName, document);
            else
                this.webServiceViewer1.InitializeViewer(document.OuterXml, baseName, null);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.webServiceViewer1 = new LandaNex.WebServiceViewer();
            this.SuspendLayout();
            // 
            // webServiceViewer1
            // 
            this.webServiceViewer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.webServiceViewer1.Location = new System.Drawing.Point(0, 0);
            this.webServiceViewer1.Name = "webServiceViewer1";
            this.webServiceViewer1.Size = new System.Drawing.Size(530, 378);
            this.webServiceViewer1.TabIndex = 0;
            // 
            // WSMainView
            // 
            this.Controls.Add(this.webServiceViewer1);
            this.Name = "WSMainView";
            this.Size = new System.Drawing.Size(530, 378);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
