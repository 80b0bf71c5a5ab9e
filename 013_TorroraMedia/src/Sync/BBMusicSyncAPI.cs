/*
 * The media engine: one per process (Instance), started by InitializeMediaSync on a worker
 * thread, disposed when the app exits. It holds the sync services (GetService), the global
 * settings and the connected device (BBMusicSyncAPI.Device.cs).
 */
namespace Torrora.Media.Sync
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Threading;
    using Torrora.Application.Utilities.Constants;
    using Torrora.Application.Utilities.Events;
    using Torrora.Media.Device;
    using Torrora.Media.Device.Support;
    using Torrora.Media.Sync.Events;
    using Torrora.Media.Transport;

    public sealed partial class BBMusicSyncAPI : IBBMusicSyncAPI
    {
        /// <summary>
        /// The key under which the default media mode is kept in the global settings file, stored
        /// as a long.
        /// </summary>
        private const string DesktopDefaultMediaModeSetting = "DESKTOP_DEFAULT_MEDIA_MODE";

        /// <summary>
        /// Guards both the lazy creation in Instance and Dispose, so a disposing engine and a new
        /// one are never swapped mid-way.
        /// </summary>
        private static readonly object InstanceLock = new object();
        private static BBMusicSyncAPI _instance;

        /// <summary>
        /// Keyed by the interface type the app asks for. RegisterService replaces an existing entry
        /// for the same type.
        /// </summary>
        private readonly Dictionary<Type, ISyncService> _services = new Dictionary<Type, ISyncService>();
        /// <summary>
        /// Starts unset. InitializeMediaSync sets it once, after every service has initialized, and
        /// Connect blocks on it so a device is never published before sources load. Being
        /// manual-reset, it stays set.
        /// </summary>
        private readonly ManualResetEvent _sourcesLoaded = new ManualResetEvent(false);
        /// <summary>
        /// DesktopDefaultMediaMode locks on this object around reads, writes and saves.
        /// </summary>
        private readonly SettingsFile _settings;
        private readonly SupportedDevices _supportedDevices = new SupportedDevices();
        /// <summary>
        /// Makes Dispose run only once. Later calls return at once.
        /// </summary>
        private bool _disposed;

        /// <summary>
        /// The constructor is private, so engines are created only through Instance. Each engine
        /// registers the music, picture and picture import services.
        /// </summary>
        private BBMusicSyncAPI()
        {
            _settings = new SettingsFile(Path.Combine(ConstantFolders.ApplicationData.ToString(), ConstantFileNames.SettingsFilename));
            RegisterService(typeof(IMusicService), new MusicService(this));
            RegisterService(typeof(IPictureService), new PictureService(this));
            RegisterService(typeof(IPictureImportService), new PictureImportService(this));
        }

        /// <summary>
        /// The engine of this process; after Dispose the next use makes a new one.
        /// </summary>
        public static IBBMusicSyncAPI Instance
        {
            get
            {
                lock (InstanceLock)
                {
                    // The check is inside the lock, so two threads reading Instance at once get
                    // the same engine.
                    if (_instance == null)
                    {
                        _instance = new BBMusicSyncAPI();
                    }
                    return _instance;
                }
            }
        }

        /// <summary>
        /// Null until InitializeMediaSync sets it.
        /// </summary>
        internal LocalizedStrings Strings { get; private set; }

        /// <summary>
        /// Starts the engine: the texts, the services' sources, then the device monitor and the
        /// connection of an attached device (on this thread).
        /// </summary>
        public void InitializeMediaSync(uint devicePin, string deviceToken, LocalizedStrings strings)
        {
            Strings = strings;
            // Services are initialized before _sourcesLoaded is set and before monitoring starts.
            // An attach arriving earlier only finds the monitor once StartDeviceMonitoring runs,
            // and a background attempt blocks until sources are loaded.
            foreach (ISyncService service in _services.Values)
            {
                ((SyncServiceBase) service).Initialize();
            }
            _sourcesLoaded.Set();
            StartDeviceMonitoring(devicePin, deviceToken);
        }

        /// <summary>
        /// Puts a service in the registry under the interface the app asks for.
        /// </summary>
        internal void RegisterService(Type serviceInterface, ISyncService service)
        {
            _services[serviceInterface] = service;
        }

        public T GetService<T>() where T : class, ISyncService
        {
            ISyncService service;
            // The lookup uses exactly the type T. An interface registered under a different type
            // returns null, and the cast throws if a service was registered under a type it does
            // not implement.
            return _services.TryGetValue(typeof(T), out service) ? (T) service : null;
        }

        internal IEnumerable<ISyncService> Services
        {
            get { return _services.Values; }
        }

        public ISupportedDevices SupportedDevices
        {
            get { return _supportedDevices; }
        }

        public MediaSource DesktopDefaultMediaMode
        {
            get
            {
                lock (_settings)
                {
                    // Returns Music when the setting has never been stored.
                    return (MediaSource) _settings.Get(DesktopDefaultMediaModeSetting, (long) MediaSource.Music);
                }
            }
            set
            {
                lock (_settings)
                {
                    // Each change is written to disk at once, inside the same lock, so a
                    // concurrent read never sees a value that has not been saved.
                    _settings.Set(DesktopDefaultMediaModeSetting, (long) value);
                    _settings.Save();
                }
            }
        }

        public MediaSource DesktopDefaultMusicSource
        {
            // Casts to the concrete MusicService, which is the type the constructor registers
            // under IMusicService.
            get { return ((MusicService) GetService<IMusicService>()).DefaultMusicSource; }
        }

        public IEnumerable<KeyValuePair<MediaSource, DataSourceStatus>> GetMusicSources()
        {
            return ((MusicService) GetService<IMusicService>()).GetMusicSources();
        }

        /// <summary>
        /// Applies the options: the target drive, the music source, pictures and picture folders.
        /// </summary>
        public void RefreshControllers(RefreshControllerArgs args)
        {
            if (args.Drive != null)
            {
                // The drive change runs first, and it does nothing without a selected device.
                ChangeBlackBerryDrive(args.Drive);
            }
            IMusicService music = GetService<IMusicService>();
            // Unknown means no change was asked for. A source equal to the current one is not
            // requested again.
            if (args.MusicSource != MediaSource.Unknown && args.MusicSource != music.GetCurrentMusicSource())
            {
                music.RequestMusicSource(args.MusicSource);
            }
            if (args.RefreshPictureFolders)
            {
                // Listeners hear PictureDestinationChanging before the picture service
                // reactivates, and only when the folders changed.
                EventRaiser.Raise(PictureDestinationChanging, this);
            }
            if (args.RefreshPictures || args.RefreshPictureFolders)
            {
                // The picture service reactivates when either pictures or folders changed.
                GetService<IPictureService>().Activate();
            }
        }

        public void StopTransfer()
        {
            // Each service is asked to stop. The cast assumes every registered service derives
            // from SyncServiceBase.
            foreach (ISyncService service in _services.Values)
            {
                ((SyncServiceBase) service).StopTransfer();
            }
        }

        public void AlbumArtCacheBeginLoading()
        {
            ((MusicService) GetService<IMusicService>()).AlbumArtCacheBeginLoading();
        }

        public void AlbumArtCacheCancelLoading()
        {
            ((MusicService) GetService<IMusicService>()).AlbumArtCacheCancelLoading();
        }

        internal void RaiseSyncStarted()
        {
            EventRaiser.Raise(SyncStarted, this);
        }

        internal void RaiseSyncProgress(FileSyncStatusEventArgs args)
        {
            EventRaiser.Raise(SyncProgress, this, args);
        }

        internal void RaiseSyncCompleted(SyncResult result)
        {
            EventRaiser.Raise(SyncCompleted, this, result);
        }

        internal void RaiseAlbumArtImportStarted()
        {
            EventRaiser.Raise(AlbumArtImportStarted, this);
        }

        internal void RaiseAlbumArtImportProgress(CacheProgressUpdateArgs args)
        {
            EventRaiser.Raise(AlbumArtImportProgress, this, args);
        }

        internal void RaiseAlbumArtImportCompleted(CacheWorkerEventArgs args)
        {
            EventRaiser.Raise(AlbumArtImportCompleted, this, args);
        }

        internal void RaiseDataSourceLoadFailed(MediaSource source)
        {
            EventRaiser.Raise(DataSourceLoadFailed, this, new MediaSourceEventArgs(source));
        }

        public void Dispose()
        {
            lock (InstanceLock)
            {
                // A second call returns here, so the monitor is torn down and transfers are
                // stopped only once.
                if (_disposed)
                {
                    return;
                }
                _disposed = true;
                // Monitoring stops before transfers, so no new connection starts while transfers
                // are being stopped.
                StopDeviceMonitoring();
                StopTransfer();
                // Only clears the slot when it still holds this engine. The next read of Instance
                // then creates a fresh one, and an already newer engine is left alone.
                if (_instance == this)
                {
                    _instance = null;
                }
            }
        }

        /// <summary>
        /// The device events are raised from the partial Device file. Most are raised on a
        /// connection thread, not the UI thread.
        /// </summary>
        public event EventHandler<DeviceAttachOrDetachEventArgs> DeviceDetached;

        public event EventHandler DeviceConnectionInitiated;

        public event EventHandler<DeviceStatusEventArgs> DeviceConnectionFinished;

        public event EventHandler<FailureEventArgs<BBMSUsbFailureInfo>> DeviceConnectionFailed;

        public event EventHandler DeviceConnectCompleteDelayedUntilSourcesLoaded;

        public event EventHandler NoDevicesAttached;

        /// <summary>
        /// The raise blocks until every handler returns, and the handler fills in Password on the
        /// event arguments.
        /// </summary>
        public event EventHandler<PasswordRequestEventArgs> PasswordRequired;

        public event EventHandler PasswordAttemptSubmitted;

        /// <summary>
        /// The MTP override flow passes these arguments to the app.
        /// </summary>
        public event EventHandler<VetoRequestEventArgs> DeviceInMTPMode;

        public event EventHandler MtpOverrideSubmitted;

        public event EventHandler<DeviceImageEventArgs> DeviceImageDownloaded;

        public event EventHandler DefaultDriveSet;

        /// <summary>
        /// The sync and album art events are raised by services through the internal Raise helpers
        /// above.
        /// </summary>
        public event EventHandler SyncStarted;

        public event EventHandler<FileSyncStatusEventArgs> SyncProgress;

        public event EventHandler<SyncResult> SyncCompleted;

        public event EventHandler AlbumArtImportStarted;

        public event EventHandler<CacheProgressUpdateArgs> AlbumArtImportProgress;

        public event EventHandler<CacheWorkerEventArgs> AlbumArtImportCompleted;

        public event EventHandler<MediaSourceEventArgs> DataSourceLoadFailed;

        public event EventHandler PictureDestinationChanging;

        public event EventHandler MediaSourceApplicationStarted;

        public event EventHandler MediaSourceApplicationTerminated;
    }
}
