using System;

namespace Torrora.UI.MediaSync.Presenters
{
    /// <summary>
    /// Delete Progress Presenter.
    /// </summary>
    public interface IDeleteProgressPresenter : IPresenter, IDisposable
    {
        /// <summary>
        ///  Perform Delete.
        /// </summary>
        void PerformDelete();
    }
}
