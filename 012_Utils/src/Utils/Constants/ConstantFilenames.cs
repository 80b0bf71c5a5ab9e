/*
 * Names the fixed files the tool reads and writes, such as settings, album art and library files
 * and the executables it looks for. Some of these names are built from pieces in
 * ConstantFileExtensions.
 */
namespace Torrora.Application.Utilities.Constants
{
    [CoverageExclude]
    public static class ConstantFileNames
    {
        public const string AlbumArtSettingsFile = "AlbumArt.bbms";
        public const string BBThumbsWithoutExtension = "BBThumbs";
        /// <summary>
        /// Resolves at build time to "BBThumbs.dat".
        /// </summary>
        public const string BBThumbs = BBThumbsWithoutExtension + ConstantFileExtensions.ExtensionDot +
                                       ConstantFileExtensions.DatBbThumbs;

        /// <summary>
        /// This is the only non-const member here: a mutable static field that code can reassign at
        /// run time, and every later reader sees the new value.
        /// </summary>
        public static string AlbumArtFileName = "folder.jpg";
        /// <summary>
        /// This is the iTunes music library file, which is an xml file with various tracks and playlists.
        /// </summary>
        public const string ITunesDefaultLibraryFilename = "iTunes Music Library.xml";
        public const string ITunesExe = "iTunes.exe";
        public const string MediaSyncLibraryFileName = "MediaSyncLibrary";
        /// <summary>
        /// Resolves at build time to "bbMusicSync.settings".
        /// </summary>
        public const string SettingsFilename = "bbMusicSync" +
                                               ConstantFileExtensions.ExtensionDot +
                                               ConstantFileExtensions.Settings;
        public const string SupportedDevicesXml = "supported_devices.xml";
        public const string WmpExe = "wmplayer.exe";

        /// <summary>
        /// Directories, files, etc that have the TO_DELETE, TMP or this suffix appended will be deleted 
        /// early in our execution shortly after startup.
        /// </summary>
        public const string TempFileSuffix = "$0$";

        public const string Wildcard = "*";
        /// <summary>
        /// Prefixed to an extension to form a search pattern, e.g. "*." + "mp3" gives "*.mp3".
        /// </summary>
        public const string WildcardWithExtensionDot = "*.";
    }
}
