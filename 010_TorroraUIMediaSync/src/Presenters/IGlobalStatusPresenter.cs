/*
 * Presenter contract for the status area. It owns one child presenter per pane: application
 * status, device, music memory, picture memory, MTP connect, password, progress and retry. Each
 * child is exposed read-only, and ShowView picks which pane the area displays by ActiveView value.
 */
using System;

namespace Torrora.UI.MediaSync.Presenters
{
    /// <summary>
    /// Global Status Presenter.
    /// </summary>
    public interface IGlobalStatusPresenter : IPresenter, IDisposable
    {
        /// <summary>
        /// Application Status Presenter.
        /// </summary>
        IStatusPresenter ApplicationStatusPresenter
        {
            // Getter only; which child presenter sits behind each property is fixed by the
            // implementing class.
            get;
        }

        /// <summary>
        /// Device Presenter.
        /// </summary>
        IDevicePresenter DevicePresenter
        {
            get;
        }

        /// <summary>
        /// Memory Music Presenter.
        /// </summary>
        IMemoryPresenter MemoryMusicPresenter
        {
            // The music and picture memory presenters share the IMemoryPresenter type, so only the
            // property name tells them apart.
            get;
        }

        /// <summary>
        /// Memory Picture Presenter.
        /// </summary>
        IMemoryPresenter MemoryPicturePresenter
        {
            get;
        }

        /// <summary>
        /// Mtp Connect Presenter.
        /// </summary>
        IMtpConnectPresenter MtpConnectPresenter
        {
            get;
        }

        /// <summary>
        /// Password Presenter.
        /// </summary>
        IPasswordPresenter PasswordPresenter
        {
            get;
        }

        /// <summary>
        /// Progress Presenter.
        /// </summary>
        IProgressPresenter ProgressPresenter
        {
            get;
        }

        /// <summary>
        /// Retry Presenter.
        /// </summary>
        IRetryPresenter RetryPresenter
        {
            get;
        }

        /// <summary>
        /// Show selected view.
        /// </summary>
        /// <param name="view">Active View.</param>
        void ShowView(Views.ActiveView view);
    }
}
