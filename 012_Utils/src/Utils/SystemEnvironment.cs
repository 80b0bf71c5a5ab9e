/*
 * Tells which Windows version and processor family the program runs on. Windows NT 5.x is XP,
 * Windows NT 6.x or later is Vista; any other platform (such as Unix under Mono) is Unsupported.
 */
using System;

namespace Torrora.Application.Utilities
{
    public sealed class SystemEnvironment
    {
        private static readonly SystemEnvironment _instance = new SystemEnvironment();

        private SystemEnvironment()
        {
        }

        public static SystemEnvironment Instance
        {
            get { return _instance; }
        }

        public OperatingSystem OsVersion
        {
            get { return GetOsVersion(); }
        }

        public OperatingSystem GetOsVersion()
        {
            System.OperatingSystem os = Environment.OSVersion;
            if (os.Platform != PlatformID.Win32NT)
                return OperatingSystem.Unsupported;
            if (os.Version.Major == 5)
                return OperatingSystem.XP;
            if (os.Version.Major >= 6)
                return OperatingSystem.Vista;
            return OperatingSystem.Unsupported;
        }

        /// <summary>
        /// The architecture of the machine rather than of this process, so a 32-bit process on a
        /// 64-bit Windows reports X64.
        /// </summary>
        public CpuArchitecture GetArchitecture()
        {
            string arch = Environment.GetEnvironmentVariable("PROCESSOR_ARCHITEW6432")
                          ?? Environment.GetEnvironmentVariable("PROCESSOR_ARCHITECTURE");
            if (String.Equals(arch, "IA64", StringComparison.OrdinalIgnoreCase))
                return CpuArchitecture.Itanium;
            if (String.Equals(arch, "AMD64", StringComparison.OrdinalIgnoreCase) || Environment.Is64BitOperatingSystem)
                return CpuArchitecture.X64;
            return CpuArchitecture.X86;
        }
    }
}
