using System;
using System.Drawing;
using System.Windows.Forms;

namespace IBM.Data.Tools.GUI.Designers
{
	/// <summary>
	/// A button of a designer's toolbar; the designer shows it once it has read its list.
	/// </summary>
	public class IBMVSDesignerToolBarItem
	{
		public delegate void ToolBarClickEventHandler(object sender, EventArgs e);
		public event ToolBarClickEventHandler OnToolBarItemClick;

		private ToolStripButton button = new ToolStripButton();

		public IBMVSDesignerToolBarItem()
		{
			button.DisplayStyle = ToolStripItemDisplayStyle.ImageAndText;
			button.Tag = this;
			button.Click += new EventHandler(Button_Click);
		}

		public string ToolBarItemLabel
		{
			get { return button.Text; }
			set { button.Text = value; }
		}

		public string ToolBarItemToolTip
		{
			get { return button.ToolTipText; }
			set { button.ToolTipText = value; }
		}

		public Image ToolBarItemImage
		{
			get { return button.Image; }
			set { button.Image = value; }
		}

		public bool Enabled
		{
			get { return button.Enabled; }
			set { button.Enabled = value; }
		}

		/// <summary>
		/// Whether the item is to be shown; it is, as long as nothing hides it.
		/// </summary>
		public bool Visible
		{
			get { return button.Available; }
			set
			{
				button.Available = value;
				// Mono places an item shown again only when its tool strip lays itself out, and
				// sizes it to its text and image only on the second layout.
				if (button.Owner != null)
				{
					button.Owner.PerformLayout();
					button.Owner.PerformLayout();
				}
			}
		}

		internal ToolStripButton Button
		{
			get { return button; }
		}

		private void Button_Click(object sender, EventArgs e)
		{
			if (OnToolBarItemClick != null)
				OnToolBarItemClick(this, e);
		}
	}
}
