using System;
using System.Collections;
using System.Data;

using C1.Win.C1FlexGrid;
using IBM.Data.Tools.DataType.Common;
using IBM.Data.Tools.IBMObjects;
using IBM.Data.Tools.Property;
using IBM.Data.Tools.Utilities.Common;

namespace IBM.Data.Tools.Widgets
{
	/// <summary>
	/// The parameters of a routine in a grid: name, mode, data type, length, scale and comment,
	/// in the order of the signature; each row keeps the properties of its parameter
	/// (UIPropertyClass) as its user data, which the registered column properties widget shows
	/// for the current row. Add, Delete, Up and Down change the parameters; a change of the
	/// signature raises ModifySignatureEvent (Delete, Up and Down their own events first).
	/// </summary>
	public class SPParamGridWidget : ColumnsGridWidget
	{
		public delegate void SPParamGridWidgetEventHandler(object sender, EventArgs e);

		public event SPParamGridWidgetEventHandler ModifySignatureEvent;
		public event AfterRemoveGridRowEventHandler OnAfterRemoveGridRowHandler;
		public event AfterMoveUpEventHandler OnAfterMoveUpButtonClicked;
		public event AfterMoveDownEventHandler OnAfterMoveDownButtonClicked;

		private const int NameColumn = 0;
		private const int ModeColumn = 1;
		private const int TypeColumn = 2;
		private const int LengthColumn = 3;
		private const int ScaleColumn = 4;
		private const int CommentColumn = 5;

		private DataTable parameters;
		private ColumnPropertiesWidget propertyControl;
		// While set, the widget writes the cells itself.
		private bool updatingRows = false;

		public SPParamGridWidget()
		{
			btnAdd.Click -= new EventHandler(btnAdd_Click);
			btnRemove.Click -= new EventHandler(btnRemove_Click);
			btnUp.Click -= new EventHandler(btnUp_Click);
			btnDown.Click -= new EventHandler(btnDown_Click);
			btnAdd.Click += new EventHandler(AddParameter);
			btnRemove.Click += new EventHandler(RemoveParameter);
			btnUp.Click += new EventHandler(MoveParameterUp);
			btnDown.Click += new EventHandler(MoveParameterDown);
			gridColumns.GridEnterCell += new GridControlWidget.EnterEventHandler(Grid_EnterCell);
			gridColumns.GridBeforeEdit += new GridControlWidget.BeforeEditEventHandler(Grid_BeforeEdit);
			gridColumns.Grid.ValidateEdit += new ValidateEditEventHandler(Grid_ValidateEdit);
		}

		#region Columns
		/// <summary>
		/// The grid's columns; their names are their captions.
		/// </summary>
		public DataTable DefineGridColumns()
		{
			DataTable table = new DataTable("Parameters");
			table.Columns.Add(CNLS.loadString("TABCOLS_WGT_NAME"), typeof(string));
			table.Columns.Add(CNLS.loadString("SPPARAM_PROP_MODE"), typeof(string)).ExtendedProperties["Combo"] = new string[] { "IN", "OUT", "INOUT" };
			table.Columns.Add(CNLS.loadString("TABCOLS_WGT_DATATYPE"), typeof(string)).ExtendedProperties["ComboEdit"] = VSColumnTypes.TableColumnTypes;
			table.Columns.Add(CNLS.loadString("TABCOLS_WGT_SIZE"), typeof(int));
			table.Columns.Add(CNLS.loadString("TABCOLS_WGT_SCALE"), typeof(int));
			table.Columns.Add(CNLS.loadString("TABCOLS_WGT_COMMENT"), typeof(string));
			return table;
		}

		public void SetGridColumnsDefinition(DataTable table)
		{
			parameters = table;
			gridColumns.DataSource = table;
		}

		/// <summary>
		/// Offers the data types a parameter can have again.
		/// </summary>
		public void updateListOfParameterDataTypes()
		{
			if (parameters != null)
				parameters.Columns[TypeColumn].ExtendedProperties["ComboEdit"] = VSColumnTypes.TableColumnTypes;
		}

		/// <summary>
		/// The column properties widget that shows the parameter of the current row.
		/// </summary>
		public void RegisterPropertyControl(ColumnPropertiesWidget widget)
		{
			propertyControl = widget;
			widget.ColumnProperty.SelectedItemValueChanged += new PropertyControlWidget.SelectValueEventHandler(Property_ValueChanged);
		}
		#endregion

		#region Rows
		/// <summary>
		/// Adds a row for a parameter at the end of the grid.
		/// </summary>
		public void AddGridRow(UIPropertyClass properties)
		{
			if (properties == null || parameters == null)
				return;
			gridColumns.UserData(gridColumns.Rows, properties);
			updatingRows = true;
			try
			{
				parameters.Rows.Add(RowValues(properties));
			}
			finally
			{
				updatingRows = false;
			}
			if (!skipEnableDisableCall)
				EnableDisableFields(properties.DataType);
		}

		/// <summary>
		/// Adds an IN parameter for each imported column (DataMapColumnObject), of its name and
		/// type.
		/// </summary>
		public void PopulateTheSPParamListWithImportedCols(ArrayList importedColumns)
		{
			if (importedColumns == null)
				return;
			foreach (object item in importedColumns)
			{
				ColumnObject column = item as ColumnObject;
				if (column == null)
					continue;
				ParameterObject2 parameter = new ParameterObject2(column.Name, column.GetDataType());
				parameter.Length = column.Length;
				parameter.Scale = column.Scale;
				SPParamProperties properties = new SPParamProperties();
				properties.ContainedObject = parameter;
				AddGridRow(properties);
			}
			RaiseModifySignature(this, EventArgs.Empty);
		}

		/// <summary>
		/// The parameters' properties, in the grid's order.
		/// </summary>
		private ArrayList RowProperties()
		{
			ArrayList rows = new ArrayList();
			for (int row = gridColumns.Grid.Rows.Fixed; row < gridColumns.Rows; row++)
				rows.Add(gridColumns.UserData(row));
			return rows;
		}

		/// <summary>
		/// Copies of the parameters of the rows, in the grid's order (positions 1, 2, ...).
		/// </summary>
		public SortedList GetParameters()
		{
			SortedList list = new SortedList();
			foreach (UIPropertyClass properties in RowProperties())
			{
				if (properties == null)
					continue;
				ParameterObject2 parameter = (ParameterObject2)((ParameterObject2)properties.ContainedObject).Clone();
				parameter.Position = list.Count + 1;
				list.Add(parameter.Position, parameter);
			}
			return list;
		}

		private static object[] RowValues(UIPropertyClass properties)
		{
			SPParamProperties parameter = (SPParamProperties)properties;
			return new object[] { parameter.Name, parameter.Mode, parameter.DataType, parameter.Length, parameter.Scale, parameter.Comment };
		}

		private void RefreshRow(int row)
		{
			UIPropertyClass properties = gridColumns.UserData(row) as UIPropertyClass;
			int index = row - gridColumns.Grid.Rows.Fixed;
			if (properties == null || index < 0 || index >= parameters.Rows.Count)
				return;
			updatingRows = true;
			try
			{
				parameters.Rows[index].ItemArray = RowValues(properties);
			}
			finally
			{
				updatingRows = false;
			}
		}

		private void ShowProperties(int row)
		{
			UIPropertyClass properties = gridColumns.UserData(row) as UIPropertyClass;
			if (propertyControl != null)
				propertyControl.PropertyClass = properties;
			if (properties != null && !skipEnableDisableCall)
				EnableDisableFields(properties.DataType);
		}
		#endregion

		#region Buttons
		/// <summary>
		/// Adds an IN parameter of type INTEGER, PARMn (a name no parameter has), and makes it
		/// the current one.
		/// </summary>
		private void AddParameter(object sender, EventArgs e)
		{
			Hashtable names = new Hashtable();
			foreach (SPParamProperties row in RowProperties())
				names[row.Name] = row;
			SPParamProperties properties = new SPParamProperties();
			for (int n = 1; names.ContainsKey(properties.Name); n++)
				properties.Name = "PARM" + n;
			AddGridRow(properties);
			gridColumns.Row = gridColumns.Rows - 1;
			ShowProperties(gridColumns.Rows - 1);
			gridColumns.SetFocus();
			RaiseModifySignature(this, e);
		}

		private void RemoveParameter(object sender, EventArgs e)
		{
			int row = gridColumns.Row;
			if (row < gridColumns.Grid.Rows.Fixed || row >= gridColumns.Rows)
				return;
			RemoveGridRow(row);
			int current = Math.Min(row, gridColumns.Rows - 1);
			if (current >= gridColumns.Grid.Rows.Fixed)
				gridColumns.Row = current;
			ShowProperties(current);
			if (OnAfterRemoveGridRowHandler != null)
				OnAfterRemoveGridRowHandler(this, e);
		}

		private void MoveParameterUp(object sender, EventArgs e)
		{
			int row = gridColumns.Row;
			if (row <= gridColumns.Grid.Rows.Fixed || row >= gridColumns.Rows)
				return;
			SwapRows(row, row - 1);
			if (OnAfterMoveUpButtonClicked != null)
				OnAfterMoveUpButtonClicked(this, e);
		}

		private void MoveParameterDown(object sender, EventArgs e)
		{
			int row = gridColumns.Row;
			if (row < gridColumns.Grid.Rows.Fixed || row >= gridColumns.Rows - 1)
				return;
			SwapRows(row, row + 1);
			if (OnAfterMoveDownButtonClicked != null)
				OnAfterMoveDownButtonClicked(this, e);
		}

		/// <summary>
		/// Swaps the values and the user data of two rows; the cursor follows the first one.
		/// </summary>
		private void SwapRows(int row, int other)
		{
			object data = gridColumns.UserData(row);
			gridColumns.UserData(row, gridColumns.UserData(other));
			gridColumns.UserData(other, data);
			RefreshRow(row);
			RefreshRow(other);
			gridColumns.Row = other;
			gridColumns.SetFocus();
		}

		/// <summary>
		/// The signature changed (a row was removed or moved).
		/// </summary>
		public void ModifySignature(object sender, EventArgs e)
		{
			RaiseModifySignature(sender, e);
		}

		private void RaiseModifySignature(object sender, EventArgs e)
		{
			if (ModifySignatureEvent != null)
				ModifySignatureEvent(sender, e);
		}
		#endregion

		#region Grid and properties
		private void Grid_EnterCell(object sender, EventArgs e)
		{
			if (SkipEnterCell_And_AfterRowColChange || updatingRows || gridColumns.Row < gridColumns.Grid.Rows.Fixed)
				return;
			ShowProperties(gridColumns.Row);
		}

		/// <summary>
		/// The length of a parameter whose type has none, and the scale of one whose type has
		/// none, can't be edited.
		/// </summary>
		private void Grid_BeforeEdit(object sender, RowColEventArgs e)
		{
			UIPropertyClass properties = gridColumns.UserData(e.Row) as UIPropertyClass;
			if (properties == null)
				return;
			int column = e.Col - gridColumns.Grid.Cols.Fixed;
			e.Cancel = (column == LengthColumn && !VSColumnTypes.HasLength(properties.DataType))
				|| (column == ScaleColumn && !VSColumnTypes.HasScale(properties.DataType));
		}

		/// <summary>
		/// An edited cell changes the parameter; the row then shows the parameter as it is.
		/// </summary>
		private void Grid_ValidateEdit(object sender, ValidateEditEventArgs e)
		{
			SPParamProperties properties = gridColumns.UserData(e.Row) as SPParamProperties;
			int index = e.Row - gridColumns.Grid.Rows.Fixed;
			if (updatingRows || properties == null || index < 0 || index >= parameters.Rows.Count)
				return;
			object value = parameters.Rows[index][e.Col - gridColumns.Grid.Cols.Fixed];
			string text = value == null || value is DBNull ? "" : Convert.ToString(value);
			switch (e.Col - gridColumns.Grid.Cols.Fixed)
			{
				case NameColumn:
					properties.Name = text;
					break;
				case ModeColumn:
					properties.Mode = text;
					break;
				case TypeColumn:
					properties.DataType = text;
					break;
				case LengthColumn:
					properties.Length = value is int ? (int)value : 0;
					break;
				case ScaleColumn:
					properties.Scale = value is int ? (int)value : 0;
					break;
				case CommentColumn:
					properties.Comment = text;
					break;
			}
			RefreshRow(e.Row);
			ShowProperties(e.Row);
			RaiseModifySignature(this, e);
		}

		private void Property_ValueChanged(object sender, EventArgs e)
		{
			object properties = propertyControl.PropertyClass;
			for (int row = gridColumns.Grid.Rows.Fixed; row < gridColumns.Rows; row++)
			{
				if (gridColumns.UserData(row) == properties)
				{
					RefreshRow(row);
					EnableDisableFields(((UIPropertyClass)properties).DataType);
					RaiseModifySignature(this, e);
				}
			}
		}
		#endregion
	}
}
