/*
 * Describes the volume a path sits on. DriveRefreshPolicy lets each space or drive-info query
 * choose between freshly loaded values (Reload) and previously cached ones (Cached).
 */
using System.IO;

namespace Torrora.Application.Utilities.FileSystem
{
    public interface IFileVolume
    {
        IFolderPath RootFolder { get; }
        bool IsPartOfVolume(IFullPath path);

        bool IsFixed();
        DriveSpace GetDriveSpace(DriveRefreshPolicy driveRefreshPolicy);
        DriveInfo GetDriveInfo(DriveRefreshPolicy driveRefreshPolicy);
    }

    public enum DriveRefreshPolicy
    {
        Reload, // Load fresh values
        Cached // Use cached values
    }
}
