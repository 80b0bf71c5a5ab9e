using System;

namespace Torrora.UI.MediaSync.Presenters
{
    /// <summary>
    /// Base Option Presenter Interface.
    /// </summary>
    public interface IBaseOptionPresenter : IDisposable
    {
        /// <summary>
        /// Apply Changes.
        /// </summary>
        void ApplyChanges();

        /// <summary>
        /// Cancel Changes.
        /// </summary>
        void CancelChanges();
    }
}
