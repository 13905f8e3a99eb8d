using System;
using System.Data;
using System.Data.Common;
using System.Text.RegularExpressions;

using IBM.Data.DB2;

namespace IBM.Data.Tools.IBMObjects
{
	/// <summary>
	/// A view of the database: its name, schema, comment, query and check option ("None",
	/// "Cascaded" or "Local"), and its triggers. An existing view is read from the catalog by
	/// Refresh.
	/// </summary>
	public class ViewObject : TableWithColumns
	{
		private string comment = "";
		private string sqlBody = "";
		private string checkOption = "None";

		public string Comment
		{
			get { return comment; }
			set { comment = value; }
		}

		/// <summary>
		/// The schema the view is made in (the same as Schema).
		/// </summary>
		public string InvokeSchema
		{
			get { return Schema; }
			set { Schema = value; }
		}

		/// <summary>
		/// The query of the view.
		/// </summary>
		public string SQLBody
		{
			get { return sqlBody; }
			set { sqlBody = value; }
		}

		/// <summary>
		/// The query of the view (the same as SQLBody).
		/// </summary>
		public string TextCode
		{
			get { return SQLBody; }
			set { SQLBody = value; }
		}

		public string CheckOption
		{
			get { return checkOption; }
			set { checkOption = value; }
		}

		/// <summary>
		/// The check option (the same as CheckOption).
		/// </summary>
		public string View
		{
			get { return CheckOption; }
			set { CheckOption = value; }
		}

		/// <summary>
		/// Whether the view's definition (name, schema, query, check option) or comment differs
		/// from the original one. viewsShown are the designer's flags of the views shown so far.
		/// </summary>
		public bool IsViewObjectChanged(Core original, bool[] viewsShown)
		{
			ViewObject before = (ViewObject)original;
			return !SameDefinition(before) || (before.Comment ?? "") != (Comment ?? "");
		}

		/// <summary>
		/// Whether the view is defined as another one is: the same name, schema, query (but for
		/// the white space around it) and check option.
		/// </summary>
		public bool SameDefinition(ViewObject other)
		{
			return other.Name == Name && other.Schema == Schema && (other.SQLBody ?? "").Trim() == (SQLBody ?? "").Trim()
				&& String.Compare(other.CheckOption, CheckOption, true) == 0;
		}

		/// <summary>
		/// Reads the view's definition, comment and triggers from the catalog (SYSCAT.VIEWS,
		/// SYSCAT.TABLES, SYSCAT.TRIGGERS).
		/// </summary>
		public void Refresh()
		{
			DbCommand command = Connection.VsConnInst.DbConnectionInst.CreateCommand();
			command.CommandText = "SELECT V.TEXT, V.VIEWCHECK, T.REMARKS FROM SYSCAT.VIEWS V JOIN SYSCAT.TABLES T " +
				"ON T.TABSCHEMA = V.VIEWSCHEMA AND T.TABNAME = V.VIEWNAME WHERE V.VIEWSCHEMA = ? AND V.VIEWNAME = ?";
			command.Parameters.Add(new DB2Parameter("schema", DB2Type.VarChar) { Value = Schema });
			command.Parameters.Add(new DB2Parameter("name", DB2Type.VarChar) { Value = Name });
			using (DbDataReader reader = command.ExecuteReader())
			{
				if (!reader.Read())
					throw new ArgumentException("No view " + Schema + "." + Name);
				SQLBody = Regex.Replace(reader.GetString(0), @"^\s*CREATE\s+(OR\s+REPLACE\s+)?VIEW\s+.+?\s+AS\s+", "",
					RegexOptions.IgnoreCase | RegexOptions.Singleline).Trim();
				string check = reader.GetString(1);
				CheckOption = check == "C" ? "Cascaded" : check == "L" ? "Local" : "None";
				Comment = reader.IsDBNull(2) ? "" : reader.GetString(2);
			}
			RefreshTriggers();
		}
	}
}
