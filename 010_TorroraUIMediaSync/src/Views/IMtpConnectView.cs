using Torrora.UI.MediaSync.Presenters;

namespace Torrora.UI.MediaSync.Views
{
    /// <summary>
    /// MTP Connect View.
    /// </summary>
    public interface IMtpConnectView
    {
        /// <summary>
        /// Attach Presenter.
        /// </summary>
        /// <param name="presenter">MtpConnect Presenter.</param>
        void AttachPresenter(IMtpConnectPresenter presenter);
    }
}
