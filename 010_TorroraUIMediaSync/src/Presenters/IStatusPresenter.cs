using System;

namespace Torrora.UI.MediaSync.Presenters
{
    /// <summary>
    /// Status Presenter.
    /// </summary>
    public interface IStatusPresenter : IPresenter, IDisposable
    {
        /// <summary>
        /// Update Status.
        /// </summary>
        /// <param name="message">Status Message.</param>
        void UpdateStatus(string message);
    }
}
