/*
 * Drives AutoUpdater through full update jobs against the shared local update server. It
 * configures the updater through the registry: Settings writes the installed version and the
 * schema URL under LocalMachine, and the per-user update key under CurrentUser is deleted before
 * and after each test. The Events helper subscribes to the updater's events and queues their names
 * as they arrive, so a test can assert their order and waits at most 30 s for each one. The last
 * test bypasses AutoUpdater and calls UpdateManager directly to check where a downloaded payload
 * ends up.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Threading;
using Microsoft.Win32;
using Net.Torrora.AutoUpdateLib;
using Net.Torrora.AutoUpdateLib.Model;
using Torrora.Application.AutoUpdate;
using Torrora.Application.Utilities;
using Xunit;

namespace Tests.AutoUpdate
{
    /// <summary>
    /// All classes in the "AutoUpdate" collection share one UpdateServer, created once and disposed
    /// after them. Parallel runs are turned off because those tests read and write the same
    /// registry keys and the same server folder.
    /// </summary>
    [CollectionDefinition("AutoUpdate", DisableParallelization = true)]
    public class AutoUpdateCollection : ICollectionFixture<UpdateServer>
    {
    }

    /// <summary>
    /// The update jobs as the app drives AutoUpdater, against the local update server.
    /// </summary>
    [Collection("AutoUpdate")]
    public class AutoUpdaterTests : IDisposable
    {
        private readonly UpdateServer _server;

        public AutoUpdaterTests(UpdateServer server)
        {
            _server = server;
            // Starts each test without per-user updater state left by an earlier test. The false
            // argument stops DeleteSubKeyTree from throwing when the key is absent.
            Registry.CurrentUser.DeleteSubKeyTree(RegistryManager.REGKEY_UPDATE, false);
        }

        public void Dispose()
        {
            // Only the two LocalMachine values that Settings writes are removed, and their keys
            // stay in place. CreateSubKey opens a key that already exists or creates it.
            Registry.CurrentUser.DeleteSubKeyTree(RegistryManager.REGKEY_UPDATE, false);
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(RegistryManager.REGKEY_UPDATE))
            {
                key.DeleteValue(RegistryManager.REGVAL_SCHEMA_URL, false);
            }
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(RegistryManager.REGKEY_INSTALL))
            {
                key.DeleteValue(RegistryManager.REGVAL_VERSION_CURRENT, false);
            }
        }

        /// <summary>
        /// Must run before the AutoUpdater is constructed, because it supplies the installed
        /// version to compare against and the schema URL to fetch.
        /// </summary>
        private static void Settings(string installedVersion, string schemaUrl)
        {
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(RegistryManager.REGKEY_INSTALL))
            {
                key.SetValue(RegistryManager.REGVAL_VERSION_CURRENT, installedVersion);
            }
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(RegistryManager.REGKEY_UPDATE))
            {
                key.SetValue(RegistryManager.REGVAL_SCHEMA_URL, schemaUrl);
            }
        }

        private static string UserValue(string name)
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(RegistryManager.REGKEY_UPDATE))
            {
                // Returns null when the value is missing or is not stored as a string.
                return key.GetValue(name) as string;
            }
        }

        private static void SetUserValue(string name, string value)
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(RegistryManager.REGKEY_UPDATE))
            {
                key.SetValue(name, value);
            }
        }

        /// <summary>Records the updater's events in the order they arrive.</summary>
        private sealed class Events
        {
            /// <summary>
            /// Event handlers may run on the updater's threads, so the names go into a thread-safe
            /// blocking queue that the test thread takes from in arrival order.
            /// </summary>
            private readonly BlockingCollection<string> _names = new BlockingCollection<string>();
            /// <summary>
            /// Volatile because the progress handler writes this field on another thread while
            /// SpinUntil reads it. The value -1 means no progress has been reported.
            /// </summary>
            public volatile int LastPercent = -1;
            public string WhatsNewUrl;

            public Events(AutoUpdater updater)
            {
                updater.NoDownloadAvailable += (s, e) => _names.Add("NoDownloadAvailable");
                // The URL is assigned before the name is queued, so once a test has taken
                // "DownloadAvailable" the URL is already set.
                updater.DownloadAvailable += (s, e) => { WhatsNewUrl = e.WhatsNewUrl; _names.Add("DownloadAvailable"); };
                updater.DownloadFailed += (s, e) => _names.Add("DownloadFailed");
                updater.DownloadCompleted += (s, e) => _names.Add("DownloadCompleted");
                updater.SignatureVerificationFailed += (s, e) => _names.Add("SignatureVerificationFailed");
                updater.UpdateAvailable += (s, e) => _names.Add("UpdateAvailable");
                updater.DownloadProgress += (s, e) => LastPercent = e.Percentage;
            }

            public string Next()
            {
                string name;
                // On a 30 s timeout this returns a placeholder name, so the assertion shows which
                // event was expected instead of the test hanging.
                return _names.TryTake(out name, TimeSpan.FromSeconds(30)) ? name : "(no event)";
            }
        }

        [Theory]
        [InlineData("3.1.0.0", null)]   // CONTINUE: the installed version is current
        [InlineData("4.0.0.0", null)]   // no range holds the version
        [InlineData("1.5.0.0", "-1")]   // STOP: the version is marked invalid
        public void CheckForUpdate_NoNewerVersionForTheInstalledOne_RaisesNoDownloadAvailable(string installed, string marker)
        {
            Settings(installed, _server.Url("AutoUpdate.xml"));
            using (var updater = new AutoUpdater())
            {
                var events = new Events(updater);
                updater.CheckForUpdate();

                Assert.Equal("NoDownloadAvailable", events.Next());
                // Only the STOP row supplies a marker, and it expects "-1" in the
                // downloaded-version value.
                if (marker != null)
                {
                    Assert.Equal(marker, UserValue(RegistryManager.REGVAL_VERSION_DOWNLOADED));
                }
            }
        }

        [Fact]
        public void CheckForUpdate_NewerVersionInTheSchema_RaisesDownloadAvailable()
        {
            Settings("3.0.0.0", _server.Url("AutoUpdate.xml"));
            using (var updater = new AutoUpdater())
            {
                var events = new Events(updater);
                updater.CheckForUpdate();

                Assert.Equal("DownloadAvailable", events.Next());
                Assert.Equal(_server.Url("whatsnew.html"), events.WhatsNewUrl);
            }
        }

        [Fact]
        public void CheckForUpdate_ServerDownOrBadSchema_RaisesDownloadFailed()
        {
            File.WriteAllText(Path.Combine(_server.Folder, "Bad.xml"), "<AutoUpdate Version=\"3.1.0.0\"><UpgradePath");
            // The port has just been freed and nothing listens on it, so the request fails to
            // connect. Bad.xml is cut off mid-element, so it cannot be parsed.
            string down = "http://" + UpdateServer.Host + ":" + UpdateServer.FreePort() + "/AutoUpdate.xml";
            foreach (string url in new[] { down, _server.Url("Bad.xml") })
            {
                // Each URL gets its own Settings call and a new updater, and each must raise
                // DownloadFailed on its own.
                Settings("3.0.0.0", url);
                using (var updater = new AutoUpdater())
                {
                    var events = new Events(updater);
                    updater.CheckForUpdate();

                    Assert.Equal("DownloadFailed", events.Next());
                }
            }
        }

        [Fact]
        public void DownloadUpdate_ReportsProgressThenRefusesTheUnsignedPayload()
        {
            Settings("3.0.0.0", _server.Url("AutoUpdate.xml"));
            using (var updater = new AutoUpdater())
            {
                var events = new Events(updater);
                updater.CheckForUpdate();
                Assert.Equal("DownloadAvailable", events.Next());
                // Resets the value after the check, so only progress from the download itself can
                // reach 100.
                events.LastPercent = -1;

                updater.DownloadUpdate();

                Assert.Equal("SignatureVerificationFailed", events.Next());
                // The progress value is read with a short spin wait rather than asserted directly,
                // because it is written by an event handler on another thread.
                Assert.True(SpinWait.SpinUntil(() => events.LastPercent == 100, TimeSpan.FromSeconds(5)));
                // After signature verification fails, the stored update path is an empty string
                // rather than a missing value.
                Assert.Equal(string.Empty, UserValue(RegistryManager.REGVAL_UPDATE_PATH));
            }
        }

        [Fact]
        public void CheckForUpdate_EarlierDownloadFoundAtStart_IsOfferedOnlyWhenItsSignatureVerifies()
        {
            // An earlier download of a newer version; this machine has no trust provider, so its
            // signature never verifies: it is discarded and the check goes to the server.
            string earlier = Path.Combine(_server.Folder, "Earlier.exe");
            File.Copy(Path.Combine(_server.Folder, "MediaSyncSetup.exe"), earlier);
            // These three user values make it look as if a newer version was downloaded earlier;
            // the date is stored as a UTC file time in text.
            SetUserValue(RegistryManager.REGVAL_UPDATE_PATH, earlier);
            SetUserValue(RegistryManager.REGVAL_VERSION_DOWNLOADED, "3.1.0.0");
            SetUserValue(RegistryManager.REGVAL_UPDATE_DOWNLOAD_DATE, DateTime.Now.ToFileTimeUtc().ToString());
            Settings("3.0.0.0", _server.Url("AutoUpdate.xml"));
            using (var updater = new AutoUpdater())
            {
                var events = new Events(updater);
                updater.CheckForUpdate();

                Assert.Equal("DownloadAvailable", events.Next());
                Assert.Equal(string.Empty, UserValue(RegistryManager.REGVAL_UPDATE_PATH));
                // Nothing is launched, because the discarded download left the update path empty.
                Assert.False(updater.ExecuteLatestUpdate());
            }
        }

        [Fact]
        public void CancelDownload_RaisesDownloadFailed()
        {
            string payload = Path.Combine(_server.Folder, "MediaSyncSetup.exe");
            using (var stream = new FileStream(payload, FileMode.Open))
            {
                // Grows the shared payload to 256 MB, padded with zeros, so the download is still
                // running when CancelDownload is called.
                stream.SetLength(256L * 1024 * 1024);
            }
            try
            {
                Settings("3.0.0.0", _server.Url("AutoUpdate.xml"));
                using (var updater = new AutoUpdater())
                {
                    var events = new Events(updater);
                    updater.CheckForUpdate();
                    Assert.Equal("DownloadAvailable", events.Next());

                    updater.DownloadUpdate();
                    updater.CancelDownload();

                    Assert.Equal("DownloadFailed", events.Next());
                }
            }
            finally
            {
                // Restores the original stub, because the payload file is shared with the other
                // tests that use the same server folder.
                File.Copy(Path.Combine(UpdateServer.StubFolder(), "MediaSyncSetup.exe"), payload, true);
            }
        }

        [Fact]
        public void Constructor_StoredCheckOnStartupNotABool_TurnsTheStartupCheckOn()
        {
            // "1" is not a bool string; the constructor turns the startup check on and stores
            // "True" in its place.
            SetUserValue(RegistryManager.REGVAL_CHECK_ON_STARTUP, "1");
            Settings("3.0.0.0", _server.Url("AutoUpdate.xml"));
            using (var updater = new AutoUpdater())
            {
                Assert.True(updater.CheckAtStartup);
                Assert.Equal("True", UserValue(RegistryManager.REGVAL_CHECK_ON_STARTUP));
            }
        }

        [Fact]
        public void GetPayload_LaunchPathIsTheDownloadedFile()
        {
            // A CmdLine that differs from the name the file is served under.
            string schema = File.ReadAllText(Path.Combine(_server.Folder, "AutoUpdate.xml"));
            // A schema copy whose CmdLine names a file that the server does not serve, so the
            // launch path cannot simply follow CmdLine.
            File.WriteAllText(Path.Combine(_server.Folder, "Renamed.xml"), schema.Replace("CmdLine=\"MediaSyncSetup.exe\"", "CmdLine=\"Setup.exe\""));
            // A unique folder for each run, deleted in the finally block.
            string local = Path.Combine(Path.GetTempPath(), "payload-" + Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;
            var manager = new UpdateManager("MediaSync", local, "AutoUpdate.xml", _server.Url("Renamed.xml"), UpdateManagerType.HTTP);
            var schemaDone = new ManualResetEventSlim();
            var payloadDone = new ManualResetEventSlim();
            string launchPath = null;
            manager.UpdateManagerMessage += (s, e) => { };
            manager.UpdateManagerDownloadProgress += (s, e) => { };
            // An error sets both events, so neither wait times out; the assertions that follow
            // then report the failure.
            manager.UpdateManagerException += (s, e) => { schemaDone.Set(); payloadDone.Set(); };
            manager.UpdateManagerSchemaDownloaded += (s, e) => schemaDone.Set();
            manager.UpdateManagerPayloadDownloaded += (s, e) => { launchPath = e.UpdatePayload.ExecutionFilePath; payloadDone.Set(); };
            try
            {
                manager.CheckForUpdate(new VersionInfo("3.0.0.0"));
                Assert.True(schemaDone.Wait(TimeSpan.FromSeconds(30)));
                // The payload is requested only after the schema download has been signalled.
                manager.GetPayload(new VersionInfo("3.0.0.0"));
                Assert.True(payloadDone.Wait(TimeSpan.FromSeconds(30)));

                Assert.NotNull(launchPath);
                // Matching the stub's contents shows that the launch path points at the downloaded
                // file.
                Assert.Equal(File.ReadAllText(Path.Combine(UpdateServer.StubFolder(), "MediaSyncSetup.exe")), File.ReadAllText(launchPath));
            }
            finally
            {
                Directory.Delete(local, true);
            }
        }
    }
}
