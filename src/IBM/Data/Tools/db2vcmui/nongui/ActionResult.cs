namespace IBM.Data.Tools.db2vcmui.nongui
{
	/// <summary>
	/// A data type as the procedure script generator gives it to a parameter (ColumnEntry.SetDataTypeDescriptor): its
	/// name as DB2 writes it (CHAR for o, the SQLSTATE; INTEGER for b, the SQLCODE). ag is no type
	/// at all (one not known yet).
	/// </summary>
	public class ActionResult
	{
		public static readonly ActionResult SqlStateType = new ActionResult("CHAR");
		public static readonly ActionResult SqlCodeType = new ActionResult("INTEGER");
		public static readonly ActionResult Unknown = new ActionResult("");

		private string typeName;

		public ActionResult(string typeName)
		{
			this.typeName = typeName == null ? "" : typeName.Trim().ToUpperInvariant();
		}

		/// <summary>
		/// A descriptor of the same type.
		/// </summary>
		public static ActionResult Copy(ActionResult type)
		{
			return new ActionResult(type == null ? "" : type.typeName);
		}

		public override string ToString()
		{
			return typeName;
		}
	}
}
