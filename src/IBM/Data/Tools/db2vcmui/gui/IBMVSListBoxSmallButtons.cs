namespace IBM.Data.Tools.db2vcmui.gui
{
	/// <summary>
	/// The list with Add, Remove, Up and Down buttons (IBMVSNetListBox) as the parameter
	/// definition widget lays it out.
	/// </summary>
	public class IBMVSListBoxSmallButtons : IBMVSNetListBox
	{
	}
}
