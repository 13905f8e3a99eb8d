using System;

using IBM.Data.Tools.IBMObjects;
using IBM.Data.Tools.Utilities.Common;
using IBM.Data.Tools.Widgets;

namespace IBM.Data.Tools.GUI.Designers.Table
{
	/// <summary>
	/// The XML index view and the table's index list: the grid is filled from the indexes over
	/// XML data of a table (FromObject), and gives the table its indexes over XML data as the
	/// grid holds them (SaveIndexes): those it was filled with as they are on the server, the
	/// added ones to be made; a removed row's index is no more in the list, so the DDL drops it
	/// (VSTable.GetIndexesDDL compares the list with the original table's).
	/// </summary>
	public partial class TableXMLIndexView
	{
		/// <summary>
		/// Fills the grid with the indexes over XML data of a table, each as it is on the server
		/// (read-only: an index can't be altered, only dropped). Like the other table views, the
		/// view is filled only once it has been loaded (ViewChanged[3]) or after a script ran.
		/// </summary>
		public override void FromObject(Core sourceObject)
		{
			TableDesigner designer = ParentDesigner as TableDesigner;
			if (designer == null || (!designer.ViewChanged[3] && !designer.ScriptApplied))
				return;
			VSTrace.EnterIf(VSTrace.GetTraceSwitch(VSComponent.IBMVSComponentVSXMLIndexView).TraceInfo);
			try
			{
				LockActivateEvent = true;
				keysListWidget1.gridKeys.ClearAll(GridControlWidget.CLEAR_OPTION.ROWS);
				keysListWidget1.propertyKeys.PropertyClass = null;
				xmlPatternGen1.txtQuery.Text = "";
				TableWithColumns table = sourceObject as TableWithColumns;
				if (table != null)
				{
					foreach (IIndex item in table.ListOfIndexes)
					{
						DbXMLIndex index = item as DbXMLIndex;
						if (index == null || index.GetActionFlag() == SchemaObject2.ACTION_FLAG.INT_DELETE.ToString())
							continue;
						TableXMLIndexProperties properties = TableXMLIndexProperties.FromIndex((DbXMLIndex)index.Clone());
						properties.ActionFlag = SchemaObject2.ACTION_FLAG.INT_NONE;
						properties.IndexType = CNLS.loadString("XML_INDEX");
						properties.SchemaList = cmbSchema;
						properties.ColumnList = lstColumnName;
						properties.NamespacesList = xmlPatternGen1.XmlIndexNameSpaces;
						keysListWidget1.gridKeys.AddRow(getDataForGridRow(properties));
						keysListWidget1.gridKeys.UserData(keysListWidget1.gridKeys.Rows - 1, properties);
					}
				}
			}
			catch (Exception e)
			{
				VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.IBMVSComponentVSXMLIndexView).TraceError, "FromObject: " + e.Message);
				VsaiDB2Trace.FncData(727, 1, e.StackTrace);
			}
			finally
			{
				LockActivateEvent = false;
			}
			updateProperty(this, EventArgs.Empty);
			VSTrace.ExitIf(VSTrace.GetTraceSwitch(VSComponent.IBMVSComponentVSXMLIndexView).TraceInfo);
		}

		/// <summary>
		/// Gives the table the indexes over XML data of the grid, in place of those it had: a row
		/// read from the table (INT_NONE) gives its index as it is, an added row (INT_ADD) a new
		/// index to be made. The table's other indexes stay as they are.
		/// </summary>
		public void SaveIndexes(TableObject2 table)
		{
			TableDesigner designer = ParentDesigner as TableDesigner;
			if (table == null || designer == null || !designer.ViewChanged[3])
				return;
			VSTrace.EnterIf(VSTrace.GetTraceSwitch(VSComponent.IBMVSComponentVSXMLIndexView).TraceInfo);
			try
			{
				table.ListOfIndexes.RemoveAll(item => item is DbXMLIndex);
				for (int row = 1; row <= keysListWidget1.gridKeys.DataSource.Rows.Count; row++)
				{
					TableXMLIndexProperties properties = keysListWidget1.gridKeys.UserData(row) as TableXMLIndexProperties;
					if (properties == null)
						continue;
					DbXMLIndex index;
					if (properties.ActionFlag != SchemaObject2.ACTION_FLAG.INT_ADD && properties.ContainedObject != null)
					{
						index = (DbXMLIndex)properties.ContainedObject.Clone();
						index.SetActionFlag(SchemaObject2.ACTION_FLAG.INT_NONE.ToString());
					}
					else
					{
						index = properties.ToIndex();
						index.Parent = table.Parent;
						index.SetActionFlag(properties.ActionFlag == SchemaObject2.ACTION_FLAG.INT_ADD
							? SchemaObject2.ACTION_FLAG.INT_ADD.ToString() : SchemaObject2.ACTION_FLAG.INT_NONE.ToString());
					}
					table.ListOfIndexes.Add(index);
				}
			}
			catch (Exception e)
			{
				VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.IBMVSComponentVSXMLIndexView).TraceError, "SaveIndexes: " + e.Message);
				VsaiDB2Trace.FncData(728, 1, e.StackTrace);
			}
			VSTrace.ExitIf(VSTrace.GetTraceSwitch(VSComponent.IBMVSComponentVSXMLIndexView).TraceInfo);
		}

		/// <summary>
		/// After a script ran, the indexes of the grid are on the server: each row takes the
		/// table's index of its owner and name as the index it shows, as it is there (INT_NONE).
		/// </summary>
		public override void AfterExecuteScriptMethod(object sender, IBMVSScriptEventArgs e)
		{
			TableWithColumns table = ParentDesigner == null ? null : ParentDesigner.InputObject as TableWithColumns;
			if (table == null)
				return;
			for (int row = 1; row <= keysListWidget1.gridKeys.DataSource.Rows.Count; row++)
			{
				TableXMLIndexProperties properties = keysListWidget1.gridKeys.UserData(row) as TableXMLIndexProperties;
				if (properties == null)
					continue;
				foreach (IIndex item in table.ListOfIndexes)
				{
					DbXMLIndex index = item as DbXMLIndex;
					if (index != null && index.GetOwner() == properties.Owner && index.Name == properties.Name)
					{
						index.SetActionFlag(SchemaObject2.ACTION_FLAG.INT_NONE.ToString());
						properties.ContainedObject = (DbXMLIndex)index.Clone();
						properties.ActionFlag = SchemaObject2.ACTION_FLAG.INT_NONE;
						break;
					}
				}
			}
			updateProperty(this, EventArgs.Empty);
		}
	}
}
