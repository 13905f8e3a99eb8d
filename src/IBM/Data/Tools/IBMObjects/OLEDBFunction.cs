using IBM.Data.Tools.Utilities.Common;

namespace IBM.Data.Tools.IBMObjects
{
	/// <summary>
	/// An OLE DB table function: DB2 reads the rows it returns (ReturnColumns, by their names)
	/// from a rowset of an OLE DB provider, a table (or a query) of the source that a connection
	/// string names. It has no parameters and no body.
	/// </summary>
	public class OLEDBFunction : FunctionObject, ConnectionNode
	{
		private string connectString = "";
		private string rowset = "";

		public OLEDBFunction()
		{
			OutputType = CNLS.loadString("WIS_UDF_OUT_TABLE_TYPE");
		}

		/// <summary>
		/// The OLE DB connection string of the source.
		/// </summary>
		public string ConnectString
		{
			get { return connectString; }
			set { connectString = value == null ? "" : value; }
		}

		/// <summary>
		/// The rowset the rows come from: the name of a table of the source, or a query.
		/// </summary>
		public string Rowset
		{
			get { return rowset; }
			set { rowset = value == null ? "" : value; }
		}

		/// <summary>
		/// Whether the source sorts and compares characters as the database does, so that DB2
		/// may leave such work to it (COLLATING_SEQUENCE=Y).
		/// </summary>
		public bool CollatingSequence
		{
			get; set;
		}
	}
}
