/*
 * Playlist pane contract. It is filled with all playlists, the selected ones and those compatible
 * with the device, and with the music sources paired with a DataSourceStatus plus the current
 * source. Single playlists can then be added, updated with a supported flag, or removed without a
 * full refill. Loading state takes a message through MusicSourceLoading, and wait animation, wait
 * cursor and hidden controls are toggled through separate members; the source combo can also be
 * given focus.
 */
using Torrora.UI.MediaSync.Presenters;
using System.Collections.Generic;
using Torrora.Media.Music;
using Torrora.Media;
using System;

namespace Torrora.UI.MediaSync.Views
{
    /// <summary>
    /// Playlist View.
    /// </summary>
    public interface IPlaylistView
    {
        /// <summary>
        /// Attach Presenter.
        /// </summary>
        /// <param name="viewPresenter">Playlist View Presenter.</param>
        void AttachPresenter(IPlaylistViewPresenter viewPresenter);

        /// <summary>
        /// Update Playlists.
        /// </summary>
        /// <param name="playlists">List of playlists.</param>
        /// <param name="selectedPlaylists">List of selected playlists.</param>
        /// <param name="compatiblePlaylists">Music library playlists that are compatible with the current device.</param>
        void UpdatePlaylists(IList<IMusicPlaylist> playlists, IList<IMusicPlaylist> selectedPlaylists, IList<IMusicPlaylist> compatiblePlaylists);

        /// <summary>
        /// Update Data Sources.
        /// </summary>
        /// <param name="dataSources">List of media sources.</param>
        /// <param name="currentSource">Current source.</param>
        void UpdateDataSources(IEnumerable<KeyValuePair<MediaSource, DataSourceStatus>> dataSources, MediaSource currentSource);

        /// <summary>
        /// Wait Cursor.
        /// </summary>
        bool WaitCursor
        {
            // Write-only, unlike WaitAnimationVisible, which can also be read.
            set;
        }

        /// <summary>
        /// Set Data Source.
        /// </summary>
        /// <param name="source">Media Source.</param>
        void SetDataSource(MediaSource source);

        /// <summary>
        /// Clear Playlists.
        /// </summary>
        void ClearPlaylists();

        /// <summary>
        /// Music Source Loading.
        /// </summary>
        /// <param name="message">Message.</param>
        void MusicSourceLoading(String message);

        /// <summary>
        /// Music Source Loaded.
        /// </summary>
        void MusicSourceLoaded();

        /// <summary>
        /// Sets the playlist source combo to have focus.
        /// </summary>
        void SetPlaylistSourceToHaveFocus();

        /// <summary>
        /// Music Sources Enabled
        /// </summary>
        bool MusicSourcesEnabled
        {
            // Write-only switch for source selection; HidePlaylistControls also takes a flag to
            // disable source selection.
            set;
        }

        /// <summary>
        /// Wait Animation Visible.
        /// </summary>
        bool WaitAnimationVisible
        {
            // Readable, so a caller can check whether the animation is already showing before
            // changing it.
            get;
            set;
        }

        /// <summary>
        /// Playlists Visible.
        /// </summary>
        bool PlaylistsVisible
        {
            // Getter only; ShowMusicControls and HidePlaylistControls are the members here that
            // act on the playlist controls.
            get;
        }

        /// <summary>
        /// Enable Music Controls.
        /// </summary>
        void ShowMusicControls();

        /// <summary>
        /// Hide Play List Controls
        /// </summary>
        /// <param name="message">Message.</param>
        /// <param name="disableSourceSelection">If disable source selection.</param>
        void HidePlaylistControls(string message, bool disableSourceSelection);

        /// <summary>
        /// Update Play List.
        /// </summary>
        /// <param name="playlist">Play List.</param>
        /// <param name="supported">If supported.</param>
        void UpdatePlaylist(IMusicPlaylist playlist, bool supported);

        /// <summary>
        /// Add Play List.
        /// </summary>
        /// <param name="playlist">Play List.</param>
        /// <param name="supported">If supported.</param>
        void AddPlaylist(IMusicPlaylist playlist, bool supported);

        /// <summary>
        /// Remove Play List.
        /// </summary>
        /// <param name="playlist">Play List.</param>
        void RemovePlaylist(IMusicPlaylist playlist);
    }
}
