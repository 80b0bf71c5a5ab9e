/*
 * Status pane contract: a status presenter attaches, UpdateStatus takes the status text, and
 * HelpVisible is a write-only flag.
 */
using Torrora.UI.MediaSync.Presenters;

namespace Torrora.UI.MediaSync.Views
{
    /// <summary>
    /// Status View.
    /// </summary>
    public interface IStatusView
    {
        /// <summary>
        ///  Attach Presenter.
        /// </summary>
        /// <param name="presenter">Status Presenter.</param>
        void AttachPresenter(IStatusPresenter presenter);

        /// <summary>
        /// Update Status.
        /// </summary>
        /// <param name="statusText">Status.</param>
        void UpdateStatus(string statusText);

        /// <summary>
        /// Help Visible.
        /// </summary>
        bool HelpVisible
        {
            set;
        }
    }
}
