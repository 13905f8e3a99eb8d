using System;
using System.Collections;
using System.Data.Common;

using IBM.Data.DB2;
using IBM.Data.Tools.GUI.Designers;
using IBM.Data.Tools.Property;
using IBM.Data.Tools.Provider.Common;
using IBM.Data.Tools.Utilities.Common;

namespace IBM.Data.Tools.IBMObjects
{
	/// <summary>
	/// A user-defined SQL function of the database. Its output type is the text of the designer's
	/// output type box: WIS_UDF_OUT_SCALAR_TYPE for a function that returns a value (its return
	/// type the one row of getRTN_DEFINE), WIS_UDF_OUT_TABLE_TYPE for one that returns rows (the
	/// columns of getRTN_DEFINE, ParameterObject2 by position from 1). Its body is the text after
	/// its options (RETURN ..., or a compound statement). An existing function is read from the
	/// catalog by Refresh.
	/// </summary>
	public class FunctionObject : RoutineObject, IFunction
	{
		/// <summary>
		/// The function is taken as changed from the start (Informix's designer).
		/// </summary>
		public bool fieldEdited = false;

		private string outputType = CNLS.loadString("WIS_UDF_OUT_SCALAR_TYPE");
		private string externalName = "";
		private SortedList returns = new SortedList();

		/// <summary>
		/// The module the function belongs to; empty for a function of no module.
		/// </summary>
		public string FunctionModuleName()
		{
			return ModuleName();
		}

		#region Properties
		public string OutputType
		{
			get { return outputType; }
			set { outputType = value == null ? "" : value; }
		}

		/// <summary>
		/// The output type (the same as OutputType).
		/// </summary>
		public string OutputTypeText
		{
			get { return OutputType; }
		}

		/// <summary>
		/// Whether the function returns a value, not rows.
		/// </summary>
		public bool IsScalar
		{
			get { return OutputType.Equals(CNLS.loadString("WIS_UDF_OUT_SCALAR_TYPE")); }
		}

		/// <summary>
		/// The specific name (the same as SpecificName).
		/// </summary>
		public string FunctionSpecificName
		{
			get { return SpecificName; }
			set { SpecificName = value; }
		}

		/// <summary>
		/// The module of the function (FunctionModuleName).
		/// </summary>
		public string FunctionModule()
		{
			return FunctionModuleName();
		}

		/// <summary>
		/// The specific name as Informix's run of the function takes it.
		/// </summary>
		public string InformixSpecificName()
		{
			return SpecificName;
		}

		/// <summary>
		/// The name of the program of an external function (DB2 for i); "" for an SQL function.
		/// </summary>
		public string ExternalName
		{
			get { return externalName; }
			set { externalName = value == null ? "" : value; }
		}

		public string getSchema()
		{
			return Schema;
		}

		/// <summary>
		/// The parameters (ParameterObject2 by position from 1).
		/// </summary>
		public IDictionary getParmList()
		{
			return Parameters;
		}

		/// <summary>
		/// What the function returns (ParameterObject2 by position from 1): its return type, or
		/// the columns it returns.
		/// </summary>
		public IDictionary getRTN_DEFINE()
		{
			return returns;
		}

		public SortedList ReturnColumns
		{
			get { return returns; }
			set { returns = value == null ? new SortedList() : value; }
		}

		/// <summary>
		/// The text of an obfuscated (wrapped) function; none here.
		/// </summary>
		public string GetObfuscatedText()
		{
			return "";
		}
		#endregion

		#region Property classes
		public object CreateParamProperties()
		{
			return new UDFParamProperties();
		}

		/// <summary>
		/// The properties of a new column the function returns.
		/// </summary>
		public object GetTableReturnType()
		{
			return new UDFReturnTypeProperties();
		}

		/// <summary>
		/// The properties of a new return type.
		/// </summary>
		public object GetScalarReturnType()
		{
			return new UDFReturnTypeProperties();
		}

		public override object GetPropertyClass()
		{
			return CreateParamProperties();
		}
		#endregion

		/// <summary>
		/// A copy with parameters and returned columns of its own.
		/// </summary>
		public override object Clone()
		{
			FunctionObject copy = (FunctionObject)base.Clone();
			copy.returns = new SortedList();
			foreach (DictionaryEntry column in returns)
				copy.returns.Add(column.Key, ((Core)column.Value).Clone());
			return copy;
		}

		#region Server
		/// <summary>
		/// Whether deploying the function as it is now would change the original one on the
		/// server: its ALTER (with its GRANT and REVOKE) or COMMENT statements are not empty, or it
		/// can't be altered into it.
		/// </summary>
		public new bool IsModified(Core original, bool[] viewsShown)
		{
			FunctionObject before = (FunctionObject)original;
			try
			{
				VSFunc provider = Connection.VsConnInst.FuncFolderProvider;
				return fieldEdited || provider.GetAlterDDL(before, this).Trim().Length > 0 || provider.GetComments(before, this).Trim().Length > 0;
			}
			catch (VSCreateDDLException)
			{
				return true;
			}
		}

		/// <summary>
		/// Reads the function of this schema and name from the catalog (SYSCAT.FUNCTIONS,
		/// SYSCAT.FUNCPARMS): its specific name, comment, output type, body, parameters and what
		/// it returns; ArgumentException when there is none.
		/// </summary>
		public override void Refresh()
		{
			DbCommand command = CatalogCommand("SELECT SPECIFICNAME, REMARKS, TYPE, BODY FROM SYSCAT.FUNCTIONS " +
				"WHERE FUNCSCHEMA = ? AND FUNCNAME = ? ORDER BY SPECIFICNAME");
			using (DbDataReader reader = command.ExecuteReader())
			{
				if (!reader.Read())
					throw new ArgumentException("No function " + Schema + "." + Name);
				SpecificName = reader.GetString(0);
				Comment = reader.IsDBNull(1) ? "" : reader.GetString(1);
				OutputType = CNLS.loadString(reader.GetString(2) == "T" ? "WIS_UDF_OUT_TABLE_TYPE" : "WIS_UDF_OUT_SCALAR_TYPE");
				Body = IBMVSDesignerUtilities.LocateSPBody(reader.IsDBNull(3) ? "" : reader.GetString(3));
			}
			SpecificSchema = Schema;
			SortedList parameters = new SortedList();
			returns = new SortedList();
			command = Connection.VsConnInst.DbConnectionInst.CreateCommand();
			command.CommandText = "SELECT PARMNAME, ROWTYPE, TYPENAME, LENGTH, SCALE, ORDINAL FROM SYSCAT.FUNCPARMS " +
				"WHERE FUNCSCHEMA = ? AND SPECIFICNAME = ? ORDER BY ROWTYPE, ORDINAL";
			command.Parameters.Add(new DB2Parameter("schema", DB2Type.VarChar) { Value = Schema });
			command.Parameters.Add(new DB2Parameter("specific", DB2Type.VarChar) { Value = SpecificName });
			using (DbDataReader reader = command.ExecuteReader())
			{
				while (reader.Read())
				{
					ParameterObject2 parameter = new ParameterObject2(reader.GetString(0), reader.GetString(2));
					parameter.Length = reader.GetInt32(3);
					parameter.Scale = reader.GetInt32(4);
					parameter.ActionFlag = ACTION_FLAG.NOP.ToString();
					SortedList list = reader.GetString(1) == "P" ? parameters : returns;
					parameter.Position = list.Count + 1;
					list.Add(parameter.Position, parameter);
				}
			}
			Parameters = parameters;
			OpenMode = DesignerOpenMode.eEdit;
		}
		#endregion
	}
}
