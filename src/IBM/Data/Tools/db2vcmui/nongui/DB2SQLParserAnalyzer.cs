using System.Data;
using System.Data.Common;

namespace IBM.Data.Tools.db2vcmui.nongui
{
	/// <summary>
	/// The analyzer of the SQL typed in the designers' editors, for the database of a connection
	/// (the provider connection's GetXml): it tells the columns a query returns, as the server
	/// describes them on the IDE's data connection.
	/// </summary>
	public class DB2SQLParserAnalyzer : IBM.Data.Tools.IBMObjects.ISqlAnalyzer
	{
		private string connectionXml;

		public DB2SQLParserAnalyzer(string connectionXml)
		{
			this.connectionXml = connectionXml;
		}

		/// <summary>
		/// The columns a query returns, as its reader's schema table (ColumnName, ProviderType: the
		/// DB2Type, ColumnSize, NumericPrecision, NumericScale, ...); null when the server can't
		/// describe it (it is no query, or names what is not there).
		/// </summary>
		public DataTable DescribeResult(string query)
		{
			IBM.Data.Tools.IBMObjects.DataConn connection = IBM.Data.Tools.GUI.Designers.IBMVSDesignerManager.DataConnection;
			if (connection == null)
				return null;
			try
			{
				DbCommand command = connection.VsConnInst.DbConnectionInst.CreateCommand();
				command.CommandText = query;
				using (DbDataReader reader = command.ExecuteReader(CommandBehavior.SchemaOnly))
					return reader.GetSchemaTable();
			}
			catch (DbException)
			{
				return null;
			}
		}
	}
}
