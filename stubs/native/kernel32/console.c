/* Stand-in for the console functions of kernel32.dll that the main program's interactive command line
 * (008 CommandLineParser) calls. A process here keeps the standard streams it was started with, which
 * serve as its console: attaching succeeds when one of them is a terminal, a console is always there to
 * be had, and freeing it leaves the streams open. */
#include <unistd.h>

int AttachConsole(int dwProcessId) { return isatty(0) || isatty(1); }
int AllocConsole(void) { return 1; }
int FreeConsole(void) { return 1; }
