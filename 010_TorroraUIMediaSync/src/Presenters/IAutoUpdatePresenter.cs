using System;

namespace Torrora.UI.MediaSync.Presenters
{
    /// <summary>
    /// A presenter for the Auto Update view
    /// </summary>
    public interface IAutoUpdatePresenter : IPresenter, IDisposable
    {
        /// <summary>
        /// Check for any software udpates
        /// </summary>
        void CheckForUpdates();

        /// <summary>
        /// Download application update.
        /// </summary>
        void Update();

        /// <summary>
        /// Cancel Update
        /// </summary>
        void Cancel();
    }
}
