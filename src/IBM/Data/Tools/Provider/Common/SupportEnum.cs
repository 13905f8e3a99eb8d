/*
 * Two values that ListOfFeatures stores per feature and tests.
 */
namespace IBM.Data.Tools.Provider.Common
{
	public enum SupportEnum
	{
		/// <summary>
		/// IsFeatureSupported returns true only for this value.
		/// </summary>
		Supported,
		NotSupported
	}
}
