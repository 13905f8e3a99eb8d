using System;
using System.Collections;
using System.Data;
using System.Windows.Forms;

using IBM.Data.Tools.GUI.Designers;
using IBM.Data.Tools.Utilities.Common;
using IBM.Data.Tools.Widgets;

namespace IBM.Data.Tools.db2vcmui.gui
{
	/// <summary>
	/// The column mapping of a foreign key: a row for each key column of the parent table, with
	/// the column of the table that matches it, picked from a list (ComboBoxEntries).
	/// </summary>
	public class DB2ColumnGridWidget : IBMVSWidgetManager
	{
		private GridControlWidget grid;
		private DataTable mapping;
		private SortedList comboBoxEntries = new SortedList();

		public DB2ColumnGridWidget()
		{
			mapping = new DataTable("ColumnMapping");
			mapping.Columns.Add(CNLS.loadString("FKEY_WGT_PARENT_COLUMN"), typeof(string)).ReadOnly = true;
			mapping.Columns.Add(CNLS.loadString("FKEY_WGT_COLUMN"), typeof(string));
			grid = new GridControlWidget();
			grid.Name = "gridMapping";
			grid.Dock = DockStyle.Fill;
			grid.AllowSorting = false;
			grid.DataSource = mapping;
			Controls.Add(grid);
			Name = "DB2ColumnGridWidget";
		}

		/// <summary>
		/// The names the matching columns are picked from (keys 0, 1, ...).
		/// </summary>
		public SortedList ComboBoxEntries
		{
			get { return comboBoxEntries; }
			set { comboBoxEntries = value == null ? new SortedList() : value; }
		}

		/// <summary>
		/// Offers the names of ComboBoxEntries in the matching column.
		/// </summary>
		public void fillInTheComboBoxEntries()
		{
			string[] names = new string[comboBoxEntries.Count];
			for (int i = 0; i < names.Length; i++)
				names[i] = Convert.ToString(comboBoxEntries.GetByIndex(i));
			mapping.Columns[1].ExtendedProperties["Combo"] = names;
		}

		/// <summary>
		/// Shows a row for each parent key column, with the matching column at the same place
		/// (none where there is none).
		/// </summary>
		public void SetTheGridColumnValues(SortedList parentColumns, SortedList matchingColumns)
		{
			mapping.Rows.Clear();
			if (parentColumns == null)
				return;
			for (int i = 0; i < parentColumns.Count; i++)
			{
				string match = matchingColumns != null && i < matchingColumns.Count ? Convert.ToString(matchingColumns.GetByIndex(i)) : "";
				mapping.Rows.Add(new object[] { Convert.ToString(parentColumns.GetByIndex(i)), match });
			}
		}

		/// <summary>
		/// Writes a cell of the mapping (data row and column from 0).
		/// </summary>
		public void SetTheValueForAGridCell(int row, int col, string value)
		{
			if (row >= 0 && row < mapping.Rows.Count && col >= 0 && col < mapping.Columns.Count)
			{
				bool readOnly = mapping.Columns[col].ReadOnly;
				mapping.Columns[col].ReadOnly = false;
				mapping.Rows[row][col] = value;
				mapping.Columns[col].ReadOnly = readOnly;
			}
		}

		/// <summary>
		/// The names of one column of the mapping (0 the parent's, 1 the matching ones), by row
		/// (keys 0, 1, ...).
		/// </summary>
		public SortedList GetTheGridColumnValues(int col)
		{
			SortedList values = new SortedList();
			foreach (DataRow row in mapping.Rows)
				values.Add(values.Count, row.IsNull(col) ? "" : (string)row[col]);
			return values;
		}

		/// <summary>
		/// Shows no mapping.
		/// </summary>
		public void Clear()
		{
			mapping.Rows.Clear();
		}
	}
}
