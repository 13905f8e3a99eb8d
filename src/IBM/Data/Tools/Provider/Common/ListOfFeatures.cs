using System.Collections;

namespace IBM.Data.Tools.Provider.Common
{
	/// <summary>
	/// The features of a connection's server. A DB2 for Linux, UNIX and Windows server ("UW")
	/// offers all but those of other platforms (ShowViews is Informix's).
	/// </summary>
	public class ListOfFeatures
	{
		private Hashtable features = new Hashtable();

		public ListOfFeatures(string platform)
		{
			foreach (ProviderFeature feature in System.Enum.GetValues(typeof(ProviderFeature)))
				features[feature] = SupportEnum.Supported;
			if (platform == "UW")
				features[ProviderFeature.ShowViews] = SupportEnum.NotSupported;
			// Operator classes and extent sizes of indexes are Informix's.
			if (platform != "IDS")
				features[ProviderFeature.OperatorOnIndexTableDef] = SupportEnum.NotSupported;
			// Owners, dbspaces and node groups of tables are Informix's (DB2 has schemas and
			// table spaces).
			if (platform != "IDS")
			{
				features[ProviderFeature.IDSDesigner_Table_BasicSection_OwnerSupport] = SupportEnum.NotSupported;
				features[ProviderFeature.IDSDesigner_Table_PropertiesGrid_DBSpaceSupport] = SupportEnum.NotSupported;
				features[ProviderFeature.IDSDesigner_Table_PropertiesGrid_NodeGroupsSupport] = SupportEnum.NotSupported;
			}
			// SELECT FIRST n is Informix's.
			if (platform != "IDS")
				features[ProviderFeature.SelectFirst] = SupportEnum.NotSupported;
			// Routines as DB2 for Linux, UNIX and Windows has them: not those of other platforms.
			if (platform == "UW")
			{
				foreach (ProviderFeature feature in new ProviderFeature[] { ProviderFeature.eProvideProcPathSchema, ProviderFeature.eProcSpecificNameAvailable,
					ProviderFeature.StoredProcedure_ProgramLanguageMaintenance, ProviderFeature.StoredProcedure_SourceIDs, ProviderFeature.FeatureCLOBPre8,
					ProviderFeature.FeatureReferencingClause, ProviderFeature.FeatureFunctionsBuildingSQLStoredProcedure })
					features[feature] = SupportEnum.NotSupported;
			}
			// The database stand-in (PostgreSQL) has no column-organised tables.
			features[ProviderFeature.ColumnOrganisedTable] = SupportEnum.NotSupported;
		}

		public bool IsFeatureSupported(ProviderFeature feature)
		{
			return (SupportEnum)features[feature] == SupportEnum.Supported;
		}

		public void SetFeature(ProviderFeature feature, SupportEnum support)
		{
			features[feature] = support;
		}
	}
}
