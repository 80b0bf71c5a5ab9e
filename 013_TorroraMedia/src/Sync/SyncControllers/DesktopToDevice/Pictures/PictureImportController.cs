/*
 * Keeps track of the device's camera pictures that are not yet imported to the computer.
 */
namespace Torrora.Media.Sync.SyncControllers.DesktopToDevice.Pictures
{
    using System;
    using System.Collections.Generic;
    using Torrora.Media.Pictures;
    using Torrora.Media.Sync;

    public class PictureImportController
    {
        private readonly PictureImportService _service;

        internal PictureImportController(PictureImportService service)
        {
            _service = service;
        }

        /// <summary>
        /// The camera pictures of the device that were never imported from it.
        /// </summary>
        public IEnumerable<IPicture> NewPicturesForImport
        {
            get { return _service.GetNewPicturesOnDevice(); }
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
