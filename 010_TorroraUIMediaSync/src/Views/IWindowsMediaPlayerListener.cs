using Torrora.Media.Source;

using Torrora.UI.MediaSync.Presenters;

namespace Torrora.UI.MediaSync.Views
{
  /// <summary>
  /// Interface contract for a type looking to subscribe to musical playlist updates.
  /// </summary>
  public interface IWindowsMediaPlayerListener
  {
    /// <summary>
    /// Attaches the specified Windows Media Player listener presenter.
    /// </summary>
    /// <param name="presenter">The Windows Media Player listener presenter.</param>
    void AttachPresenter(IWindowsMediaPlayerListenerPresenter presenter);
    /// <summary>
    /// Starts the listening for an monitor update
    /// </summary>
    /// <param name="applicationMonitorEventArgs">The <see cref="ApplicationMonitorEventArgs"/> instance containing the event data.</param>
    void StartMediaPlayerUpdates(ApplicationMonitorEventArgs applicationMonitorEventArgs);
    /// <summary>
    /// Stops the listening for an monitor update
    /// </summary>
    void StopMediaPlayerUpdates();
  }
}
