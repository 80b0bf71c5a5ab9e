/*
 * Picture tab presenter contract: it exposes its IPictureView, reloads the picture source, starts
 * a picture sync, and keeps an all-pictures import flag.
 */
using System;
using Torrora.UI.MediaSync.Views;

namespace Torrora.UI.MediaSync.Presenters
{
    /// <summary>
    /// Picture Presenter.
    /// </summary>
    public interface IPicturePresenter : IPresenter, IDisposable
    {
        /// <summary>
        /// Picture View.
        /// </summary>
        IPictureView View
        {
            get;
        }

        /// <summary>
        /// Update Picture Source.
        /// </summary>
        void UpdatePictureSource();

        /// <summary>
        /// Sync Pictures.
        /// </summary>
        void SyncPictures();

        /// <summary>
        /// All Picture Import.
        /// </summary>
        bool IsAllPicturesImport
        {
            // Both readable and settable through this interface.
            get;
            set;
        }

    }
}
