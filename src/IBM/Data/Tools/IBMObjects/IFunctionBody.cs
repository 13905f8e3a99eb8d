using System;
using System.Collections;
using System.Data;
using System.Text.RegularExpressions;
using System.Xml;

using IBM.Data.DB2;
using IBM.Data.Tools.db2vcmui.nongui;
using IBM.Data.Tools.db2vcmui.nongui.utilities;
using IBM.Data.Tools.Utilities.Common;

namespace IBM.Data.Tools.IBMObjects
{
	/// <summary>
	/// An SQL statement of the procedure script generator's session model: its name (the name of
	/// its cursor), its text, which refers to the procedure's parameters as :NAME, its place among
	/// the statements, whether what it selects is returned (ReturnSetting(): SP_SQL_RETURN_NONE when not) and
	/// its comment. Bound to the procedure's parameters (BindParameters(SortedList, string)), a parameter
	/// reference becomes the parameter's name qualified by the procedure's (a column of that name
	/// would hide it), or NAME_TMP for an OUT parameter (the generator declares that variable and
	/// copies it into the parameter at the end). A query whose rows are returned (no SELECT INTO)
	/// gets a cursor WITH RETURN that the body opens.
	/// </summary>
	public class IFunctionBody
	{
		/// <summary>
		/// Whether a statement changes the data it reads.
		/// </summary>
		public enum ParameterKind
		{
			NO_MODIFICATION, MODIFIES_SQL_DATA
		}

		private static int statements = 0;
		private static DbPlatformName platform = DbPlatformName.LUW;

		// The statement is made for DB2 for i (c) or for z/OS (d).
		public bool forAS400 = false;
		public bool forOS390 = false;
		private string name = "";
		private string text = "";
		private string bound = "";
		private int position;
		private string returned = "";
		private string comment = "";
		private bool changed = false;

		public IFunctionBody()
		{
			position = ++statements;
			name = "C" + position;
		}

		/// <summary>
		/// The statement an SQL_STATEMENT element describes (see a(XmlTextWriter)).
		/// </summary>
		public IFunctionBody(XmlNode statement)
		{
			name = IdentifierFormatter.GetNodeValue(statement, "NAME");
			text = IdentifierFormatter.GetNodeValue(statement, "TEXT");
			bound = text;
			Int32.TryParse(IdentifierFormatter.GetNodeValue(statement, "POSITION"), out position);
			returned = IdentifierFormatter.GetNodeValue(statement, "RETURN");
			comment = IdentifierFormatter.GetNodeValue(statement, "COMMENT");
		}

		/// <summary>
		/// New statements are numbered from 1 on again.
		/// </summary>
		public static void ResetNumbering()
		{
			statements = 0;
		}

		/// <summary>
		/// The platform the statements are made for.
		/// </summary>
		public static void Platform(DbPlatformName platformName)
		{
			platform = platformName;
		}

		public void Name(string statementName)
		{
			name = statementName;
		}

		#region Text
		public string Text()
		{
			return text;
		}

		public void Text(string statement)
		{
			text = statement == null ? "" : statement;
			bound = text;
			changed = true;
		}

		public string GetStatement()
		{
			return Text();
		}

		public void SetStatement(string statement)
		{
			Text(statement);
		}

		public void SetBody(string statement)
		{
			Text(statement);
		}

		public int Position()
		{
			return position;
		}

		public ParameterKind Kind()
		{
			string start = text.TrimStart().ToUpperInvariant();
			return start.StartsWith("SELECT") || start.StartsWith("VALUES") || start.StartsWith("WITH") ? ParameterKind.NO_MODIFICATION : ParameterKind.MODIFIES_SQL_DATA;
		}

		/// <summary>
		/// Whether the text changed since the flag was cleared.
		/// </summary>
		public bool IsChanged()
		{
			return changed;
		}

		public void IsChanged(bool textChanged)
		{
			changed = textChanged;
		}
		#endregion

		#region Code
		/// <summary>
		/// Takes the text as written, not bound to any parameters.
		/// </summary>
		public void Unbind()
		{
			bound = text;
		}

		/// <summary>
		/// Binds the parameter references (:NAME) of the text to a procedure's parameters, and
		/// records this statement among the references of each parameter it refers to.
		/// </summary>
		public void BindParameters(SortedList parameters, string procedureName)
		{
			foreach (object value in parameters.Values)
			{
				Db2SqlFormatter parameter = (Db2SqlFormatter)value;
				string reference = ":" + parameter.ParameterName();
				if (bound.IndexOf(reference, StringComparison.OrdinalIgnoreCase) < 0)
					continue;
				string variable = parameter.ParameterMode() == "OUT" ? IdentifierFormatter.FormatModelIdentifier(parameter.ParameterName()) + "_TMP" : IdentifierFormatter.FormatSqlName(procedureName) + "." + IdentifierFormatter.FormatSqlName(parameter.ParameterName());
				bound = Regex.Replace(bound, Regex.Escape(reference) + @"\b", variable, RegexOptions.IgnoreCase);
				parameter.References()[name] = this;
			}
		}

		/// <summary>
		/// What is done with the rows the statement selects: SP_SQL_RETURN_NONE when nothing
		/// ("" to return them to the caller).
		/// </summary>
		public string ReturnSetting()
		{
			return returned;
		}

		public bool IsReturnStatement()
		{
			return !returned.Equals(CNLS.loadString("SP_SQL_RETURN_NONE"));
		}

		private bool ReturnsRows
		{
			get { return Kind() == ParameterKind.NO_MODIFICATION && IsReturnStatement() && bound.Trim().Length > 0 && !Regex.IsMatch(bound, @"\bINTO\b", RegexOptions.IgnoreCase); }
		}

		/// <summary>
		/// The statement where the procedure's statements run: its comment, then OPEN of its
		/// cursor for one whose rows are returned, else the statement.
		/// </summary>
		public string ExecutableStatement()
		{
			if (bound.Trim().Length == 0)
				return null;
			string statement = ReturnsRows ? OpenCursorStatement() : bound.Trim().TrimEnd(';') + ";";
			return comment.Trim().Length == 0 ? statement : "-- " + comment.Trim().Replace("\n", "\n-- ") + "\n" + statement;
		}

		/// <summary>
		/// The declaration of the cursor that returns the rows; null for a statement whose rows
		/// are not returned.
		/// </summary>
		public string CursorDeclaration()
		{
			return ReturnsRows ? "DECLARE " + name + " CURSOR WITH RETURN FOR\n\t" + bound.Trim().TrimEnd(';') + ";" : null;
		}

		/// <summary>
		/// A variable the statement needs; none.
		/// </summary>
		public string VariableDeclaration()
		{
			return null;
		}

		/// <summary>
		/// The opening of the cursor; null for a statement whose rows are not returned.
		/// </summary>
		public string OpenCursorStatement()
		{
			return ReturnsRows ? "OPEN " + name + ";" : null;
		}
		#endregion

		/// <summary>
		/// The columns the body returns (the first only for a scalar function), in order: each a
		/// SortedList of its name ([0]), data type ([1], ActionResult), length or precision ([2])
		/// and scale ([3]), as the connection's analyzer describes the body's query (complete is
		/// then true). Where it can't (the query names the function's parameters), they come from
		/// the query's select list, their types left unknown (ActionResult.Unknown; complete false).
		/// Null for a body that is no query.
		/// </summary>
		public virtual SortedList ReturnedColumns(bool scalar, ConnectionPlatform connection, ref bool complete, bool os390, bool as400)
		{
			Match query = Regex.Match(Text(), @"^\s*(?:RETURN\s+)?SELECT\s+(?:DISTINCT\s+)?(?<list>.*?)(?:\s+FROM\s.*)?;?\s*$",
				RegexOptions.IgnoreCase | RegexOptions.Singleline);
			if (!query.Success)
				return null;
			SortedList columns = new SortedList();
			DataTable described = connection == null || connection.Analyzer == null ? null
				: connection.Analyzer.DescribeResult(Regex.Replace(Text(), @"^\s*RETURN\s+", "", RegexOptions.IgnoreCase).Trim().TrimEnd(';'));
			if (described != null)
			{
				foreach (DataRow row in described.Rows)
				{
					string type = TypeName((DB2Type)Convert.ToInt32(row["ProviderType"]));
					bool decimalType = type == "DECIMAL";
					SortedList column = new SortedList();
					column.Add(0, Regex.IsMatch(Convert.ToString(row["ColumnName"]), "^[A-Za-z_][A-Za-z0-9_]*$") ? Convert.ToString(row["ColumnName"]).ToUpperInvariant() : "COL" + (columns.Count + 1));
					column.Add(1, new ActionResult(type));
					column.Add(2, Size(row[decimalType ? "NumericPrecision" : "ColumnSize"], type));
					column.Add(3, decimalType ? Size(row["NumericScale"], type) : 0);
					columns.Add(columns.Count, column);
					if (scalar)
						break;
				}
				complete = true;
				return columns;
			}
			foreach (string item in SplitTopLevel(query.Groups["list"].Value))
			{
				Match name = Regex.Match(item, @"(?:\bAS\s+)?(?<name>""[^""]+""|[A-Za-z_][A-Za-z0-9_]*)\s*$", RegexOptions.IgnoreCase);
				SortedList column = new SortedList();
				column.Add(0, name.Success ? name.Groups["name"].Value.ToUpperInvariant() : "COL" + (columns.Count + 1));
				column.Add(1, ActionResult.Unknown);
				columns.Add(columns.Count, column);
				if (scalar)
					break;
			}
			complete = false;
			return columns;
		}

		/// <summary>
		/// The catalog's name of a DB2 type.
		/// </summary>
		private static string TypeName(DB2Type type)
		{
			if (type == DB2Type.Char)
				return "CHARACTER";
			if (type == DB2Type.DecimalFloat)
				return "DECFLOAT";
			return type.ToString().ToUpperInvariant();
		}

		/// <summary>
		/// A size of a described column where its type has one; else 0.
		/// </summary>
		private static int Size(object value, string type)
		{
			return IBM.Data.Tools.DataType.Common.VSColumnTypes.HasLength(type) && value is int && (int)value > 0 ? (int)value : 0;
		}

		/// <summary>
		/// The parts of a list separated by commas outside parentheses and quotes.
		/// </summary>
		private static ArrayList SplitTopLevel(string list)
		{
			ArrayList parts = new ArrayList();
			int depth = 0, start = 0;
			char quote = '\0';
			for (int i = 0; i < list.Length; i++)
			{
				char c = list[i];
				if (quote != '\0')
					quote = c == quote ? '\0' : quote;
				else if (c == '\'' || c == '"')
					quote = c;
				else if (c == '(')
					depth++;
				else if (c == ')')
					depth--;
				else if (c == ',' && depth == 0)
				{
					parts.Add(list.Substring(start, i - start).Trim());
					start = i + 1;
				}
			}
			parts.Add(list.Substring(start).Trim());
			return parts;
		}
		/// <summary>
		/// Writes the statement as an SQL_STATEMENT element.
		/// </summary>
		public void WriteXml(XmlTextWriter writer)
		{
			writer.WriteStartElement("SQL_STATEMENT");
			writer.WriteElementString("NAME", name);
			writer.WriteElementString("TEXT", text);
			writer.WriteElementString("POSITION", position.ToString());
			writer.WriteElementString("RETURN", returned);
			writer.WriteElementString("COMMENT", comment);
			writer.WriteEndElement();
		}
	}
}
