using System;
using System.Configuration;
using System.Windows.Forms;

using IBM.Data.Tools.GUI.Designers;
using IBM.Data.Tools.IBMObjects;
using IBM.Data.Tools.Provider.Package.Common;

namespace LandaNex.Tests
{
	/// <summary>
	/// Launches designers as the start does, on the database stand-in of the start's setting, and
	/// works their toolbars as a user does.
	/// </summary>
	static class Designers
	{
		public static DataConn Connection()
		{
			if (IBMVSDesignerManager.DataConnection == null)
				IBMVSDesignerManager.DataConnection = new DataConn("SAMPLE", ConfigurationManager.ConnectionStrings["SAMPLE"].ConnectionString);
			return IBMVSDesignerManager.DataConnection;
		}

		/// <summary>
		/// Launches a designer through the manager, shown in a window of its own as the start shows it.
		/// </summary>
		public static IBMVSDesigner Launch(string factory, string objectName)
		{
			Connection();
			// The windows of designers that closed are gone first (Mono closes a window on its
			// next message), so that none takes a dialog of the new designer with it.
			Application.DoEvents();
			IBMVSDesignerManager.ShowDesigner = (designer, caption) =>
			{
				Form window = new Form { Text = caption, Size = new System.Drawing.Size(800, 600) };
				designer.Dock = DockStyle.Fill;
				window.Controls.Add(designer);
				window.ControlRemoved += (sender, e) => window.Close();
				window.Show();
			};
			return IBMVSDesignerManager.OpenDesigner(factory, objectName);
		}

		/// <summary>
		/// Runs one statement on the stand-in and fails on an error.
		/// </summary>
		public static void Run(string sql)
		{
			string error;
			Connection().VsConnInst.ExecuteScript(sql, IBM.Data.Tools.Provider.Common.VSTransactionOption.ScriptExec_NoTransaction, out error);
			if (error.Length > 0)
				throw new Exception(error);
		}

		/// <summary>
		/// Clicks the designer's toolbar button of that label. Message boxes that the click opens
		/// are answered Yes (or closed), and their texts returned with the output pane's lines.
		/// </summary>
		public static string Click(IBMVSDesigner designer, string label)
		{
			return Answering(() =>
			{
				ToolStrip toolBar = (ToolStrip)designer.Controls["toolBar"];
				foreach (ToolStripItem item in toolBar.Items)
				{
					if (item.Text == label)
					{
						if (!item.Enabled || !item.Available)
							throw new Exception("Toolbar button " + label + " is not offered");
						item.PerformClick();
						return;
					}
				}
				throw new Exception("No toolbar button " + label);
			});
		}

		/// <summary>
		/// Does what a user does: message boxes that it opens are answered Yes (or that button, or
		/// closed), and their texts returned with the output pane's lines.
		/// </summary>
		public static string Answering(Action action, string button = "Yes")
		{
			return Watching(action, form => Answer(form, button));
		}

		/// <summary>
		/// Does what runs a routine, giving its parameters these values (in their order) in the
		/// run dialog and clicking its Run button; other windows are answered as Answering does.
		/// </summary>
		public static string RunRoutine(Action action, params string[] values)
		{
			return Watching(action, form =>
			{
				if (!(form is IBM.Data.Tools.Widgets.ProcedureRunOptionsDlg))
					return Answer(form);
				System.Data.DataTable parameters = ((IBM.Data.Tools.Widgets.GridControlWidget)form.Controls.Find("parameterGrid", true)[0]).DataSource;
				for (int i = 0; i < values.Length; i++)
					parameters.Rows[i][3] = values[i];
				((Button)form.Controls.Find("runButton", true)[0]).PerformClick();
				return "";
			});
		}

		private static string Answer(Form form, string button = "Yes")
		{
			string text = form.Text + ": " + AllText(form) + "\n";
			Button answer = Find(form, button);
			if (answer != null)
				answer.PerformClick();
			else
				form.Close();
			return text;
		}

		/// <summary>
		/// Runs an action while the modal windows it opens are handled (the text handle gives
		/// is kept); returns those texts with the output pane's lines.
		/// </summary>
		private static string Watching(Action action, Func<Form, string> handle)
		{
			string seen = "";
			OutputManager.MessageHandler toOutput = message => seen += message + "\n";
			VSServiceProvider.OutputManagerInst.MessageAdded += toOutput;
			Timer closer = new Timer { Interval = 200 };
			closer.Tick += (sender, e) =>
			{
				foreach (Form form in Application.OpenForms)
				{
					if (form.Modal)
					{
						seen += handle(form);
						break;
					}
				}
			};
			closer.Start();
			try
			{
				action();
				return seen;
			}
			finally
			{
				closer.Stop();
				VSServiceProvider.OutputManagerInst.MessageAdded -= toOutput;
			}
		}

		/// <summary>
		/// The button of a window whose caption, without its access key, is that text.
		/// </summary>
		private static Button Find(Control control, string caption)
		{
			foreach (Control child in control.Controls)
			{
				if (child is Button && child.Text.Replace("&", "") == caption)
					return (Button)child;
				Button found = Find(child, caption);
				if (found != null)
					return found;
			}
			return null;
		}

		private static string AllText(Control control)
		{
			string text = "";
			foreach (Control child in control.Controls)
				text += child.Text + " " + AllText(child);
			return text;
		}
	}
}
