using System;

namespace Torrora.UI.MediaSync.Presenters
{
    /// <summary>
    /// Presenter Interface.
    /// </summary>
    public interface IPresenter : IDisposable
    {
        /// <summary>
        /// Start View.
        /// </summary>
        void Start();
    }
}
