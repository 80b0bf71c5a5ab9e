/*
 * Memory bar or detail display, driven by an attached IMemoryBarPresenter. Used, free and sync
 * space each arrive as a double value with a percentage, capacity and actual space arrive as a
 * single value, and UpdateStatus takes overflow and updating flags. RefreshMemoryView and Clear
 * act on the whole view.
 */
using Torrora.UI.MediaSync.Controls;
using Torrora.UI.MediaSync.Presenters;
using Torrora.Media.Device;
using Torrora.Media;
using System.Drawing;
using System;

namespace Torrora.UI.MediaSync.Views
{
    /// <summary>
    /// Memory View.
    /// </summary>
    public interface IMemoryView
    {
        /// <summary>
        /// Update Used Space.
        /// </summary>
        /// <param name="value">Value of used storage.</param>
        /// <param name="percentage">Percentage of usage.</param>
        void UpdateUsedSpace(double value, double percentage);

        /// <summary>
        /// Update Free Space.
        /// </summary>
        /// <param name="value">Value of free storage.</param>
        /// <param name="percentage">Percentage of free storage.</param>
        void UpdateFreeSpace(double value, double percentage);

        /// <summary>
        /// Update Sync Space.
        /// </summary>
        /// <param name="value">Value of storage to be synced.</param>
        /// <param name="percentage">Percentage of sync storage.</param>
        void UpdateSyncSpace(double value, double percentage);

        /// <summary>
        /// Update Capacity.
        /// </summary>
        /// <param name="capacity">Capacity of total storage.</param>
        void UpdateCapacity(double capacity);

        /// <summary>
        /// Update Actual Space.
        /// </summary>
        /// <param name="value">Value of additional storage needed for sync media.</param>
        void UpdateActualSpace(double value);

        /// <summary>
        /// Update Status.
        /// </summary>
        /// <param name="isOverflow">Available Storage vs Storage to be sync.</param>
        /// <param name="isUpdating">Bool Updating.</param>
        void UpdateStatus(bool isOverflow, bool isUpdating);

        /// <summary>
        /// Refreshes that memory view.
        /// </summary>
        void RefreshMemoryView();

        /// <summary>
        /// Clear.
        /// </summary>
        void Clear();

        /// <summary>
        /// Attach Presenter.
        /// </summary>
        /// <param name="presenter">Memory Presenter.</param>
        void AttachPresenter(IMemoryBarPresenter presenter);

        /// <summary>
        /// Detail View.
        /// </summary>
        bool DetailsVisible
        {
            // Write-only here; IMemoryDriveView keeps the readable DetailView flag.
            set;
        }

        /// <summary>
        /// Sync Color Start.
        /// </summary>
        Color SyncColorStart
        {
            // The start and end colors for the sync segment are separate write-only values, so
            // each is set on its own.
            set;
        }

        /// <summary>
        /// Sync Color End.
        /// </summary>
        Color SyncColorEnd
        {
            set;
        }
    }
}
