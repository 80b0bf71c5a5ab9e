/*
 * Carries the description address of an update to subscribers of AutoUpdater's DownloadAvailable
 * event, which is raised when the server schema reports that a newer version can be downloaded.
 */
using System;

namespace Torrora.Application.AutoUpdate
{
    /// <summary>
    /// This class is the event args for the download available event used by AutoUpdater
    /// </summary>
    public class DownloadAvailableEventArgs : EventArgs
    {
        #region Member Variables
        /// <summary>
        /// Set once by the constructor and never changed afterwards.
        /// </summary>
        private readonly string _whatsNewUrl;
        #endregion

        #region Constructors
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="whatsNewUrl">Update description</param>
        public DownloadAvailableEventArgs(string whatsNewUrl)
        {
            // Stored exactly as given, with no check, so a null or empty URL reaches subscribers
            // unchanged.
            _whatsNewUrl = whatsNewUrl;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets the URL for the updates description.
        /// </summary>
        public string WhatsNewUrl
        {
            get 
            {
                return _whatsNewUrl;
            }
        }
        #endregion
    }
}
