/*
 * Runs the main window: the constructor hooks device, sync, album-art and update events from the
 * API and the auto-updater, and Start attaches the view and builds and starts the child presenters
 * for music, global status, pictures, the Windows Media Player listener and options. LoadApp
 * checks the runtime version on XP, starts device initialization on a new thread and then runs the
 * startup update check. The event handlers keep the overlay graphic, the animation, the enabled
 * state of the sync controls and the result dialogs in step with what the API reports. SwitchPane
 * and ShowStartupPane share the API's DesktopDefaultMediaMode: the first writes it and the second
 * reads it after each connection. Dispose unhooks every event and then disposes the children.
 */
namespace Torrora.UI.MediaSync.Presenters
{
    using System.Drawing;
    using System.IO;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;
    using Torrora.Application.AutoUpdate;
    using Torrora.Application.Utilities;
    using Torrora.Media;
    using Torrora.Media.Device;
    using Torrora.Media.Sync;
    using Torrora.Application.Logging;
    using Torrora.UI.MediaSync.Views;

    using FileVersionInfo = System.Diagnostics.FileVersionInfo;
    using OperatingSystem = Torrora.Application.Utilities.OperatingSystem;
    using Process = System.Diagnostics.Process;
    using Resources = Torrora.UI.MediaSync.Properties.Resources;
    using Thread = System.Threading.Thread;
    using ThreadStart = System.Threading.ThreadStart;

    public sealed class MainPresenter : DisposableBase, IMainPresenter
    {
        private readonly IBBMusicSyncAPI _api;

        private readonly AutoUpdater _autoUpdater;
     
        private readonly IMainView _view;

        /// <summary>
        /// Null until AppOptions is assigned, and the initialization thread started by LoadApp
        /// reads DevicePin and DeviceToken from it, so AppOptions must be set before LoadApp runs.
        /// </summary>
        private MusicSyncAppOptions _appOptions;

        private IGlobalStatusPresenter _globalStatusPresenter;

        private IMusicPresenter _musicPresenter;

        private IPicturePresenter _pictureSyncPresenter;

        private WindowsMediaPlayerListenerPresenter _windowsMediaPlayerListenerPresenter;

        private IOptionsPresenter _optionsPresenter;

        public MainPresenter(IMainView view, IBBMusicSyncAPI api, AutoUpdater autoUpdate)
        {
            _view = view;
            _api = api;
            _autoUpdater = autoUpdate;
            _appOptions = null;

            // Events are hooked here, so they reach the handlers before Start runs; the handlers
            // use the view, the API and the updater, not the child presenters that Start creates.
            SubscribeToEvents();
        }

        public MusicSyncAppOptions AppOptions
        {
            set { _appOptions = value; }
            get { return _appOptions; }
        }

        public IMainView View
        {
            get { return _view; }
        }

        public void ShowHelp()
        {
            _view.DisplayHelp();
        }

        public void RefreshOptions()
        {
            _optionsPresenter.Refresh();
        }

        public void LoadApp()
        {
            Validate.NotDisposed(this);

            // Built on the calling thread and captured by the initialization closure below.
            LocalizedStrings strings = new LocalizedStrings(
                Torrora.UI.MediaSync.Resources.Language.AutofillTrack,
                Torrora.UI.MediaSync.Resources.Language.Unknown,
                Torrora.UI.MediaSync.Resources.Language.Compilations);

            // The runtime check runs only on XP; on other systems LoadApp goes straight to
            // initialization.
            if (SystemEnvironment.Instance.GetOsVersion() == OperatingSystem.XP)
            {
                if (DotNetVersionIsOld())
                {
                    // display error message: old version of .NET
                    if (SystemEnvironment.Instance.GetArchitecture() == CpuArchitecture.X64)
                    {
                        // The callback starts the runtime download for the detected architecture
                        // and then exits the application; the view decides when to call it.
                        _view.ShowDotNetWarning(() => 
                        {
                            System.Diagnostics.Process.Start("http://downloads.vendor.example/NetFx20SP2_x64.exe");
                            System.Windows.Forms.Application.Exit();
                        });
                    }
                    else
                    {
                        _view.ShowDotNetWarning(() =>
                        {
                            System.Diagnostics.Process.Start("http://downloads.vendor.example/NetFx20SP2_x86.exe");
                            System.Windows.Forms.Application.Exit();
                        });
                    }
                }
            }

            // Run this on a separate thread regardless
            ThreadStart prepareApi = () => 
            { 
                // _appOptions is read when the thread runs, not when the lambda is created.
                _api.InitializeMediaSync(_appOptions.DevicePin, _appOptions.DeviceToken, strings);
            };

            // The thread is not joined, so the update check below runs alongside initialization; a
            // new Thread is a foreground thread by default, so it keeps the process alive until
            // InitializeMediaSync returns.
            Thread apiInit = new Thread(prepareApi);
            apiInit.Start();
            _autoUpdater.DoStartupCheck();
        }

        private bool DotNetVersionIsOld()
        {
            // The runtime directory string ends in a separator, so the file name is appended
            // directly.
            string directory = RuntimeEnvironment.GetRuntimeDirectory();
            try
            {
                FileVersionInfo info = FileVersionInfo.GetVersionInfo(directory + "mscorlib.dll");
                // A file counts as old only when its major part is 2 and its private part is below
                // 3053; for example, major 2 with private part 1433 gives true, and major 4 gives
                // false whatever the private part is.
                return info.FileMajorPart == 2 && info.FilePrivatePart < 3053;
            }
            catch (FileNotFoundException)
            {
                // A missing mscorlib.dll counts as not old, so no warning is shown; any other
                // exception propagates to LoadApp.
                return false;
            }
        }

        public void SwitchPane(MainViewPanes newPane)
        {
            switch (newPane)
            {
                case MainViewPanes.Music:
                    ServiceController.Instance.ActiveService = this._api.GetService<IMusicService>();
                    this._api.DesktopDefaultMediaMode = MediaSource.Music;
                    break;

                case MainViewPanes.Picture:
                    // On the picture pane the service depends on the source the picture view
                    // shows: Pictures selects the picture sync service, and any other source
                    // selects the import service. Start must have run first, because
                    // _pictureSyncPresenter is created there.
                    if (this._pictureSyncPresenter.View.PictureSource == MediaSource.Pictures)
                    {
                        ServiceController.Instance.ActiveService = this._api.GetService<IPictureService>();
                        this._api.DesktopDefaultMediaMode = MediaSource.Pictures;
                    }
                    else
                    {
                        ServiceController.Instance.ActiveService = this._api.GetService<IPictureImportService>();
                        this._api.DesktopDefaultMediaMode = MediaSource.PictureImport;
                    }
                    break;
            }
        }

        public IMusicPresenter MusicPresenter
        {
            get { return _musicPresenter; }
        }

        public IGlobalStatusPresenter GlobalStatusPresenter
        {
            get { return _globalStatusPresenter; }
        }

        public IPicturePresenter PictureSyncPresenter
        {
            get { return _pictureSyncPresenter; }
        }

        public AutoUpdater AutoUpdater
        {
            get { return _autoUpdater; }
        }

        public bool IsDeviceAttached()
        {
            return _api.AreAnyDevicesAttached();
        }

        public void UnsubscribeFromAutoUpdateEvents()
        {
            // Removing a handler that is not attached does nothing, so calling this again from
            // UnsubscribeToEvents during disposal has no effect.
            if (_autoUpdater != null)
            {
                _autoUpdater.UpdateAvailable -= HandleUpdateAvailable;
                _autoUpdater.DownloadAvailable -= HandleDownloadAvailable;
            }
        }

        public void InitializeFirstLaunchPresenter(IOptionsView optionsView)
        {
            // This presenter is started and refreshed at once but not stored; it is disposed when
            // its dialog closes, so its API handlers do not outlive the dialog.
            IOptionsPresenter presenter = new OptionsPresenter(_api, ApplicationPresenters.MainPresenter.AutoUpdater, optionsView);
            presenter.Start();
            presenter.Refresh();
            ((Form)optionsView).FormClosed += delegate { presenter.Dispose(); };
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Events are unhooked first so no API event reaches a handler while the children
                // are being disposed; the children exist only once Start has run.
                UnsubscribeToEvents();
                _globalStatusPresenter.Dispose();
                _musicPresenter.Dispose();
                _pictureSyncPresenter.Dispose();
                _windowsMediaPlayerListenerPresenter.Dispose();
                _optionsPresenter.Dispose();
            }

            base.Dispose(disposing);
        }

        private void SubscribeToEvents()
        {
            _api.SyncStarted += OnSyncStarted;
            _api.SyncCompleted += OnSyncCompleted;
            _api.DeviceConnectionFinished += OnDeviceConnectionFinished;
            _api.DeviceDetached += OnDeviceDetached;
            _api.DeviceConnectionInitiated += OnDeviceConnectionInitiated;
            _api.AlbumArtImportStarted += OnAlbumArtImportStarted;
            _api.AlbumArtImportCompleted += OnAlbumArtImportCompleted;

            _autoUpdater.UpdateAvailable += HandleUpdateAvailable;
            _autoUpdater.DownloadAvailable += HandleDownloadAvailable;
        }

        private void OnDeviceConnectionInitiated(object sender, System.EventArgs e)
        {
            // Shows the PC-to-device graphic 100 pixels down over the sync controls; OnSyncStarted
            // later resets the offset and clears the image.
            _view.OverlayImageOffset = new Size(0, 100);
            _view.OverlayImage = Resources.MediaSync_graphic_PCtoBB_animation;
            _view.OverlaySyncControls = true;
        }

        private void OnAlbumArtImportCompleted(object sender, CacheWorkerEventArgs e)
        {
            ApplicationPresenters.GlobalPresenter.ShowView(ActiveView.Memory);
            _view.EnableSyncControls = true;
            _view.StopAnimation();

            // AlreadyRunning and AlreadyCached both produce the busy message, and Successful
            // produces the completion panel; any other result only re-enables the controls and
            // stops the animation above.
            if (e.Result == CacheStatus.AlreadyRunning || e.Result == CacheStatus.AlreadyCached)
            {
                _view.ShowMessage(
                    Torrora.UI.MediaSync.Resources.Language.AlbumProgressBusyLabel,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Hand);
            }
            else if (e.Result == CacheStatus.Successful)
            {
                // The empty strings and null handlers leave out the count and both links.
                _view.ShowActionComplete(Torrora.UI.MediaSync.Resources.Language.ImportAlbumArt,
                    Torrora.UI.MediaSync.Resources.Language.AlbumProgressCompleteLabel, string.Empty, string.Empty, string.Empty, null, null);
            }
        }

        private void OnAlbumArtImportStarted(object sender, System.EventArgs e)
        {
            _view.EnableSyncControls = false;
            _view.StartAnimation();
        }

        private void HandleDownloadAvailable(object sender, DownloadAvailableEventArgs args)
        {
            // Both update events lead to the same notice.
            _view.ShowUpdate();
        }

        private void HandleUpdateAvailable(object sender, System.EventArgs e)
        {
            _view.ShowUpdate();
        }

        private void OnDeviceDetached(object sender, DeviceAttachOrDetachEventArgs e)
        {
            _view.OverlayImageOffset = new Size(0, 100);
            // Returns to the connect-your-device prompt and clears the shown device name.
            _view.OverlayImage = Resources.MediaSync_graphic_connectPCtoBB;
            _view.OverlaySyncControls = true;
            _view.FriendlyName = string.Empty;
        }

        private void OnDeviceConnectionFinished(object sender, DeviceStatusEventArgs e)
        {
            // Does nothing once this presenter is disposed.
            if(!IsDisposed)
            {
                IGallaViaInfo bbInfo = _api.SelectedDevice;
                if (bbInfo != null)
                {
                    string name = bbInfo.Settings.UserChosenName;
                    // The name is replaced only when it is not null, so a null keeps the previous
                    // name, while an empty string clears it.
                    if (name != null)
                    {
                        _view.FriendlyName = name;
                    }
                }
                
                // The welcome screen comes before the encryption reminder, which comes before the
                // pane switch.
                if (e.IsWelcomeRequired)
                {
                    _view.ShowWelcomeScreen(_api, _autoUpdater);
                }
                
                if(bbInfo != null)
                {
                    if(bbInfo.EncryptionState == EncryptionState.Enabled)
                    {
                        if (RegistryManager.GetShowEncryptionReminderSetting())
                        {
                            // The reminder appears only while the stored setting allows it; if the
                            // user asks not to be reminded, false is stored and later connections
                            // skip it, otherwise true is stored again.
                            bool stopNotifying = _view.ShowDoNotRemindMessage(
                                Torrora.UI.MediaSync.Resources.Language.EncryptedDeviceTitle,
                                Torrora.UI.MediaSync.Resources.Language.EncryptedDeviceWarning);

                            RegistryManager.SetShowEncryptionReminderSetting(!stopNotifying);
                        }
                    }
                }

                // The pane follows DesktopDefaultMediaMode, which SwitchPane sets; only after that
                // is the overlay removed and the animation stopped.
                ShowStartupPane();

                _view.StopAnimation();
                _view.OverlaySyncControls = false;
            }
        }

        private void ShowStartupPane()
        {
            // Only Music opens the music pane; Pictures, PictureImport and any other value all
            // open the picture pane.
            switch (_api.DesktopDefaultMediaMode)
            {
                case MediaSource.Music:
                    _view.ShowPane(MainViewPanes.Music);
                    break;

                case MediaSource.Pictures:
                    _view.ShowPane(MainViewPanes.Picture);
                    break;

                case MediaSource.PictureImport:
                    _view.ShowPane(MainViewPanes.Picture);
                    break;

                default:
                    _view.ShowPane(MainViewPanes.Picture);
                    break;
            }
        }

        private void OnSyncCompleted(object sender, SyncResult e)
        {
            ApplicationPresenters.GlobalPresenter.ShowView(ActiveView.Memory);
            _view.StopAnimation();

            // The defaults give a plain completion panel, with no count and no links, when a sync
            // succeeds with no failed files.
            string type = "";
            string msg = Torrora.UI.MediaSync.Resources.Language.ProgressCompleteLabel;
            string unsyncCount = "";
            string viewUrlText = "";
            string failUrlText = "";

            ThreadStart urlHandler = null;
            ThreadStart failUrlHandler = null;

            if (e.Status == SyncResultStatus.Success)
            {
                // For example, a music sync with 3 files in FilesNotTransferred gets the
                // with-errors message, a count text formatted with 3, and a link that opens the
                // error dialog built from this result.
                int failedFiles = e.FilesNotTransferred.Count;
                
                switch (e.SyncMediaSource)
                {
                    case MediaSource.WiredMusic:
                    case MediaSource.WirelessMusic:
                    case MediaSource.Music:
                        type = Torrora.UI.MediaSync.Resources.Language.SyncMusic;

                        if (failedFiles > 0)
                        {
                            msg = Torrora.UI.MediaSync.Resources.Language.MusicSyncFinishedWithErrors;
                            urlHandler = _view.GetSyncErrorDialogHandler(e);
                            viewUrlText = Torrora.UI.MediaSync.Resources.Language.ViewUnsynchronizedMusic;
                            unsyncCount = string.Format(Torrora.UI.MediaSync.Resources.Language.MusicCouldNotBeTransfered, failedFiles);
                        }
                        break;

                    case MediaSource.Pictures:
                        type = Torrora.UI.MediaSync.Resources.Language.SyncPicturesButton;

                        if (failedFiles > 0)
                        {
                            msg = Torrora.UI.MediaSync.Resources.Language.PictureSyncFinishedWithErrors;
                            urlHandler = _view.GetSyncErrorDialogHandler(e);
                            viewUrlText = Torrora.UI.MediaSync.Resources.Language.ViewUnsynchronizedPictures;
                            unsyncCount = string.Format(Torrora.UI.MediaSync.Resources.Language.PicturesCouldNotBeTransferred, failedFiles);
                        }
                        break;

                    // An import always reports that it finished, and its first link opens the
                    // import folder when the service is available; failures go in the second link,
                    // failUrlText with failUrlHandler, because the first is already taken.
                    case MediaSource.PictureImport:
                        type = Torrora.UI.MediaSync.Resources.Language.ImportButton;
                        msg = Torrora.UI.MediaSync.Resources.Language.PictureImportFinished;

                        IPictureImportService importService = _api.GetService<IPictureImportService>();
                        if (importService != null)
                        {
                            // The path is turned into a string before the lambda captures it.
                            string importPath = importService.PictureImportPath.ToString();
                            urlHandler = () => { Process.Start(importPath); };
                            viewUrlText = Torrora.UI.MediaSync.Resources.Language.ViewImportedPictures;
                        }
                        
                        if (failedFiles > 0)
                        {
                            unsyncCount = string.Format(Torrora.UI.MediaSync.Resources.Language.PictureImportFinishedWithErrors, failedFiles);
                            failUrlText = Torrora.UI.MediaSync.Resources.Language.ViewUnsynchronizedPictures;
                            failUrlHandler = _view.GetSyncErrorDialogHandler(e);
                        }
                        break;
                }
            }
            else if (e.Status == SyncResultStatus.AccessFault)
            {
                // AccessFault ends up in the completion panel below, with an empty type and this
                // warning as its message.
                msg = Torrora.UI.MediaSync.Resources.Language.DeviceIOWarning;
            }
            else if (e.Status == SyncResultStatus.Failure)
            {
                msg = Torrora.UI.MediaSync.Resources.Language.TransferInteruptedLabel;
            }
            
            // The controls are re-enabled for every status, before any dialog is shown.
            _view.EnableSyncControls = true;

            // Failure shows a modal message, DriveFull shows the drive-specific text, and
            // UserCancelled and BlackBerryDisconnected show nothing here; MusicPresenter reacts to
            // a cancelled music sync with its overflow prompt, and PicturePresenter to MediaTooLarge
            // with its own. Success, AccessFault and any other
            // status reach ShowActionComplete.
            if (e.Status == SyncResultStatus.Failure)
            {
                _view.ShowMessage(msg, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            else if(e.Status == SyncResultStatus.DriveFull)
            {
                string message = GetDiskFullMessage(e.SyncMediaSource);

                ApplicationPresenters.MainPresenter.View.ShowMessage(message, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
            else if(e.Status == SyncResultStatus.UserCancelled || e.Status == SyncResultStatus.MediaTooLarge)
            {
                // nothing to see
            }
            else if(e.Status == SyncResultStatus.BlackBerryDisconnected)
            {
                // nothing to see
            }
            else
            {
                _view.ShowActionComplete(type, msg, unsyncCount, viewUrlText, failUrlText, urlHandler, failUrlHandler);
            }
        }

        private string GetDiskFullMessage(MediaSource source)
        {
            // Music and Pictures choose device or media wording by whether the current drive is
            // internal, so Pictures on a drive that is not internal gives
            // NoSpaceMediaLabelPictures; every other source gets the picture-import text.
            switch(source)
            {
                case MediaSource.Music:

                    return _api.SelectedDevice.CurrentDrive.Internal
                    ? Torrora.UI.MediaSync.Resources.Language.NoSpaceDeviceLabelMusic
                    : Torrora.UI.MediaSync.Resources.Language.NoSpaceMediaLabelMusic;

                case MediaSource.Pictures:

                    return _api.SelectedDevice.CurrentDrive.Internal
                    ? Torrora.UI.MediaSync.Resources.Language.NoSpaceDeviceLabelPictures
                    : Torrora.UI.MediaSync.Resources.Language.NoSpaceMediaLabelPictures;
                    
                case MediaSource.PictureImport:
                default:
                    return Torrora.UI.MediaSync.Resources.Language.NoSpaceLabelPictureImport;
            }
        }

        private void OnSyncStarted(object sender, System.EventArgs e)
        {
            // Clears the overlay and disables the controls; OnSyncCompleted enables them again.
            _view.OverlayImageOffset = new Size(0, 0);
            _view.OverlayImage = null;
            _view.EnableSyncControls = false;
        }

        private void UnsubscribeToEvents()
        {
            if (_api != null)
            {
                _api.SyncStarted -= OnSyncStarted;
                _api.SyncCompleted -= OnSyncCompleted;
                _api.DeviceConnectionFinished -= OnDeviceConnectionFinished;
                _api.DeviceDetached -= OnDeviceDetached;
                _api.DeviceConnectionInitiated -= OnDeviceConnectionInitiated;
                _api.AlbumArtImportStarted -= OnAlbumArtImportStarted;
                _api.AlbumArtImportCompleted -= OnAlbumArtImportCompleted;
            }

            UnsubscribeFromAutoUpdateEvents();
        }

        public void Start()
        {
            Validate.NotDisposed(this);

            // The view is attached before the children are built from its panes; each child is
            // started as soon as it is created.
            _view.AttachPresenter(this);

            _musicPresenter = new MusicPresenter(_view.MusicPane, _api);
            _musicPresenter.Start();

            _globalStatusPresenter = new GlobalStatusPresenter(_view.GlobalStatusPane, _api);
            _globalStatusPresenter.Start();

            _pictureSyncPresenter = new PicturePresenter(_view.PhotoPane, _api);
            _pictureSyncPresenter.Start();

            _windowsMediaPlayerListenerPresenter = new WindowsMediaPlayerListenerPresenter(_view.WindowsMediaPlayerListener, _api);
            _windowsMediaPlayerListenerPresenter.Start();

            _optionsPresenter = new OptionsPresenter(_api, _autoUpdater, _view.SettingsDialog);
            _optionsPresenter.Start();
        }
    }
}
