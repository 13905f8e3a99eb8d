namespace IBM.Data.Tools.Provider.Common
{
	/// <summary>
	/// What a database server may or may not offer the designers.
	/// </summary>
	public enum ProviderFeature
	{
		DelimitedIdentifiers,
		Privileges,
		SchemaQualifierV81,
		ShowViews,
		ViewAuthorization
	}
}
