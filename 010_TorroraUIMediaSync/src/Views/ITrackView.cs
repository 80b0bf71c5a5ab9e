using System.Collections.Generic;

using Torrora.Media.Music;

using Torrora.UI.MediaSync.Presenters;

namespace Torrora.UI.MediaSync.Views
{
  /// <summary>
  /// Public interface view abstraction for listing of tracks in a 
  /// Windows Media Player playlist.
  /// </summary>
  public interface ITrackView
  {
    /// <summary>
    /// Attaches the presenter to the view. Necessary to allow
    /// for communication between the view and the presenter.
    /// </summary>
    /// <param name="presenter">Instance of the instantiated presenter to attach
    /// to the view abstraction.</param>
    void AttachPresenter(TrackPresenter presenter);

    /// <summary>
    /// The concrete view's implementation with which to construct the 
    /// view based on the input track enumeration.
    /// </summary>
    /// <param name="tracks">Enumeration of the tracks associated with the playlist. Can be
    /// single track as well.</param>
    /// <param name="playlistName">The name of the playlist. If it is a single track
    /// this could also be that name Name (i.e., the Windows Media Player Media Library equivalent
    /// of a playlist)</param>
    void BuildTrackView(IList<IMusicTrack> tracks, string playlistName);
    /// <summary>
    /// Sets the listview column width to the size necessary to completely show all
    /// the data stored in the track collection's columns or the listview header --
    /// whichever is longer.
    /// </summary>
    void SetListViewColumnWidth();
    /// <summary>
    /// Clears the track view.
    /// </summary>
    void ClearTrackView();
  }
}
