/*
 * Retry pane contract: a retry presenter attaches, and the failure text is write-only, set from
 * outside and never read back.
 */
using Torrora.UI.MediaSync.Presenters;

namespace Torrora.UI.MediaSync.Views
{
    /// <summary>
    /// Retry View.
    /// </summary>
    public interface IRetryView
    {
        /// <summary>
        /// Attach Presenter.
        /// </summary>
        /// <param name="presenter">Retry Presenter.</param>
        void AttachPresenter(IRetryPresenter presenter);

        /// <summary>
        /// Failure Message.
        /// </summary>
        string FailureMessage
        {
            set;
        }
    }
}
