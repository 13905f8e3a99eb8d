using System;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.Windows.Forms;

using IBM.Data.DB2;
using IBM.Data.Tools.GUI.Designers;
using IBM.Data.Tools.Provider.Common;
using IBM.Data.Tools.Utilities.Common;

namespace IBM.Data.Tools.Widgets
{
	/// <summary>
	/// The parameters of a routine (procedure or function) in a grid, where the user gives the
	/// values of those it takes in; Run calls the routine with them and keeps its result sets, and
	/// the values of its output parameters in a last table (its first column marked "OutParam"),
	/// in Result.
	/// </summary>
	public class ProcParamDataView : IBMVSWidgetManager
	{
		/// <summary>
		/// What the routine is run for: to see its results, or to find the result sets of a
		/// procedure.
		/// </summary>
		public enum MODE
		{
			EXECUTE, DB2DataViewProcedureResultSetWizard
		}

		private GridControlWidget parameterGrid = new GridControlWidget();
		private VSCommand command;
		private object result = null;

		/// <summary>
		/// The parameters of schema.routineName; either mode runs the routine the same way.
		/// </summary>
		public ProcParamDataView(MODE mode, VSConnection connection, string schema, string routineName)
		{
			command = connection.CreateCommand(schema + "." + routineName, CommandType.StoredProcedure);
			DB2CommandBuilder.DeriveParameters((DB2Command)command.DbCommandInst);
			DataTable parameters = new DataTable("PARAMETERS");
			parameters.Columns.Add(CNLS.loadString("PARAM_NAME"), typeof(string)).ReadOnly = true;
			parameters.Columns.Add(CNLS.loadString("PARAM_TYPE"), typeof(string)).ReadOnly = true;
			parameters.Columns.Add(CNLS.loadString("PARAM_MODE"), typeof(string)).ReadOnly = true;
			parameters.Columns.Add(CNLS.loadString("PARAM_VALUE"), typeof(string));
			foreach (DB2Parameter parameter in command.DbCommandInst.Parameters)
				parameters.Rows.Add(new object[] { parameter.ParameterName, parameter.DB2Type.ToString(), parameter.Direction.ToString() });
			parameterGrid.Name = "parameterGrid";
			parameterGrid.Dock = DockStyle.Fill;
			parameterGrid.AllowAddNew = false;
			parameterGrid.DataSource = parameters;
			Controls.Add(parameterGrid);
			Name = "ProcParamDataView";
		}

		/// <summary>
		/// The parameters of the function schema.routineName, run as a scalar function (its
		/// value) or a table function (its rows) with the command of the function provider.
		/// </summary>
		public ProcParamDataView(MODE mode, VSConnection connection, string schema, string routineName, bool scalar, bool table)
			: this(mode, connection, schema, routineName)
		{
			VSCommand run = scalar ? connection.FuncFolderProvider.GetRunRoutineCmdScalarUDF(schema, schema, routineName)
				: connection.FuncFolderProvider.GetRunRoutineCmdTableUDF(schema, schema, routineName);
			DbParameter[] parameters = new DbParameter[command.DbCommandInst.Parameters.Count];
			command.DbCommandInst.Parameters.CopyTo(parameters, 0);
			command.DbCommandInst.Parameters.Clear();
			run.DbCommandInst.Parameters.AddRange(parameters);
			command = run;
		}

		/// <summary>
		/// What the last run returned: a DataSet of its result sets, or null before a run.
		/// </summary>
		public object Result
		{
			get { return result; }
		}

		/// <summary>
		/// The command that calls the routine.
		/// </summary>
		public VSCommand vsCmd
		{
			get { return command; }
		}

		/// <summary>
		/// Calls the routine with the values given (an empty value is null).
		/// </summary>
		public void Run()
		{
			parameterGrid.Grid.FinishEditing();
			DbCommand call = command.DbCommandInst;
			DataTable outputs = new DataTable("OUTPUT");
			for (int i = 0; i < call.Parameters.Count; i++)
			{
				DbParameter parameter = call.Parameters[i];
				string value = Convert.ToString(parameterGrid.DataSource.Rows[i][3]);
				parameter.Value = value.Length == 0 ? DBNull.Value : Typed(value, parameter.DbType);
				if (parameter.Direction != ParameterDirection.Input)
					outputs.Columns.Add(parameter.ParameterName, typeof(object));
			}
			DataSet results = new DataSet();
			if (outputs.Columns.Count > 0)
			{
				call.ExecuteNonQuery();
				DataRow row = outputs.Rows.Add();
				foreach (DataColumn column in outputs.Columns)
					row[column] = call.Parameters[column.ColumnName].Value;
				outputs.Columns[0].ExtendedProperties["OutParam"] = true;
				results.Tables.Add(outputs);
			}
			else
			{
				using (DbDataReader reader = call.ExecuteReader())
				{
					do
					{
						DataTable table = new DataTable(CNLS.loadString("RESULT_SET") + " " + (results.Tables.Count + 1));
						table.Load(reader);
						results.Tables.Add(table);
					}
					while (!reader.IsClosed && reader.NextResult());
				}
			}
			result = results;
		}

		/// <summary>
		/// A value typed as text, as a value of the parameter's type (a number in the invariant
		/// form, 1.5); the text itself for a string type.
		/// </summary>
		private static object Typed(string text, DbType type)
		{
			switch (type)
			{
				case DbType.Int16: return short.Parse(text, CultureInfo.InvariantCulture);
				case DbType.Int32: return int.Parse(text, CultureInfo.InvariantCulture);
				case DbType.Int64: return long.Parse(text, CultureInfo.InvariantCulture);
				case DbType.Decimal: return decimal.Parse(text, CultureInfo.InvariantCulture);
				case DbType.Double: return double.Parse(text, CultureInfo.InvariantCulture);
				case DbType.Single: return float.Parse(text, CultureInfo.InvariantCulture);
				case DbType.Date: case DbType.DateTime: return DateTime.Parse(text, CultureInfo.InvariantCulture);
				default: return text;
			}
		}
	}
}
