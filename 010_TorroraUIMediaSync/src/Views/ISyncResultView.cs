/*
 * View for reporting picture download or import results. It attaches the same
 * ISyncCompletePresenter type as ISyncCompleteView, and its message and details-link visibility
 * are write-only.
 */
using Torrora.UI.MediaSync.Presenters;
using Torrora.Media.Sync.Image;

namespace Torrora.UI.MediaSync.Views
{
    /// <summary>
    /// Sync Result view to display images download/import result.
    /// </summary>
    public interface ISyncResultView
    {
        /// <summary>
        /// Attach Presenter.
        /// </summary>
        /// <param name="presenter">SyncComplete Presenter.</param>
        void AttachPresenter(ISyncCompletePresenter presenter);

        /// <summary>
        /// Message.
        /// </summary>
        string Message
        {
            set;
        }

        /// <summary>
        /// DetailsLink Visible.
        /// </summary>
        bool DetailsLinkVisible
        {
            set;
        }
    }
}
