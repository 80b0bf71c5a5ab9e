/*
 * Memory presenter contract, bound to one device drive at a time through SetCurrentDrive and tied
 * to an IMemoryDriveView.
 */
using System;
using Torrora.UI.MediaSync.Views;
using Torrora.Media.Device;

namespace Torrora.UI.MediaSync.Presenters
{
    /// <summary>
    /// Memory Presenter.
    /// </summary>
    public interface IMemoryPresenter : IPresenter, IDisposable
    {
        /// <summary>
        /// Set Current Drive.
        /// </summary>
        /// <param name="drive">Memory Drive.</param>
        void SetCurrentDrive(IGallaViaDriveInfo drive);

        /// <summary>
        /// Detail View.
        /// </summary>
        bool DetailView
        {
            // Readable and writable here, unlike IMemoryBarPresenter, where DetailView can only be
            // set.
            get;
            set;
        }

        /// <summary>
        /// Memory Drive View.
        /// </summary>
        IMemoryDriveView MemoryDriveView
        {
            get;
        }

    }
}
