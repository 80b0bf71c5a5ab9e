/*
 * Drives the picture and picture-import services end to end through the shared API instance,
 * against a device kept in a plain folder and JPEG pictures generated under a per-test temp
 * folder. Start writes the device descriptor if it is absent, subscribes to engine events and runs
 * InitializeMediaSync on its own thread, then blocks until DeviceConnectionFinished. Asynchronous
 * outcomes (add-folder results, sync results and named events) land in blocking queues and are
 * taken in arrival order, each within 20 seconds. The constructor clears the library file and
 * device settings and turns preserve-quality off, Dispose restores them, and Restart disposes and
 * starts again to check what was persisted.
 */
namespace Tests.Pictures
{
    using System;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.IO;
    using System.Linq;
    using System.Threading;
    using DeviceMonitor;
    using Torrora.Application.Utilities;
    using Torrora.Application.Utilities.Constants;
    using Torrora.Application.Utilities.FileSystem;
    using Torrora.Media;
    using Torrora.Media.Device;
    using Torrora.Media.Pictures;
    using Torrora.Media.Sync;
    using Torrora.Media.Sync.SyncControllers.DesktopToDevice.Pictures;
    using Xunit;

    /// <summary>
    /// Parallel runs are turned off because every test rewrites the same library file, registry
    /// setting, environment variable and shared API instance.
    /// </summary>
    [CollectionDefinition("Pictures", DisableParallelization = true)]
    public class PicturesCollection
    {
    }

    /// <summary>
    /// The picture jobs through the engine as the app calls it, over the device stand-in, with
    /// pictures made here. The engine's picture settings and the preserve-quality choice of this
    /// computer are put back afterwards.
    /// </summary>
    [Collection("Pictures")]
    public sealed class PictureJobTests : IDisposable
    {
        /// <summary>
        /// Serves both as the device identity written into the descriptor and, as eight upper-case
        /// hex digits, as the name of the per-device settings folder.
        /// </summary>
        private const uint Pin = 0x21000100;
        /// <summary>
        /// A fresh root per test instance, with the GUID in "N" form (32 hex digits, no hyphens),
        /// so leftovers from another run never collide.
        /// </summary>
        private readonly string _temp = Path.Combine(Path.GetTempPath(), "pictures-" + Guid.NewGuid().ToString("N"));
        private readonly string _library = Path.Combine(ConstantFolders.ApplicationData.ToString(), ConstantFileNames.MediaSyncLibraryFileName);
        /// <summary>
        /// The engine's saved settings for this device, which are deleted so that selections from
        /// earlier runs cannot leak into a test.
        /// </summary>
        private readonly string _deviceSettings = Path.Combine(ConstantFolders.ApplicationData.ToString(), Pin.ToString("X8"));
        /// <summary>
        /// Null means no library file existed beforehand, so Dispose deletes the file instead of
        /// writing it back.
        /// </summary>
        private readonly byte[] _savedLibrary;
        /// <summary>
        /// Field initializers run before the constructor body, so this captures the machine's value
        /// before the constructor forces it off.
        /// </summary>
        private readonly bool _savedQuality = RegistryManager.GetPreservePictureQuality();
        /// <summary>
        /// Holds event names in the order the engine raises them; Expect compares them one by one.
        /// </summary>
        private readonly BlockingCollection<string> _events = new BlockingCollection<string>();
        /// <summary>
        /// Receives exactly one result for each InitiateAddPictureListToDesktopLibrary call made by
        /// Add.
        /// </summary>
        private readonly BlockingCollection<AddPictureFolderResult> _added = new BlockingCollection<AddPictureFolderResult>();
        private readonly BlockingCollection<SyncResult> _synced = new BlockingCollection<SyncResult>();
        private readonly string _device;
        /// <summary>
        /// Replaced on every Start, so Dispose only disposes the latest instance.
        /// </summary>
        private IBBMusicSyncAPI _api;

        public PictureJobTests()
        {
            // The library is read before it is deleted so that Dispose can restore it byte for
            // byte.
            _savedLibrary = File.Exists(_library) ? File.ReadAllBytes(_library) : null;
            File.Delete(_library);
            if (Directory.Exists(_deviceSettings))
            {
                Directory.Delete(_deviceSettings, true);
            }
            RegistryManager.SetPreservePictureQuality(false);
            Directory.CreateDirectory(Path.Combine(_temp, "devices"));
            // The variable named by FolderDeviceMonitor.RootVariable is pointed at the devices
            // folder, under which the "phone" folder becomes the device once Start writes its
            // descriptor.
            Environment.SetEnvironmentVariable(FolderDeviceMonitor.RootVariable, Path.Combine(_temp, "devices"));
            _device = Path.Combine(_temp, "devices", "phone");
        }

        public void Dispose()
        {
            // _api stays null if a test fails before Start.
            if (_api != null)
            {
                _api.Dispose();
            }
            // A short pause after disposal before the files the engine used are rewritten and the
            // temp tree is removed.
            Thread.Sleep(300);
            if (_savedLibrary != null)
            {
                File.WriteAllBytes(_library, _savedLibrary);
            }
            else
            {
                File.Delete(_library);
            }
            RegistryManager.SetPreservePictureQuality(_savedQuality);
            // The recursive delete also removes the device folder and everything synced or
            // imported into it.
            Directory.Delete(_temp, true);
        }

        [Fact]
        public void FoldersAreAddedKeptAndRemovedAndRefusedWithTheirReason()
        {
            Start();
            IPictureService service = _api.GetService<IPictureService>();
            string holiday = MakeFolder("Holiday", 3);

            // The second add of the same folder is refused as AlreadyExists, so the library keeps
            // a single Holiday entry.
            Assert.Equal(AddFolderFailureReason.None, Add(holiday));
            Assert.Equal(AddFolderFailureReason.AlreadyExists, Add(holiday));
            Assert.Equal(AddFolderFailureReason.RootFolder, Add("/"));
            // A folder on the device's card is refused even though it is an ordinary directory on
            // disk.
            Assert.Equal(AddFolderFailureReason.BlackBerryFolder, Add(Path.Combine(_device, "card")));
            // The name alone is MaxFilePathLength characters, so with the temp prefix the full
            // path is over the limit.
            Assert.Equal(AddFolderFailureReason.PathTooLong, Add(Path.Combine(_temp, new string('a', FullPath.MaxFilePathLength))));
            // The folder is never created; a missing folder is reported as AccessDenied.
            Assert.Equal(AddFolderFailureReason.AccessDenied, Add(Path.Combine(_temp, "missing")));
            string import = MakeFolder("Import", 0);
            // Once the import target is set, that same folder is refused as a library folder.
            _api.GetService<IPictureImportService>().PictureImportPath = new FolderPath(import);
            Assert.Equal(AddFolderFailureReason.ImportPathFolder, Add(import));

            // After the restart only Holiday remains, because every other add was refused.
            Restart();
            service = _api.GetService<IPictureService>();
            IPictureList list = service.GetPictureLists().Single();
            Assert.Equal(holiday, list.FolderPath.ToString());
            // The friendly path is the last folder name, not the full path.
            Assert.Equal("Holiday", list.FriendlyPath);
            Assert.Equal(3, list.PictureCount);
            Assert.Equal(3, service.GetPictures(list).Count);
            Assert.True(service.IsRunning);

            service.RemovePictureListFromDesktopLibrary(list);
            Assert.Empty(service.GetPictureLists());
            Restart();
            // The removal is persisted, not only applied in memory.
            Assert.Empty(_api.GetService<IPictureService>().GetPictureLists());
        }

        [Fact]
        public void SelectedFoldersSyncResizedAndWhatIsNoLongerSelectedGoes()
        {
            Start();
            IPictureService service = _api.GetService<IPictureService>();
            // The device's internal picture folder; synced lists go into its "Media Sync"
            // subfolder.
            string camera = Path.Combine(_device, "internal", "home", "user", "pictures");
            Directory.CreateDirectory(camera);
            // A file the sync did not put there, used later to show that the sync leaves it alone.
            File.WriteAllBytes(Path.Combine(camera, "IMG001.jpg"), new byte[10]);
            Add(MakeFolder("Holiday", 2, 800, 640));
            Add(MakeFolder("Garden", 1, 100, 100));
            IPictureList holiday = service.GetPictureLists().Single(list => list.FriendlyPath == "Holiday");
            IPictureList garden = service.GetPictureLists().Single(list => list.FriendlyPath == "Garden");
            Assert.True(service.WarnIfNothingToSync);

            service.SelectPictureListForSyncFromDesktop(holiday, true);
            SyncResult result = Sync(service);
            Assert.Equal(SyncResultStatus.Success, result.Status);
            Assert.Equal(MediaSource.Desktop, result.SyncMediaSource);
            string synced = Path.Combine(camera, "Media Sync");
            using (Image picture = Image.FromFile(Path.Combine(synced, "Holiday", "Holiday0.jpg")))
            {
                // With preserve-quality off, the 800x640 source is scaled by 0.75 to 600x480,
                // which keeps the 5:4 ratio (800/640 = 600/480 = 1.25).
                Assert.Equal(new Size(600, 480), picture.Size);
            }

            // Turning preserve-quality on before the next sync makes Garden copy unchanged, as the
            // byte comparison below checks.
            RegistryManager.SetPreservePictureQuality(true);
            service.DeselectPictureListForSyncFromDesktop(holiday, true);
            service.SelectPictureListForSyncFromDesktop(garden, true);
            Assert.Equal(SyncResultStatus.Success, Sync(service).Status);
            // Deselecting a list removes its folder from the device on the next sync.
            Assert.False(Directory.Exists(Path.Combine(synced, "Holiday")));
            Assert.Equal(File.ReadAllBytes(Path.Combine(_temp, "Garden", "Garden0.jpg")), File.ReadAllBytes(Path.Combine(synced, "Garden", "Garden0.jpg")));
            Assert.True(File.Exists(Path.Combine(camera, "IMG001.jpg")));

            Restart();
            // The selection made before the restart is the one reloaded.
            Assert.Equal("Garden", _api.GetService<IPictureService>().GetSelectedPictureLists().Single().FriendlyPath);
        }

        [Fact]
        public void SelectionTooLargeIsRefusedThenWhatFitsIsSynced()
        {
            // The extra descriptor line gives the device 64K of internal capacity, which the four
            // noisy pictures exceed.
            Start("capacity.internal=64K");
            RegistryManager.SetPreservePictureQuality(true);
            IPictureService service = _api.GetService<IPictureService>();
            // Random noise keeps the JPEGs large, and preserve-quality stops them being shrunk by
            // resizing.
            Add(MakeFolder("Noise", 4, 200, 200, true));
            service.SelectPictureListForSyncFromDesktop(service.GetPictureLists().Single(), true);
            string synced = Path.Combine(_device, "internal", "home", "user", "pictures", "Media Sync", "Noise");

            // Without accepting overflow, the sync reports MediaTooLarge and writes nothing at
            // all.
            Assert.Equal(SyncResultStatus.MediaTooLarge, Sync(service).Status);
            Assert.False(Directory.Exists(synced));

            // Accepting overflow copies what fits and reports the rest instead of refusing.
            SyncResult result = Sync(service, true);
            Assert.Equal(SyncResultStatus.Success, result.Status);
            int copied = Directory.GetFiles(synced).Length;
            Assert.InRange(copied, 1, 3);
            // Every picture that was not copied is listed, so copied plus listed always totals the
            // four made.
            Assert.Equal(4 - copied, result.FilesNotTransferred.Count);
            Assert.All(result.FilesNotTransferred, file => Assert.Equal(MediaItemStatus.DeviceFull, ((UnTransferredFile) file).UntransferredReason));
        }

        [Fact]
        public void PictureOptionsChangeTheSizeOfTheSelection()
        {
            BlockingCollection<IMemoryBarInformation> figures = new BlockingCollection<IMemoryBarInformation>();
            Start();
            IPictureService service = _api.GetService<IPictureService>();
            Add(MakeFolder("Holiday", 1, 700, 560, true));
            service.SelectPictureListForSyncFromDesktop(service.GetPictureLists().Single(), false);
            // Lets the work started by the selection settle before the handlers attach, so its
            // figures are not queued.
            Thread.Sleep(1000);
            service.MemoryInformationChanged += (sender, e) =>
            {
                // Only finished figures are queued; interim updates would make Take return a stale
                // size.
                if (!e.IsUpdating)
                {
                    figures.Add(e.MemoryInformation);
                }
            };
            service.StartupInitiated += (sender, e) => _events.Add("StartupInitiated");
            _api.PictureDestinationChanging += (sender, e) => _events.Add("PictureDestinationChanging");

            Assert.True(service.IsSelectionChangeAllowed, "the settings offer the preserve-quality option");
            _api.RefreshControllers(new RefreshControllerArgs(null, MediaSource.Unknown, true, false));
            // With preserve-quality off, the reported sync size is of the resized picture, which
            // is smaller than the source.
            long resized = Take(figures).SyncSize;
            RegistryManager.SetPreservePictureQuality(true);
            _api.RefreshControllers(new RefreshControllerArgs(null, MediaSource.Unknown, true, true));
            // With preserve-quality on, the sync size equals the source file's length exactly.
            Assert.Equal(new FileInfo(Path.Combine(_temp, "Holiday", "Holiday0.jpg")).Length, Take(figures).SyncSize);
            Assert.True(resized < new FileInfo(Path.Combine(_temp, "Holiday", "Holiday0.jpg")).Length);
            // The two refreshes must raise these events in exactly this order and no others before
            // them.
            Expect("StartupInitiated", "PictureDestinationChanging", "StartupInitiated");
        }

        [Fact]
        public void ImportCopiesAllOrOnlyNewCameraPictures()
        {
            Start();
            IPictureImportService import = _api.GetService<IPictureImportService>();
            PictureImportController controller = (PictureImportController) import.Controller;
            string camera = Path.Combine(_device, "internal", "home", "user", "pictures");
            // Two camera pictures, one on the card, and one inside "Media Sync", which the import
            // must not count as a camera picture.
            MakePictures(camera, "IMG", 2, 80, 60, false);
            MakePictures(Path.Combine(_device, "card", "GallaVia", "pictures"), "CARD", 1, 80, 60, false);
            MakePictures(Path.Combine(camera, "Media Sync", "Holiday"), "Holiday", 1, 80, 60, false);
            string target = MakeFolder("Imported", 0);
            // Null is the reason returned for a valid import target.
            Assert.Equal(AddFolderFailureReason.Null, import.IsValidPictureImportPath(new FolderPath(target)));
            import.PictureImportPath = new FolderPath(target);

            Assert.True(import.IsRunning && import.IsDestinationDriveAvailable && import.IsDestinationFolderAvailable);
            Assert.Equal(2, import.Library.GetMediaItems<IPictureList>().Count());
            // Three device pictures: the two camera shots and the card shot, leaving out the
            // synced copy.
            Assert.Equal(3, import.GetAllPicturesOnDevice().Count);
            Assert.Equal(3, controller.NewPicturesForImport.Count());

            import.IsAllPicturesImport = false;
            Assert.Equal(SyncResultStatus.Success, Sync(import).Status);
            Assert.Equal(new[] { "CARD0.jpg", "IMG0.jpg", "IMG1.jpg" }, Directory.GetFiles(target).Select(Path.GetFileName).OrderBy(name => name));
            // Once imported, pictures are no longer offered as new.
            Assert.Empty(controller.NewPicturesForImport);

            MakePictures(camera, "NEW", 1, 80, 60, false);
            // Deleting an imported picture from the target does not make it new again: only NEW0
            // is offered, so the target holds CARD0, IMG1 and NEW0.
            File.Delete(Path.Combine(target, "IMG0.jpg"));
            Assert.Equal("NEW0.jpg", controller.NewPicturesForImport.Single().FilePath.FileName);
            Sync(import);
            Assert.Equal(3, Directory.GetFiles(target).Length);

            import.IsAllPicturesImport = true;
            // The all-pictures choice is set before the restart to show that it persists.
            Restart();
            Assert.True(_api.GetService<IPictureImportService>().IsAllPicturesImport);
            Sync(_api.GetService<IPictureImportService>());
            // Importing all pictures brings IMG0 back, giving four files.
            Assert.Equal(4, Directory.GetFiles(target).Length);
        }

        [Fact]
        public void ImportFolderMustBeAWritableFolderOffTheDeviceAndOutsideTheLibrary()
        {
            Start();
            IPictureImportService import = _api.GetService<IPictureImportService>();
            string holiday = MakeFolder("Holiday", 1);
            Add(holiday);

            // A folder already in the picture library is refused as Duplicate.
            Assert.Equal(AddFolderFailureReason.Duplicate, import.IsValidPictureImportPath(new FolderPath(holiday)));
            Assert.Equal(AddFolderFailureReason.RootFolder, import.IsValidPictureImportPath(new FolderPath("/")));
            // Any folder on the device drive is refused as an import target.
            Assert.Equal(AddFolderFailureReason.GallaViaDrive, import.IsValidPictureImportPath(new FolderPath(Path.Combine(_device, "internal", "home"))));
            // A folder that does not exist is reported as Unauthorized here, unlike AccessDenied
            // for library folders.
            Assert.Equal(AddFolderFailureReason.Unauthorized, import.IsValidPictureImportPath(new FolderPath(Path.Combine(_temp, "missing"))));
        }

        [Fact]
        public void DeletingPicturesRemovesOnlyWhatTheSyncPutOnTheDrive()
        {
            Start();
            IPictureService service = _api.GetService<IPictureService>();
            string camera = Path.Combine(_device, "internal", "home", "user", "pictures");
            MakePictures(camera, "IMG", 1, 80, 60, false);
            Add(MakeFolder("Holiday", 1));
            service.SelectPictureListForSyncFromDesktop(service.GetPictureLists().Single(), true);
            Sync(service);
            Assert.True(File.Exists(Path.Combine(camera, "Media Sync", "Holiday", "Holiday0.jpg")));
            service.MediaDeleteCompleted += (sender, e) => _events.Add("MediaDeleteCompleted");

            // Runs in the background; the test waits for MediaDeleteCompleted before checking the
            // drive.
            service.DeleteManagedMediaInBackground(_api.SelectedDevice.CurrentDrive, MediaSource.Pictures);
            Expect("MediaDeleteCompleted");
            Assert.False(Directory.Exists(Path.Combine(camera, "Media Sync")));
            // The camera picture was not placed by the sync, so it survives the delete.
            Assert.True(File.Exists(Path.Combine(camera, "IMG0.jpg")));
        }

        private void Start(params string[] descriptor)
        {
            // The descriptor is written only once, so Restart reuses the device and keeps any
            // capacity line passed on the first Start.
            if (!File.Exists(Path.Combine(_device, "device.txt")))
            {
                Tests.Media.DeviceConnectionTests.WriteDevice(_device, Pin, new[] { "model=9700" }.Concat(descriptor));
            }
            _api = BBMusicSyncAPI.Instance;
            // Handlers are attached on every Start because each Start may hand back a new API
            // instance.
            _api.DeviceConnectionFinished += (sender, e) => _events.Add("DeviceConnectionFinished");
            _api.SyncCompleted += (sender, e) => _synced.Add(e);
            _api.GetService<IPictureService>().AddPictureListFinished += (sender, e) => _added.Add(e);
            // The local copy makes the thread initialize this instance even if _api is later
            // reassigned.
            IBBMusicSyncAPI api = _api;
            // Initialization runs on its own thread while the test blocks on
            // DeviceConnectionFinished.
            new Thread(() => api.InitializeMediaSync(0, null, new LocalizedStrings("Autofill", "Unknown", "Compilations"))).Start();
            Expect("DeviceConnectionFinished");
        }

        private void Restart()
        {
            _api.Dispose();
            Start();
        }

        private AddFolderFailureReason Add(string folder)
        {
            _api.GetService<IPictureService>().InitiateAddPictureListToDesktopLibrary(new LibraryFolder(new FolderPath(folder), true), false);
            AddPictureFolderResult result = Take(_added);
            // The folder is checked so that a result from another add cannot be mistaken for this
            // one.
            Assert.Equal(folder, result.Folder);
            return result.FailureReason;
        }

        private SyncResult Sync(ISyncService service, bool overflowAccepted = false)
        {
            // The picture service syncs from the desktop library, and the import service pulls
            // device pictures into the import folder.
            service.ExecuteSync(new SyncInfo(false, overflowAccepted), service is IPictureService ? MediaSource.Desktop : MediaSource.DevicePicturesForImport);
            return Take(_synced);
        }

        private string MakeFolder(string name, int count, int width = 80, int height = 60, bool noise = false)
        {
            string folder = Path.Combine(_temp, name);
            MakePictures(folder, name, count, width, height, noise);
            return folder;
        }

        private static void MakePictures(string folder, string name, int count, int width, int height, bool noise)
        {
            Directory.CreateDirectory(folder);
            // Seeded with count, so the same count always gives the same noise.
            Random random = new Random(count);
            for (int i = 0; i < count; i++)
            {
                using (Bitmap bitmap = new Bitmap(width, height))
                {
                    using (Graphics graphics = Graphics.FromImage(bitmap))
                    {
                        // The red channel steps by 40 per picture and wraps at 256 (i = 7 gives
                        // 280 % 256 = 24), so pictures in a folder differ.
                        graphics.Clear(Color.FromArgb(40 * i % 256, 120, 200));
                        graphics.DrawLine(Pens.Black, 0, 0, width, height);
                    }
                    // When noise is false the loop condition fails at once and no pixel is
                    // touched.
                    for (int x = 0; noise && x < width; x++)
                    {
                        for (int y = 0; y < height; y++)
                        {
                            // A random 24-bit colour ORed with 0xFF000000 for full opacity;
                            // unchecked is needed because that constant does not fit in an int.
                            bitmap.SetPixel(x, y, Color.FromArgb(random.Next(0x1000000) | unchecked((int) 0xFF000000)));
                        }
                    }
                    // Files are named by folder name and index, such as Holiday0.jpg, which the
                    // tests rely on.
                    bitmap.Save(Path.Combine(folder, name + i + ".jpg"), ImageFormat.Jpeg);
                }
            }
        }

        private void Expect(params string[] names)
        {
            foreach (string name in names)
            {
                // Events are taken in order, so a missing, extra or out-of-order event fails the
                // assert.
                Assert.Equal(name, Take(_events));
            }
        }

        private static T Take<T>(BlockingCollection<T> items)
        {
            T item;
            // Waits up to 20000 ms; a timeout fails the test with this message instead of hanging.
            Assert.True(items.TryTake(out item, 20000), "nothing came within 20 s");
            return item;
        }
    }
}
