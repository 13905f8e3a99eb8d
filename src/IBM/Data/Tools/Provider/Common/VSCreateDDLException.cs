using System;

namespace IBM.Data.Tools.Provider.Common
{
	/// <summary>
	/// A DDL generator can't write the statements that deploy an object as it is designed: the
	/// message says why, DDL holds what could be written (null when nothing).
	/// </summary>
	public class VSCreateDDLException : Exception
	{
		private string ddl;

		public VSCreateDDLException(string message, string ddl) : base(message)
		{
			this.ddl = ddl;
		}

		public string DDL
		{
			get { return ddl; }
		}
	}
}
