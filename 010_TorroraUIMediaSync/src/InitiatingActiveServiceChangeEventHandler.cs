using Torrora.Media.Sync;
using System.Diagnostics.CodeAnalysis;
using Torrora.Media.Source;
using Torrora.Media.Device;
using Torrora.Media.Device.Support;
using Torrora.Application.Logging;
using Torrora.UI.MediaSync.Presenters;
using Torrora.UI.MediaSync.Views;
using Torrora.Media.Device.Common;
using Torrora.Media.Images;
using Torrora.Media.Sync.Image;
using System.Windows.Forms;
using Torrora.UI.Components;
using Torrora.UI.MediaSync.Utilities;

namespace Torrora.UI.MediaSync
{
	/// <summary>
	/// Handles changing of active service of the API.
	/// </summary>
	/// <param name="oldService">The old active service before a new one becomes active.</param>
	/// <param name="newService">The service that is now active in the API.</param>
	public delegate void InitiatingActiveServiceChangeEventHandler(ISyncService oldService, ISyncService newService);
}
