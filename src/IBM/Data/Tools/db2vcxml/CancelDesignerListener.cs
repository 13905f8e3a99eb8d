namespace IBM.Data.Tools.db2vcxml
{
	/// <summary>
	/// Listens for a viewer's request to close without processing what it designed.
	/// </summary>
	public interface CancelDesignerListener
	{
		void CancelDesigner(object sender, System.EventArgs e);
	}
}
