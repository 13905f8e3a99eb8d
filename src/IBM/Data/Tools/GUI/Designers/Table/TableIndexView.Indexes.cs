using System;
using System.Data;

using IBM.Data.Tools.IBMObjects;
using IBM.Data.Tools.Utilities.Common;
using IBM.Data.Tools.Widgets;

namespace IBM.Data.Tools.GUI.Designers.Table
{
	/// <summary>
	/// The index view and the table's index list: the grid is filled from the relational indexes
	/// of a table (FromObject), and gives the table its relational indexes as the grid holds them
	/// (SaveIndexes): those it was filled with as they are on the server, the added ones to be
	/// made; a removed row's index is no more in the list, so the DDL drops it
	/// (VSTable.GetIndexesDDL compares the list with the original table's).
	/// </summary>
	public partial class TableIndexView
	{
		/// <summary>
		/// Fills the grid with the relational indexes of a table, each as it is on the server.
		/// Like the other table views, the view is filled only once it has been loaded
		/// (ViewChanged[2]) or after a script ran.
		/// </summary>
		public override void FromObject(Core obj)
		{
			TableDesigner designer = ParentDesigner as TableDesigner;
			TableWithColumns table = obj as TableWithColumns;
			if (table == null || designer == null || (!designer.ViewChanged[2] && !designer.ScriptApplied))
				return;
			suspendUpdate = true;
			try
			{
				keysListWidget1.gridKeys.ClearAll(GridControlWidget.CLEAR_OPTION.ROWS);
				keysListWidget1.propertyKeys.PropertyClass = null;
				// The selected columns of an index have an order.
				columnsSelectorWidget1.DefineSelectedGridColumns();
				foreach (IIndex item in table.ListOfIndexes)
				{
					DbIndex index = item as DbIndex;
					if (index == null || index is DbXMLIndex)
						continue;
					TableIndexProperties properties = PropertiesOf(index, table);
					keysListWidget1.gridKeys.AddRow(getDataForGridRow(properties));
					keysListWidget1.gridKeys.UserData(keysListWidget1.gridKeys.Rows - 1, properties);
				}
			}
			catch (Exception e)
			{
				VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.Designers).TraceError, "FromObject: " + e.Message);
			}
			finally
			{
				suspendUpdate = false;
			}
			updateProperty(this, EventArgs.Empty);
		}

		/// <summary>
		/// Gives the table the relational indexes of the grid, in place of those it had; its
		/// indexes over XML data stay as they are.
		/// </summary>
		public void SaveIndexes(TableObject2 table)
		{
			TableDesigner designer = ParentDesigner as TableDesigner;
			if (table == null || designer == null || !designer.ViewChanged[2])
				return;
			table.ListOfIndexes.RemoveAll(item => !(item is DbXMLIndex));
			for (int row = 1; row <= keysListWidget1.gridKeys.DataSource.Rows.Count; row++)
			{
				TableIndexProperties properties = keysListWidget1.gridKeys.UserData(row) as TableIndexProperties;
				if (properties != null)
					table.ListOfIndexes.Add(IndexOf(properties, table));
			}
		}

		/// <summary>
		/// Properties that show an index of a table (its columns with their data types).
		/// </summary>
		private TableIndexProperties PropertiesOf(DbIndex index, TableWithColumns table)
		{
			TableIndexProperties properties = new TableIndexProperties();
			properties.Name = index.Name;
			properties.IndexType = CNLS.loadString("INDEX_LIST_INDEX_RELATIONAL");
			properties.Owner = index.GetOwner();
			properties.Comment = index.Comment;
			properties.IsUnique = index.IsUnique;
			properties.Cluster = index.Cluster;
			properties.AllowReverseScan = index.AllowReverseScans;
			properties.PCTFREE = index.PctFree;
			properties.LEVEL2PCTREE = index.Level2PctFree;
			properties.MINPCTREE = index.MinPctUsed;
			properties.PageSplit = index.PageSplit;
			properties.SystemGenerated = index.SystemGenerated;
			properties.SchemaList = schemaListBox;
			properties.ActionFlag = SchemaObject2.ACTION_FLAG.nothing;
			DataTable columns = new DataTable("SelectedColumns");
			columns.Columns.Add(CNLS.loadString("COL_SEL_WGT_NAME"), typeof(string));
			columns.Columns.Add(CNLS.loadString("COL_SEL_WGT_DATATYPE"), typeof(string));
			columns.Columns.Add(CNLS.loadString("COL_SEL_WGT_ORDER"), typeof(string));
			for (int i = 0; i < index.Columns.Count; i++)
			{
				string name = (string)index.Columns.GetByIndex(i);
				string type = "";
				foreach (object column in table.ListOfColumns.Values)
				{
					if (column is ColumnObject && ((ColumnObject)column).Name == name)
						type = ((ColumnObject)column).DataTypeName();
				}
				columns.Rows.Add(name, type, index.OrderAt(i));
			}
			properties.ColumnsList = columns;
			properties.Columns = properties.FormatColumnforIndex(columns);
			return properties;
		}

		/// <summary>
		/// The index of a row's properties, of the table's connection.
		/// </summary>
		private static DbIndex IndexOf(TableIndexProperties properties, TableObject2 table)
		{
			DbIndex index = new DbIndex();
			index.Parent = table.Parent;
			index.Name = properties.Name;
			index.Schema = properties.Owner;
			index.Comment = properties.Comment;
			index.IsUnique = properties.IsUnique;
			index.Cluster = properties.Cluster;
			index.AllowReverseScans = properties.AllowReverseScan;
			index.PctFree = properties.PCTFREE;
			index.Level2PctFree = properties.LEVEL2PCTREE;
			index.MinPctUsed = properties.MINPCTREE;
			index.PageSplit = properties.PageSplit;
			index.SystemGenerated = properties.SystemGenerated;
			index.SetActionFlag(properties.ActionFlag.ToString());
			if (properties.ColumnsList != null)
			{
				foreach (DataRow row in properties.ColumnsList.Rows)
				{
					if (row.RowState == DataRowState.Deleted || row.RowState == DataRowState.Detached)
						continue;
					int position = index.Columns.Count;
					index.Columns.Add(position, Convert.ToString(row[0]));
					if (properties.ColumnsList.Columns.Count > 2 && Convert.ToString(row[2]).Length > 0)
						index.Orders.Add(position, Convert.ToString(row[2]));
				}
			}
			return index;
		}
	}
}
