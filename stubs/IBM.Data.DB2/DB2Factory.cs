// Stand-in for IBM's DB2 .NET provider (IBM.Data.DB2), handing on to Npgsql: the provider's factory,
// which makes its parameters.
using System.Data.Common;

namespace IBM.Data.DB2
{
	public sealed class DB2Factory : DbProviderFactory
	{
		public static readonly DB2Factory Instance = new DB2Factory();

		private DB2Factory()
		{
		}

		public override DbParameter CreateParameter()
		{
			return new DB2Parameter();
		}
	}
}
