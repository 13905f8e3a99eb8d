using System;
using System.Collections;
using System.Reflection;
using System.Text.RegularExpressions;

using IBM.Data.Tools.GUI.Designers.SQLView;
using IBM.Data.Tools.IBMObjects;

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
			if (factory is SP.SPDesignerFactory)
			{
				// The third value is the name a new procedure is given.
				RoutineObject procedure = new RoutineObject();
				procedure.Parent = DataConnection;
				object[] userData = new object[] { "PROCEDURE" + (++newObjects), DataConnection.VsConnInst, null };
				if (objectName == null || objectName.Length == 0)
				{
					procedure.Schema = DataConnection.VsConnInst.CurrentSchema;
					procedure.Body = "P1: BEGIN\nEND P1";
					userData[2] = userData[0];
					return Launch(factoryId, (string)userData[0], procedure, "", userData, DataConnection.VsConnInst.GetXml(), IBMVSCodeGenerator.CodeGeneratorMode.Create);
				}
				string[] parts = SplitName(objectName);
				procedure.Schema = parts[0];
				procedure.Name = parts[1];
				procedure.Refresh();
				return Launch(factoryId, objectName, procedure, "", userData, DataConnection.VsConnInst.GetXml(), IBMVSCodeGenerator.CodeGeneratorMode.Alter);
			}
			return LaunchDesigner(factoryId, objectName, null, "", null, "");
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
			MatchCollection parts = Regex.Matches(objectName, "\"((?:[^\"]|\"\")*)\"|([^.]+)");
			string[] names = new string[parts.Count];
			for (int i = 0; i < parts.Count; i++)
				names[i] = parts[i].Groups[1].Success ? parts[i].Groups[1].Value.Replace("\"\"", "\"") : parts[i].Groups[2].Value.Trim().ToUpperInvariant();
			if (names.Length == 1)
				return new string[] { DataConnection.VsConnInst.CurrentSchema, names[0] };
			return names;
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
