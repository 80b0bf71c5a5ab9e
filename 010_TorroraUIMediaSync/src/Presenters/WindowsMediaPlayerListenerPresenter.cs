/*
 * Passes the media player's start and exit, as reported by the sync API, to a listener view, which
 * starts or stops its player updates. Handlers are attached in Start rather than in the
 * constructor, and they are detached on dispose.
 */
using System;
using Torrora.Application.Utilities;
using Torrora.Media.Source;
using Torrora.Media.Sync;
using Torrora.UI.MediaSync.Views;

namespace Torrora.UI.MediaSync.Presenters
{
	public class WindowsMediaPlayerListenerPresenter : DisposableBase, IWindowsMediaPlayerListenerPresenter
	{
		readonly IBBMusicSyncAPI _api;
		readonly IWindowsMediaPlayerListener _view;

		public WindowsMediaPlayerListenerPresenter(IWindowsMediaPlayerListener view, IBBMusicSyncAPI api)
		{
			_api = api;
			_view = view;
		}

		public void Start()
		{
			_view.AttachPresenter(this);
			// Each call adds another copy of each handler, and Dispose removes only one copy of
			// each.
			_api.MediaSourceApplicationStarted += HandleMediaSourceApplicationStarted;
			_api.MediaSourceApplicationTerminated += HandleMediaSourceApplicationTerminated;
		}

		void HandleMediaSourceApplicationStarted(object sender, EventArgs e)
		{
			// The cast throws InvalidCastException if the event carries any other EventArgs type.
			_view.StartMediaPlayerUpdates((ApplicationMonitorEventArgs)e);
		}

		void HandleMediaSourceApplicationTerminated(object sender, EventArgs e)
		{
			_view.StopMediaPlayerUpdates();
		}
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// Removing a handler that was never added does nothing, so dispose still works if
				// Start never ran.
				if (_api != null)
				{
					_api.MediaSourceApplicationStarted -= HandleMediaSourceApplicationStarted;
					_api.MediaSourceApplicationTerminated -= HandleMediaSourceApplicationTerminated;
				}
			}
		}
	}
}
