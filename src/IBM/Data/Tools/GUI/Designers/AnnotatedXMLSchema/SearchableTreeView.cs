/*
 * TreeView with a built-in find dialog. Ctrl+S or the context-menu item opens the FindDialogBox,
 * and F3 asks it for the next match. The dialog calls back through SearchRequested into
 * OnSearchRequested. That handler walks the nodes depth-first in display order, starting just
 * after the selected node. It wraps to the top and stops at the node that was selected when the
 * search run began. Node tests go through the replaceable NodeSearcher delegate, which by default
 * matches the regex against the node text.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using IBM.Data.Tools.Utilities.Common;

namespace IBM.Data.Tools.GUI.Designers.AnnotatedXMLSchema;

public class SearchableTreeView : TreeView, IFindDialogHost
{
	/// <summary>
	/// SearchNodes calls the current matcher directly, so NodeSearcher must not be set to null
	/// before a search.
	/// </summary>
	public delegate bool NodeMatcher(TreeNode node, Regex pattern);

	public delegate void ScrollHandler(object sender, EventArgs e);

	/// <summary>
	/// FromSelection skips nodes until the start node is passed. FromDocumentTop tests each node.
	/// Found and NotFound end the walk.
	/// </summary>
	private enum SearchPhase
	{
		FromSelection,
		FromDocumentTop,
		Found,
		NotFound
	}

	private const int WmPaint = 15;

	private const int ScrollNotifyMessage = 233;
	private const int WmVScroll = 277;

	private NodeMatcher nodeMatcher;

	private const int WmHScroll = 276;

	/// <summary>
	/// Anchor for wrap-around: the selection when the current search run began, or null if nothing
	/// was selected.
	/// </summary>
	private TreeNode searchStartNode = null;

	private ScrollHandler scrollHandler;
	private IContainer components;
	private ContextMenuStrip contextMenuStrip;
	private ToolStripMenuItem findMenuItem;
	private FindDialogBox findDialog;

	[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
	public NodeMatcher NodeSearcher
	{
		get
		{
			return nodeMatcher;
		}
		set
		{
			nodeMatcher = value;
		}
	}

	[DllImport("User32.dll", EntryPoint = "SendMessage")]
	private static extern bool SendMessage(IntPtr hWnd, uint msg, uint wParam, uint lParam);

	public void Repaint(bool redraw)
	{
		SendMessage(Handle, WmPaint, 0u, 0u);
	}

	protected override void WndProc(ref Message m)
	{
		base.WndProc(ref m);
		if (m.Msg == WmVScroll || m.Msg == WmHScroll || m.Msg == ScrollNotifyMessage)
		{
			if ((object)scrollHandler == null)
			{
				return;
			}
			scrollHandler(this, new EventArgs());
		}
	}

	public event ScrollHandler OnScroll
	{
		[MethodImpl(MethodImplOptions.Synchronized)]
		add
		{
			scrollHandler = (ScrollHandler)Delegate.Combine(scrollHandler, value);
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		remove
		{
			scrollHandler = (ScrollHandler)Delegate.Remove(scrollHandler, value);
		}
	}

	public SearchableTreeView()
	{
		InitializeComponent();
		// Must follow InitializeComponent, which creates the item. It replaces the "&Find" text
		// set there with the localized string.
		findMenuItem.Text = CNLS.loadString("EDIT_SEARCH");
		nodeMatcher = IsNodeMatch;
		findMenuItem.Click += OnFindMenuClick;
	}

	public SearchableTreeView(IContainer container)
	{
		container.Add(this);
		InitializeComponent();
		findMenuItem.Text = CNLS.loadString("EDIT_SEARCH");
		nodeMatcher = IsNodeMatch;
		findMenuItem.Click += OnFindMenuClick;
	}

	public SearchableTreeView(IContainer container, Form owner)
	{
		container.Add(this);
		InitializeComponent();
		// Only this constructor attaches the context menu. The other two build the menu without
		// showing it.
		base.ContextMenuStrip = contextMenuStrip;
		findMenuItem.Text = CNLS.loadString("EDIT_SEARCH");
		nodeMatcher = IsNodeMatch;
		findMenuItem.Click += OnFindMenuClick;
	}

	public void OnFindMenuClick(object sender, EventArgs e)
	{
		findDialog.ShowFindDialog();
	}

	protected void OnKeyDown(object sender, KeyEventArgs e)
	{
		// SuppressKeyPress keeps the key from reaching the tree's own key handling after the
		// shortcut is used.
		if (e.KeyCode == Keys.S && e.Modifiers == Keys.Control)
		{
			findDialog.ShowFindDialog();
			e.SuppressKeyPress = true;
			return;
		}
		if (e.KeyCode == Keys.F3 && e.Modifiers == Keys.None)
		{
			findDialog.FindNext();
			e.SuppressKeyPress = true;
		}
	}

	private bool IsNodeMatch(TreeNode node, Regex pattern)
	{
		return pattern.IsMatch(node.Text);
	}

	private void SearchNodes(Regex pattern, TreeNodeCollection nodes, TreeNode startNode, TreeNode stopNode, ref SearchPhase phase)
	{
		foreach (TreeNode node in nodes)
		{
			if (phase == SearchPhase.FromDocumentTop)
			{
				if ((object)node == (object)stopNode)
				{
					phase = SearchPhase.NotFound;
					return;
				}
				if (nodeMatcher(node, pattern))
				{
					// With HideSelection on, the match would not be highlighted while the dialog
					// has focus. Turning it off makes the match show, and the Deactivate handler
					// turns it back on.
					if (HideSelection)
					{
						findDialog.Deactivate += OnFindDialogDeactivate;
						HideSelection = false;
					}
					SelectedNode = node;
					SelectedNode.EnsureVisible();
					phase = SearchPhase.Found;
					return;
				}
			}
			// The start node is only compared after the match test, so it is never tested itself;
			// testing begins with its first child.
			if ((object)startNode == (object)node)
			{
				phase = SearchPhase.FromDocumentTop;
			}
			SearchNodes(pattern, node.Nodes, startNode, stopNode, ref phase);
			// Once a recursive call ends the walk, each outer loop returns at once instead of
			// going on to siblings.
			if (phase == SearchPhase.NotFound || phase == SearchPhase.Found)
			{
				return;
			}
		}
	}

	/// <summary>
	/// Example: root nodes A, B, C, with C selected on a first search and only B matching. Pass one
	/// skips A and B and switches phase at C, then runs out of nodes. Pass two from the top selects
	/// B and reports a restart. The next F3 starts at B and reaches C, the stop node, so the result
	/// is NotFound.
	/// </summary>
	private void OnSearchRequested(object sender, SchemaElement e)
	{
		if (e.FirstSearch)
		{
			searchStartNode = SelectedNode;
		}
		TreeNode startNode = SelectedNode;
		SearchPhase phase = SearchPhase.FromSelection;
		// If SelectedNode is null, the phase stays FromSelection, so pass one tests nothing and
		// the wrap pass searches the whole tree.
		SearchNodes(e.SearchRegularExpression, Nodes, startNode, searchStartNode, ref phase);
		if (phase == SearchPhase.Found)
		{
			e.Successful = true;
			return;
		}
		if (phase == SearchPhase.NotFound)
		{
			return;
		}
		e.RestartedFromDocumentTop = true;
		phase = SearchPhase.FromDocumentTop;
		// With a null start, the phase is already FromDocumentTop, so every node is tested until
		// the anchor is reached.
		SearchNodes(e.SearchRegularExpression, Nodes, (TreeNode)null, searchStartNode, ref phase);
		if (phase == SearchPhase.Found)
		{
			e.Successful = true;
		}
	}

	private void OnFindDialogDeactivate(object sender, EventArgs e)
	{
		HideSelection = true;
	}

	public FindDialogBox FindDialog
	{
		get
		{
			return findDialog;
		}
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
	/// Wires the dialog's SearchRequested to this tree and sets this control as its parent, so the
	/// dialog's search commands come back here.
	/// </summary>
	private void InitializeComponent()
	{
		components = new Container();
		contextMenuStrip = new ContextMenuStrip(components);
		findMenuItem = new ToolStripMenuItem();
		findDialog = new FindDialogBox();
		contextMenuStrip.SuspendLayout();
		SuspendLayout();
		contextMenuStrip.Items.AddRange(new ToolStripItem[1] { findMenuItem });
		contextMenuStrip.Name = "contextMenuStrip";
		contextMenuStrip.RenderMode = ToolStripRenderMode.System;
		contextMenuStrip.ShowImageMargin = false;
		contextMenuStrip.Size = new Size(81, 26);
		findMenuItem.Name = "findToolStripMenuItem";
		findMenuItem.Size = new Size(80, 22);
		findMenuItem.Text = "&Find";
		findDialog.ParentControl = this;
		findDialog.ReplaceAvailable = false;
		findDialog.SearchRegularExpression = null;
		findDialog.SearchRequested += OnSearchRequested;
		LineColor = Color.Black;
		KeyDown += OnKeyDown;
		contextMenuStrip.ResumeLayout(false);
		ResumeLayout(false);
	}
}
