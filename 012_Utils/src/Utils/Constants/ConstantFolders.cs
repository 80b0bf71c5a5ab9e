/*
 * Defines the folder names used on the device and the PC folder paths built from them. The PC
 * paths are IFolderPath values composed once, when the class is first used, from
 * Environment.SpecialFolder roots plus fixed subfolder names. Derived paths call ChildFolder on an
 * earlier field or pass it to FolderPath.Combine, so they depend on static initializers running in
 * textual order. Moving a derived field above its base would leave the base null when the derived
 * initializer runs, and the type initializer would fail.
 */
using System;
using Torrora.Application.Utilities.FileSystem;

namespace Torrora.Application.Utilities.Constants
{
    [CoverageExclude]
    public static class ConstantFolders
    {
        public const string DeviceSettingsFolderName = "Media Sync";
        /// <summary>
        /// A verbatim string, so the backslash is a literal separator: music\Media Sync on the
        /// device.
        /// </summary>
        public const string DeviceMusicFolderName = @"music\Media Sync";
        public const string DevicePictureFolderName = "pictures";
        public const string DeviceSystemFolderName = "system";
        public const string DeviceExternalRootFolderName = "GallaVia";
        public const string DeviceInternalRootFolder = "home\\user";
        public const string DeviceLegacyUnknownFolderName = "Unknown";
        public const string DeviceLegacyCompilationsFolderName = "Compilations";
        public const string TmpName = "tmp";
        private const string DesktopITunesDataSubFolderName = "iTunes";
        private const string DesktopAlbumArtFolderName = "AlbumArt";
        private const string DesktopMediaSyncFolderName = "GallaVia Media Sync";
        private const string DesktopTorroraFolderName = "ZalroLia";
        private const string DesktopSupportedDevicesDataFolderName = "Data";
        
        /// <summary>
        /// The application data path is a per-user (roaming) folder shared between
        /// our desktop applications.
        /// </summary>
        public static readonly IFolderPath ApplicationData = FolderPath.Combine(
            Environment.SpecialFolder.ApplicationData,
            DesktopTorroraFolderName,
            DesktopMediaSyncFolderName);

        /// <summary>
        /// The safe operational path where album art from the device is saved. This is a
        /// shared path per user.
        /// </summary>
        public static readonly IFolderPath UserMediaSyncArtCache = ApplicationData.ChildFolder(DesktopAlbumArtFolderName);

        public static readonly IFolderPath UserSupportedDevices =
            ApplicationData.ChildFolder(DesktopSupportedDevicesDataFolderName);

        public static readonly IFolderPath ITunesDefault =
            FolderPath.Combine(Environment.SpecialFolder.MyMusic, DesktopITunesDataSubFolderName);

        /// <summary>
        /// Builds the three-level path &lt;MyMusic&gt;\iTunes\Album Artwork\Download on top of
        /// ITunesDefault, which must therefore be initialized first.
        /// </summary>
        public static readonly IFolderPath ITunesArtCache = FolderPath.Combine(ITunesDefault, "Album Artwork", "Download");

        /// <summary>
        /// The application data path is a folder shared between our desktop applications, shared among all
        /// users on the PC.
        /// </summary>
        public static readonly IFolderPath CommonApplicationData = FolderPath.Combine(
            Environment.SpecialFolder.CommonApplicationData,
            DesktopTorroraFolderName,
            DesktopMediaSyncFolderName);

        public static readonly IFolderPath CommonSupportedDevices =
            CommonApplicationData.ChildFolder(DesktopSupportedDevicesDataFolderName);
    }
}
