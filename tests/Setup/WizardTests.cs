/*
 * Runs the installer wizard end to end. Each test prepares the media copy and folders under _root,
 * then calls Wizard, which starts Tests.exe with quoted driver steps and points the child's HOME
 * and TMPDIR into _root. The steps name, in order, the panels to wait for and the clicks,
 * selections, ticks, folder choices and message boxes to act on. The driver's printed output is
 * then checked together with Products, SetupLog and files in the install folder. _webServer is
 * written into Setup.xml at the start of every run, so a test that points it at a live
 * UpdateServer must set it before calling Wizard.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Tests.AutoUpdate;
using Xunit;

namespace Tests.Setup
{
    /// <summary>
    /// The installer wizard (007) in full UI: Setup's Main run by Tests.exe in a copy of the media
    /// folder while WizardDriver clicks through the steps, as a user would, under the X display.
    /// </summary>
    public partial class SetupJobTests
    {
        /// <summary>Where the licence download goes; by default a port where nothing answers.</summary>
        private string _webServer = UpdateServer.Host + ":" + UpdateServer.FreePort();

        /// <summary>
        /// Temp folder under the test root. Wizard and the SLA test create it, and it becomes the
        /// child's TMPDIR, so files placed here are what Setup sees as its temp folder.
        /// </summary>
        private string Temp
        {
            get { return Path.Combine(_root, "tmp"); }
        }

        /// <summary>
        /// Runs the wizard with the given driver steps and returns what the driver printed. The
        /// user's profile is Users/&lt;name&gt;, so other users' profiles lie beside it.
        /// </summary>
        private string Wizard(params string[] steps)
        {
            // Created before the run because the child process is handed this path as TMPDIR.
            Directory.CreateDirectory(Temp);
            // Swaps the quoted localhost value in the media's Setup.xml for the current
            // _webServer. A later change to _webServer therefore only reaches later runs.
            EditMedia("Setup.xml", "value=\"localhost\"", "value=\"" + _webServer + "\"");
            // Each step is wrapped in quotes so that a step with spaces, such as the licence
            // acceptance click, reaches the driver as one argument.
            string output = Run(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Tests.exe"), Array.ConvertAll(steps, s => "\"" + s + "\""), start =>
            {
                // HOME is Users/<current user> under the root, so a folder such as Users/other
                // lies beside it as another profile, which the browse test relies on.
                start.EnvironmentVariables["HOME"] = Path.Combine(_root, "Users", Environment.UserName);
                start.EnvironmentVariables["TMPDIR"] = Temp;
            });
            // Any timeout the driver reports fails the test here, before the caller's own checks
            // run.
            Assert.DoesNotContain("timeout", output);
            return output;
        }

        /// <summary>
        /// Common opening steps. They wait for the welcome panel, accept the licence and stop on
        /// the install preview panel; tests extend them with Then.
        /// </summary>
        private static readonly string[] ToOptions = { "panel:_panelWelcome", "click:ButtonNext", "panel:_panelLicense",
            "click:I accept the terms of the license agreement", "click:ButtonNext", "panel:_panelInstallPreview" };

        /// <summary>
        /// Appends the extra steps after the given ones without changing the shared array. For
        /// example, ToOptions (6 steps) plus 2 more gives an 8-step array.
        /// </summary>
        private static string[] Then(string[] first, params string[] next)
        {
            return first.Concat(next).ToArray();
        }

        [Fact]
        public void WizardInstallsWithTheChosenCountryLicenceAndOptions()
        {
            // The target is created up front so the browse dialog can select an existing folder.
            string target = Path.Combine(_root, "target");
            Directory.CreateDirectory(target);

            // Picks Germany, reads the licence text, unticks the shortcut, browses to the target
            // and checks that the path label shows it. It then installs and reads the success
            // label before closing.
            string output = Wizard("panel:_panelWelcome", "select:Welcome_ComboBoxCountry=Germany", "click:ButtonNext",
                "panel:_panelLicense", "text:RichTextBox", "click:I accept the terms of the license agreement", "click:ButtonNext",
                "panel:_panelInstallPreview", "tick:InstallPreview_CheckBoxShortcut=False",
                "click:InstallPreview_ButtonBrowse", "folder:" + target, "click:OK",
                "text:InstallPreview_LabelInstallPath=" + target, "click:ButtonNext",
                "panel:_panelProgress", "panel:_panelSetupCompleteSuccess", "text:Label", "click:ButtonCancel");

            // No server answers: the media's licence for the chosen country.
            Assert.Contains("text RichTextBox=Lizenzvertrag", output);
            // The success label is read from the final panel.
            Assert.Contains("text Label=GallaVia Media Sync was installed successfully.", output);
            // Both product codes must show up in Products after the install.
            Assert.Contains(CoreCode, Products);
            Assert.Contains(DriverCode, Products);
            // The install lands in the chosen target, not in the default InstallFolder.
            Assert.True(File.Exists(Path.Combine(target, "MediaSync.ini")));
            // The unticked shortcut box is reflected in the setup log.
            Assert.Contains("The final choice for adding a desktop shortcut is NO.", SetupLog);
        }

        [Fact]
        public void WizardShowsTheServersLicenceAndCancelsBeforeInstalling()
        {
            // The server is disposed at the end of the block, so the Products check below runs
            // with it gone.
            using (UpdateServer server = new UpdateServer())
            {
                // The served licence is an RTF file under SLAs. Its plain text is what the driver
                // reports for RichTextBox.
                Directory.CreateDirectory(Path.Combine(server.Folder, "SLAs"));
                File.WriteAllText(Path.Combine(server.Folder, "SLAs", "license_us.rtf"), @"{\rtf1\ansi Served licence.\par}");
                // Set before Wizard so that Setup.xml points at this server's port.
                _webServer = UpdateServer.Host + ":" + server.Port;

                // Cancels on the licence page, confirms with Yes and ends on the error panel, so
                // nothing is installed.
                string output = Wizard("panel:_panelWelcome", "click:ButtonNext", "panel:_panelLicense", "text:RichTextBox",
                    "click:ButtonCancel", "message", "click:Yes", "panel:_panelSetupCompleteError", "click:ButtonCancel");

                Assert.Contains("text RichTextBox=Served licence.", output);
                Assert.Contains("message Are you sure you want to cancel the installation of GallaVia Media Sync?", output);
            }
            // The cancel came before any install step, so no product is listed.
            Assert.Equal("", Products);
        }

        [Fact]
        public void ProgressShowsTheInstallAndCancelRollsBackTheRunningPackage()
        {
            // A package file that is a pipe holds the install until the driver writes to it.
            string pipe = Path.Combine(_media, "Block.dat");
            // mkfifo makes a named pipe, and a read from it blocks until something writes.
            // WaitForExit makes sure the pipe exists before the package line below names it.
            Process.Start("mkfifo", "\"" + pipe + "\"").WaitForExit();
            // Adds Block.dat to the package's file list, so the install stalls when it reaches
            // that file.
            File.AppendAllText(Path.Combine(_media, "MediaSync.msi"), "File=Block.dat\n");

            // Waits for MediaSync.ini to appear, which shows the install is under way, then
            // cancels and confirms. Only after that does feed write to the pipe, releasing the
            // stalled read so the cancel can take effect. Without feed the install would stay
            // blocked.
            string output = Wizard(Then(ToOptions, "click:ButtonNext", "panel:_panelProgress", "file:" + Path.Combine(InstallFolder, "MediaSync.ini"),
                "text:Label", "click:ButtonCancel", "message", "click:Yes", "feed:" + pipe, "panel:_panelSetupCompleteError", "click:ButtonCancel"));

            // The progress panel shows the installer's progress.
            Assert.Contains("text Label=Installing GallaVia Media Sync...", output);
            // No product is recorded after the rollback.
            Assert.Equal("", Products);
            // The ini written before the cancel is removed by the rollback.
            Assert.False(File.Exists(Path.Combine(InstallFolder, "MediaSync.ini")));
            string log = SetupLog;
            // The log must hold both the user cancel and the rollback line.
            Assert.Contains("Installation operation cancelled by the user.", log);
            Assert.Contains("GallaVia Media Sync Installation Was Cancelled/Rolled Back.", log);
        }

        [Fact]
        public void SlaIniInTempGivesTheCountriesSortedAndDefaultLicenceNames()
        {
            // Temp must exist before SLA.ini is written, since it is the child's TMPDIR.
            Directory.CreateDirectory(Temp);
            // The fr section names no licence file while the at section names one explicitly.
            // France therefore relies on the default licence name, and fr is listed before at.
            File.WriteAllText(Path.Combine(Temp, "SLA.ini"), "[fr]\nDisplayName_en=France\n[at]\nDisplayName_en=Austria\nInstallSLA=license_de.rtf\n");
            // Supplies the licence file that France falls back to.
            File.WriteAllText(Path.Combine(_media, "License", "license_fr.rtf"), @"{\rtf1\ansi Contrat de licence.\par}");

            // Lists the country items, then selects France and reads its licence before
            // cancelling.
            string output = Wizard("panel:_panelWelcome", "items:Welcome_ComboBoxCountry", "select:Welcome_ComboBoxCountry=France",
                "click:ButtonNext", "panel:_panelLicense", "text:RichTextBox",
                "click:ButtonCancel", "message", "click:Yes", "panel:_panelSetupCompleteError", "click:ButtonCancel");

            // Items are joined by '|' and sorted by display name: Austria comes first even though
            // fr comes first in the ini.
            Assert.Contains("items Austria|France\n", output);
            Assert.Contains("text RichTextBox=Contrat de licence.", output);
        }

        [Fact]
        public void MissingLicenceEndsTheSetupOnTheErrorPage()
        {
            // With no server answering and the media copy of the licence gone, the licence page
            // has nothing to load.
            File.Delete(Path.Combine(_media, "License", "license_us.rtf"));

            // After the message is confirmed, the wizard goes straight to the error panel.
            string output = Wizard("panel:_panelWelcome", "click:ButtonNext", "panel:_panelLicense", "message", "click:OK",
                "panel:_panelSetupCompleteError", "click:ButtonCancel");

            Assert.Contains("message The license agreement could not be found. Setup will now exit.", output);
            // Setup ends before installing, so no product is listed.
            Assert.Equal("", Products);
        }

        [Fact]
        public void BrowseRefusesOtherProfilesAndBadCharacters()
        {
            // Lies under Users/other, beside the HOME profile, so it counts as another user's
            // profile.
            string other = Path.Combine(_root, "Users", "other", "music");
            // The '*' in the name is the disallowed character.
            string bad = Path.Combine(_root, "bad*name");
            Directory.CreateDirectory(other);
            Directory.CreateDirectory(bad);

            // Each refused choice shows a message, which is confirmed with OK. The run then
            // installs to whatever target remains.
            string output = Wizard(Then(ToOptions,
                "click:InstallPreview_ButtonBrowse", "folder:" + other, "click:OK", "message", "click:OK",
                "click:InstallPreview_ButtonBrowse", "folder:" + bad, "click:OK", "message", "click:OK",
                "click:ButtonNext", "panel:_panelSetupCompleteSuccess", "click:ButtonCancel"));

            // The first refusal is the other user's profile folder.
            Assert.Contains("message The product cannot be installed in a user profile folder. Choose another folder.", output);
            // The second refusal is the '*' in the folder name.
            Assert.Contains("message The folder name contains characters that are not allowed.", output);
            // The target folder stayed the default one.
            Assert.True(File.Exists(Path.Combine(InstallFolder, "MediaSync.ini")));
        }

        [Fact]
        public void SecondSetupShowsThatOneIsRunningAndEndsWithoutAFault()
        {
            // The "second" step is followed by the already-running message. After OK, the cancel
            // button is expected to read &Finish.
            string output = Wizard("second", "message", "click:OK", "text:ButtonCancel=&Finish", "click:ButtonCancel");

            Assert.Contains("message Setup.exe is already running.", output);
            // Only the sequence's own end is logged: Start itself ends without a fault.
            Assert.Single(SetupLog.Split('\n').Where(line => line.Contains("Shutting down.")));
            // Nothing is installed by either setup.
            Assert.Equal("", Products);
        }

        [Fact]
        public void ServerAddressMayGiveItsScheme()
        {
            // An address with its own scheme keeps it, and a trailing slash is added.
            Assert.Equal("https://downloads.example/", new SetupDll.Download("SLAs", "", "https://downloads.example").webURI);
            Assert.Equal("http://localhost:8080/", new SetupDll.Download("SLAs", "", "localhost:8080").webURI);
        }
    }
}
