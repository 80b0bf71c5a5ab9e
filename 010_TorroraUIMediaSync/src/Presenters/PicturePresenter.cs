/*
 * Runs the pictures tab: it copies desktop picture folders to the phone or imports camera pictures
 * from the device, and keeps the tab's sync button and controls in step with the two picture
 * services. The constructor fetches the desktop picture service and the picture import service
 * from the API and keys them by MediaSource. Start must run next, because it creates the three
 * child presenters that SubscribeToEvents and Dispose use. Sync requests go to the service keyed
 * by the view's current source. A "media too large" sync result brings up an OK/Cancel prompt, and
 * OK runs the same source again with overflow accepted. The process-wide
 * ServiceController.Instance.ActiveService is shared with the rest of the application: this class
 * both reads and switches it.
 */
using Torrora.Application.Logging;
using Torrora.Application.Utilities;
using Torrora.Application.Utilities.Constants;
using Torrora.Application.Utilities.FileSystem;
using Torrora.Media;
using Torrora.Media.Device;
using Torrora.Media.Pictures;
using Torrora.Media.Sync;
using Torrora.Media.Sync.SyncControllers.DesktopToDevice.Pictures;
using Torrora.UI.Components;
using Torrora.UI.Components.ImageDecoration;
using Torrora.UI.MediaSync.Models;
using Torrora.UI.MediaSync.Resources;
using Torrora.UI.MediaSync.Utilities;
using Torrora.UI.MediaSync.Views;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
namespace Torrora.UI.MediaSync.Presenters
{
	public class PicturePresenter : DisposableBase, IPicturePresenter, IPresenter, IDisposable
	{
		private readonly IPictureView _view;
		private readonly IBBMusicSyncAPI _api;
		private IPictureFolderPresenter _pictureFolderPresenter;
		private IPictureFilePresenter _pictureFilePresenter;
		private IPictureFilePresenter _pictureImportPresenter;
		private readonly IPictureService _pictureService;
		private readonly IPictureImportService _pictureImportService;
		/// <summary>
		/// Holds the all-pictures versus new-pictures choice, copied from the import service at
		/// construction. It decides which picture set feeds the import thumbnails and the check for
		/// whether there is anything to import.
		/// </summary>
		private bool _isAllPicturesImport;
		/// <summary>
		/// Holds only two keys, Desktop and DevicePicturesForImport, so looking up any other source
		/// throws KeyNotFoundException.
		/// </summary>
		private readonly IDictionary<MediaSource, ISyncService> _services;
		public IPictureView View
		{
			get
			{
				return this._view;
			}
		}
		public PicturePresenter(IPictureView view, IBBMusicSyncAPI api)
		{
			this._services = new Dictionary<MediaSource, ISyncService>();
			this._view = view;
			this._api = api;
			this._pictureService = this._api.GetService<IPictureService>();
			Validate.AssertNotNull(this._pictureService);
			this._services[MediaSource.Desktop] = this._pictureService;
			this._pictureImportService = this._api.GetService<IPictureImportService>();
			Validate.AssertNotNull(this._pictureImportService);
			this._services[MediaSource.DevicePicturesForImport] = this._pictureImportService;
			this._isAllPicturesImport = this._pictureImportService.IsAllPicturesImport;
		}
		/// <summary>
		/// The child presenters must exist before SubscribeToEvents, which attaches the folder
		/// presenter to the file presenter as its selector. All event handlers are wired before any
		/// child presenter starts.
		/// </summary>
		public void Start()
		{
			this._view.AttachPresenter(this);
			this._pictureFolderPresenter = new PictureFolderPresenter(this._view.DesktopPictureFolderView, this._api);
			this._pictureFilePresenter = new PictureFilePresenter(this._view.DesktopPictureFileView, this._api);
			this._pictureImportPresenter = new PictureFilePresenter(this._view.DevicePictureView, this._api);
			this.SubscribeToEvents();
			this._pictureFolderPresenter.Start();
			this._pictureFilePresenter.Start();
			this._pictureImportPresenter.Start();
		}
		/// <summary>
		/// Switches the active service to match the chosen picture source, except while a music
		/// service is active. Example: choosing DevicePicturesForImport while the desktop picture
		/// service is active makes the import service active, so EnableSyncForPictureImport then
		/// recomputes the button. If music is active, the dictionary is not consulted, and an
		/// unexpected source reaches the InvalidOperationException below.
		/// </summary>
		public void UpdatePictureSource()
		{
			MediaSource pictureSource = this._view.PictureSource;
			if (!(ServiceController.Instance.ActiveService is IMusicService))
			{
				ISyncService activeService = ServiceController.Instance.ActiveService;
				ISyncService syncService = this._services[pictureSource];
				if (activeService != syncService)
				{
					ServiceController.Instance.ActiveService = syncService;
				}
			}
			switch (pictureSource)
			{
			case MediaSource.DevicePicturesForImport:
				// The return value is ignored here; the call only shows the drive or folder
				// warning box.
				this.IsImportPathAvailable();
				this.EnableSyncForPictureImport();
				RegistryManager.SetDefaultPictureSource(5);
				break;
			case MediaSource.Desktop:
				this._view.SyncEnabled = true;
				RegistryManager.SetDefaultPictureSource(4);
				break;
			default:
				throw new InvalidOperationException();
			}
		}
		/// <summary>
		/// Changes SyncEnabled only while the import service is the active service; otherwise it
		/// leaves the button as it is. Sync needs all three checks: the service is running, its
		/// destination drive is available, and at least one picture is importable.
		/// </summary>
		private void EnableSyncForPictureImport()
		{
			ISyncService activeService = ServiceController.Instance.ActiveService;
			if (activeService != null && activeService is IPictureImportService)
			{
				this._view.SyncEnabled = (this._pictureImportService.IsRunning && this._pictureImportService.IsDestinationDriveAvailable && this.DeviceHasPicturesForImport());
			}
		}
		/// <summary>
		/// Reads at most one element, so it never walks the whole picture sequence. In new-pictures
		/// mode the answer is false whenever NewPicturesOnDevice falls back to its empty list.
		/// </summary>
		private bool DeviceHasPicturesForImport()
		{
			using (IEnumerator<IPicture> enumerator = (this.IsAllPicturesImport ? this._pictureImportService.GetAllPicturesOnDevice() : this.NewPicturesOnDevice).GetEnumerator())
			{
				return enumerator.MoveNext();
			}
		}
		/// <summary>
		/// The selector comes from an "as" cast, so a folder presenter without IPictureListSelector
		/// hands null to the file presenter. Each subscription here has a matching removal in
		/// UnSubscribeFromEvents, and any new one needs the same.
		/// </summary>
		private void SubscribeToEvents()
		{
			IPictureListSelector selector = this._pictureFolderPresenter as IPictureListSelector;
			this._pictureFilePresenter.AttachSelector(selector);
			this._api.DeviceDetached += new EventHandler<DeviceAttachOrDetachEventArgs>(this.OnDeviceDetached);
			this._api.SyncCompleted += new EventHandler<SyncResult>(this.OnSyncCompleted);
			this._pictureImportService.RefreshComplete += new EventHandler<MediaSourceEventArgs>(this.OnCameraPicturesUpdateRequired);
			this._pictureImportService.SubscribeToSelectionChanges(new EventHandler(this.OnCameraPicturesUpdateRequired));
			this._pictureService.StartupInitiated += new EventHandler(this.OnSyncButtonDisableRequired);
			this._pictureService.RefreshComplete += new EventHandler<MediaSourceEventArgs>(this.OnPictureControlsEnableRequired);
			this._pictureService.AddPictureListStarted += new EventHandler(this.OnPictureControlsDisableRequired);
			this._pictureService.AddPictureListFinished += new EventHandler<AddPictureFolderResult>(this.OnPictureControlsEnableRequired);
		}
		/// <summary>
		/// Only too-large results for the two picture sources trigger the retry prompt; all other
		/// results, including music syncs, are ignored here.
		/// </summary>
		private void OnSyncCompleted(object sender, SyncResult e)
		{
			if (e.Status == SyncResultStatus.MediaTooLarge && (e.SyncMediaSource == MediaSource.DevicePicturesForImport || e.SyncMediaSource == MediaSource.Desktop))
			{
				this.RetrySyncWithOverflowPrompt(e.SyncMediaSource);
			}
		}
		private void OnPictureControlsEnableRequired(object sender, EventArgs e)
		{
			this._view.PictureControlsEnabled = true;
		}
		private void OnPictureControlsDisableRequired(object sender, EventArgs e)
		{
			this._view.PictureControlsEnabled = false;
		}
		private void OnSyncButtonDisableRequired(object sender, EventArgs e)
		{
			this._view.SyncEnabled = false;
		}
		private void HandleSystemNotifications(object sender, EventArgs e)
		{
			PicturesForImportDetectionArgs picturesForImportDetectionArgs = e as PicturesForImportDetectionArgs;
			if (picturesForImportDetectionArgs != null)
			{
				this.RefreshPictureImportView();
			}
		}
		private void OnDeviceDetached(object sender, DeviceAttachOrDetachEventArgs e)
		{
			this._view.DevicePictureView.Clear();
		}
		/// <summary>
		/// Serves both the import service's RefreshComplete and its selection-change notifications.
		/// </summary>
		private void OnCameraPicturesUpdateRequired(object sender, EventArgs e)
		{
			this.RefreshPictureImportView();
		}
		/// <summary>
		/// The sync button is re-evaluated last, because the rebuilt picture set may have gone from
		/// empty to non-empty or back.
		/// </summary>
		private void RefreshPictureImportView()
		{
			IEnumerable<ThumbnailGroup> thumbnailGroups = this.CreateThumbnailGroupsForImportPictures();
			this.SetFilePaneTextProvider(thumbnailGroups);
			this._view.DevicePictureView.RenderPictures(thumbnailGroups);
			this.EnableSyncForPictureImport();
		}
		/// <summary>
		/// The groups are copied into a list so they can be counted. The "no import pictures"
		/// heading shows when there are no groups, or a single empty group. Example: in
		/// new-pictures mode with the service stopped, one group of 0 thumbnails sets the error;
		/// any non-empty group clears it.
		/// </summary>
		private void SetFilePaneTextProvider(IEnumerable<ThumbnailGroup> thumbnailGroups)
		{
			List<ThumbnailGroup> groups = new List<ThumbnailGroup>(thumbnailGroups);
			if (groups.Count == 0 || (groups.Count == 1 && groups[0].ThumbnailProvider.Count == 0))
			{
				this._view.DevicePictureView.FolderError = new PictureFolderError
				{
					ErrorHeadingText = new LocalizedStringProvider(() => Language.NoImportPictures)
				};
				return;
			}
			this._view.DevicePictureView.FolderError = null;
		}
		/// <summary>
		/// Returns no groups when the import service has no library. Otherwise it always returns
		/// exactly one "camera pictures" group, drawn with a border-styled decorator.
		/// </summary>
		private IEnumerable<ThumbnailGroup> CreateThumbnailGroupsForImportPictures()
		{
			IMediaLibrary library = this._pictureImportService.Library;
			if (library == null)
			{
				return new List<ThumbnailGroup>();
			}
			List<IFolderPath> list = new List<IFolderPath>();
			using (IEnumerator<IPictureList> enumerator = library.GetMediaItems<IPictureList>().GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					IPictureList current = enumerator.Current;
					list.Add(current.FolderPath);
				}
			}
			// The chosen picture set is copied into a new List for the thumbnail provider, so
			// later changes to the sequence do not reach the rendered group.
			IEnumerable<IPicture> enumerable = this.IsAllPicturesImport ? this._pictureImportService.GetAllPicturesOnDevice() : this.NewPicturesOnDevice;
			ImageDecorator thumbnailDecorator = new ImageDecorator(new IImageStyler[]
			{
				new BorderImageStyler()
			});
			return new ThumbnailGroup[]
			{
				new ThumbnailGroup(new ThumbnailProvider(thumbnailDecorator, new List<IPicture>(enumerable)), Language.CameraPictures)
			};
		}
		/// <summary>
		/// Returns a fresh copy of the controller's new pictures only when the service is running,
		/// its controller is a PictureImportController, and the destination drive is available. In
		/// every other case it returns the shared empty read-only list.
		/// </summary>
		private IList<IPicture> NewPicturesOnDevice
		{
			get
			{
				if (this._pictureImportService.IsRunning)
				{
					PictureImportController pictureImportController = this._pictureImportService.Controller as PictureImportController;
					if (pictureImportController != null && this._pictureImportService.IsDestinationDriveAvailable)
					{
						return new List<IPicture>(pictureImportController.NewPicturesForImport);
					}
				}
				return ReadOnlyList<IPicture>.Empty;
			}
		}
		/// <summary>
		/// For the import source, the destination drive and folder are checked first, and a failed
		/// check stops the sync after its warning box. A DriveNotReadyException is logged and
		/// swallowed, with the animation stopped and the sync controls enabled again; other
		/// exceptions propagate to the caller.
		/// </summary>
		public void SyncPictures()
		{
			try
			{
				MediaSource pictureSource = this._view.PictureSource;
				if (pictureSource != MediaSource.DevicePicturesForImport || this.IsImportPathAvailable())
				{
					this.ExecuteSync(pictureSource, false);
				}
			}
			catch (DriveNotReadyException ex)
			{
				LogManager.BBMSLogger.WriteExceptionToLog(ex, LogConstants.LOG_ID_DISCONNECT);
				ApplicationPresenters.MainPresenter.View.StopAnimation();
				ApplicationPresenters.MainPresenter.View.EnableSyncControls = true;
			}
		}
		/// <summary>
		/// Reruns the sync with overflow accepted, and only when the user answers OK.
		/// </summary>
		private void RetrySyncWithOverflowPrompt(MediaSource source)
		{
			if (this.ShowOverflowMessage(source))
			{
				this.ExecuteSync(source, true);
			}
		}
		/// <summary>
		/// Builds the message as a heading, a blank line, then the OK and Cancel explanations. Any
		/// source other than Desktop gets the import wording.
		/// </summary>
		private bool ShowOverflowMessage(MediaSource source)
		{
			string text;
			if (source == MediaSource.Desktop)
			{
				text = string.Format("{0}\r\n\r\n{1}\r\n{2}", Language.TooLargeLabelPictures, Language.TooLargeOKLabelPictures, Language.TooLargeCancelLabelPictures);
			}
			else
			{
				text = string.Format("{0}\r\n\r\n{1}\r\n{2}", Language.TooLargeLabelPicturesForImport, Language.TooLargeOKLabelPictureImport, Language.TooLargeCancelLabelPictureImport);
			}
			DialogResult dialogResult = ApplicationPresenters.MainPresenter.View.ShowMessage(text, MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation);
			return dialogResult == DialogResult.OK;
		}
		/// <summary>
		/// Setting this pushes the flag to the import service as well, then rebuilds the import
		/// thumbnails and the sync button state.
		/// </summary>
		public bool IsAllPicturesImport
		{
			get
			{
				return this._isAllPicturesImport;
			}
			set
			{
				this._isAllPicturesImport = value;
				this._pictureImportService.IsAllPicturesImport = this._isAllPicturesImport;
				this.RefreshPictureImportView();
				this.EnableSyncForPictureImport();
			}
		}
		/// <summary>
		/// Always true for non-import sources. The drive is checked before the folder, so at most
		/// one warning box appears per call.
		/// </summary>
		private bool IsImportPathAvailable()
		{
			if (this._view.PictureSource == MediaSource.DevicePicturesForImport)
			{
				if (!this._pictureImportService.IsDestinationDriveAvailable)
				{
					ApplicationPresenters.MainPresenter.View.ShowMessage(Language.ImportPathUnavailable, MessageBoxButtons.OK, MessageBoxIcon.Hand);
					return false;
				}
				if (!this._pictureImportService.IsDestinationFolderAvailable)
				{
					ApplicationPresenters.MainPresenter.View.ShowMessage(Language.ImportFolderUnavailable, MessageBoxButtons.OK, MessageBoxIcon.Hand);
					return false;
				}
			}
			return true;
		}
		/// <summary>
		/// Only the Desktop source checks WarnIfNothingToSync; when it is set, a notice replaces
		/// the sync. Before the service call, the main window's animation starts and its sync
		/// controls are disabled.
		/// </summary>
		private void ExecuteSync(MediaSource mediaSource, bool overflowAccepted)
		{
			bool execute = true;
			if (mediaSource == MediaSource.Desktop)
			{
				IPictureService pictureService = this._services[mediaSource] as IPictureService;
				if (pictureService != null && pictureService.WarnIfNothingToSync)
				{
					execute = false;
					ApplicationPresenters.MainPresenter.View.ShowMessage(Language.NoMediaSelected, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				}
			}
			if (execute)
			{
				SyncInfo info = new SyncInfo(false, overflowAccepted);
				ApplicationPresenters.MainPresenter.View.StartAnimation();
				ApplicationPresenters.MainPresenter.View.EnableSyncControls = false;
				this._services[mediaSource].ExecuteSync(info, mediaSource);
			}
		}
		/// <summary>
		/// Events are unhooked before the child presenters are disposed.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				this.UnSubscribeFromEvents();
				this._pictureFilePresenter.Dispose();
				this._pictureFolderPresenter.Dispose();
				this._pictureImportPresenter.Dispose();
			}
		}
		private void UnSubscribeFromEvents()
		{
			this._api.DeviceDetached -= new EventHandler<DeviceAttachOrDetachEventArgs>(this.OnDeviceDetached);
			this._api.SyncCompleted -= new EventHandler<SyncResult>(this.OnSyncCompleted);
			this._pictureImportService.RefreshComplete -= new EventHandler<MediaSourceEventArgs>(this.OnCameraPicturesUpdateRequired);
			this._pictureImportService.UnSubscribeFromSelectionChanges(new EventHandler(this.OnCameraPicturesUpdateRequired));
			this._pictureService.AddPictureListStarted -= new EventHandler(this.OnPictureControlsDisableRequired);
			this._pictureService.AddPictureListFinished -= new EventHandler<AddPictureFolderResult>(this.OnPictureControlsEnableRequired);
			this._pictureService.StartupInitiated -= new EventHandler(this.OnSyncButtonDisableRequired);
			this._pictureService.RefreshComplete -= new EventHandler<MediaSourceEventArgs>(this.OnPictureControlsEnableRequired);
		}
	}
}
