using System;
using System.Collections.Generic;
using System.Data.Common;

using IBM.Data.DB2;

namespace IBM.Data.Tools.IBMObjects
{
	/// <summary>
	/// An index over XML data of a table: an index on one XML column (Column, also its one key
	/// column in Columns) whose keys are the values of the nodes that an XML pattern (XMLPattern,
	/// an XPath-like path, with its namespace declarations) selects in each document, cast to an
	/// SQL type (DataType: VARCHAR(n), VARCHAR HASHED, DOUBLE, DATE, TIMESTAMP, DECFLOAT ...).
	/// DB2 writes it as
	///   CREATE [UNIQUE] INDEX name ON table (column)
	///   GENERATE KEY USING XMLPATTERN 'pattern' AS SQL type
	/// Namespace is the namespace the pattern's nodes are in (declared as the default element
	/// namespace when the pattern declares none). Its action flag is one of DbIndex's.
	/// </summary>
	public class DbXMLIndex : DbIndex
	{
		public const string VarcharHashed = "VARCHAR HASHED";

		private string xmlPattern = "";
		private string dataType = VarcharHashed;
		private string xmlNamespace = "";

		#region Properties
		/// <summary>
		/// The XML column the index is on.
		/// </summary>
		public string Column
		{
			get { return Columns.Count == 0 ? "" : Convert.ToString(Columns.GetByIndex(0)); }
			set
			{
				Columns.Clear();
				Orders.Clear();
				if (value != null && value.Length > 0)
					Columns.Add(0, value);
			}
		}

		/// <summary>
		/// The XML pattern, as written between the quotes of XMLPATTERN '...'.
		/// </summary>
		public string XMLPattern
		{
			get { return xmlPattern; }
			set { xmlPattern = value == null ? "" : value.Trim(); }
		}

		/// <summary>
		/// The SQL type of the keys, as written after AS SQL.
		/// </summary>
		public string DataType
		{
			get { return dataType; }
			set { dataType = value == null || value.Trim().Length == 0 ? VarcharHashed : value.Trim().ToUpper(); }
		}

		/// <summary>
		/// The namespace of the pattern's nodes ("" for none).
		/// </summary>
		public string Namespace
		{
			get { return xmlNamespace; }
			set { xmlNamespace = value == null ? "" : value.Trim(); }
		}
		#endregion

		/// <summary>
		/// The pattern as XMLPATTERN takes it: with a declaration of the namespace as the default
		/// element namespace in front when there is one and the pattern declares none.
		/// </summary>
		public string GetPatternWithNamespace()
		{
			string pattern = XMLPattern;
			if (Namespace.Length == 0 || pattern.StartsWith("declare", StringComparison.OrdinalIgnoreCase))
				return pattern;
			return "declare default element namespace \"" + Namespace + "\"; " + pattern;
		}

		#region Catalog
		/// <summary>
		/// The indexes over XML data of a table, read from the catalog (SYSCAT.INDEXES of type
		/// XVIL, the logical index, with its column in SYSCAT.INDEXCOLUSE and its pattern and
		/// type in SYSCAT.INDEXXMLPATTERNS), each as it is on the server (INT_NONE).
		/// </summary>
		public static List<IIndex> ReadXMLIndexes(TableWithColumns table)
		{
			List<IIndex> indexes = new List<IIndex>();
			DataConn connection = table == null ? null : table.Parent as DataConn;
			if (connection == null || connection.VsConnInst == null)
				return indexes;
			DbCommand command = connection.VsConnInst.DbConnectionInst.CreateCommand();
			command.CommandText = "SELECT I.INDSCHEMA, I.INDNAME, I.UNIQUERULE, I.REMARKS, U.COLNAME, P.PATTERN, P.DATATYPE, P.HASHED, P.LENGTH, P.SCALE " +
				"FROM SYSCAT.INDEXES I JOIN SYSCAT.INDEXCOLUSE U ON U.INDSCHEMA = I.INDSCHEMA AND U.INDNAME = I.INDNAME " +
				"JOIN SYSCAT.INDEXXMLPATTERNS P ON P.INDSCHEMA = I.INDSCHEMA AND P.INDNAME = I.INDNAME " +
				"WHERE I.TABSCHEMA = ? AND I.TABNAME = ? AND I.INDEXTYPE = 'XVIL' ORDER BY I.INDSCHEMA, I.INDNAME";
			command.Parameters.Add(new DB2Parameter("schema", DB2Type.VarChar) { Value = table.Schema });
			command.Parameters.Add(new DB2Parameter("name", DB2Type.VarChar) { Value = table.Name });
			using (DbDataReader reader = command.ExecuteReader())
			{
				while (reader.Read())
				{
					DbXMLIndex index = new DbXMLIndex();
					index.Parent = connection;
					index.Schema = reader.GetString(0).Trim();
					index.Name = reader.GetString(1);
					index.IsUnique = reader.GetString(2) != "D";
					index.Comment = reader.IsDBNull(3) ? "" : reader.GetString(3);
					index.Column = reader.GetString(4);
					index.XMLPattern = reader.IsDBNull(5) ? "" : reader.GetString(5);
					index.DataType = SqlType(reader.GetString(6).Trim(), reader.GetString(7) == "Y",
						Convert.ToInt32(reader.GetValue(8)), Convert.ToInt32(reader.GetValue(9)));
					index.SetActionFlag(ACTION_FLAG.INT_NONE.ToString());
					indexes.Add(index);
				}
			}
			return indexes;
		}

		/// <summary>
		/// The SQL type as written after AS SQL, from the catalog's type name, hashing, length and
		/// scale.
		/// </summary>
		private static string SqlType(string name, bool hashed, int length, int scale)
		{
			if (name == "VARCHAR")
				return hashed ? VarcharHashed : "VARCHAR(" + length + ")";
			if (name == "DECIMAL" && length > 0)
				return "DECIMAL(" + length + ", " + scale + ")";
			return name;
		}
		#endregion
	}
}
