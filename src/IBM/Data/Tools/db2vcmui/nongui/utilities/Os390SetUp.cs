/*
 * Holds the z/OS creation options of one procedure as plain fields behind getter and setter
 * overload pairs, and writes them out through WriteXml as an OS390OPTIONS element. Each option
 * starts at its field initializer's default and changes only through its setter, and no setter
 * checks or trims its value. The build options have setters only, so WriteXml is the one place
 * they are read back, and only when its withBuild flag is set. The type, ASU time limit and data
 * access are read through their getters and are not written into the XML.
 */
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
		/// <summary>
		/// The two type names are whatever CNLS.loadString returns for these keys, read once when
		/// the class is first used. The default of procedureType below relies on ExternalType being
		/// set first, which static initialization before any instance is made ensures.
		/// </summary>
		public static readonly string NativeType = CNLS.loadString("OS390_NATIVE");
		public static readonly string ExternalType = CNLS.loadString("OS390_EXTERNAL");
		/// <summary>
		/// The three data access values are the literal clause text.
		/// </summary>
		public static readonly string ModifiesSqlData = "MODIFIES SQL DATA";
		public static readonly string ReadsSqlData = "READS SQL DATA";
		public static readonly string ContainsSql = "CONTAINS SQL";
		// The security a procedure has unless one is given.
		public static readonly string DefaultSecurity = "DB2";

		/// <summary>
		/// A new instance is external, with ASU time 0, empty names and options, MODIFIES SQL DATA,
		/// DB2 security and not resident.
		/// </summary>
		private string procedureType = ExternalType;
		private int asuTimeLimit = 0;
		private string wlmEnvironment = "";
		private string dataAccess = ModifiesSqlData;
		private string collectionId = "";
		private string security = DefaultSecurity;
		private string runOptions = "";
		private string externalName = "";
		private bool stayResident = false;
		private string bindOptions = "", buildOwner = "", compileOptions = "", linkOptions = "", precompileOptions = "",
			prelinkOptions = "", buildUtility = "";

		#region Options
		public string ProcedureType()
		{
			return procedureType;
		}

		public string GetProcedureType()
		{
			return ProcedureType();
		}

		public void ProcedureType(string type)
		{
			procedureType = type;
		}

		public int AsuTimeLimit()
		{
			return asuTimeLimit;
		}

		/// <summary>
		/// There is no range check, so any int, a negative one included, is kept as given.
		/// </summary>
		public void AsuTimeLimit(int limit)
		{
			asuTimeLimit = limit;
		}

		public string WlmEnvironment()
		{
			return wlmEnvironment;
		}

		public void WlmEnvironment(string environment)
		{
			wlmEnvironment = environment;
		}

		public string DataAccess()
		{
			return dataAccess;
		}

		public void DataAccess(string access)
		{
			dataAccess = access;
		}

		public string CollectionId()
		{
			return collectionId;
		}

		public void CollectionId(string id)
		{
			collectionId = id;
		}

		public string Security()
		{
			return security;
		}

		public void Security(string externalSecurity)
		{
			security = externalSecurity;
		}

		public string RunOptions()
		{
			return runOptions;
		}

		public void RunOptions(string options)
		{
			runOptions = options;
		}

		public string ExternalName()
		{
			return externalName;
		}

		public void ExternalName(string name)
		{
			externalName = name;
		}

		public bool StayResident()
		{
			return stayResident;
		}

		/// <summary>
		/// WriteXml writes this flag as "True" or "False" (bool.ToString).
		/// IdentifierFormatter.FlagNodeValue reads it back in that form and gives "False" when the
		/// element is missing.
		/// </summary>
		public void StayResident(bool resident)
		{
			stayResident = resident;
		}
		#endregion

		#region Build options
		public void BindOptions(string options)
		{
			bindOptions = options;
		}

		public void BuildOwner(string owner)
		{
			buildOwner = owner;
		}

		public void CompileOptions(string options)
		{
			compileOptions = options;
		}

		public void LinkOptions(string options)
		{
			linkOptions = options;
		}

		public void PrecompileOptions(string options)
		{
			precompileOptions = options;
		}

		public void PrelinkOptions(string options)
		{
			prelinkOptions = options;
		}

		public void BuildUtility(string utility)
		{
			buildUtility = utility;
		}
		#endregion

		/// <summary>
		/// Writes the options as an OS390OPTIONS element (the elements that
		/// StoredProcedureDesigner.LoadOs390Options reads), with the build options where withBuild.
		/// </summary>
		public void WriteXml(XmlTextWriter writer, bool withBuild)
		{
			// The caller owns the writer and its position. This writes one complete element from
			// start to end, so it can sit among sibling elements.
			writer.WriteStartElement("OS390OPTIONS");
			if (withBuild)
			{
				// When withBuild is false the build elements are left out entirely rather than
				// written empty, so a reader must treat them as optional.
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
			// STAY_RESIDENT is the only element not copied from a string field.
			writer.WriteElementString("STAY_RESIDENT", stayResident.ToString());
			writer.WriteElementString("WLM_ENVIRONMENT", wlmEnvironment);
			writer.WriteEndElement();
		}
	}
}
