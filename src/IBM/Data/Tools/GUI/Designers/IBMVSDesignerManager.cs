using System;
using System.Collections;
using System.Reflection;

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
			designer.Setup(input, userData, DataConnection, connectionXml, IBMVSCodeGenerator.CodeGeneratorMode.Create);
			openDesigners[Key(factory.FactoryID, key)] = designer;
			if (ShowDesigner != null)
				ShowDesigner(designer, caption == null || caption.Length == 0 ? key : caption);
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
