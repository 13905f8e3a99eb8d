using System.ComponentModel;
using System.Xml;

using IBM.Data.Tools.db2vcmui.nongui.utilities;

namespace IBM.Data.Tools.Widgets
{
	/// <summary>
	/// The z/OS options of a procedure in a property grid: its build options (read-only unless the
	/// procedure is external: PropertyCommands) and run options, kept in an Os390SetUp.
	/// </summary>
	public class OS390SPOptionProperties : GlobalizedClassAttribute
	{
		private Os390SetUp setup = new Os390SetUp();
		private PropertyCommandCollection commands = new PropertyCommandCollection();

		[Browsable(false)]
		public Os390SetUp OS390SetupObject
		{
			get { return setup; }
		}

		[Browsable(false)]
		public PropertyCommandCollection PropertyCommands
		{
			get { return commands; }
		}

		[DisplayName("OS390_WLMENV_OPTION")]
		public string WlmEnvironment
		{
			get { return setup.WlmEnvironment(); }
			set { setup.WlmEnvironment(value); }
		}

		[DisplayName("OS390_COLLID")]
		public string Collid
		{
			get { return setup.CollectionId(); }
			set { setup.CollectionId(value); }
		}

		[DisplayName("OS390_EXTERNAL_NAME")]
		public string ExternalName
		{
			get { return setup.ExternalName(); }
			set { setup.ExternalName(value); }
		}

		[DisplayName("OS390_RUNTIME_OPTIONS")]
		public string RuntimeOptions
		{
			get { return setup.RunOptions(); }
			set { setup.RunOptions(value); }
		}

		[DisplayName("OS390_STAY_RESIDENT")]
		public bool StayResident
		{
			get { return setup.StayResident(); }
			set { setup.StayResident(value); }
		}

		/// <summary>
		/// One command a build option, all of them read-only.
		/// </summary>
		public void AddPropertyCommands()
		{
			foreach (string option in new string[] { "BindOptions", "BuildOwner", "BuildUtility", "CompileOptions", "LinkOptions", "PreCompileOptions",
				"PreLinkOptions", "RuntimeOptions", "ExternalUtility", "StayResident", "Collid", "ExternalName" })
				commands.Add(new PropertyCommand(option, true, true));
		}

		/// <summary>
		/// Takes the options of an OS390OPTIONS element.
		/// </summary>
		public void InitializeTheProperties(XmlNode options)
		{
			setup.CollectionId(IdentifierFormatter.NodeValue(options, "COLLECTION_ID"));
			setup.ExternalName(IdentifierFormatter.NodeValue(options, "EXTERNAL_NAME"));
			setup.RunOptions(IdentifierFormatter.NodeValue(options, "RUNTIMEOPTIONS"));
			setup.WlmEnvironment(IdentifierFormatter.NodeValue(options, "WLM_ENVIRONMENT"));
			setup.StayResident(bool.Parse(IdentifierFormatter.FlagNodeValue(options, "STAY_RESIDENT")));
		}

		protected override bool IsPropertyReadOnly(string propertyName)
		{
			return commands.Contains(propertyName) && commands[propertyName].ReadOnly;
		}
	}
}
