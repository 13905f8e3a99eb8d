using System;
using System.Collections;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

using IBM.Data.Tools.IBMObjects;
using IBM.Data.Tools.Provider.Common;
using IBM.Data.Tools.Utilities.Common;
using IBM.Data.Tools.db2vcxml;

namespace IBM.Data.Tools.GUI.Designers
{
	/// <summary>
	/// A designer that deploys its object with a script: CREATE (Create mode) or ALTER (Alter mode)
	/// with the COMMENT and GRANT statements, or DROP. The framework's own toolbar items show the
	/// script, run it, and drop the object of an Alter-mode designer that makes a drop statement;
	/// the script events tell the designer about each step (a designer passes them on to its views).
	/// </summary>
	public class IBMVSScriptDesigner : IBMVSDesigner
	{
		public delegate void ScriptEventHandler(object sender, IBMVSScriptEventArgs e);

		public event ScriptEventHandler OnExecuteBeforeScriptHandler;
		public event ScriptEventHandler OnSuccessfulScriptExecutionHandler;
		public event ScriptEventHandler OnShowScriptHandler;
		public event ScriptEventHandler OnExecuteAfterScriptHandler;

		/// <summary>
		/// Raised when the IDE saves the designer's document, before it saves.
		/// </summary>
		public event IBMVSDesignerCore.BeforeSaveDesignerEventHandler OnBeforeSaveHandler;

		// The user agreed once to let this designer change objects on the server.
		private bool executeConfirmed = false;

		public IBMVSScriptDesigner()
		{
			// In the order of IBMVSDesignerToolBarImp's item numbers.
			AddBuiltInItem("TOOLBAR_SHOW_SCRIPT_CMD", new IBMVSDesignerToolBarItem.ToolBarClickEventHandler(ShowScript_Click));
			AddBuiltInItem("TOOLBAR_EXECUTE_SCRIPT_CMD", new IBMVSDesignerToolBarItem.ToolBarClickEventHandler(ExecuteScript_Click));
			// Drop is offered only to a designer that makes a drop statement.
			if (GetType().GetMethod("GenerateDropStatement", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).DeclaringType != typeof(IBMVSScriptDesigner))
				AddBuiltInItem("TOOLBAR_DROP_CMD", new IBMVSDesignerToolBarItem.ToolBarClickEventHandler(Drop_Click));
		}

		private void AddBuiltInItem(string label, IBMVSDesignerToolBarItem.ToolBarClickEventHandler click)
		{
			IBMVSDesignerToolBarItem item = new IBMVSDesignerToolBarItem();
			item.ToolBarItemLabel = CNLS.loadString(label);
			item.ToolBarItemToolTip = CNLS.loadString(label);
			item.OnToolBarItemClick += click;
			BuiltInToolBarItems.Add(item);
		}

		#region Hooks
		protected virtual string GenerateCreateStatement()
		{
			return "";
		}

		protected virtual string GenerateAlterStatement()
		{
			return "";
		}

		protected virtual string GenerateDropStatement()
		{
			return "";
		}

		protected virtual string GenerateGrantStatement()
		{
			return "";
		}

		protected virtual string GenerateCommentStatement()
		{
			return "";
		}

		/// <summary>
		/// The views show the input object once they exist.
		/// </summary>
		protected override void XMLParsing()
		{
			foreach (IBMVSDesignerView view in ListOfDesignerViews)
				view.FromObject(InputObject);
			IBMVSDesignerToolBarImp.enableTooBarItem(Mode == IBMVSCodeGenerator.CodeGeneratorMode.Alter,
				Mode == IBMVSCodeGenerator.CodeGeneratorMode.Alter, IBMVSDesignerToolBarImp.m_dropScript, this);
		}
		#endregion

		#region Script
		/// <summary>
		/// The deploying script of the mode: the CREATE or ALTER statement, then the COMMENT and
		/// GRANT statements, each ended by ";" on a line of its own.
		/// </summary>
		public virtual string GetScript()
		{
			return GenerateScript();
		}

		/// <summary>
		/// Hook: the deploying script of the mode (see GetScript). A designer that writes its
		/// script itself (writeCode) ends its statements with statementSeparator.
		/// </summary>
		public virtual string GenerateScript()
		{
			ReSetTheObject();
			string main = Mode == IBMVSCodeGenerator.CodeGeneratorMode.Alter ? GenerateAlterStatement() : GenerateCreateStatement();
			return JoinStatements(new string[] { main, GenerateCommentStatement(), GenerateGrantStatement() });
		}

		#region Writing a script
		private string code = null;
		private string scriptHeaderText = "";
		private bool showOnly = false;

		/// <summary>
		/// The script written so far (writeCode); null before anything is written.
		/// </summary>
		protected string Code
		{
			get { return code; }
			set { code = value; }
		}

		/// <summary>
		/// What ends each statement of a script the designer writes itself: the statement
		/// terminator of the designers' settings, else "@" (a routine's body holds ";").
		/// </summary>
		protected string statementSeparator
		{
			get
			{
				string terminator;
				return DesignerSettingsLoader.GetStatementTerminator(out terminator) ? terminator.Trim() : "@";
			}
		}

		/// <summary>
		/// The header of the script written last: the script option that names its statement
		/// terminator, as the IDE's script runner reads it.
		/// </summary>
		protected string ScriptHeaderText
		{
			get { return scriptHeaderText; }
		}

		/// <summary>
		/// The script is made to be shown (Show script), not run.
		/// </summary>
		protected bool onlyShowScript
		{
			get { return showOnly; }
		}

		/// <summary>
		/// Adds text, when there is any, as lines of the script.
		/// </summary>
		protected void writeCode(string text)
		{
			if (text != null && text.Trim().Length > 0)
				code += text.TrimEnd() + "\n";
		}

		protected void generateHeader()
		{
			scriptHeaderText = "-- <ScriptOptions statementSeparator=\"" + statementSeparator + "\"/>";
			writeCode(scriptHeaderText);
		}

		protected void generateDrop()
		{
			writeCode(GenerateDropStatement());
		}

		/// <summary>
		/// The COMMENT statements, after the statement before them.
		/// </summary>
		protected void generateComments()
		{
			WriteStatement(GenerateCommentStatement());
		}

		/// <summary>
		/// The GRANT and REVOKE statements, after the statement before them.
		/// </summary>
		protected void generateGrant()
		{
			WriteStatement(GenerateGrantStatement());
		}

		/// <summary>
		/// Ends the script's last statement.
		/// </summary>
		protected void generateTrailer()
		{
			writeCode(statementSeparator);
		}

		private void WriteStatement(string statement)
		{
			if (statement == null || statement.Trim().Length == 0)
				return;
			writeCode(statementSeparator);
			writeCode(statement);
		}
		#endregion

		// A compound statement (a routine's body), whose statements end with ";".
		private static readonly System.Text.RegularExpressions.Regex Compound = new System.Text.RegularExpressions.Regex(@"\bBEGIN\b.*;.*\bEND\b",
			System.Text.RegularExpressions.RegexOptions.IgnoreCase | System.Text.RegularExpressions.RegexOptions.Singleline);

		/// <summary>
		/// The statements, each ended by ";" on a line of its own; where one holds a compound
		/// statement or the statement terminator, by the terminator, after the script option that
		/// names it.
		/// </summary>
		private string JoinStatements(string[] statements)
		{
			string terminator = ";";
			foreach (string statement in statements)
			{
				if (statement != null && (Compound.IsMatch(statement) || statement.IndexOf(statementSeparator) >= 0))
					terminator = statementSeparator;
			}
			StringBuilder script = new StringBuilder(terminator == ";" ? "" : "-- <ScriptOptions statementSeparator=\"" + terminator + "\"/>\n");
			foreach (string statement in statements)
			{
				string text = statement == null ? "" : statement.Trim();
				if (text.EndsWith(";"))
					text = text.Substring(0, text.Length - 1).Trim();
				if (text.Length > 0)
					script.Append(text).Append("\n" + terminator + "\n");
			}
			return script.ToString();
		}

		/// <summary>
		/// The script a generator makes, or null when the object can't be deployed as it is
		/// designed (VSCreateDDLException): the reason is then shown, and written to the output
		/// pane.
		/// </summary>
		private string ScriptOrError(Func<string> generate)
		{
			try
			{
				return generate();
			}
			catch (VSCreateDDLException e)
			{
				WriteOutput(e.Message);
				MessageBox.Show(e.Message, CNLS.loadString("DES_EXECUTE_SCRPT_TITLE"));
				return null;
			}
		}

		private void RaiseScriptEvent(ScriptEventHandler designerEvent, IBMVSScriptEventArgs args)
		{
			if (designerEvent != null)
				designerEvent(this, args);
		}

		/// <summary>
		/// Runs the script of the mode on the designer's connection in one transaction. With
		/// confirm, the user is asked first (once for the designer). After a successful CREATE the
		/// designer goes on in Alter mode on the object as it now is. Cancel is set when nothing ran
		/// or the script failed.
		/// </summary>
		public virtual IBMVSScriptEventArgs ExecuteScript(bool confirm)
		{
			IBMVSScriptEventArgs args = new IBMVSScriptEventArgs(this);
			RaiseScriptEvent(OnExecuteBeforeScriptHandler, args);
			string script = ScriptOrError(GetScript);
			args.Cancel = script == null || !RunScript(script, confirm);
			if (!args.Cancel)
			{
				RaiseScriptEvent(OnSuccessfulScriptExecutionHandler, args);
				Mode = IBMVSCodeGenerator.CodeGeneratorMode.Alter;
				AcceptInputObject();
				IBMVSDesignerToolBarImp.enableTooBarItem(true, true, IBMVSDesignerToolBarImp.m_dropScript, this);
			}
			RaiseScriptEvent(OnExecuteAfterScriptHandler, args);
			return args;
		}

		/// <summary>
		/// Runs a script, after asking the user where confirm is set; false when it did not run or
		/// failed. The script and the outcome go to the output pane.
		/// </summary>
		private bool RunScript(string script, bool confirm)
		{
			if (script.Trim().Length == 0)
			{
				WriteOutput(CNLS.loadString("DES_NO_SCRIPT"));
				return false;
			}
			if (confirm && !executeConfirmed)
			{
				string question = CNLS.loadString("DES_ASK_IF_OK_TO_EXECUTE_SCRIPT_LINE1") + "\n" + CNLS.loadString("DES_ASK_IF_OK_TO_EXECUTE_SCRIPT_LINE2") + "\n" +
					CNLS.loadString("DES_ASK_IF_OK_TO_EXECUTE_SCRIPT_LINE3") + "\n\n" + CNLS.loadString("DES_ASK_IF_OK_TO_EXECUTE_SCRIPT_LINE4");
				if (MessageBox.Show(question, CNLS.loadString("DES_EXECUTE_SCRPT_TITLE"), MessageBoxButtons.YesNo) != DialogResult.Yes)
					return false;
				executeConfirmed = true;
			}
			WriteOutput(script);
			string error;
			getDataConnectionFromHierarchy().VsConnInst.ExecuteScript(script, VSTransactionOption.TransactionOnIfSuccess, out error);
			if (error.Length > 0)
			{
				MessageBox.Show(CNLS.loadString("ScriptDesignerExecError"), CNLS.loadString("DES_EXECUTE_SCRPT_TITLE"));
				return false;
			}
			WriteOutput(CNLS.loadString("MSG_COMMAND_SUCCESS"));
			return true;
		}

		/// <summary>
		/// The default script action: the script runs, after the user agrees.
		/// </summary>
		public virtual IBMVSScriptEventArgs ExecuteDefaultScript()
		{
			return ExecuteScript(true);
		}

		/// <summary>
		/// The IDE's File Save on the designer's document.
		/// </summary>
		public virtual IBMVSScriptEventArgs FileSaveMenuAction()
		{
			return FileSaveMenuActionCallBack(true);
		}

		/// <summary>
		/// The IDE saves the designer's document: the before-save handlers run, then
		/// FileSaveMenuAction.
		/// </summary>
		public IBMVSScriptEventArgs SaveDocument()
		{
			if (OnBeforeSaveHandler != null)
				OnBeforeSaveHandler(this, new IBMVSDesignerCloseEventArgs());
			return FileSaveMenuAction();
		}

		public virtual IBMVSScriptEventArgs FileSaveMenuActionCallBack(bool file)
		{
			return ExecuteScript(file);
		}
		#endregion

		#region Built-in toolbar items
		private void ShowScript_Click(object sender, EventArgs e)
		{
			IBMVSScriptEventArgs args = new IBMVSScriptEventArgs(this);
			RaiseScriptEvent(OnShowScriptHandler, args);
			showOnly = true;
			string script = ScriptOrError(GetScript);
			showOnly = false;
			if (script != null)
				ShowText(CNLS.loadString("TOOLBAR_SHOW_SCRIPT_CMD"), script);
		}

		private void ExecuteScript_Click(object sender, EventArgs e)
		{
			ExecuteScript(true);
		}

		/// <summary>
		/// Drops the designer's object, after the user agrees, and closes the designer.
		/// </summary>
		private void Drop_Click(object sender, EventArgs e)
		{
			ReSetTheObject();
			string script = ScriptOrError(delegate { return JoinStatements(new string[] { GenerateDropStatement() }); });
			if (script == null)
				return;
			if (MessageBox.Show(script, CNLS.loadString("TOOLBAR_DROP_CMD"), MessageBoxButtons.YesNo) != DialogResult.Yes)
				return;
			if (RunScript(script, false))
				Close();
		}

		private void ShowText(string title, string text)
		{
			using (Form window = new Form())
			{
				TextBox box = new TextBox();
				box.Multiline = true;
				box.ReadOnly = true;
				box.ScrollBars = ScrollBars.Both;
				box.WordWrap = false;
				box.Font = new Font(FontFamily.GenericMonospace, 10f);
				box.Dock = DockStyle.Fill;
				box.Text = text.Replace("\n", Environment.NewLine);
				window.Text = title;
				window.Size = new Size(640, 400);
				window.Controls.Add(box);
				// Escape closes the window (the host has no window manager to close it with).
				window.KeyPreview = true;
				window.KeyDown += delegate (object sender, KeyEventArgs e) { if (e.KeyCode == Keys.Escape) window.Close(); };
				window.ShowDialog(this);
			}
		}
		#endregion
	}
}
