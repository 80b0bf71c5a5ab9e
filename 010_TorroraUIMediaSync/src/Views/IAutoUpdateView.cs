/*
 * Lists the states the update screen can show, from searching and no-update results through
 * available and downloading to signature or download failure and upgrade, and defines the view
 * that renders them. State is read-write, SetProgress takes a percentage, and Close dismisses the
 * view; the attached presenter is exposed read-only.
 */
using System;
using Torrora.UI.MediaSync.Presenters;

namespace Torrora.UI.MediaSync.Views
{
    /// <summary>
    /// AutoUpdate State
    /// </summary>
    public enum AutoUpdateState
    {
        /// <summary>
        /// UI notification for Updates Available - Application
        /// </summary>
        UpdatesAvailable,
        /// <summary>
        /// UI notification SearchForUpdates
        /// </summary>
        SearchForUpdates,
        /// <summary>
        /// No Updates Available - Application
        /// </summary>
        NoUpdatesAvailable,
        /// <summary>
        /// UI notification for Updates Available - Downloadable
        /// </summary>
        DownloadAvailable,
        /// <summary>
        /// UI notification for Updates Available - Downloading
        /// </summary>
        DownloadUpdates,
        /// <summary>
        /// UI notification for Download Signature Failure
        /// </summary>
        DownloadSignatureFailure,
        /// <summary>
        /// UI notification for Download Failure
        /// </summary>
        DownloadFailed,
        /// <summary>
        /// UI notification for Application Upgrade
        /// </summary>
        ApplicationUpgrade,
    }

    /// <summary>
    /// Auto Update View.
    /// </summary>
    public interface IAutoUpdateView
    {
        /// <summary>
        /// Update State.
        /// </summary>
        AutoUpdateState State
        {
            // AutoUpdateState values have no explicit numbers, so they count from zero in
            // declaration order, and inserting a member shifts every later integer value.
            get;
            set;
        }

        /// <summary>
        ///  Update Progress.
        /// </summary>
        /// <param name="progressPercentage">Percentage of Progress Bar to be filled.</param>
        void SetProgress(int progressPercentage);

        /// <summary>
        /// AutoUpdate Presenter Attached to AutoUpdate View.
        /// </summary>
        IAutoUpdatePresenter Presenter
        {
            // Getter only; this view declares neither a setter nor an AttachPresenter method.
            get;
        }


        /// <summary>
        /// Close View
        /// </summary>
        void Close();
    }
}
