/*
 * What every sync service shares: its events, the selection-change subscribers, deleting the
 * media it manages on a drive, and the memory figures of the current drive.
 *
 * Memory figures (bytes) for the current drive of the selected device:
 *   ActualSize = the files this service keeps in its folder on the drive;
 *   UsedSize   = all other files on the volume;
 *   SyncSize   = what this service's selection takes (SelectionSize);
 *   FreeSize   = Capacity - UsedSize - SyncSize (not below 0);
 *   the selection fits when UsedSize + SyncSize + ReservedSpace <= Capacity.
 */
namespace Torrora.Media.Sync
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Threading;
    using Torrora.Media.Device;
    using Torrora.Media.DynamicManageLogic;
    using Torrora.Media.Sync.Events;
    using Torrora.Media.Transport;

    internal abstract class SyncServiceBase : ISyncService
    {
        private EventHandler _selectionChanged;
        private int _transfers;
        private volatile bool _stopRequested;

        protected SyncServiceBase(BBMusicSyncAPI api)
        {
            Api = api;
        }

        protected BBMusicSyncAPI Api { get; private set; }

        /// <summary>
        /// The media source this service syncs.
        /// </summary>
        protected abstract MediaSource ServiceSource { get; }

        /// <summary>
        /// The folder, relative to a drive's media root, that holds the media this service puts
        /// on the device.
        /// </summary>
        protected abstract string ManagedFolderName { get; }

        public event EventHandler StartupInitiated;

        public event EventHandler<MediaSourceEventArgs> RefreshComplete;

        public event EventHandler MediaDeleteCompleted;

        public event EventHandler<MemoryInformationEventArgs> MemoryInformationChanged;

        public abstract bool WarnIfNothingToSync { get; }

        public abstract void ExecuteSync(SyncInfo info, MediaSource mediaSource);

        /// <summary>
        /// Loads what the service needs before a device can be served (its media sources).
        /// </summary>
        internal virtual void Initialize()
        {
        }

        /// <summary>
        /// Cancels a sync run of this service.
        /// </summary>
        internal void StopTransfer()
        {
            _stopRequested = true;
        }

        /// <summary>
        /// StopTransfer was called since the running sync began; a sync clears it when it starts.
        /// </summary>
        protected bool StopRequested
        {
            get { return _stopRequested; }
            set { _stopRequested = value; }
        }

        /// <summary>
        /// (Re)starts the service when it becomes the active one.
        /// </summary>
        public virtual void Activate()
        {
            EventRaiser.Raise(StartupInitiated, this);
            EventRaiser.Raise(RefreshComplete, this, new MediaSourceEventArgs(ServiceSource));
            UpdateMemoryInformation();
        }

        public void SubscribeToSelectionChanges(EventHandler handler)
        {
            _selectionChanged += handler;
        }

        public void UnSubscribeFromSelectionChanges(EventHandler handler)
        {
            _selectionChanged -= handler;
        }

        protected void OnSelectionChanged(EventArgs e)
        {
            EventHandler handler = _selectionChanged;
            if (handler != null)
            {
                handler(this, e);
            }
            UpdateMemoryInformation();
        }

        protected void OnRefreshComplete(MediaSource source)
        {
            EventRaiser.Raise(RefreshComplete, this, new MediaSourceEventArgs(source));
        }

        /// <summary>
        /// Deletes, on a worker thread, everything this service put on the drive, then tells
        /// MediaDeleteCompleted and the new memory figures of every service.
        /// </summary>
        public void DeleteManagedMediaInBackground(IGallaViaDriveInfo drive, MediaSource source)
        {
            ThreadPool.QueueUserWorkItem(delegate
            {
                string folder = GetManagedFolder(drive);
                if (Directory.Exists(folder))
                {
                    Directory.Delete(folder, true);
                }
                EventRaiser.Raise(MediaDeleteCompleted, this);
                Api.UpdateMemoryInformation();
            });
        }

        /// <summary>
        /// A transfer started by TransferInBackground has not ended yet.
        /// </summary>
        protected bool IsTransferring
        {
            get { return _transfers != 0; }
        }

        /// <summary>
        /// Clears StopRequested, then runs a transfer on a worker thread between SyncStarted and
        /// SyncCompleted. Denied access ends it as an access fault; another file error as the
        /// device gone (when disconnected says so), a full disk or a failure. completed runs last.
        /// </summary>
        protected void TransferInBackground(MediaSource mediaSource, Func<List<FileNotTransferred>, SyncResultStatus> transfer, Func<bool> disconnected, Action completed)
        {
            StopRequested = false;
            Interlocked.Increment(ref _transfers);
            ThreadPool.QueueUserWorkItem(delegate
            {
                Api.RaiseSyncStarted();
                List<FileNotTransferred> failures = new List<FileNotTransferred>();
                SyncResultStatus status;
                try
                {
                    status = transfer(failures);
                }
                catch (UnauthorizedAccessException)
                {
                    status = SyncResultStatus.AccessFault;
                }
                catch (IOException e)
                {
                    status = disconnected() ? SyncResultStatus.BlackBerryDisconnected : IsDiskFull(e) ? SyncResultStatus.DriveFull : SyncResultStatus.Failure;
                }
                finally
                {
                    Interlocked.Decrement(ref _transfers);
                }
                Progress(DataTransportStatus.StatusMessage.SyncComplete, null, 0, 0);
                Api.RaiseSyncCompleted(new SyncResult(mediaSource, status, failures));
                completed();
            });
        }

        private static bool IsDiskFull(IOException e)
        {
            const int diskFull = unchecked((int) 0x80070070);
            const int handleDiskFull = unchecked((int) 0x80070027);
            return e.HResult == diskFull || e.HResult == handleDiskFull;
        }

        protected void Progress(DataTransportStatus.StatusMessage message, string fileName, int current, int total)
        {
            Api.RaiseSyncProgress(new FileSyncStatusEventArgs(new DataTransportStatus(message), fileName, current, total));
        }

        protected string GetManagedFolder(IGallaViaDriveInfo drive)
        {
            return ManagedMedia.GetFolder(drive, ManagedFolderName);
        }

        /// <summary>
        /// Bytes the current selection of this service takes on the drive; by default what the
        /// service already keeps there.
        /// </summary>
        protected virtual long GetSelectionSize(IGallaViaDriveInfo drive, long managedSize)
        {
            return managedSize;
        }

        /// <summary>
        /// Tells that new figures are being computed, computes them for the current drive of the
        /// selected device (null figures when there is none) and tells them.
        /// </summary>
        internal void UpdateMemoryInformation()
        {
            IGallaViaInfo device = Api.SelectedDevice;
            IGallaViaDriveInfo drive = device == null ? null : device.CurrentDrive;
            if (drive == null || !drive.IsReady)
            {
                EventRaiser.Raise(MemoryInformationChanged, this, new MemoryInformationEventArgs(null, false));
                return;
            }
            MemoryBarInformation last = LastMemoryInformation;
            if (last != null)
            {
                EventRaiser.Raise(MemoryInformationChanged, this, new MemoryInformationEventArgs(last, true));
            }
            string volume = ((GallaViaDriveInfo) drive).VolumePath;
            long total = GetFolderSize(volume);
            long managed = GetFolderSize(GetManagedFolder(drive));
            long selection = GetSelectionSize(drive, managed);
            MemoryBarInformation figures = new MemoryBarInformation(drive.Capacity, total - managed, selection, managed, drive.ReservedSpace);
            LastMemoryInformation = figures;
            EventRaiser.Raise(MemoryInformationChanged, this, new MemoryInformationEventArgs(figures, false));
        }

        internal MemoryBarInformation LastMemoryInformation { get; private set; }

        /// <summary>
        /// Bytes this service may fill on the drive: its capacity less the reserved space and what
        /// the files outside the managed folder take.
        /// </summary>
        protected static long GetAvailableSpace(IGallaViaDriveInfo drive, string managedFolder)
        {
            return drive.Capacity - drive.ReservedSpace - (GetFolderSize(((GallaViaDriveInfo) drive).VolumePath) - GetFolderSize(managedFolder));
        }

        private static long GetFolderSize(string folder)
        {
            if (!Directory.Exists(folder))
            {
                return 0;
            }
            long size = 0;
            foreach (string file in Directory.GetFiles(folder, "*", SearchOption.AllDirectories))
            {
                size += new FileInfo(file).Length;
            }
            return size;
        }
    }

    internal class MemoryBarInformation : IMemoryBarInformation
    {
        public MemoryBarInformation(long capacity, long usedSize, long syncSize, long actualSize, long reservedSpace)
        {
            Capacity = capacity;
            UsedSize = usedSize;
            SyncSize = syncSize;
            ActualSize = actualSize;
            ReservedSpace = reservedSpace;
            FreeSize = Math.Max(0L, capacity - usedSize - syncSize);
            SelectionFitsAvailableSpace = usedSize + syncSize + reservedSpace <= capacity;
        }

        public bool SelectionFitsAvailableSpace { get; private set; }

        public long Capacity { get; private set; }

        public long UsedSize { get; private set; }

        public long SyncSize { get; private set; }

        public long FreeSize { get; private set; }

        public long ActualSize { get; private set; }

        public long ReservedSpace { get; private set; }
    }
}
