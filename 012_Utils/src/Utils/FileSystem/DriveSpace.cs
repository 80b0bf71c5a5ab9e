/*
 * The allocation figures of a volume, as IFileVolume.GetDriveSpace reports them.
 */
namespace Torrora.Application.Utilities.FileSystem
{
    public sealed class DriveSpace
    {
        private readonly long _bytesPerCluster;

        public DriveSpace(long bytesPerCluster)
        {
            _bytesPerCluster = bytesPerCluster;
        }

        /// <summary>
        /// The smallest unit of space a file takes up on the volume.
        /// </summary>
        public long BytesPerCluster
        {
            get { return _bytesPerCluster; }
        }
    }
}
