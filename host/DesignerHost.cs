// The start: a plain stand-in for the IDE that loads the designers. It shows one main window with a
// document area and an output pane, gives the designer manager the data connection of its
// configuration and its debugger (Debugger.cs), and asks it to launch one designer.
using System;
using System.Configuration;
using System.Drawing;
using System.Windows.Forms;

using Microsoft.VisualStudio.Shell.Interop;

using IBM.Data.Tools.Debugger;
using IBM.Data.Tools.GUI.Designers;
using IBM.Data.Tools.IBMObjects;
using IBM.Data.Tools.Provider.Package.Common;

namespace DesignerHost
{
	public class DesignerHost : Form
	{
		private TabControl documents = new TabControl();
		private TextBox output = new TextBox();
		private Debugger debugger = new Debugger();

		public DesignerHost()
		{
			Text = "Designer host";
			Size = new Size(1000, 760);
			output.Multiline = true;
			output.ReadOnly = true;
			output.ScrollBars = ScrollBars.Both;
			output.Dock = DockStyle.Bottom;
			output.Height = 140;
			documents.Dock = DockStyle.Fill;
			MenuStrip menu = new MenuStrip();
			ToolStripMenuItem file = new ToolStripMenuItem("&File");
			file.DropDownItems.Add(new ToolStripMenuItem("&Save", null, Save_Click, Keys.Control | Keys.S));
			menu.Items.Add(file);
			ToolStripMenuItem debug = new ToolStripMenuItem("&Debug");
			ToolStripMenuItem execute = new ToolStripMenuItem("&Execute", null, Execute_Click);
			ToolStripMenuItem stepInto = new ToolStripMenuItem("Step &Into", null, StepInto_Click, Keys.F11);
			ToolStripMenuItem stop = new ToolStripMenuItem("Stop &Debugging", null, delegate { debugger.Stop(); });
			debug.DropDownItems.AddRange(new ToolStripItem[] { execute, stepInto, stop });
			debug.DropDownOpening += delegate
			{
				bool enabled, isChecked;
				IExecutable executable = ActiveDesigner as IExecutable;
				execute.Enabled = false;
				if (executable != null)
				{
					executable.QueryStatusExecute(out enabled, out isChecked);
					execute.Enabled = enabled;
				}
				IDebuggable debuggable = ActiveDesigner as IDebuggable;
				stepInto.Enabled = false;
				if (debuggable != null)
				{
					debuggable.QueryStatusDebug(out enabled, out isChecked);
					stepInto.Enabled = enabled;
				}
				stop.Enabled = debugger.Running;
			};
			menu.Items.Add(debug);
			Controls.Add(documents);
			Controls.Add(new Splitter { Dock = DockStyle.Bottom });
			Controls.Add(output);
			Controls.Add(menu);
			MainMenuStrip = menu;
			VSServiceProvider.OutputManagerInst.MessageAdded += WriteOutput;
			IBMVSDesignerManager.GetDesignerPackage().AddService(typeof(IVsDebugger), debugger);
			IBMVSDesignerManager.GetDesignerPackage().AddService(typeof(IDebugEnvironment), debugger);
			IBMVSDesignerManager.ShowDesigner = ShowDesigner;
		}

		private void WriteOutput(string message)
		{
			output.AppendText(message + Environment.NewLine);
		}

		private void ShowDesigner(IBMVSDesigner designer, string caption)
		{
			TabPage page = new TabPage(caption == null || caption.Length == 0 ? designer.GetType().Name : caption);
			designer.Dock = DockStyle.Fill;
			page.Controls.Add(designer);
			page.ControlRemoved += (sender, e) => documents.TabPages.Remove(page);
			documents.TabPages.Add(page);
			documents.SelectedTab = page;
		}

		/// <summary>
		/// The designer of the document shown, or null.
		/// </summary>
		private Control ActiveDesigner
		{
			get { return documents.SelectedTab != null && documents.SelectedTab.Controls.Count > 0 ? documents.SelectedTab.Controls[0] : null; }
		}

		/// <summary>
		/// File Save: the active designer deploys its object.
		/// </summary>
		private void Save_Click(object sender, EventArgs e)
		{
			IBMVSScriptDesigner designer = ActiveDesigner as IBMVSScriptDesigner;
			if (designer != null)
				designer.SaveDocument();
		}

		/// <summary>
		/// Debug Execute: the active designer runs its object.
		/// </summary>
		private void Execute_Click(object sender, EventArgs e)
		{
			IExecutable designer = ActiveDesigner as IExecutable;
			if (designer != null)
				designer.Execute();
		}

		/// <summary>
		/// Debug Step Into: the active designer launches the debugger on its object.
		/// </summary>
		private void StepInto_Click(object sender, EventArgs e)
		{
			IDebuggable designer = ActiveDesigner as IDebuggable;
			if (designer != null)
				designer.LaunchDebugger();
		}

		[STAThread]
		public static int Main(string[] args)
		{
			if (args.Length < 1)
			{
				Console.Error.WriteLine("usage: DesignerHost <FactoryClassName|FactoryID> [SCHEMA.NAME]");
				return 2;
			}
			Application.EnableVisualStyles();
			// As the IDE does, what a designer's event handler throws is reported, and the designer
			// goes on.
			Application.ThreadException += (sender, e) => MessageBox.Show(e.Exception.Message, e.Exception.GetType().Name);
			IBMVSDesignerManager.DataConnection = new DataConn("SAMPLE", ConfigurationManager.ConnectionStrings["SAMPLE"].ConnectionString);
			DesignerHost host = new DesignerHost();
			host.Load += (sender, e) =>
				IBMVSDesignerManager.OpenDesigner(args[0], args.Length > 1 ? args[1] : "");
			Application.Run(host);
			return 0;
		}
	}
}
