/*
 * Invokes the non-public static Main of WriteTemporaryRegKey's Program through reflection, then
 * reads back the marker value it leaves under HKLM.
 */
using Microsoft.Win32;
using Xunit;

namespace Tests
{
    public class WriteTemporaryRegKeyTests
    {
        [Fact]
        public void MainWritesTheMarkerUnderLocalMachine()
        {
            typeof(WriteTemporaryRegKey.Program).GetMethod("Main", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static)
                .Invoke(null, null);
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Northwind Devices\DotNetTest"))
            {
                // The marker value is checked as the string "1".
                Assert.Equal("1", key.GetValue("TestSucceeded"));
            }
        }
    }
}
