namespace IBM.Data.Tools.Provider.Common
{
	/// <summary>
	/// What a database server may or may not offer the designers.
	/// </summary>
	public enum ProviderFeature
	{
		// Tables can be column-organised (DB2 BLU): their keys may have nullable columns, and a
		// foreign key onto one may only cascade deletes.
		ColumnOrganisedTable,
		DelimitedIdentifiers,
		Feature_GetCatalogGroups,
		Feature_SetUsers,
		// Privileges on objects can be granted and revoked from the designers.
		FeaturePrivileges,
		// A foreign key has an ON UPDATE rule besides its ON DELETE rule.
		ForeignKAction,
		// Objects are deployed with scripts that can drop and make them again (so the order of
		// a table's triggers can be changed).
		Has_Scripting,
		// The table designer's fields: a table and its columns have comments; the schema of a
		// table is its owner, its storage a dbspace or a node group (Informix's), not a table
		// space.
		IDSDesigner_Table_BasicSection_CommentSupport,
		IDSDesigner_Table_BasicSection_OwnerSupport,
		IDSDesigner_Table_ColumnsGrid_CommentSupport,
		IDSDesigner_Table_PropertiesGrid_DBSpaceSupport,
		IDSDesigner_Table_PropertiesGrid_NodeGroupsSupport,
		// An index can name an operator class and an access method (Informix's BTS text
		// search) and an extent size.
		OperatorOnIndexTableDef,
		Privileges,
		SchemaQualifierV81,
		// A query's rows can be limited with SELECT FIRST n (Informix's; DB2 has FETCH FIRST n
		// ROWS ONLY).
		SelectFirst,
		ShowViews,
		// The server keeps Unicode data: the data view writes rows with its own statements.
		UNICODE,
		ViewAuthorization,
		// Routines: procedures are found by a path of schemas, with generated names (not DB2's);
		// routine privileges; specific names with versions (z/OS); global variables; debugging;
		// the program language and native or external type of a procedure (z/OS); source ids of
		// a body, large objects before version 8, REFERENCING clauses (Informix); WLM
		// environments; SQL procedures built from source; procedures at all.
		eProvideProcPathSchema,
		eRoutineAuthorization,
		eProcSpecificNameAvailable,
		eGlobalVariables,
		StoredProcedure_Debug,
		StoredProcedure_ProgramLanguageMaintenance,
		StoredProcedure_SourceIDs,
		FeatureCLOBPre8,
		FeatureReferencingClause,
		FeatureFunctios_WLM,
		FeatureFunctionsBuildingSQLStoredProcedure,
		Stored_Procedures,
		// Routines can be run from their designer; modules hold routines (DB2 9.7); routines
		// can be obfuscated (wrapped); DB2 for z/OS 10 (CREATE PROCEDURE of z/OS 17).
		RoutineExecution,
		Modules,
		OBFUSCATED_ROUTINES,
		CREATE_PROCEDURE_ZOS17
	}
}
