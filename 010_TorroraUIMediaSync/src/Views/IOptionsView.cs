/*
 * Options dialog view contract, attached to an IOptionsPresenter through IBaseOptionView. It can
 * refresh, update its drive display, set a drive's reserved space, take the import path and close,
 * and it exposes the delete progress pane.
 */
using System;
using Torrora.UI.MediaSync.Views;
using Torrora.UI.MediaSync.Utilities;
using Torrora.Media.Music;
using Torrora.Media.Device;
using Torrora.Media.Sync;
using System.IO;
using Torrora.UI.MediaSync.Presenters;
using Torrora.Media;

namespace Torrora.UI.MediaSync.Views
{
    /// <summary>
    /// Options View.
    /// </summary>
    public interface IOptionsView : IBaseOptionView<IOptionsPresenter>
    {
        /// <summary>
        /// Refreshes the options view.
        /// </summary>
        void RefreshOptions();

        /// <summary>
        /// Update Drive.
        /// </summary>
        void UpdateDrive();

        /// <summary>
        /// Close.
        /// </summary>
        void Close();

        /// <summary>
        /// Set Reserved Space.
        /// </summary>
        /// <param name="drive">BBDrive.</param>
        void SetReservedSpace(IGallaViaDriveInfo drive);

        /// <summary>
        /// Set Import Path.
        /// </summary>
        string ImportPath
        {
            // Write-only; IOptionsPresenter.PictureImportPath is the readable counterpart.
            set;
        }

        /// <summary>
        /// Delete Progress Pane.
        /// </summary>
        IDeleteProgressView DeleteProgressPane
        {
            get;
        }
    }
}
