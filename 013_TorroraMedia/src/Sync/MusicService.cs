/*
 * Music from a source on this computer (the ITunes library file or the WMP playlists in the
 * user's music folder) to the music folder of the device's current drive.
 * Device side only so far: sources detected, memory figures, delete; no library is loaded yet,
 * so the lists are empty.
 */
namespace Torrora.Media.Sync
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using Torrora.Application.Utilities;
    using Torrora.Application.Utilities.Constants;
    using Torrora.Media.Music;
    using Torrora.Media.Sync.Events;

    internal class MusicService : SyncServiceBase, IMusicService
    {
        private readonly List<IMusicPlaylist> _playlists = new List<IMusicPlaylist>();
        private readonly List<IMusicPlaylist> _selectedPlaylists = new List<IMusicPlaylist>();
        private MediaSource _currentSource = MediaSource.Unknown;

        public MusicService(BBMusicSyncAPI api)
            : base(api)
        {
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
            get { return (MediaSource) RegistryManager.getDefaultMediaSource(); }
        }

        /// <summary>
        /// Each music source with Exists when its data is on this computer, else NotInstalled.
        /// </summary>
        public IEnumerable<KeyValuePair<MediaSource, DataSourceStatus>> GetMusicSources()
        {
            bool iTunes = File.Exists(Path.Combine(ConstantFolders.ITunesDefault.ToString(), ConstantFileNames.ITunesDefaultLibraryFilename));
            string music = Environment.GetFolderPath(Environment.SpecialFolder.MyMusic);
            bool wmp = Directory.Exists(music) && Directory.GetFiles(music, ConstantFileNames.WildcardWithExtensionDot + "wpl").Length > 0;
            yield return new KeyValuePair<MediaSource, DataSourceStatus>(MediaSource.ITunes, iTunes ? DataSourceStatus.Exists : DataSourceStatus.NotInstalled);
            yield return new KeyValuePair<MediaSource, DataSourceStatus>(MediaSource.WMP, wmp ? DataSourceStatus.Exists : DataSourceStatus.NotInstalled);
        }

        public MediaSource GetCurrentMusicSource()
        {
            return _currentSource;
        }

        public void RequestMusicSource(MediaSource source)
        {
            EventRaiser.Raise(MusicDataSourceChanging, this, new MediaSourceEventArgs(source));
            throw new NotImplementedException("Loading a music library is not written yet.");
        }

        public IList<IMusicPlaylist> GetPlaylists()
        {
            return _playlists.AsReadOnly();
        }

        public IList<IMusicPlaylist> GetSelectedPlaylists()
        {
            return _selectedPlaylists.AsReadOnly();
        }

        public IList<IMusicPlaylist> GetSupportedPlayListsForDevice()
        {
            return _playlists.AsReadOnly();
        }

        public IList<IMusicTrack> GetTracks(IMusicPlaylist playlist)
        {
            return new List<IMusicTrack>();
        }

        public bool HasPlaylists()
        {
            return _playlists.Count > 0;
        }

        public bool IsLibraryEmpty()
        {
            return _playlists.Count == 0;
        }

        public void AddPlaylistForSync(IMusicPlaylist playlist)
        {
            throw new NotImplementedException("Playlist selection is not written yet.");
        }

        public void RemovePlaylistForSync(IMusicPlaylist playlist)
        {
            throw new NotImplementedException("Playlist selection is not written yet.");
        }

        public void DisableSelectionChanges()
        {
        }

        public void EnableSelectionChanges()
        {
        }

        public bool IsMusicAutofillSelected { get; set; }

        public override bool WarnIfNothingToSync
        {
            get { return _selectedPlaylists.Count == 0; }
        }

        public override void ExecuteSync(SyncInfo info, MediaSource mediaSource)
        {
            throw new NotImplementedException("Music sync is not written yet.");
        }

        public void AlbumArtCacheBeginLoading()
        {
            throw new NotImplementedException("The album art cache is not written yet.");
        }

        public void AlbumArtCacheCancelLoading()
        {
        }
    }
}
