/*
 * Creates one child presenter per pane of the global status view and switches the shown pane as
 * sync API events arrive. Connection start, waiting for media, detach and a submitted passcode or
 * transfer-mode choice show Status. A passcode request shows Password, transfer mode shows
 * MtpConnect, and sync or album art import shows Progress. Their completion and a finished
 * connection show Memory, and a failed connection shows Retry. Start must run before any event is
 * handled, since it creates the children the handlers call. Dispose detaches the handlers and
 * disposes the children.
 */
using System.Drawing;
using System.Windows.Forms;
using Torrora.Application.Utilities;
using Torrora.Application.Utilities.Constants;
using Torrora.Application.Utilities.Events;
using Torrora.Media.Device;
using Torrora.Media.Sync;
using Torrora.UI.MediaSync.Properties;
using Torrora.UI.MediaSync.Views;

namespace Torrora.UI.MediaSync.Presenters
{
    public class GlobalStatusPresenter : DisposableBase, IGlobalStatusPresenter
    {
        private readonly IBBMusicSyncAPI _api;
        private readonly IGlobalStatusView _view;
        private IStatusPresenter _applicationStatusPresenter;
        private IDevicePresenter _devicePresenter;
        private IMemoryPresenter _memoryMusicPresenter;
        private IMemoryPresenter _memoryPicturePresenter;
        private IMtpConnectPresenter _mtpConnectPresenter;
        private IPasswordPresenter _passwordPresenter;
        private IProgressPresenter _progressPresenter;
        private IRetryPresenter _retryPresenter;

        /// <summary>
        /// The constructor only stores its arguments; no child presenter exists and no event is
        /// handled until Start.
        /// </summary>
        public GlobalStatusPresenter(IGlobalStatusView view, IBBMusicSyncAPI api)
        {
            this._view = view;
            this._api = api;
        }

        public void Start()
        {
            this._view.AttachPresenter(this);

            // DevicePresenter subscribes to the API in its own constructor, so its handlers for
            // shared events such as DeviceConnectionFinished are added, and therefore run, before
            // this presenter's.
            this._devicePresenter = new DevicePresenter(this._view.DevicePane, this._api);
            this._devicePresenter.Start();

            this._memoryMusicPresenter = new MemoryPresenter<IMusicService>(this._view.MemoryMusicPane, this._api);
            this._memoryMusicPresenter.Start();

            this._memoryPicturePresenter = new MemoryPresenter<IPictureService>(this._view.MemoryPicturePane, this._api);
            this._memoryPicturePresenter.Start();

            this._passwordPresenter = new PasswordPresenter(this._view.PasswordPane);
            this._passwordPresenter.Start();

            this._progressPresenter = new ProgressPresenter(this._view.ProgressPane, this._api);
            this._progressPresenter.Start();

            this._applicationStatusPresenter = new ApplicationStatusPresenter(this._view.StatusPane, this._api);
            this._applicationStatusPresenter.Start();

            this._mtpConnectPresenter = new MtpConnectPresenter(this._view.MtpConnectPane);
            this._mtpConnectPresenter.Start();
            
            this._retryPresenter = new RetryPresenter(this._view.RetryPane, this._api);
            this._retryPresenter.Start();

            // Subscribing last means no handler here can run before the password and MTP
            // presenters it calls into exist.
            SubscribeToEvents();
        }

        /// <summary>
        /// Subscribes to events to orchestrate the global view state.
        /// </summary>
        private void SubscribeToEvents()
        {
            // Every event added here needs its matching removal in UnsubscribeFromEvents, or the
            // API keeps calling this presenter after Dispose.
            this._api.DeviceConnectionFailed += OnDeviceConnectionFailed;
            this._api.DeviceConnectionFinished += OnDeviceConnectionFinished;
            this._api.DeviceConnectionInitiated += OnDeviceConnectionInitiated;
            this._api.DeviceDetached += OnDeviceDetached;
            this._api.PasswordRequired += OnPasswordRequired;
            this._api.PasswordAttemptSubmitted += OnPasswordAttemptSubmitted;
            this._api.SyncStarted += OnSyncStarted;
            this._api.DeviceInMTPMode += OnDeviceInMtpMode;
            this._api.MtpOverrideSubmitted += OnMtpOverrideSubmitted;
            this._api.AlbumArtImportStarted += OnAlbumArtImportStarted;
            this._api.AlbumArtImportCompleted += OnAlbumArtCacheCompleted;
            this._api.SyncCompleted += OnSyncCompleted;
            this._api.DeviceConnectCompleteDelayedUntilSourcesLoaded += OnWaitingForMediaToLoad;
            // This one is on the static ServiceController.Instance rather than the API, and is
            // removed alongside the others.
            ServiceController.Instance.InitiatingActiveServiceChange += OnInitiatingActiveServiceChange;
        }

        /// <summary>
        /// Both sync completion and album art completion return to the Memory pane after Progress
        /// was shown.
        /// </summary>
        private void OnSyncCompleted(object sender, SyncResult e)
        {
            this._view.ShowView(ActiveView.Memory);
        }
     
        private void OnInitiatingActiveServiceChange(ISyncService oldService, ISyncService newService)
        {
            // At most one memory pane is visible. Switching to a music service hides the picture
            // pane and shows the music pane, and a picture service does the reverse. Any other
            // service, including null, hides both.
            if (newService is IMusicService)
            {
                MemoryPicturePresenter.MemoryDriveView.Visible = false;
                MemoryMusicPresenter.MemoryDriveView.Visible = true;
            }
            else if (newService is IPictureService)
            {
                MemoryMusicPresenter.MemoryDriveView.Visible = false;
                MemoryPicturePresenter.MemoryDriveView.Visible = true;
            }
            else
            {
                MemoryPicturePresenter.MemoryDriveView.Visible = false;
                MemoryMusicPresenter.MemoryDriveView.Visible = false;
            }
        }

        private void OnAlbumArtCacheCompleted(object sender, CacheWorkerEventArgs e)
        {
            this._view.ShowView(ActiveView.Memory);
        }

        private void OnAlbumArtImportStarted(object sender, System.EventArgs e)
        {
            this._view.ShowView(ActiveView.Progress);
        }

        private void OnMtpOverrideSubmitted(object sender, System.EventArgs e)
        {
            this._view.ShowView(ActiveView.Status);
            // The same pattern follows a passcode attempt: the Status pane is shown and the view's
            // TabSwitchDelay is set to 500.
            this._view.TabSwitchDelay = 500;
        }

        private void OnDeviceInMtpMode(object sender, VetoRequestEventArgs e)
        {
            // The prompt is shown before waiting so the user can answer it; this handler returns
            // to the API only after WaitForOverrideDecision returns.
            this._view.ShowView(ActiveView.MtpConnect);
            this._mtpConnectPresenter.WaitForOverrideDecision();

            // Any decision other than OverrideOk vetoes the request through the event args, which
            // the raiser of DeviceInMTPMode holds once this handler returns.
            if (!this._mtpConnectPresenter.OverrideOk)
            {
                e.Veto();
            }
        }

        private void OnSyncStarted(object sender, System.EventArgs e)
        {
            this._view.ShowView(ActiveView.Progress);
        }

        private void OnPasswordAttemptSubmitted(object sender, System.EventArgs e)
        {
            // The main window's overlay gets the same (0, 100) offset as on a passcode request,
            // but with the PC-to-phone animation.
            ApplicationPresenters.MainPresenter.View.OverlayImageOffset = new Size(0, 100);
            ApplicationPresenters.MainPresenter.View.OverlayImage = Properties.Resources.MediaSync_graphic_PCtoBB_animation;

            this._view.ShowView(ActiveView.Status);
            this._view.TabSwitchDelay = 500;
        }

        /// <summary>
        /// Unsubscribes from events to avoid memory leaks from being available for disposal.
        /// </summary>
        private void UnsubscribeFromEvents()
        {
            this._api.DeviceConnectionFailed -= OnDeviceConnectionFailed;
            this._api.DeviceConnectionFinished -= OnDeviceConnectionFinished;
            this._api.DeviceConnectionInitiated -= OnDeviceConnectionInitiated;
            this._api.DeviceDetached -= OnDeviceDetached;
            this._api.PasswordRequired -= OnPasswordRequired;
            this._api.SyncStarted -= OnSyncStarted;
            this._api.PasswordAttemptSubmitted -= OnPasswordAttemptSubmitted;
            this._api.DeviceInMTPMode -= OnDeviceInMtpMode;
            this._api.MtpOverrideSubmitted -= OnMtpOverrideSubmitted;
            this._api.AlbumArtImportStarted -= OnAlbumArtImportStarted;
            this._api.AlbumArtImportCompleted -= OnAlbumArtCacheCompleted;
            this._api.SyncCompleted -= OnSyncCompleted;
            this._api.DeviceConnectCompleteDelayedUntilSourcesLoaded -= OnWaitingForMediaToLoad;
            ServiceController.Instance.InitiatingActiveServiceChange -= OnInitiatingActiveServiceChange;
        }

        /// <summary>
        /// Each child presenter property is null until Start has run.
        /// </summary>
        public IStatusPresenter ApplicationStatusPresenter
        {
            get { return this._applicationStatusPresenter; }
        }

        public IDevicePresenter DevicePresenter
        {
            get { return this._devicePresenter; }
        }

        public IMemoryPresenter MemoryMusicPresenter
        {
            get { return this._memoryMusicPresenter; }
        }

        public IMemoryPresenter MemoryPicturePresenter
        {
            get { return this._memoryPicturePresenter; }
        }

        public IMtpConnectPresenter MtpConnectPresenter
        {
            get { return this._mtpConnectPresenter; }
        }

        public IPasswordPresenter PasswordPresenter
        {
            get { return this._passwordPresenter; }
        }

        public IProgressPresenter ProgressPresenter
        {
            get { return this._progressPresenter; }
        }

        public IRetryPresenter RetryPresenter
        {
            get { return this._retryPresenter; }
        }

        public void ShowView(ActiveView view)
        {
            this._view.ShowView(view);
        }

        /// <summary>
        /// Handlers are detached before any child is disposed, so no API event can reach a disposed
        /// child; the passcode prompt is dismissed before its presenter is disposed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                UnsubscribeFromEvents();
                _passwordPresenter.DismissPassword();
                _passwordPresenter.Dispose();
                _applicationStatusPresenter.Dispose();
                _devicePresenter.Dispose();
                _memoryMusicPresenter.Dispose();
                _memoryPicturePresenter.Dispose();
                _mtpConnectPresenter.Dispose();
                _progressPresenter.Dispose();
                _retryPresenter.Dispose();
            }
        }

        /// <summary>
        /// Kick off the passcode entry process/state.
        /// </summary>
        private void OnPasswordRequired(object sender, PasswordRequestEventArgs request)
        {
            // The overlay is set before the Password pane is shown, with the initial-connect
            // graphic.
            ApplicationPresenters.MainPresenter.View.OverlayImageOffset = new Size(0, 100);
            ApplicationPresenters.MainPresenter.View.OverlayImage = Properties.Resources.MediaSync_initialConnectPCtoBB;

            this._view.ShowView(ActiveView.Password);
            string passwordResult;
            // HandlePasswordRequired fills passwordResult through its out parameter; copying it
            // into request.Password sends the entered passcode back with the event args to the
            // code that raised PasswordRequired.
            _passwordPresenter.HandlePasswordRequired(request.DevicePin, request.MaxAttempts,
                request.AttemptsRemaining, out passwordResult);
            request.Password = passwordResult;
        }

        /// <summary>
        /// Handles the device detach process for the UI.
        /// </summary> 
        /// <param name="e"> device detached event</param>
        private void OnDeviceDetached(object sender, DeviceAttachOrDetachEventArgs e)
        {
            // Dismissing first keeps a passcode prompt for an unplugged phone from staying open.
            _passwordPresenter.DismissPassword();
            this._view.DeviceVisible = false;
            this._view.ShowView(ActiveView.Status);
        }

        /// <summary>
        /// handles the UI component of the start of a device connection attempt.
        /// </summary>
        /// <param name="e"> event </param>
        private void OnDeviceConnectionInitiated(object sender, System.EventArgs e)
        {
            // The device pane stays hidden until OnDeviceConnectionFinished shows it again;
            // waiting for media and a failed connection also keep it hidden.
            this._view.DeviceVisible = false;
            this._view.ShowView(ActiveView.Status);
        }


        /// <summary>
        /// handles the UI component of informing the user the connection is not yet
        /// finished because we are waiting for music/device music to load
        /// </summary>
        /// <param name="e"> event </param>
        private void OnWaitingForMediaToLoad(object sender, System.EventArgs e)
        {
            // This shows the view before hiding the device pane, unlike the other handlers; both
            // orders end in the same state.
            this._view.ShowView(ActiveView.Status);
            this._view.DeviceVisible = false;
        }

        /// <summary>
        /// handles the UI component of the finish of a successful device connection attempt.
        /// </summary>
        /// <param name="e"> event </param>
        private void OnDeviceConnectionFinished(object sender, DeviceStatusEventArgs e)
        {
            // The only handler that sets DeviceVisible to true.
            this._view.ShowView(ActiveView.Memory);
            this._view.DeviceVisible = true;
        }

        /// <summary>
        /// Handles device connect failed event.
        /// </summary>
        /// <param name="e"> event </param>
        private void OnDeviceConnectionFailed(object sender, FailureEventArgs<BBMSUsbFailureInfo> e)
        {
            this._view.DeviceVisible = false;
            // A failed connection is the only case that shows the Retry pane.
            this._view.ShowView(ActiveView.Retry);
        }

    }
}
