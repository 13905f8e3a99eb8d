namespace IBM.Data.Tools.IBMObjects
{
	/// <summary>
	/// The analyzer of the SQL of a designer's editor (DB2SQLParserAnalyzer).
	/// </summary>
	public interface ISqlAnalyzer
	{
	}
}
