/*
 * Holds the options pane's pending settings between the view and the device service layer. Reset
 * copies the device name, drive, reserved-space percentage, language, music sources, picture
 * quality and auto-update flag into fields, and the view edits those fields through the
 * properties. ApplyChanges then writes them back to the device, the picture import service, the
 * registry and the updater, while CancelChanges reloads them. Start must run first to attach the
 * view, and Refresh reloads state before asking the view to redraw. Drive and detach events are
 * subscribed in the constructor and removed on dispose.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Microsoft.Win32;
using Torrora.Application.AutoUpdate;
using Torrora.Application.Utilities;
using Torrora.Application.Utilities.FileSystem;
using Torrora.Media;
using Torrora.Media.Device;
using Torrora.Media.Device.Support;
using Torrora.Media.Pictures;
using Torrora.Media.Sync;
using Torrora.UI.Components;
using Torrora.UI.MediaSync.Resources;
using Torrora.UI.MediaSync.Views;
using System.Windows.Forms;

namespace Torrora.UI.MediaSync.Presenters
{
    /// <summary>
    /// sub-presenter for options pane it pane
    /// </summary>
    internal sealed class OptionsPresenter : DisposableBase, IOptionsPresenter
    {
        #region Private Enums
        
        /// <summary>
        /// list of supported languages
        /// </summary>
        private enum SupportedLocales
        {
            /// <summary>
            /// Locales passes each value to new CultureInfo as a culture identifier. English's
            /// value, 1033, is also the fallback used by InitializeLocale.
            /// </summary>
            Czech = 1029,
            English = 1033,
            Spanish = 3082,
            French = 1036,
            German = 1031,
            Hungarian = 1038,
            Indonesian = 1057,
            Italian = 1040,
            Japanese = 1041,
            Korean = 1042,
            Dutch = 1043,
            Polish = 1045,
            PortugueseBr = 1046,
            PortuguesePt = 2070,
            Russian = 1049,
            Turkish = 1055,
            ChineseTw = 1028,
            ChineseCn = 2052
        }
        #endregion

        #region Instance Vars

        private readonly IBBMusicSyncAPI _api;
        private readonly AutoUpdater _autoUpdater;
        /// <summary>
        /// Holds only the sources whose status was Exists when InitializeMusicSources last ran.
        /// CurrentMusicSource refuses values outside this set.
        /// </summary>
        private readonly HashSet<MediaSource> _installedMusicSources;
        private readonly IPictureImportService _pictureImportService;
        private readonly IOptionsView _view;

        /// <summary>
        /// Staged copy of the updater's startup-check flag; it is copied back only in ApplyChanges.
        /// </summary>
        private bool _autoUpdate;

        /// <summary>
        /// Current culture being used
        /// </summary>
        private CultureInfo _currentCulture;
        /// <summary>
        /// The drive whose reserved space the pane edits. Reset chooses it, and it is replaced when
        /// the service raises DefaultDriveSet.
        /// </summary>
        private IGallaViaDriveInfo _currentDrive;

        /// <summary>
        /// Chosen music source
        /// </summary>
        private MediaSource _currentMediaSource;
        /// <summary>
        /// Staged path accepted by SetPictureImportPath. It is pushed to the import service only
        /// when _importPathChanged is set.
        /// </summary>
        private string _currentPictureImportPath;
        /// <summary>
        /// Replaced on every SetMediaDeleteProperties call.
        /// </summary>
        private IDeleteProgressPresenter _deletePresenter;

        /// <summary>
        /// Users chosen name
        /// </summary>
        private string _deviceName;
        
        /// <summary>
        /// To indicate that the import path has somehow changed
        /// </summary>
        private bool _importPathChanged;
        /// <summary>
        /// Staged flag that ApplyChanges compares with the registry value.
        /// </summary>
        private bool _preservePictureQuality;
        /// <summary>
        /// Reserved space per drive
        /// </summary>
        private long _reservedSpace;

        #endregion


        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="api">service layer for the device</param>
        /// <param name="autoUpdater"></param>
        /// <param name="view"></param>
        internal OptionsPresenter(IBBMusicSyncAPI api, AutoUpdater autoUpdater, IOptionsView view)
        {
            _api = api;
            _pictureImportService = _api.GetService<IPictureImportService>();
            _view = view;
            _autoUpdater = autoUpdater;
            _installedMusicSources = new HashSet<MediaSource>();
            // Subscribing here means drive and detach events reach this presenter even before
            // Start. Dispose(true) removes them.
            SubscribeToEvents();
        }

        #region IOptionsPresenter Members
        /// <summary>
        /// Gets and sets users chosen name
        /// </summary>
        public string DeviceName
        {
            get
            {
                Validate.NotDisposed(this);
                return _deviceName;
            }
            set
            {
                Validate.NotDisposed(this);
                _deviceName = value;
            }
        }

        /// <summary>
        /// Reserved space Gets and Sets
        /// </summary>
        public long ReservedSpace
        {
            get
            {
                Validate.NotDisposed(this);
                return _reservedSpace;
            }
            set
            {
                Validate.NotDisposed(this);
                // Holds a percentage, not bytes. Values outside 0 to 100 are dropped silently, so
                // setting 150 leaves the previous value in place.
                if (value >= 0 && value <= 100) _reservedSpace = value;
            }
        }

        public ISupportedDevices SupportedDevices
        {
            get
            {
                Validate.NotDisposed(this);
                return _api.SupportedDevices;
            }
        }

        public IGallaViaInfo CurrentDevice
        {
            get
            {
                Validate.NotDisposed(this);
                return _api.SelectedDevice;
            }
        }

        /// <summary>
        /// Gets and sets Current drive letter
        /// </summary>
        public IGallaViaDriveInfo CurrentDrive
        {
            get
            {
                Validate.NotDisposed(this);
                return _currentDrive;
            }
            set
            {
                Validate.NotDisposed(this);
                _currentDrive = value;
            }
        }
        
        /// <summary>
        /// Gets the locales supported by the system
        /// </summary>
        public IEnumerable<CultureInfo> Locales
        {
            get
            {
                Validate.NotDisposed(this);
                // The iterator runs lazily, so the disposed check fires on the first MoveNext
                // rather than on property access. Enum.GetValues returns values sorted ascending,
                // so ChineseTw (1028) comes first and PortuguesePt (2070) last. Every enumeration
                // builds fresh CultureInfo objects.
                foreach (int value in System.Enum.GetValues(typeof (SupportedLocales)))
                {
                    yield return new CultureInfo(value);
                }
            }
        }

        /// <summary>
        /// Gets and sets current locale IE the language etc to display in the UI
        /// </summary>
        public CultureInfo CurrentLocale
        {
            get
            {
                Validate.NotDisposed(this);
                return _currentCulture;
            }
            set
            {
                Validate.NotDisposed(this);
                _currentCulture = value;
            }
        }
        public HashSet<MediaSource> InstalledMusicSources
        {
            get { return _installedMusicSources; }
        }

        public MediaSource CurrentMusicSource
        {
            get { return _currentMediaSource; }
            set
            {
                // Values not in the installed set are ignored without error, so the view must
                // offer only members of InstalledMusicSources.
                if (_installedMusicSources.Contains(value))
                    _currentMediaSource = value;
            }
        }

        public bool UpdateAutomatically
        {
            get
            {
                Validate.NotDisposed(this);
                return _autoUpdate;
            }
            set
            {
                Validate.NotDisposed(this);
                _autoUpdate = value;
            }
        }

        /// <summary>
        /// Set the current drive and media source to be deleted
        /// </summary>
        public void SetMediaDeleteProperties(IGallaViaDriveInfo drive, MediaSource mediaSource)
        {
            Validate.NotDisposed(this);
            // A new delete presenter is created on every call and attached to the view's pane
            // before Start, so the pane has its presenter when work begins.
            _deletePresenter = new DeleteProgressPresenter(_view.DeleteProgressPane, _api, drive,
                                                           mediaSource);
            _view.DeleteProgressPane.AttachPresenter(_deletePresenter);
            _deletePresenter.Start();
        }
        #endregion

        /// <summary>
        /// call this to get the stuff rolling
        /// </summary>
        public void Start()
        {
            Validate.NotDisposed(this);
            // Once attached, the view reads its initial values through this presenter.
            _view.Attach(this);
        }

        public void Refresh()
        {
            // Reset reloads the fields first, so the view redraws from current device and registry
            // state.
            Reset();
            _view.RefreshOptions();
        }

        public string PictureImportPath
        {
            get
            {
                // Reads the committed path from the service, not the staged
                // _currentPictureImportPath.
                return _pictureImportService.PictureImportPath.ToString();
            }
        }

        public void SetPictureImportPath(string path, bool allowRemovableMedia)
        {
            AddFolderFailureReason reason;
            reason = _pictureImportService.IsValidPictureImportPath(new FolderPath(path));

            // && binds tighter than ||. This accepts a path that passed validation (Null), or a
            // path that is only Removable when the caller allows removable media.
            if (reason == AddFolderFailureReason.Null || 
                reason == AddFolderFailureReason.Removable && (allowRemovableMedia == true))
            {
                // Only staged here; ApplyChanges writes it to the service and clears the flag.
                _importPathChanged = true;
                _currentPictureImportPath = path;
                _view.ImportPath = path;
            }
            else
            {
                string text;
                switch(reason)
                {
                    case AddFolderFailureReason.Duplicate:
                        text = String.Format(Language.FolderErrorAlreadyExists, path);
                        break;
                    case AddFolderFailureReason.GallaViaDrive:
                        text = String.Format(Language.FolderErrorBlackBerry, path);
                        break;
                    case AddFolderFailureReason.InvalidUNC:
                        text = String.Format(Language.FolderErrorUNC, path);
                        break;
                    case AddFolderFailureReason.RootFolder:
                        text = String.Format(Language.FolderErrorRoot, path);
                        break;
                    case AddFolderFailureReason.Unauthorized:
                        text = String.Format(Language.FolderErrorAccessDenied, path);
                        break;
                    case AddFolderFailureReason.Removable:
                        // A Removable path returns without the error box and asks the user
                        // instead. A Yes re-enters this method with allowRemovableMedia true,
                        // which then takes the accepting branch.
                        WarnUserIfAddingRemovableMedia(path);
                        return;
                   default:
                        text = String.Format(Language.InvalidPictureFolder, path);
                        break;
                }
                ApplicationPresenters.MainPresenter.View.ShowMessage(text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        public bool PreservePictureQuality
        {
            get
            {
                return _preservePictureQuality;
            }

            set
            {
                _preservePictureQuality = value;
            }
        }

        public bool PreservePictureQualityChangesAllowed
        {
            get
            {
                IPictureService service = _api.GetService<IPictureService>();
                // Returns whether the picture service allows a selection change, read afresh each time.
                return service.IsSelectionChangeAllowed;
            }
        }


        /// <summary>
        /// Apply changes to the UI
        /// </summary>
        public void ApplyChanges()
        {
            Validate.NotDisposed(this);
            IGallaViaInfo device = _api.SelectedDevice;
            // With no selected device nothing is written, including the locale and auto-update
            // settings.
            if (device == null) return;

            bool refreshPictures = false;
            bool refreshPicturesFolders = false;

            // change device name
            device.Settings.UserChosenName = _deviceName;

            // import path change
            if (_importPathChanged)
            {
                // Setting refreshPicturesFolders tells RefreshControllers to reload the picture
                // folders for the new path.
                _pictureImportService.PictureImportPath = new FolderPath(_currentPictureImportPath);
                refreshPicturesFolders = true;
            }

            //Preserve picture quality
            bool preservePictureQuality = RegistryManager.GetPreservePictureQuality();
            // The registry is written and pictures are refreshed only when the staged flag differs
            // from the stored one. An unchanged setting triggers no refresh.
            if (_preservePictureQuality != preservePictureQuality)
            {
                RegistryManager.SetPreservePictureQuality(_preservePictureQuality);
                refreshPictures = true;
            }

            RefreshControllerArgs args = new RefreshControllerArgs(CurrentDrive, CurrentMusicSource, refreshPictures, refreshPicturesFolders);
            // Controllers are refreshed with the staged drive and music source before the reserved
            // space and locale are written.
            _api.RefreshControllers(args);
            _importPathChanged = false;

            // reserved space
            double reservedSpace = (double)(ReservedSpace * _currentDrive.Capacity)/100;
            // Converts the staged percentage to bytes. ReservedSpace * Capacity is multiplied in
            // long arithmetic, then divided as a double and truncated. For example, 10 percent of
            // 8,000,000,000 bytes gives 800,000,000.
            _currentDrive.ReservedSpace = (long) reservedSpace;

            // locale
            RegistryKey rkey = Registry.CurrentUser.OpenSubKey("SOFTWARE\\ZalroLia\\GallaVia Media Sync\\Settings", true);
            try
            {
                // The key is opened writable and created if missing. A failure to create it or
                // write to it is swallowed, so the rest of ApplyChanges still runs.
                if (rkey == null)
                {
                    try
                    {
                        rkey = Registry.CurrentUser.CreateSubKey("SOFTWARE\\ZalroLia\\GallaVia Media Sync\\Settings");
                    }
                    catch
                    {
                    }
                }
                if (rkey != null)
                {
                    try
                    {
                        // Stored as a decimal string, which InitializeLocale reads back with
                        // int.Parse.
                        rkey.SetValue("Preferred Language", _currentCulture.LCID.ToString());
                    }
                    catch
                    {
                    }
                }
            }
            finally
            {
                // Closed in finally whether or not the write succeeded.
                if (rkey != null) rkey.Close();
            }

            // Called after the device name and reserved space are assigned, so those values are in
            // place when the device saves.
            _api.SelectedDevice.SaveSettingsIfChanged();

            //Auto Update
            _autoUpdater.CheckAtStartup = _autoUpdate;

            // The locale switch runs only after the other settings have been written.
            MediaSyncApplicationContext.ChangeLocale(_currentCulture);

            // Updates the main window's displayed name to the staged value.
            ApplicationPresenters.MainPresenter.View.FriendlyName = _deviceName;
        }


        /// <summary>
        /// stop tracking any changes made
        /// </summary>
        public void CancelChanges()
        {
            Validate.NotDisposed(this);
            // Reloads the staged fields from the device, registry and updater.
            Reset();
        }

        public void SetReservedSpaceForDrive(IGallaViaDriveInfo drive, bool refreshReservedSpaceField)
        {
            // Converts the drive's reserved bytes to a whole percentage, rounded up so any nonzero
            // reservation shows at least 1. For example, 250 of 1000 gives 25, and 1 of 1000 gives
            // 0.1, which becomes 1.
            _reservedSpace = (long)System.Math.Ceiling((double)(drive.ReservedSpace * 100) / drive.Capacity);

            if (refreshReservedSpaceField)
            {
                // The view's reserved-space field is updated only when asked; Reset passes false.
                _view.SetReservedSpace(drive);
            }
        }

        /// <summary>
        /// Ask the user to confirm a removable drive as the picture import path
        /// </summary>
        private void WarnUserIfAddingRemovableMedia(string path)
        {
            string text = String.Format(Language.RemovableMediaSelected, path);
            // Only a Yes answer re-submits the path, now with removable media allowed. No leaves
            // the staged path unchanged.
            if (ApplicationPresenters.MainPresenter.View.ShowMessage(text, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
            {
                SetPictureImportPath(path, true);
            }
        }


        #region IDisposable Members

        /// <summary>
        /// dispose of any resources catch exceptions, dont throw
        /// </summary>
        /// <param name="disposing">true if Dispose was called by client, false if Garbage Collector called</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Detaches from the service events so the service stops calling back into this
                // presenter.
                UnsubscribeFromEvents();
            }
            base.Dispose(disposing);
        }
        #endregion


        private void Reset()
        {
            // device name
            IGallaViaInfo device = _api.SelectedDevice;
            if (device != null)
            {
                _deviceName = device.Settings.UserChosenName;
                _currentDrive = device.CurrentDrive;
                // A missing drive, or one whose settings are incomplete, gets the default 10
                // percent and a replacement drive. With no current drive and several drives, the
                // last non-Internal drive in enumeration order is taken, falling back to the first
                // drive if every drive is Internal. Otherwise the first drive is used, which
                // requires at least one drive.
                if (_currentDrive == null || _currentDrive.SettingsComplete == false)
                {
                    _reservedSpace = 10;
                    if (_currentDrive == null && device.Drives.Count > 1)
                    {
                        foreach (IGallaViaDriveInfo drive in device.Drives)
                        {
                            if (!drive.Internal)
                                _currentDrive = drive;
                        }
                        if (_currentDrive == null)
                            _currentDrive = device.Drives[0];
                    }
                    else
                        _currentDrive = device.Drives[0];

                }
                else
                {
                    // A configured drive keeps its stored reservation, converted to a percentage
                    // without touching the view.
                    SetReservedSpaceForDrive(_currentDrive, false);
                }
            }

            // Locale, music sources, picture quality and auto-update are reloaded even when no
            // device is selected.
            InitializeLocale();

            InitializeMusicSources();

            InitializePictureQuality();

            _autoUpdate = _autoUpdater.CheckAtStartup;
        }

        /// <summary>
        /// Initialize the Locale Settings Based on Registry. If there isnt an entry in the Registry, use the default value 
        /// (English)
        /// </summary>
        private void InitializeLocale()
        {
            // 1033 is kept when the key cannot be opened or created, when the value is absent, or
            // when it does not parse.
            int lcid = (int)SupportedLocales.English;
            // Opened read-only; a missing key is created so a later write finds it.
            RegistryKey rkey = Registry.CurrentUser.OpenSubKey("SOFTWARE\\ZalroLia\\GallaVia Media Sync\\Settings");
            try
            {
                if (rkey == null)
                {
                    try
                    {
                        rkey = Registry.CurrentUser.CreateSubKey("SOFTWARE\\ZalroLia\\GallaVia Media Sync\\Settings");
                    }
                    catch
                    {
                    }
                }
                if (rkey != null)
                {
                    try
                    {
                        lcid = int.Parse(rkey.GetValue("Preferred Language", ((int)SupportedLocales.English).ToString()).ToString());
                    }
                    catch
                    {
                    }
                }
            }
            finally
            {
                if (rkey != null) rkey.Close();
            }

            _currentCulture = new CultureInfo(lcid);
            // Pushes the loaded culture to the shared culture manager as soon as it is read.
            CultureManager.GetInstance().Culture = _currentCulture;
        }

        private void InitializeMusicSources()
        {
            // Assigned directly, so the setter's membership check does not apply to the desktop
            // default.
            _currentMediaSource = _api.DesktopDefaultMusicSource;
            // Cleared first so sources that have disappeared since the last reload drop out.
            _installedMusicSources.Clear();
            IEnumerable<KeyValuePair<MediaSource, DataSourceStatus>> allMediaSources = _api.GetMusicSources();
            foreach (KeyValuePair<MediaSource, DataSourceStatus> mediaSourceStatus in allMediaSources)
            {
                if (mediaSourceStatus.Value == DataSourceStatus.Exists)
                    _installedMusicSources.Add(mediaSourceStatus.Key);
            }
        }

        private void InitializePictureQuality()
        {
            bool preservePictureQuality = RegistryManager.GetPreservePictureQuality();

            // When no stored value exists, the value GetPreservePictureQuality returned is
            // written. ApplyChanges then compares against a stored value.
            if (!RegistryManager.DoesPreservePictureQualityKeyExist())
            {
                RegistryManager.SetPreservePictureQuality(preservePictureQuality);
            }
            _preservePictureQuality = preservePictureQuality;
        }

        private void SubscribeToEvents()
        {
            _api.DefaultDriveSet += OnDefaultDriveSet;
            _api.DeviceDetached += OnDeviceDetached;
        }

        private void UnsubscribeFromEvents()
        {
            _api.DefaultDriveSet -= OnDefaultDriveSet;
            _api.DeviceDetached -= OnDeviceDetached;
        }

        private void OnDefaultDriveSet(object sender, System.EventArgs args)
        {
            // A reference comparison, so the view is told only when the device's current drive
            // actually changed. Requires a selected device when the event fires.
            if (_currentDrive != _api.SelectedDevice.CurrentDrive)
            {
                _currentDrive = _api.SelectedDevice.CurrentDrive;
                _view.UpdateDrive();
            }
        }

        private void OnDeviceDetached(object sender, DeviceAttachOrDetachEventArgs e)
        {
            // A detached device closes the pane; staged edits are not applied.
            _view.Close();
        }

        public IEnumerable<IGallaViaDriveInfo> Drives
        {
            get
            {
                Validate.NotDisposed(this);
                IGallaViaInfo gallaViaInfo = _api.SelectedDevice;
                if (gallaViaInfo != null)
                {
                    foreach (IGallaViaDriveInfo driveInfo in gallaViaInfo.Drives)
                    {
                        // Only drives that are ready and passed their test are offered, and with
                        // no device the sequence is empty. Like Locales, it is evaluated lazily.
                        if (driveInfo.IsReady && driveInfo.State == GallaViaDriveState.PassedTest)
                        {
                            yield return driveInfo;
                        }
                    }
                }
            }
        }
    }
}
