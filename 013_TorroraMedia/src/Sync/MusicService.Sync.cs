/*
 * The music sync run (ExecuteSync returns at once; the run is on a worker thread):
 *   SyncStarted, SynchProgress;
 *   the chosen playlists' tracks, each once, in playlist order: those the device cannot take are
 *   not transferred (their status); the others are taken while they fit in the drive's space
 *   (capacity - reserved space - the files that are not this service's). When some do not fit
 *   and the overflow is not accepted the run ends UserCancelled; accepted, those that do not fit
 *   are not transferred (DeviceFull). Autofill then adds further library tracks that fit;
 *   DeletingProgress: files in the music folder that are not part of the result go;
 *   per file to copy (not yet on the drive with the same size): FileCopyStarted, FileCopyComplete;
 *   ThumbProgress: a folder.jpg in each album folder from the tag or folder of its tracks;
 *   UpdatingPlaylists: one .m3u per chosen playlist (and the autofill tracks) with the tracks on
 *   the drive; Finalize, SyncComplete, then SyncCompleted(result).
 * Tracks go to <music folder>\<artist or Compilations>\<album>\<file name>.
 * StopTransfer ends the run after the current file (Failure); a drive that goes away ends it
 * BlackBerryDisconnected, a drive that refuses writing AccessFault.
 */
namespace Torrora.Media.Sync
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Text;
    using System.Threading;
    using Torrora.Application.Utilities.Constants;
    using Torrora.Media.Device;
    using Torrora.Media.Music;
    using Torrora.Media.Music.SystemPlaylist;
    using Torrora.Media.Transport;

    internal partial class MusicService
    {
        private const string DeviceInvalidNameCharacters = "\\/:*?\"<>|";

        private int _syncRunning;

        public override void ExecuteSync(SyncInfo info, MediaSource mediaSource)
        {
            IGallaViaInfo device = Api.SelectedDevice;
            GallaViaDriveInfo drive = device == null ? null : device.CurrentDrive as GallaViaDriveInfo;
            if (drive == null || !drive.IsReady)
            {
                throw new DriveNotReadyException("No drive of a device is ready for music.");
            }
            if (Interlocked.CompareExchange(ref _syncRunning, 1, 0) != 0)
            {
                return;
            }
            StopRequested = false;
            List<MusicPlaylist> playlists;
            List<MusicTrack> libraryTracks;
            lock (_lock)
            {
                playlists = SelectedPlaylists();
                libraryTracks = new List<MusicTrack>(_library.Tracks);
            }
            Thread thread = new Thread(delegate()
            {
                SyncResult result;
                try
                {
                    result = RunSync(info, mediaSource, drive, playlists, libraryTracks);
                }
                finally
                {
                    Interlocked.Exchange(ref _syncRunning, 0);
                }
                Api.RaiseSyncCompleted(result);
                UpdateMemoryInformation();
            });
            thread.IsBackground = true;
            thread.Start();
        }

        private SyncResult RunSync(SyncInfo info, MediaSource mediaSource, GallaViaDriveInfo drive, List<MusicPlaylist> playlists, List<MusicTrack> libraryTracks)
        {
            List<FileNotTransferred> notTransferred = new List<FileNotTransferred>();
            Api.RaiseSyncStarted();
            Progress(DataTransportStatus.StatusMessage.SynchProgress, string.Empty, 0, 0);

            string folder = GetManagedFolder(drive);
            long available = GetAvailableSpace(drive, folder);
            List<MusicTrack> selected = SelectedTracks(playlists);
            List<MusicTrack> tracks = new List<MusicTrack>();
            List<MusicTrack> overflow = new List<MusicTrack>();
            long planned = 0;
            foreach (MusicTrack track in selected)
            {
                if (track.LastKnownStatus != MediaItemStatus.Supported)
                {
                    notTransferred.Add(new UnTransferredFile(track.Title, track.FilePath, track.LastKnownStatus));
                }
                else if (planned + track.Size <= available)
                {
                    tracks.Add(track);
                    planned += track.Size;
                }
                else
                {
                    overflow.Add(track);
                }
            }
            if (overflow.Count > 0 && !info.OverflowAccepted)
            {
                return new SyncResult(mediaSource, SyncResultStatus.UserCancelled, null);
            }
            notTransferred.AddRange(overflow.Select(track => (FileNotTransferred) new UnTransferredFile(track.Title, track.FilePath, MediaItemStatus.DeviceFull)));
            List<MusicTrack> autofill = new List<MusicTrack>();
            if (info.Autofill)
            {
                foreach (MusicTrack track in libraryTracks.Except(selected))
                {
                    if (track.LastKnownStatus == MediaItemStatus.Supported && planned + track.Size <= available)
                    {
                        autofill.Add(track);
                        planned += track.Size;
                    }
                }
            }
            tracks.AddRange(autofill);

            Dictionary<MusicTrack, string> targets = new Dictionary<MusicTrack, string>();
            foreach (MusicTrack track in tracks)
            {
                targets[track] = GetTarget(folder, track);
            }
            SyncResultStatus status = DeleteOthers(folder, targets.Values, drive);
            if (status != SyncResultStatus.Success)
            {
                return new SyncResult(mediaSource, status, notTransferred);
            }

            List<MusicTrack> toCopy = tracks.Where(track => !File.Exists(targets[track]) || new FileInfo(targets[track]).Length != track.Size).ToList();
            for (int i = 0; i < toCopy.Count; i++)
            {
                MusicTrack track = toCopy[i];
                string fileName = Path.GetFileName(track.FilePath);
                if (StopRequested)
                {
                    status = SyncResultStatus.Failure;
                    break;
                }
                Progress(DataTransportStatus.StatusMessage.FileCopyStarted, fileName, i, toCopy.Count);
                try
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(targets[track]));
                    File.Copy(track.FilePath, targets[track], true);
                }
                catch (UnauthorizedAccessException)
                {
                    status = SyncResultStatus.AccessFault;
                    break;
                }
                catch (IOException)
                {
                    if (!drive.IsReady)
                    {
                        status = SyncResultStatus.BlackBerryDisconnected;
                        break;
                    }
                    notTransferred.Add(new SyncErrorFile(track.Title, track.FilePath, DataTransportStatus.StatusMessage.FileCopyStarted));
                    tracks.Remove(track);
                    continue;
                }
                Progress(DataTransportStatus.StatusMessage.FileCopyComplete, fileName, i + 1, toCopy.Count);
            }
            if (status != SyncResultStatus.Success)
            {
                return new SyncResult(mediaSource, status, notTransferred);
            }

            try
            {
                Progress(DataTransportStatus.StatusMessage.ThumbProgress, string.Empty, 0, 0);
                foreach (IGrouping<string, MusicTrack> album in tracks.GroupBy(track => Path.GetDirectoryName(targets[track])))
                {
                    WriteAlbumArt(album.Key, album);
                }
                Progress(DataTransportStatus.StatusMessage.UpdatingPlaylists, string.Empty, 0, 0);
                HashSet<string> written = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
                foreach (MusicPlaylist playlist in playlists)
                {
                    WritePlaylist(folder, playlist.Name, playlist.Tracks.Where(tracks.Contains), targets, written);
                }
                if (autofill.Count > 0)
                {
                    WritePlaylist(folder, Strings.AutofillTrack, autofill.Where(tracks.Contains), targets, written);
                }
            }
            catch (IOException)
            {
                return new SyncResult(mediaSource, drive.IsReady ? SyncResultStatus.Failure : SyncResultStatus.BlackBerryDisconnected, notTransferred);
            }
            Progress(DataTransportStatus.StatusMessage.Finalize, string.Empty, 0, 0);
            Progress(DataTransportStatus.StatusMessage.SyncComplete, string.Empty, 0, 0);
            return new SyncResult(mediaSource, SyncResultStatus.Success, notTransferred);
        }

        private string GetTarget(string folder, MusicTrack track)
        {
            string artist = track.IsCompilation ? Strings.Compilations : track.Artist.ArtistName;
            return Path.Combine(Path.Combine(Path.Combine(folder, DeviceName(artist)), DeviceName(track.Album.AlbumName)), Path.GetFileName(track.FilePath));
        }

        /// <summary>
        /// Removes the files of the music folder that are neither a target nor the album art of
        /// a target's folder (playlists are written again), then the folders left empty.
        /// </summary>
        private SyncResultStatus DeleteOthers(string folder, IEnumerable<string> targets, IGallaViaDriveInfo drive)
        {
            Progress(DataTransportStatus.StatusMessage.DeletingProgress, string.Empty, 0, 0);
            if (!Directory.Exists(folder))
            {
                return SyncResultStatus.Success;
            }
            HashSet<string> keep = new HashSet<string>(targets, StringComparer.Ordinal);
            keep.UnionWith(keep.Select(target => Path.Combine(Path.GetDirectoryName(target), ConstantFileNames.AlbumArtFileName)).ToList());
            try
            {
                foreach (string file in Directory.GetFiles(folder, "*", SearchOption.AllDirectories).Where(file => !keep.Contains(file)))
                {
                    File.Delete(file);
                }
                foreach (string directory in Directory.GetDirectories(folder, "*", SearchOption.AllDirectories).OrderByDescending(directory => directory.Length))
                {
                    if (!Directory.EnumerateFileSystemEntries(directory).Any())
                    {
                        Directory.Delete(directory);
                    }
                }
            }
            catch (UnauthorizedAccessException)
            {
                return SyncResultStatus.AccessFault;
            }
            catch (IOException)
            {
                return drive.IsReady ? SyncResultStatus.Failure : SyncResultStatus.BlackBerryDisconnected;
            }
            return SyncResultStatus.Success;
        }

        private static void WriteAlbumArt(string albumFolder, IEnumerable<MusicTrack> tracks)
        {
            string target = Path.Combine(albumFolder, ConstantFileNames.AlbumArtFileName);
            if (File.Exists(target))
            {
                return;
            }
            foreach (MusicTrack track in tracks)
            {
                byte[] art = AlbumArtCache.ReadAlbumArt(track.FilePath);
                if (art != null && art.Length <= Constants.MaxAlbumArtFileSize)
                {
                    File.WriteAllBytes(target, art);
                    return;
                }
            }
        }

        /// <summary>
        /// Writes one playlist file; a name already written (the device does not tell case apart)
        /// gets " (2)", " (3)" and so on.
        /// </summary>
        private static void WritePlaylist(string folder, string name, IEnumerable<MusicTrack> tracks, Dictionary<MusicTrack, string> targets, HashSet<string> written)
        {
            List<string> lines = new List<string>();
            foreach (MusicTrack track in tracks)
            {
                lines.Add(targets[track].Substring(folder.Length + 1).Replace(Path.DirectorySeparatorChar, '/'));
            }
            if (lines.Count > 0)
            {
                string fileName = DeviceName(name);
                for (int n = 2; !written.Add(fileName); n++)
                {
                    fileName = DeviceName(name) + " (" + n + ")";
                }
                File.WriteAllLines(DevicePlaylistFile.GetPath(folder, fileName), lines.ToArray(), new UTF8Encoding(false));
            }
        }

        /// <summary>
        /// A name the device's file system takes: characters it refuses become '_'.
        /// </summary>
        private static string DeviceName(string name)
        {
            StringBuilder builder = new StringBuilder();
            foreach (char c in name ?? string.Empty)
            {
                builder.Append(c < ' ' || DeviceInvalidNameCharacters.IndexOf(c) >= 0 ? '_' : c);
            }
            string result = builder.ToString().Trim(' ', '.');
            return result.Length == 0 ? "_" : result;
        }
    }
}
