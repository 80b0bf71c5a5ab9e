/*
 * Runs a delete-progress dialog that removes the managed music or pictures on the device. The
 * constructor takes the music and picture services and subscribes to the completion events of
 * both. PerformDelete sets up the dialog, starts the background delete on the service for the
 * chosen source and blocks the calling thread until a completion handler signals the wait event.
 * It then writes a log entry. Dispose removes the handlers from both services.
 */
using System;
using System.Collections.Generic;
using Torrora.Application.Utilities;
using Torrora.UI.MediaSync.Views;
using Torrora.Media.Sync;
using System.Threading;
using Torrora.Media;
using Torrora.UI.MediaSync.Utilities;
using Torrora.UI.MediaSync.Resources;
using Torrora.UI.MediaSync.Properties;
using Torrora.Application.Logging;
using Torrora.Media.Device;
using Torrora.Application.Utilities.Constants;

namespace Torrora.UI.MediaSync.Presenters
{
    public class DeleteProgressPresenter : DisposableBase, IDeleteProgressPresenter
    {
        #region Private elements
        private readonly IBBMusicSyncAPI _api;
        /// <summary>
        /// The event starts unsignalled and releases exactly one WaitOne per Set.
        /// </summary>
        private readonly AutoResetEvent _deleteWaitLock = new AutoResetEvent(false);
        private readonly IDictionary<MediaSource, ISyncService> _services = new Dictionary<MediaSource, ISyncService>();
        private readonly IGallaViaDriveInfo _driveInfo;
        private readonly MediaSource _source;
        private readonly IDeleteProgressView _view;
        #endregion

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="view">The view.</param>
        /// <param name="api">The api.</param>
        /// <param name="driveInfo">The drive information.</param>
        /// <param name="source">The media source.</param>
        /// <exception cref="System.InvalidOperationException">source</exception>
        public DeleteProgressPresenter(IDeleteProgressView view, IBBMusicSyncAPI api, IGallaViaDriveInfo driveInfo, MediaSource source)
        {
            // Any source other than music or pictures throws InvalidOperationException before any
            // state is stored.
            Validate.AssertIsTrue<InvalidOperationException>(source == MediaSource.Music || source == MediaSource.Picture);

            _view = view;
            _api = api;
            _source = source;
            _driveInfo = driveInfo;
            // Both services are registered whatever the source, so the lookup in PerformDelete
            // always finds a key.
            _services.Add(MediaSource.Music, _api.GetService<IMusicService>());
            _services.Add(MediaSource.Picture, _api.GetService<IPictureService>());

            SubscribeToEvents();
        }

        /// <summary>
        /// Starts this instance.
        /// </summary>
        public void Start()
        {
            _view.AttachPresenter(this);
        }

        /// <summary>
        /// Performs the delete operation.
        /// </summary>
        public void PerformDelete()
        {
            ISyncService service = _services[_source];

            SetViewProperties();
            service.DeleteManagedMediaInBackground(_driveInfo, _source);

            // If the completion event fires before this wait starts, the event stays signalled and
            // the wait returns at once.
            _deleteWaitLock.WaitOne();

            string message = string.Format("Media deletion completed for source: {0}.", _source);
            LogManager.BBMSLogger.WriteToLog(LogConstants.LOG_ID_ALL_MEDIA_DELETE_COMPLETE, message);
        }

        #region Private methods

        private void SubscribeToEvents()
        {
            foreach (KeyValuePair<MediaSource, ISyncService> kvPair in _services)
            {
                // The handler is attached to both services, so a completion from either one
                // releases the wait.
                kvPair.Value.MediaDeleteCompleted += OnMediaDeleteComplete;
            }
        }

        private void UnsubscribeFromEvents()
        {
            foreach (KeyValuePair<MediaSource, ISyncService> kvPair in _services)
            {
                kvPair.Value.MediaDeleteCompleted -= OnMediaDeleteComplete;
            }
        }

        private void OnMediaDeleteComplete(object sender, System.EventArgs e)
        {
            // The content is set before the event is signalled, so the completion text is in place
            // by the time PerformDelete returns.
            _view.Content = _source == MediaSource.Music ? Language.DeleteCompleteLabelMusic : Language.DeleteCompleteLabelPictures;
            _deleteWaitLock.Set();
        }

        private void SetViewProperties()
        {
            bool isMusicSource = (_source == MediaSource.Music);
            // The source picks the icon, the title and the in-progress text together.
            _view.Icon = isMusicSource ? Properties.Resources.music_icon : Properties.Resources.picture_icon;
            _view.Title = isMusicSource ? Language.DeleteMusicTitle : Language.DeletePicturesTitle;
            _view.Content = isMusicSource ? Language.DeleteMusicStatus : Language.DeletePicturesStatus;
        }

        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Detaching the handlers stops the services from calling into this presenter after
                // it is disposed.
                UnsubscribeFromEvents();
                _deleteWaitLock.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
