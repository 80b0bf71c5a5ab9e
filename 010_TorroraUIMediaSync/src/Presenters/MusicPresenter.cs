/*
 * Runs the music pane: Start builds the playlist and track presenters, sends playlist clicks to
 * the track view and hooks API and music-service events that show, hide or enable the sync,
 * autofill and album-art controls. StartSync runs a music sync through the service. When a music
 * sync ends with UserCancelled, an overflow prompt asks the user and, on OK, syncs again with
 * overflow accepted. The autofill checkbox and the service's autofill flag are kept in step in
 * both directions.
 */
namespace Torrora.UI.MediaSync.Presenters
{
    using System.Windows.Forms;
    using Torrora.Application.Logging;
    using Torrora.Application.Utilities;
    using Torrora.Application.Utilities.Constants;
    using Torrora.Application.Utilities.FileSystem;
    using Torrora.Media;
    using Torrora.Media.Device;
    using Torrora.Media.Sync;
    using Torrora.UI.MediaSync.Resources;
    using Torrora.UI.MediaSync.Views;

    public class MusicPresenter : DisposableBase, IMusicPresenter
    {
        private readonly IBBMusicSyncAPI _api;

        private readonly IMusicView _view;

        private IPlaylistViewPresenter _playlistPresenter;

        private ITrackPresenter _trackPresenter;

        private IMusicService _service;

        public MusicPresenter(IMusicView view, IBBMusicSyncAPI api)
        {
            this._view = view;
            this._api = api;

            // The service is fetched in the constructor because SubscribeToEvents and the other
            // handlers use it.
            _service = api.GetService<IMusicService>();
        }

        public void Start()
        {
            _view.AttachPresenter(this);

            _playlistPresenter = new PlaylistViewPresenter(_view.PlaylistPane, _api);
            _playlistPresenter.Start();

            _trackPresenter = new TrackPresenter(_view.TrackPane, _api);
            _trackPresenter.Start();

            // A playlist click calls the track presenter's RenderTrackView directly; Dispose
            // removes this link when both presenters exist.
            _playlistPresenter.PlaylistClicked += _trackPresenter.RenderTrackView;

            _view.AutofillSelectionChanged += OnAutofillSelectionChanged;

            SubscribeToEvents();
        }

        private void SubscribeToEvents()
        {
            _api.DeviceConnectionFinished +=OnDeviceConnectionFinished;
            _service.RefreshComplete += OnRefreshComplete;
            _service.StartupInitiated += OnMusicControlDisableRequired;
            _service.MusicDataSourceChanging += OnMusicControlDisableRequired;
            _service.MusicSourceUnsupported += OnMusicSourceUnsupported;
            // RefreshComplete carries two handlers, and both run on each refresh: one restores the
            // controls and the other reloads the autofill state.
            _service.RefreshComplete += OnServiceRefreshComplete;
            _api.SyncCompleted += OnSyncCompleted;
        }

        void OnSyncCompleted(object sender, SyncResult e)
        {
            // Only MediaSource.Music triggers the retry, not the wired or wireless music sources;
            // MainPresenter shows nothing for UserCancelled, so this prompt is the only feedback.
            if (e.Status == SyncResultStatus.UserCancelled && e.SyncMediaSource == MediaSource.Music)
            {
                RetrySyncWithOverflowPrompt();
            }
        }

        private void UnsubscribeFromEvents()
        {
            if (_api != null)
            {
                _api.DeviceConnectionFinished -= OnDeviceConnectionFinished;
                _api.SyncCompleted -= OnSyncCompleted;
                _service.RefreshComplete -= OnRefreshComplete;
                _service.StartupInitiated -= OnMusicControlDisableRequired;
                _service.MusicDataSourceChanging -= OnMusicControlDisableRequired;
                _service.MusicSourceUnsupported -= OnMusicSourceUnsupported;
                _service.RefreshComplete -= OnServiceRefreshComplete;
            }
        }

        private void OnMusicSourceUnsupported(object sender, MusicSourceStatusEventArgs e)
        {
            // Success enables the controls; any other status hides sync, autofill and album-art
            // import.
            EnableMusicSource(e.DataSourceStatus == DataSourceStatus.Success);
        }

        public void StartSync()
        {
            try
            {
                ExecuteSync(false);
            }
            catch (DriveNotReadyException e)
            {
                // The exception is logged with the disconnect log id, and the animation and the
                // controls that ExecuteSync changed are put back.
                LogManager.BBMSLogger.WriteExceptionToLog(e, LogConstants.LOG_ID_DISCONNECT);
                ApplicationPresenters.MainPresenter.View.StopAnimation();
                ApplicationPresenters.MainPresenter.View.EnableSyncControls = true;
            }
        }

        private void RetrySyncWithOverflowPrompt()
        {
            if (ShowOverflowMessage())
            {
                try
                {
                    ExecuteSync(true);
                }
                catch (DriveNotReadyException e)
                {
                    LogManager.BBMSLogger.WriteExceptionToLog(e, LogConstants.LOG_ID_DISCONNECT);
                    ApplicationPresenters.MainPresenter.View.StopAnimation();
                    ApplicationPresenters.MainPresenter.View.EnableSyncControls = true;
                }
            }
        }

        private bool ShowOverflowMessage()
        {
            // The message is the too-large label, a blank line, then the OK explanation and the
            // Cancel explanation on separate lines.
            string msg = string.Format("{0}\r\n\r\n{1}\r\n{2}",
                                        Language.TooLargeLabelMusic,
                                        Language.TooLargeOKLabelMusic,
                                        Language.TooLargeCancelLabelMusic);

            DialogResult result = ApplicationPresenters.MainPresenter.View.ShowMessage(msg, MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation);
            return result == DialogResult.OK;
        }

        private void ExecuteSync(bool overflowAccepted)
        {
            // When the service reports nothing to sync, only an information message appears, and
            // the animation and control state stay as they are.
            if (_service.WarnIfNothingToSync)
            {
                ApplicationPresenters.MainPresenter.View.ShowMessage(Language.NoMediaSelected, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            else
            {
                // MainPresenter's sync-completed handler stops the animation and enables the
                // controls again.
                ApplicationPresenters.MainPresenter.View.StartAnimation();
                ApplicationPresenters.MainPresenter.View.EnableSyncControls = false;
                _service.ExecuteSync(new SyncInfo(_view.Autofill, overflowAccepted), MediaSource.Music);
            }
        }

        public void ImportAlbumArt()
        {
            _api.AlbumArtCacheBeginLoading();
        }

        private void EnableMusicSource(bool enable)
        {
            _view.SyncEnabled = enable;
            _view.AutofillCheckboxVisible = enable;
            // Album-art import is offered only when the source is enabled and the current music
            // source is DeviceFile.
            _view.ImportAlbumArtVisible = enable && (_service.GetCurrentMusicSource() == MediaSource.DeviceFile);
        }

        private void OnMusicControlDisableRequired(object sender, System.EventArgs e)
        {
            _view.ImportAlbumArtVisible = false;
            _view.SyncEnabled = false;
        }

        private void OnRefreshComplete( System.Object sender, System.EventArgs e )
        {
            _view.ImportAlbumArtVisible = _service.GetCurrentMusicSource() == MediaSource.DeviceFile;
            _view.SyncEnabled = true;
            _view.AutofillCheckboxVisible = true;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if(_playlistPresenter != null && _trackPresenter != null)
                {
                    _playlistPresenter.PlaylistClicked -= _trackPresenter.RenderTrackView;
                }

                UnsubscribeFromEvents();
            }
        }

        private void OnDeviceConnectionFinished(object sender, DeviceStatusEventArgs e)
        {
            UpdateAutofill();
        }

        private void OnServiceRefreshComplete(object sender, System.EventArgs e)
        {
            UpdateAutofill();
        }

        private void UpdateAutofill()
        {
            // The handler is removed while the checkbox is set from the service, so this change in
            // code is not written back to the service as if the user had made it.
            _view.AutofillSelectionChanged -= OnAutofillSelectionChanged;
            _view.Autofill = _service.IsMusicAutofillSelected;
            _view.AutofillSelectionChanged += OnAutofillSelectionChanged;
        }

        private void OnAutofillSelectionChanged(bool isAutofillChecked)
        {
            _service.IsMusicAutofillSelected = isAutofillChecked;
        }
    }
}
