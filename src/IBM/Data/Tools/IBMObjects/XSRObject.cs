using System;
using System.Data.Common;
using System.IO;

using IBM.Data.DB2;

namespace IBM.Data.Tools.IBMObjects
{
	/// <summary>
	/// An XML schema registered in the XML schema repository (an XSR object): its name, schema,
	/// comment, the schema location of its primary document, and whether it is enabled for
	/// decomposition. Refresh reads a registered one from the catalog and writes its documents to
	/// files (FileName: the primary one's).
	/// </summary>
	public class XSRObject : SchemaObject2
	{
		private string comment = "";
		private string schemaLocation = "";
		private bool decomposition = false;
		private string fileName = "";

		public string Comment
		{
			get { return comment; }
			set { comment = value; }
		}

		public string SchemaLocation
		{
			get { return schemaLocation; }
			set { schemaLocation = value; }
		}

		public bool Decomposition
		{
			get { return decomposition; }
			set { decomposition = value; }
		}

		/// <summary>
		/// The file that holds the primary document.
		/// </summary>
		public string FileName
		{
			get { return fileName; }
		}

		/// <summary>
		/// Reads the object from the catalog (SYSIBM.SYSXSROBJECTS and its documents), and writes
		/// its primary document to SCHEMA.NAME.xsd in a folder SCHEMA.NAME of the temporary folder,
		/// each other document beside it under the schemaLocation the documents name it by.
		/// </summary>
		public void Refresh()
		{
			DbCommand command = Connection.VsConnInst.DbConnectionInst.CreateCommand();
			command.CommandText = "SELECT X.SCHEMALOCATION, X.DECOMPOSITION, X.REMARKS, C.COMPONENT, H.HTYPE, H.SCHEMALOCATION FROM SYSIBM.SYSXSROBJECTS X " +
				"JOIN SYSIBM.SYSXSROBJECTHIERARCHIES H ON H.XSROBJECTID = X.XSROBJECTID AND (H.HTYPE = 'P' OR H.SCHEMALOCATION IS NOT NULL) " +
				"JOIN SYSIBM.SYSXSROBJECTCOMPONENTS C ON C.XSRCOMPONENTID = H.XSRCOMPONENTID WHERE X.XSROBJECTSCHEMA = ? AND X.XSROBJECTNAME = ? ORDER BY H.HTYPE DESC";
			command.Parameters.Add(new DB2Parameter("schema", DB2Type.VarChar) { Value = Schema });
			command.Parameters.Add(new DB2Parameter("name", DB2Type.VarChar) { Value = Name });
			using (DbDataReader reader = command.ExecuteReader())
			{
				if (!reader.Read())
					throw new ArgumentException("No XSR object " + Schema + "." + Name);
				SchemaLocation = reader.IsDBNull(0) ? "" : reader.GetString(0);
				Decomposition = reader.GetString(1) == "Y";
				Comment = reader.IsDBNull(2) ? "" : reader.GetString(2);
				string file = Schema + "." + Name;
				foreach (char invalid in Path.GetInvalidFileNameChars())
					file = file.Replace(invalid, '_');
				string folder = Path.Combine(Path.GetTempPath(), file);
				fileName = Path.Combine(folder, file + ".xsd");
				do
				{
					file = reader.GetString(4) == "P" ? fileName : Path.Combine(folder, reader.GetString(5));
					Directory.CreateDirectory(Path.GetDirectoryName(file));
					File.WriteAllBytes(file, (byte[])reader.GetValue(3));
				}
				while (reader.Read());
			}
		}
	}
}
