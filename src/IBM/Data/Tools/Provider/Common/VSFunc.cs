using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Text;

using IBM.Data.DB2;
using IBM.Data.Tools.db2vcmui.nongui.utilities;
using IBM.Data.Tools.IBMObjects;
using IBM.Data.Tools.Utilities.Common;

namespace IBM.Data.Tools.Provider.Common
{
	/// <summary>
	/// The statements of user-defined functions, and the commands that run them. Each kind of
	/// function (IFunction) has its statements here: those of SQL functions (FunctionObject), the
	/// CREATE of OLE DB table functions (OLEDBFunction, dropped as any function); a kind it has
	/// none for is refused (VSCreateDDLException). The statements of one DDL
	/// text are separated as VSProc separates them. DB2 replaces a function in place (CREATE OR
	/// REPLACE, which keeps its privileges and comment) while its name, parameters and what it
	/// returns stay; one where they changed is dropped and made again.
	/// </summary>
	public partial class VSFunc
	{
		private VSConnection connection;

		public VSFunc(VSConnection connection)
		{
			this.connection = connection;
		}

		/// <summary>
		/// The SQL function a function is; VSCreateDDLException for a kind of function whose
		/// statements are not made here.
		/// </summary>
		private static FunctionObject SqlFunction(IFunction function)
		{
			FunctionObject sqlFunction = function as FunctionObject;
			if (sqlFunction == null)
				throw new VSCreateDDLException(CNLS.loadString("FN_DDL_KIND_NOT_SUPPORTED", new string[] { function.GetType().Name }), null);
			return sqlFunction;
		}

		/// <summary>
		/// Names and types of parameters or of returned columns, as a signature writes them;
		/// VSCreateDDLException when one has no name or the name of another.
		/// </summary>
		private static string NamesAndTypes(FunctionObject function, ICollection values, string noNameKey, string duplicateKey)
		{
			List<string> declared = new List<string>();
			foreach (ParameterObject2 value in VSProc.Named(function, values, noNameKey, duplicateKey))
				declared.Add(VSProc.Sql(value.Name) + " " + value.TypeText(true, false));
			return string.Join(", ", declared.ToArray());
		}

		/// <summary>
		/// What the function returns as its RETURNS clause: the type of a scalar function, the
		/// columns of a table function.
		/// </summary>
		private static string Returns(FunctionObject function)
		{
			List<ParameterObject2> returned = VSProc.InOrder(function.ReturnColumns.Values);
			if (returned.Count == 0)
				throw new VSCreateDDLException(CNLS.loadString("FN_DDL_NO_RETURN_TYPE", new string[] { function.Name }), null);
			if (function.IsScalar)
				return "RETURNS " + returned[0].TypeText(true, false);
			return "RETURNS TABLE (" + NamesAndTypes(function, function.ReturnColumns.Values, "FN_DDL_NO_COLUMN_NAME", "FN_DDL_DUPLICATE_COLUMN") + ")";
		}

		private static string Signature(FunctionObject function)
		{
			return VSProc.QualifiedName(function, function.Name) + " ("
				+ NamesAndTypes(function, function.Parameters.Values, "FN_DDL_NO_PARAM_NAME", "FN_DDL_DUPLICATE_PARAM") + ")\n\t" + Returns(function);
		}

		#region CREATE
		/// <summary>
		/// The CREATE FUNCTION statement of an SQL function: its name and parameters, what it
		/// returns, its specific name and language, then its body. VSCreateDDLException when it
		/// has no name, returns nothing, or a parameter or returned column has no name or the name
		/// of another.
		/// </summary>
		private static string GetCreateStatement(FunctionObject function)
		{
			if (SQLIdentifierFormatter.FormatModelIdentifier(function.Name).Length == 0)
				throw new VSCreateDDLException(CNLS.loadString("FN_DDL_NO_NAME"), null);
			string create = "CREATE FUNCTION " + Signature(function);
			if (SQLIdentifierFormatter.FormatModelIdentifier(function.SpecificName).Length > 0)
				create += "\n\tSPECIFIC " + VSProc.QualifiedName(function, function.SpecificName);
			return create + "\n\tLANGUAGE SQL\n" + function.Body.Trim();
		}

		/// <summary>
		/// The CREATE FUNCTION statement of an OLE DB table function: its name, the columns it
		/// returns, its specific name, its language and EXTERNAL NAME '!rowset!connection string'
		/// (then !COLLATING_SEQUENCE=Y where the source collates as the database does).
		/// VSCreateDDLException when it has no name or source, or a returned column has no name or
		/// the name of another.
		/// </summary>
		private static string GetCreateStatement(OLEDBFunction function)
		{
			if (SQLIdentifierFormatter.FormatModelIdentifier(function.Name).Length == 0)
				throw new VSCreateDDLException(CNLS.loadString("FN_DDL_NO_NAME"), null);
			if (function.ConnectString.Trim().Length == 0 || function.Rowset.Trim().Length == 0)
				throw new VSCreateDDLException(CNLS.loadString("OLEDB_FN_DDL_NO_SOURCE", new string[] { function.Name }), null);
			string create = "CREATE FUNCTION " + Signature(function);
			if (SQLIdentifierFormatter.FormatModelIdentifier(function.SpecificName).Length > 0)
				create += "\n\tSPECIFIC " + VSProc.QualifiedName(function, function.SpecificName);
			string externalName = "!" + function.Rowset.Trim() + "!" + function.ConnectString.Trim() + (function.CollatingSequence ? "!COLLATING_SEQUENCE=Y" : "");
			return create + "\n\tLANGUAGE OLEDB\n\tEXTERNAL NAME '" + externalName.Replace("'", "''") + "'";
		}

		/// <summary>
		/// The statement that makes a new function.
		/// </summary>
		public string GetCreateDDL(IFunction function)
		{
			if (function is WebServiceFunction)
				return GetWebServiceCreateStatement((WebServiceFunction)function);
			if (function is OLEDBFunction)
				return GetCreateStatement((OLEDBFunction)function);
			return GetCreateStatement(SqlFunction(function));
		}
		#endregion

		#region ALTER and DROP
		/// <summary>
		/// Whether a function can be replaced in place by the new one: the same schema, name,
		/// parameters and returns, and the same specific name (none given keeps the original's).
		/// </summary>
		private static bool SameSignature(FunctionObject original, FunctionObject function)
		{
			string specificName = SQLIdentifierFormatter.FormatModelIdentifier(function.SpecificName);
			return Signature(original) == Signature(function)
				&& (specificName.Length == 0 || specificName == SQLIdentifierFormatter.FormatModelIdentifier(original.SpecificName));
		}

		/// <summary>
		/// The statements that make the original function into the new one: none when only its
		/// comment or privileges changed; CREATE OR REPLACE FUNCTION when its body changed, else
		/// DROP and CREATE FUNCTION. A function replaced in place keeps its specific name.
		/// </summary>
		public string GetAlterDDL(IFunction originalFunction, IFunction newFunction)
		{
			FunctionObject original = SqlFunction(originalFunction);
			FunctionObject function = SqlFunction(newFunction);
			if (!SameSignature(original, function))
				return VSProc.Join(new List<string>(new string[] { GetDropDDL(original), GetCreateStatement(function) }));
			FunctionObject replacing = (FunctionObject)function.Clone();
			replacing.SpecificName = original.SpecificName;
			string create = GetCreateStatement(replacing);
			if (create == GetCreateStatement(original))
				return "";
			return "CREATE OR REPLACE" + create.Substring("CREATE".Length);
		}

		/// <summary>
		/// The REVOKE and GRANT statements of the new function's privileges: those that changed, or
		/// all but its creator's when it is dropped and made again.
		/// </summary>
		public string GetGrantRevokeStatement(IFunction originalFunction, IFunction newFunction)
		{
			FunctionObject original = SqlFunction(originalFunction);
			FunctionObject function = SqlFunction(newFunction);
			return connection.PrivilegeRoutineObjectProvider.GetGrantRevokeStatement(SameSignature(original, function) ? original : null, function);
		}

		/// <summary>
		/// DROP SPECIFIC FUNCTION (DROP FUNCTION for one whose specific name is not known).
		/// </summary>
		public string GetDropDDL(IFunction function)
		{
			FunctionObject sqlFunction = SqlFunction(function);
			if (SQLIdentifierFormatter.FormatModelIdentifier(sqlFunction.SpecificName).Length > 0)
				return "DROP SPECIFIC FUNCTION " + VSProc.QualifiedName(sqlFunction, sqlFunction.SpecificName);
			return "DROP FUNCTION " + VSProc.QualifiedName(sqlFunction, sqlFunction.Name);
		}
		#endregion

		#region COMMENT
		/// <summary>
		/// The COMMENT statement of a new function; none when it has no comment.
		/// </summary>
		public string GetComments(IFunction function)
		{
			return VSProc.CommentOn("FUNCTION", null, SqlFunction(function));
		}

		/// <summary>
		/// The COMMENT statement of a function whose comment changed (an empty one takes the
		/// comment away), or that is dropped and made again with a comment.
		/// </summary>
		public string GetComments(IFunction originalFunction, IFunction newFunction)
		{
			FunctionObject original = SqlFunction(originalFunction);
			FunctionObject function = SqlFunction(newFunction);
			return VSProc.CommentOn("FUNCTION", SameSignature(original, function) ? original : null, function);
		}
		#endregion

		/// <summary>
		/// The specific name of the function of that schema and name whose parameters and
		/// returned values (SYSCAT.FUNCPARMS) number that many; null when there is none.
		/// </summary>
		public string GetSpecificName(string schema, string name, int parameterCount)
		{
			DbCommand command = connection.DbConnectionInst.CreateCommand();
			command.CommandText = "SELECT SPECIFICNAME FROM SYSCAT.FUNCPARMS WHERE FUNCSCHEMA = ? AND FUNCNAME = ? " +
				"GROUP BY SPECIFICNAME HAVING COUNT(*) = ?";
			command.Parameters.Add(new DB2Parameter("schema", DB2Type.VarChar) { Value = SQLIdentifierFormatter.FormatModelIdentifier(schema) });
			command.Parameters.Add(new DB2Parameter("name", DB2Type.VarChar) { Value = SQLIdentifierFormatter.FormatModelIdentifier(name) });
			command.Parameters.Add(new DB2Parameter("count", DB2Type.Integer) { Value = parameterCount });
			object specificName = command.ExecuteScalar();
			return specificName == null || specificName is DBNull ? null : (string)specificName;
		}

		#region Run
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
		#endregion
	}
}
