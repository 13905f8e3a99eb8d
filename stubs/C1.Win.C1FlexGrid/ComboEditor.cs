// A small stand-in for ComponentOne's FlexGrid (C1.Win.C1FlexGrid) that hands on to the WinForms DataGridView.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.C1FlexGrid
{
	/// <summary>
	/// The editor of cells whose column's ComboList is a list of choices, as FlexGrid writes it:
	/// "a|b|c" picks one of the choices, "|a|b|c" (a leading "|") also takes any text typed. A
	/// combo box is shown over the cell; what it holds goes to the cell when its list closes, on
	/// Enter and when it loses the focus; Escape leaves the cell as it was.
	/// </summary>
	internal class ComboEditor
	{
		private C1FlexGrid grid;
		private ComboBox box;
		private int row = -1;
		private int col = -1;

		public ComboEditor(C1FlexGrid grid)
		{
			this.grid = grid;
			box = new ComboBox();
			box.Name = "comboEditor";
			box.Visible = false;
			box.DropDown += new EventHandler(Box_DropDown);
			box.DropDownClosed += new EventHandler(Box_DropDownClosed);
			box.KeyDown += new KeyEventHandler(Box_KeyDown);
			box.Leave += new EventHandler(Box_Leave);
			grid.Controls.Add(box);
		}

		/// <summary>
		/// Whether a ComboList is a list of choices (not empty, not an ellipsis button).
		/// </summary>
		public static bool IsChoiceList(string comboList)
		{
			return comboList != null && comboList.IndexOf('|') >= 0 && comboList != "|...";
		}

		/// <summary>
		/// The combo box over a cell, holding the cell's value among the choices of the list.
		/// </summary>
		public void Show(int row, int col, string comboList, Rectangle bounds, object value)
		{
			Cancel();
			this.row = row;
			this.col = col;
			bool editable = comboList.StartsWith("|");
			box.DropDownStyle = editable ? ComboBoxStyle.DropDown : ComboBoxStyle.DropDownList;
			box.Items.Clear();
			foreach (string choice in (editable ? comboList.Substring(1) : comboList).Split('|'))
			{
				if (choice.Length > 0)
					box.Items.Add(choice);
			}
			string text = value == null || value is DBNull ? "" : value.ToString();
			int index = box.Items.IndexOf(text);
			if (index >= 0)
				box.SelectedIndex = index;
			else if (editable)
				box.Text = text;
			box.Bounds = new Rectangle(bounds.X, bounds.Y, Math.Max(bounds.Width, 60), bounds.Height);
			box.Visible = true;
			box.BringToFront();
			box.Focus();
		}

		/// <summary>
		/// Takes the combo box away, leaving the cell as it is.
		/// </summary>
		public void Cancel()
		{
			row = -1;
			col = -1;
			box.Visible = false;
		}

		/// <summary>
		/// Writes what the combo box holds to its cell.
		/// </summary>
		private void Commit()
		{
			if (row < 0 || col < 0 || row >= grid.Rows.Count || col >= grid.Cols.Count)
				return;
			string text = box.DropDownStyle == ComboBoxStyle.DropDownList
				? (box.SelectedItem == null ? null : box.SelectedItem.ToString()) : box.Text;
			if (text != null)
				grid.SetEditedValue(row, col, text);
		}

		private void Box_DropDown(object sender, EventArgs e)
		{
			if (row >= 0)
				grid.OnComboDropDown(new RowColEventArgs(row, col));
		}

		private void Box_DropDownClosed(object sender, EventArgs e)
		{
			if (row < 0)
				return;
			Commit();
			grid.OnComboCloseUp(new RowColEventArgs(row, col));
		}

		private void Box_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Enter)
			{
				Commit();
				Cancel();
				grid.Focus();
				e.Handled = true;
			}
			else if (e.KeyCode == Keys.Escape)
			{
				Cancel();
				grid.Focus();
				e.Handled = true;
			}
		}

		private void Box_Leave(object sender, EventArgs e)
		{
			Commit();
			Cancel();
		}
	}
}
