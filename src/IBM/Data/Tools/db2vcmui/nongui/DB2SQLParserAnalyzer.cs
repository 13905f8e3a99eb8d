namespace IBM.Data.Tools.db2vcmui.nongui
{
	/// <summary>
	/// The analyzer of the SQL typed in the designers' editors, for the database of a connection
	/// (the provider connection's GetXml).
	/// </summary>
	public class DB2SQLParserAnalyzer : IBM.Data.Tools.IBMObjects.ISqlAnalyzer
	{
		private string connectionXml;

		public DB2SQLParserAnalyzer(string connectionXml)
		{
			this.connectionXml = connectionXml;
		}
	}
}
