/*
 * Tests the app's command-line handling through two routes: Parse finds the non-public static
 * ProcessArgs on Program by reflection and calls it with the arguments and a new options object,
 * while the last theory runs the built executable under mono and reads the process exit code. The
 * first theory pairs argument lists with the exit code ProcessArgs must return, and requires the
 * options to end up frozen whether parsing succeeds or fails. The two facts check that parsed
 * values reach the options and that nothing after the first bad switch is applied.
 */
namespace Tests.App
{
    using System;
    using System.Diagnostics;
    using System.IO;
    using System.Reflection;
    using Torrora.UI.MediaSync;
    using Xunit;

    /// <summary>
    /// The command line of MediaSync.exe: Program's switch parsing and the exit codes Main returns.
    /// </summary>
    public class SwitchTests
    {
        private static int Parse(MusicSyncAppOptions options, params string[] args)
        {
            // GetType and GetMethod return null when the name is not found, so renaming either
            // would make this helper throw a NullReferenceException instead of failing an
            // assertion.
            MethodInfo processArgs = typeof(MusicSyncAppOptions).Assembly.GetType("Torrora.UI.MediaSync.Program")
                .GetMethod("ProcessArgs", BindingFlags.NonPublic | BindingFlags.Static);
            // The target is null because the method is static; the arguments go in the order args,
            // options, and the boxed int result is unboxed by the cast.
            return (int)processArgs.Invoke(null, new object[] { args, options });
        }

        [Theory]
        [InlineData(0, new string[0])]
        [InlineData(0, new[] { "-devicePIN", "0x2100000A", "/DESKTOPCOMM", "token", "-debug", "-languageId", "1036" })]
        [InlineData(1, new[] { "-bogus" })]
        [InlineData(1, new[] { "value" })]
        [InlineData(2, new[] { "-?" })]
        [InlineData(2, new[] { "/help", "-bogus" })]
        [InlineData(2, new[] { "-H" })]
        [InlineData(4, new[] { "-parentWindow" })]
        [InlineData(5, new[] { "-parentWindow", "0x1" })]
        [InlineData(20, new[] { "-desktopComm" })]
        [InlineData(23, new[] { "-devicePIN" })]
        [InlineData(24, new[] { "-devicePIN", "0" })]
        [InlineData(24, new[] { "-devicePIN", "0xZZ" })]
        [InlineData(24, new[] { "-devicePIN", "0x123456789" })]
        [InlineData(25, new[] { "-languageId" })]
        [InlineData(26, new[] { "-languageId", "+1033" })]
        [InlineData(26, new[] { "-languageId", "99999999999" })]
        public void SwitchesGiveTheirExitCodeAndAlwaysFreezeTheOptions(int exitCode, string[] args)
        {
            MusicSyncAppOptions options = new MusicSyncAppOptions();

            Assert.Equal(exitCode, Parse(options, args));
            // This is checked on every row, including those with nonzero codes, so an error return
            // must still leave the options frozen.
            Assert.True(options.IsFrozen);
        }

        [Fact]
        public void SwitchValuesAreStoredForTheApp()
        {
            MusicSyncAppOptions options = new MusicSyncAppOptions();
            // Builds a hex handle as wide as a pointer: on a 64-bit run IntPtr.Size is 8, giving
            // 12 zeros plus ABCD, so 16 digits; on 32-bit it is 4 zeros plus ABCD.
            string handle = "0x" + new string('0', IntPtr.Size * 2 - 4) + "ABCD";

            // Lowercase "-desktopComm" here and "/DESKTOPCOMM" in the theory both parse, so case
            // and the leading '-' or '/' do not matter.
            Parse(options, "-devicePIN", "ab1F", "-desktopComm", "usb:1", "-languageId", "1036", "-parentWindow", handle);

            Assert.Equal(0x1Fu, options.DevicePin);
            Assert.Equal("usb:1", options.DeviceToken);
            Assert.Equal(1036, options.LanguageId);
            Assert.Equal(new IntPtr(0xABCD), options.ParentHandle);
            Assert.True(options.IsDeviceRequested && options.IsLanguageRequested && options.IsParentWindowRequested);
        }

        [Fact]
        public void ParsingStopsAtTheFirstError()
        {
            MusicSyncAppOptions options = new MusicSyncAppOptions();

            // The pin before "-nope" is stored but the language switch after it is not, which
            // shows that ProcessArgs returns at the first error.
            Assert.Equal(1, Parse(options, "-devicePIN", "0x10", "-nope", "-languageId", "1036"));
            Assert.Equal(0x10u, options.DevicePin);
            Assert.False(options.IsLanguageRequested);
        }

        [Theory]
        [InlineData(2, "-?")]
        [InlineData(1, "-nope")]
        [InlineData(26, "-languageId 99999")]
        public void ProgramReturnsTheExitCode(int exitCode, string arguments)
        {
            // The executable is expected in the same folder as the assembly that defines the
            // options type.
            string exe = Path.Combine(Path.GetDirectoryName(typeof(MusicSyncAppOptions).Assembly.Location), "MediaSync.exe");
            // The path is quoted so that spaces in it survive, but the arguments are appended raw,
            // so "-languageId 99999" arrives as two separate arguments.
            ProcessStartInfo start = new ProcessStartInfo("mono", "\"" + exe + "\" " + arguments) { UseShellExecute = false };

            using (Process process = Process.Start(start))
            {
                // WaitForExit returns false if the process is still running after 60 s, which
                // fails the test rather than leaving it blocked.
                Assert.True(process.WaitForExit(60000));
                Assert.Equal(exitCode, process.ExitCode);
            }
        }
    }
}
