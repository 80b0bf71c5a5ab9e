using System;
using Torrora.UI.MediaSync.Views;

namespace Torrora.UI.MediaSync.Presenters
{
    /// <summary>
    /// Music Presenter.
    /// </summary>
    public interface IMusicPresenter : IPresenter, IDisposable
    {
        /// <summary>
        /// Start Sync.
        /// </summary>
        void StartSync();

        /// <summary>
        /// Import Album Art.
        /// </summary>
        void ImportAlbumArt();
    }
}
