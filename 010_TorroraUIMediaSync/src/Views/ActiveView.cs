using System;

namespace Torrora.UI.MediaSync.Views
{
    /// <summary>
    ///  Active View.
    /// </summary>
    public enum ActiveView
    {
        /// <summary>
        /// Memory 
        /// </summary>
        Memory,
        /// <summary>
        /// Password 
        /// </summary>
        Password,
        /// <summary>
        /// Progress
        /// </summary>
        Progress,
        /// <summary>
        /// Status Tab
        /// </summary>
        Status,
        /// <summary>
        /// Mtp Connect 
        /// </summary>
        MtpConnect,
        /// <summary>
        /// Retry
        /// </summary>
        Retry,
        /// <summary>
        /// Sync Result
        /// </summary>
        SyncResult
    }
}
