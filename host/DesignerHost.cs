// The start: a plain stand-in for the IDE that loads the designers. It shows one main window with a
// document area and an output pane, gives the designer manager the data connection of its
// configuration, and asks it to launch one designer.
using System;
using System.Configuration;
using System.Drawing;
using System.Windows.Forms;

using IBM.Data.Tools.GUI.Designers;
using IBM.Data.Tools.IBMObjects;
using IBM.Data.Tools.Provider.Package.Common;

namespace DesignerHost
{
	public class DesignerHost : Form
	{
		private TabControl documents = new TabControl();
		private TextBox output = new TextBox();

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
			Controls.Add(documents);
			Controls.Add(new Splitter { Dock = DockStyle.Bottom });
			Controls.Add(output);
			Controls.Add(menu);
			MainMenuStrip = menu;
			VSServiceProvider.OutputManagerInst.MessageAdded += WriteOutput;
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
		/// File Save: the active designer deploys its object.
		/// </summary>
		private void Save_Click(object sender, EventArgs e)
		{
			if (documents.SelectedTab != null && documents.SelectedTab.Controls.Count > 0)
			{
				IBMVSScriptDesigner designer = documents.SelectedTab.Controls[0] as IBMVSScriptDesigner;
				if (designer != null)
					designer.SaveDocument();
			}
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
			IBMVSDesignerManager.DataConnection = new DataConn("SAMPLE", ConfigurationManager.ConnectionStrings["SAMPLE"].ConnectionString);
			DesignerHost host = new DesignerHost();
			host.Load += (sender, e) =>
				IBMVSDesignerManager.OpenDesigner(args[0], args.Length > 1 ? args[1] : "");
			Application.Run(host);
			return 0;
		}
	}
}
