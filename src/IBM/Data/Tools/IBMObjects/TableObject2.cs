using System.Collections;
using System.Data.Common;

namespace IBM.Data.Tools.IBMObjects
{
	/// <summary>
	/// A table, as the table designer edits it: its columns and triggers (TableWithColumns), its
	/// primary and unique keys (a: PrimaryKeyObject and KeyDefinition by position 0, 1, ...) and
	/// its foreign keys (b: ForeignKeyObject by position). An existing one is read from the
	/// catalog by Refresh.
	/// </summary>
	public class TableObject2 : TableWithColumns
	{
		public SortedList a = new SortedList();
		public SortedList b = new SortedList();

		/// <summary>
		/// A copy with keys of its own.
		/// </summary>
		public override object Clone()
		{
			TableObject2 copy = (TableObject2)base.Clone();
			copy.a = new SortedList();
			CloneSortedListOfColumns(a, ref copy.a);
			copy.b = new SortedList();
			CloneSortedListOfColumns(b, ref copy.b);
			return copy;
		}

		/// <summary>
		/// Reads the table's columns, keys and triggers from the catalog.
		/// </summary>
		public void Refresh()
		{
			RefreshColumns();
			RefreshKeys();
			RefreshTriggers();
		}

		/// <summary>
		/// Reads the table's primary, unique and foreign keys from the catalog (SYSCAT.TABCONST,
		/// SYSCAT.KEYCOLUSE, SYSCAT.REFERENCES), each as it is on the server (ACTION_NONE).
		/// </summary>
		public void RefreshKeys()
		{
			SortedList keys = new SortedList();
			SortedList foreignKeys = new SortedList();
			Hashtable byName = new Hashtable();
			DbCommand command = CatalogCommand("SELECT K.CONSTNAME, C.TYPE, K.COLNAME FROM SYSCAT.KEYCOLUSE K JOIN SYSCAT.TABCONST C " +
				"ON C.TABSCHEMA = K.TABSCHEMA AND C.TABNAME = K.TABNAME AND C.CONSTNAME = K.CONSTNAME " +
				"WHERE K.TABSCHEMA = ? AND K.TABNAME = ? ORDER BY C.TYPE, K.CONSTNAME, K.COLSEQ");
			using (DbDataReader reader = command.ExecuteReader())
			{
				while (reader.Read())
				{
					string name = reader.GetString(0);
					TableWithColumns key = (TableWithColumns)byName[name];
					if (key == null)
					{
						string type = reader.GetString(1);
						key = type == "P" ? new PrimaryKeyObject() : type == "U" ? (TableWithColumns)new KeyDefinition() : new ForeignKeyObject();
						key.Name = name;
						key.Schema = Schema;
						key.Parent = Parent;
						byName[name] = key;
						if (key is ForeignKeyObject)
							foreignKeys.Add(foreignKeys.Count, key);
						else
							keys.Add(keys.Count, key);
					}
					key.ListOfColumns.Add(key.ListOfColumns.Count, ColumnNamed(reader.GetString(2)));
				}
			}
			command = CatalogCommand("SELECT R.CONSTNAME, R.REFTABSCHEMA, R.REFTABNAME, R.DELETERULE, R.UPDATERULE, K.COLNAME " +
				"FROM SYSCAT.REFERENCES R JOIN SYSCAT.KEYCOLUSE K ON K.TABSCHEMA = R.REFTABSCHEMA AND K.TABNAME = R.REFTABNAME " +
				"AND K.CONSTNAME = R.REFKEYNAME WHERE R.TABSCHEMA = ? AND R.TABNAME = ? ORDER BY R.CONSTNAME, K.COLSEQ");
			using (DbDataReader reader = command.ExecuteReader())
			{
				while (reader.Read())
				{
					ForeignKeyObject key = byName[reader.GetString(0)] as ForeignKeyObject;
					if (key == null)
						continue;
					key.ReferencedSchema = reader.GetString(1);
					key.ReferencedTable = reader.GetString(2);
					key.DeleteRule = Rule(reader.GetString(3));
					key.UpdateRule = Rule(reader.GetString(4));
					key.ReferencedColumns.Add(key.ReferencedColumns.Count, reader.GetString(5));
				}
			}
			a = keys;
			b = foreignKeys;
		}

		/// <summary>
		/// A copy of the table's column of that name (a column of that name alone when the table
		/// has none).
		/// </summary>
		private ColumnObject ColumnNamed(string name)
		{
			foreach (ColumnObject column in ListOfColumns.Values)
			{
				if (column.Name == name)
					return (ColumnObject)column.Clone();
			}
			return new ColumnObject(name, "", true);
		}

		/// <summary>
		/// The rule of a foreign key as DB2 writes it, from the catalog's code (A, R, C or N).
		/// </summary>
		private static string Rule(string code)
		{
			switch (code)
			{
				case "R":
					return "RESTRICT";
				case "C":
					return "CASCADE";
				case "N":
					return "SET NULL";
			}
			return "NO ACTION";
		}
	}
}
