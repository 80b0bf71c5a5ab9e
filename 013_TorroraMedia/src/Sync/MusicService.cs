/*
 * Music from a source on this computer (the ITunes library file or the WMP playlists in the
 * user's music folder; also the music files on the device, DeviceFile) to the music folder of the
 * device's current drive.
 * Loading a source (RequestMusicSource, and Activate for the current or default source) runs on a
 * worker thread: MusicDataSourceChanging, then RefreshComplete(source), or
 * MusicSourceUnsupported(source, status) when it is not there, or DataSourceLoadFailed when its
 * files cannot be read. A loaded ITunes/WMP source becomes the default source.
 * The playlists chosen for sync and the autofill choice are kept per device and source in
 * music.settings in the device's settings folder, and read again when a device connects.
 * Selection changes go to the subscribers as SelectionChangedEventArgs (updated playlists); while
 * they are disabled they are gathered and told when they are enabled again.
 * The sync run is in MusicService.Sync.cs.
 */
namespace Torrora.Media.Sync
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Threading;
    using Torrora.Application.Utilities;
    using Torrora.Application.Utilities.Constants;
    using Torrora.Media.Device;
    using Torrora.Media.Music;
    using Torrora.Media.Sync.Events;
    using Torrora.Media.Sync.SyncProviders;

    internal partial class MusicService : SyncServiceBase, IMusicService
    {
        /// <summary>
        /// The source's integer value is appended to this to name each source's setting, so ITunes
        /// and WMP keep separate selections per device. The value is the selected playlist keys
        /// joined with '|'.
        /// </summary>
        private const string SelectionSetting = "SELECTED_PLAYLISTS_";
        /// <summary>
        /// The settings file is named music, then the extension dot, then the settings extension,
        /// under the selected device's settings path.
        /// </summary>
        private const string MusicSettingsName = "music";

        /// <summary>
        /// Guards _library, _selectedKeys, _pendingChanges, _currentSource, the disable flag and
        /// autofill writes. The sync run also takes its snapshot of the selection and library under
        /// it.
        /// </summary>
        private readonly object _lock = new object();
        /// <summary>
        /// Keys of the selected playlists. Comparison is ordinal, so keys that differ only in case
        /// are different playlists.
        /// </summary>
        private readonly HashSet<string> _selectedKeys = new HashSet<string>(StringComparer.Ordinal);
        /// <summary>
        /// Playlists whose selection changed but has not yet been announced. Duplicates are allowed
        /// and are removed when the list is taken.
        /// </summary>
        private readonly List<object> _pendingChanges = new List<object>();
        private readonly AlbumArtCache _albumArtCache;
        /// <summary>
        /// Starts empty with source Unknown, so queries made before the first load return empty
        /// results rather than null.
        /// </summary>
        private MusicLibrary _library = new MusicLibrary(MediaSource.Unknown);
        private MediaSource _currentSource = MediaSource.Unknown;
        private bool _selectionChangesDisabled;
        private bool _autofill;
        /// <summary>
        /// Each request increments this, and a load commits only if the value still matches.
        /// Example: ITunes is requested (1), then WMP (2); if the ITunes thread finishes last, it
        /// sees 1 != 2 and returns without changing anything or raising events.
        /// </summary>
        private int _loadGeneration;

        public MusicService(BBMusicSyncAPI api)
            : base(api)
        {
            _albumArtCache = new AlbumArtCache(api);
            // Reloads the selection and autofill choice whenever a device finishes connecting.
            api.DeviceConnectionFinished += OnDeviceConnectionFinished;
        }

        protected override MediaSource ServiceSource
        {
            get { return MediaSource.Music; }
        }

        protected override string ManagedFolderName
        {
            get { return ConstantFolders.DeviceMusicFolderName; }
        }

        public event EventHandler<MediaSourceEventArgs> MusicDataSourceChanging;

        public event EventHandler<MusicSourceStatusEventArgs> MusicSourceUnsupported;

        public MediaSource DefaultMusicSource
        {
            // Stored as an int; LoadSource writes it only after ITunes or WMP loads successfully.
            get { return (MediaSource) RegistryManager.getDefaultMediaSource(); }
        }

        private LocalizedStrings Strings
        {
            // Falls back to built-in constants when the API has no strings. The source readers and
            // the sync's autofill playlist and compilations folder names use these.
            get { return Api.Strings ?? new LocalizedStrings(Constants.AutofillPlaylistName, Constants.UnknownLibraryItem, ConstantFolders.DeviceLegacyCompilationsFolderName); }
        }

        /// <summary>
        /// Each music source with Exists when its data is on this computer, else NotInstalled.
        /// </summary>
        public IEnumerable<KeyValuePair<MediaSource, DataSourceStatus>> GetMusicSources()
        {
            bool iTunes = File.Exists(MusicSourceReader.ITunesLibraryFile);
            bool wmp = MusicSourceReader.GetWmpPlaylistFiles().Length > 0;
            yield return new KeyValuePair<MediaSource, DataSourceStatus>(MediaSource.ITunes, iTunes ? DataSourceStatus.Exists : DataSourceStatus.NotInstalled);
            yield return new KeyValuePair<MediaSource, DataSourceStatus>(MediaSource.WMP, wmp ? DataSourceStatus.Exists : DataSourceStatus.NotInstalled);
        }

        public MediaSource GetCurrentMusicSource()
        {
            return _currentSource;
        }

        /// <summary>
        /// Starts the service and loads the current source, else the default one, else the first
        /// one on this computer.
        /// </summary>
        public override void Activate()
        {
            base.Activate();
            // Tries the current source first, then the stored default. If neither is set and no
            // source exists, FirstOrDefault yields the enum's default value, and that value is
            // requested.
            MediaSource source = _currentSource != MediaSource.Unknown ? _currentSource : DefaultMusicSource;
            if (source == MediaSource.Unknown)
            {
                source = GetMusicSources().Where(pair => pair.Value == DataSourceStatus.Exists).Select(pair => pair.Key).FirstOrDefault();
            }
            RequestMusicSource(source);
        }

        public void RequestMusicSource(MediaSource source)
        {
            // Taken before the event and the thread start, so this request supersedes any load
            // already in flight.
            int generation = Interlocked.Increment(ref _loadGeneration);
            // Raised on the caller's thread, before loading begins.
            EventRaiser.Raise(MusicDataSourceChanging, this, new MediaSourceEventArgs(source));
            Thread thread = new Thread(delegate() { LoadSource(source, generation); });
            thread.IsBackground = true;
            thread.Start();
        }

        private void LoadSource(MediaSource source, int generation)
        {
            DataSourceStatus status = DataSourceStatus.OK;
            MusicLibrary library = new MusicLibrary(source);
            bool failed = false;
            try
            {
                // DeviceFile skips the presence check and stays OK; it reads the current drive of
                // the selected device.
                if (source != MediaSource.DeviceFile)
                {
                    // Any source other than ITunes or WMP (for example Music) is not listed, so it
                    // becomes NotInstalled and is never read.
                    status = GetMusicSources().Where(pair => pair.Key == source).Select(pair => pair.Value).DefaultIfEmpty(DataSourceStatus.NotInstalled).First();
                }
                if (status == DataSourceStatus.OK)
                {
                    library = ReadLibrary(source);
                }
            }
            catch (Exception e)
            {
                // Only these read errors count as a failed load; any other exception is rethrown
                // on the worker thread.
                if (!(e is IOException || e is UnauthorizedAccessException || e is System.Xml.XmlException || e is FormatException || e is ArgumentException))
                {
                    throw;
                }
                failed = true;
            }
            lock (_lock)
            {
                if (generation != _loadGeneration)
                {
                    return;
                }
                // On failure the library becomes empty, but the failed source still becomes
                // current.
                _library = failed ? new MusicLibrary(source) : library;
                _currentSource = source;
                // Keys are stored per source, so the selection is reloaded for the new source
                // while still under the lock.
                LoadSelection();
            }
            // Events are raised outside the lock, so handlers can call back into the locked
            // getters.
            if (failed)
            {
                Api.RaiseDataSourceLoadFailed(source);
            }
            else if (status != DataSourceStatus.OK)
            {
                EventRaiser.Raise(MusicSourceUnsupported, this, new MusicSourceStatusEventArgs(source, status));
            }
            else
            {
                // Only a successfully loaded ITunes or WMP source becomes the default; DeviceFile
                // never does.
                if (source == MediaSource.ITunes || source == MediaSource.WMP)
                {
                    RegistryManager.setDefaultMediaSource((int) source);
                }
                OnRefreshComplete(source);
            }
            // Runs for every committed load, including failed and unsupported ones.
            UpdateMemoryInformation();
        }

        private MusicLibrary ReadLibrary(MediaSource source)
        {
            switch (source)
            {
                case MediaSource.ITunes:
                    return MusicSourceReader.ReadITunes(MusicSourceReader.ITunesLibraryFile, Strings);
                case MediaSource.WMP:
                    return MusicSourceReader.ReadWmp(MusicSourceReader.GetWmpPlaylistFiles(), Strings);
                default:
                    IGallaViaInfo device = Api.SelectedDevice;
                    IGallaViaDriveInfo drive = device == null ? null : device.CurrentDrive;
                    return MusicSourceReader.ReadDeviceFiles(drive == null ? null : drive.RootPath, Strings);
            }
        }

        public IList<IMusicPlaylist> GetPlaylists()
        {
            lock (_lock)
            {
                // Returns a copy, so a later load that replaces _library does not change the
                // caller's list.
                return _library.Playlists.Cast<IMusicPlaylist>().ToList();
            }
        }

        public IList<IMusicPlaylist> GetSelectedPlaylists()
        {
            lock (_lock)
            {
                return SelectedPlaylists().Cast<IMusicPlaylist>().ToList();
            }
        }

        public IList<IMusicPlaylist> GetSupportedPlayListsForDevice()
        {
            lock (_lock)
            {
                return _library.Playlists.Where(playlist => playlist.IsSupported).Cast<IMusicPlaylist>().ToList();
            }
        }

        public IList<IMusicTrack> GetTracks(IMusicPlaylist playlist)
        {
            lock (_lock)
            {
                MusicPlaylist found = Find(playlist);
                return found == null ? new List<IMusicTrack>() : found.Tracks.Cast<IMusicTrack>().ToList();
            }
        }

        public bool HasPlaylists()
        {
            lock (_lock)
            {
                return _library.Playlists.Count > 0;
            }
        }

        public bool IsLibraryEmpty()
        {
            lock (_lock)
            {
                return _library.Tracks.Count == 0;
            }
        }

        public void AddPlaylistForSync(IMusicPlaylist playlist)
        {
            ChangeSelection(playlist, true);
        }

        public void RemovePlaylistForSync(IMusicPlaylist playlist)
        {
            ChangeSelection(playlist, false);
        }

        private void ChangeSelection(IMusicPlaylist playlist, bool selected)
        {
            SelectionChangedEventArgs change = null;
            lock (_lock)
            {
                MusicPlaylist found = Find(playlist);
                // HashSet.Add is false for an already selected key and Remove is false for a
                // missing one; either case leaves settings and events untouched.
                if (found == null || (selected ? !_selectedKeys.Add(found.Key) : !_selectedKeys.Remove(found.Key)))
                {
                    return;
                }
                // The whole set is saved on every change, under the current source's setting name.
                SaveDeviceSetting(SelectionSetting + (int) _currentSource, string.Join("|", _selectedKeys.ToArray()));
                _pendingChanges.Add(found);
                if (!_selectionChangesDisabled)
                {
                    // Takes the pending list, including any earlier batched entries, only when
                    // changes are enabled; otherwise the entry waits.
                    change = TakePendingChanges();
                }
            }
            if (change != null)
            {
                // Raised outside the lock.
                OnSelectionChanged(change);
            }
        }

        public void DisableSelectionChanges()
        {
            lock (_lock)
            {
                _selectionChangesDisabled = true;
            }
        }

        /// <summary>
        /// Tells the changes gathered while they were disabled, if any.
        /// </summary>
        public void EnableSelectionChanges()
        {
            SelectionChangedEventArgs change;
            lock (_lock)
            {
                _selectionChangesDisabled = false;
                change = TakePendingChanges();
            }
            if (change != null)
            {
                OnSelectionChanged(change);
            }
        }

        private SelectionChangedEventArgs TakePendingChanges()
        {
            if (_pendingChanges.Count == 0)
            {
                return null;
            }
            // Distinct collapses repeats. Example: adding and then removing the same playlist
            // while changes are disabled yields a single entry.
            SelectionChangedEventArgs change = new SelectionChangedEventArgs(null, null, _pendingChanges.Distinct().ToList());
            _pendingChanges.Clear();
            return change;
        }

        public bool IsMusicAutofillSelected
        {
            // Read without the lock; only writes are serialised.
            get { return _autofill; }
            set
            {
                lock (_lock)
                {
                    _autofill = value;
                    // Saved only if a device is selected; otherwise the value lives in memory
                    // until the next connection reloads it.
                    SaveDeviceSetting(ConstantSettingFields.Autofill, value);
                }
            }
        }

        public override bool WarnIfNothingToSync
        {
            // Takes the lock inside GetSelectedPlaylists.
            get { return GetSelectedPlaylists().Count == 0; }
        }

        /// <summary>
        /// What the chosen playlists take: each track the device can take, once.
        /// </summary>
        protected override long GetSelectionSize(IGallaViaDriveInfo drive, long managedSize)
        {
            lock (_lock)
            {
                // Drive and managedSize are ignored. Example: A {t1 3 MB, t2 4 MB} and B {t2, t3
                // unsupported 5 MB} give 7 MB, because t2 counts once and t3 is skipped.
                return SelectedTracks(SelectedPlaylists()).Where(track => track.LastKnownStatus == MediaItemStatus.Supported).Sum(track => track.Size);
            }
        }

        public void AlbumArtCacheBeginLoading()
        {
            _albumArtCache.BeginLoading(Api.SelectedDevice);
        }

        public void AlbumArtCacheCancelLoading()
        {
            _albumArtCache.CancelLoading();
        }

        private MusicPlaylist Find(IMusicPlaylist playlist)
        {
            // Resolved by Id against the current library, so a playlist object from an earlier
            // load maps to the current one with the same Id.
            return playlist == null ? null : _library.Playlists.FirstOrDefault(known => known.Id.Equals(playlist.Id));
        }

        private List<MusicPlaylist> SelectedPlaylists()
        {
            // Follows the library's playlist order, not the order in which playlists were
            // selected.
            return _library.Playlists.Where(playlist => _selectedKeys.Contains(playlist.Key)).ToList();
        }

        private static List<MusicTrack> SelectedTracks(IEnumerable<MusicPlaylist> playlists)
        {
            // Each track appears once, at its first occurrence, using MusicTrack equality.
            return playlists.SelectMany(playlist => playlist.Tracks).Distinct().ToList();
        }

        /// <summary>
        /// A device connected: its selection for the current source and its autofill choice
        /// become the service's.
        /// </summary>
        private void OnDeviceConnectionFinished(object sender, DeviceStatusEventArgs e)
        {
            lock (_lock)
            {
                LoadSelection();
                SettingsFile settings = DeviceSettings();
                _autofill = settings != null && settings.Get(ConstantSettingFields.Autofill, bool.FalseString) == bool.TrueString;
                // Batched changes from before the connection are dropped, because the general
                // notification below replaces them.
                _pendingChanges.Clear();
            }
            // Sends EventArgs.Empty rather than SelectionChangedEventArgs, so subscribers must
            // handle both argument types.
            OnSelectionChanged(EventArgs.Empty);
        }

        private void LoadSelection()
        {
            // Cleared first, so with no device, or no stored value, the selection is empty.
            _selectedKeys.Clear();
            SettingsFile settings = DeviceSettings();
            if (settings != null)
            {
                // Empty entries are removed, so an empty stored string yields no keys.
                _selectedKeys.UnionWith(settings.Get(SelectionSetting + (int) _currentSource, string.Empty).Split(new[] { '|' }, StringSplitOptions.RemoveEmptyEntries));
            }
        }

        private void SaveDeviceSetting(string name, object value)
        {
            SettingsFile settings = DeviceSettings();
            if (settings != null)
            {
                settings.Set(name, value);
                // Written to disk on each change.
                settings.Save();
            }
        }

        /// <summary>
        /// The music settings of the selected device; null when there is none.
        /// </summary>
        private SettingsFile DeviceSettings()
        {
            IGallaViaInfo device = Api.SelectedDevice;
            if (device == null)
            {
                return null;
            }
            // Builds a new SettingsFile on each call, keyed by the device Pin; this cast requires
            // the selected device to be a GallaViaInfo.
            return new SettingsFile(BBMusicSyncAPI.GetDeviceSettingsPath(((GallaViaInfo) device).Pin, MusicSettingsName + ConstantFileExtensions.ExtensionDot + ConstantFileExtensions.Settings));
        }
    }
}
