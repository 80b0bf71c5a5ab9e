/*
 * A music library as a source gives it: its tracks and its playlists. A track knows its file, its
 * size and whether it can go to the device (LastKnownStatus, checked when the library is read):
 *   UNC        the file is on a network share (not read);
 *   NotFound   the file is not there;
 *   DRM        the source marks it protected;
 *   NotSupported the device does not play its file type;
 *   Supported  otherwise.
 */
namespace Torrora.Media.Music
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using Torrora.Media.Audio;
    using Torrora.Media.Common;

    internal class MusicLibrary
    {
        public MusicLibrary(MediaSource source)
        {
            Source = source;
            Tracks = new List<MusicTrack>();
            Playlists = new List<MusicPlaylist>();
        }

        public MediaSource Source { get; private set; }

        public List<MusicTrack> Tracks { get; private set; }

        public List<MusicPlaylist> Playlists { get; private set; }
    }

    internal class MusicPlaylist : IMusicPlaylist
    {
        public MusicPlaylist(int id, string key, string name, List<MusicTrack> tracks)
        {
            Id = new IntegerMediaId(id);
            Key = key;
            Name = name;
            Tracks = tracks;
        }

        public MediaId Id { get; private set; }

        /// <summary>
        /// What names the playlist in its source from one reading to the next (kept in the
        /// selection).
        /// </summary>
        public string Key { get; private set; }

        public string Name { get; private set; }

        public List<MusicTrack> Tracks { get; private set; }

        /// <summary>
        /// The device can take the playlist when it holds a track the device can take.
        /// </summary>
        public bool IsSupported
        {
            get { return Tracks.Any(track => track.LastKnownStatus == MediaItemStatus.Supported); }
        }

        public override bool Equals(object obj)
        {
            MusicPlaylist other = obj as MusicPlaylist;
            return other != null && other.Id.Equals(Id);
        }

        public override int GetHashCode()
        {
            return Id.GetHashCode();
        }
    }

    internal class MusicTrack : IMusicTrack
    {
        public MusicTrack(string filePath, string title, string artist, string album, bool compilation, bool isProtected, LocalizedStrings strings)
        {
            FilePath = filePath;
            Title = string.IsNullOrEmpty(title) ? Path.GetFileNameWithoutExtension(filePath.Replace('\\', '/').Split('/').Last()) : title;
            Artist = new MusicArtist(string.IsNullOrEmpty(artist) ? strings.Unknown : artist);
            Album = new MusicAlbum(string.IsNullOrEmpty(album) ? strings.Unknown : album);
            IsCompilation = compilation;
            LastKnownStatus = GetStatus(filePath, isProtected);
            if (LastKnownStatus != MediaItemStatus.UNC && LastKnownStatus != MediaItemStatus.NotFound)
            {
                Size = new FileInfo(filePath).Length;
            }
        }

        /// <summary>
        /// A track of a file on this computer with what its tag says.
        /// </summary>
        public static MusicTrack FromFile(string filePath, LocalizedStrings strings)
        {
            Id3Tag tag = null;
            if (!IsUnc(filePath) && File.Exists(filePath) && AudioFileTypes.IsAudioFile(filePath))
            {
                try
                {
                    tag = Id3Tag.Read(filePath);
                }
                catch (IOException)
                {
                }
            }
            return tag == null
                ? new MusicTrack(filePath, null, null, null, false, false, strings)
                : new MusicTrack(filePath, tag.Title, tag.Artist, tag.Album, false, false, strings);
        }

        public string FilePath { get; private set; }

        public long Size { get; private set; }

        public bool IsCompilation { get; private set; }

        public MediaItemStatus LastKnownStatus { get; private set; }

        public string Title { get; private set; }

        public IMusicArtist Artist { get; private set; }

        public IMusicAlbum Album { get; private set; }

        private static MediaItemStatus GetStatus(string filePath, bool isProtected)
        {
            if (IsUnc(filePath))
            {
                return MediaItemStatus.UNC;
            }
            if (!File.Exists(filePath))
            {
                return MediaItemStatus.NotFound;
            }
            if (isProtected)
            {
                return MediaItemStatus.DRM;
            }
            return AudioFileTypes.IsAudioFile(filePath) ? MediaItemStatus.Supported : MediaItemStatus.NotSupported;
        }

        private static bool IsUnc(string filePath)
        {
            return filePath.StartsWith(@"\\", StringComparison.Ordinal) || filePath.StartsWith("//", StringComparison.Ordinal);
        }
    }

    internal class MusicArtist : IMusicArtist
    {
        public MusicArtist(string artistName)
        {
            ArtistName = artistName;
        }

        public string ArtistName { get; private set; }
    }

    internal class MusicAlbum : IMusicAlbum
    {
        public MusicAlbum(string albumName)
        {
            AlbumName = albumName;
        }

        public string AlbumName { get; private set; }
    }
}
