using System;
using Torrora.Media.Music;
using Torrora.UI.MediaSync.Views;
using Torrora.Media;

namespace Torrora.UI.MediaSync.Presenters
{
    /// <summary>
    /// Use this to trigger a track view update.
    /// Playlist Change Delegate.
    /// </summary>
    /// <param name="playlist">Playlist.</param>
    public delegate void PlaylistChange(IMusicPlaylist playlist);

	/// <summary>
	/// Playlist Presenter.
	/// </summary>
	public interface IPlaylistViewPresenter : IPresenter, IDisposable
	{
		/// <summary>
		/// Occurs when any playlist is clicked
		/// </summary>
		event PlaylistChange PlaylistClicked;

        /// <summary>
        /// Playlist Selection Changed.
        /// </summary>
        /// <param name="playlist">Playlist.</param>
        /// <param name="isSelected">Playlist Selected.</param>
		void OnPlaylistSelectionChanged(IMusicPlaylist playlist, bool isSelected);

        /// <summary>
        /// Data Source Changed.
        /// </summary>
        /// <param name="source">Media Source.</param>
		void DataSourceChanged(MediaSource source);

        /// <summary>
        /// Update Selected Playlist.
        /// </summary>
        /// <param name="playlist">Playlist.</param>
		void UpdateSelectedPlaylist(IMusicPlaylist playlist);
	}
}
