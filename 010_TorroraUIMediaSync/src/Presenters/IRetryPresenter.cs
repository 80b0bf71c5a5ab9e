using System;

namespace Torrora.UI.MediaSync.Presenters
{
    /// <summary>
    /// Retry Presenter.
    /// </summary>
    public interface IRetryPresenter : IPresenter, IDisposable
    {
        /// <summary>
        /// Reconnect.
        /// </summary>
        void Reconnect();
    }
}
