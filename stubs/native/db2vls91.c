/* Stand-in for the DB2 console's native library db2vls91.dll, whose colouring of the console
 * editor cannot be had here. It keeps the colour index asked for and colours nothing, so that
 * the console's calls succeed. Built by Stubs.csproj as libdb2vls91.so, which Mono finds for
 * DllImport("db2vls91.dll"). */
static int default_color = 0;

void CmdConsoleSetDefaultColor(int color)
{
	default_color = color;
}
