/*
 * Shows a playlist's tracks in a track view, fetching them from the music service that the API
 * provides. Device-detach and service-refresh events are subscribed in the constructor and dropped
 * on dispose. A detach clears the view, and a refresh rebuilds it from the stored playlist.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;
using Torrora.Application.Utilities;
using Torrora.Media;
using Torrora.Media.Device;
using Torrora.Media.Music;
using Torrora.Media.Sync;
using Torrora.UI.MediaSync.Views;

namespace Torrora.UI.MediaSync.Presenters
{
	[SuppressMessage("Microsoft.Design", "CA1001", Justification = "Base class is disposable.")]
	public class TrackPresenter : DisposableBase, ITrackPresenter
	{
		readonly IBBMusicSyncAPI _api;
		readonly IMusicService _service;
		readonly ITrackView _view;
		/// <summary>
		/// Playlist rebuilt when a refresh arrives; a detach resets it to null.
		/// </summary>
		IMusicPlaylist _playlist;

		public TrackPresenter(ITrackView view, IBBMusicSyncAPI api)
		{
			_view = view;
			_api = api;
			_service = api.GetService<IMusicService>();
			_playlist = null;
			SubscribeToEvents();
		}

		#region IPresenter Members

		public void Start()
		{
			_view.AttachPresenter(this);
		}

		#endregion

		public void RenderTrackView(IMusicPlaylist playlist)
		{
			// A null playlist clears the view instead of building it; either way the playlist is
			// kept for later refreshes.
			_playlist = playlist;
			if (playlist != null)
			{
				_view.BuildTrackView(_service.GetTracks(playlist), playlist.Name);
			}
			else
			{
				_view.ClearTrackView();
			}
		}

		void SubscribeToEvents()
		{
			_api.DeviceDetached += OnDeviceDetached;
			_service.RefreshComplete += OnViewUpdateRequired; ;
		}

		void OnDeviceDetached(object sender, DeviceAttachOrDetachEventArgs e)
		{
			_playlist = null;
			_view.ClearTrackView();
		}

		void UnsubscribeFromEvents()
		{
			_api.DeviceDetached -= OnDeviceDetached;
			_service.RefreshComplete -= OnViewUpdateRequired;
		}

		void OnViewUpdateRequired(object sender, DeviceAttachOrDetachEventArgs e)
		{
			RefreshTrackView();
		}

		void OnViewUpdateRequired(object sender, EventArgs e)
		{
			RefreshTrackView();
		}

		void RefreshTrackView()
		{
			// With no stored playlist a refresh does nothing, so after a detach the view stays
			// empty.
			if (_playlist != null)
			{
				_view.BuildTrackView(_service.GetTracks(_playlist), _playlist.Name);
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				UnsubscribeFromEvents();
			}
		}
	}
}
