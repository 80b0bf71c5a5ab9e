/*
 * Status area view contract. It exposes one pane per status presenter (device, password, music and
 * picture memory, progress, status, MTP connect, retry), shows one pane at a time by ActiveView,
 * and takes a tab switch delay and device visibility as write-only settings.
 */
using System;

namespace Torrora.UI.MediaSync.Views
{
    /// <summary>
    /// Global Status View.
    /// </summary>
    public interface IGlobalStatusView
    {
        /// <summary>
        /// Device Pane.
        /// </summary>
        IDeviceView DevicePane
        {
            // Pane getters match the IGlobalStatusPresenter properties by type, and each pane has
            // its own AttachPresenter.
            get;
        }

        /// <summary>
        /// Password Pane.
        /// </summary>
        IPasswordView PasswordPane
        {
            get;
        }

        /// <summary>
        /// Memory Music Pane.
        /// </summary>
        IMemoryDriveView MemoryMusicPane
        {
            // Both memory panes share the IMemoryDriveView type, matching the two IMemoryPresenter
            // properties on IGlobalStatusPresenter.
            get;
        }

        /// <summary>
        /// Memory Picture Pane.
        /// </summary>
        IMemoryDriveView MemoryPicturePane
        {
            get;
        }

        /// <summary>
        /// Progress Pane.
        /// </summary>
        IProgressView ProgressPane
        {
            get;
        }

        /// <summary>
        /// Status Pane.
        /// </summary>
        IStatusView StatusPane
        {
            get;
        }

        /// <summary>
        /// Mtp Connect.
        /// </summary>
        IMtpConnectView MtpConnectPane
        {
            get;
        }

        /// <summary>
        /// Retry Pane.
        /// </summary>
        IRetryView RetryPane
        {
            get;
        }

        /// <summary>
        /// Attach Presenter.
        /// </summary>
        /// <param name="presenter">Global Status Presenter.</param>
        void AttachPresenter(Presenters.IGlobalStatusPresenter presenter);

        /// <summary>
        /// Show View.
        /// </summary>
        /// <param name="view">Active View.</param>
        void ShowView(ActiveView view);

        /// <summary>
        /// Tab Switch Delay.
        /// </summary>
        int TabSwitchDelay
        {
            set;
        }

        /// <summary>
        /// Device Visible.
        /// </summary>
        bool DeviceVisible
        {
            set;
        }
    }
}
