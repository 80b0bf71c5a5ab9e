using System;

namespace Torrora.UI.MediaSync.Presenters
{
    /// <summary>
    /// Windows Media Player Listener Presenter.
    /// </summary>
    public interface IWindowsMediaPlayerListenerPresenter : IPresenter, IDisposable
    {
    }
}
