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
		public SortedList listOfKeys = new SortedList();
		public SortedList listOfForeignKeys = new SortedList();
		// The check constraints (ConstraintDefinition by position 1, 2, ...).
		public SortedList listOfCheckConstraints = new SortedList();
		// The table space the table is made in ("" for the server's choice).
		public string tbs = "";
		private string comment = "";

		public string Comment
		{
			get { return comment; }
			set { comment = value == null ? "" : value; }
		}

		/// <summary>
		/// The properties (TableColumnProperties) of a new column of the table, to be added.
		/// </summary>
		public object CreateColumnProperties()
		{
			IBM.Data.Tools.Property.TableColumnProperties properties = new IBM.Data.Tools.Property.TableColumnProperties();
			((ColumnObject)properties.ContainedObject).Parent = this;
			return properties;
		}

		/// <summary>
		/// Whether deploying the table as it is now would change the original one on the server:
		/// its ALTER TABLE, COMMENT or GRANT and REVOKE statements are not empty, or it can't be
		/// altered into it.
		/// </summary>
		protected override bool IsChanged(TableWithColumns original, bool[] viewChanged)
		{
			TableObject2 before = original as TableObject2;
			if (before == null || Connection == null)
				return base.IsChanged(original, viewChanged);
			try
			{
				IBM.Data.Tools.Provider.Common.VSConnection provider = Connection.VsConnInst;
				string grants = provider.PrivilegeTableObjectProvider.GetGrantRevokeStatement(before.Privileges(), Privileges(), this);
				return provider.TablesFolderProvider.GetAlterDDL(before, this).Trim().Length > 0
					|| provider.TablesFolderProvider.GetComments(before, this).Trim().Length > 0
					|| (grants != null && grants.Trim().Length > 0);
			}
			catch (IBM.Data.Tools.Provider.Common.VSCreateDDLException)
			{
				return true;
			}
		}

		/// <summary>
		/// Reads the table's comment from the catalog (SYSCAT.TABLES); ArgumentException when
		/// there is no such table.
		/// </summary>
		public void RefreshComment()
		{
			DbCommand command = CatalogCommand("SELECT REMARKS FROM SYSCAT.TABLES WHERE TABSCHEMA = ? AND TABNAME = ?");
			object remarks = command.ExecuteScalar();
			if (remarks == null)
				throw new System.ArgumentException("No table " + Schema + "." + Name);
			Comment = remarks is System.DBNull ? "" : (string)remarks;
		}

		/// <summary>
		/// A copy with keys of its own.
		/// </summary>
		public override object Clone()
		{
			TableObject2 copy = (TableObject2)base.Clone();
			copy.listOfKeys = new SortedList();
			CloneSortedListOfColumns(listOfKeys, ref copy.listOfKeys);
			copy.listOfForeignKeys = new SortedList();
			CloneSortedListOfColumns(listOfForeignKeys, ref copy.listOfForeignKeys);
			copy.listOfCheckConstraints = new SortedList();
			CloneSortedListOfColumns(listOfCheckConstraints, ref copy.listOfCheckConstraints);
			return copy;
		}

		/// <summary>
		/// Reads the table's columns, keys and triggers from the catalog.
		/// </summary>
		public void Refresh()
		{
			RefreshComment();
			RefreshColumns();
			RefreshKeys();
			RefreshTriggers();
			RefreshConstraints();
			RefreshIndexes();
			RefreshXMLIndexes();
		}

		/// <summary>
		/// Reads the table's check constraints from the catalog (SYSCAT.CHECKS).
		/// </summary>
		public void RefreshConstraints()
		{
			listOfCheckConstraints = ConstraintDefinition.ReadCheckConstraints(this);
		}

		/// <summary>
		/// Reads the table's indexes over XML data from the catalog into its index list, in place
		/// of those it had.
		/// </summary>
		public void RefreshXMLIndexes()
		{
			ListOfIndexes.RemoveAll(index => index is DbXMLIndex);
			ListOfIndexes.AddRange(DbXMLIndex.ReadXMLIndexes(this));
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
			listOfKeys = keys;
			listOfForeignKeys = foreignKeys;
			// The table's columns of its primary key are marked so.
			foreach (object key in keys.Values)
			{
				if (!(key is PrimaryKeyObject))
					continue;
				foreach (object keyColumn in ((TableWithColumns)key).ListOfColumns.Values)
				{
					foreach (object item in ListOfColumns.Values)
					{
						ColumnObject column = item as ColumnObject;
						if (column != null && keyColumn is Core && column.Name == ((Core)keyColumn).Name)
							column.SetKeySelected(true);
					}
				}
			}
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
