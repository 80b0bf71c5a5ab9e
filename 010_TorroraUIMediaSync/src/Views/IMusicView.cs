/*
 * Music tab contract: it exposes the playlist and track panes, attaches a music presenter, and
 * raises AutofillSelectionChanged for the autofill box, whose state Autofill reads and writes.
 * Album art import visibility, sync enabling and the autofill box's visibility are write-only
 * switches.
 */
using Torrora.Media.Music;
using Torrora.UI.MediaSync.Presenters;
using Torrora.UI.MediaSync.Utilities;

namespace Torrora.UI.MediaSync.Views
{
    /// <summary>
    /// Music View.
    /// </summary>
    public interface IMusicView
    {
        /// <summary>
        /// Autofill Selection Changed.
        /// </summary>
        event AutofillSelectionChanged AutofillSelectionChanged;

        /// <summary>
        /// Playlist Pane.
        /// </summary>
        IPlaylistView PlaylistPane
        {
            // Pane getters return the child views for playlists and tracks.
            get;
        }

        /// <summary>
        /// Track Pane.
        /// </summary>
        ITrackView TrackPane
        {
            get;
        }

        /// <summary>
        /// Attach Presenter.
        /// </summary>
        /// <param name="musicPresenter">Music Presenter.</param>
        void AttachPresenter(IMusicPresenter musicPresenter);

        /// <summary>
        /// Autofill playlist.
        /// </summary>
        bool Autofill
        {
            // Readable and writable in addition to the change event.
            get;
            set;
        }

        /// <summary>
        /// Import Album Art Visible.
        /// </summary>
        bool ImportAlbumArtVisible
        {
            set;
        }

        /// <summary>
        /// Sync Enabled.
        /// </summary>
        bool SyncEnabled
        {
            set;
        }

        /// <summary>
        /// Autofill Check Box Visible.
        /// </summary>
        bool AutofillCheckboxVisible
        {
            set;
        }
    }
}
