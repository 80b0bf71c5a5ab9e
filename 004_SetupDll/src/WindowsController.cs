/*
 * Restarts or shuts down Windows through user32 ExitWindowsEx, as Setup does after an install that
 * needs a reboot and that the user confirmed.
 */
using System;
using System.Runtime.InteropServices;

namespace SetupDll
{
    public enum RestartOptions
    {
        LogOff = 0,
        PowerOff = 8,
        Reboot = 2,
        ShutDown = 1
    }

    public static class WindowsController
    {
        private const int EWX_FORCE = 4;

        [DllImport("user32.dll", SetLastError = true)]
        private static extern bool ExitWindowsEx(int uFlags, int dwReason);

        public static void ExitWindows(RestartOptions how, bool force)
        {
            ExitWindowsEx((int)how | (force ? EWX_FORCE : 0), 0);
        }
    }
}
