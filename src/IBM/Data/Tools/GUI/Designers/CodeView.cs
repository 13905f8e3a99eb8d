using System;
using System.Windows.Forms;

namespace IBM.Data.Tools.GUI.Designers
{
	/// <summary>
	/// The handle of a code editor: its text, read-only state and language service. Lines and
	/// columns count from 0.
	/// </summary>
	public class CodeView
	{
		private TextBox editor;
		private object languageService = null;

		public CodeView(TextBox editor)
		{
			this.editor = editor;
		}

		public void SetText(string text)
		{
			editor.Text = text == null ? "" : text;
		}

		public string GetText()
		{
			return editor.Text.Replace("\r\n", "\n");
		}

		/// <summary>
		/// Shows a routine's full source, with the source ids of its body, in place of its body.
		/// </summary>
		public void SetIDSText(string source)
		{
			SetText(source);
		}

		/// <summary>
		/// Shows the body again in place of the full source.
		/// </summary>
		public void RemoveIDSText(string body)
		{
			SetText(body);
		}

		/// <summary>
		/// Removes length characters of the text from start on.
		/// </summary>
		public void RemoveText(int start, int length)
		{
			string current = GetText();
			start = Math.Max(0, Math.Min(start, current.Length));
			SetText(current.Remove(start, Math.Max(0, Math.Min(length, current.Length - start))));
		}

		public void SetReadOnly(bool readOnly)
		{
			editor.ReadOnly = readOnly;
		}

		public void SetLanguageService(object service)
		{
			languageService = service;
		}

		public void Focus()
		{
			editor.Focus();
		}

		/// <summary>
		/// Inserts text at a line and column; a place past the end of a line or of the text is
		/// its end. The caret is left after the inserted text.
		/// </summary>
		public void InsertText(string text, int line, int column)
		{
			string current = GetText();
			int index = 0;
			for (int i = 0; i < line && index <= current.Length; i++)
			{
				int next = current.IndexOf('\n', index);
				index = next == -1 ? current.Length + 1 : next + 1;
			}
			if (index > current.Length)
				index = current.Length;
			int lineEnd = current.IndexOf('\n', index);
			if (lineEnd == -1)
				lineEnd = current.Length;
			index = Math.Min(index + column, lineEnd);
			SetText(current.Insert(index, text));
			editor.SelectionStart = index + text.Length;
			editor.ScrollToCaret();
		}
	}
}
