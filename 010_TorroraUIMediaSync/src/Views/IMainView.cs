/*
 * Declares AutofillSelectionChanged, the callback type IMusicView raises with the new autofill
 * state, and the main window contract. The window hands out its sub-panes (photo, music, global
 * status, settings dialog, media player listener, tab control), takes the concrete MainPresenter,
 * and offers the dialogs a presenter needs: messages, notifications, a do-not-remind prompt, an
 * action-complete dialog with two ThreadStart actions, the welcome screen, help and a .NET
 * warning. Sync errors come back as a ThreadStart built from a SyncResult instead of being shown
 * directly.
 */
using System;
using Torrora.Media.Music;
using Torrora.UI.Components;
using System.Drawing;
using Torrora.Media.Sync;
using Torrora.Media.Source;
using Torrora.Media.Pictures;
using Torrora.Application.AutoUpdate;
using Torrora.UI.MediaSync.Presenters;
using System.Windows.Forms;
using System.Threading;
using Torrora.Media.Sync.Exceptions;

namespace Torrora.UI.MediaSync.Views
{
    /// <summary>
    /// Autofill checkbox selection changed delegate.
    /// </summary>
    /// <param name="isAutofillSelected">bool</param>
    public delegate void AutofillSelectionChanged(bool isAutofillSelected);

    /// <summary>
    /// Main View.
    /// </summary>
    public interface IMainView
    {
        /// <summary>
        ///  Attach Presenter.
        /// </summary>
        /// <param name="presenter">Main Presenter.</param>
        void AttachPresenter(MainPresenter presenter);

        /// <summary>
        /// Picture Pane.
        /// </summary>
        IPictureView PhotoPane
        {
            // Named PhotoPane and typed IPictureView; IMainPresenter names the matching presenter
            // PictureSyncPresenter.
            get;
        }


        /// <summary>
        /// Music Pane.
        /// </summary>
        IMusicView MusicPane
        {
            // The music pane in turn exposes the playlist and track panes beneath it.
            get;
        }

        /// <summary>
        /// Global Status Pane.
        /// </summary>
        IGlobalStatusView GlobalStatusPane
        {
            // Typed IGlobalStatusView, which exposes the individual status panes.
            get;
        }

        /// <summary>
        /// Windows Media Player Listener.
        /// </summary>
        IWindowsMediaPlayerListener WindowsMediaPlayerListener
        {
            // Typed IWindowsMediaPlayerListener, the interface that WindowsMediaPlayerListener
            // implements.
            get;
        }

        /// <summary>
        /// Tab Control.
        /// </summary>
        CustomTabControl TabControl
        {
            // Exposes the concrete CustomTabControl rather than an interface, so callers depend on
            // that control type itself.
            get;
        }

        /// <summary>
        /// Enable Sync Controls.
        /// </summary>
        bool EnableSyncControls
        {
            // EnableSyncControls and OverlaySyncControls are separate read-write flags, so
            // enabling and overlaying are set independently.
            get;
            set;
        }

        /// <summary>
        /// Overlay Sync Controls.
        /// </summary>
        bool OverlaySyncControls
        {
            // Read-write like EnableSyncControls, so callers can read the current state back.
            get;
            set;
        }

        /// <summary>
        /// Friendly Name.
        /// </summary>
        String FriendlyName
        {
            // Write-only, like OverlayImage and OverlayImageOffset: values are pushed in and never
            // read back through this interface.
            set;
        }

        /// <summary>
        /// Selected Pane.
        /// </summary>
        MainViewPanes SelectedPane
        {
            // Getter only; panes change through ShowPane, and this reports which one is selected.
            get;
        }

        /// <summary>
        /// Overlay Image.
        /// </summary>
        Image OverlayImage
        {
            set;
        }

        /// <summary>
        /// Overlay Image Offset.
        /// </summary>
        Size OverlayImageOffset
        {
            // A System.Drawing Size used as the offset for OverlayImage.
            set;
        }

        /// <summary>
        /// Options Dialog.
        /// </summary>
        IOptionsView SettingsDialog
        {
            // Named SettingsDialog but typed IOptionsView, the same type
            // IMainPresenter.InitializeFirstLaunchPresenter takes.
            get;
        }

        /// <summary>
        /// Start Loading Animation.
        /// </summary>
        void StartAnimation();

        /// <summary>
        /// Stop Loading Animation.
        /// </summary>
        void StopAnimation();

        /// <summary>
        /// Show Pane.
        /// </summary>
        /// <param name="pane">Pane.</param>
        void ShowPane(MainViewPanes pane);

        /// <summary>
        /// Show Update.
        /// </summary>
        void ShowUpdate();

        /// <summary>
        /// Show Welcome Screen.
        /// </summary>
        void ShowWelcomeScreen(IBBMusicSyncAPI api, AutoUpdater autoUpdater);

        /// <summary>
        ///  Show Notification.
        /// </summary>
        /// <param name="notificationIcon">Notification Icon.</param>
        /// <param name="message">Notification Message.</param>
        /// <param name="linkHandler">Link Handler.</param>
        void ShowNotification(Image notificationIcon, string message, EventHandler linkHandler);

        /// <summary>
        /// Get Sync Error Dialog Handler.
        /// </summary>
        /// <param name="result">Sync Result.</param>
        /// <returns></returns>
        ThreadStart GetSyncErrorDialogHandler(SyncResult result);

        /// <summary>
        /// Show Message.
        /// </summary>
        /// <param name="message">Message.</param>
        /// <param name="buttons">Message Box Buttons.</param>
        /// <param name="icon">Message Box Icon.</param>
        /// <returns></returns>
        DialogResult ShowMessage(string message, MessageBoxButtons buttons, MessageBoxIcon icon);

        /// <summary>
        /// Show Do Not Remind Message.
        /// </summary>
        /// <param name="dialogTitle">Dialog Title.</param>
        /// <param name="message">Message.</param>
        /// <returns></returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1004:GenericMethodsShouldProvideTypeParameter")]
        bool ShowDoNotRemindMessage(string dialogTitle, string message);

        /// <summary>
        /// Show Action Complete status.
        /// </summary>
        /// <param name="dialogTitle">Dialog Title.</param>
        /// <param name="titleMessage">Title Message.</param>
        /// <param name="detailsMessage">Details Message.</param>
        /// <param name="actionMessage">Action Message.</param>
        /// <param name="secondActionMessage">Second Action Message.</param>
        /// <param name="action">Action Handler.</param>
        /// <param name="secondAction">Second Action Handler.</param>
        void ShowActionComplete(string dialogTitle, string titleMessage, string detailsMessage, string actionMessage, string secondActionMessage, ThreadStart action, ThreadStart secondAction);

        /// <summary>
        /// Show Help.
        /// </summary>
        void DisplayHelp();

        /// <summary>
        /// Show .Net Version Warning.
        /// </summary>
        /// <param name="action">Action.</param>
		void ShowDotNetWarning(ThreadStart action);
    }
}
