using System;
using System.Security.Cryptography;
using System.Text;

namespace IBM.Data.Tools.Provider.Common
{
	/// <summary>
	/// Helpers of the provider for the IDE's data connections.
	/// </summary>
	public class VSProviderUtil
	{
		/// <summary>
		/// The id of the data connection of a connection string: the same string, the same id.
		/// </summary>
		public static string GetConnGuidFromConnStr(string connectionString)
		{
			using (MD5 hash = MD5.Create())
				return new Guid(hash.ComputeHash(Encoding.UTF8.GetBytes(connectionString == null ? "" : connectionString))).ToString("B");
		}
	}
}
