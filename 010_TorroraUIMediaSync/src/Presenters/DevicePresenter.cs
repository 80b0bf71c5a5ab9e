/*
 * Keeps the phone's picture in the device view in step with the sync API. The picture is cleared
 * when a connection starts or the phone detaches. It is loaded when a connection finishes, or when
 * a downloaded picture turns out to be the selected phone's. The path is rebuilt from the selected
 * device's model each time, with a built-in unknown-device image as fallback.
 */
using System;
using System.Drawing;
using Torrora.Application.Utilities;
using Torrora.Application.Utilities.Constants;
using Torrora.Application.Utilities.FileSystem;
using Torrora.Media.Device;
using Torrora.Media.Device.Support;
using Torrora.Media.Sync;
using Torrora.UI.MediaSync.Views;
using System.IO;
using Torrora.UI.MediaSync.Properties;

namespace Torrora.UI.MediaSync.Presenters
{
	public class DevicePresenter : DisposableBase, IDevicePresenter
	{
		private readonly IBBMusicSyncAPI _api;
		private readonly IDeviceView _view;

		public DevicePresenter(IDeviceView view, IBBMusicSyncAPI api)
		{
			_view = view;
			_api = api;
			// Handlers are attached in the constructor rather than in Start, so events raised
			// before Start already reach the view; Dispose detaches them.
			SubscribeToEvents();
		}

		public void Start()
		{
			_view.AttachPresenter(this);
		}

		protected override void Dispose(Boolean disposing)
		{
			if (disposing)
			{
				UnsubscribeFromEvents();
			}

			base.Dispose(disposing);
		}

		/// <summary>
		/// Subscribes to events from the syncing API.
		/// </summary>
		private void SubscribeToEvents()
		{
			_api.DeviceConnectionFinished += HandleDeviceConnectionFinished;
			_api.DeviceDetached += HandleDeviceDetached;
			_api.DeviceConnectionInitiated += HandleDeviceConnectionInitiated;
			_api.DeviceImageDownloaded += HandleDeviceImageDownloaded;
		}

		/// <summary>
		/// Unsubscribes from events from the syncing API to avoid memory leaks from being available for disposal
		/// </summary>
		private void UnsubscribeFromEvents()
		{
			if (_api != null)
			{
				_api.DeviceConnectionFinished -= HandleDeviceConnectionFinished;
				_api.DeviceDetached -= HandleDeviceDetached;
				_api.DeviceConnectionInitiated -= HandleDeviceConnectionInitiated;
				_api.DeviceImageDownloaded -= HandleDeviceImageDownloaded;
			}
		}

		private void HandleDeviceConnectionInitiated(object sender, EventArgs e)
		{
			// Clearing here keeps the previous phone's picture from staying on screen while the
			// next connection is in progress.
			_view.Image = null;
		}

		private void HandleDeviceDetached(object sender, DeviceAttachOrDetachEventArgs e)
		{
			_view.Image = null;
		}

		private IFilePath GetImageFilePath()
		{
			// Stays null when no device is selected or its model is not in the supported list;
			// callers treat that as no picture.
			IFilePath imageFilePath = null;
			IGallaViaInfo deviceInfo = _api.SelectedDevice;
			if (deviceInfo != null)
			{
				String model = deviceInfo.Model;
				SupportedDevice supportedDevice = _api.SupportedDevices.FindByModel(model);
				if (supportedDevice != null)
				{
					IFolderPath root = ConstantFolders.UserSupportedDevices;
					// Whether this file exists is left to the caller to check.
					imageFilePath = FilePath.Combine(root, supportedDevice.ImagePath);
				}
			}

			return imageFilePath;
		}


		private void HandleDeviceConnectionFinished(object sender, EventArgs e)
		{
			IFilePath imageFilePath = GetImageFilePath();
			// A null path and a path to an absent file both fall through to the unknown-device
			// image.
			if (imageFilePath != null && imageFilePath.Exists)
			{
				Bitmap imageBitMap;
				using (FileStream imageStream = new FileStream(imageFilePath.ToString(), FileMode.Open))
				{
					using (Bitmap streamBitmap = new Bitmap(imageStream))
					{
						imageBitMap = new Bitmap(streamBitmap);
					}
				}

				_view.Image = imageBitMap;
			}
			else
			{
				_view.Image = Properties.Resources.unknowndev;
			}
		}


		/// <summary>
		/// Handles the DeviceImageDownloaded event, refreshing the shown image when it belongs to the selected device.
		/// </summary>
		/// <param name="e"> event </param>
		private void HandleDeviceImageDownloaded(object sender, DeviceImageEventArgs e)
		{
			IFilePath activeImagePath = GetImageFilePath();
			// An exact, case-sensitive string match against the selected device's path, so
			// pictures downloaded for other models are ignored.
			if (activeImagePath != null && e.ImageFilePath == activeImagePath.ToString())
			{
			   // Reuses the connection-finished handler to reload the picture from disk; that
			   // handler never reads its event argument.
			   HandleDeviceConnectionFinished(sender, EventArgs.Empty as DeviceStatusEventArgs);
			}
		}
	}
}
