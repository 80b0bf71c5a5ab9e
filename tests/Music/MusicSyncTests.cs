/*
 * Drives the engine's music service against a temporary music folder and device folder. Each test
 * writes songs with ID3 tags, an ITunes library file or .wpl playlists, connects a device,
 * activates or requests a source, and then checks playlists, the selection, memory figures and
 * what a sync leaves on the device. The constructor points XDG_MUSIC_DIR and the device root at
 * the temporary tree, resets the default media source and drops any saved settings for the fixed
 * PIN; Dispose restores the music variable and the default source. Connect starts the engine on a
 * thread, waits for the device, and feeds refresh, status, failure, progress and result events
 * into blocking queues that tests read in order.
 */
namespace Tests.Music
{
    using System;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Text;
    using System.Threading;
    using DeviceMonitor;
    using Torrora.Application.Utilities;
    using Torrora.Application.Utilities.Constants;
    using Torrora.Media;
    using Torrora.Media.Music;
    using Torrora.Media.Sync;
    using Torrora.Media.Sync.SyncProviders;
    using Torrora.Media.Transport;
    using Xunit;

    /// <summary>
    /// Turning off parallel runs for this collection keeps these tests, which change process-wide
    /// environment variables, the default media source and the engine instance, from running at the
    /// same time as each other.
    /// </summary>
    [CollectionDefinition("Music", DisableParallelization = true)]
    public class MusicCollection
    {
    }

    /// <summary>
    /// The engine's music side as the app drives it: the engine started on a thread, a device of
    /// the device stand-in connected, the music service activated; the user's music folder
    /// (XDG_MUSIC_DIR) holds the iTunes library file, .wpl playlists and the music files.
    /// </summary>
    [Collection("Music")]
    public sealed class MusicSyncTests : IDisposable
    {
        /// <summary>
        /// The same PIN is used by every test; the constructor removes its saved settings, so each
        /// test starts with a device new to the computer, and a test that connects twice sees its
        /// own saved settings.
        /// </summary>
        private const uint Pin = 0x2200000A;
        private readonly string _root = Path.Combine(Path.GetTempPath(), "music-" + Guid.NewGuid().ToString("N"));
        private readonly string _music;
        private readonly string _device;
        /// <summary>
        /// The earlier values are captured at construction so Dispose can put them back.
        /// </summary>
        private readonly string _oldMusicDir = Environment.GetEnvironmentVariable("XDG_MUSIC_DIR");
        private readonly int _oldDefaultSource = RegistryManager.getDefaultMediaSource();
        /// <summary>
        /// Each queue is filled by an engine event on the engine's threads and emptied by Take,
        /// which waits up to ten seconds.
        /// </summary>
        private readonly BlockingCollection<MediaSourceEventArgs> _refreshed = new BlockingCollection<MediaSourceEventArgs>();
        private readonly BlockingCollection<MusicSourceStatusEventArgs> _unsupported = new BlockingCollection<MusicSourceStatusEventArgs>();
        private readonly BlockingCollection<MediaSourceEventArgs> _loadFailed = new BlockingCollection<MediaSourceEventArgs>();
        private readonly BlockingCollection<SyncResult> _results = new BlockingCollection<SyncResult>();
        private readonly BlockingCollection<EventArgs> _selection = new BlockingCollection<EventArgs>();
        private readonly BlockingCollection<string> _connected = new BlockingCollection<string>();
        /// <summary>
        /// A plain list, so Record and Progress both lock on it.
        /// </summary>
        private readonly List<string> _progress = new List<string>();
        /// <summary>
        /// Maps a file name to its title, artist and album, so ITunes can write matching track
        /// entries.
        /// </summary>
        private readonly Dictionary<string, string[]> _songs = new Dictionary<string, string[]>();
        private IBBMusicSyncAPI _api;
        private IMusicService _service;

        public MusicSyncTests()
        {
            _music = Path.Combine(_root, "Music");
            _device = Path.Combine(_root, "devices", "phone");
            Directory.CreateDirectory(Path.Combine(_music, "iTunes"));
            Directory.CreateDirectory(Path.Combine(_device, "internal"));
            Directory.CreateDirectory(Path.Combine(_device, "card"));
            Environment.SetEnvironmentVariable("XDG_MUSIC_DIR", _music);
            Environment.SetEnvironmentVariable(FolderDeviceMonitor.RootVariable, Path.Combine(_root, "devices"));
            // Unknown as the default means no source is chosen until a test activates or requests
            // one.
            RegistryManager.setDefaultMediaSource((int) MediaSource.Unknown);
            string settings = Path.Combine(ConstantFolders.ApplicationData.ToString(), Pin.ToString("X8"));
            if (Directory.Exists(settings))
            {
                Directory.Delete(settings, true);
            }
        }

        public void Dispose()
        {
            if (_api != null)
            {
                _api.Dispose();
            }
            Thread.Sleep(300);
            Environment.SetEnvironmentVariable("XDG_MUSIC_DIR", _oldMusicDir);
            RegistryManager.setDefaultMediaSource(_oldDefaultSource);
            Directory.Delete(_root, true);
        }

        private string DeviceMusic
        {
            // The folder on the device's internal volume that receives synced music, as shown by
            // the copied files and .m3u files found there.
            get { return Path.Combine(_device, "internal", "home", "user", "music", "Media Sync"); }
        }

        [Fact]
        public void ITunesSourceGivesPlaylistsAndBecomesTheDefault()
        {
            Song("a.mp3", "Alpha", "Ann", "First", 100);
            Song("b.mp3", "Beta", "Bob", "Second", 100);
            // "Mix" holds tracks 1 and 2, and "Empty" holds none.
            ITunes(new[] { "a.mp3", "b.mp3" }, new[] { "Mix:1,2", "Empty:" });
            Connect();

            // ITunes counts as existing because the library file is present, and WMP reports
            // NotInstalled.
            Assert.Contains(new KeyValuePair<MediaSource, DataSourceStatus>(MediaSource.ITunes, DataSourceStatus.Exists), _api.GetMusicSources());
            Assert.Contains(new KeyValuePair<MediaSource, DataSourceStatus>(MediaSource.WMP, DataSourceStatus.NotInstalled), _api.GetMusicSources());
            // Activating with no default loads the ITunes source and makes it the desktop default.
            _service.Activate();
            Assert.Equal(MediaSource.ITunes, Take(_refreshed).MediaSource);
            Assert.Equal(MediaSource.ITunes, _service.GetCurrentMusicSource());
            Assert.Equal(MediaSource.ITunes, _api.DesktopDefaultMusicSource);
            Assert.Equal(new[] { "Mix", "Empty" }, _service.GetPlaylists().Select(p => p.Name));
            // "Empty" is listed among the playlists but is not offered for the device.
            Assert.Equal(new[] { "Mix" }, _service.GetSupportedPlayListsForDevice().Select(p => p.Name));
            Assert.True(_service.HasPlaylists());
            Assert.False(_service.IsLibraryEmpty());
            // Track index 1 of "Mix" is track ID 2, which is b.mp3.
            IMusicTrack track = _service.GetTracks(_service.GetPlaylists()[0])[1];
            Assert.Equal("Beta", track.Title);
            Assert.Equal("Bob", track.Artist.ArtistName);
            Assert.Equal("Second", track.Album.AlbumName);
        }

        [Fact]
        public void SourcesThatAreMissingEmptyOrBrokenSayWhy()
        {
            // With no library file and no playlists, activating reports Unknown as NotInstalled.
            Connect();
            _service.Activate();
            MusicSourceStatusEventArgs none = Take(_unsupported);
            Assert.Equal(MediaSource.Unknown, none.MediaSource);
            Assert.Equal(DataSourceStatus.NotInstalled, none.DataSourceStatus);

            // The library file is cut off partway through. Requesting WMP still reports
            // NotInstalled, while requesting ITunes finds the file but raises
            // DataSourceLoadFailed.
            File.WriteAllText(Path.Combine(_music, "iTunes", ConstantFileNames.ITunesDefaultLibraryFilename), "<plist><dict><key>Tracks</key><dict>");
            _service.RequestMusicSource(MediaSource.WMP);
            MusicSourceStatusEventArgs unsupported = Take(_unsupported);
            Assert.Equal(MediaSource.WMP, unsupported.MediaSource);
            Assert.Equal(DataSourceStatus.NotInstalled, unsupported.DataSourceStatus);

            _service.RequestMusicSource(MediaSource.ITunes);
            Assert.Equal(MediaSource.ITunes, Take(_loadFailed).MediaSource);

            // A well-formed library with no tracks and no playlists loads, and reads as empty.
            ITunes(new string[0], new string[0]);
            _service.RequestMusicSource(MediaSource.ITunes);
            Take(_refreshed);
            Assert.True(_service.IsLibraryEmpty());
            Assert.False(_service.HasPlaylists());
        }

        [Fact]
        public void WmpPlaylistsNameTheirFilesAndTracksGetTheirStatus()
        {
            Song("a.mp3", "Alpha", "Ann", "First", 100);
            // c.wav has no tag.
            File.WriteAllBytes(Path.Combine(_music, "c.wav"), new byte[10]);
            Directory.CreateDirectory(Path.Combine(_music, "Playlists"));
            // Road lists a present tagged file, an absent one, the wav and a UNC path; the
            // relative src paths use backslashes and start from the playlist's own folder.
            File.WriteAllText(Path.Combine(_music, "Playlists", "road.wpl"),
                "<?wms version=\"1.0\"?><smil><head><title>Road</title></head><body><seq>" +
                "<media src=\"..\\a.mp3\"/><media src=\"..\\gone.mp3\"/><media src=\"..\\c.wav\"/><media src=\"\\\\server\\share\\d.mp3\"/>" +
                "</seq></body></smil>");
            // odd.wpl has no title, so the playlist is named after its file.
            File.WriteAllText(Path.Combine(_music, "odd.wpl"), "<smil><body><seq><media src=\"c.wav\"/></seq></body></smil>");
            Connect();

            _service.RequestMusicSource(MediaSource.WMP);
            Assert.Equal(MediaSource.WMP, Take(_refreshed).MediaSource);
            Assert.Equal(new[] { "Road", "odd" }, _service.GetPlaylists().Select(p => p.Name));
            // odd, whose only track is the wav, is not offered for the device.
            Assert.Equal(new[] { "Road" }, _service.GetSupportedPlayListsForDevice().Select(p => p.Name));
            IList<IMusicTrack> tracks = _service.GetTracks(_service.GetPlaylists()[0]);
            // Untagged tracks take their file name as title, and the absent one gets the "Unknown"
            // artist passed in LocalizedStrings.
            Assert.Equal(new[] { "Alpha", "gone", "c", "d" }, tracks.Select(t => t.Title));
            // The tagged mp3 is Supported, the absent file NotFound, the wav NotSupported and the
            // \\server path UNC.
            Assert.Equal(new[] { MediaItemStatus.Supported, MediaItemStatus.NotFound, MediaItemStatus.NotSupported, MediaItemStatus.UNC },
                tracks.Select(t => t.LastKnownStatus).ToArray());
            Assert.Equal("Unknown", tracks[1].Artist.ArtistName);
        }

        [Fact]
        public void SelectionIsBatchedCountedAndKeptForTheDevice()
        {
            // Songs of 300 and 500 bytes; "Both" holds the two of them, so the selection's
            // SyncSize is 300 + 500 = 800.
            Song("a.mp3", "Alpha", "Ann", "First", 300);
            Song("b.mp3", "Beta", "Bob", "Second", 500);
            ITunes(new[] { "a.mp3", "b.mp3" }, new[] { "One:1", "Both:1,2" });
            Connect();
            _service.Activate();
            Take(_refreshed);
            BlockingCollection<long> syncSizes = Figures(_service, m => m.SyncSize);

            // No selection event is raised between Disable and Enable; enabling raises one event
            // that carries both playlists.
            _service.DisableSelectionChanges();
            _service.AddPlaylistForSync(_service.GetPlaylists()[0]);
            _service.AddPlaylistForSync(_service.GetPlaylists()[1]);
            Assert.Equal(0, _selection.Count);
            _service.EnableSelectionChanges();
            SelectionChangedEventArgs change = Assert.IsType<SelectionChangedEventArgs>(Take(_selection));
            Assert.Equal(new[] { "One", "Both" }, change.UpdatedItems<IMusicPlaylist>().Select(p => p.Name));
            // Figures may come in before the selection settles, so the loop keeps taking them
            // until 800 appears.
            while (Take(syncSizes) != 800)
            {
            }
            Assert.False(_service.WarnIfNothingToSync);

            // Removing "One" still leaves both songs selected through "Both", so the size stays
            // 800.
            _service.RemovePlaylistForSync(_service.GetPlaylists()[0]);
            Assert.IsType<SelectionChangedEventArgs>(Take(_selection));
            Assert.Equal(800, Take(syncSizes));
            // The autofill choice and the selected playlists are saved for the device and must
            // read back after the engine is disposed and connected again.
            _service.IsMusicAutofillSelected = true;
            _api.Dispose();

            Connect();
            Assert.True(_service.IsMusicAutofillSelected);
            _service.Activate();
            Take(_refreshed);
            Assert.Equal(new[] { "Both" }, _service.GetSelectedPlaylists().Select(p => p.Name));
        }

        [Fact]
        public void SyncCopiesTheSelectionWritesPlaylistsAndRemovesWhatIsNoLongerChosen()
        {
            // a.mp3 carries a picture, and c.wav is track 3, marked protected in the library.
            Song("a.mp3", "Alpha", "Ann", "First", 100, new byte[] { 1, 2, 3 });
            Song("b.mp3", "Beta", "Bob", "Second", 200);
            File.WriteAllBytes(Path.Combine(_music, "c.wav"), new byte[10]);
            ITunes(new[] { "a.mp3", "b.mp3", "c.wav" }, new[] { "One:1,3", "Two:2" }, "3");
            Connect();
            _service.Activate();
            Take(_refreshed);
            _service.AddPlaylistForSync(_service.GetPlaylists()[0]);
            _service.AddPlaylistForSync(_service.GetPlaylists()[1]);

            // The first SyncInfo flag is the one set in the autofill test, and the second is the
            // one set in the test that syncs what fits.
            _service.ExecuteSync(new SyncInfo(false, false), MediaSource.Music);
            SyncResult result = Take(_results);
            Assert.Equal(SyncResultStatus.Success, result.Status);
            Assert.Equal(MediaSource.Music, result.SyncMediaSource);
            // The protected wav is the only file not transferred, with reason DRM, so the progress
            // counts two files.
            UnTransferredFile drm = Assert.IsType<UnTransferredFile>(Assert.Single(result.FilesNotTransferred));
            Assert.Equal(MediaItemStatus.DRM, drm.UntransferredReason);
            // The run reports start, deleting, then copy started and copied per file with counts
            // n/2, then thumbnails, playlists, finalize and completion.
            Assert.Equal(new[] { "SyncStarted", "SynchProgress", "DeletingProgress", "FileCopyStarted a.mp3 0/2", "FileCopyComplete a.mp3 1/2",
                "FileCopyStarted b.mp3 1/2", "FileCopyComplete b.mp3 2/2", "ThumbProgress", "UpdatingPlaylists", "Finalize", "SyncComplete" }, Progress());
            // Files go into artist and album folders, and the embedded picture is written as
            // folder.jpg. One.m3u lists only the copied file, with forward slashes, relative to
            // the music folder.
            Assert.Equal(100, new FileInfo(Path.Combine(DeviceMusic, "Ann", "First", "a.mp3")).Length);
            Assert.Equal(new byte[] { 1, 2, 3 }, File.ReadAllBytes(Path.Combine(DeviceMusic, "Ann", "First", "folder.jpg")));
            Assert.Equal(new[] { "Ann/First/a.mp3" }, File.ReadAllLines(Path.Combine(DeviceMusic, "One.m3u")));
            Assert.True(File.Exists(Path.Combine(DeviceMusic, "Bob", "Second", "b.mp3")));

            // On the second run a.mp3 is already on the device and is not copied again, while
            // Bob's folder and Two.m3u are removed because they are no longer chosen.
            _service.RemovePlaylistForSync(_service.GetPlaylists()[1]);
            _service.ExecuteSync(new SyncInfo(false, false), MediaSource.Music);
            Assert.Equal(SyncResultStatus.Success, Take(_results).Status);
            Assert.DoesNotContain("FileCopyStarted a.mp3 0/1", Progress());
            Assert.False(Directory.Exists(Path.Combine(DeviceMusic, "Bob")));
            Assert.False(File.Exists(Path.Combine(DeviceMusic, "Two.m3u")));
            Assert.True(File.Exists(Path.Combine(DeviceMusic, "Ann", "First", "a.mp3")));
        }

        [Fact]
        public void PlaylistsOfTheSameNameGetAFileEach()
        {
            Song("a.mp3", "Alpha", "Ann", "First", 100);
            Song("b.mp3", "Beta", "Bob", "Second", 100);
            // Two playlists with the same name: the second is written as "Mix (2).m3u".
            ITunes(new[] { "a.mp3", "b.mp3" }, new[] { "Mix:1", "Mix:2" });
            Connect();
            _service.Activate();
            Take(_refreshed);
            _service.AddPlaylistForSync(_service.GetPlaylists()[0]);
            _service.AddPlaylistForSync(_service.GetPlaylists()[1]);

            _service.ExecuteSync(new SyncInfo(false, false), MediaSource.Music);
            Assert.Equal(SyncResultStatus.Success, Take(_results).Status);
            Assert.Equal(new[] { "Ann/First/a.mp3" }, File.ReadAllLines(Path.Combine(DeviceMusic, "Mix.m3u")));
            Assert.Equal(new[] { "Bob/Second/b.mp3" }, File.ReadAllLines(Path.Combine(DeviceMusic, "Mix (2).m3u")));
        }

        [Fact]
        public void SelectionThatDoesNotFitAsksThenSyncsWhatFits()
        {
            // Three 20000 byte songs make 60000. The 64K drive holds 65536 with 10000 already
            // used, leaving 55536, so two songs (40000) fit and the third does not.
            Song("a.mp3", "Alpha", "Ann", "First", 20000);
            Song("b.mp3", "Beta", "Ann", "First", 20000);
            Song("c.mp3", "Gamma", "Ann", "First", 20000);
            ITunes(new[] { "a.mp3", "b.mp3", "c.mp3" }, new[] { "All:1,2,3" });
            File.WriteAllBytes(Path.Combine(_device, "internal", "other.bin"), new byte[10000]);
            Connect("capacity.internal=64K");
            _service.Activate();
            Take(_refreshed);
            _service.AddPlaylistForSync(_service.GetPlaylists()[0]);

            // With the second flag off, the sync ends as UserCancelled and nothing is written.
            _service.ExecuteSync(new SyncInfo(false, false), MediaSource.Music);
            Assert.Equal(SyncResultStatus.UserCancelled, Take(_results).Status);
            Assert.False(Directory.Exists(DeviceMusic));

            // With it on, a and b are copied, and Gamma is reported as DeviceFull.
            _service.ExecuteSync(new SyncInfo(false, true), MediaSource.Music);
            SyncResult result = Take(_results);
            Assert.Equal(SyncResultStatus.Success, result.Status);
            UnTransferredFile left = Assert.IsType<UnTransferredFile>(Assert.Single(result.FilesNotTransferred));
            Assert.Equal("Gamma", left.FriendlyName);
            Assert.Equal(MediaItemStatus.DeviceFull, left.UntransferredReason);
            Assert.Equal(new[] { "a.mp3", "b.mp3" }, Directory.GetFiles(Path.Combine(DeviceMusic, "Ann", "First")).Select(Path.GetFileName).OrderBy(n => n));
        }

        [Fact]
        public void AutofillAddsFurtherTracksThatFit()
        {
            // One holds a (20000). Autofill adds b (30000), making 50000 of 65536; adding c
            // (20000) as well would make 70000, more than the drive holds.
            Song("a.mp3", "Alpha", "Ann", "First", 20000);
            Song("b.mp3", "Beta", "Bob", "Second", 30000);
            Song("c.mp3", "Gamma", "Cy", "Third", 20000);
            ITunes(new[] { "a.mp3", "b.mp3", "c.mp3" }, new[] { "One:1" });
            Connect("capacity.internal=64K");
            _service.Activate();
            Take(_refreshed);
            _service.AddPlaylistForSync(_service.GetPlaylists()[0]);
            _service.ExecuteSync(new SyncInfo(true, false), MediaSource.Music);

            Assert.Equal(SyncResultStatus.Success, Take(_results).Status);
            Assert.True(File.Exists(Path.Combine(DeviceMusic, "Bob", "Second", "b.mp3")));
            Assert.False(File.Exists(Path.Combine(DeviceMusic, "Cy", "Third", "c.mp3")));
            // Autofilled tracks are listed in a playlist named by the autofill string passed in
            // LocalizedStrings.
            Assert.Equal(new[] { "Bob/Second/b.mp3" }, File.ReadAllLines(Path.Combine(DeviceMusic, "Autofill.m3u")));
        }

        [Fact]
        public void StopTransferEndsTheRunAfterTheCurrentFile()
        {
            Song("a.mp3", "Alpha", "Ann", "First", 100);
            Song("b.mp3", "Beta", "Ann", "First", 100);
            ITunes(new[] { "a.mp3", "b.mp3" }, new[] { "All:1,2" });
            Connect();
            _service.Activate();
            Take(_refreshed);
            _service.AddPlaylistForSync(_service.GetPlaylists()[0]);
            // Stopping at the first completed copy ends the run as Failure with a single file
            // copied.
            _api.SyncProgress += (s, e) =>
            {
                if (e.DataTransportStatus.Message == DataTransportStatus.StatusMessage.FileCopyComplete)
                {
                    _api.StopTransfer();
                }
            };
            _service.ExecuteSync(new SyncInfo(false, false), MediaSource.Music);

            Assert.Equal(SyncResultStatus.Failure, Take(_results).Status);
            Assert.Single(Directory.GetFiles(DeviceMusic, "*.mp3", SearchOption.AllDirectories));
        }

        [Fact]
        public void DeleteRemovesOnlyTheMusicTheEnginePutThereAndThePicturesFiguresFollow()
        {
            // x.mp3 sits in the engine's sync folder and mine.mp3 outside it; only the first must
            // be deleted.
            Directory.CreateDirectory(DeviceMusic);
            File.WriteAllBytes(Path.Combine(DeviceMusic, "x.mp3"), new byte[1000]);
            File.WriteAllBytes(Path.Combine(_device, "internal", "home", "user", "mine.mp3"), new byte[10]);
            Connect();
            ManualResetEvent deleted = new ManualResetEvent(false);
            _service.MediaDeleteCompleted += (s, e) => deleted.Set();
            // The picture service's used-size figures must follow the delete: the loop waits for a
            // figure under 1000, the size of x.mp3.
            BlockingCollection<long> pictureUsedSizes = Figures(_api.GetService<IPictureService>(), m => m.UsedSize);

            _service.DeleteManagedMediaInBackground(_api.SelectedDevice.CurrentDrive, MediaSource.Music);
            Assert.True(deleted.WaitOne(10000));
            Assert.False(Directory.Exists(DeviceMusic));
            Assert.True(File.Exists(Path.Combine(_device, "internal", "home", "user", "mine.mp3")));
            while (Take(pictureUsedSizes) >= 1000)
            {
            }
        }

        [Fact]
        public void AlbumArtImportCachesThePicturesOfTheDeviceMusicOnce()
        {
            // The cache record is backed up here and restored in finally. The cached file is named
            // by the lower-case hex MD5 of the picture bytes plus ".jpg", computed the same way so
            // the test can find it. A fresh Guid as the picture gives a name no earlier run
            // produced.
            string cache = ConstantFolders.UserMediaSyncArtCache.ToString();
            string record = Path.Combine(cache, ConstantFileNames.AlbumArtSettingsFile);
            string[] oldRecord = File.Exists(record) ? File.ReadAllLines(record) : null;
            byte[] picture = Guid.NewGuid().ToByteArray();
            string cached = Path.Combine(cache, BitConverter.ToString(System.Security.Cryptography.MD5.Create().ComputeHash(picture)).Replace("-", "").ToLowerInvariant() + ".jpg");
            Directory.CreateDirectory(Path.Combine(_device, "internal", "home", "user", "music"));
            // Song writes to Path.Combine(_music, name), and an absolute name replaces _music, so
            // this file lands in the device's music folder, outside Media Sync. b.mp3 next to it
            // is 50 bytes with no tag.
            Song(Path.Combine(_device, "internal", "home", "user", "music", "a.mp3"), "Alpha", "Ann", "First", 200, picture);
            File.WriteAllBytes(Path.Combine(_device, "internal", "home", "user", "music", "b.mp3"), new byte[50]);
            Connect();
            BlockingCollection<string> events = new BlockingCollection<string>();
            _api.AlbumArtImportStarted += (s, e) => events.Add("Started");
            _api.AlbumArtImportProgress += (s, e) => events.Add(e.CurrentFileCount + "/" + e.TotalFileCount + " " + e.TotalFilesWithAlbumArt);
            _api.AlbumArtImportCompleted += (s, e) => events.Add(e.Result.ToString());
            try
            {
                // The DeviceFile source lists the device's music folder as a single playlist named
                // "music".
                _service.RequestMusicSource(MediaSource.DeviceFile);
                Assert.Equal(MediaSource.DeviceFile, Take(_refreshed).MediaSource);
                Assert.Equal(new[] { "music" }, _service.GetPlaylists().Select(p => p.Name));

                _api.AlbumArtCacheBeginLoading();
                // Progress comes per file, 1/2 then 2/2, each with one file having art so far.
                Assert.Equal(new[] { "Started", "1/2 1", "2/2 1", "Successful" }, Enumerable.Range(0, 4).Select(i => Take(events)));
                Assert.Equal(picture, File.ReadAllBytes(cached));

                // A second load finds the picture already in the cache and reports AlreadyCached.
                _api.AlbumArtCacheBeginLoading();
                Assert.Equal(new[] { "Started", "AlreadyCached" }, Enumerable.Range(0, 2).Select(i => Take(events)));
            }
            finally
            {
                File.Delete(cached);
                if (oldRecord == null)
                {
                    File.Delete(record);
                }
                else
                {
                    File.WriteAllLines(record, oldRecord);
                }
            }
        }

        /// <summary>
        /// Starts the engine as the app does and connects the device (descriptor written last).
        /// </summary>
        private void Connect(params string[] lines)
        {
            // The descriptor is written only when it is absent, so a second Connect in the same
            // test reuses the device and its extra lines only count the first time.
            if (!File.Exists(Path.Combine(_device, "device.txt")))
            {
                Tests.Media.DeviceConnectionTests.WriteDevice(_device, Pin, new[] { "model=9700" }.Concat(lines));
            }
            _api = BBMusicSyncAPI.Instance;
            _service = _api.GetService<IMusicService>();
            _api.DeviceConnectionFinished += (s, e) => _connected.Add("connected");
            _service.RefreshComplete += (s, e) =>
            {
                // Only refreshes of sources other than Music are queued; tests take them as the
                // outcome of Activate or RequestMusicSource.
                if (e.MediaSource != MediaSource.Music)
                {
                    _refreshed.Add(e);
                }
            };
            _service.MusicSourceUnsupported += (s, e) => _unsupported.Add(e);
            _api.DataSourceLoadFailed += (s, e) => _loadFailed.Add(e);
            _api.SyncStarted += (s, e) => Record("SyncStarted");
            // FileCopy messages get the file name and n/total appended, for example
            // "FileCopyStarted a.mp3 0/2"; other messages are recorded by name alone.
            _api.SyncProgress += (s, e) => Record(e.DataTransportStatus.Message + (e.DataTransportStatus.Message.ToString().StartsWith("FileCopy")
                ? " " + e.FileName + " " + e.CurrentTransferFileCount + "/" + e.TotalTransferFileCount : string.Empty));
            _api.SyncCompleted += (s, e) => _results.Add(e);
            IBBMusicSyncAPI api = _api;
            new Thread(() => api.InitializeMediaSync(0, null, new LocalizedStrings("Autofill", "Unknown", "Compilations"))).Start();
            // Blocks until DeviceConnectionFinished, so every test starts with the device
            // connected.
            Take(_connected);
            _service.SubscribeToSelectionChanges((s, e) => _selection.Add(e));
        }

        private void Record(string step)
        {
            lock (_progress)
            {
                _progress.Add(step);
            }
        }

        /// <summary>
        /// The steps of the last run, from its SyncStarted.
        /// </summary>
        private string[] Progress()
        {
            lock (_progress)
            {
                // LastIndexOf finds the latest SyncStarted; if there is none it returns −1, and
                // Skip(−1) returns the whole list.
                return _progress.Skip(_progress.LastIndexOf("SyncStarted")).ToArray();
            }
        }

        /// <summary>
        /// A music file of the given size with an ID3v2.3 tag (title, artist, album, picture).
        /// </summary>
        private void Song(string name, string title, string artist, string album, int size, byte[] picture = null)
        {
            // Each text frame starts with encoding byte 0 and is followed by the ASCII text.
            List<byte> frames = new List<byte>();
            foreach (KeyValuePair<string, string> text in new Dictionary<string, string> { { "TIT2", title }, { "TPE1", artist }, { "TALB", album } })
            {
                Frame(frames, text.Key, new byte[] { 0 }.Concat(Encoding.ASCII.GetBytes(text.Value)).ToArray());
            }
            if (picture != null)
            {
                // APIC data: encoding byte 0, the MIME text with its 0 terminator, picture type
                // byte 3, an empty description ended by 0, then the picture bytes.
                Frame(frames, "APIC", new byte[] { 0 }.Concat(Encoding.ASCII.GetBytes("image/jpeg")).Concat(new byte[] { 0, 3, 0 }).Concat(picture).ToArray());
            }
            byte[] file = new byte[size];
            // The tag size uses 7-bit bytes and only the low two are filled, which covers up to
            // 16383 bytes; for example 200 bytes of frames gives 1 and 72. The tag is copied into
            // a zeroed array of the given size, so size must be at least 10 plus the frames'
            // length or CopyTo throws.
            byte[] header = { (byte) 'I', (byte) 'D', (byte) '3', 3, 0, 0, 0, 0, (byte) (frames.Count >> 7), (byte) (frames.Count & 0x7F) };
            header.Concat(frames).ToArray().CopyTo(file, 0);
            File.WriteAllBytes(Path.Combine(_music, name), file);
            _songs[name] = new[] { title, artist, album };
        }

        private static void Frame(List<byte> frames, string id, byte[] data)
        {
            frames.AddRange(Encoding.ASCII.GetBytes(id));
            // Frame header: the ID, then a four-byte big-endian size with only its low two bytes
            // used (up to 65535), then two zero flag bytes.
            frames.AddRange(new byte[] { 0, 0, (byte) (data.Length >> 8), (byte) data.Length, 0, 0 });
            frames.AddRange(data);
        }

        /// <summary>
        /// The iTunes library file: tracks 1.. for the files (with protected ones), playlists as
        /// "name:track,track", after the master library.
        /// </summary>
        private void ITunes(string[] files, string[] playlists, params string[] protectedTracks)
        {
            // Track IDs are 1-based positions in files. Name, artist and album are written only
            // for files made by Song, so c.wav gets none, and each location is the file URI of the
            // absolute path.
            StringBuilder xml = new StringBuilder("<?xml version=\"1.0\"?><!DOCTYPE plist PUBLIC \"-//Apple//DTD PLIST 1.0//EN\" \"PropertyList-1.0.dtd\">");
            xml.Append("<plist version=\"1.0\"><dict><key>Major Version</key><integer>1</integer><key>Tracks</key><dict>");
            for (int i = 0; i < files.Length; i++)
            {
                string id = (i + 1).ToString();
                string[] song;
                xml.Append("<key>" + id + "</key><dict><key>Track ID</key><integer>" + id + "</integer>");
                if (_songs.TryGetValue(files[i], out song))
                {
                    xml.Append("<key>Name</key><string>" + song[0] + "</string><key>Artist</key><string>" + song[1] + "</string><key>Album</key><string>" + song[2] + "</string>");
                }
                // protectedTracks holds IDs as strings, such as "3".
                xml.Append(protectedTracks.Contains(id) ? "<key>Protected</key><true/>" : string.Empty);
                xml.Append("<key>Location</key><string>" + new Uri(Path.Combine(_music, files[i])).AbsoluteUri + "</string></dict>");
            }
            // The master "Library" playlist, with ID 99, comes first and does not show among the
            // service's playlists.
            xml.Append("</dict><key>Playlists</key><array><dict><key>Name</key><string>Library</string><key>Master</key><true/><key>Playlist ID</key><integer>99</integer></dict>");
            for (int i = 0; i < playlists.Length; i++)
            {
                // A spec such as "One:1,3" gives the name One and track IDs 1 and 3; "Empty:"
                // gives none, because empty entries are dropped.
                string[] parts = playlists[i].Split(':');
                xml.Append("<dict><key>Name</key><string>" + parts[0] + "</string><key>Playlist ID</key><integer>" + (i + 1) + "</integer><key>Playlist Items</key><array>");
                foreach (string track in parts[1].Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    xml.Append("<dict><key>Track ID</key><integer>" + track + "</integer></dict>");
                }
                xml.Append("</array></dict>");
            }
            xml.Append("</array></dict></plist>");
            File.WriteAllText(Path.Combine(_music, "iTunes", ConstantFileNames.ITunesDefaultLibraryFilename), xml.ToString());
        }

        /// <summary>One figure of each set of memory figures the service tells once computed.</summary>
        private static BlockingCollection<long> Figures(ISyncService service, Func<Torrora.Media.Device.IMemoryBarInformation, long> figure)
        {
            // The handler is attached before returning, so only figures computed after the call
            // are caught; each set is reduced to one number by the selector, and sets still marked
            // updating or without information are skipped.
            BlockingCollection<long> figures = new BlockingCollection<long>();
            service.MemoryInformationChanged += (s, e) =>
            {
                if (!e.IsUpdating && e.MemoryInformation != null)
                {
                    figures.Add(figure(e.MemoryInformation));
                }
            };
            return figures;
        }

        private static T Take<T>(BlockingCollection<T> items)
        {
            T item;
            Assert.True(items.TryTake(out item, 10000), "nothing came within 10 s");
            return item;
        }
    }
}
