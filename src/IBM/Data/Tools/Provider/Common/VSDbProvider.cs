using System.Data.Common;

using IBM.Data.DB2;

namespace IBM.Data.Tools.Provider.Common
{
	/// <summary>
	/// The DB2 provider of a connection: it makes the provider's parameters and data adapters.
	/// </summary>
	public class VSDbProvider : IBM.Data.Tools.Extension.Common.ExtensionBase
	{
		public DbProviderFactory DbFactory
		{
			get { return DB2Factory.Instance; }
		}

		/// <summary>
		/// A data adapter of a command's query with its insert, update and delete commands made
		/// from that query (the query names one table and its key or all its columns).
		/// </summary>
		public VSDataAdapter CreateDASetAllCommands(VSCommand command)
		{
			DB2DataAdapter adapter = new DB2DataAdapter((DB2Command)command.DbCommandInst);
			DB2CommandBuilder builder = new DB2CommandBuilder(adapter);
			builder.QuotePrefix = "\"";
			builder.QuoteSuffix = "\"";
			adapter.InsertCommand = builder.GetInsertCommand(true);
			adapter.UpdateCommand = builder.GetUpdateCommand(true);
			adapter.DeleteCommand = builder.GetDeleteCommand(true);
			return new VSDataAdapter(adapter, this);
		}
	}
}
