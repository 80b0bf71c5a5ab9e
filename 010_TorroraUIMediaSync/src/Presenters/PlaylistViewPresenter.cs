/*
 * Connects the playlist list view to the music service. It forwards checkbox toggles as add or
 * remove calls for sync and relays the clicked playlist through PlaylistClicked. Switching sources
 * is a round trip: DataSourceChanged asks the service for a source, the service raises
 * MusicDataSourceChanging, which records the request, and a matching RefreshComplete then fills
 * the view. Selection-change notifications from the service are turned off whenever a source
 * starts loading, and ShowActiveMusicSource turns them back on. Start must run before any of the
 * service events are handled.
 */
using Torrora.Application.Utilities;
using Torrora.Media;
using Torrora.Media.Music;
using Torrora.Media.Sync;
using Torrora.Media.Sync.SyncProviders;
using Torrora.UI.MediaSync.Resources;
using Torrora.UI.MediaSync.Views;
using System;
namespace Torrora.UI.MediaSync.Presenters
{
	public sealed class PlaylistViewPresenter : DisposableBase, IPlaylistViewPresenter, IPresenter, IDisposable
	{
		private readonly IBBMusicSyncAPI _api;
		private readonly IMusicService _service;
		private readonly IPlaylistView _view;
		/// <summary>
		/// Starts as Unknown. Only a refresh for this source updates the view. Example: if the user
		/// picks iTunes and then WMP, an iTunes refresh that arrives after the WMP change is
		/// ignored.
		/// </summary>
		private MediaSource _latestMusicSourceRequested;
		/// <summary>
		/// Raised with null whenever the list is cleared, so listeners must handle a null playlist.
		/// </summary>
		public event PlaylistChange PlaylistClicked;
		public PlaylistViewPresenter(IPlaylistView view, IBBMusicSyncAPI api)
		{
			this._api = api;
			this._view = view;
			this._service = this._api.GetService<IMusicService>();
			this._latestMusicSourceRequested = MediaSource.Unknown;
		}
		public void Start()
		{
			this._view.AttachPresenter(this);
			this.SubscribeToEvents();
		}
		public void UpdateSelectedPlaylist(IMusicPlaylist playlist)
		{
			// The handler is copied into a local so a listener removed between the null check and
			// the call cannot cause a NullReferenceException.
			PlaylistChange handler = this.PlaylistClicked;
			if (handler != null)
			{
				handler(playlist);
			}
		}
		/// <summary>
		/// Service selection notifications are switched off around the add or remove and switched
		/// back on afterwards, whichever branch runs.
		/// </summary>
		public void OnPlaylistSelectionChanged(IMusicPlaylist playlist, bool isSelected)
		{
			this._service.DisableSelectionChanges();
			if (isSelected)
			{
				this._service.AddPlaylistForSync(playlist);
			}
			else
			{
				this._service.RemovePlaylistForSync(playlist);
			}
			this._service.EnableSelectionChanges();
		}
		/// <summary>
		/// Selection notifications turned off here come back on only in ShowActiveMusicSource. That
		/// runs after a matching RefreshComplete or an unsupported-source report with OK status,
		/// not after a load failure.
		/// </summary>
		public void DataSourceChanged(MediaSource source)
		{
			this._view.ClearPlaylists();
			this.UpdateSelectedPlaylist(null);
			this._view.WaitCursor = true;
			this._view.WaitAnimationVisible = true;
			this._service.DisableSelectionChanges();
			this._service.RequestMusicSource(source);
		}
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				this.UnsubscribeFromEvents();
			}
		}
		private void SubscribeToEvents()
		{
			this._service.StartupInitiated += new EventHandler(this.OnServiceStartupInitiated);
			this._service.MusicDataSourceChanging += new EventHandler<MediaSourceEventArgs>(this.OnMusicSourceChanging);
			this._service.SubscribeToSelectionChanges(new EventHandler(this.OnSelectionChanged));
			this._service.MusicSourceUnsupported += new EventHandler<MusicSourceStatusEventArgs>(this.MusicSourceUnsupported);
			this._service.MediaDeleteCompleted += new EventHandler(this.OnMediaDeleteComplete);
			this._service.RefreshComplete += new EventHandler<MediaSourceEventArgs>(this.OnServiceRefreshComplete);
			this._api.DataSourceLoadFailed += new EventHandler<MediaSourceEventArgs>(this.OnDataSourceLoadFailed);
		}
		private void UnsubscribeFromEvents()
		{
			this._service.StartupInitiated -= new EventHandler(this.OnServiceStartupInitiated);
			this._service.MusicDataSourceChanging -= new EventHandler<MediaSourceEventArgs>(this.OnMusicSourceChanging);
			this._service.UnSubscribeFromSelectionChanges(new EventHandler(this.OnSelectionChanged));
			this._service.MusicSourceUnsupported -= new EventHandler<MusicSourceStatusEventArgs>(this.MusicSourceUnsupported);
			this._service.MediaDeleteCompleted -= new EventHandler(this.OnMediaDeleteComplete);
			this._service.RefreshComplete -= new EventHandler<MediaSourceEventArgs>(this.OnServiceRefreshComplete);
			this._api.DataSourceLoadFailed -= new EventHandler<MediaSourceEventArgs>(this.OnDataSourceLoadFailed);
		}
		/// <summary>
		/// Only iTunes and WMP load failures hide the playlist controls, and source selection stays
		/// enabled.
		/// </summary>
		private void OnDataSourceLoadFailed(object sender, MediaSourceEventArgs eventArgs)
		{
			this._view.WaitCursor = false;
			this._view.WaitAnimationVisible = false;
			if (eventArgs.MediaSource == MediaSource.ITunes || eventArgs.MediaSource == MediaSource.WMP)
			{
				this.HideMusicControls(Language.LibraryLoadFailed, false);
			}
		}
		/// <summary>
		/// OK status simply shows the active source. WrongVersion picks the iTunes or WMP version
		/// message. Any other status picks "not installed" with the source name, or, for Unknown,
		/// the install-sources message with source selection disabled. Example: WrongVersion for
		/// Unknown leaves the message empty, and the controls are still hidden.
		/// </summary>
		private void MusicSourceUnsupported(object sender, MusicSourceStatusEventArgs eventArgs)
		{
			this._view.WaitCursor = false;
			if (eventArgs.DataSourceStatus == DataSourceStatus.OK)
			{
				this.ShowActiveMusicSource();
				return;
			}
			string message = string.Empty;
			bool disableSourceSelection = false;
			DataSourceStatus dataSourceStatus = eventArgs.DataSourceStatus;
			if (dataSourceStatus == DataSourceStatus.WrongVersion)
			{
				if (eventArgs.MediaSource == MediaSource.ITunes)
				{
					message = Language.ItunesWrongVersion;
				}
				else if (eventArgs.MediaSource == MediaSource.WMP)
				{
					message = Language.WmpWrongVersion;
				}
			}
			else
			{
				if (eventArgs.MediaSource == MediaSource.ITunes)
				{
					message = string.Format(Language.NotInstalled, Language.iTunes);
				}
				else
				{
					if (eventArgs.MediaSource == MediaSource.WMP)
					{
						message = string.Format(Language.NotInstalled, Language.WMP);
					}
					else
					{
						if (eventArgs.MediaSource == MediaSource.Unknown)
						{
							disableSourceSelection = true;
							message = Language.InstallMusicSources;
						}
					}
				}
			}
			this.HideMusicControls(message, disableSourceSelection);
		}
		/// <summary>
		/// Fills the source list with the API's desktop default rather than the service's current
		/// source, because no source has loaded yet.
		/// </summary>
		private void OnServiceStartupInitiated(object source, EventArgs args)
		{
			this._service.DisableSelectionChanges();
			this.InitializeDataSources();
		}
		private void OnMusicSourceChanging(object source, MediaSourceEventArgs args)
		{
			this._latestMusicSourceRequested = args.MediaSource;
			this._view.ClearPlaylists();
			this.UpdateSelectedPlaylist(null);
			this._view.SetDataSource(args.MediaSource);
			this._view.WaitAnimationVisible = true;
			this._view.WaitCursor = true;
		}
		private void OnMediaDeleteComplete(object source, EventArgs args)
		{
			this.RefreshPlaylists();
		}
		/// <summary>
		/// Ignores refreshes for any source other than the latest request. A matching refresh
		/// updates the source list, clears the wait state, selects the current source and shows its
		/// playlists.
		/// </summary>
		private void OnServiceRefreshComplete(object sender, MediaSourceEventArgs e)
		{
			if (this._latestMusicSourceRequested == e.MediaSource)
			{
				this.RefreshDataSources();
				this._view.WaitCursor = false;
				this._view.WaitAnimationVisible = false;
				this.SetDefaultDataSource();
				this.ShowActiveMusicSource();
			}
		}
		/// <summary>
		/// An empty library is checked before missing playlists, so a library with no songs always
		/// shows the "no songs" message. Selection notifications are turned back on in every
		/// branch.
		/// </summary>
		private void ShowActiveMusicSource()
		{
			if (this._service.IsLibraryEmpty())
			{
				this.HideMusicControls(string.Format(Language.NoSongs, this.GetMusicSourceName()), false);
			}
			else
			{
				if (!this._service.HasPlaylists())
				{
					this.HideMusicControls(string.Format(Language.NoPlaylists, this.GetMusicSourceName()), false);
				}
				else
				{
					this._view.ShowMusicControls();
					this.RefreshPlaylists();
				}
			}
			this._service.EnableSelectionChanges();
		}
		/// <summary>
		/// Other event arguments, or a hidden playlist list, cause a full refresh. Otherwise the
		/// change is applied item by item: added and updated playlists are shown checked when the
		/// device-supported list contains them, and that list is fetched again for each playlist.
		/// </summary>
		private void OnSelectionChanged(object sender, EventArgs e)
		{
			SelectionChangedEventArgs selectionChangedEventArgs = e as SelectionChangedEventArgs;
			if (selectionChangedEventArgs == null)
			{
				this.RefreshPlaylists();
				return;
			}
			if (!this._view.PlaylistsVisible)
			{
				this._view.ShowMusicControls();
				this.RefreshPlaylists();
				return;
			}
			foreach (IMusicPlaylist playlist in selectionChangedEventArgs.AddedItems<IMusicPlaylist>())
			{
				bool selected = this._service.GetSupportedPlayListsForDevice().Contains(playlist);
				this._view.AddPlaylist(playlist, selected);
			}
			foreach (IMusicPlaylist removedPlaylist in selectionChangedEventArgs.RemovedItems<IMusicPlaylist>())
			{
				this._view.RemovePlaylist(removedPlaylist);
			}
			foreach (IMusicPlaylist updatedPlaylist in selectionChangedEventArgs.UpdatedItems<IMusicPlaylist>())
			{
				bool supported = this._service.GetSupportedPlayListsForDevice().Contains(updatedPlaylist);
				this._view.UpdatePlaylist(updatedPlaylist, supported);
			}
		}
		private void RefreshPlaylists()
		{
			this._view.UpdatePlaylists(this._service.GetPlaylists(), this._service.GetSelectedPlaylists(), this._service.GetSupportedPlayListsForDevice());
		}
		private void InitializeDataSources()
		{
			this._view.UpdateDataSources(this._api.GetMusicSources(), this._api.DesktopDefaultMusicSource);
		}
		private void RefreshDataSources()
		{
			this._view.UpdateDataSources(this._api.GetMusicSources(), this._service.GetCurrentMusicSource());
		}
		private void SetDefaultDataSource()
		{
			MediaSource currentMusicSource = this._service.GetCurrentMusicSource();
			if (currentMusicSource != MediaSource.Unknown)
			{
				this._view.SetDataSource(currentMusicSource);
			}
		}
		/// <summary>
		/// Any source other than WMP, including Unknown, is named as iTunes.
		/// </summary>
		private string GetMusicSourceName()
		{
			string result;
			switch (this._service.GetCurrentMusicSource())
			{
			case MediaSource.ITunes:
				result = Language.iTunes;
				break;
			case MediaSource.WMP:
				result = Language.WMP;
				break;
			default:
				result = Language.iTunes;
				break;
			}
			return result;
		}
		private void HideMusicControls(string message, bool disableSourceSelection)
		{
			this._view.HidePlaylistControls(message, disableSourceSelection);
		}
	}
}
