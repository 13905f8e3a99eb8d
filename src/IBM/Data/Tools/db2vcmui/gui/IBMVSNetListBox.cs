using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

using IBM.Data.Tools.db2vcmui.eventargs;

namespace IBM.Data.Tools.db2vcmui.gui
{
	/// <summary>
	/// A list of named items (each an object kept by its name in ListBoxItemObjectCollection)
	/// with Add, Remove, Up and Down buttons. Its events carry a MessageEventArgs whose Args are
	/// the item, its name (the old one for OnReplaceItemAfter) and its index: OnAddListItem after
	/// an item is added, OnRemoveShuffleUp for each item that moved up after a removal, then
	/// OnRemoveListItemAfter; OnMoveUp/DownListItemBefore and After around a move;
	/// OnSelectedItemChanged (unless IgnoreSelectedIndexChanged). Add raises OnAddClickButton: its
	/// handler adds the new item. A name that is there already is refused where
	/// DuplicateNotAllowed (OnDuplcateItemEncountered).
	/// </summary>
	public class IBMVSNetListBox : UserControl
	{
		public delegate bool DuplcateItemEncountered(object sender, string name);

		public event EventHandler OnSelectedItemChanged;
		public event EventHandler OnAddClickButton;
		public event EventHandler OnAddListItem;
		public event EventHandler OnRemoveShuffleUp;
		public event EventHandler OnRemoveListItemAfter;
		public event EventHandler OnMoveUpListItemBefore;
		public event EventHandler OnMoveUpListItemAfter;
		public event EventHandler OnMoveDownListItemBefore;
		public event EventHandler OnMoveDownListItemAfter;
		public event EventHandler OnReplaceItemAfter;
		public event DuplcateItemEncountered OnDuplcateItemEncountered;

		public ListBox m_IBMVSListBox = new ListBox();
		private Label label = new Label();
		private Button addButton = new Button();
		private Button removeButton = new Button();
		private Button upButton = new Button();
		private Button downButton = new Button();
		private SortedList items = new SortedList();
		private NumericUpDown positionControl = null;
		private bool ignoreSelectedIndexChanged = false;
		private bool dontTouchTheEnability = false;
		private bool duplicateNotAllowed = false;

		public IBMVSNetListBox()
		{
			FlowLayoutPanel buttons = new FlowLayoutPanel();
			buttons.Dock = DockStyle.Bottom;
			buttons.Height = 30;
			foreach (Button button in new Button[] { addButton, removeButton, upButton, downButton })
			{
				button.AutoSize = true;
				buttons.Controls.Add(button);
			}
			upButton.Text = "\u25B2";
			downButton.Text = "\u25BC";
			addButton.Click += new EventHandler(Add_Click);
			removeButton.Click += new EventHandler(Remove_Click);
			upButton.Click += delegate { Move(-1); };
			downButton.Click += delegate { Move(1); };
			label.Dock = DockStyle.Top;
			m_IBMVSListBox.Dock = DockStyle.Fill;
			m_IBMVSListBox.SelectedIndexChanged += new EventHandler(List_SelectedIndexChanged);
			Controls.Add(m_IBMVSListBox);
			Controls.Add(buttons);
			Controls.Add(label);
			Size = new Size(200, 160);
		}

		#region Properties
		/// <summary>
		/// The objects of the items, by name.
		/// </summary>
		public SortedList ListBoxItemObjectCollection
		{
			get { return items; }
			set { items = value == null ? new SortedList() : value; }
		}

		public string ListBoxLabel
		{
			get { return label.Text; }
			set { label.Text = value; }
		}

		public string AddButtonText
		{
			get { return addButton.Text; }
			set { addButton.Text = value; }
		}

		public string RemoveButtonText
		{
			get { return removeButton.Text; }
			set { removeButton.Text = value; }
		}

		public bool IgnoreSelectedIndexChanged
		{
			get { return ignoreSelectedIndexChanged; }
			set { ignoreSelectedIndexChanged = value; }
		}

		public int NumberOfItemsInTheListBox
		{
			get { return m_IBMVSListBox.Items.Count; }
		}

		public int SelectedListBoxItemIndex
		{
			get { return m_IBMVSListBox.SelectedIndex; }
			set { m_IBMVSListBox.SelectedIndex = value < m_IBMVSListBox.Items.Count ? value : -1; }
		}

		/// <summary>
		/// The buttons are enabled or disabled by their owner alone.
		/// </summary>
		public bool DontTouchTheEnability
		{
			get { return dontTouchTheEnability; }
			set { dontTouchTheEnability = value; }
		}

		public bool DuplicateNotAllowed
		{
			get { return duplicateNotAllowed; }
			set { duplicateNotAllowed = value; }
		}
		#endregion

		#region Items
		/// <summary>
		/// A box that shows the selected item's position (from 1) and moves it there.
		/// </summary>
		public void RegisterNumericUpDownControl(NumericUpDown control)
		{
			positionControl = control;
			control.Minimum = 1;
			control.ValueChanged += delegate
			{
				int target = (int)control.Value - 1;
				int index = SelectedListBoxItemIndex;
				while (index >= 0 && target < NumberOfItemsInTheListBox && index != target)
					index = Move(target < index ? -1 : 1);
			};
		}

		public void Clear()
		{
			m_IBMVSListBox.Items.Clear();
			items.Clear();
			UpdateButtons();
		}

		public bool CheckForDuplicate(string name)
		{
			return m_IBMVSListBox.Items.Contains(name);
		}

		private bool Duplicate(string name)
		{
			if (!duplicateNotAllowed || !CheckForDuplicate(name))
				return false;
			if (OnDuplcateItemEncountered != null)
				OnDuplcateItemEncountered(this, name);
			return true;
		}

		/// <summary>
		/// Adds an item at the end and selects it.
		/// </summary>
		public void AddToTheListBox(object item, string name)
		{
			if (Duplicate(name))
				return;
			items[name] = item;
			int index = m_IBMVSListBox.Items.Add(name);
			Raise(OnAddListItem, item, name, index);
			SelectedListBoxItemIndex = index;
			UpdateButtons();
		}

		/// <summary>
		/// Names the selected item anew; false when the new name is another item's (unless
		/// force). With no old name, only the text shown changes.
		/// </summary>
		public bool ReplaceTheListBoxEntry(string newName, string oldName, bool force)
		{
			int index = SelectedListBoxItemIndex;
			if (index < 0 || newName == null)
				return false;
			string shown = (string)m_IBMVSListBox.Items[index];
			if (!force && newName != shown && Duplicate(newName))
				return false;
			object item = items[shown];
			items.Remove(shown);
			items[newName] = item;
			bool ignore = ignoreSelectedIndexChanged;
			ignoreSelectedIndexChanged = true;
			m_IBMVSListBox.Items[index] = newName;
			ignoreSelectedIndexChanged = ignore;
			if (oldName != null)
				Raise(OnReplaceItemAfter, item, oldName, index);
			return true;
		}

		private void Add_Click(object sender, EventArgs e)
		{
			if (OnAddClickButton != null)
				OnAddClickButton(this, e);
		}

		private void Remove_Click(object sender, EventArgs e)
		{
			int index = SelectedListBoxItemIndex;
			if (index < 0)
				return;
			items.Remove(m_IBMVSListBox.Items[index]);
			m_IBMVSListBox.Items.RemoveAt(index);
			for (int i = index; i < NumberOfItemsInTheListBox; i++)
				Raise(OnRemoveShuffleUp, items[m_IBMVSListBox.Items[i]], (string)m_IBMVSListBox.Items[i], i);
			SelectedListBoxItemIndex = Math.Min(index, NumberOfItemsInTheListBox - 1);
			if (OnRemoveListItemAfter != null)
				OnRemoveListItemAfter(this, e);
			UpdateButtons();
		}

		/// <summary>
		/// Moves the selected item up (-1) or down (1); its index then.
		/// </summary>
		private int Move(int step)
		{
			int index = SelectedListBoxItemIndex;
			int target = index + step;
			if (index < 0 || target < 0 || target >= NumberOfItemsInTheListBox)
				return index;
			string name = (string)m_IBMVSListBox.Items[index];
			string other = (string)m_IBMVSListBox.Items[target];
			Raise(step < 0 ? OnMoveUpListItemBefore : OnMoveDownListItemBefore, items[other], other, index);
			m_IBMVSListBox.Items[target] = name;
			m_IBMVSListBox.Items[index] = other;
			SelectedListBoxItemIndex = target;
			Raise(step < 0 ? OnMoveUpListItemAfter : OnMoveDownListItemAfter, items[name], name, target);
			return target;
		}

		private void Raise(EventHandler handler, object item, string name, int index)
		{
			if (handler != null)
				handler(this, new MessageEventArgs(new object[] { item, name, index }));
		}

		private void List_SelectedIndexChanged(object sender, EventArgs e)
		{
			int index = SelectedListBoxItemIndex;
			if (positionControl != null && index >= 0)
			{
				positionControl.Maximum = NumberOfItemsInTheListBox;
				positionControl.Value = index + 1;
			}
			if (!ignoreSelectedIndexChanged && OnSelectedItemChanged != null)
				OnSelectedItemChanged(this, new MessageEventArgs(new object[] { index < 0 ? null : items[m_IBMVSListBox.Items[index]], null, index }));
		}

		private void UpdateButtons()
		{
			if (dontTouchTheEnability)
				return;
			removeButton.Enabled = upButton.Enabled = downButton.Enabled = NumberOfItemsInTheListBox > 0;
		}
		#endregion
	}
}
