using System;
using System.Windows.Forms;

using IBM.Data.Tools.db2vcmui.nongui;
using IBM.Data.Tools.Widgets;

namespace IBM.Data.Tools.db2vcmui.gui
{
	/// <summary>
	/// The SQL editor of the designers, for the database of a connection.
	/// </summary>
	public class IBMVSSQLEditor : IBMIntellisenseEditor
	{
		private DB2SQLParserAnalyzer analyzer = null;
		private bool dontDisplaySQLError = false;

		/// <summary>
		/// The SQL in the editor.
		/// </summary>
		public override string Text
		{
			get { return db2IntellisenseEditorWidget.Text.Replace("\r\n", "\n"); }
			set { db2IntellisenseEditorWidget.Text = value == null ? "" : value.Replace("\r\n", "\n").Replace("\n", Environment.NewLine); }
		}

		public bool ReadOnly
		{
			get { return db2IntellisenseEditorWidget.ReadOnly; }
			set { db2IntellisenseEditorWidget.ReadOnly = value; }
		}

		public DB2SQLParserAnalyzer DB2SQLAnalyzer
		{
			get { return analyzer; }
			set { analyzer = value; }
		}

		/// <summary>
		/// SQL errors are not shown in the editor.
		/// </summary>
		public bool DontDisplaySQLError
		{
			get { return dontDisplaySQLError; }
			set { dontDisplaySQLError = value; }
		}

		/// <summary>
		/// Sets the editor up for the database of a connection (its GetXml).
		/// </summary>
		public void Initialize(string connectionXml)
		{
			InitConnectionXml(connectionXml);
			if (connectionXml != null && connectionXml.Length > 0)
				analyzer = new DB2SQLParserAnalyzer(connectionXml);
		}

		public void SetFocus()
		{
			db2IntellisenseEditorWidget.Focus();
		}

		/// <summary>
		/// The editor's text box takes the (localized) title of its section as its accessible
		/// name.
		/// </summary>
		public void NLSize()
		{
			string title = TitleCaption == null ? "" : TitleCaption.Replace("&", "");
			db2IntellisenseEditorWidget.AccessibleName = title;
			db2IntellisenseEditorWidget.AccessibleDescription = title;
		}
	}
}
