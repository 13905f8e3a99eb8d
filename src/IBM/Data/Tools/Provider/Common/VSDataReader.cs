using System.Data.Common;

namespace IBM.Data.Tools.Provider.Common
{
	/// <summary>
	/// The rows of a statement of the provider.
	/// </summary>
	public class VSDataReader
	{
		private DbDataReader reader;

		public VSDataReader(DbDataReader reader)
		{
			this.reader = reader;
		}

		/// <summary>
		/// The provider's own reader.
		/// </summary>
		public DbDataReader DbDataReaderInst
		{
			get { return reader; }
		}
	}
}
