/*
 * Connects a picture-folder view to the picture service. User actions on the view go to the
 * service: marking a folder for sync, adding a folder or removing one. Events from the service and
 * the API then drive the view's wait cursor, the enabled state of its folder controls and the
 * folder list itself. Start must run before any event is handled, because it attaches the view and
 * subscribes, and Dispose(true) removes the same handlers. Long operations disable the controls
 * and show the wait cursor, and only RefreshPictureFolders or the add-finished handler turn the
 * controls back on.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Torrora.UI.MediaSync.Resources;
using Torrora.UI.MediaSync.Views;
using Torrora.Application.Utilities;
using Torrora.Application.Utilities.FileSystem;
using Torrora.Media;
using Torrora.Media.Device;
using Torrora.Media.Pictures;
using Torrora.Media.Sync;

namespace Torrora.UI.MediaSync.Presenters
{
    /// <summary>
    /// Presents all photo information/folder management.
    /// </summary>
    public class PictureFolderPresenter : DisposableBase, IPictureFolderPresenter, IPictureListSelector
    {
        #region private class members

        /// <summary>
        /// The API to get access to the PictureFolder service.
        /// </summary>
        private readonly IBBMusicSyncAPI _api;

        /// <summary>
        /// The BBMusicSync PictureFolder service that does the work
        /// </summary>
        private readonly IPictureService _service;

        /// <summary>
        /// The view
        /// </summary>
        private readonly IPictureFolderView _view;

        #endregion

        #region Constructors

        /// <summary>
        /// Creates an instance of the <see cref="PictureFolderPresenter"/>.
        /// </summary>
        /// <param name="view">The view the presenter is using.</param>
        /// <param name="api">The BBMsuic API in use.</param>
        public PictureFolderPresenter(IPictureFolderView view, IBBMusicSyncAPI api)
        {
            _api = api;
            _view = view;
            // The service is fetched once here and kept, so SubscribeToEvents and
            // UnsubscribeFromEvents attach to and detach from the same instance.
            _service = api.GetService<IPictureService>();
        }

        #endregion

        #region IPictureFolderPresenter implementation

        /// <summary>
        /// Called when the selection state for the Picture folder is changed.
        /// </summary>
        /// <param name="pictureList">The <see cref="IPictureList"/> that has changed Sync state</param>
        /// <param name="selected"><c>True</c> if marked for Sync, else <c>False</c></param>
        public void OnPictureFolderSelectionChanged(IPictureList pictureList, bool selected)
        {
            // Both branches pass true as the second argument; only the direction of the change
            // depends on selected.
            if (selected)
            {
                _service.SelectPictureListForSyncFromDesktop(pictureList, true);
            }
            else
            {
                _service.DeselectPictureListForSyncFromDesktop(pictureList, true);
            }
        }

        /// <summary>
        /// Raises the <see cref="PictureListSelected"/> event for the given Picture list.
        /// </summary>
        /// <param name="pictureList">The Picture list to render.</param>
        public void RenderPictureList(IPictureList pictureList)
        {
            // Copying the event to a local first means a handler removed on another thread between
            // the null check and the call cannot leave a null delegate to invoke.
            PictureListSelectionChange handler = PictureListSelected;
            if (handler != null)
            {
                // Subscribers get false in the position where RaisePictureListRemoved passes
                // isPictureListActive.
                handler(pictureList, false);
            }
        }
        
        /// <summary>
        /// Starts the presenter
        /// </summary>
        public void Start()
        {
            // The view is attached before subscribing, so any event handled afterwards finds the
            // view already bound to this presenter.
            _view.AttachPresenter(this);
            SubscribeToEvents();
        }

        /// <summary>
        /// Event raised when the user has requested to add a folder for Syncronization.
        /// </summary>
        /// <param name="path">The folder path.</param>
        /// <param name="allowRemovableMedia">If <c>true</c> allows directories on removable media.</param>
        public void AddFolderForSync(string path, bool allowRemovableMedia)
        {
            // The path is wrapped as a library folder and the add is only initiated. The method
            // returns nothing, and failures such as already present, root, UNC or removable media
            // reach the user through OnPictureListAddFinished.
            ILibraryFolder folder = new LibraryFolder(new FolderPath(path), true);

            _service.InitiateAddPictureListToDesktopLibrary(folder, allowRemovableMedia);
        }

        /// <summary>
        /// Event raised when a named folder has been removed from synchronization.
        /// </summary>
        /// <param name="pictureList">The Picture List Folder to remove.</param>
        /// <param name="isPictureListActive">If <c>true</c>, the Picture List was active in view.</param>
        public void RemoveSelectedFolderFromSync(IPictureList pictureList, bool isPictureListActive)
        {
            _service.RemovePictureListFromDesktopLibrary(pictureList);
            // The service removal runs first, so handlers of PictureListRemoved see a library that
            // no longer holds the list; they also receive whether it was the one shown.
            RaisePictureListRemoved(pictureList, isPictureListActive);
        }

        /// <summary>
        /// Event raised when a named folder has been removed from synchronization.
        /// </summary>
        public event PictureListSelectionChange PictureListRemoved;

        /// <summary>
        /// Event raised when a folder is selected.
        /// </summary>
        public event PictureListSelectionChange PictureListSelected;

        #endregion

        /// <summary>
        /// Handles the service startup initiated event.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The event arguments.</param>
        private void OnServiceStartupInitiated(object sender, EventArgs e)
        {

            /* We are going to do a complete service startup. We don't want the user to take any action on the UI
             * till the service has finished initializing (connects to device). */
            _view.ShowWaitCursor = true;
            // Nothing here re-enables the controls; they stay disabled until a handler that calls
            // RefreshPictureFolders runs while the service is running.
            _view.PictureFolderControlsEnabled = false;
        }

        /// <summary>
        /// Handles the Picture folder add started event.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The event arguments.</param>
        private void OnPictureListAddStarted(object sender, EventArgs e)
        {
            _view.ShowWaitCursor = true;
            // Paired with OnPictureListAddFinished, which undoes both settings.
            _view.PictureFolderControlsEnabled = false;
        }

        /// <summary>
        /// Handles the Picture folder add finished event.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="result">The result.</param>
        private void OnPictureListAddFinished(object sender, AddPictureFolderResult result)
        {
            // The cursor and controls are restored before the result is inspected, so they come
            // back on every outcome, including failures and the removable-media warning.
            _view.ShowWaitCursor = false;
            _view.PictureFolderControlsEnabled = true;

            // None means the folder was added; no message is shown and the list is updated by the
            // other handlers.
            if (result.FailureReason != AddFolderFailureReason.None)
            {
                string message;
                switch (result.FailureReason)
                {
                    // Each known reason picks its own localized format string, with the folder
                    // from the result inserted as argument {0}. For example, AccessDenied formats
                    // FolderErrorAccessDenied with that folder.
                    case AddFolderFailureReason.AlreadyExists:
                        message = string.Format(Language.FolderErrorAlreadyExists, result.Folder);
                        break;
                    case AddFolderFailureReason.BlackBerryFolder:
                        message = string.Format(Language.FolderErrorBlackBerry, result.Folder);
                        break;
                    case AddFolderFailureReason.UncFolder:
                        message = string.Format(Language.FolderErrorUNC, result.Folder);
                        break;
                    case AddFolderFailureReason.RootFolder:
                        message = string.Format(Language.FolderErrorRoot, result.Folder);
                        break;
                    case AddFolderFailureReason.ImportPathFolder:
                        message = string.Format(Language.FolderErrorImportPath, result.Folder);
                        break;
                    case AddFolderFailureReason.AccessDenied:
                        message = string.Format(Language.FolderErrorAccessDenied, result.Folder);
                        break;
                    case AddFolderFailureReason.PathTooLong:
                        message = string.Format(Language.FolderErrorPathTooLong, result.Folder);
                        break;
                    // Removable media does not show the error box: the method returns after
                    // handing the folder to the view's warning instead.
                    case AddFolderFailureReason.RemovableMedia:
                        WarnUserIfAddingRemovableMedia(result.Folder);
                        return;
                    // Any reason not listed above falls back to the generic invalid-folder text.
                    default:
                        message = string.Format(Language.InvalidPictureFolder, result.Folder);
                        break;
                }
                // The error goes through the main presenter's view, reached statically, not
                // through this presenter's own view.
                ApplicationPresenters.MainPresenter.View.ShowMessage(message, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Shows a warning view if adding removable media.
        /// </summary>
        /// <param name="path">The removable media path.</param>
        private void WarnUserIfAddingRemovableMedia(string path)
        {
            string message = string.Format(Language.RemovableMediaSelected, path);
            // The view receives both the raw path and the formatted text.
            _view.ShowRemovableMediaWarningMessage(path, message);
        }

        /// <summary>
        /// Releases the resources associated with the <see cref="PictureFolderPresenter"/>.
        /// </summary>
        /// <param name="disposing">If <c>true</c>, release managed and unmanaged resources, otherwise, only release unmanaged.</param>
        protected override void Dispose(bool disposing)
        {
            // Handlers are removed only on an explicit Dispose; on the finalizer path the service
            // and API are not touched.
            if (disposing)
            {
                UnsubscribeFromEvents();
            }
        }

        /// <summary>
        /// Subscribes to events.
        /// </summary>
        private void SubscribeToEvents()
        {

            // Selection changes are registered through a service method rather than an event, so
            // they must be undone with the matching UnSubscribeFromSelectionChanges.
            _service.SubscribeToSelectionChanges(OnViewUpdateRequired);
            _service.MediaDeleteCompleted += OnMediaDeleteComplete;
            _service.AddPictureListFinished += OnPictureListAddFinished;
            _service.AddPictureListStarted += OnPictureListAddStarted;
            _service.RefreshComplete += OnViewUpdateRequired;
            _service.StartupInitiated += OnServiceStartupInitiated;
            // Device detach comes from the API rather than the service, and is routed to the same
            // refresh-or-clear handler used for selection changes and refresh completion.
            _api.DeviceDetached += OnViewUpdateRequired;
            _api.DataSourceLoadFailed += OnDataSourceLoadFailed;
            _api.PictureDestinationChanging += OnPictureDestinationChanging;
        }

        /// <summary>
        /// Unsubscribes from events.
        /// </summary>
        private void UnsubscribeFromEvents()
        {

            // This list must mirror SubscribeToEvents exactly; a handler left attached would keep
            // this presenter reachable from the service or API and still running after disposal.
            _service.UnSubscribeFromSelectionChanges(OnViewUpdateRequired);
            _service.MediaDeleteCompleted -= OnMediaDeleteComplete;
            _service.AddPictureListFinished -= OnPictureListAddFinished;
            _service.AddPictureListStarted -= OnPictureListAddStarted;
            _service.RefreshComplete -= OnViewUpdateRequired;
            _service.StartupInitiated -= OnServiceStartupInitiated;
            _api.DeviceDetached -= OnViewUpdateRequired;
            _api.DataSourceLoadFailed -= OnDataSourceLoadFailed;
            _api.PictureDestinationChanging -= OnPictureDestinationChanging;
        }  
        /// <summary>
        /// Refreshes the Picture folders
        /// </summary>
        private void RefreshPictureFolders()
        {
            // The view is cleared and then refilled with every picture list plus the selected
            // subset, so it can mark which ones are set for sync. The controls are enabled
            // whatever had disabled them.
            _view.ClearPictureFolders();
            _view.UpdatePictureFolders(_service.GetPictureLists(), _service.GetSelectedPictureLists());
            _view.PictureFolderControlsEnabled = true;
        }

        /// <summary>
        /// Handles events that require the view to be updated.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">Event arguments.</param>
        private void OnViewUpdateRequired(object sender, EventArgs e)
        {
            // When the service is running, the wait cursor goes off and the list is rebuilt.
            // Otherwise the list is emptied and the wait cursor shown, and the enabled state of
            // the controls is left as it was.
            if (_service.IsRunning)
            {
                _view.ShowWaitCursor = false;
                RefreshPictureFolders();
            }
            else
            {
                _view.ClearPictureFolders();
                _view.ShowWaitCursor = true;
            }
        }

        /// <summary>
        /// Handles the Media Delete Complete event.
        /// </summary>
        /// <param name="source">The source of the event.</param>
        /// <param name="args">Event arguments.</param>
        private void OnMediaDeleteComplete(object source, EventArgs args)
        {
            // Refresh the list
            RefreshPictureFolders();
        }

        /// <summary>
        /// Handles the Picture Destination Changing event.
        /// </summary>
        /// <param name="source">The source of the event.</param>
        /// <param name="args">Event arguments.</param>
        private void OnPictureDestinationChanging(object source, EventArgs args)
        {
            // A destination change empties the list and blocks input; both stay so until a later
            // handler runs RefreshPictureFolders.
            _view.PictureFolderControlsEnabled = false;
            _view.ClearPictureFolders();
            _view.ShowWaitCursor = true;
        }

        /// <summary>
        /// Raises the <see cref="PictureListRemoved"/> event.
        /// </summary>
        /// <param name="pictureList">The Picture list to remove.</param>
        /// <param name="isPictureListActive">If <c>true</c>, the Picture List was active in view.</param>
        private void RaisePictureListRemoved(IPictureList pictureList, bool isPictureListActive)
        {
            // Same local-copy pattern as RenderPictureList.
            PictureListSelectionChange handler = PictureListRemoved;
            if (handler != null)
            {
                handler(pictureList, isPictureListActive);
            }
        }

        /// <summary>
        /// Handles the data source failed to load
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="eventArgs">The media source that failed to load.</param>
        private void OnDataSourceLoadFailed(object sender, MediaSourceEventArgs eventArgs)
        {
            // DataSourceLoadFailed is raised per media source; failures for any source other than
            // pictures are ignored here.
            if (eventArgs.MediaSource == MediaSource.Pictures)
            {
                _view.ShowStatusMessageAndHideFolderView(Language.LibraryLoadFailed);
            }
        }

    }
}
