/*
 * Integration tests that start Setup.exe under mono as a child process against a private copy of
 * the media folder and then check what the run left behind. Each test instance makes a unique
 * temporary root: the constructor copies the built media into it, and Dispose deletes it. Run
 * points the installer state and application data into that root, so Products reads the product
 * list and SetupLog reads the log files that the run wrote there. Many tests first rewrite
 * Setup.xml or the msi text files in the copy with EditMedia, then run Setup once or twice and
 * assert on products, installed files and log text.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using Xunit;

namespace Tests.Setup
{
    /// <summary>
    /// Runs Setup.exe (SetupMain → SetupApp) from a copy of the sample media folder, against a
    /// fresh Windows Installer state folder and application data folder.
    /// </summary>
    public partial class SetupJobTests : IDisposable
    {
        /// <summary>
        /// Product codes that appear in products.txt once their packages are installed. The upgrade
        /// test also searches for CoreCode inside MediaSync.msi and Setup.xml and replaces it
        /// there.
        /// </summary>
        private const string CoreCode = "{5C0B7E3A-6F0D-4E43-9D55-3B8E9B6A1D01}";
        private const string DriverCode = "{8A41C2D9-0B6E-4F7A-8C3D-2E5F7A9B1C02}";

        /// <summary>
        /// xUnit builds a new instance for each test, so each test gets its own root holding its
        /// media, state and appdata folders.
        /// </summary>
        private readonly string _root = Path.Combine(Path.GetTempPath(), "setuptest_" + Guid.NewGuid().ToString("N"));
        private readonly string _media;

        public SetupJobTests()
        {
            _media = Path.Combine(_root, "media");
            // The tests move and edit media files, so they work on this copy and leave the build
            // output unchanged.
            CopyFolder(Path.Combine(SetupFolder, "media"), _media);
        }

        public void Dispose()
        {
            Directory.Delete(_root, true);
        }

        private static string RepoRoot
        {
            // SourceFile returns the path of this source file, and two levels up from tests/Setup
            // is the repository root. That path must still exist on the machine that runs the
            // tests.
            get { return Path.GetFullPath(Path.Combine(Path.GetDirectoryName(SourceFile()), "..", "..")); }
        }

        /// <summary>
        /// The caller-info attribute fills path with the path of the calling source file when no
        /// argument is passed.
        /// </summary>
        private static string SourceFile([CallerFilePath] string path = "")
        {
            return path;
        }

        private static string SetupFolder
        {
            get
            {
                // TrimEnd is needed because BaseDirectory ends with a separator, and
                // DirectoryInfo.Name would otherwise be empty. For example, ".../bin/Release/"
                // gives "Release", which selects 011_Setup/bin/Release, the Setup build of the
                // same configuration.
                string config = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/')).Name;
                return Path.Combine(RepoRoot, "011_Setup", "bin", config);
            }
        }

        private static void CopyFolder(string from, string to)
        {
            // File.Copy does not overwrite here, so the target must be a new folder. Subfolders
            // are copied by recursion.
            Directory.CreateDirectory(to);
            foreach (string file in Directory.GetFiles(from))
            {
                File.Copy(file, Path.Combine(to, Path.GetFileName(file)));
            }
            foreach (string dir in Directory.GetDirectories(from))
            {
                CopyFolder(dir, Path.Combine(to, Path.GetFileName(dir)));
            }
        }

        private string State
        {
            get { return Path.Combine(_root, "state"); }
        }

        private string InstallFolder
        {
            // The install target lies under the state folder, so Dispose removes it along with
            // everything else.
            get { return Path.Combine(State, "Program Files", "GallaVia Media Sync"); }
        }

        private string Products
        {
            get
            {
                string file = Path.Combine(State, "products.txt");
                // A missing file reads as empty, so DoesNotContain passes before any install and
                // Contains fails with an assertion instead of an exception.
                return File.Exists(file) ? File.ReadAllText(file) : "";
            }
        }

        private string Run(params string[] args)
        {
            return Run(Path.Combine(SetupFolder, "Setup.exe"), args, null);
        }

        /// <summary>Runs a program with mono in the media folder and returns its standard output.</summary>
        private string Run(string program, string[] args, Action<ProcessStartInfo> environment)
        {
            // Only the program path is quoted. The arguments are joined with single spaces, so an
            // argument that contains a space would reach Setup split into parts.
            ProcessStartInfo start = new ProcessStartInfo("mono", "\"" + program + "\" " + string.Join(" ", args));
            start.UseShellExecute = false;
            start.RedirectStandardOutput = true;
            start.WorkingDirectory = _media;
            // MONO_IOMAP=all makes mono ignore letter case and backslash differences in the
            // Windows-style paths that Setup uses.
            start.EnvironmentVariables["MONO_IOMAP"] = "all";
            // Setup keeps its installer state under this folder, which is where products.txt and
            // Program Files appear.
            start.EnvironmentVariables["WINDOWS_INSTALLER_STATE"] = State;
            // This redirects application data, so the setup logs land under _root/appdata, where
            // SetupLog looks for them.
            start.EnvironmentVariables["XDG_CONFIG_HOME"] = Path.Combine(_root, "appdata");
            // The stubs folder comes first on PATH, so a program of that name is found there
            // before any system copy. The help test reads that program's output from standard
            // output.
            start.EnvironmentVariables["PATH"] = Path.Combine(RepoRoot, "stubs", "notepad") + ":" + Environment.GetEnvironmentVariable("PATH");
            // The callback runs after the defaults, so it can override any of them.
            if (environment != null)
            {
                environment(start);
            }
            using (Process p = Process.Start(start))
            {
                // Standard output is read to its end before waiting. Waiting first could block for
                // good if the child filled the pipe. A run that takes more than two minutes fails
                // the test.
                string output = p.StandardOutput.ReadToEnd();
                Assert.True(p.WaitForExit(120000), "Setup did not end");
                return output;
            }
        }

        /// <summary>The setup logs under the user's application data, oldest first.</summary>
        private string SetupLog
        {
            get
            {
                // Logs from every run in the test, including those in subfolders, are joined in
                // ordinal file-name order. This lets assertions cover both runs of a two-run test.
                string logs = Path.Combine(_root, "appdata", "ZalroLia", "GallaVia Media Sync", "Logs");
                return string.Concat(Directory.GetFiles(logs, "*_INSTALLER_*.txt", SearchOption.AllDirectories)
                    .OrderBy(f => f, StringComparer.Ordinal).Select(f => File.ReadAllText(f)));
            }
        }

        private void EditMedia(string file, string oldText, string newText)
        {
            string path = Path.Combine(_media, file);
            // Every occurrence is replaced. If oldText is absent, the file stays unchanged without
            // an error, and the test's later assertions are what fail.
            File.WriteAllText(path, File.ReadAllText(path).Replace(oldText, newText));
        }

        [Fact]
        public void SilentInstallInstallsThePackagesAndCopiesTheLogToTheTarget()
        {
            // /qn runs a silent install with no user interface.
            Run("/qn");

            Assert.Contains(CoreCode, Products);
            Assert.Contains(DriverCode, Products);
            Assert.True(File.Exists(Path.Combine(InstallFolder, "MediaSync.ini")));
            Assert.True(File.Exists(Path.Combine(InstallFolder, "UsbDriver.inf")));
            // A copy of the installer log must be placed in the install target.
            Assert.NotEmpty(Directory.GetFiles(Path.Combine(InstallFolder, "Logs", "Installer")));
            string log = SetupLog;
            Assert.Contains("This machine does not need to upgrade Windows Installer.", log);
            // The Windows Installer log is appended to the setup log.
            Assert.Contains("MSI (c)", log);
            Assert.Contains("Installation completed successfully.", log);
        }

        [Fact]
        public void BasicInstallInstallsWithoutQuestionsOnAFreshMachine()
        {
            Run("/qb");

            Assert.Contains(CoreCode, Products);
            Assert.True(File.Exists(Path.Combine(InstallFolder, "MediaSync.ini")));
        }

        [Fact]
        public void ProjectLibMayLieInAFolderOfTheMedia()
        {
            Directory.CreateDirectory(Path.Combine(_media, "ext"));
            // The extension DLL moves into a subfolder, and Setup.xml is pointed at that relative
            // path.
            File.Move(Path.Combine(_media, "SetupExtension.dll"), Path.Combine(_media, "ext", "SetupExtension.dll"));
            EditMedia("Setup.xml", "file=\"SetupExtension.dll\"", "file=\"ext/SetupExtension.dll\"");

            Run("/qn");

            Assert.Contains(CoreCode, Products);
            Assert.DoesNotContain("There was a problem loading the project DLL", SetupLog);
        }

        [Fact]
        public void SecondRunFindsTheProductAndRepairsIt()
        {
            Run("/qn");
            // Removing one installed file means the second run has something to restore through
            // the already-installed path.
            File.Delete(Path.Combine(InstallFolder, "MediaSync.ini"));

            Run("/qn");

            Assert.True(File.Exists(Path.Combine(InstallFolder, "MediaSync.ini")));
            string log = SetupLog;
            Assert.Contains("UsbDriver.msi is already installed...skipping installation.", log);
            Assert.Contains("Configuration completed successfully.", log);
        }

        [Fact]
        public void UninstallRemovesTheProduct()
        {
            Run("/qn");

            // /x combined with /qn uninstalls silently.
            Run("/x", "/qn");

            Assert.DoesNotContain(CoreCode, Products);
            Assert.False(File.Exists(Path.Combine(InstallFolder, "MediaSync.ini")));
            Assert.Contains("Removal completed successfully.", SetupLog);
        }

        [Fact]
        public void AdminInstallWritesAnImageToTheTargetFolder()
        {
            string image = Path.Combine(_root, "image");

            // An admin install writes an image to TARGETDIR, which is passed as a property on the
            // command line, and does not register the product.
            Run("/a", "/qn", "TARGETDIR=" + image);

            Assert.True(File.Exists(Path.Combine(image, "MediaSync.msi")));
            Assert.True(File.Exists(Path.Combine(image, "MediaSync.ini")));
            Assert.DoesNotContain(CoreCode, Products);
        }

        [Fact]
        public void NewerPackageUpgradesTheInstalledVersion()
        {
            Run("/qn");
            // Changing the code in the msi, its version and Setup.xml makes the second run see a
            // newer package whose product code differs from the installed one.
            const string newCode = "{5C0B7E3A-6F0D-4E43-9D55-3B8E9B6A1D02}";
            EditMedia("MediaSync.msi", CoreCode, newCode);
            EditMedia("MediaSync.msi", "ProductVersion=1.0.0.0", "ProductVersion=2.0.0.0");
            EditMedia("Setup.xml", CoreCode, newCode);

            Run("/qn");

            Assert.Contains(newCode, Products);
            Assert.DoesNotContain(CoreCode, Products);
            Assert.True(File.Exists(Path.Combine(InstallFolder, "MediaSync.ini")));
            Assert.Contains("Removing the older version 1.0.0.0 of " + CoreCode, SetupLog);
        }

        [Fact]
        public void BadSwitchAndHelpStopTheRunBeforeInstalling()
        {
            // The unknown argument is logged, and the run stops before anything is installed.
            Run("/qn", "badarg");
            Assert.Contains("Invalid command line argument: 'badarg'.", SetupLog);

            // The help file is shown (Notepad stand-in: on standard output).
            Assert.Contains("Setup [options]", Run("/qn", "/?"));
            Assert.Contains("Invalid command line argument: '/?'.", SetupLog);
            Assert.DoesNotContain(CoreCode, Products);
        }

        [Fact]
        public void TooOldInstallerEngineIsNotUpgradedSilently()
        {
            // The required installer version is raised so that an upgrade is needed, and a silent
            // run must refuse that upgrade.
            EditMedia("Setup.xml", "value=\"3.1.4000.2435\"", "value=\"9.0.0.0\"");

            Run("/qn");

            string log = SetupLog;
            Assert.Contains("This machine needs to upgrade Windows Installer.", log);
            Assert.Contains("The user refused to install Windows Installer.", log);
            Assert.DoesNotContain(CoreCode, Products);
        }

        [Fact]
        public void ExePackageRunsOnInstallButNotOnUninstall()
        {
            string marker = Path.Combine(_root, "ran.txt");
            string tool = Path.Combine(_media, "tool.exe");
            // The shell script appends its arguments to the marker file. The cmdline A=[ACTION]
            // arrives as A=INSTALL, and the !REMOVE condition skips the package on uninstall, so
            // the marker keeps a single line.
            File.WriteAllText(tool, "#!/bin/sh\necho \"$@\" >> '" + marker + "'\n");
            // Waiting for chmod to exit ensures the execute bit is set before Setup runs the
            // script.
            Process.Start("chmod", "+x \"" + tool + "\"").WaitForExit();
            EditMedia("Setup.xml", "</PackageList>", "<Package file=\"tool.exe\" displayName=\"Tool\" cmdline=\"A=[ACTION]\" conditionalProp=\"!REMOVE\"/></PackageList>");

            Run("/qn");
            Assert.Equal("A=INSTALL\n", File.ReadAllText(marker));

            Run("/x", "/qn");
            Assert.Equal("A=INSTALL\n", File.ReadAllText(marker));
        }

        [Fact]
        public void ChainRunsPackagesAndPdmsInSetupXmlOrder()
        {
            // Four packages and a pdm: the chain must follow the file, not hashtable order.
            string packages = "";
            for (int i = 3; i <= 5; i++)
            {
                // Appending i as one digit works only while i stays below 10.
                string code = "{00000000-0000-0000-0000-00000000000" + i + "}";
                File.WriteAllText(Path.Combine(_media, "p" + i + ".msi"), "ProductCode=" + code + "\nProductName=P" + i + "\nProductVersion=1.0\n");
                packages += "<Msi productCode=\"" + code + "\" managed=\"0\" file=\"p" + i + ".msi\" displayName=\"P" + i + "\" cmdline=\"SETUP_ALL_PUBLIC\"/>";
            }
            File.WriteAllText(Path.Combine(_media, "pdm.msi"), "ProductCode={00000000-0000-0000-0000-000000000009}\nProductName=Pdm\nProductVersion=1.0\n");
            // The search text depends on the exact Setup.xml layout, with a newline and four
            // spaces before the driver's Msi element. It turns the element just before the driver
            // package into one that holds a nested Pdm.
            EditMedia("Setup.xml", "cmdline=\"SETUP_ALL_PUBLIC\"/>\n    <Msi productCode=\"" + DriverCode,
                "cmdline=\"SETUP_ALL_PUBLIC\"><Pdm productCode=\"{00000000-0000-0000-0000-000000000009}\" managed=\"0\" file=\"pdm.msi\" displayName=\"Pdm\" cmdline=\"SETUP_ALL_PUBLIC\"/></Msi>\n    <Msi productCode=\"" + DriverCode);
            EditMedia("Setup.xml", "</PackageList>", packages + "</PackageList>");

            Run("/qn");

            string log = SetupLog;
            string[] order = { "Product: GallaVia Media Sync -- INSTALL", "Product: Pdm -- INSTALL", "Product: GallaVia USB Driver -- INSTALL",
                               "Product: P3 -- INSTALL", "Product: P4 -- INSTALL", "Product: P5 -- INSTALL" };
            // Each line must appear after the one before it. A missing line gives IndexOf -1, and
            // since -1 is not greater than last, the assertion fails, even for the first line.
            int last = -1;
            foreach (string step in order)
            {
                int at = log.IndexOf(step, StringComparison.Ordinal);
                Assert.True(at > last, step);
                last = at;
            }
        }
    }
}
