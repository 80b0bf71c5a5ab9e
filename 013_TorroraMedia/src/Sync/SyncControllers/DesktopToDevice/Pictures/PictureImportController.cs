/*
 * Keeps track of the device's camera pictures that are not yet imported to the computer.
 */
namespace Torrora.Media.Sync.SyncControllers.DesktopToDevice.Pictures
{
    using System;
    using System.Collections.Generic;
    using Torrora.Media.Pictures;

    public class PictureImportController
    {
        private readonly List<IPicture> _newPictures = new List<IPicture>();

        public IEnumerable<IPicture> NewPicturesForImport
        {
            get
            {
                lock (_newPictures)
                {
                    return _newPictures.ToArray();
                }
            }
        }
    }

    public class PicturesForImportDetectionArgs : EventArgs
    {
        public PicturesForImportDetectionArgs(int newPictureCount)
        {
            NewPictureCount = newPictureCount;
        }

        public int NewPictureCount { get; private set; }
    }
}
