/*
 * TreeView that raises OnScroll whenever its window gets a vertical-scroll, horizontal-scroll or
 * 233 message. Repaint sends a paint message straight to the control's window.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace IBM.Data.Tools.GUI.Designers.AnnotatedXMLSchema;

public class ScrollNotifyingTreeView : TreeView
{
	public delegate void ScrollNotifyHandler(object sender, EventArgs e);

	private const int WmPaint = 15;

	private const int ScrollNotifyMessage = 233;
	private const int WmVScroll = 277;

	private const int WmHScroll = 276;

	private ScrollNotifyHandler scrollNotify;
	private IContainer components;

	[DllImport("User32.dll", EntryPoint = "SendMessage")]
	private static extern bool SendMessage(IntPtr hWnd, uint msg, uint wParam, uint lParam);

	public event ScrollNotifyHandler OnScroll
	{
		// Synchronized locks the instance, so concurrent subscribe and unsubscribe calls can't
		// lose a delegate while the list is combined or removed.
		[MethodImpl(MethodImplOptions.Synchronized)]
		add
		{
			scrollNotify = (ScrollNotifyHandler)Delegate.Combine(scrollNotify, value);
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		remove
		{
			scrollNotify = (ScrollNotifyHandler)Delegate.Remove(scrollNotify, value);
		}
	}

	public ScrollNotifyingTreeView()
	{
		InitializeComponent();
	}

	public ScrollNotifyingTreeView(IContainer container)
	{
		// Adding to the container makes it dispose this control along with its other components.
		container.Add(this);
		InitializeComponent();
	}

	public void Repaint(bool redraw)
	{
		// Reading Handle creates the native window if it does not exist yet. SendMessage runs the
		// paint synchronously on the window's thread.
		SendMessage(Handle, WmPaint, 0u, 0u);
	}

	protected override void WndProc(ref Message m)
	{
		// The base handler runs first, so subscribers see the scroll position after the scroll.
		base.WndProc(ref m);
		if (m.Msg == WmVScroll || m.Msg == WmHScroll || m.Msg == ScrollNotifyMessage)
		{
			// With no subscribers, the message is handled and nothing is raised.
			if ((object)scrollNotify == null)
			{
				return;
			}
			scrollNotify(this, new EventArgs());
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

	private void InitializeComponent()
	{
		components = new Container();
	}
}
