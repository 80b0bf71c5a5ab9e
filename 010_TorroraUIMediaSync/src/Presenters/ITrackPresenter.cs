using System;
using Torrora.Media.Music;
using Torrora.UI.MediaSync.Views;

namespace Torrora.UI.MediaSync.Presenters
{
	/// <summary>
	/// Interface for the track presenter
	/// </summary>
	public interface ITrackPresenter : IPresenter, IDisposable
	{
        /// <summary>
        /// Render Track View.
        /// </summary>
        /// <param name="playlist">Playlist.</param>
        void RenderTrackView(IMusicPlaylist playlist);
	}
}
