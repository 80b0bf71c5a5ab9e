/*
 * Feeds the storage bar view from the MemoryInformationChanged events of the sync service of type
 * T. Each event's byte counts are turned into megabytes and into fractions of capacity, and the
 * view is then refreshed. When the selection fits, the sync segment is recomputed so that the bar
 * adds up to the whole. The title and colours follow whichever service is active at the time of
 * the call. A device detach clears the view, and Dispose removes both event handlers.
 */
using System;
using Torrora.Application.Utilities;
using Torrora.Media.Device;
using Torrora.Media.Sync;
using Torrora.UI.MediaSync.Theme;
using Torrora.UI.MediaSync.Utilities;
using Torrora.UI.MediaSync.Views;
using Torrora.UI.MediaSync.Resources;

namespace Torrora.UI.MediaSync.Presenters
{
    /// <summary>
    /// Memory bar presenter.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class MemoryBarPresenter<T> : DisposableBase, IMemoryBarPresenter where T : class, ISyncService
    {
        private readonly IBBMusicSyncAPI _api;
        private readonly IMemoryView _view;
        private readonly ISyncService _service;
        /// <summary>
        /// This is read from the registry once in the constructor, so a later change to the setting
        /// only takes effect in a new presenter.
        /// </summary>
        private readonly bool _isDynamicMemoryBar;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="view">The view.</param>
        /// <param name="api">The api.</param>
        public MemoryBarPresenter(IMemoryView view, IBBMusicSyncAPI api)
        {
            _view = view;
            _api = api;
            _service = _api.GetService<T>();
            _isDynamicMemoryBar = RegistryManager.GetDynamicMemoryBarSetting();

            SubscribeToEvents();
        }

        /// <summary>
        /// Starts this instance.
        /// </summary>
        public void Start()
        {
            _view.AttachPresenter(this);
        }

        /// <summary>
        /// Gets the memory title and colors to current selected service.
        /// </summary>
        /// <returns></returns>
        public string GetMemoryTitleAndAdjustColors()
        {
            // Any active service that is not a music service, including none at all, gets the
            // picture colours and label.
            if (!(ServiceController.Instance.ActiveService is IMusicService))
            {
                _view.SyncColorStart = Colors.MemoryBarPictureListColorStart;
                _view.SyncColorEnd = Colors.MemoryBarPictureListColorEnd;
                return Language.PictureStorageLabel;
            }

            _view.SyncColorStart = Colors.MemoryBarPlaylistColorStart;
            _view.SyncColorEnd = Colors.MemoryBarPlaylistColorEnd;
            return Language.PlaylistStorageLabel;
        }

        /// <summary>
        /// Sets the detail view.
        /// </summary>
        /// <value>The detail view.</value>
        public bool DetailView
        {
            set
            {
                // The property can only be written, and it just shows or hides the detail area of
                // the view.
                _view.DetailsVisible = value;
            }
        }

        #region Private methods

        private void SubscribeToEvents()
        {
            _api.DeviceDetached += ClearProgressInfo;
            _service.MemoryInformationChanged += UpdateStorageProgress;
        }

        private void UpdateStorageProgress(object sender, MemoryInformationEventArgs e)
        {
            IMemoryBarInformation info = e.MemoryInformation;

            if (info != null)
            {
                // When the bar is not dynamic, an update in progress only refreshes the status,
                // and the figures stay at their last values.
                if(!_isDynamicMemoryBar && e.IsUpdating)
                {
                    _view.UpdateStatus(!info.SelectionFitsAvailableSpace, e.IsUpdating);
                    _view.RefreshMemoryView();
                    return;
                }

                double capacitySizeMB = Parser.ToMegaBytes(info.Capacity);
                double usedSizeMB = Parser.ToMegaBytes(info.UsedSize);
                double syncSizeMB = Parser.ToMegaBytes(info.SyncSize);
                double freeSizeMB = Parser.ToMegaBytes(info.FreeSize);
                // Each fraction is rounded to two places. For example, 250 MB used out of 1000 MB
                // gives 0.25.
                double usedSize = Math.Round(usedSizeMB / capacitySizeMB, 2);
                double syncSize = Math.Round(syncSizeMB / capacitySizeMB, 2);
                double freeSize = Math.Round(freeSizeMB / capacitySizeMB, 2);
                double barSync = syncSize;

                if (info.SelectionFitsAvailableSpace)
                {
                    // Rounding can make the three fractions miss 1.0, so the sync part is taken as
                    // whatever is left over. When the selection does not fit, the raw sync
                    // fraction is kept.
                    barSync = GetFudgedSyncSpace(usedSize, freeSize);
                }

                _view.UpdateCapacity(capacitySizeMB);
                _view.UpdateUsedSpace(usedSizeMB, usedSize);
                // The text receives the exact megabytes, while the bar receives the adjusted
                // fraction.
                _view.UpdateSyncSpace(syncSizeMB, barSync);
                _view.UpdateFreeSpace(freeSizeMB, freeSize);
                _view.UpdateActualSpace(Parser.ToMegaBytes(info.ActualSize));
                _view.UpdateStatus(!info.SelectionFitsAvailableSpace, e.IsUpdating);
                _view.RefreshMemoryView();
            }
            else
            {
                _view.Clear();
                _view.RefreshMemoryView();
            }
        }

        private double GetFudgedSyncSpace(double usedSpace, double freeSpace)
        {
            // For example, used 0.25 and free 0.6 leave 0.15. The result is clamped to the range 0
            // to 1 so that a negative or oversized segment is never drawn.
            double barSyncSpace = 1.0d - usedSpace - freeSpace;

            if (barSyncSpace < 0.0)
            {
                barSyncSpace = 0.0;
            }
            else if (barSyncSpace > 1.0)
            {
                barSyncSpace = 1.0;
            }

            // This final rounding removes the floating-point noise left by the subtraction, such
            // as 0.15000000000000002.
            return Math.Round(barSyncSpace, 2);
        }

        private void ClearProgressInfo(object sender, DeviceAttachOrDetachEventArgs e)
        {
            // A detach empties the bar, and the view is refreshed at once so that it does not keep
            // showing the detached device.
            _view.Clear();
            _view.RefreshMemoryView();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                UnsubscribeFromEvents();
            }
        }

        private void UnsubscribeFromEvents()
        {
            // This must detach the same handlers that SubscribeToEvents attached.
            _api.DeviceDetached -= ClearProgressInfo;
            _service.MemoryInformationChanged -= UpdateStorageProgress;
        }

        #endregion
    }
}
