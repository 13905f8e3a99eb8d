/*
 * Shows a binary cell's bytes in one of three renderings and lets the user pick a file to replace
 * them. The combo box index drives ShowBlob: 0 shows the picture box, 1 shows UTF-8 text and 2
 * shows space-separated hexadecimal. Setting BlobData forces index 1 and redraws. Cancel sets the
 * cancelled flag and closes the form. Load closes the form only after a file is picked and stores
 * its path in FileName, so callers read Cancelled and FileName once the form has closed.
 */
using System;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;

using IBM.Data.Tools.Utilities.Common;

namespace IBM.Data.Tools.GUI.Designers.DataView
{
	/// <summary>
	/// Shows the bytes of a binary cell (as an image, as text or in hexadecimal, as TypeComboBox
	/// picks) and lets the user pick a file whose bytes are to take their place (FileName).
	/// Cancelled is set when the user cancels.
	/// </summary>
	public class BlobVisualizerForm : Form
	{
		private byte[] blobData = null;
		private ComboBox typeComboBox = new ComboBox();
		private PictureBox picture = new PictureBox();
		private TextBox text = new TextBox();
		private bool cancelled = false;
		private string fileName = "";

		public BlobVisualizerForm()
		{
			Text = CNLS.loadString("BLOB_VISUALIZER");
			Size = new Size(420, 320);
			FormBorderStyle = FormBorderStyle.SizableToolWindow;
			typeComboBox.Name = "typeComboBox";
			typeComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
			typeComboBox.Dock = DockStyle.Top;
			typeComboBox.Items.AddRange(new object[] { CNLS.loadString("BLOB_AS_IMAGE"), CNLS.loadString("BLOB_AS_TEXT"), CNLS.loadString("BLOB_AS_HEX") });
			typeComboBox.SelectedIndexChanged += (sender, e) => ShowBlob();
			picture.Dock = DockStyle.Fill;
			picture.SizeMode = PictureBoxSizeMode.Zoom;
			text.Dock = DockStyle.Fill;
			text.Multiline = true;
			text.ReadOnly = true;
			text.ScrollBars = ScrollBars.Both;
			FlowLayoutPanel buttons = new FlowLayoutPanel();
			buttons.Dock = DockStyle.Bottom;
			buttons.Height = 32;
			buttons.FlowDirection = FlowDirection.RightToLeft;
			Button cancel = new Button();
			cancel.Name = "cancelButton";
			cancel.Text = CNLS.loadString("BUTTON_CANCEL");
			cancel.Click += (sender, e) =>
			{
				cancelled = true;
				Close();
			};
			Button load = new Button();
			load.Name = "loadButton";
			load.AutoSize = true;
			load.Text = CNLS.loadString("BLOB_LOAD_FILE");
			load.Click += new EventHandler(Load_Click);
			buttons.Controls.Add(cancel);
			buttons.Controls.Add(load);
			// The fill controls are added first so they dock last and take the space left by the
			// top combo box and the bottom button bar; ShowBlob keeps only one of them visible.
			Controls.Add(picture);
			Controls.Add(text);
			Controls.Add(typeComboBox);
			Controls.Add(buttons);
		}

		/// <summary>
		/// The bytes shown, or null; setting bytes shows them as text first.
		/// </summary>
		public byte[] BlobData
		{
			get { return blobData; }
			set
			{
				blobData = value;
				// Changing SelectedIndex raises SelectedIndexChanged, which already calls
				// ShowBlob; the explicit call below still redraws when the index was already 1.
				typeComboBox.SelectedIndex = 1;
				ShowBlob();
			}
		}

		public ComboBox TypeComboBox
		{
			get { return typeComboBox; }
		}

		public bool Cancelled
		{
			get { return cancelled; }
			set { cancelled = value; }
		}

		/// <summary>
		/// The file picked, or "".
		/// </summary>
		public string FileName
		{
			get { return fileName; }
			set { fileName = value; }
		}

		private void ShowBlob()
		{
			// Null is shown as empty: empty text, empty hexadecimal, or a failed image load that
			// clears the picture.
			byte[] bytes = blobData == null ? new byte[0] : blobData;
			picture.Visible = typeComboBox.SelectedIndex == 0;
			text.Visible = !picture.Visible;
			if (picture.Visible)
			{
				try
				{
					// Bytes that are not a readable image throw ArgumentException, and the picture
					// is then cleared instead of showing an error.
					picture.Image = Image.FromStream(new MemoryStream(bytes));
				}
				catch (ArgumentException)
				{
					picture.Image = null;
				}
			}
			else if (typeComboBox.SelectedIndex == 1)
				text.Text = Encoding.UTF8.GetString(bytes);
			else
				text.Text = BitConverter.ToString(bytes).Replace("-", " ");
		}

		private void Load_Click(object sender, EventArgs e)
		{
			using (OpenFileDialog dialog = new OpenFileDialog())
			{
				if (dialog.ShowDialog(this) != DialogResult.OK)
					return;
				// FileName changes only on OK; a dismissed dialog keeps the form open and the
				// previous name.
				fileName = dialog.FileName;
			}
			Close();
		}
	}
}
