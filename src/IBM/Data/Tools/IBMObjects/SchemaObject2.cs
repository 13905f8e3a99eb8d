namespace IBM.Data.Tools.IBMObjects
{
	/// <summary>
	/// An object of the database that lives in a schema, under a data connection.
	/// </summary>
	public class SchemaObject2 : Core
	{
		private string schema = "";

		public virtual string Schema
		{
			get { return schema; }
			set { schema = value; }
		}

		/// <summary>
		/// The data connection the object belongs to.
		/// </summary>
		protected DataConn Connection
		{
			get { return Parent as DataConn; }
		}
	}
}
