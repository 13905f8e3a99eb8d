/*
 * Declares two plain numbered enums and a P/Invoke binding to a native DLL function that takes an
 * int console default color.
 */
using System.Runtime.InteropServices;
namespace LandaNex
{
    public enum ColorIndex
    { Zero=0, One, Two, Three }

    public enum StatusLevel
    { Zero=0, One, Two, Three, Four }

    static class Db2ConsoleNative
    {
        private const string DLL = "db2vls91.dll";
        [DllImport(DLL)]
        public static extern void CmdConsoleSetDefaultColor(int iColor);
    };
}
