using System;

namespace Torrora.UI.MediaSync.Presenters
{
    /// <summary>
    /// Device Presenter.
    /// </summary>
    public interface IDevicePresenter : IPresenter, IDisposable
    {
    }
}
