/*
 * Picture tab view contract: it exposes the current picture source, the desktop file and folder
 * views and the device picture view, attaches a picture presenter, and carries sync and control
 * enable flags.
 */
using Torrora.Media;
using Torrora.UI.MediaSync.Presenters;

namespace Torrora.UI.MediaSync.Views
{
    /// <summary>
    /// Picture View.
    /// </summary>
    public interface IPictureView
    {
        /// <summary>
        /// Picture Source.
        /// </summary>
        MediaSource PictureSource
        {
            // Getter only; IPicturePresenter.UpdatePictureSource is the presenter call named for
            // reloading the source.
            get;
        }

        /// <summary>
        /// Desktop Picture File View.
        /// </summary>
        IPictureFileView DesktopPictureFileView
        {
            get;
        }

        /// <summary>
        ///  Desktop Picture Folder View.
        /// </summary>
        IPictureFolderView DesktopPictureFolderView
        {
            get;
        }

        /// <summary>
        /// Device Picture View.
        /// </summary>
        IPictureFileView DevicePictureView
        {
            get;
        }

        /// <summary>
        /// Attach Presenter.
        /// </summary>
        /// <param name="presenter">Picture Presenter</param>
        void AttachPresenter(IPicturePresenter presenter);

        /// <summary>
        /// Sync Enabled.
        /// </summary>
        bool SyncEnabled
        {
            // SyncEnabled can be read back, while PictureControlsEnabled is write-only.
            get;
            set;
        }

        /// <summary>
        /// Picture Controls Enabled.
        /// </summary>
        bool PictureControlsEnabled
        {
            set;
        }
    }
}
