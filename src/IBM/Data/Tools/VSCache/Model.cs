using System.Data.Common;
using System.Xml;

using IBM.Data.DB2;
using IBM.Data.Tools.Provider.Common;

namespace IBM.Data.Tools.VSCache
{
	/// <summary>
	/// The IDE's model of the objects on the servers of its data connections, as XML read from
	/// their catalogs.
	/// </summary>
	public class Model
	{
		private static Model master = new Model();

		/// <summary>
		/// The model all designers share.
		/// </summary>
		public static Model createMaster()
		{
			return master;
		}

		/// <summary>
		/// The procedure of that schema and name, or specific name, of a procedures provider's
		/// connection as XML (SP with PROCID and SPECIFICSCHEMA, SYSCAT.ROUTINES); null when there
		/// is none.
		/// </summary>
		public string GetVSServerObject(VSProc folderProvider, string schema, string name)
		{
			DbCommand command = folderProvider.Connection.DbConnectionInst.CreateCommand();
			command.CommandText = "SELECT ROUTINEID, ROUTINESCHEMA FROM SYSCAT.ROUTINES WHERE ROUTINESCHEMA = ? AND (ROUTINENAME = ? OR SPECIFICNAME = ?) AND ROUTINETYPE = 'P'";
			command.Parameters.Add(new DB2Parameter("schema", DB2Type.VarChar) { Value = schema });
			command.Parameters.Add(new DB2Parameter("name", DB2Type.VarChar) { Value = name });
			command.Parameters.Add(new DB2Parameter("specific", DB2Type.VarChar) { Value = name });
			using (DbDataReader reader = command.ExecuteReader())
			{
				if (!reader.Read())
					return null;
				XmlDocument document = new XmlDocument();
				XmlElement procedure = document.CreateElement("SP");
				document.AppendChild(procedure);
				procedure.AppendChild(document.CreateElement("PROCID")).InnerText = reader.GetValue(0).ToString();
				procedure.AppendChild(document.CreateElement("SPECIFICSCHEMA")).InnerText = reader.GetString(1);
				return document.OuterXml;
			}
		}
	}
}
