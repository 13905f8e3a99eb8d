using System;
using System.Windows.Forms;

namespace IBM.Data.Tools.Widgets
{
	/// <summary>
	/// A file's path in a box, with a button that picks the file in an open file dialog; the two
	/// are the selection (ObjectSelection), which is turned on and off as one.
	/// </summary>
	public class FileSelectionWidget : UserControl
	{
		public Panel ObjectSelection = new Panel();
		public TextBox txtFileName = new TextBox();
		public Button btnFileSelection = new Button();
		private string filter = "All files|*.*";

		/// <summary>
		/// A file was picked with the button.
		/// </summary>
		public event EventHandler FileSelected;

		public FileSelectionWidget()
		{
			btnFileSelection.Text = "...";
			btnFileSelection.Width = 28;
			btnFileSelection.Dock = DockStyle.Right;
			btnFileSelection.Click += new EventHandler(btnFileSelection_Click);
			txtFileName.Dock = DockStyle.Fill;
			ObjectSelection.Dock = DockStyle.Fill;
			ObjectSelection.Controls.Add(txtFileName);
			ObjectSelection.Controls.Add(btnFileSelection);
			Controls.Add(ObjectSelection);
			Height = txtFileName.PreferredHeight + 4;
		}

		/// <summary>
		/// The path of the file.
		/// </summary>
		public string FileName
		{
			get { return txtFileName.Text; }
			set { txtFileName.Text = value; }
		}

		/// <summary>
		/// The open file dialog's filter ("description|*.ext|...").
		/// </summary>
		public string Filter
		{
			get { return filter; }
			set { filter = value; }
		}

		/// <summary>
		/// Picks the file in an open file dialog; a file picked is the widget's file.
		/// </summary>
		public void btnFileSelection_Click(object sender, EventArgs e)
		{
			using (OpenFileDialog dialog = new OpenFileDialog())
			{
				dialog.Filter = filter;
				dialog.CheckFileExists = true;
				if (dialog.ShowDialog(this) != DialogResult.OK)
					return;
				FileName = dialog.FileName;
			}
			if (FileSelected != null)
				FileSelected(this, EventArgs.Empty);
		}
	}
}
