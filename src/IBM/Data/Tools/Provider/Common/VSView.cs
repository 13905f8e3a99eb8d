using IBM.Data.Tools.db2vcmui.nongui.utilities;
using IBM.Data.Tools.IBMObjects;

namespace IBM.Data.Tools.Provider.Common
{
	/// <summary>
	/// The DDL of views. DB2 can't alter a view's query or check option, nor rename a view, so a
	/// changed view is dropped and made again.
	/// </summary>
	public class VSView : VSDbProviderObjectBase
	{
		private bool bgenNewLine = true;

		/// <summary>
		/// The query of a statement starts on a line of its own; else the statement is one line.
		/// </summary>
		public bool BgenNewLine
		{
			get { return bgenNewLine; }
			set { bgenNewLine = value; }
		}

		private string NewLine
		{
			get { return bgenNewLine ? "\n" : " "; }
		}

		public string GetCreateDDL(ViewObject view)
		{
			string query = (view.SQLBody ?? "").Trim().TrimEnd(';').Trim();
			string ddl = "CREATE VIEW " + IdentifierFormatter.FormatQualifiedName(view.Schema, view.Name, null) + " AS" + NewLine + query;
			string check = (view.CheckOption ?? "").ToUpper();
			if (check == "CASCADED" || check == "LOCAL")
				ddl += NewLine + "WITH " + check + " CHECK OPTION";
			return ddl;
		}

		/// <summary>
		/// The statements that make the original view into the new one; none when only the comment
		/// changed.
		/// </summary>
		public string GetAlterDDL(ViewObject original, ViewObject view)
		{
			if (view.SameDefinition(original))
				return "";
			return GetDropDDL(original) + ";" + NewLine + GetCreateDDL(view);
		}

		public string GetDropDDL(ViewObject view)
		{
			return "DROP VIEW " + IdentifierFormatter.FormatQualifiedName(view.Schema, view.Name, null);
		}
	}
}
