using IBM.Data.Tools.Utilities.Common;

namespace IBM.Data.Tools.Widgets
{
	/// <summary>
	/// The identification of a view: name, schema and comment (a view has no table space).
	/// </summary>
	public class ViewObjectHeaderName : ObjectNameWidget
	{
		public ViewObjectHeaderName()
		{
			TitleCaption = CNLS.loadString("OBJNAME_WGT_VIEW_SECTION_TITLE");
			ShowTableSpace(false);
		}
	}
}
