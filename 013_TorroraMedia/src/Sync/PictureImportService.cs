/*
 * Camera pictures from the device (the picture folder of each of its drives) to the picture
 * import folder on this computer. The import folder and the all/new choice are kept for this
 * computer; the pictures imported from a device are kept per device, and those never imported
 * are its new pictures.
 */
namespace Torrora.Media.Sync
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using Torrora.Application.Utilities.Constants;
    using Torrora.Application.Utilities.FileSystem;
    using Torrora.Media.Device;
    using Torrora.Media.Pictures;
    using Torrora.Media.Sync.SyncControllers.DesktopToDevice.Pictures;
    using Torrora.Media.Transport;

    /// <summary>
    /// Imports camera pictures from the device into a folder on this computer. It keeps no settings
    /// file of its own. The import folder and the all/new choice go in the picture service's
    /// Settings. The import keys go in that service's DeviceSettings. Both services lock each file
    /// on the file object itself.
    /// </summary>
    internal class PictureImportService : SyncServiceBase, IPictureImportService
    {
        private const string PictureImportPathSetting = "PICTURE_IMPORT_PATH";
        private const string AllPicturesImportSetting = "ALL_PICTURES_IMPORT";
        /// <summary>
        /// Names the list of import keys (see GetImportKey) in each device's settings file. The
        /// list is read and written through PictureService.GetList and SetList.
        /// </summary>
        private const string ImportedPictureSetting = "IMPORTED_PICTURE";

        /// <summary>
        /// Built with this service. It is handed out as Controller and asked for
        /// NewPicturesForImport when only new pictures are imported.
        /// </summary>
        private readonly PictureImportController _controller;
        /// <summary>
        /// Set by Activate and never cleared. Until then, device connections raise no selection
        /// change.
        /// </summary>
        private bool _activated;

        public PictureImportService(BBMusicSyncAPI api)
            : base(api)
        {
            _controller = new PictureImportController(this);
            // After activation, each finished device connection refreshes the selection
            // subscribers, so the list of new pictures follows the connected device.
            api.DeviceConnectionFinished += delegate
            {
                if (_activated)
                {
                    OnSelectionChanged(EventArgs.Empty);
                }
            };
        }

        /// <summary>
        /// Once started, the camera pictures are told anew at each device connection.
        /// </summary>
        public override void Activate()
        {
            _activated = true;
            base.Activate();
        }

        protected override MediaSource ServiceSource
        {
            get { return MediaSource.DevicePicturesForImport; }
        }

        protected override string ManagedFolderName
        {
            get { return ConstantFolders.DevicePictureFolderName; }
        }

        private PictureService PictureService
        {
            // Cast to the concrete service because Settings, DeviceSettings, GetList and SetList
            // are on PictureService, not on its interface.
            get { return (PictureService) Api.GetService<IPictureService>(); }
        }

        private SettingsFile Settings
        {
            get { return PictureService.Settings; }
        }

        public bool IsAllPicturesImport
        {
            get
            {
                // PictureService saves the library folders in this same file, so every read and
                // write here locks on it.
                lock (Settings)
                {
                    // A missing setting reads as false, and so does any stored text other than
                    // bool.TrueString.
                    return Settings.Get(AllPicturesImportSetting, bool.FalseString) == bool.TrueString;
                }
            }
            set
            {
                lock (Settings)
                {
                    // Saved at once, so the choice outlasts the session.
                    Settings.Set(AllPicturesImportSetting, value);
                    Settings.Save();
                }
            }
        }

        /// <summary>
        /// A device is connected and no import runs.
        /// </summary>
        public bool IsRunning
        {
            get { return Api.SelectedDevice != null && !IsTransferring; }
        }

        public bool IsDestinationDriveAvailable
        {
            // Only the root of the import path has to exist, so a missing import folder on a
            // present drive still counts as available here.
            get { return PictureImportPath != null && PictureImportPath.RootFolderPath.Exists; }
        }

        public bool IsDestinationFolderAvailable
        {
            // Unlike IsDestinationDriveAvailable, this needs the folder itself to exist.
            get { return PictureImportPath != null && PictureImportPath.Exists; }
        }

        /// <summary>
        /// The camera folders of the connected device's ready drives.
        /// </summary>
        private List<PictureList> GetCameraFolders()
        {
            List<PictureList> folders = new List<PictureList>();
            IGallaViaInfo device = Api.SelectedDevice;
            if (device != null)
            {
                foreach (IGallaViaDriveInfo drive in device.Drives)
                {
                    // Drives that are not ready are skipped; they do not fail the whole list.
                    if (drive.IsReady)
                    {
                        // The false leaves out the camera folder's subfolders. PictureService
                        // passes its include-subfolders choice in this place.
                        folders.Add(new PictureList(new FolderPath(GetManagedFolder(drive)), false));
                    }
                }
            }
            return folders;
        }

        public IList<IPicture> GetAllPicturesOnDevice()
        {
            List<IPicture> pictures = new List<IPicture>();
            foreach (PictureList folder in GetCameraFolders())
            {
                // Pictures are gathered drive by drive, in the order the device lists its drives.
                pictures.AddRange(folder.GetPictures());
            }
            return pictures;
        }

        /// <summary>
        /// The device's camera folders; null without a device.
        /// </summary>
        public IMediaLibrary Library
        {
            // A new library is built on each read, so it shows the drives that are ready at that
            // moment.
            get { return Api.SelectedDevice == null ? null : new DevicePictureLibrary(GetCameraFolders()); }
        }

        public object Controller
        {
            get { return _controller; }
        }

        /// <summary>
        /// The import folder; the user's picture folder until another is chosen.
        /// </summary>
        public IFolderPath PictureImportPath
        {
            get
            {
                lock (Settings)
                {
                    // The stored text is wrapped in a new FolderPath on each read.
                    return new FolderPath(Settings.Get(PictureImportPathSetting, SpecialFolders.MyPictures.ToString()));
                }
            }
            set
            {
                lock (Settings)
                {
                    // No check is made here; IsValidPictureImportPath is a separate call.
                    Settings.Set(PictureImportPathSetting, value);
                    Settings.Save();
                }
            }
        }

        /// <summary>
        /// None (Null) when the folder can take imported pictures; a desktop picture folder is a
        /// Duplicate.
        /// </summary>
        public AddFolderFailureReason IsValidPictureImportPath(IFolderPath path)
        {
            // Library folders are refused first. PictureService refuses the import folder as a
            // library folder, so the two never share a folder.
            if (PictureService.IsLibraryFolder(path))
            {
                return AddFolderFailureReason.Duplicate;
            }
            // Passes true as the third argument where library folder checks pass false, and false
            // for removable media.
            return PictureFolderChecks.Check(path, Api.SelectedDevice, true, false);
        }

        /// <summary>
        /// The camera pictures that were never imported from the connected device.
        /// </summary>
        internal List<IPicture> GetNewPicturesOnDevice()
        {
            HashSet<string> imported = new HashSet<string>();
            SettingsFile deviceSettings = PictureService.DeviceSettings;
            // Without a device settings file nothing counts as imported, so every camera picture
            // is new.
            if (deviceSettings != null)
            {
                lock (deviceSettings)
                {
                    imported.UnionWith(PictureService.GetList(deviceSettings, ImportedPictureSetting));
                }
            }
            List<IPicture> pictures = new List<IPicture>();
            foreach (IPicture picture in GetAllPicturesOnDevice())
            {
                // Pictures are matched by name, size and write time, not by path. A picture that
                // moves to another camera folder with the same three values still counts as
                // imported.
                if (!imported.Contains(GetImportKey(picture.FilePath.DotNetPath)))
                {
                    pictures.Add(picture);
                }
            }
            return pictures;
        }

        private static string GetImportKey(string path)
        {
            // Reads the file's details from the device on each call. For IMG_0001.JPG of 2,048,000
            // bytes the key is IMG_0001.JPG|2048000| followed by its UTC write time in ticks, so a
            // renamed or edited picture gets a new key.
            FileInfo file = new FileInfo(path);
            return file.Name + "|" + file.Length + "|" + file.LastWriteTimeUtc.Ticks;
        }

        public override bool WarnIfNothingToSync
        {
            get { return true; }
        }

        /// <summary>
        /// Starts copying all or only the new camera pictures to the import folder on a worker
        /// thread.
        /// </summary>
        public override void ExecuteSync(SyncInfo info, MediaSource mediaSource)
        {
            // The picture list, import folder and device settings file are all taken now, so they
            // stay fixed for the run even if settings or the device change meanwhile.
            IGallaViaInfo device = Api.SelectedDevice;
            if (device == null)
            {
                throw new DriveNotReadyException("No device to import pictures from.");
            }
            // The chosen pictures go into a new list owned by this run.
            List<IPicture> pictures = new List<IPicture>(IsAllPicturesImport ? GetAllPicturesOnDevice() : _controller.NewPicturesForImport);
            IFolderPath destination = PictureImportPath;
            SettingsFile deviceSettings = PictureService.DeviceSettings;
            // Hands the base class's background transfer three delegates: the import, a test for
            // the device having gone, and a refresh of the selection subscribers.
            TransferInBackground(mediaSource, failures => Import(pictures, destination, deviceSettings, info.OverflowAccepted, failures),
                () => Api.SelectedDevice == null, () => OnSelectionChanged(EventArgs.Empty));
        }

        private SyncResultStatus Import(List<IPicture> pictures, IFolderPath destination, SettingsFile deviceSettings, bool overflowAccepted, List<FileNotTransferred> failures)
        {
            Progress(DataTransportStatus.StatusMessage.SynchProgress, null, 0, pictures.Count);
            long total = 0;
            foreach (IPicture picture in pictures)
            {
                total += picture.FilePath.FileSizeInBytes;
            }
            // Free space on the import folder's drive.
            long available = PictureFolderChecks.GetAvailableFreeSpace(destination);
            // With 500 MB of pictures and 300 MB free, the run ends with MediaTooLarge before any
            // copy, unless the user accepted the overflow.
            if (total > available && !overflowAccepted)
            {
                return SyncResultStatus.MediaTooLarge;
            }
            // The device's known keys are loaded once and written back once after the loop, so the
            // file is saved a single time per run.
            List<string> imported = new List<string>();
            if (deviceSettings != null)
            {
                lock (deviceSettings)
                {
                    imported = PictureService.GetList(deviceSettings, ImportedPictureSetting);
                }
            }
            SyncResultStatus status = SyncResultStatus.Success;
            long used = 0;
            for (int i = 0; i < pictures.Count; i++)
            {
                if (StopRequested)
                {
                    status = SyncResultStatus.UserCancelled;
                    // The loop uses break, not return, so the keys of pictures imported before the
                    // cancel are still saved.
                    break;
                }
                string source = pictures[i].FilePath.DotNetPath;
                string name = Path.GetFileName(source);
                long size = pictures[i].FilePath.FileSizeInBytes;
                // With overflow accepted, each picture that would pass the free space is reported
                // DeviceFull, and later smaller ones may still fit. Example: with 300 MB free and
                // pictures of 200, 150 and 80 MB, the first and third are copied and the second
                // fails.
                if (used + size > available)
                {
                    failures.Add(new UnTransferredFile(name, source, MediaItemStatus.DeviceFull));
                    continue;
                }
                Progress(DataTransportStatus.StatusMessage.FileCopyStarted, name, i, pictures.Count);
                string key = GetImportKey(source);
                try
                {
                    // A null target means a file of that name and size is already there. Nothing
                    // is copied, but the picture still counts as imported.
                    string target = GetImportTarget(destination.DotNetPath, name, size);
                    if (target != null)
                    {
                        File.Copy(source, target);
                        // The copy gets the source's write time.
                        File.SetLastWriteTimeUtc(target, File.GetLastWriteTimeUtc(source));
                    }
                }
                catch (FileNotFoundException)
                {
                    // A picture gone from the device is reported and gets no key. Other exceptions
                    // are not caught here.
                    failures.Add(new SyncErrorFile(name, source, DataTransportStatus.StatusMessage.FileCopyStarted));
                    continue;
                }
                // The size counts against the free space whether the picture was copied or found
                // already there.
                used += size;
                // A key is added only once, even when a picture is imported again.
                if (!imported.Contains(key))
                {
                    imported.Add(key);
                }
                Progress(DataTransportStatus.StatusMessage.FileCopyComplete, name, i + 1, pictures.Count);
            }
            Progress(DataTransportStatus.StatusMessage.Finalize, null, pictures.Count, pictures.Count);
            if (deviceSettings != null)
            {
                lock (deviceSettings)
                {
                    // Written even after a cancel. Without a device settings file the keys of this
                    // run are not kept.
                    PictureService.SetList(deviceSettings, ImportedPictureSetting, imported);
                    deviceSettings.Save();
                }
            }
            return status;
        }

        /// <summary>
        /// Where the picture goes in the import folder: its own name, or the name numbered when
        /// another picture has it; null when a file of that name and size is there already.
        /// </summary>
        private static string GetImportTarget(string folder, string name, long size)
        {
            // Numbering starts at 1. Example: if a.jpg and a (1).jpg exist in other sizes, the
            // result is a (2).jpg; if a (1).jpg has the picture's size, the result is null.
            string target = Path.Combine(folder, name);
            for (int number = 1; File.Exists(target); number++)
            {
                // Only the length is compared, so a different picture with the same name and size
                // is taken as already there.
                if (new FileInfo(target).Length == size)
                {
                    return null;
                }
                target = Path.Combine(folder, Path.GetFileNameWithoutExtension(name) + " (" + number + ")" + Path.GetExtension(name));
            }
            return target;
        }
    }
}
