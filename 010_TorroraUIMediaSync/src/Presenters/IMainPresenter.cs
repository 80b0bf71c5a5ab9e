/*
 * Top-level presenter contract. It loads the app, switches the main panes, and exposes the main
 * view along with the music, global status and picture presenters and the AutoUpdater. It also
 * answers whether a device is attached, shows help, refreshes options, sets up the first-launch
 * experience on a supplied options view, and can unsubscribe itself from auto-update events.
 */
using System;
using Torrora.UI.MediaSync.Views;
using Torrora.Application.AutoUpdate;

namespace Torrora.UI.MediaSync.Presenters
{
    /// <summary>
    /// Main Presenter.
    /// </summary>
    public interface IMainPresenter : IPresenter, IDisposable
    {
        /// <summary>
        /// Load application.
        /// </summary>
        void LoadApp();

        /// <summary>
        /// Switch Pane.
        /// </summary>
        /// <param name="newPane">MainView Pane.</param>
        void SwitchPane(MainViewPanes newPane);

        /// <summary>
        /// MainView View.
        /// </summary>
        IMainView View
        {
            // Getter only; the IMainView it returns also exposes the panes that the child
            // presenters drive.
            get;
        }

        /// <summary>
        /// Music Presenter.
        /// </summary>
        IMusicPresenter MusicPresenter
        {
            get;
        }

        /// <summary>
        /// Global Status Presenter.
        /// </summary>
        IGlobalStatusPresenter GlobalStatusPresenter
        {
            get;
        }

        /// <summary>
        /// Picture Presenter.
        /// </summary>
        IPicturePresenter PictureSyncPresenter
        {
            // Named PictureSyncPresenter but typed IPicturePresenter; the matching pane on
            // IMainView is called PhotoPane.
            get;
        }

        /// <summary>
        /// Auto Updater.
        /// </summary>
        AutoUpdater AutoUpdater
        {
            get;
        }

        /// <summary>
        /// Check is Device Attached.
        /// </summary>
        /// <returns></returns>
        bool IsDeviceAttached();

        /// <summary>
        /// Unsubscribes from autoupdate events.
        /// </summary>
        void UnsubscribeFromAutoUpdateEvents();

        /// <summary>
        /// Initializes the first launch experience.
        /// </summary>
        /// <param name="view">The options view to initialize</param>
        void InitializeFirstLaunchPresenter(IOptionsView view);

        /// <summary>
        /// Display Help.
        /// </summary>
        void ShowHelp();

        /// <summary>
        /// Refresh Options.
        /// </summary>
        void RefreshOptions();
    }
}
