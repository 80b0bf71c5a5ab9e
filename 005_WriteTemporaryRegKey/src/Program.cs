/*
 * Opens or creates a subkey under HKEY_LOCAL_MACHINE\SOFTWARE, writes a string marker to it and
 * closes it, all inside one try block.
 */
namespace WriteTemporaryRegKey
{
    using Microsoft.Win32;

    /// <summary>
    /// Main program entry point
    /// </summary>
    public class Program
    {
        /// <summary>
        /// Writes a Local Machine Registry Key at
        /// SOFTWARE\Northwind Devices\DotNetTest
        /// </summary>
        private static void Main()
        {
            try
            {
                RegistryKey localMachineKey = null;

                // Create a key in the LocalMachine hive
                localMachineKey = Registry.
                    LocalMachine.
                    CreateSubKey(@"SOFTWARE\Northwind Devices\DotNetTest");

                // Passing a string stores the marker as a REG_SZ text value "1", not as a DWORD
                // number.
                localMachineKey.SetValue("TestSucceeded", "1");

                localMachineKey.Close();
            }
            catch (System.Exception)
            {
            }
        }
    }
}
