/*
 * Turns device-connection events from the music-sync API into a status message and a help
 * visibility on an IStatusView. Each API event handler records an ApplicationState, and
 * UpdateApplicationStatus maps that state to a localised message. Help is hidden while a
 * connection is in progress or when there is nothing to say. Subscription happens in the
 * constructor, so events are handled even before Start attaches the presenter to the view. Dispose
 * removes every handler so the API no longer calls into this presenter.
 */
namespace Torrora.UI.MediaSync.Presenters
{
    using System;

    using Torrora.Application.Utilities;
    using Torrora.Media.Device;
    using Torrora.Media.Sync;
    using Torrora.UI.MediaSync.Views;

    /// <summary>
    /// Presenter responsible for the status control and bindings
    /// </summary>
    public class ApplicationStatusPresenter : DisposableBase, IStatusPresenter
    {
        private readonly IBBMusicSyncAPI _api;
        private readonly IStatusView _view;
        /// <summary>
        /// Overwritten by each API event, so only the most recent event decides the message.
        /// </summary>
        private ApplicationState _applicationState;

        /// <summary>
        /// Initializes a new instance of the <see cref="ApplicationStatusPresenter"/> class.
        /// </summary>
        /// <param name="view">The view.</param>
        /// <param name="api">The API.</param>
        public ApplicationStatusPresenter(IStatusView view, IBBMusicSyncAPI api)
        {
            _view = view;
            _api = api;

            _applicationState = ApplicationState.None;
            // Subscribes at construction, so the API must be non-null here.
            SubscribeToEvents();
        }

        #region IStatusPresenter Members

        /// <summary>
        /// Starts this instance.
        /// </summary>
        public void Start()
        {
            _view.AttachPresenter(this);
        }

        /// <summary>
        /// Updates the status.
        /// </summary>
        /// <param name="message">The message.</param>
        public void UpdateStatus(string message)
        {
            // Bypasses the state mapping and leaves HelpVisible as it is.
            _view.UpdateStatus(message);
        }

        #endregion

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources
        /// </summary>
        /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            if (disposing)
            {
                // Must remove exactly the handlers added in SubscribeToEvents; otherwise the API
                // keeps a reference to this presenter.
                UnsubscribeToEvents();
            }
        }

        #region Private Methods
        private void SubscribeToEvents()
        {
            this._api.DeviceDetached += OnDeviceDetached;
            this._api.DeviceConnectionInitiated += OnDeviceConnectionInitiated;
            this._api.DeviceConnectionFailed += OnDeviceConnectionFailed;
            this._api.PasswordAttemptSubmitted += OnPasswordAttemptSubmitted;
            this._api.NoDevicesAttached += OnNoDevicesAttached;
            this._api.DeviceConnectionFinished += OnDeviceConnectionFinished;
            this._api.DeviceConnectCompleteDelayedUntilSourcesLoaded +=OnWaitingForMediaToLoad;
        }

        private void UnsubscribeToEvents()
        {
            this._api.DeviceDetached -= OnDeviceDetached;
            this._api.DeviceConnectionInitiated -= OnDeviceConnectionInitiated;
            this._api.DeviceConnectionFailed -= OnDeviceConnectionFailed;
            this._api.PasswordAttemptSubmitted -= OnPasswordAttemptSubmitted;
            this._api.NoDevicesAttached -= OnNoDevicesAttached;
            this._api.DeviceConnectionFinished -= OnDeviceConnectionFinished;
            this._api.DeviceConnectCompleteDelayedUntilSourcesLoaded -= OnWaitingForMediaToLoad;
        }

        private void OnWaitingForMediaToLoad(object sender, EventArgs e)
        {
            this._applicationState = ApplicationState.DeviceConnectPendingLoadingOfMedia;
            // Reached when completing the device connection waits for media sources to load; shows
            // the loading message with help hidden.
            UpdateApplicationStatus();
        }

        private void OnNoDevicesAttached(object sender, EventArgs e)
        {
            // Having no device attached and having a device detached both ask the user to connect
            // over USB, with help visible.
            this._applicationState = ApplicationState.ConnectDevice;
            UpdateApplicationStatus();
        }

        private void OnPasswordAttemptSubmitted(object sender, EventArgs e)
        {
            // A submitted password means a connection is in progress, so help is hidden while
            // connecting.
            this._applicationState = ApplicationState.ConnectingDevice;
            UpdateApplicationStatus();
        }

        private void OnDeviceConnectionFinished(object sender, EventArgs e)
        {
            // The start, finish and failure of a connection all set None, which clears the status
            // text.
            this._applicationState = ApplicationState.None;
            UpdateApplicationStatus();
        }

        private void OnDeviceConnectionFailed(object sender, Application.Utilities.Events.FailureEventArgs<BBMSUsbFailureInfo> e)
        {
            this._applicationState = ApplicationState.None;
            UpdateApplicationStatus();
        }

        private void OnDeviceConnectionInitiated(object sender, EventArgs e)
        {
            this._applicationState = ApplicationState.None;
            UpdateApplicationStatus();
        }

        private void OnDeviceDetached(object sender, DeviceAttachOrDetachEventArgs e)
        {
            // Example: unplugging the phone raises DeviceDetached and sets ConnectDevice; the
            // switch then picks ConnectUSB and keeps help visible.
            this._applicationState = ApplicationState.ConnectDevice;
            UpdateApplicationStatus();
        }

        private void UpdateApplicationStatus()
        {
            string message = null;

            // Help starts visible for every state, and only the in-progress and None cases hide
            // it.
            _view.HelpVisible = true;
            switch (_applicationState)
            {
                case ApplicationState.ConnectDevice:
                    message = Torrora.UI.MediaSync.Resources.Language.ConnectUSB;
                    break;
                case ApplicationState.RequestPassword:
                    message = Torrora.UI.MediaSync.Resources.Language.ReconnectLabel;
                    break;
                case ApplicationState.InsertMediaCard:
                    message = Torrora.UI.MediaSync.Resources.Language.InsertSD;
                    break;
                case ApplicationState.ConnectingDevice:
                    message = Torrora.UI.MediaSync.Resources.Language.ConnectingDevice;
                    _view.HelpVisible = false;
                    break;
                case ApplicationState.DeviceConnectPendingLoadingOfMedia:
                    message = Torrora.UI.MediaSync.Resources.Language.LoadingMedia;
                    _view.HelpVisible = false;
                    break;
                case ApplicationState.None:
                    // Empty text clears the view's status instead of leaving the previous message.
                    message = string.Empty;
                    _view.HelpVisible = false;
                    break;
            }

            // A null message, possible only for a state with no case, leaves the view's text
            // unchanged.
            if (message != null)
            {
                _view.UpdateStatus(message);
            }
        }

        // ReSharper disable UnusedMember.Local
        private enum ApplicationState
        {
            /// <summary>
            /// Starts at 0, so the later members take 1 to 5 in order.
            /// </summary>
            None = 0,
            ConnectDevice,
            ConnectingDevice,
            RequestPassword,
            InsertMediaCard,
            DeviceConnectPendingLoadingOfMedia
        }
        // ReSharper restore UnusedMember.Local
        #endregion
    }
}
