using System;
using System.Drawing;
using System.Windows.Forms;

using IBM.Data.Tools.GUI.Designers;
using IBM.Data.Tools.Utilities.Common;

namespace IBM.Data.Tools.Widgets
{
	/// <summary>
	/// A SQL editor widget: a text editor with a context menu (cut, paste, delete, copy, select
	/// all, and the check-syntax and query-builder items that a user of it adds).
	/// </summary>
	public class IBMIntellisenseEditor : IBMVSWidgetManager
	{
		public TextBox db2IntellisenseEditorWidget = new TextBox();
		private Button sqlValidateButton = null;

		public IBMIntellisenseEditor()
		{
			db2IntellisenseEditorWidget.Multiline = true;
			db2IntellisenseEditorWidget.AcceptsReturn = true;
			db2IntellisenseEditorWidget.AcceptsTab = true;
			db2IntellisenseEditorWidget.ScrollBars = ScrollBars.Both;
			db2IntellisenseEditorWidget.WordWrap = false;
			db2IntellisenseEditorWidget.Font = new Font(FontFamily.GenericMonospace, 10f);
			db2IntellisenseEditorWidget.Dock = DockStyle.Fill;
			Controls.Add(db2IntellisenseEditorWidget);
			ContextMenu = new ContextMenu(new MenuItem[] {
				new MenuItem(CNLS.loadString("EDITOR_MENU_CUT"), delegate { db2IntellisenseEditorWidget.Cut(); }),
				new MenuItem(CNLS.loadString("EDITOR_MENU_PASTE"), delegate { db2IntellisenseEditorWidget.Paste(); }),
				new MenuItem(CNLS.loadString("EDITOR_MENU_DELETE"), delegate { db2IntellisenseEditorWidget.SelectedText = ""; }),
				new MenuItem(CNLS.loadString("EDITOR_MENU_COPY"), delegate { db2IntellisenseEditorWidget.Copy(); }),
				new MenuItem(CNLS.loadString("EDITOR_MENU_SELECT_ALL"), delegate { db2IntellisenseEditorWidget.SelectAll(); }) });
			db2IntellisenseEditorWidget.ContextMenu = ContextMenu;
		}

		/// <summary>
		/// The button that checks the editor's SQL; the check-syntax item clicks it.
		/// </summary>
		public Button SQLValidateButton
		{
			get { return sqlValidateButton; }
			set { sqlValidateButton = value; }
		}

		/// <summary>
		/// Adds "Check syntax" before "Select all".
		/// </summary>
		public void AddCheckSyntaxMenu()
		{
			ContextMenu.MenuItems.Add(ContextMenu.MenuItems.Count - 1, new MenuItem(CNLS.loadString("BUTTON_CHECK_SYNTAX"), delegate
			{
				if (sqlValidateButton != null)
					sqlValidateButton.PerformClick();
			}));
		}

		/// <summary>
		/// Adds "Query builder" at the end. The IDE's query builder is not here, so the item stays
		/// disabled.
		/// </summary>
		public void AddQueryBuilderMenu()
		{
			MenuItem queryBuilder = new MenuItem(CNLS.loadString("WIZ_QUERY_BUILDER_BTN"));
			queryBuilder.Enabled = false;
			ContextMenu.MenuItems.Add(queryBuilder);
		}
	}
}
