/*
 * Wraps one device drive for the drive drop-downs (settings, first launch, memory bar): the item
 * keeps the drive for the presenter and shows the drive's name, device memory or media card.
 */
using Torrora.Media.Device;
using Torrora.UI.MediaSync.Resources;

namespace Torrora.UI.MediaSync.Models
{
    public class DriveInfo
    {
        private readonly IGallaViaDriveInfo _drive;

        public DriveInfo(IGallaViaDriveInfo drive)
        {
            _drive = drive;
        }

        public IGallaViaDriveInfo Drive
        {
            get { return _drive; }
        }

        public override string ToString()
        {
            return _drive.Internal ? Language.Internal : Language.External;
        }
    }
}
