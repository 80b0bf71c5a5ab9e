/*
 * Stands in for the Windows user32.dll function ExitWindowsEx, which Setup calls to restart the
 * computer after an install that needs it. The stand-in never restarts or shuts down this machine:
 * it reports the request on standard error and answers FALSE (not done), as Windows does when the
 * caller lacks the shutdown privilege.
 */
#include <stdio.h>

int ExitWindowsEx(unsigned int flags, unsigned int reason)
{
    fprintf(stderr, "ExitWindowsEx(0x%x, 0x%x): restart/shutdown request refused by the stand-in\n", flags, reason);
    return 0;
}
