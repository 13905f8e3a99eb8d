using System;
using System.Collections;
using System.Data;
using System.Windows.Forms;

using IBM.Data.Tools.db2vcmui.nongui.utilities;
using IBM.Data.Tools.db2vcxml;
using IBM.Data.Tools.GUI.Designers;
using IBM.Data.Tools.IBMObjects;
using IBM.Data.Tools.Provider.Common;

namespace IBM.Data.Tools.Widgets
{
	/// <summary>
	/// Sample rows of an OLE DB source: they are read through a temporary OLE DB table function
	/// (fnName) made on the server for them, which its owner drops (dropTempFunction) when it
	/// needs it no more.
	/// </summary>
	public class OLEDBShowSampleDataWidget : IBMVSWidgetManager
	{
		/// <summary>
		/// The data connection whose server reads the source.
		/// </summary>
		public VSConnection vsConn;

		/// <summary>
		/// The temporary function made last (SCHEMA.NAME).
		/// </summary>
		public string fnName;

		public GridControlWidget gridSampleData = new GridControlWidget();

		public OLEDBShowSampleDataWidget()
		{
			gridSampleData.Name = "gridSampleData";
			gridSampleData.Dock = DockStyle.Fill;
			gridSampleData.ReadOnly = true;
			gridSampleData.AllowSorting = false;
			Controls.Add(gridSampleData);
		}

		/// <summary>
		/// The size its section gives it (the grid in it has no size of its own to grow or
		/// shrink to).
		/// </summary>
		public override System.Drawing.Size GetPreferredSize(System.Drawing.Size proposedSize)
		{
			return Size;
		}

		/// <summary>
		/// The connection the source is read through.
		/// </summary>
		public VSConnection Connection { get; set; }

		/// <summary>
		/// The table the rows come from.
		/// </summary>
		public string Table { get; set; }

		/// <summary>
		/// Shows the rows (as many as the data view shows at most) of the columns of these names
		/// and DB2 types that a source (a table or a query) of the source that a connection string
		/// (an SQL string literal) names has: false when they can't be read, the server's
		/// message then shown (showErrors) or written to the output pane.
		/// </summary>
		public bool GetSampleData(ArrayList names, ArrayList types, bool showErrors, string connStr, string source)
		{
			clearTheWidget();
			if (vsConn == null || names == null || names.Count == 0)
				return false;
			OLEDBFunction sample = new OLEDBFunction();
			sample.Parent = vsConn.DataConn;
			sample.Schema = vsConn.CurrentSchema;
			sample.Name = "OLEDBSAMPLE" + DateTime.Now.Ticks;
			sample.ConnectString = connStr.Length > 1 && connStr.StartsWith("'") ? connStr.Substring(1, connStr.Length - 2).Replace("''", "'") : connStr;
			sample.Rowset = source;
			for (int i = 0; i < names.Count; i++)
			{
				ParameterObject2 column = new ParameterObject2((string)names[i], (string)types[i]);
				column.Position = i + 1;
				sample.ReturnColumns.Add(column.Position, column);
			}
			string created = null;
			try
			{
				vsConn.CreateCommand(vsConn.FuncFolderProvider.GetCreateDDL(sample)).ExecuteCommand();
				created = IdentifierFormatter.FormatQualifiedName(sample.Schema, sample.Name, null);
				int maxRows;
				DesignerSettingsLoader.getMaxRows(out maxRows);
				gridSampleData.DataSource = vsConn.CreateCommand("SELECT * FROM TABLE(" + created + "()) AS T"
					+ (maxRows > 0 ? " FETCH FIRST " + maxRows + " ROWS ONLY" : "")).GetDataTable();
				fnName = created;
				return true;
			}
			catch (VSCommandException e)
			{
				return Failed(created, e.Message, showErrors);
			}
			catch (VSCreateDDLException e)
			{
				return Failed(created, e.Message, showErrors);
			}
		}

		/// <summary>
		/// Drops the temporary function made (if any) and tells why the rows can't be read; false.
		/// </summary>
		private bool Failed(string created, string message, bool showErrors)
		{
			dropTempFunction(created);
			if (showErrors)
				MessageBox.Show(this, message);
			else
				IBMVSDesigner.WriteOutput(message);
			return false;
		}

		/// <summary>
		/// Drops a temporary function (SCHEMA.NAME); one that is gone already is left so.
		/// </summary>
		public void dropTempFunction(string name)
		{
			if (vsConn == null || name == null)
				return;
			try
			{
				vsConn.CreateCommand("DROP FUNCTION " + name).ExecuteCommand();
			}
			catch (VSCommandException)
			{
			}
		}

		/// <summary>
		/// Drops the first count temporary functions of a list, and takes them off it.
		/// </summary>
		public void dropTempFunction(string[] names, int count)
		{
			for (int i = 0; i < count && i < names.Length; i++)
			{
				dropTempFunction(names[i]);
				names[i] = null;
			}
		}

		/// <summary>
		/// Shows no rows.
		/// </summary>
		public void clearTheWidget()
		{
			gridSampleData.DataSource = new DataTable();
		}
	}
}
