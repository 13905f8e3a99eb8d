using System.Collections;
using System.Data.Common;

namespace IBM.Data.Tools.IBMObjects
{
	/// <summary>
	/// A table named by its schema and name, such as the parent table of a foreign key.
	/// </summary>
	public class TableObject : TableWithColumns
	{
		public TableObject(string schema, string name)
		{
			Schema = schema == null ? "" : schema;
			Name = name == null ? "" : name;
		}

		/// <summary>
		/// The names of the columns of the table's primary key, in its order (keys 0, 1, ...),
		/// from the catalog (SYSCAT.TABCONST, SYSCAT.KEYCOLUSE); none when it has none.
		/// </summary>
		public SortedList ReadPrimaryKeyColumns()
		{
			SortedList columns = new SortedList();
			DbCommand command = CatalogCommand("SELECT K.COLNAME FROM SYSCAT.KEYCOLUSE K JOIN SYSCAT.TABCONST C " +
				"ON C.TABSCHEMA = K.TABSCHEMA AND C.TABNAME = K.TABNAME AND C.CONSTNAME = K.CONSTNAME " +
				"WHERE K.TABSCHEMA = ? AND K.TABNAME = ? AND C.TYPE = 'P' ORDER BY K.COLSEQ");
			using (DbDataReader reader = command.ExecuteReader())
			{
				while (reader.Read())
					columns.Add(columns.Count, reader.GetString(0));
			}
			return columns;
		}
	}
}
