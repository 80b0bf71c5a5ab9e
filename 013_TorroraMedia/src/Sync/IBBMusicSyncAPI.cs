/*
 * The media engine as the app calls it: device connection, services, settings, sync events.
 */
namespace Torrora.Media.Sync
{
    using System;
    using System.Collections.Generic;
    using Torrora.Application.Utilities.Events;
    using Torrora.Media.Device;
    using Torrora.Media.Device.Support;
    using Torrora.Media.Transport;

    public interface IBBMusicSyncAPI : IDisposable
    {
        void InitializeMediaSync(uint devicePin, string deviceToken, LocalizedStrings strings);

        /// <summary>
        /// T must be a class type that implements ISyncService, so a caller asks by type for
        /// IMusicService, IPictureService or IPictureImportService, the three services that extend
        /// ISyncService.
        /// </summary>
        T GetService<T>() where T : class, ISyncService;

        /// <summary>
        /// In the music service, a null device here, or a current drive that is not a ready
        /// GallaViaDriveInfo, makes ExecuteSync throw DriveNotReadyException; with no device, music
        /// settings are neither read nor saved.
        /// </summary>
        IGallaViaInfo SelectedDevice { get; }

        ISupportedDevices SupportedDevices { get; }

        MediaSource DesktopDefaultMediaMode { get; set; }

        MediaSource DesktopDefaultMusicSource { get; }

        /// <summary>
        /// The music service's own GetMusicSources yields exactly two pairs, ITunes then WMP, each
        /// marked Exists or NotInstalled according to whether that source's files are found on this
        /// computer.
        /// </summary>
        IEnumerable<KeyValuePair<MediaSource, DataSourceStatus>> GetMusicSources();

        bool AreAnyDevicesAttached();

        void ChangeBlackBerryDrive(IGallaViaDriveInfo drive);

        void RefreshControllers(RefreshControllerArgs args);

        void RetryLastConnectionAttempt();

        /// <summary>
        /// A music run checks StopRequested before each file copy, so the file in progress finishes
        /// and the run returns Failure.
        /// </summary>
        void StopTransfer();

        void AlbumArtCacheBeginLoading();

        void AlbumArtCacheCancelLoading();

        event EventHandler<DeviceAttachOrDetachEventArgs> DeviceDetached;

        event EventHandler DeviceConnectionInitiated;

        /// <summary>
        /// The music service subscribes to this in its constructor and, on each connection, reloads
        /// that device's playlist selection and autofill choice.
        /// </summary>
        event EventHandler<DeviceStatusEventArgs> DeviceConnectionFinished;

        event EventHandler<FailureEventArgs<BBMSUsbFailureInfo>> DeviceConnectionFailed;

        event EventHandler DeviceConnectCompleteDelayedUntilSourcesLoaded;

        event EventHandler NoDevicesAttached;

        event EventHandler<PasswordRequestEventArgs> PasswordRequired;

        event EventHandler PasswordAttemptSubmitted;

        event EventHandler<VetoRequestEventArgs> DeviceInMTPMode;

        event EventHandler MtpOverrideSubmitted;

        event EventHandler<DeviceImageEventArgs> DeviceImageDownloaded;

        event EventHandler DefaultDriveSet;

        event EventHandler SyncStarted;

        event EventHandler<FileSyncStatusEventArgs> SyncProgress;

        /// <summary>
        /// The music worker clears its running flag before raising this, so a handler may start
        /// another ExecuteSync without it being ignored.
        /// </summary>
        event EventHandler<SyncResult> SyncCompleted;

        event EventHandler AlbumArtImportStarted;

        event EventHandler<CacheProgressUpdateArgs> AlbumArtImportProgress;

        event EventHandler<CacheWorkerEventArgs> AlbumArtImportCompleted;

        /// <summary>
        /// The music service raises this when reading a source throws an IO, access, XML, format or
        /// argument exception; the library is then left empty.
        /// </summary>
        event EventHandler<MediaSourceEventArgs> DataSourceLoadFailed;

        event EventHandler PictureDestinationChanging;

        event EventHandler MediaSourceApplicationStarted;

        event EventHandler MediaSourceApplicationTerminated;
    }

    public interface ISyncService
    {
        void Activate();

        /// <summary>
        /// In the music service this returns at once and the run happens on a background thread; a
        /// call made while a run is already going is ignored.
        /// </summary>
        void ExecuteSync(SyncInfo info, MediaSource mediaSource);

        void DeleteManagedMediaInBackground(IGallaViaDriveInfo drive, MediaSource source);

        /// <summary>
        /// For music this is true when no playlist is selected.
        /// </summary>
        bool WarnIfNothingToSync { get; }

        void SubscribeToSelectionChanges(EventHandler handler);

        void UnSubscribeFromSelectionChanges(EventHandler handler);

        event EventHandler StartupInitiated;

        /// <summary>
        /// Music raises this only after a source has loaded and been checked as present; it carries
        /// that source.
        /// </summary>
        event EventHandler<MediaSourceEventArgs> RefreshComplete;

        event EventHandler MediaDeleteCompleted;

        event EventHandler<MemoryInformationEventArgs> MemoryInformationChanged;
    }
}
