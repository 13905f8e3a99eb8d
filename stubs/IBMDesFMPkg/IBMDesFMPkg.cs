// Stand-in for the IDE's designer package (IBMDesFMPkg): its XML tool window, in which the data view
// edits the text of an XML cell (a plain editable text box with OK and Cancel), and the IDE's
// services by type: those the host hands in (AddService, such as its debugger); any other is null.
using System;
using System.ComponentModel.Design;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace IBM.Data.Tools.GUI.Designers
{
	public class IBMDesFMPkg : ServiceContainer
	{
		private static IBMDesFMPkg instance = new IBMDesFMPkg();
		private static ComplexToolWindow xmlWindow = null;

		public static IBMDesFMPkg Instance
		{
			get { return instance; }
		}

		/// <summary>
		/// The XML tool window, or null when none was shown.
		/// </summary>
		public static Form XMLWindow
		{
			get { return xmlWindow; }
		}

		public static void CloseXMLWindow()
		{
			if (xmlWindow != null)
				xmlWindow.Close();
		}

		/// <summary>
		/// Shows the XML tool window (one at a time) at a screen point, editing the XML of a cell
		/// (column, table, schema and row name it in its title). xsr and connection, the XML schemas
		/// of the repository and the data connection, are for the IDE's validation, which the
		/// stand-in has not.
		/// </summary>
		public ComplexToolWindow ShowToolWindow(string xml, int x, int y, string column, string table, string schema, int row,
			DataTable xsr, object connection)
		{
			CloseXMLWindow();
			xmlWindow = new ComplexToolWindow(schema + "." + table + "." + column + " [" + row + "]", xml);
			xmlWindow.StartPosition = FormStartPosition.Manual;
			xmlWindow.Location = new Point(x, y);
			xmlWindow.FormClosed += (sender, e) => xmlWindow = null;
			xmlWindow.Show();
			return xmlWindow;
		}
	}
}
