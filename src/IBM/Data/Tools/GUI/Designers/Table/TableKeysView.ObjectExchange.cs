using System;
using System.Collections;
using System.Data;

using IBM.Data.Tools.IBMObjects;
using IBM.Data.Tools.Property;
using IBM.Data.Tools.Utilities.Common;
using IBM.Data.Tools.Widgets;

namespace IBM.Data.Tools.GUI.Designers.Table
{
	/// <summary>
	/// The keys view's part that reads the keys of the table (FromObject) and writes them back
	/// (ToObject): the primary and unique keys into TableObject2.listOfKeys, the foreign keys into
	/// TableObject2.listOfForeignKeys. A key on the server that is unchanged keeps ACTION_NONE; a new key is
	/// ACTION_ADD; a key dropped from the list, or changed (DB2 can't alter a key), is written as
	/// it was with ACTION_DELETE, and a changed one again as it is now with ACTION_ADD.
	/// </summary>
	public partial class TableKeysView
	{
		// The keys on the server that were taken out of the list.
		private ArrayList removedKeys = new ArrayList();
		// Whether the list shows the keys of a table (until then ToObject leaves the table alone).
		private bool keysLoaded = false;

		#region Object
		/// <summary>
		/// Shows the keys of a table. The list is filled once the designer has flagged the view
		/// as shown (or a script has run); the prototypes of new keys are made at once.
		/// </summary>
		public override void FromObject(Core obj)
		{
			VSTrace.EnterIf(VSTrace.GetTraceSwitch(VSComponent.COMP_GUI_DESIGNER).TraceInfo);
			try
			{
				ParentTableDesigner = ParentDesigner as TableDesigner;
				TableObject2 table = obj as TableObject2;
				if (table == null)
					return;
				MakePrototypes(table);
				if (ParentTableDesigner != null && !ParentTableDesigner.ViewChanged[1] && !ParentTableDesigner.ScriptApplied)
					return;

				KeysList.gridKeys.ClearAll(GridControlWidget.CLEAR_OPTION.CLEAR_DATA);
				removedKeys.Clear();
				foreach (object item in table.listOfKeys.Values)
				{
					KeyDefinition key = item as KeyDefinition;
					if (key == null)
						continue;
					AddKeyRowFromObject(key is PrimaryKeyObject ? PrimaryKeyLabel : UniqueKeyLabel, key);
					TableKeyProperties properties = KeysList.gridKeys.UserData(KeysList.gridKeys.Rows - 1) as TableKeyProperties;
					if (properties != null)
						properties.Columns = NamesOf(key.ListOfColumns);
				}
				foreach (object item in table.listOfForeignKeys.Values)
				{
					ForeignKeyObject key = item as ForeignKeyObject;
					if (key == null)
						continue;
					AddKeyRowFromObject(ForeignKeyLabel, key);
					ForeignKeyProperties properties = KeysList.gridKeys.UserData(KeysList.gridKeys.Rows - 1) as ForeignKeyProperties;
					if (properties != null)
					{
						properties.Columns = NamesOf(key.ListOfColumns);
						properties.ExternalPrimaryKeys = new SortedList(key.ReferencedColumns);
						properties.ForeignKeyTableSchema = key.ReferencedSchema;
						properties.ForeignKeyTableName = key.ReferencedTable;
						properties.ActionOnDelete = key.DeleteRule;
						properties.ActionOnUpdate = key.UpdateRule;
					}
				}
				invokedFromKeys = false;
				keysLoaded = true;
			}
			catch (Exception exc)
			{
				VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.COMP_GUI_DESIGNER).TraceError, exc.Message);
			}
			VSTrace.ExitIf(VSTrace.GetTraceSwitch(VSComponent.COMP_GUI_DESIGNER).TraceInfo);
		}

		/// <summary>
		/// Writes the keys of the list (and those taken out of it) into a table, after checking
		/// them (ValidationErrors_KeysView says what is wrong with them).
		/// </summary>
		public override void ToObject(Core obj)
		{
			TableObject2 table = obj as TableObject2;
			if (table == null || !keysLoaded)
				return;
			try
			{
				ValidationErrorsText = KeyErrors();
				SortedList keys = new SortedList();
				SortedList foreignKeys = new SortedList();
				PrimaryKeyProperties primaryKey;
				UniqueKeyProperties uniqueKey;
				ForeignKeyProperties foreignKey;
				for (int row = KeysList.DEFAULT_NUM_ROWS; row < KeysList.gridKeys.Rows; row++)
				{
					SplitKeyProperties(KeysList.gridKeys.UserData(row), out primaryKey, out uniqueKey, out foreignKey);
					if (primaryKey != null || uniqueKey != null)
					{
						TableKeyProperties properties = primaryKey != null ? (TableKeyProperties)primaryKey : uniqueKey;
						KeyDefinition key = primaryKey != null ? new PrimaryKeyObject() : new KeyDefinition();
						key.Name = properties.Name;
						key.ListOfColumns = ColumnsOf(table, properties.Columns);
						AddKey(keys, table, key, properties.ContainedObject as KeyDefinition);
					}
					else if (foreignKey != null)
					{
						ForeignKeyObject key = new ForeignKeyObject();
						key.Name = foreignKey.Name;
						key.ListOfColumns = ColumnsOf(table, foreignKey.Columns);
						key.ReferencedSchema = foreignKey.ForeignKeyTableSchema;
						key.ReferencedTable = foreignKey.ForeignKeyTableName;
						key.ReferencedColumns = new SortedList(foreignKey.ExternalPrimaryKeys);
						key.DeleteRule = foreignKey.ActionOnDelete;
						key.UpdateRule = foreignKey.ActionOnUpdate;
						AddKey(foreignKeys, table, key, foreignKey.ContainedObject as ForeignKeyObject);
					}
				}
				foreach (TableWithColumns removed in removedKeys)
				{
					TableWithColumns dropped = (TableWithColumns)removed.Clone();
					dropped.SetActionFlag(SchemaObject2.ACTION_FLAG.ACTION_DELETE.ToString());
					SortedList list = dropped is ForeignKeyObject ? foreignKeys : keys;
					list.Add(list.Count, dropped);
				}
				table.listOfKeys = keys;
				table.listOfForeignKeys = foreignKeys;
			}
			catch (Exception exc)
			{
				VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.COMP_GUI_DESIGNER).TraceError, exc.Message);
			}
		}

		/// <summary>
		/// Adds a key of the list: as it is on the server when it is the key it was read from,
		/// unchanged; else as a new one, after the key it was read from, to be dropped.
		/// </summary>
		private static void AddKey(SortedList list, TableObject2 table, TableWithColumns key, TableWithColumns before)
		{
			key.Schema = table.Schema;
			key.Parent = table.Parent;
			bool existing = before != null && before.GetActionFlag() == SchemaObject2.ACTION_FLAG.ACTION_NONE.ToString();
			if (existing && SameKey(before, key))
			{
				key.SetActionFlag(SchemaObject2.ACTION_FLAG.ACTION_NONE.ToString());
			}
			else
			{
				if (existing)
				{
					TableWithColumns dropped = (TableWithColumns)before.Clone();
					dropped.SetActionFlag(SchemaObject2.ACTION_FLAG.ACTION_DELETE.ToString());
					list.Add(list.Count, dropped);
				}
				key.SetActionFlag(SchemaObject2.ACTION_FLAG.ACTION_ADD.ToString());
			}
			list.Add(list.Count, key);
		}

		private static bool SameKey(TableWithColumns before, TableWithColumns key)
		{
			if (before.GetType() != key.GetType() || before.Name != key.Name || !SameNames(NamesOf(before.ListOfColumns), NamesOf(key.ListOfColumns)))
				return false;
			ForeignKeyObject foreignBefore = before as ForeignKeyObject;
			ForeignKeyObject foreignKey = key as ForeignKeyObject;
			return foreignBefore == null || (foreignBefore.ReferencedSchema == foreignKey.ReferencedSchema
				&& foreignBefore.ReferencedTable == foreignKey.ReferencedTable && SameNames(foreignBefore.ReferencedColumns, foreignKey.ReferencedColumns)
				&& foreignBefore.DeleteRule == foreignKey.DeleteRule && foreignBefore.UpdateRule == foreignKey.UpdateRule);
		}

		private static bool SameNames(SortedList first, SortedList second)
		{
			if (first.Count != second.Count)
				return false;
			for (int i = 0; i < first.Count; i++)
			{
				if (!Object.Equals(first.GetByIndex(i), second.GetByIndex(i)))
					return false;
			}
			return true;
		}

		/// <summary>
		/// The names of a list of columns (ColumnObject or names), in its order (keys 0, 1, ...).
		/// </summary>
		private static SortedList NamesOf(SortedList columns)
		{
			SortedList names = new SortedList();
			if (columns == null)
				return names;
			foreach (object column in columns.Values)
			{
				Core core = column as Core;
				names.Add(names.Count, core != null ? core.Name : Convert.ToString(column));
			}
			return names;
		}

		/// <summary>
		/// Copies of the table's columns of those names, in their order (keys 0, 1, ...).
		/// </summary>
		private static SortedList ColumnsOf(TableObject2 table, SortedList names)
		{
			SortedList columns = new SortedList();
			foreach (string name in NamesOf(names).Values)
			{
				ColumnObject column = null;
				foreach (object item in table.ListOfColumns.Values)
				{
					ColumnObject candidate = item as ColumnObject;
					if (candidate != null && candidate.Name == name)
						column = (ColumnObject)candidate.Clone();
				}
				columns.Add(columns.Count, column != null ? column : new ColumnObject(name, "", true));
			}
			return columns;
		}

		/// <summary>
		/// The keys new keys are made from: copies of them, of the table's schema and connection.
		/// </summary>
		private void MakePrototypes(TableObject2 table)
		{
			originalTable = table;
			originalPrimaryKey = new PrimaryKeyObject();
			originalUniqueKeys = new KeyDefinition();
			originalForeignKeys = new ForeignKeyObject();
			foreach (SchemaObject2 prototype in new SchemaObject2[] { originalPrimaryKey, originalUniqueKeys, originalForeignKeys })
			{
				prototype.Parent = table.Parent;
				prototype.Schema = table.Schema;
			}
		}
		#endregion

		#region Applying the keys
		/// <summary>
		/// Checks the keys of the list and writes them into the designer's table; false, with
		/// ValidationErrors_KeysView saying why, when one of them can't be made.
		/// </summary>
		private bool applyKeyChanges()
		{
			if (ParentDesigner != null)
				ToObject(ParentDesigner.InputObject);
			return ValidationErrorsText.Length == 0;
		}

		/// <summary>
		/// What is wrong with the keys of the list, a line each: a primary or unique key with no
		/// column, a second primary key, a foreign key that does not match every key column of
		/// its parent table, two keys of one name; "" when nothing is.
		/// </summary>
		private string KeyErrors()
		{
			string errors = "";
			Hashtable names = new Hashtable();
			int primaryKeys = 0;
			PrimaryKeyProperties primaryKey;
			UniqueKeyProperties uniqueKey;
			ForeignKeyProperties foreignKey;
			for (int row = KeysList.DEFAULT_NUM_ROWS; row < KeysList.gridKeys.Rows; row++)
			{
				TableKeyProperties properties = KeysList.gridKeys.UserData(row) as TableKeyProperties;
				if (properties == null)
					continue;
				SplitKeyProperties(properties, out primaryKey, out uniqueKey, out foreignKey);
				string[] name = new string[] { properties.Name };
				if (properties.Name.Length > 0 && names.Contains(properties.Name))
					errors += CNLS.loadString("TABLE_KEYS_VIEW_ERR_SAME_NAME", name) + "\r\n";
				names[properties.Name] = true;
				if (primaryKey != null && ++primaryKeys > 1)
					errors += CNLS.loadString("TABLE_KEYS_VIEW_ERR_PRIMARY_KEYS") + "\r\n";
				if ((primaryKey != null || uniqueKey != null) && properties.Columns.Count == 0)
					errors += CNLS.loadString("TABLE_KEYS_VIEW_ERR_NO_COLUMNS", name) + "\r\n";
				if (foreignKey != null && (foreignKey.ForeignKeyTableName.Length == 0 || foreignKey.ExternalPrimaryKeys.Count == 0
					|| foreignKey.Columns.Count != foreignKey.ExternalPrimaryKeys.Count || foreignKey.Columns.ContainsValue("")))
					errors += CNLS.loadString("TABLE_KEYS_VIEW_ERR_FOREIGN_KEY", name) + "\r\n";
			}
			return errors;
		}

		/// <summary>
		/// Shows the columns of the current key again, after the table's columns changed.
		/// </summary>
		public void RefreshKeys()
		{
			TableKeyProperties properties = KeysList.gridKeys.UserData(KeysList.gridCurIndex) as TableKeyProperties;
			if (properties != null)
				SwitchKeySection(null, properties.KeyType);
		}
		#endregion

		#region Handlers
		/// <summary>
		/// The current key is about to leave the list: a key on the server is kept, to be
		/// dropped; the table's columns are no more marked as those of a primary key that goes.
		/// </summary>
		private void onRemoveGridRowHandler()
		{
			TableKeyProperties properties = KeysList.gridKeys.UserData(KeysList.gridCurIndex) as TableKeyProperties;
			if (properties == null)
				return;
			TableWithColumns key = properties.ContainedObject as TableWithColumns;
			if (key != null && key.GetActionFlag() == SchemaObject2.ACTION_FLAG.ACTION_NONE.ToString())
				removedKeys.Add(key);
			if (properties is PrimaryKeyProperties)
				SetColumnSelections(new SortedList(), false);
		}

		/// <summary>
		/// A property of the current key changed in the property grid: its row shows it.
		/// </summary>
		private void AddDefaultKeyRows(object sender, EventArgs e)
		{
			int row = KeysList.gridCurIndex;
			TableKeyProperties properties = KeysList.gridKeys.UserData(row) as TableKeyProperties;
			DataTable rows = KeysList.gridKeys.DataSource;
			if (properties == null || rows == null || row - KeysList.DEFAULT_NUM_ROWS >= rows.Rows.Count)
				return;
			properties.Name = SQLIdentifierFormatter.FormatUserIdentifier(properties.Name);
			rows.Rows[row - KeysList.DEFAULT_NUM_ROWS].ItemArray = ToRowValues(properties);
			KeysList.propertyKeys.RefreshProperty();
		}

		private void OnAddColumnHandler(object sender, GridControlWidget grid)
		{
			RefreshKeyProperties(sender, grid);
		}

		private void OnRemoveColumnHandler(object sender, GridControlWidget grid)
		{
			RefreshKeyProperties(sender, grid);
		}

		private void OnMoveUpColumnHandler(object sender, GridControlWidget grid)
		{
			RefreshKeyProperties(sender, grid);
		}

		private void OnMoveDownColumnHandler(object sender, GridControlWidget grid)
		{
			RefreshKeyProperties(sender, grid);
		}
		#endregion
	}
}
