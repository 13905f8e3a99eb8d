using System.Data.Common;

namespace IBM.Data.Tools.Provider.Common
{
	/// <summary>
	/// A data adapter of the provider: fills tables with the rows of its select command and writes
	/// their changes back with its insert, update and delete commands.
	/// </summary>
	public class VSDataAdapter
	{
		private DbDataAdapter adapter;
		private VSDbProvider provider;

		public VSDataAdapter(DbDataAdapter adapter, VSDbProvider provider)
		{
			this.adapter = adapter;
			this.provider = provider;
		}

		/// <summary>
		/// The provider's own adapter.
		/// </summary>
		public DbDataAdapter DbDataAdapterInst
		{
			get { return adapter; }
		}

		public VSDbProvider VsProviderInst
		{
			get { return provider; }
		}
	}
}
