/*
 * Camera pictures from the device to the picture import folder on this computer.
 * Device side only so far: memory figures and delete; nothing is imported yet.
 */
namespace Torrora.Media.Sync
{
    using System;
    using System.Collections.Generic;
    using Torrora.Application.Utilities.Constants;
    using Torrora.Application.Utilities.FileSystem;
    using Torrora.Media.Pictures;
    using Torrora.Media.Sync.SyncControllers.DesktopToDevice.Pictures;

    internal class PictureImportService : SyncServiceBase, IPictureImportService
    {
        private readonly PictureImportController _controller = new PictureImportController();

        public PictureImportService(BBMusicSyncAPI api)
            : base(api)
        {
        }

        protected override MediaSource ServiceSource
        {
            get { return MediaSource.DevicePicturesForImport; }
        }

        protected override string ManagedFolderName
        {
            get { return ConstantFolders.DevicePictureFolderName; }
        }

        public bool IsAllPicturesImport { get; set; }

        public bool IsRunning
        {
            get { return true; }
        }

        public bool IsDestinationDriveAvailable
        {
            get { return PictureImportPath != null && PictureImportPath.RootFolderPath.Exists; }
        }

        public bool IsDestinationFolderAvailable
        {
            get { return PictureImportPath != null && PictureImportPath.Exists; }
        }

        public IList<IPicture> GetAllPicturesOnDevice()
        {
            return new List<IPicture>();
        }

        public IMediaLibrary Library
        {
            get { return null; }
        }

        public object Controller
        {
            get { return _controller; }
        }

        public IFolderPath PictureImportPath { get; set; }

        public AddFolderFailureReason IsValidPictureImportPath(IFolderPath path)
        {
            throw new NotImplementedException("Import path checks are not written yet.");
        }

        public override bool WarnIfNothingToSync
        {
            get { return true; }
        }

        public override void ExecuteSync(SyncInfo info, MediaSource mediaSource)
        {
            throw new NotImplementedException("Picture import is not written yet.");
        }
    }
}
