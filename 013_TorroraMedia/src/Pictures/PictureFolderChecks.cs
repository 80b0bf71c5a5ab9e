/*
 * The checks a folder of this computer must pass to be a desktop picture folder or the picture
 * import folder. Removable media comes last: the app asks the user and may add it anyway.
 */
namespace Torrora.Media.Pictures
{
    using System;
    using System.IO;
    using Torrora.Application.Utilities.Constants;
    using Torrora.Application.Utilities.FileSystem;
    using Torrora.Media.Device;

    internal static class PictureFolderChecks
    {
        /// <summary>
        /// None when the folder can be used; write access is needed for the import folder.
        /// </summary>
        public static AddFolderFailureReason Check(IFolderPath folder, IGallaViaInfo device, bool needsWriteAccess, bool allowRemovableMedia)
        {
            if (folder.IsUnc)
            {
                return AddFolderFailureReason.UncFolder;
            }
            if (folder.IsDriveRoot)
            {
                return AddFolderFailureReason.RootFolder;
            }
            if (folder.IsPathTooLong)
            {
                return AddFolderFailureReason.PathTooLong;
            }
            if (IsOnDevice(folder, device))
            {
                return AddFolderFailureReason.BlackBerryFolder;
            }
            if (!HasAccess(folder, needsWriteAccess))
            {
                return AddFolderFailureReason.AccessDenied;
            }
            if (!allowRemovableMedia && IsRemovable(folder))
            {
                return AddFolderFailureReason.RemovableMedia;
            }
            return AddFolderFailureReason.None;
        }

        /// <summary>
        /// The folder is on one of the drives of the connected device.
        /// </summary>
        public static bool IsOnDevice(IFullPath path, IGallaViaInfo device)
        {
            if (device == null)
            {
                return false;
            }
            foreach (IGallaViaDriveInfo drive in device.Drives)
            {
                IFolderPath volume = new FolderPath(((GallaViaDriveInfo) drive).VolumePath);
                if (path.IsSamePath(volume) || FolderPath.IsAncestor(path, volume))
                {
                    return true;
                }
            }
            return false;
        }

        private static bool HasAccess(IFolderPath folder, bool write)
        {
            try
            {
                Directory.GetFileSystemEntries(folder.DotNetPath);
                if (write)
                {
                    string test = Path.Combine(folder.DotNetPath, ConstantFolders.TmpName + ConstantFileNames.TempFileSuffix);
                    File.WriteAllText(test, string.Empty);
                    File.Delete(test);
                }
                return true;
            }
            catch (UnauthorizedAccessException)
            {
                return false;
            }
            catch (IOException)
            {
                return false;
            }
        }

        /// <summary>
        /// The folder lies on a removable drive.
        /// </summary>
        private static bool IsRemovable(IFolderPath folder)
        {
            DriveInfo holder = GetHoldingDrive(folder);
            return holder != null && holder.DriveType == DriveType.Removable;
        }

        /// <summary>
        /// Bytes free for the user on the drive holding the folder.
        /// </summary>
        public static long GetAvailableFreeSpace(IFolderPath folder)
        {
            DriveInfo holder = GetHoldingDrive(folder);
            return holder == null ? 0 : holder.AvailableFreeSpace;
        }

        /// <summary>
        /// The mounted drive holding the path: the longest drive name the path starts with.
        /// </summary>
        private static DriveInfo GetHoldingDrive(IFolderPath folder)
        {
            DriveInfo holder = null;
            int holderLength = 0;
            string path = folder.DotNetPath.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
            foreach (DriveInfo drive in DriveInfo.GetDrives())
            {
                string name = drive.Name.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
                if (path.StartsWith(name, StringComparison.OrdinalIgnoreCase) && name.Length > holderLength)
                {
                    holder = drive;
                    holderLength = name.Length;
                }
            }
            return holder;
        }
    }
}
