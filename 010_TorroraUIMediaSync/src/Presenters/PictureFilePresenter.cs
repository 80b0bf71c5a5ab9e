/*
 * Shows the pictures of the list chosen in a selector as a single thumbnail group in the file
 * view, with an error heading when the folder is missing or empty. A selector passed to
 * AttachSelector pushes lists in through its selected and removed events. The last list is kept,
 * so a device detach, a finished service refresh or a selection change can rebuild the thumbnails.
 * Start attaches the view, and Dispose(true) drops every subscription, including the selector's.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using Torrora.Application.Logging;
using Torrora.Application.Utilities;
using Torrora.Application.Utilities.Constants;
using Torrora.Application.Utilities.FileSystem;
using Torrora.Media.Device;
using Torrora.Media.Pictures;
using Torrora.Media.Sync;
using Torrora.UI.Components;
using Torrora.UI.Components.ImageDecoration;
using Torrora.UI.MediaSync.Models;
using Torrora.UI.MediaSync.Resources;
using Torrora.UI.MediaSync.Views;
using System.Diagnostics;

namespace Torrora.UI.MediaSync.Presenters
{
    public class PictureFilePresenter : DisposableBase, IPictureFilePresenter
    {
        #region Instance Variables

        private readonly IBBMusicSyncAPI _api;
        private readonly IPictureFileView _view;
        /// <summary>
        /// The last list rendered. It is null until a list is selected or after the active list is
        /// removed, and while null, refreshes do nothing.
        /// </summary>
        private IPictureList _pictureList;
        private readonly IPictureService _service;
        /// <summary>
        /// Current source of picture-list events; replaced through AttachSelector.
        /// </summary>
        private IPictureListSelector _selector;

        #endregion

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="view">file view interface</param>
        /// <param name="api">API Service Layer</param>
        public PictureFilePresenter(IPictureFileView view, IBBMusicSyncAPI api)
        {
            _view = view;
            _api = api;
            _service = _api.GetService<IPictureService>();
            // Service and device events are hooked at construction, before any list is shown.
            // Until a list is shown, RefreshPictureView does nothing.
            SubscribeToEvents();
        }


        #region IPictureFilePresenter Members

        /// <summary>
        /// Call to start rolling
        /// </summary>
        public void Start()
        {
            _view.AttachPresenter(this);
        }
        
        /// <summary>
        /// Displays the specified picture in the default image viewer.
        /// </summary>
        /// <param name="picture">The picture object to be displayed.</param>
        public void DisplayPicture(IPicture picture)
        {
            // A missing file is skipped silently. The exists check and the launch are separate
            // steps, so a file deleted in between surfaces as one of the logged exceptions below.
            if (picture.FilePath.Exists)
            {
                try
                {
                    // Opens the file with the shell's default handler for its type.
                    Process.Start(picture.FilePath.ShellPath);
                }
                catch (FileNotFoundException ex)
                {
                    LogManager.BBMSLogger.WriteExceptionToLog(ex, LogConstants.LOG_ID_FILE_MISSING_ERROR);
                }
                catch (ObjectDisposedException ex)
                {
                    LogManager.BBMSLogger.WriteExceptionToLog(ex, LogConstants.LOG_ID_GENERAL_ERROR);
                }
                catch (Win32Exception ex)
                {
                    // One particular NativeErrorCode is logged under the file-missing id, and every
                    // other Win32 failure under the general id. Nothing is rethrown to the caller.
                    if (ex.NativeErrorCode == 2)
                    {
                        LogManager.BBMSLogger.WriteExceptionToLog(ex, LogConstants.LOG_ID_FILE_MISSING_ERROR);
                    }
                    else
                    {
                        LogManager.BBMSLogger.WriteExceptionToLog(ex, LogConstants.LOG_ID_GENERAL_ERROR);
                    }
                }
            }
        }
        /// <summary>
        /// Notify the PictureFilePresenter of the selector that's controlling what IDevice is displayed in the view.
        /// The selector will trigger events on the PictureFilePresenter that it's interested in.
        /// </summary>
        /// <param name="selector">the PictureListSelector</param>
        public void AttachSelector(IPictureListSelector selector)
        {
            // Handlers come off the old selector first so it can no longer drive this presenter.
            // Passing null only detaches.
            if (_selector != null)
            {
                _selector.PictureListRemoved -= PictureListRemoved;
                _selector.PictureListSelected -= RenderPictureList;
            }

            _selector = selector;

            if (_selector != null)
            {
                _selector.PictureListRemoved += PictureListRemoved;
                _selector.PictureListSelected += RenderPictureList;
            }
        }
        #endregion


        /// <summary>
        /// Render the files for the files control
        /// </summary>
        /// <param name="pictureList">picture list</param>
        /// <param name="isActive">whether the list is the active one</param>
        private void RenderPictureList(IPictureList pictureList, bool isActive)
        {
            // Stored before the groups are built, because CreateThumbnailGroups and the error text
            // read this field.
            _pictureList = pictureList;

            IEnumerable<ThumbnailGroup> thumbnailGroups = CreateThumbnailGroups(pictureList);

            // The two-argument overload checks each group for null or an empty thumbnail set
            // before the folder-state checks run.
            SetFilePaneTextProvider(thumbnailGroups, pictureList.FolderPath);

            _view.RenderPictures(thumbnailGroups);
        }

        private void SetFilePaneTextProvider(IEnumerable<ThumbnailGroup> thumbnailGroups, IFolderPath folderPath)
        {
            foreach (ThumbnailGroup thumbnailGroup in thumbnailGroups)
            {
                // No picture, show error
                if (!_pictureList.IsMissing && (thumbnailGroup == null || thumbnailGroup.ThumbnailProvider.Count == 0))
                {
                    _view.FolderError = new PictureFolderError
                    {
                        ErrorHeadingText = new LocalizedStringProvider(() => Language.NoPicturesAvailable),
                        ErrorSubHeadingText = new LocalizedStringProvider(() => folderPath.ShellPath),
                        ErrorDescriptionText = new LocalizedStringProvider(() => Language.NoPicturesInFolder)
                    };
                    return;
                }
            }
            // No errors
            SetFilePaneTextProvider(thumbnailGroups);
        }

        private void SetFilePaneTextProvider(IEnumerable<ThumbnailGroup> thumbnailGroups)
        {
            List<ThumbnailGroup> groupList = new List<ThumbnailGroup>(thumbnailGroups);
            bool noPictures = groupList.TrueForAll(g => g == null || g.ThumbnailProvider.Count == 0);
            // A missing folder takes priority over an empty group list.
            bool showFolderUnavailable = _pictureList != null && _pictureList.IsMissing;

            if (showFolderUnavailable)
            {
                // Folder Unavailable
                _view.FolderError = new PictureFolderError
                {
                    ErrorHeadingText = new LocalizedStringProvider(() => Language.FolderNotFound),
                    ErrorSubHeadingText = new LocalizedStringProvider(() => _pictureList.FolderPath.ShellPath),
                    ErrorDescriptionText = new LocalizedStringProvider(() => Language.FolderUnavailable)
                };
            }
            else if (noPictures)
            {
                // No Picture Files
                _view.FolderError = new PictureFolderError
                {
                    ErrorHeadingText = new LocalizedStringProvider(() => Language.NoPicturesAvailable),
                    ErrorSubHeadingText = new LocalizedStringProvider(() => _pictureList.FolderPath.ShellPath),
                    ErrorDescriptionText = new LocalizedStringProvider(() => Language.NoPicturesInFolder)
                };
            }
            else
            {
                // Clearing the error lets the view show the thumbnails.
                _view.FolderError = null;
            }
        }

        private void PictureListRemoved(IPictureList list, bool isActive)
        {
            // Removing an inactive list leaves the current display alone.
            if (isActive)
            {
                _pictureList = null;
                _view.Clear();
            }
        }

        private IEnumerable<ThumbnailGroup> CreateThumbnailGroups(params IPictureList[] pictureLists)
        {
            if (pictureLists == null || pictureLists.Length == 0)
            {
                return new List<ThumbnailGroup>();
            }

            List<IFolderPath> folderPaths = new List<IFolderPath>();
            foreach (IPictureList tmpPictureList in pictureLists)
                folderPaths.Add(tmpPictureList.FolderPath);

            ImageDecorator decorator = new ImageDecorator(new BorderImageStyler());

            // Always returns one group, built from the _pictureList field, with thumbnails
            // decorated by a border styler and labelled with the list's FriendlyPath. Only the
            // empty-argument case above returns no groups.
            return new ThumbnailGroup[] { new ThumbnailGroup(new ThumbnailProvider(decorator, _service.GetPictures(_pictureList)), _pictureList.FriendlyPath) };
        }

        #region Event Stuff

        private void SubscribeToEvents()
        {
            _api.DeviceDetached += OnViewUpdateRequired;
            _service.RefreshComplete += OnViewUpdateRequired;
            // All three triggers go to the same handler, which rebuilds the view from the stored
            // list.
            _service.SubscribeToSelectionChanges(OnViewUpdateRequired);
        }

        private void UnsubscribeFromEvents()
        {
            _api.DeviceDetached -= OnViewUpdateRequired;
            _service.RefreshComplete -= OnViewUpdateRequired;
            _service.UnSubscribeFromSelectionChanges(OnViewUpdateRequired);
            // Selector handlers are removed here too, because Dispose may run without a prior
            // AttachSelector(null).
            if (_selector != null)
            {
                _selector.PictureListRemoved -= PictureListRemoved;
                _selector.PictureListSelected -= RenderPictureList;
            }
        }

        private void OnViewUpdateRequired(object sender, EventArgs e)
        {
            RefreshPictureView();
        }

        private void RefreshPictureView()
        {
            // Refresh uses the one-argument overload, so only the missing-folder and no-group
            // checks apply here.
            if (_pictureList != null)
            {
                IEnumerable<ThumbnailGroup> thumbnailGroups = CreateThumbnailGroups(_pictureList);
                SetFilePaneTextProvider(thumbnailGroups);
                _view.RenderPictures(thumbnailGroups);
            }
        }


        #endregion
        #region IDisposable Members

        /// <summary>
        /// dispose of any resources catch exceptions, dont throw
        /// </summary>
        /// <param name="disposing">true if Dispose was called by client, false if Garbage Collector called</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                UnsubscribeFromEvents();
            }
        }
        #endregion
    }
}
