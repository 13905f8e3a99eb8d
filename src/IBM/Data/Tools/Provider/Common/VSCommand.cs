using System;
using System.Data;
using System.Data.Common;

namespace IBM.Data.Tools.Provider.Common
{
	/// <summary>
	/// A statement on a connection of the provider.
	/// </summary>
	public class VSCommand
	{
		private DbCommand command;

		public VSCommand(DbCommand command)
		{
			this.command = command;
		}

		/// <summary>
		/// The provider's own command, for what the designers do with it directly (Prepare).
		/// </summary>
		public DbCommand DbCommandInst
		{
			get { return command; }
		}

		/// <summary>
		/// Runs the statement; a server error comes as a VSCommandException.
		/// </summary>
		public void ExecuteCommand()
		{
			try
			{
				command.ExecuteNonQuery();
			}
			catch (DbException e)
			{
				throw new VSCommandException(e.Message, e);
			}
		}

		/// <summary>
		/// The rows of the statement as the one table of a DataSet, committed (commit) or rolled
		/// back.
		/// </summary>
		public DataSet GetDataSetBasic(bool commit)
		{
			DataSet rows = new DataSet();
			rows.Tables.Add(GetDataTable(commit ? VSTransactionOption.TransactionOnIfSuccess : VSTransactionOption.Rollback));
			return rows;
		}

		/// <summary>
		/// The rows of the statement, committed.
		/// </summary>
		public DataTable GetDataTable()
		{
			return GetDataTable(VSTransactionOption.TransactionOnIfSuccess);
		}

		/// <summary>
		/// Runs the statement and reads its rows at once (the server's cursor is closed, so other
		/// commands can run on the connection while they are read).
		/// </summary>
		public VSDataReader ExecuteReader()
		{
			DataTable table = new DataTable();
			using (DbDataReader reader = command.ExecuteReader())
				table.Load(reader);
			return new VSDataReader(table.CreateDataReader());
		}

		/// <summary>
		/// The rows of the statement, run in a transaction that the option ends: Rollback leaves the
		/// database as it was, any other option commits. The columns carry what the server tells
		/// of them (a key column is unique, read-only and identity columns are so marked); one of
		/// XML type is marked with the extended property "xmldatatype".
		/// </summary>
		public DataTable GetDataTable(VSTransactionOption option)
		{
			DbTransaction transaction = command.Connection.BeginTransaction();
			command.Transaction = transaction;
			try
			{
				DataTable table = new DataTable();
				using (DbDataReader reader = command.ExecuteReader())
				{
					DataTable schema = reader.GetSchemaTable();
					table.Load(reader);
					VSConnection.MarkXmlColumns(table, schema);
				}
				if (option == VSTransactionOption.Rollback)
					transaction.Rollback();
				else
					transaction.Commit();
				return table;
			}
			catch (DbException e)
			{
				transaction.Rollback();
				throw new VSCommandException(e.Message, e);
			}
			finally
			{
				command.Transaction = null;
			}
		}
	}
}
