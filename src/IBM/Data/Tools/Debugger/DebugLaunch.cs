using System;
using System.Data;
using System.Data.Common;
using System.Windows.Forms;

using IBM.Data.DB2;
using IBM.Data.Tools.GUI.Designers;
using IBM.Data.Tools.GUI.Designers.DataView;
using IBM.Data.Tools.Provider.Common;
using IBM.Data.Tools.Utilities.Common;
using IBM.Data.Tools.Widgets;

namespace IBM.Data.Tools.Debugger
{
	/// <summary>
	/// Runs a procedure on a connection without the debugger (the IDE's Execute command): the
	/// user gives the values of its parameters in ProcedureRunOptionsDlg, which calls it; what it
	/// returns (the values of its output parameters, its result sets) goes to the output pane
	/// and to the data view designer of the procedure (one for its schema and specific name,
	/// shown again on the next run).
	/// </summary>
	public class DebugLaunch
	{
		public static void ExecuteWithoutDebugging(VSConnection connection, string name, string schema, string specificName)
		{
			try
			{
				ProcedureRunOptionsDlg dialog = new ProcedureRunOptionsDlg(ProcParamDataView.MODE.EXECUTE, connection, schema, specificName, name);
				if (dialog.ShowDialog() != DialogResult.OK)
					return;
				object result = dialog.ProcedureRuntOptionWidget.Result;
				WriteResults(schema + "." + name, result as DataSet);
				object[] userData = new object[] { result, "PROC", schema, name, dialog.ProcedureRuntOptionWidget.vsCmd,
					connection.DataConn.Name, connection, specificName, name };
				string key = schema + "." + specificName;
				IBMVSDesigner designer = IBMVSDesignerManager.FindDesigner(DataViewDesignerFactory.DataViewDesignerFactoryID, key);
				if (designer == null)
				{
					IBMVSDesignerManager.LaunchDesigner(DataViewDesignerFactory.DataViewDesignerFactoryID, key, null, "", userData, "");
					return;
				}
				designer.UserData = userData;
				designer.GetView(0).RefreshViewData();
				designer.Activate();
			}
			catch (Exception e)
			{
				IBMVSDesigner.WriteOutput(CNLS.loadString("RoutineExecError") + " " + e.Message);
				MessageBox.Show(CNLS.loadString("RoutineExecError"));
			}
		}

		/// <summary>
		/// Writes what a run returned to the output pane: the values of the output parameters
		/// (NAME = value), and the number of rows of each result set.
		/// </summary>
		private static void WriteResults(string routine, DataSet results)
		{
			IBMVSDesigner.WriteOutput(CNLS.loadString("RUN_ROUTINE_TITLE") + " " + routine);
			if (results == null)
				return;
			foreach (DataTable table in results.Tables)
			{
				if (table.Columns.Count > 0 && table.Columns[0].ExtendedProperties["OutParam"] != null)
				{
					foreach (DataColumn column in table.Columns)
						IBMVSDesigner.WriteOutput(column.ColumnName + " = " + Convert.ToString(table.Rows[0][column]));
				}
				else
					IBMVSDesigner.WriteOutput(CNLS.loadString("MSG_COMMAND_SELECT", new string[] { table.Rows.Count.ToString() }) + " (" + table.TableName + ")");
			}
		}

		/// <summary>
		/// Execute is offered (supported), and can be chosen (enabled), for a routine that is on
		/// the server: one of that schema, name and specific name (SYSCAT.ROUTINES).
		/// </summary>
		public static void QueryStatusExecute(VSConnection connection, string name, string schema, string specificName, out bool supported, out bool enabled)
		{
			DbCommand command = connection.DbConnectionInst.CreateCommand();
			command.CommandText = "SELECT COUNT(*) FROM SYSCAT.ROUTINES WHERE ROUTINESCHEMA = ? AND ROUTINENAME = ? AND SPECIFICNAME = ?";
			command.Parameters.Add(new DB2Parameter("schema", DB2Type.VarChar) { Value = SQLIdentifierFormatter.FormatModelIdentifier(schema) });
			command.Parameters.Add(new DB2Parameter("name", DB2Type.VarChar) { Value = SQLIdentifierFormatter.FormatModelIdentifier(name) });
			command.Parameters.Add(new DB2Parameter("specific", DB2Type.VarChar) { Value = SQLIdentifierFormatter.FormatModelIdentifier(specificName) });
			supported = Convert.ToInt32(command.ExecuteScalar()) > 0;
			enabled = supported;
		}
	}
}
