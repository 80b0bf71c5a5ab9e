/*
 * Facts about the user the program runs as.
 */
using System.Security.Principal;

namespace Torrora.Application.Utilities
{
    public static class SystemUser
    {
        /// <summary>
        /// True when the current Windows user is in the local Administrators role.
        /// </summary>
        public static bool HasAdminAccess
        {
            get
            {
                using (WindowsIdentity identity = WindowsIdentity.GetCurrent())
                {
                    return new WindowsPrincipal(identity).IsInRole(WindowsBuiltInRole.Administrator);
                }
            }
        }
    }
}
