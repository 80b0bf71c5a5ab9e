/*
 * Turns device-connection failures reported by the API into a message on the retry view, and
 * passes the user's reconnect request back to the API. Start attaches the view and adds the one
 * failure handler, and Dispose(true) removes it. Several failure reasons share a message, and a
 * reason of None leaves the current message as it was.
 */
using System;
using System.Windows.Forms;
using Torrora.Media.Sync;
using Torrora.UI.MediaSync.Resources;
using Torrora.UI.MediaSync.Views;
using Torrora.Application.Utilities;
using Torrora.Application.Utilities.Events;
using Torrora.Media.Device;

namespace Torrora.UI.MediaSync.Presenters
{
    /// <summary>
    /// Presenter behind the reconnect view; it keeps no state of its own beyond the view and API it
    /// is given.
    /// </summary>
    public class RetryPresenter : DisposableBase, IRetryPresenter
    {
        #region Private Members

        /// <summary>
        /// BBMusic Sync API
        /// </summary>
        private readonly IBBMusicSyncAPI _api;

        /// <summary>
        /// View in use.
        /// </summary>
        private readonly IRetryView _view;

        #endregion

        #region ctor/dtor

        /// <summary>
        /// Initializes a new instance of <see cref="RetryPresenter" /> for the specified <see cref="_api"/>.
        /// </summary>
        /// <param name="view">the <see cref="IRetryView"/> for this presenter.</param>
        /// <param name="api">The BBMS API in use.</param>
        public RetryPresenter(IRetryView view, IBBMusicSyncAPI api)
        {
            _api = api;
            _view = view;
        }

        #endregion

        #region Implementation of IRetryPresenter

        /// <summary>
        /// Starts the presenter
        /// </summary>
        public void Start()
        {
            _view.AttachPresenter(this);
            SubscribeToEvents();
        }

        /// <summary>
        /// Called when the "reconnect" button is clicked.
        /// </summary>
        public void Reconnect()
        {
            // Repeats whatever connection attempt the API made last. No state is checked here
            // first, and a further failure can only reach the view through
            // OnDeviceConnectionFailed.
            _api.RetryLastConnectionAttempt();
        }

        /// <summary>
        /// Releases the resources associated with the <see cref="RetryPresenter"/>.
        /// </summary>
        /// <param name="disposing">If <c>true</c>, release managed and unmanaged resources, otherwise, only release unmanaged.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                UnsubscribeFromEvents();
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Unsubscribes from events.
        /// </summary>
        private void UnsubscribeFromEvents()
        {
            _api.DeviceConnectionFailed -= OnDeviceConnectionFailed;
        }

        /// <summary>
        /// Subscribes to events.
        /// </summary>
        private void SubscribeToEvents()
        {
            _api.DeviceConnectionFailed += OnDeviceConnectionFailed;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Handles a device connection failure from the API, updating the view accordingly.
        /// </summary>
        /// <param name="sender">The object invoking the event.</param>
        /// <param name="failure">The failure event argument.</param>
        private void OnDeviceConnectionFailed(object sender, FailureEventArgs<BBMSUsbFailureInfo> failure)
        {
            // The event argument wraps a failure-info object, whose own FailureReason holds the
            // enum value switched on here.
            switch (failure.FailureReason.FailureReason)
            {
                case UsbFailureReason.SystemBusy:
                    _view.FailureMessage = Language.BlackBerryNotReady;
                    break;
                // Need to connect USB cable in MSSD mode
                case UsbFailureReason.NotInMassStorageMode:
                // These three mass-storage reasons share one two-line message.
                case UsbFailureReason.MassStorageNotUnlocked:
                case UsbFailureReason.MssRecoveryFailed:
                    // Resource strings are joined with Environment.NewLine so each appears on its
                    // own line of the view's message.
                    _view.FailureMessage =
                        Language.ConnectMassStorage +
                        Environment.NewLine +
                        Language.ReconnectRequired;
                    break;
                // Need to manually enable USB
                case UsbFailureReason.UsbStackNotInstalled:
                // All four USB-stack reasons produce the same three-line manual-enable prompt.
                case UsbFailureReason.UsbControllerDriverNotInstalled:
                case UsbFailureReason.UsbStackShutDownNeeded:
                case UsbFailureReason.UsbStackInitNeeded:
                    _view.FailureMessage =
                        Language.ManualEnablePrompt1 +
                        Environment.NewLine +
                        Language.ManualEnablePrompt2 +
                        Environment.NewLine +
                        Language.ManualEnablePrompt3;
                    break;
                // Unsupported device
                case UsbFailureReason.DeviceDoesNotSupportMtp:
                    _view.FailureMessage = Language.DeviceNotSupported;
                    break;
                case UsbFailureReason.InvokeEngineeringMode:
                    _view.FailureMessage = Language.ConnectDevieBooting;
                    break;
                case UsbFailureReason.MtpPendingReboot:
                    _view.FailureMessage = Language.MtpNotCancelled;
                    break;
                // None sets nothing, so whatever message the view already shows stays.
                case UsbFailureReason.None:
                    break;
                // Every reason not listed above gets the generic reconnect label.
                default:
                    _view.FailureMessage = Language.ReconnectLabel;
                    break;
            }
        }

        #endregion
    }
}
