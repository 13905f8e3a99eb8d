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
		// A foreign key has an ON UPDATE rule besides its ON DELETE rule.
		ForeignKAction,
		// Objects are deployed with scripts that can drop and make them again (so the order of
		// a table's triggers can be changed).
		Has_Scripting,
		Privileges,
		SchemaQualifierV81,
		ShowViews,
		ViewAuthorization
	}
}
