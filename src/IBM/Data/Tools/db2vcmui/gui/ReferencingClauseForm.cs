/*
 * A dialog for editing a routine's REFERENCING clause as free text, with an owner combo box above
 * it. The caller sets the clause text with setRefClause, shows the form modally, and reads the
 * edited text back with getRefClause.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using IBM.Data.Tools.Provider.Common;
using IBM.Data.Tools.Utilities.Common;

namespace IBM.Data.Tools.db2vcmui.gui
{
	/// <summary>
	/// The dialog of Informix's REFERENCING clause of a routine: the clause, and an owner
	/// (comboTblOwner) of the tables it names.
	/// </summary>
	public class ReferencingClauseForm : Form
	{
		public DB2SchemaConnComboBox comboTblOwner = new DB2SchemaConnComboBox();
		private TextBox clause = new TextBox();
		private VSConnection vsConnInst;

		public ReferencingClauseForm()
		{
			Button ok = new Button();
			ok.Text = CNLS.loadString("OK_BUTTON");
			// With DialogResult set, a click closes the modal dialog as OK without any click
			// handler; as AcceptButton, Enter in the clause box does the same, since AcceptsReturn
			// is not set.
			ok.DialogResult = DialogResult.OK;
			ok.Dock = DockStyle.Bottom;
			clause.Name = "clause";
			clause.Multiline = true;
			clause.Dock = DockStyle.Fill;
			comboTblOwner.Dock = DockStyle.Top;
			// Docking works from the last control added to the first, so the button and combo box
			// take the bottom and top edges before the clause box fills the space left.
			Controls.Add(clause);
			Controls.Add(comboTblOwner);
			Controls.Add(ok);
			AcceptButton = ok;
			Text = CNLS.loadString("SP_REFERENCING");
			Size = new Size(400, 240);
			StartPosition = FormStartPosition.CenterParent;
		}

		public VSConnection VsConnInst
		{
			get { return vsConnInst; }
			set { vsConnInst = value; }
		}

		public void setRefClause(string text)
		{
			clause.Text = text;
		}

		public string getRefClause()
		{
			return clause.Text;
		}
	}
}
