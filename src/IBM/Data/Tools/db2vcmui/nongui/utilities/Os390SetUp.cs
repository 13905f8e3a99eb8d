using System.Xml;

using IBM.Data.Tools.Utilities.Common;

namespace IBM.Data.Tools.db2vcmui.nongui.utilities
{
	/// <summary>
	/// The z/OS options of a procedure: its type (aa native SQL, ab external), ASU time limit, WLM
	/// environment, SQL data access (ac, ad, ae), COLLID, security, run options, external name,
	/// STAY RESIDENT, and the build options of an external one.
	/// </summary>
	public class Os390SetUp
	{
		public static readonly string aa = CNLS.loadString("OS390_NATIVE");
		public static readonly string ab = CNLS.loadString("OS390_EXTERNAL");
		public static readonly string ac = "MODIFIES SQL DATA";
		public static readonly string ad = "READS SQL DATA";
		public static readonly string ae = "CONTAINS SQL";
		// The security a procedure has unless one is given.
		public static readonly string DefaultSecurity = "DB2";

		private string procedureType = ab;
		private int asuTimeLimit = 0;
		private string wlmEnvironment = "";
		private string dataAccess = ac;
		private string collectionId = "";
		private string security = DefaultSecurity;
		private string runOptions = "";
		private string externalName = "";
		private bool stayResident = false;
		private string bindOptions = "", buildOwner = "", compileOptions = "", linkOptions = "", precompileOptions = "",
			prelinkOptions = "", buildUtility = "";

		#region Options
		public string m()
		{
			return procedureType;
		}

		public string GetProcedureType()
		{
			return m();
		}

		public void h(string type)
		{
			procedureType = type;
		}

		public int AsuTimeLimit()
		{
			return asuTimeLimit;
		}

		public void a(int limit)
		{
			asuTimeLimit = limit;
		}

		public string e()
		{
			return wlmEnvironment;
		}

		public void d(string environment)
		{
			wlmEnvironment = environment;
		}

		public string i()
		{
			return dataAccess;
		}

		public void l(string access)
		{
			dataAccess = access;
		}

		public string n()
		{
			return collectionId;
		}

		public void a(string id)
		{
			collectionId = id;
		}

		public string o()
		{
			return security;
		}

		public void n(string externalSecurity)
		{
			security = externalSecurity;
		}

		public string f()
		{
			return runOptions;
		}

		public void i(string options)
		{
			runOptions = options;
		}

		public string p()
		{
			return externalName;
		}

		public void k(string name)
		{
			externalName = name;
		}

		public bool a()
		{
			return stayResident;
		}

		public void b(bool resident)
		{
			stayResident = resident;
		}
		#endregion

		#region Build options
		public void m(string options)
		{
			bindOptions = options;
		}

		public void g(string owner)
		{
			buildOwner = owner;
		}

		public void b(string options)
		{
			compileOptions = options;
		}

		public void e(string options)
		{
			linkOptions = options;
		}

		public void o(string options)
		{
			precompileOptions = options;
		}

		public void c(string options)
		{
			prelinkOptions = options;
		}

		public void j(string utility)
		{
			buildUtility = utility;
		}
		#endregion

		/// <summary>
		/// Writes the options as an OS390OPTIONS element (the elements that
		/// StoredProcedureDesigner.LoadOs390Options reads), with the build options where withBuild.
		/// </summary>
		public void b(XmlTextWriter writer, bool withBuild)
		{
			writer.WriteStartElement("OS390OPTIONS");
			if (withBuild)
			{
				writer.WriteElementString("BIND_OPTIONS", bindOptions);
				writer.WriteElementString("BUILD_OWNER", buildOwner);
				writer.WriteElementString("COMPILE_OPTIONS", compileOptions);
				writer.WriteElementString("LINK_OPTIONS", linkOptions);
				writer.WriteElementString("PRECOMPILE_OPTIONS", precompileOptions);
				writer.WriteElementString("PRELINK_OPTIONS", prelinkOptions);
				writer.WriteElementString("SELECTED_BUILT_UTILITY", buildUtility);
			}
			writer.WriteElementString("COLLECTION_ID", collectionId);
			writer.WriteElementString("EXTERNAL_NAME", externalName);
			writer.WriteElementString("EXTERNAL_SECURITY", security);
			writer.WriteElementString("RUNTIMEOPTIONS", runOptions);
			writer.WriteElementString("STAY_RESIDENT", stayResident.ToString());
			writer.WriteElementString("WLM_ENVIRONMENT", wlmEnvironment);
			writer.WriteEndElement();
		}
	}
}
