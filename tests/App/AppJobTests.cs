/*
 * Drives the running app end to end through the shared AppFixture, with one test at a time. Most
 * tests attach a device folder with a fresh PIN and wait on the UI thread for the dialog, pane or
 * window title that the connection should produce. They then act on private controls reached by
 * reflection and detach the device in a finally block, so the next test starts from the connect
 * prompt. Clicks that can open a modal dialog go through AppFixture.Click, which only queues them.
 * Plain buttons on dialogs are pressed with PerformClick inside a Ui call.
 */
namespace Tests.App
{
    using System;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;
    using Torrora.Application.Utilities;
    using Torrora.Media;
    using Torrora.Media.Device;
    using Torrora.Media.Sync;
    using Torrora.UI.Components;
    using Torrora.UI.MediaSync;
    using Torrora.UI.MediaSync.Views;
    using Xunit;
    using Language = Torrora.UI.MediaSync.Resources.Language;

    /// <summary>
    /// The app's jobs from its start, through the presenters and views as MediaSyncMainController
    /// joins them, with devices of the device stand-in.
    /// </summary>
    [Collection("App")]
    public class AppJobTests
    {
        /// <summary>A new PIN per device: the engine keeps each device it has seen (no welcome again).</summary>
        private static int _nextPin = 0x30000000 + new Random().Next(0x1000000) * 16;
        /// <summary>
        /// xUnit builds one AppFixture for the App collection and hands it to each new instance of
        /// this class, so the app, its device root and its error list carry over from test to test.
        /// </summary>
        private readonly AppFixture _app;

        public AppJobTests(AppFixture app)
        {
            _app = app;
        }

        [Fact]
        public void SavedLanguageIsTheDisplayLanguage()
        {
            // The fixture wrote 1036 (French) as the preferred language before the app started, so
            // both the resource class and the culture manager must have picked it up at start-up.
            Assert.Equal(1036, Language.Culture.LCID);
            Assert.Equal(1036, CultureManager.GetInstance().Culture.LCID);
        }

        [Fact]
        public void NewDeviceConnectsThroughTheFirstLaunchDialog()
        {
            // Only the fixture's default model and capacity lines are written, so there is no
            // password, MTP or error step; being a new PIN, the device brings up the welcome
            // dialog.
            _app.AddDevice("first", NextPin());
            try
            {
                FirstLaunchDialog welcome = _app.WaitForDialog<FirstLaunchDialog>();
                // Both steps run in one call on the UI thread; PerformClick works here because the
                // dialog's OK is a standard Button, unlike the gloss buttons that need
                // AppFixture.Click.
                _app.Ui(() =>
                {
                    ((TextBox)AppFixture.Field(welcome, "_txtDeviceName")).Text = "Pocket";
                    ((Button)AppFixture.Field(welcome, "_btnOK")).PerformClick();
                });

                WaitForTitle("Pocket");
                Assert.Equal("Pocket", _app.Api.SelectedDevice.Settings.UserChosenName);
            }
            finally
            {
                _app.RemoveDevice("first");
            }
            // RemoveDevice waits for the plain title without failing, so detaching is checked here
            // by the connect prompt's text coming back.
            _app.WaitFor(() => _app.VisibleTexts().Contains(Language.ConnectUSB), "connect prompt after detach");
        }

        [Fact]
        public void PasswordIsAskedAgainAfterAWrongOneAndSubmitted()
        {
            // The device demands a password and allows three attempts, the total that
            // PasswordPrompt builds into the expected label.
            _app.AddDevice("locked", NextPin(), "password=secret", "maxattempts=3");
            try
            {
                PasswordPane pane = PasswordPrompt(1);
                _app.Ui(() => ((TextBox)AppFixture.Field(pane, "_txtPassword")).Text = "wrong");
                // Click only queues the handler on the UI thread, so the test goes on at once and
                // the sleep queued next runs right behind the submit.
                _app.Click((Control)AppFixture.Field(pane, "_btnSubmit"));
                // The window is still busy (as while it paints the overlay) when the device asks again.
                _app.Form.BeginInvoke((Action)(() => System.Threading.Thread.Sleep(1000)));

                // The returned pane is the same one already held in pane, so its text box is
                // reused for the right password.
                PasswordPrompt(2);
                _app.Ui(() => ((TextBox)AppFixture.Field(pane, "_txtPassword")).Text = "secret");
                _app.Click((Control)AppFixture.Field(pane, "_btnSubmit"));

                // With the right password the connection goes on to the welcome dialog, as each
                // PIN is new; closing it keeps the model name 9700.
                CloseWelcome();
                WaitForTitle("9700");
            }
            finally
            {
                _app.RemoveDevice("locked");
            }
        }

        [Fact]
        public void MtpDeviceIsSwitchedAfterYes()
        {
            _app.AddDevice("mtp", NextPin(), "usbmode=MTP");
            try
            {
                _app.WaitFor(() => _app.Find<MtpConnectPane>() != null, "MTP pane");
                // After Yes the test expects the same welcome and title as for a device already in
                // the right mode.
                _app.Click((Control)AppFixture.Field(_app.Find<MtpConnectPane>(), "_btnYes"));

                CloseWelcome();
                WaitForTitle("9700");
            }
            finally
            {
                _app.RemoveDevice("mtp");
            }
        }

        [Fact]
        public void FailedConnectionShowsTheReasonAndRetries()
        {
            // The PIN is kept so that the retry below reconnects the same device.
            uint pin = NextPin();
            // The test expects the error line to make the connection fail and the retry pane to
            // appear.
            _app.AddDevice("failing", pin, "error=80040209");
            try
            {
                _app.WaitFor(() => _app.Find<RetryPane>() != null, "retry pane");
                Assert.Contains(Language.ReconnectLabel, _app.VisibleTexts());

                // The device folder is written again with the same PIN and no error line before
                // Reconnect is pressed, so the next attempt can succeed.
                _app.AddDevice("failing", pin);
                _app.Click((Control)AppFixture.Field(_app.Find<RetryPane>(), "_btnReconnect"));

                // The welcome dialog is still expected here, so the failed attempt must not have
                // made this PIN a known device.
                CloseWelcome();
                WaitForTitle("9700");
            }
            finally
            {
                _app.RemoveDevice("failing");
            }
        }

        [Fact]
        public void SettingsAreAppliedAndKept()
        {
            Connect("settings");
            try
            {
                // The options button opens a modal dialog, hence the queued Click followed by a
                // wait for the dialog.
                _app.Click((Control)AppFixture.Field(_app.Form, "_optionsButton"));
                SettingsDialog settings = _app.WaitForDialog<SettingsDialog>();
                _app.Ui(() =>
                {
                    ((TextBox)AppFixture.Field(settings, "_txtDeviceName")).Text = "Renamed";
                    ((Button)AppFixture.Field(settings, "_btnOK")).PerformClick();
                });

                WaitForTitle("Renamed");
                Assert.Equal("Renamed", _app.Api.SelectedDevice.Settings.UserChosenName);
            }
            finally
            {
                _app.RemoveDevice("settings");
            }
        }

        [Fact]
        public void EncryptedDeviceReminderCanBeTurnedOff()
        {
            // Set on first, so the reminder appears even if an earlier run turned it off.
            RegistryManager.SetShowEncryptionReminderSetting(true);
            _app.AddDevice("encrypted", NextPin(), "encryption=ENCRYPTED");
            try
            {
                // The welcome comes first; the reminder dialog is expected only after it is
                // closed.
                CloseWelcome();
                DoNotRemindDialog reminder = _app.WaitForDialog<DoNotRemindDialog>();
                _app.Ui(() =>
                {
                    ((CheckBox)AppFixture.Field(reminder, "_chkDoNotRemind")).Checked = true;
                    ((Button)AppFixture.Field(reminder, "_btnClose")).PerformClick();
                });

                // Polled rather than read once, so a write made after the dialog closes is still
                // seen.
                _app.WaitFor(() => !RegistryManager.GetShowEncryptionReminderSetting(), "reminder turned off");
            }
            finally
            {
                _app.RemoveDevice("encrypted");
            }
        }

        [Fact]
        public void MemoryBarDriveChoiceChangesTheDeviceDrive()
        {
            Connect("drives");
            try
            {
                // A fresh connection starts on the internal drive; the fixture's default lines
                // also give the device a 1G card.
                Assert.True(_app.Api.SelectedDevice.CurrentDrive.Internal);
                CustomComboBox drives = (CustomComboBox)AppFixture.Field(_app.Find<MemoryDrivePane>(), "_ccbDrive");
                // The pane lists the connected device's drives once it has caught up with the connection.
                int card = -1;
                // Each poll scans the combo box on the UI thread for an External entry whose drive
                // belongs to the selected device. DefaultIfEmpty(-1) yields -1 while none is
                // found, so WaitFor keeps polling, and card ends up holding the found index.
                _app.WaitFor(() => (card = _app.Ui(() => Enumerable.Range(0, drives.Items.Count).Where(i => drives[i].ToString() == Language.External
                    && _app.Api.SelectedDevice.Drives.Contains(((Torrora.UI.MediaSync.Models.DriveInfo)drives[i]).Drive)).DefaultIfEmpty(-1).First())) >= 0, "the device's drives");

                MethodInfo driveChanged = typeof(MemoryDrivePane).GetMethod("OnDriveChanged", BindingFlags.Instance | BindingFlags.NonPublic);
                // Setting SelectedIndex and calling the private handler by reflection run together
                // on the UI thread. The handler gets the combo box and the chosen item as its two
                // arguments.
                _app.Ui(() =>
                {
                    drives.SelectedIndex = card;
                    driveChanged.Invoke(_app.Find<MemoryDrivePane>(), new object[] { drives, drives[card] });
                });

                _app.WaitFor(() => !_app.Api.SelectedDevice.CurrentDrive.Internal, "media card chosen");
            }
            finally
            {
                _app.RemoveDevice("drives");
            }
        }

        [Fact]
        public void MusicSyncWithTheDriveGoneGivesTheControlsBack()
        {
            // A private music folder holds one 10-byte .mp3 and a .wpl playlist naming it, and
            // XDG_MUSIC_DIR is pointed at it below.
            string music = Path.Combine(Path.GetTempPath(), "app-music-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(music);
            File.WriteAllBytes(Path.Combine(music, "a.mp3"), new byte[10]);
            File.WriteAllText(Path.Combine(music, "road.wpl"), "<smil><body><seq><media src=\"a.mp3\"/></seq></body></smil>");
            // The old environment value and media source are kept so the finally block can restore
            // them for later tests.
            string oldMusic = Environment.GetEnvironmentVariable("XDG_MUSIC_DIR");
            int oldSource = RegistryManager.getDefaultMediaSource();
            Environment.SetEnvironmentVariable("XDG_MUSIC_DIR", music);
            Connect("gone");
            try
            {
                IMusicService service = _app.Api.GetService<IMusicService>();
                service.RequestMusicSource(MediaSource.WMP);
                // Playlists become available only after the source request, hence the wait before
                // taking the first one.
                _app.WaitFor(() => service.HasPlaylists(), "the playlist");
                service.AddPlaylistForSync(service.GetPlaylists()[0]);
                // Deleting the device's internal folder after the playlist is queued means the
                // sync runs against a drive that is gone.
                Directory.Delete(Path.Combine(_app.Root, "gone", "internal"), true);

                _app.Click((Control)AppFixture.Field(_app.Find<MusicPane>(), "_btnSync"));

                // The click has been handled once the form answers again.
                Assert.True(_app.Ui(() => _app.Form.EnableSyncControls));
            }
            finally
            {
                Environment.SetEnvironmentVariable("XDG_MUSIC_DIR", oldMusic);
                RegistryManager.setDefaultMediaSource(oldSource);
                _app.RemoveDevice("gone");
                Directory.Delete(music, true);
            }
        }

        [Fact]
        public void AboutDialogShowsTheVersion()
        {
            Connect("about");
            try
            {
                // The help button opens the about dialog modally, so it is clicked through the
                // queued Click and the dialog is awaited.
                _app.Click((Control)AppFixture.Field(_app.Form, "_helpButton"));
                AboutDialog about = _app.WaitForDialog<AboutDialog>();

                string version = _app.Ui(() => ((Label)AppFixture.Field(about, "_lblProductVersion")).Text);
                // The dialog is closed before the assert, so a mismatch does not leave a modal
                // dialog blocking later tests.
                _app.Ui(() => about.Close());

                // The expected text is the Version resource formatted with the version of the
                // assembly holding MusicSyncAppOptions.
                Assert.Equal(string.Format(Language.Version, typeof(MusicSyncAppOptions).Assembly.GetName().Version), version);
            }
            finally
            {
                _app.RemoveDevice("about");
            }
        }

        [Fact]
        public void AutoplayMessageIsCancelled()
        {
            // Windows assigns QueryCancelAutoPlay a number by name, and a window that answers 1 to
            // it cancels autoplay.
            int message = RegisterWindowMessageW("QueryCancelAutoPlay");
            MethodInfo wndProc = typeof(MainForm).GetMethod("WndProc", BindingFlags.Instance | BindingFlags.NonPublic);

            // The handle is read on the UI thread. The Message sits in an object array because
            // WndProc takes it by ref, and reflection writes the ref result back into that array,
            // which the assert then reads.
            object[] args = { Message.Create(_app.Ui(() => _app.Form.Handle), message, IntPtr.Zero, IntPtr.Zero) };
            _app.Ui(() => wndProc.Invoke(_app.Form, args));

            Assert.Equal(new IntPtr(1), ((Message)args[0]).Result);
        }

        /// <summary>
        /// CharSet.Unicode matches the W (UTF-16) form of the function name.
        /// </summary>
        [DllImport("libWin32.so", CharSet = CharSet.Unicode)]
        private static extern int RegisterWindowMessageW(string name);

        private static uint NextPin()
        {
            // The counter starts at 0x30000000 plus a random multiple of 16 below 0x10000000; for
            // example, Next giving 2 makes the first PIN 0x30000020. Each call returns the current
            // value and then adds one. The static counter is shared by all test instances, which
            // run one at a time.
            return (uint)_nextPin++;
        }

        private void Connect(string name)
        {
            // Callers still have to remove the device themselves, in a finally block.
            _app.AddDevice(name, NextPin());
            CloseWelcome();
            WaitForTitle("9700");
        }

        private void CloseWelcome()
        {
            FirstLaunchDialog welcome = _app.WaitForDialog<FirstLaunchDialog>();
            // The name box is left alone, so the device keeps its default name, which the title
            // checks expect to be the model 9700.
            _app.Ui(() => ((Button)AppFixture.Field(welcome, "_btnOK")).PerformClick());
        }

        private void WaitForTitle(string deviceName)
        {
            // The caption must read the app title, " - " and the device name, e.g.
            // Language.MediaSyncTitle + " - 9700".
            _app.WaitFor(() => _app.Ui(() => _app.Form.Text) == Language.MediaSyncTitle + " - " + deviceName, "title with " + deviceName);
        }

        /// <summary>
        /// Waits until the password page is the page shown (a hidden page still says Visible under
        /// Mono) and asks for the given attempt of 3; returns its pane.
        /// </summary>
        private PasswordPane PasswordPrompt(int attempt)
        {
            GlobalStatusPane status = _app.Find<GlobalStatusPane>();
            CustomTabControl pages = (CustomTabControl)AppFixture.Field(status, "_tabDeviceStatus");
            PasswordPane pane = (PasswordPane)AppFixture.Field(status, "_panePassword");
            Label label = (Label)AppFixture.Field(pane, "_lblEnterDevicePassword");
            // The password label is followed by the attempts label in parentheses, formatted with
            // the attempt and 3; attempt 2 gives the text for 2 of 3.
            string text = string.Format(Language.PasswordLabel + " (" + Language.PasswordAttemptsLabel + ")", attempt, 3);
            // The selected page and the label are read in one UI call, so both values come from
            // the same moment.
            _app.WaitFor(() => _app.Ui(() => pages.SelectedTab == pane.Parent && label.Text == text), "password page asking for attempt " + attempt);
            return pane;
        }
    }
}
