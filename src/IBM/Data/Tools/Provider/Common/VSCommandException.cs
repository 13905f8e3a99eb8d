using System;

namespace IBM.Data.Tools.Provider.Common
{
	/// <summary>
	/// A statement of a VSCommand failed on the server.
	/// </summary>
	public class VSCommandException : Exception
	{
		public VSCommandException(string message, Exception inner) : base(message, inner)
		{
		}
	}
}
