using System.Text;

using IBM.Data.Tools.db2vcmui.nongui.utilities;
using IBM.Data.Tools.IBMObjects;

namespace IBM.Data.Tools.Provider.Common
{
	/// <summary>
	/// The DDL of the indexes over XML data of a table (DbXMLIndex, in the table's index list
	/// with its other indexes: they are dropped, commented on and compared as those are, see
	/// GetIndexesDDL).
	/// </summary>
	public partial class VSTable
	{
		#region XML indexes
		/// <summary>
		/// The CREATE INDEX statement of an index over XML data, as DB2 writes it:
		///   CREATE [UNIQUE] INDEX name ON table (xml-column)
		///   GENERATE KEY USING XMLPATTERN 'pattern' AS SQL type
		/// An index without a column or a pattern can't be made: VSCreateDDLException.
		/// </summary>
		public string GetCreateXMLIndexDDL(DbXMLIndex index, TableWithColumns table)
		{
			string name = IdentifierFormatter.FormatQualifiedName(index.GetOwner(), index.Name, null);
			if (index.Column.Length == 0)
				throw new VSCreateDDLException(IBM.Data.Tools.Utilities.Common.CNLS.loadString("XMLINDEX_ERR_NO_COLUMN", new string[] { name }), null);
			if (index.XMLPattern.Length == 0)
				throw new VSCreateDDLException(IBM.Data.Tools.Utilities.Common.CNLS.loadString("XMLINDEX_ERR_NO_PATTERN", new string[] { name }), null);
			StringBuilder ddl = new StringBuilder();
			ddl.Append("CREATE ");
			if (index.IsUnique)
				ddl.Append("UNIQUE ");
			ddl.Append("INDEX ").Append(name).Append(" ON ").Append(IdentifierFormatter.FormatQualifiedName(table.Schema, table.Name, null));
			ddl.Append(" (").Append(IdentifierFormatter.FormatIdentifier(index.Column)).Append(')').Append(NewLine);
			ddl.Append("GENERATE KEY USING XMLPATTERN '").Append(index.GetPatternWithNamespace().Replace("'", "''")).Append("'");
			ddl.Append(NewLine).Append("AS SQL ").Append(index.DataType);
			return ddl.ToString();
		}
		#endregion
	}
}
