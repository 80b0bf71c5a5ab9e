/*
 * Reads the library of a music source:
 *   ITunes     the library file (a property list) in the iTunes folder of the user's music
 *              folder: its tracks (those with a file location) and its playlists, leaving out
 *              the master library, hidden playlists and playlist folders;
 *   WMP        each .wpl playlist in the user's music folder (and below): its title and the
 *              files it names (paths relative to the playlist file); tracks come from the tags;
 *   DeviceFile the music files on the device's drive, one playlist per folder.
 * A file that cannot be read throws (IOException, XmlException...).
 */
namespace Torrora.Media.Music
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Xml;
    using Torrora.Application.Utilities.Constants;
    using Torrora.Media.Audio;

    internal static class MusicSourceReader
    {
        public static string MusicFolder
        {
            get { return Environment.GetFolderPath(Environment.SpecialFolder.MyMusic); }
        }

        /// <summary>
        /// The iTunes library file under the user's music folder as it is now.
        /// </summary>
        public static string ITunesLibraryFile
        {
            get
            {
                string iTunesFolder = Path.GetFileName(ConstantFolders.ITunesDefault.ToString().TrimEnd('\\', '/'));
                return Path.Combine(Path.Combine(MusicFolder, iTunesFolder), ConstantFileNames.ITunesDefaultLibraryFilename);
            }
        }

        public static string[] GetWmpPlaylistFiles()
        {
            string music = MusicFolder;
            if (!Directory.Exists(music))
            {
                return new string[0];
            }
            string[] files = Directory.GetFiles(music, ConstantFileNames.WildcardWithExtensionDot + "wpl", SearchOption.AllDirectories);
            Array.Sort(files, StringComparer.Ordinal);
            return files;
        }

        public static MusicLibrary ReadITunes(string file, LocalizedStrings strings)
        {
            MusicLibrary library = new MusicLibrary(MediaSource.ITunes);
            XmlDocument document = Load(file);
            Dictionary<string, XmlElement> root = ReadDict((XmlElement) document.SelectSingleNode("/plist/dict"));
            Dictionary<string, MusicTrack> tracks = new Dictionary<string, MusicTrack>();
            XmlElement trackDict;
            if (root.TryGetValue("Tracks", out trackDict))
            {
                foreach (XmlElement entry in trackDict.SelectNodes("dict"))
                {
                    Dictionary<string, XmlElement> fields = ReadDict(entry);
                    string location = Text(fields, "Location");
                    if (location == null)
                    {
                        continue;
                    }
                    Uri uri = new Uri(location);
                    string path = uri.IsUnc ? @"\\" + uri.Host + uri.AbsolutePath.Replace('/', '\\') : uri.LocalPath;
                    MusicTrack track = new MusicTrack(path, Text(fields, "Name"), Text(fields, "Artist"), Text(fields, "Album"),
                        IsTrue(fields, "Compilation"), IsTrue(fields, "Protected"), strings);
                    tracks[Text(fields, "Track ID")] = track;
                    library.Tracks.Add(track);
                }
            }
            XmlElement playlists;
            if (root.TryGetValue("Playlists", out playlists))
            {
                foreach (XmlElement entry in playlists.SelectNodes("dict"))
                {
                    Dictionary<string, XmlElement> fields = ReadDict(entry);
                    if (IsTrue(fields, "Master") || IsTrue(fields, "Folder") || (fields.ContainsKey("Visible") && !IsTrue(fields, "Visible")))
                    {
                        continue;
                    }
                    List<MusicTrack> items = new List<MusicTrack>();
                    XmlElement itemArray;
                    if (fields.TryGetValue("Playlist Items", out itemArray))
                    {
                        foreach (XmlElement item in itemArray.SelectNodes("dict"))
                        {
                            MusicTrack track;
                            if (tracks.TryGetValue(Text(ReadDict(item), "Track ID") ?? string.Empty, out track))
                            {
                                items.Add(track);
                            }
                        }
                    }
                    string name = Text(fields, "Name") ?? string.Empty;
                    library.Playlists.Add(new MusicPlaylist(int.Parse(Text(fields, "Playlist ID")), Text(fields, "Playlist Persistent ID") ?? name, name, items));
                }
            }
            return library;
        }

        public static MusicLibrary ReadWmp(string[] playlistFiles, LocalizedStrings strings)
        {
            MusicLibrary library = new MusicLibrary(MediaSource.WMP);
            Dictionary<string, MusicTrack> tracks = new Dictionary<string, MusicTrack>(StringComparer.Ordinal);
            string music = MusicFolder;
            foreach (string file in playlistFiles)
            {
                XmlDocument document = Load(file);
                XmlNode title = document.SelectSingleNode("/smil/head/title");
                string name = title != null && title.InnerText.Trim().Length > 0 ? title.InnerText.Trim() : Path.GetFileNameWithoutExtension(file);
                List<MusicTrack> items = new List<MusicTrack>();
                foreach (XmlElement media in document.SelectNodes("/smil/body/seq/media"))
                {
                    string source = media.GetAttribute("src");
                    string path = source.StartsWith(@"\\", StringComparison.Ordinal)
                        ? source
                        : Path.GetFullPath(Path.Combine(Path.GetDirectoryName(file), source.Replace('\\', Path.DirectorySeparatorChar)));
                    items.Add(GetTrack(library, tracks, path, strings));
                }
                library.Playlists.Add(new MusicPlaylist(library.Playlists.Count + 1, file.Substring(music.Length), name, items));
            }
            return library;
        }

        public static MusicLibrary ReadDeviceFiles(string driveRoot, LocalizedStrings strings)
        {
            MusicLibrary library = new MusicLibrary(MediaSource.DeviceFile);
            if (driveRoot == null || !Directory.Exists(driveRoot))
            {
                return library;
            }
            Dictionary<string, MusicTrack> tracks = new Dictionary<string, MusicTrack>(StringComparer.Ordinal);
            foreach (IGrouping<string, string> folder in Directory.GetFiles(driveRoot, "*", SearchOption.AllDirectories)
                .Where(AudioFileTypes.IsAudioFile).OrderBy(file => file, StringComparer.Ordinal).GroupBy(Path.GetDirectoryName))
            {
                string name = folder.Key.Length > driveRoot.Length ? folder.Key.Substring(driveRoot.Length + 1) : Path.GetFileName(driveRoot);
                List<MusicTrack> items = folder.Select(file => GetTrack(library, tracks, file, strings)).ToList();
                library.Playlists.Add(new MusicPlaylist(library.Playlists.Count + 1, name, name, items));
            }
            return library;
        }

        private static MusicTrack GetTrack(MusicLibrary library, Dictionary<string, MusicTrack> tracks, string path, LocalizedStrings strings)
        {
            MusicTrack track;
            if (!tracks.TryGetValue(path, out track))
            {
                track = MusicTrack.FromFile(path, strings);
                tracks[path] = track;
                library.Tracks.Add(track);
            }
            return track;
        }

        private static XmlDocument Load(string file)
        {
            XmlReaderSettings settings = new XmlReaderSettings();
            settings.DtdProcessing = DtdProcessing.Ignore;
            settings.XmlResolver = null;
            XmlDocument document = new XmlDocument();
            using (XmlReader reader = XmlReader.Create(file, settings))
            {
                document.Load(reader);
            }
            return document;
        }

        /// <summary>
        /// The entries of a property-list dict: each key element followed by its value element.
        /// </summary>
        private static Dictionary<string, XmlElement> ReadDict(XmlElement dict)
        {
            if (dict == null)
            {
                throw new XmlException("The library has no dict where one belongs.");
            }
            Dictionary<string, XmlElement> entries = new Dictionary<string, XmlElement>();
            string key = null;
            foreach (XmlElement element in dict.ChildNodes.OfType<XmlElement>())
            {
                if (element.Name == "key")
                {
                    key = element.InnerText;
                }
                else if (key != null)
                {
                    entries[key] = element;
                    key = null;
                }
            }
            return entries;
        }

        private static string Text(Dictionary<string, XmlElement> fields, string key)
        {
            XmlElement value;
            return fields.TryGetValue(key, out value) ? value.InnerText : null;
        }

        private static bool IsTrue(Dictionary<string, XmlElement> fields, string key)
        {
            XmlElement value;
            return fields.TryGetValue(key, out value) && value.Name == "true";
        }
    }
}
