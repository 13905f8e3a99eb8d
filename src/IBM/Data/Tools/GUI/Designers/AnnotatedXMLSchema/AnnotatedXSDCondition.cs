using System;
using System.Drawing;
using System.Windows.Forms;

using IBM.Data.Tools.Utilities.Common;

namespace IBM.Data.Tools.GUI.Designers.AnnotatedXMLSchema
{
	/// <summary>
	/// Edits the SQL condition or expression of a mapping (its db2-xdb:condition or
	/// db2-xdb:expression). The text comes in the form's Tag and, with OK, goes back there. An
	/// expression starts as $DECOMP_CONTENT, the value decomposed, when there is none yet.
	/// </summary>
	public class AnnotatedXSDCondition : Form
	{
		private Label prompt;
		private TextBox text;
		private Button okButton;
		private Button cancelButton;
		private bool isForExpression = true;

		public AnnotatedXSDCondition()
		{
			prompt = new Label();
			text = new TextBox();
			okButton = new Button();
			cancelButton = new Button();
			prompt.Location = new Point(10, 10);
			prompt.Size = new Size(400, 18);
			text.Name = "conditionText";
			text.Multiline = true;
			text.ScrollBars = ScrollBars.Vertical;
			text.Location = new Point(10, 32);
			text.Size = new Size(400, 90);
			okButton.Text = CNLS.loadString("OK_BUTTON");
			okButton.DialogResult = DialogResult.OK;
			okButton.Location = new Point(230, 132);
			okButton.Click += new EventHandler(OkButton_Click);
			cancelButton.Text = CNLS.loadString("CANCEL_BUTTON");
			cancelButton.DialogResult = DialogResult.Cancel;
			cancelButton.Location = new Point(320, 132);
			Controls.AddRange(new Control[] { prompt, text, okButton, cancelButton });
			AcceptButton = okButton;
			CancelButton = cancelButton;
			ClientSize = new Size(420, 166);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			ShowInTaskbar = false;
		}

		/// <summary>
		/// The prompt above the text.
		/// </summary>
		public string Label
		{
			get { return prompt.Text; }
			set { prompt.Text = value; }
		}

		/// <summary>
		/// An expression (else a condition) is edited.
		/// </summary>
		public bool IsForExpression
		{
			get { return isForExpression; }
			set { isForExpression = value; }
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			text.Text = Tag == null ? "" : Tag.ToString();
			if (isForExpression && text.Text.Length == 0)
				text.Text = "$DECOMP_CONTENT";
		}

		private void OkButton_Click(object sender, EventArgs e)
		{
			Tag = text.Text.Trim();
		}
	}
}
