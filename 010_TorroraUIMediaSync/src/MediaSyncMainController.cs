/*
 * Owns the main form, its presenter, the shared music-sync API and the auto-updater, and ties
 * their lifetimes together. The constructor builds the form and wires it, with the API and the
 * updater, into a MainPresenter. The application context then sets Options, and optionally
 * ParentWindow, before calling Init. Init starts the presenter and shows the form either as a
 * modal dialog owned by the parent window or as a normal window. Closing the form raises
 * ControllerExit, and disposal releases the updater and the API.
 */
namespace Torrora.UI.MediaSync
{
    using System.ComponentModel;
    using System.Windows.Forms;

    using Torrora.Application.AutoUpdate;
    using Torrora.Application.Utilities;
    using Torrora.Media.Sync;
    using Torrora.UI.MediaSync.Presenters;
    using Torrora.UI.MediaSync.Views;

    /// <summary>
    /// The main app controller
    /// </summary>
    internal sealed class MediaSyncMainController : DisposableBase, IBaseController
    {
        #region Instance Fields

        private readonly MainPresenter _presenter;
        private readonly MainForm _view;

        private Program.MusicSyncAppExitCode _exitCode;
        private MusicSyncAppOptions _options;
        private Program.Win32Window _parentWindow;
        
        /// <summary>
        /// Becomes true once ParentWindow is set to any value; Init uses it to choose the modal
        /// path.
        /// </summary>
        private bool _parentWindowProvided;

        private readonly IBBMusicSyncAPI _api;
        private readonly AutoUpdater _autoUpdater;
        
        /// <summary>
        /// The Win32 error (ERROR_INVALID_WINDOW_HANDLE) that Init maps to ParentWindowDoesNotExist;
        /// every other Win32 error maps to ParentWindowCouldNotBeSet.
        /// </summary>
        private const int HandleDoesNotExistError = 1400;        

        /// <summary>
        /// Occurs when [controller exit]. Indicates to the app having no more Presenters/Views.
        /// </summary>
        public event ControllerExitEventHandler ControllerExit;
        #endregion

        #region Interface Properties

        public Program.Win32Window ParentWindow
        {
            get { return _parentWindow; }
            set
            {
                _parentWindow = value;
                _parentWindowProvided = true;
            }
        }

        public MusicSyncAppOptions Options
        {
            get { return _options; }
            set
            {
                this._options = value;
                // Forwarded so that the presenter sees the same options. The presenter is created
                // in the constructor, so this setter works at any time after construction.
                this._presenter.AppOptions = value;
            }
        }

        public Program.MusicSyncAppExitCode ExitCode
        {
            get { return _exitCode; }
        }

        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="MediaSyncMainController" /> class.
        /// </summary>
        public MediaSyncMainController()
        {
            this._view = new MainForm();
            this._view.FormClosed += OnFormClosed;

            // The API is a shared instance, and this controller disposes it in Dispose.
            _api = BBMusicSyncAPI.Instance;

            this._autoUpdater = new AutoUpdater();
            
            _presenter = new MainPresenter(_view, _api, _autoUpdater);
        }

        public void Init()
        {
            // The presenter is started and the layout direction is set before the form becomes
            // visible.
            this._presenter.Start();
            this._view.SetRightToLeft();

            if (_parentWindowProvided)
            {
                try
                {
                    // this calls Show internally
                    this._view.ShowDialog(_parentWindow);
                    // ShowDialog returns only when the dialog closes, so the updater and the API
                    // are released right after the user closes it.
                    Dispose(true);
                }
                catch (Win32Exception w32exc)
                {
                    // A successful dialog leaves the exit code unchanged; a failure to show the
                    // dialog against the parent sets one of two codes, chosen by the error code.
                    if (w32exc.NativeErrorCode == HandleDoesNotExistError)
                    {
                        this._exitCode = Program.MusicSyncAppExitCode.ParentWindowDoesNotExist;
                    }
                    else
                    {
                        this._exitCode = Program.MusicSyncAppExitCode.ParentWindowCouldNotBeSet;
                    }
                }
            }
            else
            {
                // Show returns at once; the form then lives on the application context's message
                // loop until it is closed.
                this._view.Show();
            }
        }

        /// <summary>
        /// Gets the main presenter.
        /// </summary>
        /// <value>The main presenter.</value>
        public IMainPresenter MainPresenter
        {
            get { return this._presenter; }
        }

        #region Event Handlers

        private void OnFormClosed(object sender, FormClosedEventArgs e)
        {
            // The arguments carry the default exit code; the application context uses the event
            // only to end its message loop.
            this.OnControllerExit(new ControllerExitEventHandlerArgs());
        }

        private void OnControllerExit(ControllerExitEventHandlerArgs args)
        {
            if (this.ControllerExit != null)
                ControllerExit(this, args);
        }

        #endregion

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources
        /// </summary>
        /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Releases the updater and the shared API before the base class finishes disposal.
                if (this._autoUpdater != null)
                    this._autoUpdater.Dispose();

                if (this._api != null)
                    this._api.Dispose();
            }

            base.Dispose(disposing);
        }
    }
}
