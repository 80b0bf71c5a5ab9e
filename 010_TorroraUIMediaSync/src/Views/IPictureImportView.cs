/*
 * Picture import view contract, exposing its picture file view and a readable, writable flag that
 * enables sync.
 */
using Torrora.UI.MediaSync.Presenters;

namespace Torrora.UI.MediaSync.Views
{
    /// <summary>
    /// Picture Import View.
    /// </summary>
    public interface IPictureImportView
    {
        /// <summary>
        /// Picture View.
        /// </summary>
        IPictureFileView PictureView
        {
            get;
        }

        /// <summary>
        /// Enable Sync.
        /// </summary>
        bool EnableSync
        {
            get;
            set;
        }

    }
}
