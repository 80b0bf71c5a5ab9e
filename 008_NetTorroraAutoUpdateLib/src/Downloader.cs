/*
 * Declares what every downloader backend provides: a schema check, a payload download and a cancel
 * call. Results, progress, messages and failures come back only through the five events, because
 * the methods return nothing.
 */
using System.Xml;
using Torrora.Application.Utilities;

namespace Net.Torrora.AutoUpdateLib
{
    public abstract class Downloader : IDownloader
    {
        public abstract void Cancel(string appName);
        public abstract void CheckForUpdate(VersionInfo currentVersion, string appName, string schemaFile, string payloadPath, string schemaURL);
        /// <summary>
        /// The HTTP implementation reads only the first node of this list, using its Path attribute
        /// as the download URL.
        /// </summary>
        public abstract void Download(XmlNodeList xmlFileNode, string appliedVer, string appName, string payloadPath);
        public abstract event System.EventHandler<AutoUpdateLib.Model.UpdateManagerEventArgs> SchemaDownloadCompleted;
        public abstract event System.EventHandler<AutoUpdateLib.Model.UpdateManagerEventArgs> PayloadDownloadCompleted;
        public abstract event System.EventHandler<AutoUpdateLib.Model.UpdateManagerEventArgs> DownloaderMessage;
        public abstract event System.EventHandler<AutoUpdateLib.Model.UpdateManagerEventArgs> DownloaderException;
        public abstract event System.EventHandler<AutoUpdateLib.Model.UpdateManagerEventArgs> DownloadProgress;
    }
}
