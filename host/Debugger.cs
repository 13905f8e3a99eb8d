// A plain stand-in for the IDE's debugger (IVsDebugger) and its debug environment: the host has no
// debug engine. It records each launch (LaunchDebugTargets) and says so in the output pane, then
// holds a debug session (Run mode, debug state DebugMode) until Debug > Stop Debugging ends it
// (Design mode, state Zombie), telling the designers that advised its events of each change.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

using Microsoft.VisualStudio.OLE.Interop;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio.TextManager.Interop;

using IBM.Data.Tools.Debugger;
using IBM.Data.Tools.Provider.Package.Common;

namespace DesignerHost
{
	public class Debugger : IVsDebugger, IDebugEnvironment
	{
		private const int S_OK = 0;
		private const int E_NOTIMPL = unchecked((int)0x80004001);

		private DBGMODE mode = DBGMODE.DBGMODE_Design;
		private DebugState state = DebugState.eDebugStateDesignMode;
		private Dictionary<uint, IVsDebuggerEvents> debuggerSinks = new Dictionary<uint, IVsDebuggerEvents>();
		private List<IDebugEnvironmentEvents> environmentSinks = new List<IDebugEnvironmentEvents>();
		private uint lastCookie = 0;

		/// <summary>
		/// The targets launched so far (the routine, its specific name), in order.
		/// </summary>
		public List<string> Launches = new List<string>();

		public bool Running
		{
			get { return mode != DBGMODE.DBGMODE_Design; }
		}

		public int LaunchDebugTargets(uint cTargets, IntPtr rgDebugTargetInfo)
		{
			int size = Marshal.SizeOf(typeof(VsDebugTargetInfo));
			for (int i = 0; i < cTargets; i++)
			{
				IntPtr target = new IntPtr(rgDebugTargetInfo.ToInt64() + i * size);
				string routine = Field(target, "bstrExe");
				string specificName = Field(target, "bstrArg");
				Launches.Add(routine + " " + specificName);
				VSServiceProvider.OutputManagerInst.AddMessage("Debugger: step into " + routine + " (specific name " + specificName + ")");
			}
			Change(DBGMODE.DBGMODE_Run, DebugState.eDebugStateDebugMode);
			return S_OK;
		}

		/// <summary>
		/// A string field of a launch's VsDebugTargetInfo (a BSTR; read one by one, as Mono
		/// reads no structure of BSTRs back).
		/// </summary>
		private static string Field(IntPtr target, string name)
		{
			IntPtr text = Marshal.ReadIntPtr(new IntPtr(target.ToInt64() + Marshal.OffsetOf(typeof(VsDebugTargetInfo), name).ToInt64()));
			return text == IntPtr.Zero ? "" : Marshal.PtrToStringBSTR(text);
		}

		/// <summary>
		/// Ends the debug session.
		/// </summary>
		public void Stop()
		{
			if (!Running)
				return;
			VSServiceProvider.OutputManagerInst.AddMessage("Debugger: the session ended (the host has no SQL debug engine).");
			Change(DBGMODE.DBGMODE_Design, DebugState.eDebugStateZombie);
		}

		private void Change(DBGMODE newMode, DebugState newState)
		{
			mode = newMode;
			state = newState;
			foreach (IVsDebuggerEvents sink in new List<IVsDebuggerEvents>(debuggerSinks.Values))
				sink.OnModeChange(newMode);
			foreach (IDebugEnvironmentEvents sink in new List<IDebugEnvironmentEvents>(environmentSinks))
				sink.DebugModeChanged(newState);
		}

		public int GetMode(DBGMODE[] pdbgmode)
		{
			pdbgmode[0] = mode;
			return S_OK;
		}

		public int AdviseDebuggerEvents(IVsDebuggerEvents pSink, out uint pdwCookie)
		{
			pdwCookie = ++lastCookie;
			debuggerSinks[pdwCookie] = pSink;
			return S_OK;
		}

		public int UnadviseDebuggerEvents(uint dwCookie)
		{
			debuggerSinks.Remove(dwCookie);
			return S_OK;
		}

		#region IDebugEnvironment
		public void AdviseDebugEnvironmentEvents(IDebugEnvironmentEvents sink)
		{
			environmentSinks.Add(sink);
		}

		public void UnadviseDebugEnvironmentEvents(IDebugEnvironmentEvents sink)
		{
			environmentSinks.Remove(sink);
		}

		public void GetDebugState(out DebugState debugState)
		{
			debugState = state;
		}
		#endregion

		#region What the stand-in does not have
		public int AdviseDebugEventCallback(object punkDebuggerEvents) { return E_NOTIMPL; }
		public int UnadviseDebugEventCallback(object punkDebuggerEvents) { return E_NOTIMPL; }
		public int AllowEditsWhileDebugging(ref Guid guidLanguageService) { return E_NOTIMPL; }
		public int ExecCmdForTextPos(VsTextPos[] pTextPos, ref Guid pguidCmdGroup, uint nCmdID, uint nCmdexecopt, IntPtr pvaIn, IntPtr pvaOut) { return E_NOTIMPL; }
		public int GetDataTipValue(IVsTextLines pTextBuf, TextSpan[] pTS, string pszExpression, out string pbstrValue) { pbstrValue = null; return E_NOTIMPL; }
		public int GetENCUpdate(out object ppUpdate) { ppUpdate = null; return E_NOTIMPL; }
		public int InsertBreakpointByName(ref Guid guidLanguage, string pszCodeLocationText) { return E_NOTIMPL; }
		public int IsBreakpointOnName(ref Guid guidLanguage, string pszCodeLocationText, out int pfIsBreakpoint) { pfIsBreakpoint = 0; return E_NOTIMPL; }
		public int ParseFileRedirection(string pszArgs, out string pbstrArgsProcessed, out IntPtr phStdInput, out IntPtr phStdOutput, out IntPtr phStdError)
		{
			pbstrArgsProcessed = pszArgs;
			phStdInput = phStdOutput = phStdError = IntPtr.Zero;
			return E_NOTIMPL;
		}
		public int QueryStatusForTextPos(VsTextPos[] pTextPos, ref Guid pguidCmdGroup, uint cCmds, OLECMD[] prgCmds, IntPtr pCmdText) { return E_NOTIMPL; }
		public int RemoveBreakpointsByName(ref Guid guidLanguage, string pszCodeLocationText) { return E_NOTIMPL; }
		public int ToggleBreakpointByName(ref Guid guidLanguage, string pszCodeLocationText) { return E_NOTIMPL; }
		#endregion
	}
}
