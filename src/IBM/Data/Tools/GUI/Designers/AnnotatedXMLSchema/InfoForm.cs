/*
 * Small message form: the constructor sets the owner, builds the controls, and then puts the given
 * message in the label.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace IBM.Data.Tools.GUI.Designers.AnnotatedXMLSchema;

internal class InfoForm : Form
{
	private IContainer components;

	private Button okButton;

	private Label messageLabel;

	public InfoForm(string message, Form owner)
	{
		base.Owner = owner;
		InitializeComponent();
		// Must follow InitializeComponent, which creates the label and fills it with placeholder
		// text.
		messageLabel.Text = message;
	}

	private void OnCloseClick(object sender, EventArgs e)
	{
		Close();
	}

	protected override void Dispose(bool disposing)
	{
		if (disposing && components != null)
		{
			components.Dispose();
		}
		base.Dispose(disposing);
	}

	/// <summary>
	/// The OK button is both AcceptButton and CancelButton, so Enter, Escape and a click all close
	/// the form.
	/// </summary>
	private void InitializeComponent()
	{
		okButton = new Button();
		messageLabel = new Label();
		SuspendLayout();
		okButton.DialogResult = DialogResult.Cancel;
		okButton.Location = new Point(86, 69);
		okButton.Name = "button1";
		okButton.Size = new Size(75, 23);
		okButton.TabIndex = 0;
		okButton.Text = "OK";
		okButton.UseVisualStyleBackColor = true;
		okButton.Click += OnCloseClick;
		messageLabel.Location = new Point(12, 21);
		messageLabel.Name = "label1";
		messageLabel.Size = new Size(212, 24);
		messageLabel.TabIndex = 1;
		messageLabel.Text = "label1";
		base.AcceptButton = (IButtonControl)okButton;
		base.AutoScaleDimensions = new SizeF(6f, 13f);
		base.AutoScaleMode = AutoScaleMode.Font;
		base.CancelButton = (IButtonControl)okButton;
		base.ClientSize = new Size(236, 104);
		base.Controls.Add(messageLabel);
		base.Controls.Add(okButton);
		base.MaximizeBox = false;
		base.MinimizeBox = false;
		Name = "InfoForm";
		base.ShowIcon = false;
		base.ShowInTaskbar = false;
		ResumeLayout(false);
	}
}
