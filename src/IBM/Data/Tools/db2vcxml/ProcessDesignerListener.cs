namespace IBM.Data.Tools.db2vcxml
{
	/// <summary>
	/// Listens for a viewer's request to process what it designed (the web service viewer's
	/// settings).
	/// </summary>
	public interface ProcessDesignerListener
	{
		void ProcessDesigner(object sender, ProcessDesignerEventArgs e);
	}
}
