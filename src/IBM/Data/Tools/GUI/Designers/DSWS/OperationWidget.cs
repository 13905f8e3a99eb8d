namespace IBM.Data.Tools.GUI.Designers.DSWS
{
	/// <summary>
	/// The widget of one operation of a data web service (select, insert, update or delete), as
	/// DSWSAllOperationsWidget lays four of them out.
	/// </summary>
	public class OperationWidget : IBMVSWidgetManager
	{
	}
}
