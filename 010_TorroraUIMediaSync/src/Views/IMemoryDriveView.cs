/*
 * Drive memory pane contract. It holds a bar pane and a details pane, both IMemoryView, lets a
 * memory presenter attach, and takes a device's drive list plus a default drive to select.
 */
using Torrora.UI.MediaSync.Presenters;
using Torrora.Media.Device;
using System.Collections.Generic;
using System;

namespace Torrora.UI.MediaSync.Views
{
    /// <summary>
    /// Memory Drive View.
    /// </summary>
    public interface IMemoryDriveView
    {
        /// <summary>
        ///  Attach Presenter.
        /// </summary>
        /// <param name="presenter">MemoryPresenter.</param>
        void AttachPresenter(IMemoryPresenter presenter);

        /// <summary>
        /// Memory Bar Pane.
        /// </summary>
        IMemoryView MemoryBarPane
        {
            get;
        }

        /// <summary>
        /// Memory Details Pane.
        /// </summary>
        IMemoryView MemoryDetailsPane
        {
            get;
        }

        /// <summary>
        /// Detail View.
        /// </summary>
        bool DetailView
        {
            // Readable and writable here, matching IMemoryPresenter.DetailView.
            get;
            set;
        }

        /// <summary>
        /// Visible.
        /// </summary>
        bool Visible
        {
            // Visible shows or hides the whole pane.
            get;
            set;
        }
        
        /// <summary>
        /// Initialize Drives.
        /// </summary>
        /// <param name="drives">Device Drives.</param>
        void InitializeDrives(List<IGallaViaDriveInfo> drives);

        /// <summary>
        /// Select Default Drive.
        /// </summary>
        /// <param name="drive">BBDrive.</param>
        void SelectDefaultDrive(IGallaViaDriveInfo drive);
    }
}
