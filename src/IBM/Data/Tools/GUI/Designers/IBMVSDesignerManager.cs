using System;
using System.Collections;
using System.Data;
using System.Reflection;
using System.Text.RegularExpressions;

using IBM.Data.Tools.db2vcmui.nongui.utilities;
using IBM.Data.Tools.GUI.Designers.SQLView;
using IBM.Data.Tools.IBMObjects;
using IBM.Data.Tools.Provider.Common;

namespace IBM.Data.Tools.GUI.Designers
{
	/// <summary>
	/// Opens designers for the IDE: it finds the factory of a FactoryID among the factories of this
	/// assembly, makes the designer its factory names, sets it up and hands it to the IDE's document
	/// window. One designer is open for a factory and key at a time.
	/// </summary>
	public class IBMVSDesignerManager
	{
		public delegate void ShowDesignerHandler(IBMVSDesigner designer, string caption);

		/// <summary>
		/// The IDE's document window: shows a designer that was launched.
		/// </summary>
		public static ShowDesignerHandler ShowDesigner;

		/// <summary>
		/// The data connection selected in the IDE, given to the designers it launches.
		/// </summary>
		public static DataConn DataConnection;

		private static Hashtable openDesigners = new Hashtable();
		private static int newObjects = 0;

		/// <summary>
		/// The factory whose FactoryID, class name or full class name this is, or null.
		/// </summary>
		public static IBMVSDesignerFactory GetFactory(string factory)
		{
			foreach (Type type in typeof(IBMVSDesignerFactory).Assembly.GetTypes())
			{
				if (type.IsAbstract || !type.IsSubclassOf(typeof(IBMVSDesignerFactory)))
					continue;
				if (type.Name == factory || type.FullName == factory)
					return (IBMVSDesignerFactory)Activator.CreateInstance(type);
				IBMVSDesignerFactory instance = (IBMVSDesignerFactory)Activator.CreateInstance(type);
				if (String.Compare(instance.FactoryID, factory, true) == 0)
					return instance;
			}
			return null;
		}

		public static IBMVSDesigner FindDesigner(string factoryId, string key)
		{
			return openDesigners[Key(factoryId, key)] as IBMVSDesigner;
		}

		/// <summary>
		/// Makes, sets up and shows the designer of a factory for an input object; an open one for
		/// the same factory and key is brought to the front instead.
		/// </summary>
		public static IBMVSDesigner LaunchDesigner(string factoryId, string key, Core input, string caption, object[] userData, string connectionXml)
		{
			return Launch(factoryId, key, input, caption, userData, connectionXml, IBMVSCodeGenerator.CodeGeneratorMode.Create);
		}

		/// <summary>
		/// The IDE's open of a designer on the selected connection: on a new object of the
		/// designer's kind in the current schema, in Create mode (no name given), or on the existing object of that name
		/// (SCHEMA.NAME; unquoted parts in upper case, as DB2 reads them), read from the database,
		/// in Alter mode. A designer of no object kind opens with no input.
		/// </summary>
		public static IBMVSDesigner OpenDesigner(string factoryId, string objectName)
		{
			IBMVSDesignerFactory factory = GetFactory(factoryId);
			if (factory is SQLViewDesignerFactory)
			{
				ViewObject view = new ViewObject();
				view.Parent = DataConnection;
				object[] userData = new object[] { "VIEW" + (++newObjects), DataConnection.VsConnInst };
				if (objectName == null || objectName.Length == 0)
				{
					view.Schema = DataConnection.VsConnInst.CurrentSchema;
					return Launch(factoryId, (string)userData[0], view, "", userData, DataConnection.VsConnInst.GetXml(), IBMVSCodeGenerator.CodeGeneratorMode.Create);
				}
				string[] parts = SplitName(objectName);
				view.Schema = parts[0];
				view.Name = parts[1];
				view.Refresh();
				return Launch(factoryId, objectName, view, "", userData, DataConnection.VsConnInst.GetXml(), IBMVSCodeGenerator.CodeGeneratorMode.Alter);
			}
			if (factory is Table.TableDesignerFactory)
			{
				// The third value is the name a new table is given (the table designer's default).
				TableObject2 table = new TableObject2();
				table.Parent = DataConnection;
				object[] userData = new object[] { "TABLE" + (++newObjects), DataConnection.VsConnInst, null };
				if (objectName == null || objectName.Length == 0)
				{
					table.Schema = DataConnection.VsConnInst.CurrentSchema;
					userData[2] = IBM.Data.Tools.Utilities.Common.CNLS.loadString("DEFAULT_TABLE_NAME") + newObjects;
					return Launch(factoryId, (string)userData[0], table, "", userData, DataConnection.VsConnInst.GetXml(), IBMVSCodeGenerator.CodeGeneratorMode.Create);
				}
				string[] parts = SplitName(objectName);
				table.Schema = parts[0];
				table.Name = parts[1];
				table.Refresh();
				return Launch(factoryId, objectName, table, "", userData, DataConnection.VsConnInst.GetXml(), IBMVSCodeGenerator.CodeGeneratorMode.Alter);
			}
			if (factory is XMLSchema.XSRDesignerFactory)
			{
				// The XML schema designer's user data: [1] the connection; for a registered object [0]
				// the file of its primary document, [2] its name, [3] schema, [4] comment, [5]
				// "true" when it is enabled for decomposition, [7] its schema location. A new one is
				// registered in Source mode; a registered one opens read-only but for its comment.
				XSRObject xsr = new XSRObject();
				xsr.Parent = DataConnection;
				if (objectName == null || objectName.Length == 0)
					return Launch(factoryId, "XSR" + (++newObjects), xsr, "", new object[] { null, DataConnection.VsConnInst, null, null },
						DataConnection.VsConnInst.GetXml(), IBMVSCodeGenerator.CodeGeneratorMode.Source);
				string[] parts = SplitName(objectName);
				xsr.Schema = parts[0];
				xsr.Name = parts[1];
				xsr.Refresh();
				object[] userData = new object[] { xsr.FileName, DataConnection.VsConnInst, xsr.Name, xsr.Schema, xsr.Comment,
					xsr.Decomposition ? "true" : "false", null, xsr.SchemaLocation };
				return Launch(factoryId, objectName, xsr, "", userData, DataConnection.VsConnInst.GetXml(), IBMVSCodeGenerator.CodeGeneratorMode.Alter);
			}
			if (factory is AnnotatedXMLSchema.AnnotatedXSRDesignerFactory)
			{
				// The annotated XML schema designer's user data: [1] the connection, [3] the schema
				// its annotated schema is registered in unless the user gives another. Its input is
				// the XSR object that it registers.
				XSRObject xsr = new XSRObject();
				xsr.Parent = DataConnection;
				return Launch(factoryId, "AXSR" + (++newObjects), xsr, "", new object[] { null, DataConnection.VsConnInst, null, DataConnection.VsConnInst.CurrentSchema },
					DataConnection.VsConnInst.GetXml(), IBMVSCodeGenerator.CodeGeneratorMode.Create);
			}
			if (factory is DataView.DataViewDesignerFactory)
			{
				// The rows of a table as the IDE's explorer hands them over: rows, kind, schema, name,
				// the query, the connection's name and connection, the table's schema, no XML
				// schemas, and its columns' key and identity settings.
				string[] parts = SplitName(objectName);
				VSConnection connection = DataConnection.VsConnInst;
				VSCommand query = connection.CreateCommand("SELECT * FROM " + IdentifierFormatter.FormatQualifiedName(parts[0], parts[1], null));
				DataTable rows = query.GetDataTable();
				DataSet schema = new DataSet();
				schema.Tables.Add(rows.Clone());
				VSCommand columns = connection.CreateCommand("SELECT C.COLNAME, C.KEYSEQ, C.IDENTITY, I.START, I.INCREMENT FROM SYSCAT.COLUMNS C " +
					"LEFT JOIN SYSCAT.COLIDENTATTRIBUTES I ON I.TABSCHEMA = C.TABSCHEMA AND I.TABNAME = C.TABNAME AND I.COLNAME = C.COLNAME " +
					"WHERE C.TABSCHEMA = ? AND C.TABNAME = ? ORDER BY C.COLNO");
				for (int i = 0; i < 2; i++)
				{
					System.Data.Common.DbParameter part = connection.VsProviderInst.DbFactory.CreateParameter();
					part.Value = parts[i];
					columns.DbCommandInst.Parameters.Add(part);
				}
				object[] userData = new object[] { rows, "TABLE", parts[0], parts[1], query, DataConnection.Name, connection, schema, null, columns.GetDataTable() };
				return LaunchDesigner(factoryId, objectName, null, "", userData, connection.GetXml());
			}
			if (factory is DSWS.DSWSDesignerFactory)
			{
				// A data web service stored under that name opens in Alter mode; any other name is
				// a table, from which a new service of the table's name takes its operations.
				ServiceObject service = new ServiceObject();
				service.Parent = DataConnection;
				string wsdlUrl = objectName == null || objectName.Length == 0 ? null : StoredServiceWsdlUrl(objectName);
				if (wsdlUrl != null)
				{
					service.Name = objectName;
					return Launch(factoryId, objectName, service, "", new object[] { objectName, DataConnection.VsConnInst, objectName, wsdlUrl },
						DataConnection.VsConnInst.GetXml(), IBMVSCodeGenerator.CodeGeneratorMode.Alter);
				}
				object[] userData = new object[] { "WEBSERVICE" + (++newObjects), DataConnection.VsConnInst,
					IBM.Data.Tools.Utilities.Common.CNLS.loadString("DEFAULT_WEBSVCE_NAME") + newObjects, null, null, null, null, null };
				if (objectName != null && objectName.Length > 0)
				{
					// The user data the IDE's explorer gives for a table: the service's name, the
					// kind, schema and name of the object, a function's creator and kind.
					string[] parts = SplitName(objectName);
					userData = new object[] { objectName, DataConnection.VsConnInst, parts[1], "Table", parts[0], parts[1], null, null };
				}
				service.Name = (string)userData[2];
				return Launch(factoryId, (string)userData[0], service, "", userData, DataConnection.VsConnInst.GetXml(), IBMVSCodeGenerator.CodeGeneratorMode.Create);
			}
			if (factory is WebService.WSUDFDesignerFactory)
			{
				// A new web service function, in the current schema unless the user names another.
				WebServiceFunction function = new WebServiceFunction();
				function.Parent = DataConnection;
				object[] userData = new object[] { "WSFUNCTION" + (++newObjects), DataConnection.VsConnInst };
				return Launch(factoryId, (string)userData[0], function, "", userData, DataConnection.VsConnInst.GetXml(), IBMVSCodeGenerator.CodeGeneratorMode.Create);
			}
			if (factory is WebService.WSDesignerFactory)
			{
				// The viewer of the DADX and WSDL settings of the file of that name (see
				// WebServiceMainView.FromObject).
				Core file = new Core();
				file.Name = objectName;
				file.Parent = DataConnection;
				return Launch(factoryId, objectName, file, "", new object[] { objectName, DataConnection.VsConnInst, objectName },
					DataConnection.VsConnInst.GetXml(), IBMVSCodeGenerator.CodeGeneratorMode.Create);
			}
			if (factory is SP.SPDesignerFactory)
				return LaunchRoutine(factoryId, objectName, new RoutineObject(), "PROCEDURE", "P1: BEGIN\nEND P1");
			if (factory is Function.FunctionDesignerFactory)
			{
				// A new function's body is the sample query of a scalar function.
				return LaunchRoutine(factoryId, objectName, new FunctionObject(), SP.UdfDesigner.DefaultNamePrefix, Function.FunctionMainView.ScalarDefaultSource);
			}
			if (factory is OLEDB.OLEDBTableFunctionDesignerFactory)
			{
				// A new OLE DB table function in the current schema; the first value is the name it
				// is given.
				OLEDBFunction function = new OLEDBFunction();
				function.Parent = DataConnection;
				function.Schema = DataConnection.VsConnInst.CurrentSchema;
				object[] userData = new object[] { SP.UdfDesigner.DefaultNamePrefix + (++newObjects), DataConnection.VsConnInst };
				return Launch(factoryId, (string)userData[0], function, "", userData, DataConnection.VsConnInst.GetXml(), IBMVSCodeGenerator.CodeGeneratorMode.RAD);
			}
			return LaunchDesigner(factoryId, objectName, null, "", null, "");
		}

		/// <summary>
		/// The WSDL URL of the data web service stored under that name (SYSWS.DTWSPRJ95), or null
		/// when there is none.
		/// </summary>
		private static string StoredServiceWsdlUrl(string name)
		{
			System.Data.DataTable rows = new System.Data.DataTable();
			try
			{
				IBM.Data.Tools.Provider.Common.VSCommand command = DataConnection.VsConnInst.CreateCommand("SELECT SVCINFO FROM SYSWS.DTWSPRJ95 WHERE SVCNAME = ?");
				System.Data.IDbDataParameter nameParam = command.DbCommandInst.CreateParameter();
				nameParam.Value = name;
				command.DbCommandInst.Parameters.Add(nameParam);
				rows.Load(command.ExecuteReader().DbDataReaderInst);
			}
			catch (System.Data.Common.DbException)
			{
				// No service has been stored yet (there is no table of them).
				return null;
			}
			if (rows.Rows.Count == 0)
				return null;
			string file = System.IO.Path.GetTempFileName();
			System.IO.File.WriteAllBytes(file, (byte[])rows.Rows[0][0]);
			System.Data.DataSet stored = IBM.Data.Tools.db2vcmui.gui.DWSUtility.ReadBinary(file);
			System.IO.File.Delete(file);
			return stored.Tables["OPTIONS"].Rows[0]["wsdllocn"].ToString();
		}

		/// <summary>
		/// The designers' package, through which they reach the IDE's services.
		/// </summary>
		public static IBMDesFMPkg GetDesignerPackage()
		{
			return IBMDesFMPkg.Instance;
		}

		/// <summary>
		/// The schema (the connection's current schema where none is given) and name of a
		/// SCHEMA.NAME: a part in double quotes is taken as written, any other in upper case.
		/// </summary>
		private static string[] SplitName(string objectName)
		{
			string[] names = (string[])IBM.Data.Tools.db2vcmui.nongui.utilities.IdentifierFormatter.ParseQualifiedName(objectName).ToArray(typeof(string));
			if (names.Length == 1)
				return new string[] { DataConnection.VsConnInst.CurrentSchema, names[0] };
			return names;
		}

		/// <summary>
		/// Opens a routine's designer: on a new routine (the name prefix's, of that body) in the
		/// current schema, else on the routine SCHEMA.NAME read from the catalog. The third value
		/// of the user data is the name a new routine is given.
		/// </summary>
		private static IBMVSDesigner LaunchRoutine(string factoryId, string objectName, RoutineObject routine, string namePrefix, string body)
		{
			routine.Parent = DataConnection;
			object[] userData = new object[] { namePrefix + (++newObjects), DataConnection.VsConnInst, null };
			if (objectName == null || objectName.Length == 0)
			{
				routine.Schema = DataConnection.VsConnInst.CurrentSchema;
				routine.Body = body;
				userData[2] = userData[0];
				return Launch(factoryId, (string)userData[0], routine, "", userData, DataConnection.VsConnInst.GetXml(), IBMVSCodeGenerator.CodeGeneratorMode.Create);
			}
			string[] parts = SplitName(objectName);
			routine.Schema = parts[0];
			routine.Name = parts[1];
			routine.Refresh();
			return Launch(factoryId, objectName, routine, "", userData, DataConnection.VsConnInst.GetXml(), IBMVSCodeGenerator.CodeGeneratorMode.Alter);
		}

		private static IBMVSDesigner Launch(string factoryId, string key, Core input, string caption, object[] userData, string connectionXml, IBMVSCodeGenerator.CodeGeneratorMode mode)
		{
			IBMVSDesignerFactory factory = GetFactory(factoryId);
			if (factory == null)
				throw new ArgumentException("No designer factory " + factoryId);
			IBMVSDesigner designer = FindDesigner(factory.FactoryID, key);
			if (designer != null)
			{
				designer.Activate();
				return designer;
			}
			string assemblyPath, className;
			factory.GetDesignerInfo(out assemblyPath, out className);
			designer = (IBMVSDesigner)Activator.CreateInstance(Assembly.LoadFrom(assemblyPath).GetType(className, true));
			designer.Setup(input, userData, DataConnection, connectionXml, mode);
			openDesigners[Key(factory.FactoryID, key)] = designer;
			if (ShowDesigner != null)
				ShowDesigner(designer, caption == null || caption.Length == 0 ? key : caption);
			designer.Activate();
			return designer;
		}

		internal static void Forget(IBMVSDesigner designer)
		{
			foreach (DictionaryEntry entry in new Hashtable(openDesigners))
			{
				if (entry.Value == designer)
					openDesigners.Remove(entry.Key);
			}
		}

		private static string Key(string factoryId, string key)
		{
			return factoryId.ToUpperInvariant() + "|" + key;
		}
	}
}
