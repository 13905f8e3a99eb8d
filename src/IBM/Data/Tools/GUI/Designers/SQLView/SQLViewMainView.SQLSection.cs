using System;

namespace IBM.Data.Tools.GUI.Designers.SQLView
{
	public partial class SQLViewMainView
	{
		/// <summary>
		/// The SQL section's button: runs the editor's query and shows its rows in the result
		/// section.
		/// </summary>
		private void SQLSection_ButtonClicked(object sender, EventArgs e)
		{
			if (this.SqlEditor.ExecuteQuery())
				SetResultData(this.SqlEditor.Table);
		}
	}
}
