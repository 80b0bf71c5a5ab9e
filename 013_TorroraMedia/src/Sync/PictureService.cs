/*
 * Pictures from folders of this computer to the picture folder of the device's current drive.
 * The desktop library (the folders) is kept for all devices; which folders go to a device is kept
 * per device. A sync puts the pictures of the selected folders, one device folder per library
 * folder, in the managed folder (resized unless picture quality is preserved) and removes what it
 * put there before that is no longer selected.
 */
namespace Torrora.Media.Sync
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Threading;
    using Torrora.Application.Utilities;
    using Torrora.Application.Utilities.Constants;
    using Torrora.Application.Utilities.FileSystem;
    using Torrora.Media.Device;
    using Torrora.Media.Images;
    using Torrora.Media.Pictures;
    using Torrora.Media.Sync.Events;
    using Torrora.Media.Sync.Image;
    using Torrora.Media.Transport;

    /// <summary>
    /// Keeps the desktop picture library and the connected device's selection of its folders, and
    /// syncs the selected pictures to the device's current drive. _lock guards both lists, and each
    /// settings file is locked on itself. Where both are taken, _lock comes first.
    /// </summary>
    internal class PictureService : SyncServiceBase, IPictureService
    {
        /// <summary>
        /// Library folders are kept in this computer's Settings, each with a + or - prefix for
        /// subfolders.
        /// </summary>
        private const string PictureFolderSetting = "PICTURE_FOLDER";
        /// <summary>
        /// Selected folders are kept in the device's settings file as plain folder paths.
        /// </summary>
        private const string SelectedPictureFolderSetting = "SELECTED_PICTURE_FOLDER";

        /// <summary>
        /// Guards _pictureLists and _selectedPictureLists, and the swap of _deviceSettings on
        /// connect and detach.
        /// </summary>
        private readonly object _lock = new object();
        private readonly List<PictureList> _pictureLists = new List<PictureList>();
        /// <summary>
        /// Holds the same PictureList objects as _pictureLists: only library folders get in, and
        /// removing a library folder removes it here too.
        /// </summary>
        private readonly List<PictureList> _selectedPictureLists = new List<PictureList>();
        /// <summary>
        /// Replaced at each device connection and set to null when no device is left selected.
        /// </summary>
        private SettingsFile _deviceSettings;
        /// <summary>
        /// Set by Initialize; until then IsRunning is false.
        /// </summary>
        private bool _started;
        /// <summary>
        /// Counts folder additions still running. It changes only through Interlocked.
        /// </summary>
        private int _adding;

        public PictureService(BBMusicSyncAPI api)
            : base(api)
        {
            // PictureImportService keeps its import folder and all/new choice in this same file.
            Settings = new SettingsFile(Path.Combine(ConstantFolders.ApplicationData.ToString(), ConstantFileNames.MediaSyncLibraryFileName));
            api.DeviceConnectionFinished += OnDeviceConnected;
            api.DeviceDetached += OnDeviceDetached;
        }

        /// <summary>
        /// The picture settings of this computer (library folders, import folder and choice).
        /// </summary>
        internal SettingsFile Settings { get; private set; }

        /// <summary>
        /// The picture settings of the connected device (selected folders, imported pictures);
        /// null without a device.
        /// </summary>
        internal SettingsFile DeviceSettings
        {
            get { return _deviceSettings; }
        }

        protected override MediaSource ServiceSource
        {
            get { return MediaSource.Desktop; }
        }

        protected override string ManagedFolderName
        {
            get { return ConstantFolders.DevicePictureFolderName + "\\" + ConstantFolders.DeviceSettingsFolderName; }
        }

        public event EventHandler AddPictureListStarted;

        public event EventHandler<AddPictureFolderResult> AddPictureListFinished;

        internal override void Initialize()
        {
            lock (_lock)
            {
                // Each stored entry is + or - followed by the path. For example, +D:\Photos is
                // D:\Photos with its subfolders, and -D:\Scans is D:\Scans alone.
                foreach (string folder in GetList(Settings, PictureFolderSetting))
                {
                    _pictureLists.Add(new PictureList(new FolderPath(folder.Substring(1)), folder[0] == '+'));
                }
                // Set inside the lock after the library is loaded, so IsRunning turns true only
                // once the folders are in place.
                _started = true;
            }
        }

        public IList<IPictureList> GetPictureLists()
        {
            lock (_lock)
            {
                // Returns a copy, so callers may walk it while the library changes.
                return new List<IPictureList>(_pictureLists.ToArray());
            }
        }

        public IList<IPictureList> GetSelectedPictureLists()
        {
            lock (_lock)
            {
                return new List<IPictureList>(_selectedPictureLists.ToArray());
            }
        }

        public IList<IPicture> GetPictures(IPictureList list)
        {
            PictureList pictureList = list as PictureList;
            // A list not made by this service gives an empty result rather than an error.
            return pictureList == null ? new List<IPicture>() : pictureList.GetPictures();
        }

        public void SelectPictureListForSyncFromDesktop(IPictureList list, bool notify)
        {
            lock (_lock)
            {
                PictureList pictureList = list as PictureList;
                // A folder outside the library, or one already selected, changes nothing and
                // raises nothing.
                if (!_pictureLists.Contains(pictureList) || _selectedPictureLists.Contains(pictureList))
                {
                    return;
                }
                _selectedPictureLists.Add(pictureList);
                // Saved inside the lock, so the stored selection matches the list.
                SaveSelection();
            }
            // The refresh runs on a worker thread, outside the lock.
            ChangeSelectionInBackground(notify);
        }

        public void DeselectPictureListForSyncFromDesktop(IPictureList list, bool notify)
        {
            lock (_lock)
            {
                // Only a folder that was selected gets saved and announced.
                if (!_selectedPictureLists.Remove(list as PictureList))
                {
                    return;
                }
                SaveSelection();
            }
            ChangeSelectionInBackground(notify);
        }

        /// <summary>
        /// Checks and adds the folder on a worker thread: AddPictureListStarted now,
        /// AddPictureListFinished with the reason it was refused (None when added), then the
        /// selection subscribers refresh.
        /// </summary>
        public void InitiateAddPictureListToDesktopLibrary(ILibraryFolder folder, bool allowRemovableMedia)
        {
            // Counted before the start event, so IsRunning already reads false for its
            // subscribers.
            Interlocked.Increment(ref _adding);
            EventRaiser.Raise(AddPictureListStarted, this);
            ThreadPool.QueueUserWorkItem(delegate
            {
                AddFolderFailureReason reason;
                try
                {
                    reason = CheckNewFolder(folder.Path, allowRemovableMedia);
                    if (reason == AddFolderFailureReason.None)
                    {
                        lock (_lock)
                        {
                            // The folder's own include-subfolders choice is stored with it.
                            _pictureLists.Add(new PictureList(folder.Path, folder.IncludeSubfolders));
                            SaveLibrary();
                        }
                    }
                }
                finally
                {
                    // Decremented before the finish event, so subscribers see IsRunning true again
                    // once no other addition runs.
                    Interlocked.Decrement(ref _adding);
                }
                // Raised for refusals too; the reason carries the outcome.
                EventRaiser.Raise(AddPictureListFinished, this, new AddPictureFolderResult(reason, folder.Path.ShellPath));
                if (reason == AddFolderFailureReason.None)
                {
                    // Only an added folder refreshes the selection subscribers.
                    OnSelectionChanged(EventArgs.Empty);
                }
            });
        }

        private AddFolderFailureReason CheckNewFolder(IFolderPath folder, bool allowRemovableMedia)
        {
            lock (_lock)
            {
                // Paths are compared with IsSamePath, not as text.
                if (_pictureLists.Exists(list => list.FolderPath.IsSamePath(folder)))
                {
                    return AddFolderFailureReason.AlreadyExists;
                }
            }
            // The import folder may not be a library folder; IsValidPictureImportPath refuses the
            // reverse.
            if (folder.IsSamePath(Api.GetService<IPictureImportService>().PictureImportPath))
            {
                return AddFolderFailureReason.ImportPathFolder;
            }
            // Library folders pass false as the third argument, with the caller's removable-media
            // choice last.
            return PictureFolderChecks.Check(folder, Api.SelectedDevice, false, allowRemovableMedia);
        }

        public void RemovePictureListFromDesktopLibrary(IPictureList list)
        {
            lock (_lock)
            {
                PictureList pictureList = list as PictureList;
                // A folder not in the library changes nothing and raises nothing.
                if (!_pictureLists.Remove(pictureList))
                {
                    return;
                }
                SaveLibrary();
                // A removed folder also leaves the selection. The device file is saved only when
                // the folder was selected.
                if (_selectedPictureLists.Remove(pictureList))
                {
                    SaveSelection();
                }
            }
            // A removal always notifies the subscribers.
            ChangeSelectionInBackground(true);
        }

        /// <summary>
        /// Started and not adding a folder.
        /// </summary>
        public bool IsRunning
        {
            get { return _started && _adding == 0; }
        }

        /// <summary>
        /// The selection and the picture options may change now: started, no folder being added
        /// and no sync running.
        /// </summary>
        public bool IsSelectionChangeAllowed
        {
            get { return IsRunning && !IsTransferring; }
        }

        public override bool WarnIfNothingToSync
        {
            get
            {
                lock (_lock)
                {
                    // The warning is wanted exactly when no folder is selected.
                    return _selectedPictureLists.Count == 0;
                }
            }
        }

        internal bool IsLibraryFolder(IFolderPath folder)
        {
            lock (_lock)
            {
                // Uses the same IsSamePath test as CheckNewFolder. PictureImportService calls it
                // to keep the import folder out of the library.
                return _pictureLists.Exists(list => list.FolderPath.IsSamePath(folder));
            }
        }

        /// <summary>
        /// Tells the subscribers (when asked) and the new memory figures on a worker thread.
        /// </summary>
        private void ChangeSelectionInBackground(bool notify)
        {
            ThreadPool.QueueUserWorkItem(delegate
            {
                // With notify false, only the memory figures are refreshed.
                if (notify)
                {
                    OnSelectionChanged(EventArgs.Empty);
                }
                else
                {
                    UpdateMemoryInformation();
                }
            });
        }

        private void OnDeviceConnected(object sender, DeviceStatusEventArgs e)
        {
            // The event is ignored when no device ended up selected.
            IGallaViaInfo device = Api.SelectedDevice;
            if (device == null)
            {
                return;
            }
            lock (_lock)
            {
                // Each device has its own settings file, found by its Pin. The cast needs the
                // concrete GallaViaInfo.
                _deviceSettings = new SettingsFile(BBMusicSyncAPI.GetDeviceSettingsPath(((GallaViaInfo) device).Pin, ConstantFileNames.MediaSyncLibraryFileName));
                // The previous device's selection is dropped before the new one is read.
                _selectedPictureLists.Clear();
                foreach (string folder in GetList(_deviceSettings, SelectedPictureFolderSetting))
                {
                    // Stored paths are matched to library folders by the exact text of
                    // FolderPath.ToString(), the form SaveSelection writes. A stored folder no
                    // longer in the library is skipped, and it leaves the stored list at the next
                    // save.
                    PictureList selected = _pictureLists.Find(list => list.FolderPath.ToString() == folder);
                    if (selected != null)
                    {
                        _selectedPictureLists.Add(selected);
                    }
                }
            }
            // Subscribers are told outside the lock.
            OnSelectionChanged(EventArgs.Empty);
        }

        private void OnDeviceDetached(object sender, DeviceAttachOrDetachEventArgs e)
        {
            // Another device may still be selected. Only when none is are the device settings and
            // the selection dropped.
            if (Api.SelectedDevice != null)
            {
                return;
            }
            lock (_lock)
            {
                _deviceSettings = null;
                _selectedPictureLists.Clear();
            }
        }

        private void SaveLibrary()
        {
            // Callers hold _lock, which keeps _pictureLists still while it is read.
            List<string> folders = new List<string>();
            foreach (PictureList list in _pictureLists)
            {
                // Writes the prefix Initialize reads back: + with subfolders, - without.
                folders.Add((list.IncludeSubfolders ? "+" : "-") + list.FolderPath);
            }
            lock (Settings)
            {
                SetList(Settings, PictureFolderSetting, folders);
                Settings.Save();
            }
        }

        private void SaveSelection()
        {
            // Without a device the selection changes in memory but is not stored.
            if (_deviceSettings == null)
            {
                return;
            }
            List<string> folders = new List<string>();
            foreach (PictureList list in _selectedPictureLists)
            {
                folders.Add(list.FolderPath.ToString());
            }
            lock (_deviceSettings)
            {
                SetList(_deviceSettings, SelectedPictureFolderSetting, folders);
                _deviceSettings.Save();
            }
        }

        /// <summary>
        /// The values of a list kept as NAME_COUNT and NAME_0, NAME_1, ...
        /// </summary>
        internal static List<string> GetList(SettingsFile settings, string name)
        {
            List<string> values = new List<string>();
            // A missing count reads as 0, giving an empty list. For example, PICTURE_FOLDER_COUNT
            // of 2 reads PICTURE_FOLDER_0 and PICTURE_FOLDER_1.
            long count = settings.Get(name + "_COUNT", 0L);
            for (int i = 0; i < count; i++)
            {
                values.Add(settings.Get(name + "_" + i, string.Empty));
            }
            return values;
        }

        internal static void SetList(SettingsFile settings, string name, IList<string> values)
        {
            // Entries past a smaller new count stay in the file but are never read, because
            // GetList stops at the count. The caller saves the file.
            settings.Set(name + "_COUNT", values.Count);
            for (int i = 0; i < values.Count; i++)
            {
                settings.Set(name + "_" + i, values[i]);
            }
        }

        /// <summary>
        /// What the selected folders take on the drive as the sync would write them.
        /// </summary>
        protected override long GetSelectionSize(IGallaViaDriveInfo drive, long managedSize)
        {
            long size = 0;
            // Uses the current picture-quality choice, so the figure matches what a sync started
            // now would write.
            foreach (PlannedPicture picture in Plan(GetManagedFolder(drive), RegistryManager.GetPreservePictureQuality()))
            {
                size += picture.Size;
            }
            return size;
        }

        /// <summary>
        /// Each picture of the selected folders with its place on the device and its size there;
        /// library folders with the same name go to numbered device folders.
        /// </summary>
        private List<PlannedPicture> Plan(string managedFolder, bool preserveQuality)
        {
            List<PictureList> selected;
            lock (_lock)
            {
                // The copy is taken under the lock; the slow size reads run without it.
                selected = new List<PictureList>(_selectedPictureLists);
            }
            List<PlannedPicture> plan = new List<PlannedPicture>();
            List<string> deviceFolders = new List<string>();
            foreach (PictureList list in selected)
            {
                string deviceFolder = list.FolderPath.FileName;
                // Names are compared without case, and a clash takes the next free number from 2.
                // Three selected folders named Trips go to Trips, Trips (2) and Trips (3). The
                // selection order decides which one gets which number.
                for (int number = 2; deviceFolders.Contains(deviceFolder.ToLowerInvariant()); number++)
                {
                    deviceFolder = list.FolderPath.FileName + " (" + number + ")";
                }
                deviceFolders.Add(deviceFolder.ToLowerInvariant());
                // The trailing separator is trimmed, so Substring(source.Length + 1) below skips
                // exactly one separator and keeps the path under the library folder.
                string source = list.FolderPath.DotNetPath.TrimEnd(Path.DirectorySeparatorChar);
                foreach (IPicture picture in list.GetPictures())
                {
                    string path = picture.FilePath.DotNetPath;
                    long size;
                    try
                    {
                        // The picture's size as the device would get it, resized unless quality is
                        // preserved.
                        size = PictureResizer.GetDeviceSize(path, preserveQuality);
                    }
                    catch (Exception e)
                    {
                        // A picture that cannot be read is planned with size 0 and stays in the
                        // plan. Other exceptions go up.
                        if (!(e is IOException || e is UnauthorizedAccessException || e is OutOfMemoryException || e is ArgumentException))
                        {
                            throw;
                        }
                        size = 0;
                    }
                    // Example: D:\Photos holding Trip\a.jpg gives managedFolder\Photos\Trip\a.jpg,
                    // or Photos (2) on a name clash.
                    string target = Path.Combine(Path.Combine(managedFolder, deviceFolder), path.Substring(source.Length + 1));
                    plan.Add(new PlannedPicture(path, target, size));
                }
            }
            return plan;
        }

        /// <summary>
        /// Starts the sync of the selected folders to the current drive on a worker thread.
        /// </summary>
        public override void ExecuteSync(SyncInfo info, MediaSource mediaSource)
        {
            IGallaViaInfo device = Api.SelectedDevice;
            // The current drive is captured, and the run writes to this drive even if the device's
            // current drive changes.
            IGallaViaDriveInfo drive = device == null ? null : device.CurrentDrive;
            if (drive == null || !drive.IsReady)
            {
                throw new DriveNotReadyException("No drive of a device to sync pictures to.");
            }
            bool preserveQuality = RegistryManager.GetPreservePictureQuality();
            // The quality choice is fixed for the run. The background transfer also gets a test
            // for the drive no longer being ready, and a memory refresh.
            TransferInBackground(mediaSource, failures => Transfer(drive, preserveQuality, info.OverflowAccepted, failures),
                () => !drive.IsReady, UpdateMemoryInformation);
        }

        private SyncResultStatus Transfer(IGallaViaDriveInfo drive, bool preserveQuality, bool overflowAccepted, List<FileNotTransferred> failures)
        {
            Progress(DataTransportStatus.StatusMessage.SynchProgress, null, 0, 0);
            string managedFolder = GetManagedFolder(drive);
            List<PlannedPicture> plan = Plan(managedFolder, preserveQuality);
            long available = GetAvailableSpace(drive, managedFolder);
            long total = 0;
            foreach (PlannedPicture picture in plan)
            {
                total += picture.Size;
            }
            // The whole sync is refused unless the user accepted the overflow.
            if (total > available && !overflowAccepted)
            {
                return SyncResultStatus.MediaTooLarge;
            }
            List<PlannedPicture> fitting = new List<PlannedPicture>();
            Dictionary<string, PlannedPicture> targets = new Dictionary<string, PlannedPicture>();
            long used = 0;
            foreach (PlannedPicture picture in plan)
            {
                // A picture that would pass the free space is reported DeviceFull and left out,
                // while later smaller ones may still be taken.
                if (used + picture.Size > available)
                {
                    failures.Add(new UnTransferredFile(Path.GetFileName(picture.Source), picture.Source, MediaItemStatus.DeviceFull));
                    continue;
                }
                used += picture.Size;
                fitting.Add(picture);
                // Maps each kept target path to its planned picture for the removal pass below.
                targets[picture.Target] = picture;
            }

            Progress(DataTransportStatus.StatusMessage.DeletingProgress, null, 0, fitting.Count);
            List<string> changedFolders = new List<string>();
            if (Directory.Exists(managedFolder))
            {
                // Stale images go before any copying, so their space is free for the new files.
                // Files that are not images are left alone.
                foreach (string file in Directory.GetFiles(managedFolder, "*", SearchOption.AllDirectories))
                {
                    PlannedPicture picture;
                    // An image is deleted when it is not a kept target or holds an old version.
                    // The lookup compares text exactly, so targets must be in the form
                    // Directory.GetFiles returns under managedFolder.
                    if (ImageFileTypes.IsImageFile(file) && (!targets.TryGetValue(file, out picture) || !IsUpToDate(picture)))
                    {
                        File.Delete(file);
                        changedFolders.Add(Path.GetDirectoryName(file));
                    }
                }
                // Folders emptied by the deletion are removed too.
                RemoveEmptyFolders(managedFolder);
            }

            for (int i = 0; i < fitting.Count; i++)
            {
                if (StopRequested)
                {
                    // A cancel returns at once, skipping the thumbnail pass and Finalize.
                    return SyncResultStatus.UserCancelled;
                }
                PlannedPicture picture = fitting[i];
                string name = Path.GetFileName(picture.Source);
                Progress(DataTransportStatus.StatusMessage.FileCopyStarted, name, i, fitting.Count);
                // A picture already there in this version is not rewritten, but its progress is
                // still reported.
                if (!IsUpToDate(picture))
                {
                    byte[] data;
                    try
                    {
                        data = PictureResizer.GetDeviceData(picture.Source, preserveQuality);
                    }
                    catch (Exception e)
                    {
                        // A picture that cannot be read or converted is reported and skipped.
                        // Other exceptions go up.
                        if (!(e is IOException || e is UnauthorizedAccessException || e is OutOfMemoryException || e is ArgumentException))
                        {
                            throw;
                        }
                        failures.Add(new SyncErrorFile(name, picture.Source, DataTransportStatus.StatusMessage.FileCopyStarted));
                        continue;
                    }
                    // Creates the numbered device folder and any subfolders on first use.
                    Directory.CreateDirectory(Path.GetDirectoryName(picture.Target));
                    File.WriteAllBytes(picture.Target, data);
                    // The source's write time is what IsUpToDate compares on the next run.
                    File.SetLastWriteTimeUtc(picture.Target, File.GetLastWriteTimeUtc(picture.Source));
                    changedFolders.Add(Path.GetDirectoryName(picture.Target));
                }
                Progress(DataTransportStatus.StatusMessage.FileCopyComplete, name, i + 1, fitting.Count);
            }

            // The device makes the thumbnails of a changed folder anew when it finds none.
            Progress(DataTransportStatus.StatusMessage.ThumbProgress, null, fitting.Count, fitting.Count);
            // A folder may be listed more than once; the existence check makes repeats harmless.
            foreach (string folder in changedFolders)
            {
                string thumbnails = DeviceThumbnails.GetPath(folder);
                if (File.Exists(thumbnails))
                {
                    File.Delete(thumbnails);
                }
            }
            Progress(DataTransportStatus.StatusMessage.Finalize, null, fitting.Count, fitting.Count);
            return SyncResultStatus.Success;
        }

        /// <summary>
        /// The device holds this version of the picture: same size, same time as the source.
        /// </summary>
        private static bool IsUpToDate(PlannedPicture picture)
        {
            FileInfo target = new FileInfo(picture.Target);
            // The length is compared with the planned size, so GetDeviceSize must give the length
            // GetDeviceData writes, or the picture is rewritten at every sync. Changing the
            // quality choice changes the sizes and rewrites the pictures.
            return target.Exists && target.Length == picture.Size && target.LastWriteTimeUtc == File.GetLastWriteTimeUtc(picture.Source);
        }

        private static void RemoveEmptyFolders(string folder)
        {
            // Works depth first, so a folder emptied by removing its children is removed too. The
            // folder passed in is never deleted.
            foreach (string child in Directory.GetDirectories(folder))
            {
                RemoveEmptyFolders(child);
                if (Directory.GetFileSystemEntries(child).Length == 0)
                {
                    Directory.Delete(child);
                }
            }
        }

        /// <summary>
        /// One planned copy: the source path on this computer, the target path on the drive and the
        /// size there. Each is set once in the constructor.
        /// </summary>
        private class PlannedPicture
        {
            public PlannedPicture(string source, string target, long size)
            {
                Source = source;
                Target = target;
                Size = size;
            }

            public string Source { get; private set; }

            public string Target { get; private set; }

            public long Size { get; private set; }
        }
    }
}
