/*
 * Where the engine keeps the media it manages on a drive of the device.
 */
namespace Torrora.Media.DynamicManageLogic
{
    using System.IO;
    using Torrora.Media.Device;

    internal static class ManagedMedia
    {
        /// <summary>
        /// The folder under the drive's media root; device folder names use backslashes.
        /// </summary>
        public static string GetFolder(IGallaViaDriveInfo drive, string deviceFolderName)
        {
            return Path.Combine(drive.RootPath, deviceFolderName.Replace('\\', Path.DirectorySeparatorChar));
        }
    }
}
