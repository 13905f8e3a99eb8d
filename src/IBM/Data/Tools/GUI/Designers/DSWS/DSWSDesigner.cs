/*
 * Sets up a DB2 web-service designer: the constructor fixes its XML root tag and manager ID, and
 * the overrides supply the views, the SQL analyzer and the dirty check. A null initializer is
 * traced and rejected. The analyzer is built from the XML of the parent connection's instance. The
 * view list pairs an assembly path with a view type name, and the first view in the list becomes
 * the default.
 */
using System;
using System.Collections;
using System.IO;
using System.Windows.Forms;
using IBM.Data.Tools.Utilities;
using IBM.Data.Tools.Utilities.Common;
using IBM.Data.Tools.db2vcmui;
using IBM.Data.Tools.db2vcmui.gui;
using IBM.Data.Tools.db2vcmui.gui.apptuning;
using IBM.Data.Tools.db2vcmui.gui.newproject;
using IBM.Data.Tools.db2vcmui.gui.stprocs;
using IBM.Data.Tools.db2vcmui.nongui;
using IBM.Data.Tools.db2vcmui.utils;
using IBM.Data.Tools.db2vcnui;
using IBM.Data.Tools.db2vcutl.cert;
using IBM.Data.Tools.db2vcutl.model;
using IBM.Data.Tools.db2vcutl.sqlscripts;
using IBM.Data.Tools.db2vcutl.xml;
using IBM.Data.Tools.db2vdbgi.image;
using IBM.Data.Tools.Extension.Common;
using IBM.Data.Tools.IBMObjects;
using IBM.Data.Tools.Project;
using Microsoft.VisualStudio.Shell.Interop;
using EnvDTE;

namespace IBM.Data.Tools.GUI.Designers.DSWS
{
	public class DSWSDesigner : IBMVSDesigner
	{
		public DSWSDesigner()
		{
			this.XMLManagerRootTagName = "TABLE";
			this.ManagerID = "DSWS";
		}

		public void HandleBeforeScript(object sender, IBMVSScriptEventArgs e)
		{
		}

		public void HandleAfterScript(object sender, IBMVSScriptEventArgs e)
		{
		}

		public void HandleScriptEvent(object sender, IBMVSScriptEventArgs e)
		{
		}

		/// <summary>
		/// Passes the before-script event to each entry in the view list that is an
		/// IBMVSDesignerView and skips any other entries.
		/// </summary>
		public void RunBeforeScriptOnViews(object sender, IBMVSScriptEventArgs e)
		{
			foreach (object item in base.ListOfDesignerViews)
			{
				IBMVSDesignerView ibmvsdesignerView = item as IBMVSDesignerView;
				if (ibmvsdesignerView != null)
				{
					ibmvsdesignerView.OnExecuteBeforeScript(sender, e);
				}
			}
		}

		protected override void InitializeDesigner(object[] initializer)
		{
			VSTrace.EnterIf(VSTrace.GetTraceSwitch(VSComponent.DESIGNER).TraceInfo);
			if (initializer == null)
			{
				VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.DESIGNER).TraceError, "ArgumentException: DesignerInitializer");
				VsaiDB2Trace.FncData(696, 1, "ArgumentException: DesignerInitializer");
				throw new ArgumentException("DesignerInitializer");
			}
			DB2DesignerGraphics.EnsureInstance();
			VSTrace.ExitIf(VSTrace.GetTraceSwitch(VSComponent.DESIGNER).TraceInfo);
		}

		protected override void InitializeSqlAnalyzer(string text)
		{
			// The direct cast throws if the parent is of another type; a null parent or a missing
			// VsConnInst returns early and leaves SQLAnalyzer unchanged.
			DataConn dataConn = (DataConn)base.InputObject.Parent;
			if (dataConn == null)
			{
				return;
			}
			if (dataConn.VsConnInst == null)
			{
				return;
			}
			base.SQLAnalyzer = new DB2SQLParserAnalyzer(dataConn.VsConnInst.GetXml());
		}

		protected override void SetDefaultView()
		{
			// Needs at least one view in the list, since indexing an empty list throws.
			base.DefaultView = (base.ListOfDesignerViews[0] as IBMVSDesignerView);
		}

		protected override ArrayList GetDesignerViews()
		{
			ArrayList arrayList = new ArrayList();
			VSTrace.EnterIf(VSTrace.GetTraceSwitch(VSComponent.DESIGNER).TraceInfo);
			string toolsLocation = ExtensionUtil.ToolsLocation;
			// The list gets two strings in order: the DLL path under the tools location, then the
			// fully qualified view type name.
			string item = Path.Combine(toolsLocation, "LandaNex.dll");
			arrayList.Add(item);
			arrayList.Add("IBM.Data.Tools.GUI.Designers.DSWS.DSWSMainView");
			VSTrace.ExitIf(VSTrace.GetTraceSwitch(VSComponent.DESIGNER).TraceInfo);
			return arrayList;
		}

		public override int IsDesignerDirty()
		{
			// Refreshes the object first so the comparison sees current state; the result is 1
			// when dirty and 0 when clean.
			base.ReSetTheObject();
			if (base.InputObject.IsDirty(base.OriginalInputObject))
			{
				return 1;
			}
			return 0;
		}
	}
}
