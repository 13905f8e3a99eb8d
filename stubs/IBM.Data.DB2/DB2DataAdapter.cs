// Stand-in for IBM's DB2 .NET provider (IBM.Data.DB2), handing on to Npgsql: fills DataSets from a
// DB2Command and writes changes back through its insert/update/delete DB2Commands (ADO.NET's
// DbDataAdapter does the work on the DB2Command/DB2DataReader stand-ins).
using System;
using System.Data;
using System.Data.Common;

namespace IBM.Data.DB2
{
	public class DB2DataAdapter : DbDataAdapter
	{
		// Raised before each row is written; a DB2CommandBuilder hooks it to supply its commands.
		internal event EventHandler<RowUpdatingEventArgs> RowUpdating;

		public DB2DataAdapter()
		{
		}

		public DB2DataAdapter(DB2Command selectCommand)
		{
			SelectCommand = selectCommand;
		}

		protected override void OnRowUpdating(RowUpdatingEventArgs value)
		{
			EventHandler<RowUpdatingEventArgs> handler = RowUpdating;
			if (handler != null)
			{
				handler(this, value);
			}
			base.OnRowUpdating(value);
		}
	}
}
