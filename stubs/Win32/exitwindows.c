/*
 * Stands in for the Windows user32.dll function ExitWindowsEx, which Setup calls to restart the
 * computer after an install that needs it: asks the system to restart or shut down.
 */
#include <stdlib.h>
#include <unistd.h>

#define EWX_SHUTDOWN 0x1
#define EWX_REBOOT 0x2
#define EWX_POWEROFF 0x8

int ExitWindowsEx(unsigned int flags, unsigned int reason)
{
    sync();
    if (flags & EWX_REBOOT)
        return system("shutdown -r now") == 0;
    if (flags & (EWX_SHUTDOWN | EWX_POWEROFF))
        return system("shutdown -h now") == 0;
    return 0;
}
