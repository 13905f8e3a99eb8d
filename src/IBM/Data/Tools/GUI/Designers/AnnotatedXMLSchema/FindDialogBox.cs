using System;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using IBM.Data.Tools.Utilities.Common;

namespace IBM.Data.Tools.GUI.Designers.AnnotatedXMLSchema;

/// <summary>
/// The Find dialog of a searchable control (ParentControl). It stays open beside the control's
/// window; each Find next raises SearchRequested with the text typed (matched as it is, in any
/// case), and the control selects the next match and says whether there was one.
/// </summary>
public class FindDialogBox : Form
{
	public event SchemaElementEventHandler SearchRequested;

	private Control parentControl;
	private bool replaceAvailable;
	private Regex searchRegularExpression;
	// A new text starts a new search (the control then fixes where it wraps).
	private bool firstSearch = true;
	private bool found = false;
	private Label findLabel;
	private TextBox findText;
	private Button findNextButton;
	private Button closeButton;

	public FindDialogBox()
	{
		findLabel = new Label();
		findText = new TextBox();
		findNextButton = new Button();
		closeButton = new Button();
		findLabel.Text = CNLS.loadString("AXSM_FIND_WHAT");
		findLabel.Location = new Point(10, 14);
		findLabel.AutoSize = true;
		findText.Name = "findText";
		findText.Location = new Point(90, 11);
		findText.Width = 190;
		findText.TextChanged += OnFindTextChanged;
		findNextButton.Name = "findNextButton";
		findNextButton.Text = CNLS.loadString("AXSM_FIND_NEXT");
		findNextButton.Location = new Point(290, 9);
		findNextButton.Size = new Size(90, 24);
		findNextButton.Click += OnFindNextClick;
		closeButton.Text = CNLS.loadString("CLOSE");
		closeButton.Location = new Point(290, 38);
		closeButton.Size = new Size(90, 24);
		closeButton.Click += OnCloseClick;
		Controls.AddRange(new Control[] { findLabel, findText, findNextButton, closeButton });
		AcceptButton = findNextButton;
		CancelButton = closeButton;
		Text = CNLS.loadString("EDIT_SEARCH").Replace("&", "").Replace("...", "");
		ClientSize = new Size(390, 72);
		FormBorderStyle = FormBorderStyle.FixedDialog;
		MaximizeBox = false;
		MinimizeBox = false;
		ShowInTaskbar = false;
		StartPosition = FormStartPosition.CenterParent;
	}

	/// <summary>
	/// The control searched.
	/// </summary>
	public Control ParentControl
	{
		get { return parentControl; }
		set { parentControl = value; }
	}

	/// <summary>
	/// Whether the control replaces what it finds (a tree only finds).
	/// </summary>
	public bool ReplaceAvailable
	{
		get { return replaceAvailable; }
		set { replaceAvailable = value; }
	}

	/// <summary>
	/// The pattern searched for; null until a text is given.
	/// </summary>
	public Regex SearchRegularExpression
	{
		get { return searchRegularExpression; }
		set { searchRegularExpression = value; }
	}

	/// <summary>
	/// Shows the dialog, over the window of its control, with its text selected.
	/// </summary>
	public void ShowFindDialog()
	{
		if (!Visible)
		{
			Owner = parentControl == null ? null : parentControl.FindForm();
			Show();
		}
		Activate();
		findText.Focus();
		findText.SelectAll();
	}

	/// <summary>
	/// Finds the next match (the dialog opens when there is no text to find yet); a search that
	/// finds none says so.
	/// </summary>
	public void FindNext()
	{
		if (searchRegularExpression == null)
		{
			ShowFindDialog();
			return;
		}
		SchemaElement request = new SchemaElement(searchRegularExpression, firstSearch);
		firstSearch = false;
		if (SearchRequested != null)
			SearchRequested(this, request);
		found = request.Successful;
		if (!found)
			new InfoForm(CNLS.loadString("AXSM_NOT_FOUND"), Visible ? this : Owner).ShowDialog();
	}

	/// <summary>
	/// Whether the last search found a match.
	/// </summary>
	public bool Found()
	{
		return found;
	}

	private void OnFindTextChanged(object sender, EventArgs e)
	{
		searchRegularExpression = findText.Text.Length == 0 ? null : new Regex(Regex.Escape(findText.Text), RegexOptions.IgnoreCase);
		firstSearch = true;
	}

	private void OnFindNextClick(object sender, EventArgs e)
	{
		this.FindNext();
	}

	private void OnCloseClick(object sender, EventArgs e)
	{
		Hide();
	}

	/// <summary>
	/// Closing hides the dialog, to be shown again.
	/// </summary>
	protected override void OnFormClosing(FormClosingEventArgs e)
	{
		base.OnFormClosing(e);
		if (e.CloseReason == CloseReason.UserClosing)
		{
			e.Cancel = true;
			Hide();
		}
	}
}
