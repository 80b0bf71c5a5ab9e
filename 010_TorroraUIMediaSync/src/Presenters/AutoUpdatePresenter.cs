/*
 * Drives the self-update dialog: requests from the view go to the AutoUpdater, and the updater's
 * events set the view's State or its progress. A check leads to UpdatesAvailable,
 * DownloadAvailable or NoUpdatesAvailable. Update then either runs the outstanding update and
 * closes the view, or starts a download whose completion runs it. Start must be called before
 * checking so that the results are seen, and Dispose(true) removes the same seven handlers.
 */
using Torrora.Application.AutoUpdate;
using Torrora.Application.Utilities;
using Torrora.UI.MediaSync.Views;

namespace Torrora.UI.MediaSync.Presenters
{
    /// <summary>
    /// Keeps no state of its own; what the dialog shows is always the last State set by one of the
    /// methods or handlers below.
    /// </summary>
    public class AutoUpdatePresenter : DisposableBase, IAutoUpdatePresenter
    {
        #region Instance Fields

        /// <summary>
        /// The <see cref="AutoUpdater"/> to use.
        /// </summary>
        private readonly AutoUpdater _autoUpdater;

        /// <summary>
        /// The <see cref="IAutoUpdateView"/> to use.
        /// </summary>
        private readonly IAutoUpdateView _view;

        #endregion

        #region Construction

        /// <summary>
        /// Initializes a new instance of <see cref="AutoUpdatePresenter" /> with the specified view
        /// and updater.
        /// </summary>
        /// <param name="view">The view to use.</param>
        /// <param name="updater">The updater to use.</param>
        public AutoUpdatePresenter(IAutoUpdateView view, AutoUpdater updater)
        {
            _view = view;
            _autoUpdater = updater;
        }

        #endregion
        #region Implementation of IAutoUpdatePresenter

        /// <summary>
        /// Starts the presenter
        /// </summary>
        public void Start()
        {
            // Each handler added here has a matching removal in Dispose; one added here but not
            // removed there would keep this presenter reachable from the updater.
            _autoUpdater.DownloadAvailable += HandleDownloadAvailable;
            _autoUpdater.DownloadCompleted += DownloadCompletedHandler;
            _autoUpdater.DownloadFailed += DownloadFailedHandler;
            _autoUpdater.SignatureVerificationFailed += SignatureVerificationFailedHandler;
            _autoUpdater.UpdateAvailable += UpdateAvailableHandler;
            _autoUpdater.DownloadProgress += HandleDownloadProgress;
            _autoUpdater.NoDownloadAvailable += HandleNoDownloadAvailable;
        }

        /// <summary>
        /// Check For updates.
        /// </summary>
        public void CheckForUpdates()
        {
            // State is set before the check starts. If the updater raised its result event before
            // CheckForUpdate returned, setting State afterwards would overwrite that result with
            // the searching state.
            _view.State = AutoUpdateState.SearchForUpdates;

            _autoUpdater.CheckForUpdate();
        }

        /// <summary>
        /// Perform update
        /// </summary>
        public void Update()
        {
            // When the updater reports an outstanding update, it is run at once and the dialog is
            // closed, with no download.
            if (_autoUpdater.OutstandingUpdate())
            {
                _autoUpdater.ExecuteLatestUpdate();

                _view.Close();
            }
            else
            {
                // Set before DownloadUpdate for the same reason as in CheckForUpdates: progress,
                // completion and failure results must not be overwritten by this state.
                _view.State = AutoUpdateState.DownloadUpdates;

                _autoUpdater.DownloadUpdate();
            }
        }

        /// <summary>
        /// Cancel the update
        /// </summary>
        public void Cancel()
        {
            // Only asks the updater to stop; the view's State is not changed here and moves only
            // when an updater event arrives.
            _autoUpdater.CancelDownload();
        }

        #endregion

        #region Implementation of AutoUpdater events

        /// <summary>
        /// Handles a response to the autoupdater informing us that there no updates are available.
        /// </summary>
        /// <param name="sender">The object the invoked the event.</param>
        /// <param name="e">Event arguments.</param>
        private void HandleNoDownloadAvailable(object sender, System.EventArgs e)
        {
            _view.State = AutoUpdateState.NoUpdatesAvailable;
        }

        /// <summary>
        /// Handles a response to the autoupdater informing us of download progress.
        /// </summary>
        /// <param name="sender">The object the invoked the event.</param>
        /// <param name="progress">Event arguments.</param>
        private void HandleDownloadProgress(object sender, AutoUpdater.ProgressEventArgs progress)
        {
            // The percentage is passed to the view unchanged.
            _view.SetProgress(progress.Percentage);
        }

        /// <summary>
        /// Handles a response to the autoupdater informing us that there is a download available.
        /// </summary>
        /// <param name="sender">The object the invoked the event.</param>
        /// <param name="args">Event arguments.</param>
        void HandleDownloadAvailable(object sender, DownloadAvailableEventArgs args)
        {
            // Without an access modifier this handler is private, like the others.
            _view.State = AutoUpdateState.DownloadAvailable;
        }

        /// <summary>
        /// Handles a response to the autoupdater informing us of signature verification failure.
        /// </summary>
        /// <param name="sender">The object the invoked the event.</param>
        /// <param name="e">Event arguments.</param>
        private void SignatureVerificationFailedHandler(object sender, System.EventArgs e)
        {
            _view.State = AutoUpdateState.DownloadSignatureFailure;
        }

        /// <summary>
        /// Handles a response to the autoupdater informing us download failure.
        /// </summary>
        /// <param name="sender">The object the invoked the event.</param>
        /// <param name="e">Event arguments.</param>
        private void DownloadFailedHandler(object sender, System.EventArgs e)
        {
            _view.State = AutoUpdateState.DownloadFailed;
        }

        /// <summary>
        /// Handles a response to the autoupdater informing us download complete.
        /// </summary>
        /// <param name="sender">The object the invoked the event.</param>
        /// <param name="e">Event arguments.</param>
        private void DownloadCompletedHandler(object sender, System.EventArgs e)
        {
                        // The downloaded update is run before the view switches to
                        // ApplicationUpgrade, so that state appears only after ExecuteLatestUpdate
                        // returns.
                        _autoUpdater.ExecuteLatestUpdate();

            _view.State = AutoUpdateState.ApplicationUpgrade;
        }

        /// <summary>
        /// Handles a response to the autoupdater informing us that there is an update available.
        /// </summary>
        /// <param name="sender">The object the invoked the event.</param>
        /// <param name="e">Event arguments.</param>
        private void UpdateAvailableHandler(object sender, System.EventArgs e)
        {
            _view.State = AutoUpdateState.UpdatesAvailable;
        }

        #endregion

        #region DisposableBase implementation

        /// <summary>
        /// Releases the unmanged resources associated with the AutoUpdatePresenter.
        /// and optionally releases managed resources.
        /// </summary>
        /// <param name="disposing">If true both managed and unmanaged resources are released.</param>
        protected override void Dispose(bool disposing)
        {
            // The null check covers a presenter built with no updater. Removing a handler that
            // Start never added does nothing, so disposing a presenter whose Start never ran
            // changes nothing.
            if (disposing && null != _autoUpdater)
            {
                _autoUpdater.DownloadAvailable -= HandleDownloadAvailable;
                _autoUpdater.DownloadCompleted -= DownloadCompletedHandler;
                _autoUpdater.DownloadFailed -= DownloadFailedHandler;
                _autoUpdater.SignatureVerificationFailed -= SignatureVerificationFailedHandler;
                _autoUpdater.UpdateAvailable -= UpdateAvailableHandler;
                _autoUpdater.DownloadProgress -= HandleDownloadProgress;
                _autoUpdater.NoDownloadAvailable -= HandleNoDownloadAvailable;
            }
        }

        #endregion
    }
}
