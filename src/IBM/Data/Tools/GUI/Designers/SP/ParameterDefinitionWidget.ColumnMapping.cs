using IBM.Data.Tools.db2vcmui.nongui;
using IBM.Data.Tools.IBMObjects;

namespace IBM.Data.Tools.GUI.Designers.SP
{
	public partial class ParameterDefinitionWidget
	{
		/// <summary>
		/// Makes a parameter an IN parameter of an imported column's name and type.
		/// </summary>
		private void MapColumnToParameter(DataMapColumnObject column, TableParameter parameter)
		{
			ParameterObject2 mapped = (ParameterObject2)parameter;
			mapped.Name = column.Name;
			mapped.DataType = column.GetDataType();
			mapped.Length = column.Length;
			mapped.Scale = column.Scale;
			mapped.Comment = column.Comment;
			mapped.Mode = "IN";
		}
	}
}
