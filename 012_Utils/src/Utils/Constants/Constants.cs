/*
 * Holds app-wide constants for track encodings, the autofill playlist, size units, thumbnail
 * dimensions and version gates. Every member is const or static readonly, so callers read values
 * with no setup and no call order, and const values are copied into calling code when it is built.
 */
namespace Torrora.Application.Utilities.Constants
{
    /// <summary>
    /// Constants that didn't quite fit anywhere else and are accessible globally
    /// Any classes that use things from here may be candidates for refactoring.
    /// </summary>
    [CoverageExclude]
    public static class Constants
    {
        public const string AppleLosslessEncodingIdentifier = "ALAC";

        /// <summary>
        /// A long that holds int.MaxValue (2147483647), so it converts back to int without
        /// overflow.
        /// </summary>
        public const long AutoFillPlaylistId = int.MaxValue;
        public const string AutofillPlaylistName = "Autofill Tracks";
        public const string ITunesRegistryName = "iTunes";
        public const int ITunesVersionVista = 119537664;
        public const int ITunesVersionXP = 117440512;
        /// <summary>
        /// kilobytes
        /// </summary>
        public const int Kilobyte = 1024;
        /// <summary>
        /// megabytes
        /// </summary>
        public const int Megabyte = 1048576;
        public const int MaxConnectionAttempts = 5;
        public const int SupportedWmpMajorVersion = 10;
        public const string UnknownAlbum = "Unknown";
        public const string UnknownLibraryItem = "Unknown";

        public const string VersionHeader = "version:";


        public static readonly string[,][] UnsuspportedEncodingsByVersion = new string[2,2][]
                                                                              {
                                                                                  {
                                                                                      // version available in
                                                                                      new[]
                                                                                          {
                                                                                              "4.2.0.0"
                                                                                          },
                                                                                      // codes not available in that version
                                                                                      new[]
                                                                                          {
                                                                                              AppleLosslessEncodingIdentifier
                                                                                          }
                                                                                  },
                                                                                  {new[]
                                                                                       {
                                                                                           "4.3.0.0"
                                                                                       }, new[]
                                                                                              {
                                                                                                  AppleLosslessEncodingIdentifier
                                                                                              }}
                                                                              };

        /// <summary>
        /// Declared static readonly rather than const, so its value is read at run time instead of
        /// being copied into callers when they are built.
        /// </summary>
        public static readonly string MaxJavaAppsVersion = "99.9";

        // for future extension, add types here starting after Supported
        public enum TrackEncoding
        {
            /// <summary>
            /// Values are implicit: Unknown is 0, Supported 1 and AppleLossless 2, so
            /// default(TrackEncoding) is Unknown.
            /// </summary>
            Unknown,
            Supported,
            AppleLossless
        }

        /// <summary>
        /// 300 * 1024 = 307200 bytes, computed as an int constant and widened to long.
        /// </summary>
        public const long MaxAlbumArtFileSize = 300 * Kilobyte;
        /// <summary>
        /// Together with ThumbnailWidth this gives 112 x 84, a 4:3 width-to-height ratio.
        /// </summary>
        public const uint ThumbnailHeight = 84;
        public const uint ThumbnailWidth = 112;

        /// <summary>
        /// Milliseconds between the ticks of a delayed task's countdown.
        /// </summary>
        public const int TaskDelayInterval = 1000;
    }
}
