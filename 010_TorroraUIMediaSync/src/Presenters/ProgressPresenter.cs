/*
 * Drives a progress view from the sync API's events. The sync-start and album-art-start events
 * reset the bar and switch it to animated indeterminate mode. They also choose which API call the
 * view's cancel button triggers. Progress events then set the labels, the maximum and the value.
 * Sync progress is dispatched on the transport status message, and _finalizing and
 * _progressXofYString carry state from one message to the next. Handlers are attached in the
 * constructor and detached on dispose, while Start only attaches the presenter to the view.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Torrora.Application.Utilities;
using Torrora.Media.Sync;
using Torrora.Media.Transport;
using Torrora.UI.MediaSync.Resources;
using Torrora.UI.MediaSync.Views;

namespace Torrora.UI.MediaSync.Presenters
{
	[SuppressMessage("Microsoft.Design", "CA1001", Justification = "Base class is disposable.")]
	public class ProgressPresenter : DisposableBase, IProgressPresenter
	{
		readonly IBBMusicSyncAPI _api;
		readonly IProgressView _view;
		/// <summary>
		/// Action run when the view reports a cancel; each start event replaces it, so cancel stops
		/// whichever operation began last.
		/// </summary>
		ProgressCancelDelegate _cancelDelegate;
		/// <summary>
		/// Set by the Finalize message and cleared by SynchProgress; while true, FileCopyStarted
		/// only moves the bar and leaves the file name and count text alone.
		/// </summary>
		bool _finalizing;
		/// <summary>
		/// Format string for the "x of y" text, taking the current and total counts; SynchProgress
		/// and UpdatingPlaylists switch it between the copying and updating wordings.
		/// </summary>
		string _progressXofYString;

		public ProgressPresenter(IProgressView view, IBBMusicSyncAPI api)
		{
			_view = view;
			_api = api;
			// Starts as a no-op, so a cancel before any sync or import begins does nothing.
			_cancelDelegate = (delegate { });
			// Subscribing here means API events already reach the view before Start attaches this
			// presenter to it.
			SubscribeToEvents();
		}

		#region IPresenter Members

		public void Start()
		{
			_view.AttachPresenter(this);
		}

		#endregion

		public void OnProgressCancel()
		{
			_cancelDelegate();
		}

		public void SetInstructionLabelText(string instruction)
		{
			_view.SetInstructionLabelText(instruction);
		}

		public void SetProgressLabelText(string progressLabel)
		{
			_view.SetProgressLabelText(progressLabel);
		}

		public void SetProgressMaxValue(int maxProgressValue)
		{
			Validate.ParamNonNegative(maxProgressValue, "maxProgressValue");
			_view.SetProgressMaxValue(maxProgressValue);
		}

		public void SetProgressValue(int currentProgressValue)
		{
			Validate.ParamNonNegative(currentProgressValue, "currentProgressValue");
			_view.SetProgressValue(currentProgressValue);
		}

		public Boolean CancelVisible
		{
			get { return _view.CancelVisible; }
			set { _view.CancelVisible = value; }
		}

		void SubscribeToEvents()
		{
			_api.SyncProgress += ProgressUpdateHandler;
			_api.AlbumArtImportProgress += AlbumArtCacheProgressHandler;
			_api.AlbumArtImportStarted += OnAlbumArtImportStarted;
			_api.SyncStarted += OnSyncStarted;
		}

		void OnSyncStarted(object sender, EventArgs e)
		{
			ClearProgressInfo();
			// Only a sync start shows the cancel button; an album-art import leaves its visibility
			// as it was.
			_cancelDelegate = delegate { _api.StopTransfer(); };
			_view.CancelVisible = true;
			_view.IndeterminateMode = true;
		}

		void OnAlbumArtImportStarted(object sender, EventArgs e)
		{
			_view.SetInstructionLabelText(Language.LaunchStatusTitle);
			_cancelDelegate = delegate { _api.AlbumArtCacheCancelLoading(); };
			ClearProgressInfo();
			_view.IndeterminateMode = true;
		}

		private void ClearProgressInfo()
		{
			// Set progress bar to max 1 so that we can clear the value to 0
			// Setting the max below the currently set value will cause weirdness
			_view.SetProgressMaxValue(1);
			_view.SetProgressValue(0);

			//we want to clear values for track name and album name when 
			//we update more info
			_view.UpdateProgressInfo(0,string.Empty,string.Empty);
		}

		/// <summary>
		/// Example: with 3 of 40 files scanned and 12 found with art, the bar shows 3 of 40, and
		/// both texts are built from these counts with the localized formats.
		/// </summary>
		void AlbumArtCacheProgressHandler(object sender, CacheProgressUpdateArgs e)
		{
			_view.IndeterminateMode = false;
			string artTrackStatus = String.Format(Language.AlbumArtProgress, e.CurrentFileCount, e.TotalFileCount);
			string instruction = String.Format(Language.AlbumArtNumberFound, e.TotalFilesWithAlbumArt);
			
			//Change the label on the first iteration so that we don't have a transition delay
			if (e.CurrentFileCount == 1)
			{
				_view.SetInstructionLabelText(Language.AlbumStatusTitle);
			}

			_view.SetProgressMaxValue(e.TotalFileCount);
			_view.SetProgressValue(e.CurrentFileCount);
			_view.UpdateProgressInfo(e.CurrentFileCount, instruction, artTrackStatus);	
		}

		void UnsubscribeFromEvents()
		{
			_api.SyncProgress -= ProgressUpdateHandler;
			_api.AlbumArtImportProgress -= AlbumArtCacheProgressHandler;
			_api.AlbumArtImportStarted -= OnAlbumArtImportStarted;
			_api.SyncStarted -= OnSyncStarted;
		}

		protected override void Dispose(bool disposing)
		{
			// Detaching the handlers stops the API from calling into this presenter and its view
			// after dispose.
			if (disposing)
			{
				UnsubscribeFromEvents();
			}
		}

		/// <summary>
		/// Every message first leaves indeterminate mode and sets the disconnect instruction, so
		/// the messages that want animation turn it back on or set a zero maximum after that.
		/// </summary>
		void ProgressUpdateHandler(object sender, FileSyncStatusEventArgs eventArgs)
		{
			FileSyncStatusEventArgs e = eventArgs;
			_view.IndeterminateMode = false;
			_view.SetInstructionLabelText(Language.ProgressDisconnectLabel);

			switch (e.DataTransportStatus.Message)
			{
				case DataTransportStatus.StatusMessage.SyncComplete:
					_view.SetProgressToMax();
					break;

				case DataTransportStatus.StatusMessage.FileCopyStarted:
					_view.SetProgressMaxValue(e.TotalTransferFileCount);
					if (!_finalizing)
					{
						// LastIndexOf returns -1 when there is no backslash, so the whole name is
						// kept; otherwise only the part after the last backslash is shown.
						string fileName = e.FileName.Substring(e.FileName.LastIndexOf("\\") + 1);
						// Shows the file being copied as one past the files already done, capped
						// at the total: current 2 of 5 gives "3 of 5", and current 5 of 5 stays "5
						// of 5".
						string progressCount =
							String.Format(
								_progressXofYString,
								e.CurrentTransferFileCount >= e.TotalTransferFileCount
									? e.TotalTransferFileCount
									: e.CurrentTransferFileCount + 1,
								e.TotalTransferFileCount);
						_view.UpdateProgressInfo(e.CurrentTransferFileCount, fileName, progressCount);
					}
					else
					{
						// We are no longer copying files, but instead just waiting to deauthorize the MediaServer
						// Leave the Progress bar as it is until syncing is completed
						_view.SetProgressValue(e.CurrentTransferFileCount);
					}
					break;

				case DataTransportStatus.StatusMessage.FileCopyComplete:
					// The maximum is one more than the total, so after the last of 5 files the bar
					// rests at 5 of 6 until SyncComplete sets it to full.
					_view.SetProgressMaxValue(e.TotalTransferFileCount + 1);
					_view.SetProgressValue(e.CurrentTransferFileCount);
					break;

				case DataTransportStatus.StatusMessage.SynchProgress:
					// Reset _finalizing flag and use indeterminate progress mode
					_finalizing = false;
					_view.IndeterminateMode = true;
					_progressXofYString = Language.ProgressCopyingXofYLabel;

					// Set pragmatically to animate the progress bar until the deletes are complete
					_view.SetProgressMaxValue(0);
					_view.SetItemLabelText(string.Empty);
					_view.SetProgressLabelText(Language.ProgressInitializingLabel);
					break;

				case DataTransportStatus.StatusMessage.DeletingProgress:
					_view.SetItemLabelText(string.Empty);
					_view.SetProgressLabelText(Language.ProgressInitializingLabel_Delete);
					break;

				case DataTransportStatus.StatusMessage.ThumbProgress:
					_view.SetItemLabelText(string.Empty);
					_view.SetProgressLabelText(Language.ProgressInitializingLabel_Thumbs);
					break;

				case DataTransportStatus.StatusMessage.Finalize:
					// Later FileCopyStarted messages take the else branch above until a new
					// SynchProgress clears this flag.
					_finalizing = true;
					_view.SetItemLabelText(string.Empty);
					_view.SetProgressLabelText(Language.ProgressFinalizingLabel);
					break;

				case DataTransportStatus.StatusMessage.UpdatingPlaylists:
					// Set pragmatically to animate the progress bar until the updating is complete
					_view.SetProgressMaxValue(0);
					_view.SetItemLabelText(string.Empty);
					// Don't set the "teaser" progress bar text
					_view.SetProgressLabelText(string.Empty); 
					_progressXofYString = Language.ProgressUpdatingXofYLabel;
					break;

				case DataTransportStatus.StatusMessage.UpdatingMediaSource:
				case DataTransportStatus.StatusMessage.JukeboxProgress:
				case DataTransportStatus.StatusMessage.Processing:
					// Set max progress value to zero so that we can get animation going.
					_view.SetProgressMaxValue(0);
					break;
			}
		}
	}
}
