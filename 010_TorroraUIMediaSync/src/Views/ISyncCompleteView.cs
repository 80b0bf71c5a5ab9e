using Torrora.UI.MediaSync.Presenters;

namespace Torrora.UI.MediaSync.Views
{
    /// <summary>
    /// SyncComplete view.
    /// </summary>
    public interface ISyncCompleteView
    {
        /// <summary>
        /// Attach Presenter.
        /// </summary>
        /// <param name="presenter">SyncComplete Presenter.</param>
        void AttachPresenter(ISyncCompletePresenter presenter);
    }
}
