// Stand-in for IBM's DB2 .NET provider (IBM.Data.DB2), handing on to Npgsql: the error a DB2 call
// throws. Its Message reads like DB2's: the server's message text followed by " SQLSTATE=<code>".
using System;
using System.Data.Common;
using Npgsql;

namespace IBM.Data.DB2
{
	[Serializable]
	public class DB2Exception : DbException
	{
		private readonly string sqlState;

		internal DB2Exception(string messageText, string sqlState, Exception inner)
			: base(messageText + " SQLSTATE=" + sqlState, inner)
		{
			this.sqlState = sqlState;
		}

		/// <summary>The five-character SQLSTATE of the failure.</summary>
		public string SQLState
		{
			get { return sqlState; }
		}

		/// <summary>
		/// Turns an Npgsql failure into a DB2Exception: a server error keeps its message text and
		/// SQLSTATE, a client-side one (no server answer) is reported as a communication error (08001).
		/// Any other exception is returned as it is.
		/// </summary>
		internal static Exception Wrap(Exception e)
		{
			PostgresException pe = e as PostgresException;
			if (pe != null)
			{
				return new DB2Exception(pe.MessageText, pe.SqlState, pe);
			}
			if (e is NpgsqlException)
			{
				return new DB2Exception(e.Message, "08001", e);
			}
			return e;
		}
	}
}
