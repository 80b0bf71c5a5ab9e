using System;
using Torrora.Media.Pictures;
using System.Collections.Generic;

namespace Torrora.UI.MediaSync.Presenters
{
    /// <summary>
    /// Picture Folder Presenter.
    /// </summary>
    public interface IPictureFolderPresenter : IPresenter, IDisposable
    {
        /// <summary>
        /// Picture Folder Selection Changed.
        /// </summary>
        /// <param name="pictureList">Picture List.</param>
        /// <param name="selected">Bool Selected.</param>
        void OnPictureFolderSelectionChanged(IPictureList pictureList, bool selected);

        /// <summary>
        /// Render Picture List
        /// </summary>
        /// <param name="pictureList">Picture List.</param>
        void RenderPictureList(IPictureList pictureList);

        /// <summary>
        /// Add Folder For Sync.
        /// </summary>
        /// <param name="path">Path.</param>
        /// <param name="allowRemovableMedia">Allow Removable Media.</param>
        void AddFolderForSync(string path, bool allowRemovableMedia);

        /// <summary>
        /// Remove Selected Folder From Sync.
        /// </summary>
        /// <param name="pictureList"></param>
        /// <param name="isPictureListActive">If selected picture folder is for active picture folder tab.</param>
        void RemoveSelectedFolderFromSync(IPictureList pictureList, bool isPictureListActive);
    }
}
