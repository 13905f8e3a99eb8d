using System.Data;
using System.Text;

using IBM.Data.DB2;
using IBM.Data.Tools.db2vcmui.nongui.utilities;

namespace IBM.Data.Tools.Provider.Common
{
	/// <summary>
	/// The statements of user-defined functions.
	/// </summary>
	public class VSFunc
	{
		private VSConnection connection;

		public VSFunc(VSConnection connection)
		{
			this.connection = connection;
		}

		/// <summary>
		/// The command that runs a table function: its rows, with a marker for each argument.
		/// </summary>
		public VSCommand GetRunRoutineCmdTableUDF(string schema, string creator, string name)
		{
			return RunCommand("SELECT * FROM TABLE({0})", schema, name);
		}

		/// <summary>
		/// The command that runs a scalar function: its value, with a marker for each argument.
		/// </summary>
		public VSCommand GetRunRoutineCmdScalarUDF(string schema, string creator, string name)
		{
			return RunCommand("VALUES {0}", schema, name);
		}

		private VSCommand RunCommand(string form, string schema, string name)
		{
			string function = IdentifierFormatter.FormatQualifiedName(schema, name, null);
			VSCommand derive = connection.CreateCommand(function, CommandType.StoredProcedure);
			DB2CommandBuilder.DeriveParameters((DB2Command)derive.DbCommandInst);
			StringBuilder call = new StringBuilder(function).Append('(');
			for (int i = 0; i < derive.DbCommandInst.Parameters.Count; i++)
				call.Append(i == 0 ? "?" : ", ?");
			return connection.CreateCommand(string.Format(form, call.Append(')')), CommandType.Text);
		}
	}
}
