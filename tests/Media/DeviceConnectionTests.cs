/*
 * Drives the media engine's device side from end to end: each test writes device folders under a
 * temporary root named by FolderDeviceMonitor.RootVariable, starts the process-wide engine
 * instance on its own thread, and reads the engine's events in order from a blocking queue. Start
 * maps each device event to a name in _events and calls the replaceable password and MTP handlers
 * along the way. Expect takes the names one at a time, waiting up to ten seconds for each.
 * AddDevice removes the engine's saved settings for a PIN before writing the folder, and Dispose
 * shuts the engine down, pauses and deletes the root.
 */
namespace Tests.Media
{
    using System;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Threading;
    using DeviceMonitor;
    using Torrora.Application.Utilities.Constants;
    using Torrora.Application.Utilities.Events;
    using Torrora.Media;
    using Torrora.Media.Device;
    using Torrora.Media.Sync;
    using Xunit;

    /// <summary>
    /// The engine's device side over the device stand-in (a folder per attached device). One
    /// class: the engine is one per process and the stand-in's root is a process setting.
    /// </summary>
    public sealed class DeviceConnectionTests : IDisposable
    {
        /// <summary>
        /// xUnit creates a new instance for each test, so each test gets its own empty device root.
        /// </summary>
        private readonly string _root = Path.Combine(Path.GetTempPath(), "media-devices-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Events arrive on the engine's threads; the blocking collection lets the test thread wait
        /// for them in order.
        /// </summary>
        private readonly BlockingCollection<string> _events = new BlockingCollection<string>();
        private IBBMusicSyncAPI _api;
        /// <summary>
        /// _failure and _welcome are set inside the handlers before the matching name is queued, so
        /// they are only read after Expect has taken that name.
        /// </summary>
        private UsbFailureReason _failure;
        private bool _welcome;

        public DeviceConnectionTests()
        {
            Directory.CreateDirectory(_root);
            // The variable is process-wide, so it applies to whichever engine start comes next.
            Environment.SetEnvironmentVariable(FolderDeviceMonitor.RootVariable, _root);
        }

        public void Dispose()
        {
            if (_api != null)
            {
                _api.Dispose();
            }
            // The 300 ms pause sits between shutting the engine down and the recursive delete of
            // the root.
            Thread.Sleep(300);
            Directory.Delete(_root, true);
        }

        [Fact]
        public void AttachedDeviceConnectsWithNameModelAndDrives()
        {
            // With no device folders yet, the engine first reports that none are attached; the
            // device added next has to be noticed while the engine is running.
            Start();
            Expect("NoDevicesAttached");
            Assert.False(_api.AreAnyDevicesAttached());

            // Descriptor lines are key=value pairs; WriteDevice puts the pin line first.
            AddDevice("phone", 0x2100000A, "model=9700", "encryption=ENCRYPTED");
            Expect("DeviceConnectionInitiated", "DeviceConnectionFinished");

            // The internal and card folders give two drives, the internal one current; the
            // user-chosen name starts as the model, and the current drive's capacity is 1L << 30 =
            // 1073741824 bytes.
            IGallaViaInfo device = _api.SelectedDevice;
            Assert.True(_welcome);
            Assert.True(_api.AreAnyDevicesAttached());
            Assert.Equal("9700", device.Model);
            Assert.Equal("9700", device.Settings.UserChosenName);
            Assert.Equal(EncryptionState.Enabled, device.EncryptionState);
            Assert.Equal(2, device.Drives.Count);
            Assert.Single(device.Drives, drive => drive.Internal);
            Assert.True(device.CurrentDrive.Internal);
            Assert.All(device.Drives, drive => Assert.True(drive.IsReady && drive.State == GallaViaDriveState.PassedTest));
            Assert.Equal(1L << 30, device.CurrentDrive.Capacity);
        }

        [Fact]
        public void SupportedDevicesListGivesTheImageOfTheModel()
        {
            // The list is read from the user's supported-devices folder. The first assertion stops
            // the test from overwriting an existing list, and the finally block deletes the one
            // written here.
            string list = Path.Combine(ConstantFolders.UserSupportedDevices.ToString(), ConstantFileNames.SupportedDevicesXml);
            Assert.False(File.Exists(list), "the test would replace a supported-devices list");
            Directory.CreateDirectory(Path.GetDirectoryName(list));
            File.WriteAllText(list, "<devices><device model=\"9700\" image=\"images/9700.png\" /></devices>");
            try
            {
                // Only the instance is taken, without calling InitializeMediaSync; FindByModel
                // gives the listed image path for "9700" and null for an unlisted model.
                _api = BBMusicSyncAPI.Instance;
                Assert.Equal("images/9700.png", _api.SupportedDevices.FindByModel("9700").ImagePath);
                Assert.Null(_api.SupportedDevices.FindByModel("8100"));
            }
            finally
            {
                File.Delete(list);
            }
        }

        [Fact]
        public void DetachedDeviceIsNoLongerSelected()
        {
            // The folder exists before Start, so the device is found at start-up rather than
            // through a later change.
            string folder = AddDevice("phone", 0x2100000B, "model=9700");
            Start();
            Expect("DeviceConnectionInitiated", "DeviceConnectionFinished");

            // Deleting the device's folder is what detaches it.
            Directory.Delete(folder, true);
            Expect("DeviceDetached");
            Assert.Null(_api.SelectedDevice);
            Assert.False(_api.AreAnyDevicesAttached());
        }

        [Fact]
        public void PasswordDeviceAsksUntilTheRightPassword()
        {
            // The password and the number of attempts come from the descriptor. Answers are
            // dequeued one per request: wrong first, then right.
            AddDevice("locked", 0x2100000C, "model=9700", "password=secret", "maxattempts=3");
            Queue<string> answers = new Queue<string>(new[] { "wrong", "secret" });
            List<string> requests = new List<string>();
            _apiPassword = request =>
            {
                // Each request is logged as the PIN in eight hex digits plus remaining and maximum
                // attempts, for example "2100000C 3/3" before the wrong answer and "2100000C 2/3"
                // after it.
                requests.Add(request.DevicePin.ToString("X8") + " " + request.AttemptsRemaining + "/" + request.MaxAttempts);
                request.Password = answers.Dequeue();
            };
            Start();

            Expect("DeviceConnectionInitiated", "PasswordRequired", "PasswordAttemptSubmitted",
                "PasswordRequired", "PasswordAttemptSubmitted", "DeviceConnectionFinished");
            Assert.Equal(new[] { "2100000C 3/3", "2100000C 2/3" }, requests);
            Assert.Equal(2, _api.SelectedDevice.Drives.Count);
        }

        [Fact]
        public void PasswordAttemptsRunningOutFailTheConnection()
        {
            AddDevice("locked", 0x2100000D, "model=9700", "password=secret", "maxattempts=2");
            // Always answering wrong with maxattempts=2 uses up both tries and ends in
            // DeviceConnectionFailed.
            _apiPassword = request => request.Password = "wrong";
            Start();

            Expect("DeviceConnectionInitiated", "PasswordRequired", "PasswordAttemptSubmitted",
                "PasswordRequired", "PasswordAttemptSubmitted", "DeviceConnectionFailed");
            Assert.Null(_api.SelectedDevice);
        }

        [Fact]
        public void MtpDeviceIsRefusedOnVetoAndSwitchedOtherwise()
        {
            // usbmode=MTP makes the engine raise DeviceInMTPMode. A veto fails the connection with
            // NotInMassStorageMode; without a veto the retry switches the device, seen as
            // usbmode=USBMS written back into its descriptor.
            string folder = AddDevice("mtp", 0x2100000E, "model=9700", "usbmode=MTP");
            bool veto = true;
            // The handler reads veto at call time, so setting it to false before the retry changes
            // the answer.
            _apiMtp = request =>
            {
                if (veto)
                {
                    request.Veto();
                }
            };
            Start();
            Expect("DeviceConnectionInitiated", "DeviceInMTPMode", "MtpOverrideSubmitted", "DeviceConnectionFailed");
            Assert.Equal(UsbFailureReason.NotInMassStorageMode, _failure);
            Assert.Null(_api.SelectedDevice);

            veto = false;
            _api.RetryLastConnectionAttempt();
            Expect("DeviceConnectionInitiated", "DeviceInMTPMode", "MtpOverrideSubmitted", "DeviceConnectionFinished");
            Assert.Equal(2, _api.SelectedDevice.Drives.Count);
            Assert.Contains("usbmode=USBMS", File.ReadAllLines(Path.Combine(folder, "device.txt")));
        }

        [Fact]
        public void FailingDeviceGivesItsReasonAndRetryConnects()
        {
            // The error line in the descriptor makes the connection fail, and the reported reason
            // is checked as given.
            string folder = AddDevice("booting", 0x2100000F, "model=9700", "error=80040214");
            Start();
            Expect("DeviceConnectionInitiated", "DeviceConnectionFailed");
            Assert.Equal(UsbFailureReason.InvokeEngineeringMode, _failure);

            // Rewriting the descriptor without the error line and then retrying must connect.
            File.WriteAllLines(Path.Combine(folder, "device.txt"), new[] { "pin=2100000F", "model=9700" });
            _api.RetryLastConnectionAttempt();
            Expect("DeviceConnectionInitiated", "DeviceConnectionFinished");
            Assert.Equal("9700", _api.SelectedDevice.Model);
        }

        [Fact]
        public void DriveChoiceAndReservedSpaceAreKeptAcrossARestart()
        {
            // On first connection the welcome is required and the card's settings are incomplete.
            // Choosing the card, reserving space and renaming are saved, and a second start on the
            // same PIN must read them back, this time without a welcome.
            AddDevice("phone", 0x21000010, "model=9700");
            Start();
            Expect("DeviceConnectionInitiated", "DeviceConnectionFinished");
            Assert.True(_welcome);
            IGallaViaDriveInfo card = _api.SelectedDevice.Drives.Single(drive => !drive.Internal);
            Assert.False(card.SettingsComplete);

            _api.ChangeBlackBerryDrive(card);
            Expect("DefaultDriveSet");
            card.ReservedSpace = 4096;
            _api.SelectedDevice.Settings.UserChosenName = "Mine";
            _api.SelectedDevice.SaveSettingsIfChanged();
            // The engine is disposed before the second Start, which must connect to the device
            // again.
            _api.Dispose();

            Start();
            Expect("DeviceConnectionInitiated", "DeviceConnectionFinished");
            IGallaViaInfo device = _api.SelectedDevice;
            Assert.False(_welcome);
            Assert.Equal("Mine", device.Settings.UserChosenName);
            Assert.False(device.CurrentDrive.Internal);
            Assert.Equal(4096, device.CurrentDrive.ReservedSpace);
            Assert.True(device.CurrentDrive.SettingsComplete);
        }

        [Fact]
        public void MemoryFiguresComeFromTheFilesOnTheCurrentDrive()
        {
            // 64K is 65536 bytes. The 1000 byte file counts as used space, the 500 byte song in
            // the sync folder counts as actual size, and free space is 65536 − 1000 − SyncSize.
            string folder = AddDevice("phone", 0x21000011, "model=9700", "capacity.internal=64K");
            File.WriteAllBytes(Path.Combine(folder, "internal", "other.bin"), new byte[1000]);
            string music = Path.Combine(folder, "internal", "home", "user", "music", "Media Sync");
            Directory.CreateDirectory(music);
            File.WriteAllBytes(Path.Combine(music, "song.mp3"), new byte[500]);
            BlockingCollection<MemoryInformationEventArgs> figures = new BlockingCollection<MemoryInformationEventArgs>();
            // The subscriber is attached before the engine thread starts, so the first figures are
            // not missed; figures marked as still updating are skipped.
            Start(api => api.GetService<IMusicService>().MemoryInformationChanged += (sender, e) =>
            {
                if (!e.IsUpdating)
                {
                    figures.Add(e);
                }
            });
            Expect("DeviceConnectionInitiated", "DeviceConnectionFinished");

            IMemoryBarInformation info = Take(figures).MemoryInformation;
            Assert.Equal(65536, info.Capacity);
            Assert.Equal(1000, info.UsedSize);
            Assert.Equal(500, info.ActualSize);
            Assert.Equal(65536 - 1000 - info.SyncSize, info.FreeSize);
            Assert.True(info.SelectionFitsAvailableSpace);

            // Reserving one byte more than the free space leaves the selection no room. The loop
            // takes figure sets until one says the selection no longer fits, and Take fails after
            // ten seconds if none does.
            _api.SelectedDevice.CurrentDrive.ReservedSpace = info.FreeSize + 1;
            _api.SelectedDevice.SaveSettingsIfChanged();
            while (Take(figures).MemoryInformation.SelectionFitsAvailableSpace)
            {
            }
        }

        /// <summary>
        /// The default handlers answer with an empty password and let an MTP switch go ahead.
        /// </summary>
        private Action<PasswordRequestEventArgs> _apiPassword = request => request.Password = string.Empty;

        private Action<VetoRequestEventArgs> _apiMtp = request => { };

        /// <summary>
        /// Starts the engine as the app does: InitializeMediaSync on a new thread.
        /// </summary>
        private void Start(Action<IBBMusicSyncAPI> subscribe = null)
        {
            _api = BBMusicSyncAPI.Instance;
            _api.NoDevicesAttached += (s, e) => _events.Add("NoDevicesAttached");
            _api.DeviceConnectionInitiated += (s, e) => _events.Add("DeviceConnectionInitiated");
            _api.DeviceConnectionFinished += (s, e) =>
            {
                _welcome = e.IsWelcomeRequired;
                _events.Add("DeviceConnectionFinished");
            };
            _api.DeviceConnectionFailed += (s, e) =>
            {
                _failure = e.FailureReason.FailureReason;
                _events.Add("DeviceConnectionFailed");
            };
            _api.PasswordRequired += (s, e) =>
            {
                _apiPassword(e);
                _events.Add("PasswordRequired");
            };
            _api.PasswordAttemptSubmitted += (s, e) => _events.Add("PasswordAttemptSubmitted");
            _api.DeviceInMTPMode += (s, e) =>
            {
                _apiMtp(e);
                _events.Add("DeviceInMTPMode");
            };
            _api.MtpOverrideSubmitted += (s, e) => _events.Add("MtpOverrideSubmitted");
            _api.DeviceDetached += (s, e) => _events.Add("DeviceDetached");
            _api.DefaultDriveSet += (s, e) => _events.Add("DefaultDriveSet");
            if (subscribe != null)
            {
                subscribe(_api);
            }
            // The thread captures this local rather than the field, so a later assignment to _api
            // does not change which engine it initializes.
            IBBMusicSyncAPI api = _api;
            new Thread(() => api.InitializeMediaSync(0, null, new LocalizedStrings("Autofill", "Unknown", "Compilations"))).Start();
        }

        /// <summary>
        /// Names must arrive in exactly this order; any other event arriving in between fails the
        /// comparison.
        /// </summary>
        private void Expect(params string[] names)
        {
            foreach (string name in names)
            {
                Assert.Equal(name, Take(_events));
            }
        }

        /// <summary>
        /// Waits up to 10 s for the next item and fails the test if none comes.
        /// </summary>
        private static T Take<T>(BlockingCollection<T> items)
        {
            T item;
            Assert.True(items.TryTake(out item, 10000), "nothing came within 10 s");
            return item;
        }

        /// <summary>
        /// A device folder with both volumes and its descriptor; the engine's settings for that
        /// PIN are removed so the device is new to this computer.
        /// </summary>
        private string AddDevice(string name, uint pin, params string[] lines)
        {
            // Saved settings live in a folder named by the PIN's eight hex digits under
            // application data; for example 0x21000010 gives "21000010".
            string settings = Path.Combine(ConstantFolders.ApplicationData.ToString(), pin.ToString("X8"));
            if (Directory.Exists(settings))
            {
                Directory.Delete(settings, true);
            }
            string folder = Path.Combine(_root, name);
            WriteDevice(folder, pin, lines);
            return folder;
        }

        /// <summary>
        /// A device folder of the device stand-in: both volumes, then the descriptor, written
        /// last and whole (replacing one already there), so the stand-in reads it as it is.
        /// </summary>
        internal static void WriteDevice(string folder, uint pin, IEnumerable<string> lines)
        {
            // The descriptor is written to device.tmp first and then moved or replaced, so it
            // never appears half-written. File.Replace is used when device.txt exists because
            // File.Move throws if the target is already there.
            Directory.CreateDirectory(Path.Combine(folder, "internal"));
            Directory.CreateDirectory(Path.Combine(folder, "card"));
            string temp = Path.Combine(folder, "device.tmp");
            string descriptor = Path.Combine(folder, "device.txt");
            File.WriteAllLines(temp, new[] { "pin=" + pin.ToString("X8") }.Concat(lines).ToArray());
            if (File.Exists(descriptor))
            {
                File.Replace(temp, descriptor, null);
            }
            else
            {
                File.Move(temp, descriptor);
            }
        }
    }
}
