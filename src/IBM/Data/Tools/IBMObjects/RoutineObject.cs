using System;
using System.Collections;
using System.Data.Common;

using IBM.Data.DB2;
using IBM.Data.Tools.db2vcmui.nongui.utilities;
using IBM.Data.Tools.GUI.Designers;
using IBM.Data.Tools.Provider.Common;

namespace IBM.Data.Tools.IBMObjects
{
	/// <summary>
	/// A routine of the database: a procedure here, a function as FunctionObject. Its privilege
	/// (EXECUTE) is granted through the routine privilege provider. An existing procedure is read
	/// from the catalog by Refresh.
	/// </summary>
	public class RoutineObject : DebugRoutine
	{
		/// <summary>
		/// Informix's routine modifiers that the designer offers in place of the debug modes.
		/// </summary>
		public static string variantModifier = "VARIANT";
		public static string notVariantModifier = "NOT VARIANT";

		private string moduleName = "";
		private string specificSchema = "";
		private string comment = "";
		private int resultSets = 0;
		private DebugModeOptions debugMode = DebugModeOptions.DISALLOW;
		private string generatedName = "";
		private bool useGeneratedName = false;
		private string procId = "";
		private bool bodyChanged = false;
		private DesignerOpenMode openMode = DesignerOpenMode.eNew;
		private Os390SetUp os390Options = null;
		private string modifier = null;
		private string referencing = "";
		private string listFile = "";

		#region Properties
		/// <summary>
		/// The module the routine belongs to; empty for a routine of no module.
		/// </summary>
		public string ModuleName()
		{
			return moduleName;
		}

		public string SpecificSchema
		{
			get { return specificSchema; }
			set { specificSchema = value == null ? "" : value; }
		}

		public string Comment
		{
			get { return comment; }
			set { comment = value == null ? "" : value; }
		}

		/// <summary>
		/// The debug mode the routine has on the server (eAllow, DISALLOW or DISABLE).
		/// </summary>
		public DebugModeOptions DebugMode
		{
			get { return debugMode; }
			set { debugMode = value; }
		}

		/// <summary>
		/// The name the debugger knows the routine by: its generated name where it has one, else
		/// its specific name.
		/// </summary>
		public string DebugName
		{
			get { return useGeneratedName ? generatedName : SpecificName; }
		}

		/// <summary>
		/// The name the server made for the routine from its name and signature (servers whose
		/// routines are found by a path of schemas).
		/// </summary>
		public string GeneratedName
		{
			get { return generatedName; }
			set { generatedName = value == null ? "" : value; }
		}

		public bool UseGeneratedName
		{
			get { return useGeneratedName; }
			set { useGeneratedName = value; }
		}

		/// <summary>
		/// The server's id of the routine; "" where it has none.
		/// </summary>
		public string ProcId
		{
			get { return procId; }
			set { procId = value == null ? "" : value; }
		}

		/// <summary>
		/// The body was rewritten to the part of its text from BEGIN on.
		/// </summary>
		public bool BodyChanged
		{
			get { return bodyChanged; }
			set { bodyChanged = value; }
		}

		public DesignerOpenMode OpenMode
		{
			get { return openMode; }
			set { openMode = value; }
		}
		#endregion

		#region Designer fields
		/// <summary>
		/// The z/OS options of the routine; null on other servers.
		/// </summary>
		public Os390SetUp OS390Options()
		{
			return os390Options;
		}

		public Os390SetUp GetOS390Options()
		{
			return OS390Options();
		}

		public void SetOS390Options(Os390SetUp options)
		{
			os390Options = options;
		}

		/// <summary>
		/// The number of result sets the procedure returns at most.
		/// </summary>
		public int ResultSets()
		{
			return resultSets;
		}

		public void ResultSets(int count)
		{
			resultSets = count < 0 ? 0 : count;
		}

		/// <summary>
		/// The specific name, as z/OS's designer shows it: the version.
		/// </summary>
		public string OS390SpecificName()
		{
			return Version;
		}

		public string RoutineSpecificName()
		{
			return SpecificName;
		}

		/// <summary>
		/// Informix's routine modifier (d, e); null for none.
		/// </summary>
		public string RoutineModifier()
		{
			return modifier;
		}

		public void RoutineModifier(string text)
		{
			modifier = text;
		}

		/// <summary>
		/// Informix's REFERENCING clause.
		/// </summary>
		public string Referencing()
		{
			return referencing;
		}

		public void Referencing(string text)
		{
			referencing = text == null ? "" : text;
		}

		/// <summary>
		/// Informix's list file of the routine.
		/// </summary>
		public string ListFile()
		{
			return listFile;
		}

		public void ListFile(string text)
		{
			listFile = text == null ? "" : text;
		}

		public void SchemaName(string schema)
		{
			Schema = schema;
		}

		/// <summary>
		/// Informix's source ids of the body; none here.
		/// </summary>
		public string GetIdsText()
		{
			return "";
		}

		/// <summary>
		/// The properties (SPParamProperties) of a new parameter of the routine.
		/// </summary>
		public override object GetPropertyClass()
		{
			return new IBM.Data.Tools.Property.SPParamProperties();
		}
		#endregion

		#region Server
		protected override VSPrivilege PrivilegeProvider
		{
			get { return Connection == null ? null : Connection.VsConnInst.PrivilegeRoutineObjectProvider; }
		}

		/// <summary>
		/// The routine's CREATE statement: its header, then its body.
		/// </summary>
		public string GetFullSource()
		{
			return Connection.VsConnInst.ProceduresFolderProvider.GetCreateStatement(this);
		}

		/// <summary>
		/// Whether deploying the routine as it is now would change the original one on the server:
		/// its ALTER (with its GRANT and REVOKE) or COMMENT statements are not empty, or it can't
		/// be altered into it.
		/// </summary>
		public bool IsModified(Core original, bool[] viewsShown)
		{
			RoutineObject before = (RoutineObject)original;
			try
			{
				VSProc provider = Connection.VsConnInst.ProceduresFolderProvider;
				return provider.GetAlterDDL(before, this).Trim().Length > 0 || provider.GetComments(before, this).Trim().Length > 0;
			}
			catch (VSCreateDDLException)
			{
				return true;
			}
		}

		/// <summary>
		/// The script that deployed the routine ran: it and its parameters are as they are on the
		/// server.
		/// </summary>
		public void AcceptChanges()
		{
			MarkDeployed();
			foreach (ParameterObject parameter in Parameters.Values)
				parameter.ActionFlag = ACTION_FLAG.NOP.ToString();
			BodyChanged = false;
			OpenMode = DesignerOpenMode.eEdit;
		}

		/// <summary>
		/// Reads the procedure of this schema and name from the catalog (SYSCAT.ROUTINES,
		/// SYSCAT.ROUTINEPARMS): its specific name, comment, result sets, debug mode, body and
		/// parameters; ArgumentException when there is none.
		/// </summary>
		public virtual void Refresh()
		{
			DbCommand command = CatalogCommand("SELECT SPECIFICNAME, REMARKS, RESULT_SETS, DEBUG_MODE, TEXT FROM SYSCAT.ROUTINES " +
				"WHERE ROUTINESCHEMA = ? AND ROUTINENAME = ? AND ROUTINETYPE = 'P' ORDER BY SPECIFICNAME");
			using (DbDataReader reader = command.ExecuteReader())
			{
				if (!reader.Read())
					throw new ArgumentException("No procedure " + Schema + "." + Name);
				SpecificName = reader.GetString(0);
				Comment = reader.IsDBNull(1) ? "" : reader.GetString(1);
				ResultSets(reader.GetInt32(2));
				string mode = reader.GetString(3).Trim();
				DebugMode = mode == "ALLOW" ? DebugModeOptions.eAllow : mode == "DISABLE" ? DebugModeOptions.DISABLE : DebugModeOptions.DISALLOW;
				base.DebugOption = DebugMode == DebugModeOptions.eAllow ? DebugModeOptions.DEBUG_MODE_ALL : DebugModeOptions.DEBUG_MODE_OFF;
				Body = IBMVSDesignerUtilities.LocateSPBody(reader.IsDBNull(4) ? "" : reader.GetString(4));
			}
			SpecificSchema = Schema;
			RefreshParameters();
			OpenMode = DesignerOpenMode.eEdit;
		}

		/// <summary>
		/// Reads the procedure's parameters from the catalog (SYSCAT.ROUTINEPARMS), in order.
		/// </summary>
		private void RefreshParameters()
		{
			SortedList parameters = new SortedList();
			DbCommand command = Connection.VsConnInst.DbConnectionInst.CreateCommand();
			command.CommandText = "SELECT PARMNAME, ROWTYPE, TYPENAME, LENGTH, SCALE, REMARKS, ORDINAL FROM SYSCAT.ROUTINEPARMS " +
				"WHERE ROUTINESCHEMA = ? AND SPECIFICNAME = ? ORDER BY ORDINAL";
			command.Parameters.Add(new DB2Parameter("schema", DB2Type.VarChar) { Value = Schema });
			command.Parameters.Add(new DB2Parameter("specific", DB2Type.VarChar) { Value = SpecificName });
			using (DbDataReader reader = command.ExecuteReader())
			{
				while (reader.Read())
				{
					ParameterObject2 parameter = new ParameterObject2(reader.GetString(0), reader.GetString(2));
					string mode = reader.GetString(1).Trim();
					parameter.Mode = mode == "O" ? "OUT" : mode == "B" ? "INOUT" : "IN";
					parameter.Length = reader.GetInt32(3);
					parameter.Scale = reader.GetInt32(4);
					parameter.Comment = reader.IsDBNull(5) ? "" : reader.GetString(5);
					parameter.Position = reader.GetInt32(6);
					parameter.ActionFlag = ACTION_FLAG.NOP.ToString();
					parameters[parameter.Position] = parameter;
				}
			}
			Parameters = parameters;
		}
		#endregion
	}
}
