using System.Windows.Forms;

using IBM.Data.Tools.GUI.Designers;
using IBM.Data.Tools.Utilities.Common;

namespace IBM.Data.Tools.Widgets
{
	/// <summary>
	/// The check option of a view: none (0), cascaded (1) or local (2).
	/// </summary>
	public class DB2ViewCheckOptions : IBMVSWidgetManager
	{
		private ComboBox options = new ComboBox();

		public DB2ViewCheckOptions()
		{
			options.DropDownStyle = ComboBoxStyle.DropDownList;
			options.Items.AddRange(new object[] { CNLS.loadString("VIEW_CHECK_OPTION_NONE"),
				CNLS.loadString("VIEW_CHECK_OPTION_CASCADED"), CNLS.loadString("VIEW_CHECK_OPTION_LOCAL") });
			options.SelectedIndex = 0;
			options.Dock = DockStyle.Top;
			Controls.Add(options);
		}

		public int ComboIndex
		{
			get { return options.SelectedIndex; }
			set { options.SelectedIndex = value; }
		}

		/// <summary>
		/// The text of the option chosen; setting it chooses the option of that text.
		/// </summary>
		public string ComboText
		{
			get { return options.Text; }
			set
			{
				int index = options.FindStringExact(value);
				if (index >= 0)
					options.SelectedIndex = index;
			}
		}
	}
}
