namespace IBM.Data.Tools.Debugger
{
	/// <summary>
	/// A designer whose editor the IDE's debugger can set breakpoints in.
	/// </summary>
	public interface ISupportBreakpoints
	{
		bool SupportsCustomValidation();

		bool SupportsNamedVariableBreakpoints();

		bool ValidateBreakpointLocation(object pvsTextBuffer, int nCurStartLine, int nCurStartCol,
			ref int nNewStartLine, ref int nNewEndLine, ref int nNewStartCol, ref int nNewEndCol);
	}
}
