using System;
using System.Collections;
using System.Windows.Forms;

using IBM.Data.Tools.IBMObjects;
using IBM.Data.Tools.Property;
using IBM.Data.Tools.Utilities.Common;

namespace IBM.Data.Tools.Widgets
{
	/// <summary>
	/// The columns an OLE DB table function returns, each a column of its source by name: its DB2
	/// type, length (the precision of a decimal type) and scale, edited in the grid or in the
	/// column properties widget of the same widget (ColProperties). The rows follow the columns
	/// chosen in the source (no buttons of their own); a name is the source's.
	/// </summary>
	public class OLEDBColumnGridWidget : ReturnTypeGridWidget
	{
		public OLEDBColumnGridWidget()
		{
			setOutputType(CNLS.loadString("WIS_UDF_OUT_TABLE_TYPE"));
			Controls["buttonPanel"].Visible = false;
			gridColumns.Grid.Cols[gridColumns.Grid.Cols.Fixed].AllowEditing = false;
		}

		/// <summary>
		/// Adds a row at the end for a column of the source: the properties given, else those made
		/// from gridVals (its name, its type at the source, its DB2 type, its size, precision and
		/// scale; the size of a decimal type is its precision). vals (the first four of these) are
		/// not needed here.
		/// </summary>
		public void AddGridRow(object properties, ArrayList gridVals, ArrayList vals)
		{
			UIPropertyClass row = properties as UIPropertyClass;
			if (row == null)
			{
				ParameterObject2 column = new ParameterObject2(gridVals[0].ToString(), gridVals[2].ToString());
				column.Length = Convert.ToInt32(gridVals[3]);
				column.Scale = Convert.ToInt32(gridVals[5]);
				row = new UDFReturnTypeProperties();
				row.ContainedObject = column;
			}
			AddGridRow(row);
		}

		/// <summary>
		/// The row whose properties the column properties widget shows: its place (from 1), name,
		/// DB2 type, length, precision (its length) and scale; null when it shows none.
		/// </summary>
		public object getDataForChangedRow()
		{
			for (int row = gridColumns.Grid.Rows.Fixed; row < gridColumns.Rows; row++)
			{
				UIPropertyClass properties = gridColumns.UserData(row) as UIPropertyClass;
				if (properties == null || properties != ColProperties.PropertyClass)
					continue;
				ParameterObject2 column = (ParameterObject2)properties.ContainedObject;
				return new ArrayList(new object[] { row - gridColumns.Grid.Rows.Fixed + 1, column.Name, column.DataType, column.Length, column.Length, column.Scale });
			}
			return null;
		}
	}
}
