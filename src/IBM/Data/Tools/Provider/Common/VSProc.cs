using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.Common;
using System.Runtime.InteropServices;

using Microsoft.VisualStudio.Shell.Interop;

using IBM.Data.DB2;
using IBM.Data.Tools.DataType.Common;
using IBM.Data.Tools.db2vcmui.nongui.utilities;
using IBM.Data.Tools.db2vcxml;
using IBM.Data.Tools.GUI.Designers;
using IBM.Data.Tools.IBMObjects;
using IBM.Data.Tools.Provider.Package.Common;
using IBM.Data.Tools.Utilities.Common;

namespace IBM.Data.Tools.Provider.Common
{
	/// <summary>
	/// The DDL of SQL procedures, and their launch in the IDE's debugger. The statements of one
	/// DDL text are separated by the statement terminator of the designers' settings, else "@"
	/// (a procedure's body holds ";"). DB2 replaces a procedure in place (CREATE OR REPLACE,
	/// which keeps its privileges and comment) while its name and parameters stay; one whose name
	/// or parameters changed is dropped and made again.
	/// </summary>
	public class VSProc
	{
		private VSConnection connection;

		public VSProc(VSConnection connection)
		{
			this.connection = connection;
		}

		/// <summary>
		/// The connection whose procedures these are.
		/// </summary>
		public VSConnection Connection
		{
			get { return connection; }
		}

		private static string Terminator
		{
			get
			{
				string terminator;
				return DesignerSettingsLoader.GetStatementTerminator(out terminator) ? terminator.Trim() : "@";
			}
		}

		internal static string Join(List<string> statements)
		{
			return string.Join("\n" + Terminator + "\n", statements.ToArray());
		}

		/// <summary>
		/// A name of the model (as the catalog holds it, or typed in double quotes) as SQL text
		/// writes it.
		/// </summary>
		internal static string Sql(string name)
		{
			return IdentifierFormatter.FormatIdentifier(SQLIdentifierFormatter.FormatModelIdentifier(name));
		}

		internal static string QualifiedName(RoutineObject procedure, string name)
		{
			string schema = SQLIdentifierFormatter.FormatModelIdentifier(procedure.Schema);
			return schema.Length == 0 ? Sql(name) : Sql(schema) + "." + Sql(name);
		}

		/// <summary>
		/// Parameters (or the columns a function returns) in their order (by Position).
		/// </summary>
		internal static List<ParameterObject2> InOrder(ICollection values)
		{
			List<ParameterObject2> ordered = new List<ParameterObject2>();
			foreach (object value in values)
				ordered.Add((ParameterObject2)value);
			ordered.Sort(delegate (ParameterObject2 x, ParameterObject2 y) { return x.Position.CompareTo(y.Position); });
			return ordered;
		}

		/// <summary>
		/// Parameters (or returned columns) of a routine in their order; VSCreateDDLException (the
		/// message of noNameKey or duplicateKey) when one has no name or the name of another.
		/// </summary>
		internal static List<ParameterObject2> Named(RoutineObject routine, ICollection values, string noNameKey, string duplicateKey)
		{
			List<ParameterObject2> ordered = InOrder(values);
			Hashtable names = new Hashtable();
			foreach (ParameterObject2 value in ordered)
			{
				string name = SQLIdentifierFormatter.FormatModelIdentifier(value.Name);
				if (name.Length == 0)
					throw new VSCreateDDLException(CNLS.loadString(noNameKey, new string[] { routine.Name, value.Position.ToString() }), null);
				if (names.ContainsKey(name))
					throw new VSCreateDDLException(CNLS.loadString(duplicateKey, new string[] { routine.Name, name }), null);
				names[name] = value;
			}
			return ordered;
		}

		private static string Signature(RoutineObject procedure)
		{
			List<string> parameters = new List<string>();
			foreach (ParameterObject2 parameter in InOrder(procedure.Parameters.Values))
				parameters.Add(parameter.Mode + " " + Sql(parameter.Name) + " " + parameter.TypeText(true, false));
			return QualifiedName(procedure, procedure.Name) + " (" + string.Join(", ", parameters.ToArray()) + ")";
		}

		#region CREATE
		/// <summary>
		/// The CREATE PROCEDURE statement of a procedure: its name and parameters, specific name,
		/// result sets, language and debug mode, then its body. VSCreateDDLException when it has
		/// no name, or a parameter has none or the name of another.
		/// </summary>
		public string GetCreateStatement(RoutineObject procedure)
		{
			if (SQLIdentifierFormatter.FormatModelIdentifier(procedure.Name).Length == 0)
				throw new VSCreateDDLException(CNLS.loadString("SP_DDL_NO_NAME"), null);
			Named(procedure, procedure.Parameters.Values, "SP_DDL_NO_PARAM_NAME", "SP_DDL_DUPLICATE_PARAM");
			string create = "CREATE PROCEDURE " + Signature(procedure);
			if (SQLIdentifierFormatter.FormatModelIdentifier(procedure.SpecificName).Length > 0)
				create += "\n\tSPECIFIC " + QualifiedName(procedure, procedure.SpecificName);
			if (procedure.ResultSets() > 0)
				create += "\n\tDYNAMIC RESULT SETS " + procedure.ResultSets();
			create += "\n\tLANGUAGE SQL";
			create += "\n\t" + (((DebugRoutine)procedure).DebugOption == DebugRoutine.DebugModeOptions.DEBUG_MODE_ALL ? "ALLOW" : "DISALLOW") + " DEBUG MODE";
			return create + "\n" + procedure.Body.Trim();
		}

		/// <summary>
		/// The statements that make a new procedure: CREATE PROCEDURE and the GRANT statements of
		/// its privileges but its creator's.
		/// </summary>
		public string GetCreateDDL(RoutineObject procedure)
		{
			List<string> statements = new List<string>();
			statements.Add(GetCreateStatement(procedure));
			AddGrants(statements, null, procedure);
			return Join(statements);
		}

		private void AddGrants(List<string> statements, RoutineObject original, RoutineObject procedure)
		{
			string grants = connection.PrivilegeRoutineObjectProvider.GetGrantRevokeStatement(original, procedure);
			foreach (string grant in grants.Split(new string[] { ";\n" }, StringSplitOptions.RemoveEmptyEntries))
				statements.Add(grant);
		}
		#endregion

		#region ALTER and DROP
		/// <summary>
		/// Whether a procedure can be replaced in place by the new one: the same schema, name and
		/// parameters (mode, name, type), and the same specific name (none given keeps the
		/// original's).
		/// </summary>
		private static bool SameSignature(RoutineObject original, RoutineObject procedure)
		{
			string specificName = SQLIdentifierFormatter.FormatModelIdentifier(procedure.SpecificName);
			return Signature(original) == Signature(procedure)
				&& (specificName.Length == 0 || specificName == SQLIdentifierFormatter.FormatModelIdentifier(original.SpecificName));
		}

		/// <summary>
		/// The statements that make the original procedure into the new one: none when only its
		/// comment changed; CREATE OR REPLACE PROCEDURE when its definition changed but its name
		/// and parameters did not, else DROP and CREATE PROCEDURE; then the REVOKE and GRANT
		/// statements of its privileges (all but its creator's after a DROP). A procedure replaced
		/// in place keeps its specific name.
		/// </summary>
		public string GetAlterDDL(RoutineObject original, RoutineObject procedure)
		{
			List<string> statements = new List<string>();
			if (!SameSignature(original, procedure))
			{
				statements.Add(GetDropDDL(original));
				statements.Add(GetCreateStatement(procedure));
				AddGrants(statements, null, procedure);
				return Join(statements);
			}
			RoutineObject replacing = (RoutineObject)procedure.Clone();
			replacing.SpecificName = original.SpecificName;
			string create = GetCreateStatement(replacing);
			if (create != GetCreateStatement(original))
				statements.Add("CREATE OR REPLACE" + create.Substring("CREATE".Length));
			AddGrants(statements, original, procedure);
			return Join(statements);
		}

		/// <summary>
		/// DROP SPECIFIC PROCEDURE (DROP PROCEDURE for one whose specific name is not known).
		/// </summary>
		public string GetDropDDL(RoutineObject procedure)
		{
			if (SQLIdentifierFormatter.FormatModelIdentifier(procedure.SpecificName).Length > 0)
				return "DROP SPECIFIC PROCEDURE " + QualifiedName(procedure, procedure.SpecificName);
			return "DROP PROCEDURE " + QualifiedName(procedure, procedure.Name);
		}
		#endregion

		#region COMMENT
		/// <summary>
		/// The COMMENT ON statement of a routine of that kind (PROCEDURE, FUNCTION): of a new one
		/// (original null) when it has a comment, else when its comment is not the original's.
		/// </summary>
		internal static string CommentOn(string kind, RoutineObject original, RoutineObject routine)
		{
			if (original == null ? routine.Comment.Length == 0 : routine.Comment == original.Comment)
				return "";
			return "COMMENT ON " + kind + " " + QualifiedName(routine, routine.Name) + " IS '" + routine.Comment.Replace("'", "''") + "'";
		}

		/// <summary>
		/// The COMMENT statement of a new procedure; none when it has no comment.
		/// </summary>
		public string GetComments(RoutineObject procedure)
		{
			return CommentOn("PROCEDURE", null, procedure);
		}

		/// <summary>
		/// The COMMENT statement of a procedure whose comment changed (an empty one takes the
		/// comment away), or that is dropped and made again with a comment.
		/// </summary>
		public string GetComments(RoutineObject original, RoutineObject procedure)
		{
			return CommentOn("PROCEDURE", SameSignature(original, procedure) ? original : null, procedure);
		}
		#endregion

		#region Names
		/// <summary>
		/// The specific name of the procedure of that schema and name with that number of
		/// parameters (SYSCAT.ROUTINES); null when there is none.
		/// </summary>
		public string GetSpecificName(string schema, string name, int parameterCount)
		{
			DbCommand command = connection.DbConnectionInst.CreateCommand();
			command.CommandText = "SELECT SPECIFICNAME FROM SYSCAT.ROUTINES WHERE ROUTINESCHEMA = ? AND ROUTINENAME = ? AND ROUTINETYPE = 'P' AND PARM_COUNT = ?";
			command.Parameters.Add(new DB2Parameter("schema", DB2Type.VarChar) { Value = SQLIdentifierFormatter.FormatModelIdentifier(schema) });
			command.Parameters.Add(new DB2Parameter("name", DB2Type.VarChar) { Value = SQLIdentifierFormatter.FormatModelIdentifier(name) });
			command.Parameters.Add(new DB2Parameter("count", DB2Type.Integer) { Value = parameterCount });
			object specificName = command.ExecuteScalar();
			return specificName == null || specificName is DBNull ? null : (string)specificName;
		}

		/// <summary>
		/// DB2 for Linux, UNIX and Windows has no versions of procedures.
		/// </summary>
		public bool SupportsVersion(RoutineObject procedure)
		{
			return false;
		}

		public string GetDefaultVersion(RoutineObject procedure)
		{
			return "";
		}

		/// <summary>
		/// The name of a procedure's document in the IDE: its kind, connection and identity.
		/// </summary>
		public string GenerateMoniker(string name, string schema, string specificName, string connectionGuid, string invariantName,
			string specificSchema, string routineKey)
		{
			return "PROCEDURE://" + invariantName + "/" + connectionGuid + "/" + schema + "." + name + "/" + specificSchema + "." + specificName
				+ (routineKey == null || routineKey.Length == 0 ? "" : "/" + routineKey);
		}
		#endregion

		#region Debugging
		private static IVsDebugger Debugger
		{
			get { return IBMVSDesignerManager.GetDesignerPackage().GetService(typeof(IVsDebugger)) as IVsDebugger; }
		}

		/// <summary>
		/// Whether the debugger can step into the procedure: the IDE has a debugger that is not
		/// in a session, and the procedure is on the server with ALLOW DEBUG MODE.
		/// </summary>
		public void QueryStatusDebug(string name, string schema, string specificName, out bool enabled, out bool isChecked)
		{
			enabled = false;
			isChecked = false;
			IVsDebugger debugger = Debugger;
			if (debugger == null)
				return;
			DBGMODE[] mode = new DBGMODE[1];
			debugger.GetMode(mode);
			if (mode[0] != DBGMODE.DBGMODE_Design)
				return;
			DbCommand command = connection.DbConnectionInst.CreateCommand();
			command.CommandText = "SELECT DEBUG_MODE FROM SYSCAT.ROUTINES WHERE ROUTINESCHEMA = ? AND ROUTINENAME = ? AND SPECIFICNAME = ? AND ROUTINETYPE = 'P'";
			command.Parameters.Add(new DB2Parameter("schema", DB2Type.VarChar) { Value = SQLIdentifierFormatter.FormatModelIdentifier(schema) });
			command.Parameters.Add(new DB2Parameter("name", DB2Type.VarChar) { Value = SQLIdentifierFormatter.FormatModelIdentifier(name) });
			command.Parameters.Add(new DB2Parameter("specific", DB2Type.VarChar) { Value = SQLIdentifierFormatter.FormatModelIdentifier(specificName) });
			object debugMode = command.ExecuteScalar();
			enabled = debugMode is string && ((string)debugMode).Trim() == "ALLOW";
		}

		/// <summary>
		/// Launches the IDE's debugger on the procedure: a custom launch whose target (bstrExe) is
		/// SCHEMA.NAME, its argument (bstrArg) the specific name and its options (bstrOptions) the
		/// connection's description. The debugger writes to the output pane.
		/// </summary>
		public void LaunchDebugger(string name, string schema, string specificName)
		{
			IVsDebugger debugger = Debugger;
			if (debugger == null)
			{
				VSServiceProvider.OutputManagerInst.AddMessage(CNLS.loadString("SP_NO_DEBUGGER"));
				return;
			}
			VsDebugTargetInfo target = new VsDebugTargetInfo();
			target.cbSize = (uint)Marshal.SizeOf(typeof(VsDebugTargetInfo));
			target.dlo = DEBUG_LAUNCH_OPERATION.DLO_Custom;
			target.bstrExe = schema + "." + name;
			target.bstrArg = specificName;
			target.bstrOptions = connection.GetXml();
			target.fSendStdoutToOutputWindow = 1;
			IntPtr targets = Marshal.AllocCoTaskMem((int)target.cbSize);
			try
			{
				Marshal.StructureToPtr(target, targets, false);
				debugger.LaunchDebugTargets(1, targets);
			}
			finally
			{
				Marshal.DestroyStructure(targets, typeof(VsDebugTargetInfo));
				Marshal.FreeCoTaskMem(targets);
			}
		}
		#endregion
	}
}
