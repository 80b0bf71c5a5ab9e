using System;

namespace Torrora.UI.MediaSync.Presenters
{
    /// <summary>
    /// Sync Complete Presenter.
    /// </summary>
    public interface ISyncCompletePresenter : IPresenter, IDisposable
    {
        /// <summary>
        /// Execute Action.
        /// </summary>
        void ExecuteAction();

        /// <summary>
        /// Execute Second Action.
        /// </summary>
        void ExecuteSecondAction();
    }
}
