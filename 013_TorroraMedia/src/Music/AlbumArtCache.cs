/*
 * The album-art cache: album art read from the music files on the device's current drive (the
 * picture in a file's tag, else the folder.jpg beside it) is kept in the user's album-art folder
 * as <MD5 of the picture>.jpg. The files already looked at (device PIN, path on the drive, size)
 * are listed in AlbumArt.bbms there, so a second run only reads new files; with none new it ends
 * AlreadyCached. One run at a time (another request ends AlreadyRunning); a cancelled run or one
 * without a ready drive ends Busy.
 */
namespace Torrora.Media.Music
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Security.Cryptography;
    using System.Threading;
    using Torrora.Application.Utilities.Constants;
    using Torrora.Media.Audio;
    using Torrora.Media.Device;
    using Torrora.Media.Sync;

    internal class AlbumArtCache
    {
        private readonly BBMusicSyncAPI _api;
        private int _running;
        private volatile bool _cancel;

        public AlbumArtCache(BBMusicSyncAPI api)
        {
            _api = api;
        }

        public void BeginLoading(IGallaViaInfo device)
        {
            if (Interlocked.CompareExchange(ref _running, 1, 0) != 0)
            {
                _api.RaiseAlbumArtImportCompleted(new CacheWorkerEventArgs(CacheStatus.AlreadyRunning));
                return;
            }
            _cancel = false;
            Thread thread = new Thread(delegate()
            {
                CacheStatus result;
                try
                {
                    result = Load(device);
                }
                catch (IOException)
                {
                    result = CacheStatus.Busy;
                }
                catch (UnauthorizedAccessException)
                {
                    result = CacheStatus.Busy;
                }
                Interlocked.Exchange(ref _running, 0);
                _api.RaiseAlbumArtImportCompleted(new CacheWorkerEventArgs(result));
            });
            thread.IsBackground = true;
            thread.Start();
        }

        public void CancelLoading()
        {
            _cancel = true;
        }

        /// <summary>
        /// The picture of a music file: from its tag, else the folder.jpg beside it; null when
        /// there is none.
        /// </summary>
        public static byte[] ReadAlbumArt(string file)
        {
            byte[] picture = Id3Tag.Read(file).Picture;
            string folderArt = Path.Combine(Path.GetDirectoryName(file), ConstantFileNames.AlbumArtFileName);
            return picture ?? (File.Exists(folderArt) ? File.ReadAllBytes(folderArt) : null);
        }

        private CacheStatus Load(IGallaViaInfo device)
        {
            IGallaViaDriveInfo drive = device == null ? null : device.CurrentDrive;
            if (drive == null || !drive.IsReady)
            {
                return CacheStatus.Busy;
            }
            _api.RaiseAlbumArtImportStarted();
            string cache = ConstantFolders.UserMediaSyncArtCache.ToString();
            Directory.CreateDirectory(cache);
            string record = Path.Combine(cache, ConstantFileNames.AlbumArtSettingsFile);
            HashSet<string> done = new HashSet<string>(File.Exists(record) ? File.ReadAllLines(record) : new string[0]);
            string root = drive.RootPath;
            List<KeyValuePair<string, string>> files = new List<KeyValuePair<string, string>>();
            foreach (string file in Directory.GetFiles(root, "*", SearchOption.AllDirectories).Where(AudioFileTypes.IsAudioFile).OrderBy(file => file, StringComparer.Ordinal))
            {
                string key = ((GallaViaInfo) device).Pin.ToString("X8") + "|" + file.Substring(root.Length) + "|" + new FileInfo(file).Length;
                if (!done.Contains(key))
                {
                    files.Add(new KeyValuePair<string, string>(file, key));
                }
            }
            if (files.Count == 0)
            {
                return CacheStatus.AlreadyCached;
            }
            int withArt = 0;
            CacheStatus result = CacheStatus.Successful;
            using (MD5 md5 = MD5.Create())
            {
                for (int i = 0; i < files.Count; i++)
                {
                    if (_cancel)
                    {
                        result = CacheStatus.Busy;
                        break;
                    }
                    byte[] art = ReadAlbumArt(files[i].Key);
                    if (art != null && art.Length <= Constants.MaxAlbumArtFileSize)
                    {
                        withArt++;
                        string name = BitConverter.ToString(md5.ComputeHash(art)).Replace("-", string.Empty).ToLowerInvariant();
                        string target = Path.Combine(cache, name + ConstantFileExtensions.ExtensionDot + ConstantFileExtensions.Jpg);
                        if (!File.Exists(target))
                        {
                            File.WriteAllBytes(target, art);
                        }
                    }
                    done.Add(files[i].Value);
                    _api.RaiseAlbumArtImportProgress(new CacheProgressUpdateArgs(i + 1, files.Count, withArt));
                }
            }
            File.WriteAllLines(record, done.ToArray());
            return result;
        }
    }
}
