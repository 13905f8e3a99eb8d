// Stand-in for IBM's DB2 .NET provider (IBM.Data.DB2), handing on to Npgsql: a transaction on a
// DB2Connection, wrapping an NpgsqlTransaction.
using System.Data;
using System.Data.Common;
using Npgsql;

namespace IBM.Data.DB2
{
	public class DB2Transaction : DbTransaction
	{
		private readonly DB2Connection connection;
		internal readonly NpgsqlTransaction Inner;

		internal DB2Transaction(DB2Connection connection, NpgsqlTransaction inner)
		{
			this.connection = connection;
			Inner = inner;
		}

		protected override DbConnection DbConnection
		{
			get { return Inner.Connection == null ? null : connection; }
		}

		public override IsolationLevel IsolationLevel
		{
			get { return Inner.IsolationLevel; }
		}

		public override void Commit()
		{
			try
			{
				Inner.Commit();
			}
			catch (NpgsqlException e)
			{
				throw DB2Exception.Wrap(e);
			}
		}

		public override void Rollback()
		{
			try
			{
				Inner.Rollback();
			}
			catch (NpgsqlException e)
			{
				throw DB2Exception.Wrap(e);
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				Inner.Dispose();
			}
			base.Dispose(disposing);
		}
	}
}
