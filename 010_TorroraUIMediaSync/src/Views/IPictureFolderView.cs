/*
 * Picture folder list contract. It is filled with the chosen folder lists plus all folders found
 * in the source, can be cleared, and is updated one item at a time when a folder's selection
 * changes. It also shows a removable-media warning for a path, and a status message can replace
 * the folder view until HideStatusMessage brings the view back.
 */
using Torrora.UI.MediaSync.Presenters;
using System.Collections.Generic;
using Torrora.Media.Pictures;

namespace Torrora.UI.MediaSync.Views
{
    /// <summary>
    /// Picture Folder View.
    /// </summary>
    public interface IPictureFolderView
    {
		/// <summary>
		/// Attach Presenter.
		/// </summary>
		/// <param name="presenter">Picture Folder Presenter.</param>
		void AttachPresenter(IPictureFolderPresenter presenter);

		/// <summary>
		/// Update Picture Folders.
		/// </summary>
		/// <param name="pictureFolders">All folders found in media source.</param>
        /// <param name="selectedPictureFolders">The folders selected for sync.</param>
		void UpdatePictureFolders(IList<IPictureList> pictureFolders, IList<IPictureList> selectedPictureFolders);

		/// <summary>
		/// Clear Picture Folders.
		/// </summary>
		void ClearPictureFolders();

		/// <summary>
		/// Update Picture View For Item.
		/// </summary>
		/// <param name="pictureList">Picture List.</param>
		/// <param name="selected">If selected.</param>
		void UpdatePictureViewForItem(IPictureList pictureList, bool selected);

		/// <summary>
		/// Show Removable Media Warning Message.
		/// </summary>
		/// <param name="path">Path.</param>
		/// <param name="errorMessage">Error Message.</param>
		void ShowRemovableMediaWarningMessage(string path, string errorMessage);

		/// <summary>
		/// Show Wait Cursor.
		/// </summary>
        bool ShowWaitCursor
        {
            // ShowWaitCursor and PictureFolderControlsEnabled are write-only switches; the view
            // never reports them back.
            set;
        }

        /// <summary>
		/// Picture Folder Controls Enabled.
		/// </summary>
        bool PictureFolderControlsEnabled
        {
            set;
        }

        /// <summary>
        /// Show the specified message while hiding the folder view.
        /// </summary>
        /// <param name="message">Message to show.</param>
        void ShowStatusMessageAndHideFolderView(string message);

        /// <summary>
        /// Hide the message and show the folder view.
        /// </summary>
        void HideStatusMessage();
    }
}
