/*
 * What the app gives a sync run and gets back from it, and the event arguments of the services.
 */
namespace Torrora.Media.Sync
{
    using System;
    using System.Collections.Generic;
    using Torrora.Media.Device;
    using Torrora.Media.Transport;

    public class SyncInfo
    {
        public SyncInfo(bool autofill, bool overflowAccepted)
        {
            Autofill = autofill;
            OverflowAccepted = overflowAccepted;
        }

        /// <summary>
        /// Fill the spare space of the drive with further tracks.
        /// </summary>
        public bool Autofill { get; private set; }

        /// <summary>
        /// The user accepts that only what fits is synced.
        /// </summary>
        public bool OverflowAccepted { get; private set; }
    }

    public enum SyncResultStatus
    {
        Success,
        Failure,
        UserCancelled,
        DriveFull,
        MediaTooLarge,
        AccessFault,
        BlackBerryDisconnected
    }

    public class SyncResult : EventArgs
    {
        public SyncResult(MediaSource syncMediaSource, SyncResultStatus status, IList<FileNotTransferred> filesNotTransferred)
        {
            SyncMediaSource = syncMediaSource;
            Status = status;
            FilesNotTransferred = filesNotTransferred ?? new List<FileNotTransferred>();
        }

        public MediaSource SyncMediaSource { get; private set; }

        public SyncResultStatus Status { get; private set; }

        public IList<FileNotTransferred> FilesNotTransferred { get; private set; }
    }

    public abstract class FileNotTransferred
    {
        protected FileNotTransferred(string friendlyName, string filePath)
        {
            FriendlyName = friendlyName;
            FilePath = filePath;
        }

        public string FriendlyName { get; private set; }

        public string FilePath { get; private set; }
    }

    /// <summary>
    /// A file left out of the sync because of what it is (protected, unsupported, missing...).
    /// </summary>
    public class UnTransferredFile : FileNotTransferred
    {
        public UnTransferredFile(string friendlyName, string filePath, MediaItemStatus untransferredReason)
            : base(friendlyName, filePath)
        {
            UntransferredReason = untransferredReason;
        }

        public MediaItemStatus UntransferredReason { get; private set; }
    }

    /// <summary>
    /// A file whose transfer failed at the given step.
    /// </summary>
    public class SyncErrorFile : FileNotTransferred
    {
        public SyncErrorFile(string friendlyName, string filePath, DataTransportStatus.StatusMessage errorReason)
            : base(friendlyName, filePath)
        {
            ErrorReason = errorReason;
        }

        public DataTransportStatus.StatusMessage ErrorReason { get; private set; }
    }

    public class RefreshControllerArgs : EventArgs
    {
        public RefreshControllerArgs(IGallaViaDriveInfo drive, MediaSource musicSource, bool refreshPictures, bool refreshPictureFolders)
        {
            Drive = drive;
            MusicSource = musicSource;
            RefreshPictures = refreshPictures;
            RefreshPictureFolders = refreshPictureFolders;
        }

        public IGallaViaDriveInfo Drive { get; private set; }

        public MediaSource MusicSource { get; private set; }

        public bool RefreshPictures { get; private set; }

        public bool RefreshPictureFolders { get; private set; }
    }

    public enum CacheStatus
    {
        Successful,
        Complete,
        AlreadyRunning,
        AlreadyCached,
        Busy
    }

    public class CacheWorkerEventArgs : EventArgs
    {
        public CacheWorkerEventArgs(CacheStatus result)
        {
            Result = result;
        }

        public CacheStatus Result { get; private set; }
    }

    public class CacheProgressUpdateArgs : EventArgs
    {
        public CacheProgressUpdateArgs(int currentFileCount, int totalFileCount, int totalFilesWithAlbumArt)
        {
            CurrentFileCount = currentFileCount;
            TotalFileCount = totalFileCount;
            TotalFilesWithAlbumArt = totalFilesWithAlbumArt;
        }

        public int CurrentFileCount { get; private set; }

        public int TotalFileCount { get; private set; }

        public int TotalFilesWithAlbumArt { get; private set; }
    }

    public class MediaSourceEventArgs : EventArgs
    {
        public MediaSourceEventArgs(MediaSource mediaSource)
        {
            MediaSource = mediaSource;
        }

        public MediaSource MediaSource { get; private set; }
    }

    public class MusicSourceStatusEventArgs : EventArgs
    {
        public MusicSourceStatusEventArgs(MediaSource mediaSource, DataSourceStatus dataSourceStatus)
        {
            MediaSource = mediaSource;
            DataSourceStatus = dataSourceStatus;
        }

        public MediaSource MediaSource { get; private set; }

        public DataSourceStatus DataSourceStatus { get; private set; }
    }
}
