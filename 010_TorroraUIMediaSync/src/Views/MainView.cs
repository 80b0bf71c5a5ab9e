/*
 * Names the main data view's picture and music panes, and the options dialog's two modes.
 */
namespace Torrora.UI.MediaSync.Views
{
  /// <summary>
  /// The data view's two panes.
  /// </summary>
  public enum MainViewPanes
  {
    /// <summary>
    /// Picture has value zero, so an unassigned MainViewPanes reads as Picture.
    /// </summary>
    Picture,
    Music
  }

  /// <summary>
  /// The two modes of the options view - the welcome wizard dialog, or the options dialog
  /// </summary>
  public enum OptionsMode
  {
    Options,
    Welcome
  }
}
