/*
 * Pictures from folders of this computer to the picture folder of the device's current drive.
 * Device side only so far: memory figures and delete; no picture folder is kept yet.
 */
namespace Torrora.Media.Sync
{
    using System;
    using System.Collections.Generic;
    using Torrora.Application.Utilities.Constants;
    using Torrora.Media.Pictures;

    internal class PictureService : SyncServiceBase, IPictureService
    {
        private readonly List<IPictureList> _pictureLists = new List<IPictureList>();
        private readonly List<IPictureList> _selectedPictureLists = new List<IPictureList>();

        public PictureService(BBMusicSyncAPI api)
            : base(api)
        {
        }

        protected override MediaSource ServiceSource
        {
            get { return MediaSource.Desktop; }
        }

        protected override string ManagedFolderName
        {
            get { return ConstantFolders.DevicePictureFolderName; }
        }

        public event EventHandler AddPictureListStarted;

        public event EventHandler<AddPictureFolderResult> AddPictureListFinished;

        public IList<IPictureList> GetPictureLists()
        {
            return _pictureLists.AsReadOnly();
        }

        public IList<IPictureList> GetSelectedPictureLists()
        {
            return _selectedPictureLists.AsReadOnly();
        }

        public IList<IPicture> GetPictures(IPictureList list)
        {
            return new List<IPicture>();
        }

        public void SelectPictureListForSyncFromDesktop(IPictureList list, bool notify)
        {
            throw new NotImplementedException("Picture folder selection is not written yet.");
        }

        public void DeselectPictureListForSyncFromDesktop(IPictureList list, bool notify)
        {
            throw new NotImplementedException("Picture folder selection is not written yet.");
        }

        public void InitiateAddPictureListToDesktopLibrary(ILibraryFolder folder, bool allowRemovableMedia)
        {
            throw new NotImplementedException("Picture folders are not written yet.");
        }

        public void RemovePictureListFromDesktopLibrary(IPictureList list)
        {
            throw new NotImplementedException("Picture folders are not written yet.");
        }

        public bool IsRunning
        {
            get { return true; }
        }

        public bool IsSelectionChanging
        {
            get { return false; }
        }

        public override bool WarnIfNothingToSync
        {
            get { return _selectedPictureLists.Count == 0; }
        }

        public override void ExecuteSync(SyncInfo info, MediaSource mediaSource)
        {
            throw new NotImplementedException("Picture sync is not written yet.");
        }
    }
}
