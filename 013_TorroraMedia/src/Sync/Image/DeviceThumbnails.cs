/*
 * Where the device keeps the thumbnails of a picture folder.
 */
namespace Torrora.Media.Sync.Image
{
    using System.IO;
    using Torrora.Application.Utilities.Constants;

    internal static class DeviceThumbnails
    {
        public static string GetPath(string pictureFolder)
        {
            return Path.Combine(pictureFolder, ConstantFileNames.BBThumbs);
        }
    }
}
