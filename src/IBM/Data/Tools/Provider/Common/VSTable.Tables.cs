using System.Collections;
using System.Collections.Generic;
using System.Text;

using IBM.Data.Tools.DataType.Common;
using IBM.Data.Tools.db2vcmui.nongui.utilities;
using IBM.Data.Tools.IBMObjects;
using IBM.Data.Tools.Utilities.Common;

namespace IBM.Data.Tools.Provider.Common
{
	/// <summary>
	/// The DDL of a table (TableObject2) as DB2 writes it:
	///   CREATE TABLE schema.name (column-definition, ..., key-definition, ...) [IN tablespace]
	///     column-definition: name type [NOT NULL] [DEFAULT value]
	///     key-definition: [CONSTRAINT name] PRIMARY KEY (columns) | UNIQUE (columns)
	///       | FOREIGN KEY (columns) REFERENCES schema.table [(columns)] [ON DELETE rule] [ON UPDATE rule]
	///   RENAME TABLE schema.name TO new-name
	///   ALTER TABLE schema.name DROP CONSTRAINT name | DROP COLUMN name
	///     | RENAME COLUMN name TO new-name | ADD COLUMN column-definition | ADD key-definition
	///     | ALTER COLUMN name SET DATA TYPE type | SET NOT NULL | DROP NOT NULL | SET DEFAULT value | DROP DEFAULT
	///   CALL SYSPROC.ADMIN_CMD('REORG TABLE schema.name')
	///   DROP TABLE schema.name
	///   COMMENT ON TABLE schema.name IS 'text', COMMENT ON COLUMN schema.name.column IS 'text'
	/// followed by the table's check constraints, indexes and triggers. An ALTER TABLE statement
	/// here makes one change. DB2 leaves a table whose column was dropped, or had its type or
	/// nullability changed, in reorg pending state: the statements then reorganize it before
	/// keys, constraints and indexes are added. What DB2 can't alter (the schema or table space
	/// of a table, the order of its columns) can only be had by dropping the table and making it
	/// again: the generator says so (VSCreateDDLException) rather than drop the table's data.
	/// </summary>
	public partial class VSTable
	{
		#region Tables
		/// <summary>
		/// The statements (separated by ";" and a new line) that make a new table with its keys,
		/// check constraints, indexes and triggers.
		/// </summary>
		public string GetCreateDDL(TableObject2 table)
		{
			CheckTable(table);
			string separator = "," + (BgenNewLine ? "\n  " : " ");
			StringBuilder ddl = new StringBuilder();
			ddl.Append("CREATE TABLE ").Append(TableName(table)).Append(" (").Append(BgenNewLine ? "\n  " : "");
			bool first = true;
			foreach (ColumnObject column in TableColumns(table))
			{
				ddl.Append(first ? "" : separator).Append(ColumnDefinition(column));
				first = false;
			}
			foreach (TableWithColumns key in TableKeys(table))
			{
				if (!IsKeyFlagged(key, SchemaObject2.ACTION_FLAG.ACTION_DELETE))
					ddl.Append(separator).Append(KeyDefinitionText(key));
			}
			ddl.Append(BgenNewLine ? "\n" : "").Append(")");
			if (table.tbs != null && table.tbs.Trim().Length > 0)
				ddl.Append(NewLine).Append("IN ").Append(IdentifierFormatter.FormatIdentifier(table.tbs.Trim()));
			List<string> statements = new List<string>();
			statements.Add(ddl.ToString());
			AddTableStatements(statements, GetAddCheckConstraintsDDL(null, table));
			AddTableStatements(statements, GetIndexesDDL(null, table));
			AddTableStatements(statements, GetTriggersDDL(null, table));
			return string.Join(";" + "\n", statements.ToArray());
		}

		/// <summary>
		/// The statements (separated by ";" and a new line) that make the original table on the
		/// server into the table as it is now; "" when nothing changed. Columns are matched by
		/// the names they have on the server (ColumnEntry.ServerName; a column without one is
		/// new); keys by their action flags (ACTION_DELETE dropped, ACTION_ADD added).
		/// </summary>
		public string GetAlterDDL(TableObject2 original, TableObject2 table)
		{
			CheckTable(table);
			List<string> statements = new List<string>();
			string originalName = TableName(original);
			if (SchemaName(table) != SchemaName(original))
				throw new VSCreateDDLException(CNLS.loadString("TABLE_DDL_REMAKE_SCHEMA", new string[] { originalName }), null);
			if (table.tbs != null && table.tbs.Trim().Length > 0 && table.tbs.Trim() != (original.tbs ?? "").Trim())
				throw new VSCreateDDLException(CNLS.loadString("TABLE_DDL_REMAKE_TABLESPACE", new string[] { originalName }), null);
			if (table.Name != original.Name)
				statements.Add("RENAME TABLE " + originalName + " TO " + IdentifierFormatter.FormatIdentifier(table.Name));
			string name = TableName(table);

			// Keys and check constraints that go (before the columns they may be on).
			foreach (TableWithColumns key in TableKeys(table))
			{
				if (key is ForeignKeyObject && IsKeyFlagged(key, SchemaObject2.ACTION_FLAG.ACTION_DELETE) && key.Name.Length > 0)
					statements.Add("ALTER TABLE " + name + " DROP CONSTRAINT " + IdentifierFormatter.FormatIdentifier(key.Name));
			}
			foreach (TableWithColumns key in TableKeys(table))
			{
				if (!(key is ForeignKeyObject) && IsKeyFlagged(key, SchemaObject2.ACTION_FLAG.ACTION_DELETE) && key.Name.Length > 0)
					statements.Add("ALTER TABLE " + name + " DROP CONSTRAINT " + IdentifierFormatter.FormatIdentifier(key.Name));
			}
			AddTableStatements(statements, GetDropCheckConstraintsDDL(original, table));

			if (AddColumnStatements(statements, original, table, name))
				statements.Add("CALL SYSPROC.ADMIN_CMD('" + ("REORG TABLE " + name).Replace("'", "''") + "')");

			// Keys, check constraints, indexes and triggers that come.
			foreach (TableWithColumns key in TableKeys(table))
			{
				if (!(key is ForeignKeyObject) && IsKeyFlagged(key, SchemaObject2.ACTION_FLAG.ACTION_ADD))
					statements.Add("ALTER TABLE " + name + " ADD " + KeyDefinitionText(key));
			}
			foreach (TableWithColumns key in TableKeys(table))
			{
				if (key is ForeignKeyObject && IsKeyFlagged(key, SchemaObject2.ACTION_FLAG.ACTION_ADD))
					statements.Add("ALTER TABLE " + name + " ADD " + KeyDefinitionText(key));
			}
			AddTableStatements(statements, GetAddCheckConstraintsDDL(original, table));
			AddTableStatements(statements, GetIndexesDDL(original, table));
			AddTableStatements(statements, GetTriggersDDL(original, table));
			return string.Join(";" + "\n", statements.ToArray());
		}

		public string GetDropDDL(TableObject2 table)
		{
			return "DROP TABLE " + TableName(table);
		}

		/// <summary>
		/// The COMMENT statements (separated by ";" and a new line) of a new table: of the table
		/// and of each column, where they have a comment.
		/// </summary>
		public string GetComments(TableObject2 table)
		{
			List<string> statements = new List<string>();
			if (table.Comment.Length > 0)
				statements.Add(CommentOnTable(table));
			foreach (ColumnObject column in TableColumns(table))
			{
				if (column.Comment.Length > 0)
					statements.Add(CommentOnColumn(table, column));
			}
			return string.Join(";" + "\n", statements.ToArray());
		}

		/// <summary>
		/// The COMMENT statements (separated by ";" and a new line) of the comments that changed
		/// from the original table (an empty one takes the comment away), and of the new columns
		/// that have a comment.
		/// </summary>
		public string GetComments(TableObject2 original, TableObject2 table)
		{
			List<string> statements = new List<string>();
			if (table.Comment != original.Comment)
				statements.Add(CommentOnTable(table));
			foreach (ColumnObject column in TableColumns(table))
			{
				ColumnObject before = ServerColumn(original, column);
				if (before == null ? column.Comment.Length > 0 : column.Comment != before.Comment)
					statements.Add(CommentOnColumn(table, column));
			}
			return string.Join(";" + "\n", statements.ToArray());
		}
		#endregion

		#region Columns
		/// <summary>
		/// Adds the statements that make the original table's columns into the table's: drops,
		/// renames, changes of type, nullability and default, then the new columns (which DB2 adds
		/// after the others). True when the table is left in reorg pending state.
		/// </summary>
		private bool AddColumnStatements(List<string> statements, TableObject2 original, TableObject2 table, string name)
		{
			List<ColumnObject> columns = TableColumns(table);
			List<ColumnObject> kept = new List<ColumnObject>();
			Hashtable matched = new Hashtable();
			bool added = false;
			foreach (ColumnObject column in columns)
			{
				ColumnObject before = ServerColumn(original, column);
				if (before == null || matched.ContainsKey(before))
				{
					added = true;
					continue;
				}
				// DB2 adds a column after the others and can't move one.
				if (added)
					throw new VSCreateDDLException(CNLS.loadString("TABLE_DDL_REMAKE_ORDER", new string[] { TableName(original) }), null);
				matched[before] = column;
				kept.Add(before);
			}
			int position = 0;
			foreach (ColumnObject before in TableColumns(original))
			{
				if (!matched.ContainsKey(before))
					continue;
				if (kept[position++] != before)
					throw new VSCreateDDLException(CNLS.loadString("TABLE_DDL_REMAKE_ORDER", new string[] { TableName(original) }), null);
			}

			bool reorg = false;
			string alter = "ALTER TABLE " + name + " ";
			foreach (ColumnObject before in TableColumns(original))
			{
				if (!matched.ContainsKey(before))
				{
					statements.Add(alter + "DROP COLUMN " + IdentifierFormatter.FormatIdentifier(before.Name));
					reorg = true;
				}
			}
			foreach (ColumnObject before in kept)
			{
				ColumnObject column = (ColumnObject)matched[before];
				string columnName = IdentifierFormatter.FormatIdentifier(column.Name);
				if (column.Name != before.Name)
					statements.Add(alter + "RENAME COLUMN " + IdentifierFormatter.FormatIdentifier(before.Name) + " TO " + columnName);
				string type = ColumnType(column);
				if (type != ColumnType(before))
				{
					statements.Add(alter + "ALTER COLUMN " + columnName + " SET DATA TYPE " + type);
					reorg = true;
				}
				if (column.IsNullable() != before.IsNullable())
				{
					statements.Add(alter + "ALTER COLUMN " + columnName + (column.IsNullable() ? " DROP NOT NULL" : " SET NOT NULL"));
					reorg = true;
				}
				if (column.DefaultValue != before.DefaultValue)
					statements.Add(alter + "ALTER COLUMN " + columnName + (column.DefaultValue.Length > 0 ? " SET DEFAULT " + column.DefaultValue : " DROP DEFAULT"));
			}
			foreach (ColumnObject column in columns)
			{
				ColumnObject before = ServerColumn(original, column);
				if (before != null && matched[before] == column)
					continue;
				// DB2 fills a column it adds to the rows there are with its default (SQL0193N).
				if (!column.IsNullable() && column.DefaultValue.Length == 0)
					throw new VSCreateDDLException(CNLS.loadString("TABLE_DDL_NOT_NULL_DEFAULT", new string[] { column.Name }), null);
				statements.Add(alter + "ADD COLUMN " + ColumnDefinition(column));
			}
			return reorg;
		}

		/// <summary>
		/// name type [NOT NULL] [DEFAULT value]
		/// </summary>
		private static string ColumnDefinition(ColumnObject column)
		{
			string definition = IdentifierFormatter.FormatIdentifier(column.Name) + " " + ColumnType(column);
			if (!column.IsNullable())
				definition += " NOT NULL";
			if (column.DefaultValue.Length > 0)
				definition += " DEFAULT " + column.DefaultValue;
			return definition;
		}

		private static string ColumnType(ColumnObject column)
		{
			return VSColumnTypes.TypeText(column.GetDataType(), column.Length, column.Scale);
		}

		/// <summary>
		/// The columns of a table, in their order.
		/// </summary>
		private static List<ColumnObject> TableColumns(TableWithColumns table)
		{
			List<ColumnObject> columns = new List<ColumnObject>();
			foreach (object item in table.ListOfColumns.Values)
			{
				ColumnObject column = item as ColumnObject;
				if (column != null)
					columns.Add(column);
			}
			return columns;
		}

		/// <summary>
		/// The column of the original table that a column is on the server (by the name it has
		/// there), or null for a new column.
		/// </summary>
		private static ColumnObject ServerColumn(TableWithColumns original, ColumnObject column)
		{
			if (column.ServerName.Length == 0 || column.ActionFlagName() == SchemaObject2.ACTION_FLAG.ACTION_ADD.ToString())
				return null;
			foreach (ColumnObject before in TableColumns(original))
			{
				if (before.Name == column.ServerName)
					return before;
			}
			return null;
		}
		#endregion

		#region Keys
		/// <summary>
		/// The primary and unique keys (TableObject2.listOfKeys) and then the foreign keys (listOfForeignKeys).
		/// </summary>
		private static List<TableWithColumns> TableKeys(TableObject2 table)
		{
			List<TableWithColumns> keys = new List<TableWithColumns>();
			foreach (SortedList list in new SortedList[] { table.listOfKeys, table.listOfForeignKeys })
			{
				if (list == null)
					continue;
				foreach (object item in list.Values)
				{
					TableWithColumns key = item as TableWithColumns;
					if (key != null)
						keys.Add(key);
				}
			}
			return keys;
		}

		private static bool IsKeyFlagged(TableWithColumns key, SchemaObject2.ACTION_FLAG flag)
		{
			return key.GetActionFlag() == flag.ToString();
		}

		/// <summary>
		/// [CONSTRAINT name] PRIMARY KEY (columns) | UNIQUE (columns) | FOREIGN KEY (columns)
		/// REFERENCES table [(columns)] [ON DELETE rule] [ON UPDATE rule]
		/// </summary>
		private static string KeyDefinitionText(TableWithColumns key)
		{
			string text = key.Name != null && key.Name.Trim().Length > 0 ? "CONSTRAINT " + IdentifierFormatter.FormatIdentifier(key.Name.Trim()) + " " : "";
			ForeignKeyObject foreignKey = key as ForeignKeyObject;
			if (foreignKey == null)
				return text + (key is PrimaryKeyObject ? "PRIMARY KEY " : "UNIQUE ") + NameList(key.ListOfColumns);
			text += "FOREIGN KEY " + NameList(key.ListOfColumns) + " REFERENCES "
				+ IdentifierFormatter.FormatQualifiedName(foreignKey.ReferencedSchema, foreignKey.ReferencedTable, null);
			if (foreignKey.ReferencedColumns != null && foreignKey.ReferencedColumns.Count > 0)
				text += " " + NameList(foreignKey.ReferencedColumns);
			if (foreignKey.DeleteRule != null && foreignKey.DeleteRule.Trim().Length > 0)
				text += " ON DELETE " + foreignKey.DeleteRule.Trim().ToUpperInvariant();
			if (foreignKey.UpdateRule != null && foreignKey.UpdateRule.Trim().Length > 0)
				text += " ON UPDATE " + foreignKey.UpdateRule.Trim().ToUpperInvariant();
			return text;
		}

		/// <summary>
		/// (name, name, ...) of a list of columns (ColumnObject) or names, in its order.
		/// </summary>
		private static string NameList(SortedList columns)
		{
			List<string> names = new List<string>();
			if (columns != null)
			{
				foreach (object item in columns.Values)
				{
					Core column = item as Core;
					names.Add(IdentifierFormatter.FormatIdentifier(column != null ? column.Name : System.Convert.ToString(item)));
				}
			}
			return "(" + string.Join(", ", names.ToArray()) + ")";
		}
		#endregion

		#region Helpers
		/// <summary>
		/// A table DB2 can make: it has a name and columns, each with a name and a data type.
		/// </summary>
		private static void CheckTable(TableObject2 table)
		{
			if (table.Name == null || table.Name.Trim().Length == 0)
				throw new VSCreateDDLException(CNLS.loadString("TABCOLS_NO_TABLE_NAME"), null);
			List<ColumnObject> columns = TableColumns(table);
			if (columns.Count == 0)
				throw new VSCreateDDLException(CNLS.loadString("TABLE_DDL_NO_COLUMNS", new string[] { table.Name }), null);
			foreach (ColumnObject column in columns)
			{
				if (column.Name == null || column.Name.Trim().Length == 0)
					throw new VSCreateDDLException(CNLS.loadString("TABCOLS_NO_COLUMN_NAME"), null);
				if (column.GetDataType().Trim().Length == 0)
					throw new VSCreateDDLException(CNLS.loadString("TABLE_DDL_NO_DATATYPE", new string[] { column.Name }), null);
			}
		}

		private static string SchemaName(TableWithColumns table)
		{
			return table.Schema == null ? "" : table.Schema.Trim();
		}

		private static string TableName(TableWithColumns table)
		{
			return IdentifierFormatter.FormatQualifiedName(table.Schema, table.Name, null);
		}

		private static string CommentOnTable(TableObject2 table)
		{
			return "COMMENT ON TABLE " + TableName(table) + " IS " + StringLiteral(table.Comment);
		}

		private static string CommentOnColumn(TableObject2 table, ColumnObject column)
		{
			return "COMMENT ON COLUMN " + TableName(table) + "." + IdentifierFormatter.FormatIdentifier(column.Name) + " IS " + StringLiteral(column.Comment);
		}

		internal static string StringLiteral(string text)
		{
			return "'" + (text ?? "").Replace("'", "''") + "'";
		}

		/// <summary>
		/// Adds the statements of a text (separated by ";" and a new line), if any.
		/// </summary>
		private static void AddTableStatements(List<string> statements, string text)
		{
			if (text != null && text.Trim().Length > 0)
				statements.Add(text.Trim());
		}
		#endregion
	}
}
