/*
 * Lists file extensions mostly without a leading dot, so callers join them with ExtensionDot to
 * build file names, or with the wildcard prefix to build search patterns.
 */
namespace Torrora.Application.Utilities.Constants
{
    [CoverageExclude]
    public static class ConstantFileExtensions
    {
        public const string ExtensionDot = ".";
        /// <summary>
        /// Unlike the other entries, this one already includes the dot, so putting ExtensionDot in
        /// front of it would give "..bbms".
        /// </summary>
        public const string BbmsMetadata = ".bbms";
        public const string BbThumbsTemp = "bbthumbs";
        public const string Bmp = "bmp";

        /// <summary>
        /// Note that this should NOT be used as a filter for instantiating IFilePaths,
        /// as the album art is extracted to a temporary location, then hashed, and put
        /// in the user profile folder with a new name [hash].jpg
        /// </summary>
        internal const string DatBbThumbs = "dat";

        public const string Gif = "gif";
        public const string Itc = "itc";
        public const string Jpg = "jpg";
        public const string M3uPlaylist = "m3u";
        public const string M4a = "m4a";
        public const string Mp3 = "mp3";
        public const string Mp4 = "mp4";
        public const string Png = "png";
        public const string Settings = "settings";
        public const string Tif = "tif";
        public const string TleLibrary = "tle";
        public const string TxtTransfer = "txt";
    }
}
