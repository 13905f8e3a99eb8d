using System.Data;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

using IBM.Data.Tools.Provider.Common;

namespace IBM.Data.Tools.db2vcmui.gui
{
	/// <summary>
	/// Keeps the definition of a data web service (a DataSet of its operations and options) in a
	/// file and in a BLOB column of the database.
	/// </summary>
	public class DWSUtility
	{
		/// <summary>
		/// The DataSet that WriteBinary wrote to the file.
		/// </summary>
		public static DataSet ReadBinary(string file)
		{
			using (FileStream stream = new FileStream(file, FileMode.Open, FileAccess.Read))
				return (DataSet)new BinaryFormatter().Deserialize(stream);
		}

		/// <summary>
		/// Writes a DataSet to the file in the binary form of DataSets.
		/// </summary>
		public static void WriteBinary(string file, DataSet dataSet)
		{
			dataSet.RemotingFormat = SerializationFormat.Binary;
			using (FileStream stream = new FileStream(file, FileMode.Create, FileAccess.Write))
				new BinaryFormatter().Serialize(stream, dataSet);
		}

		/// <summary>
		/// Stores the file as a new row of the service table (ID, SVCNAME, ISDEPLOYED 'Y'): in
		/// the column of that name.
		/// </summary>
		public static void SaveBinaryToColumn(string file, string id, string svcName, VSConnection connection, string table, string column)
		{
			Run(connection, "INSERT INTO " + table + " (ID, SVCNAME, ISDEPLOYED, " + column + ") VALUES (?, ?, 'Y', ?)",
				new object[] { id, svcName, File.ReadAllBytes(file) });
		}

		/// <summary>
		/// Stores the file (and the name) in the row of that id of the service table.
		/// </summary>
		public static void SaveBinaryToColumnUpdate(string file, string id, string svcName, VSConnection connection, string table, string column)
		{
			Run(connection, "UPDATE " + table + " SET SVCNAME = ?, " + column + " = ? WHERE ID = ?",
				new object[] { svcName, File.ReadAllBytes(file), id });
		}

		private static void Run(VSConnection connection, string statement, object[] values)
		{
			VSCommand command = connection.CreateCommand(statement, CommandType.Text);
			foreach (object value in values)
			{
				IDbDataParameter parameter = command.DbCommandInst.CreateParameter();
				parameter.Value = value;
				command.DbCommandInst.Parameters.Add(parameter);
			}
			command.ExecuteCommand();
		}
	}
}
