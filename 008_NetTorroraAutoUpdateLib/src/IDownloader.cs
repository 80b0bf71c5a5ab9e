using System;
using System.Xml;

using Torrora.Application.Utilities;
using Net.Torrora.AutoUpdateLib.Model;

namespace Net.Torrora.AutoUpdateLib
{
    /// <summary>
	/// Interface to be implemented by the download manager classes. This defines the custom methods and events to be 
	/// exposed by the different download manager implementations.
	/// </summary>	
	internal interface IDownloader
	{
		/// <summary>
		/// Cancels the download job of the specified application
		/// </summary>
		/// <param name="appName">The name of the application whose job needs to be cancelled</param>
		void Cancel (string appName);

		/// <summary>
		/// Launches download of the schema file
		/// </summary>
		/// <param name="currentVersion">Version of the application</param>
		/// <param name="appName">Name of the application</param>
		/// <param name="schemaFile">Name of the schema file to be downloaded</param>
		/// <param name="payloadPath">The local path to which the download needs to be saved</param>
		/// <param name="schemaURL">The location from where the config file(AutoUpdate.xml) should be downloaded from</param>
		void CheckForUpdate(VersionInfo currentVersion, string appName, string schemaFile, string payloadPath, string schemaURL);

        /// <summary>
		/// Launches download of the update payload files
		/// </summary>
		/// <param name="xmlFileNode">The list of updated files to be downloaded</param>
		/// <param name="appliedVer">The version number of the update returned in the schema</param>
		/// <param name="appName">The name of the application for which we would like to get an update</param>
		/// <param name="payloadPath">The local path to which the download needs to be saved</param>
		void Download (XmlNodeList xmlFileNode, string appliedVer, string appName, string payloadPath);

        /// <summary>
        /// Event to return schema download completed info.
        /// </summary>
		event EventHandler<UpdateManagerEventArgs> SchemaDownloadCompleted;

        /// <summary>
        /// Event to return payload download completed info.
        /// </summary>
		event EventHandler<UpdateManagerEventArgs> PayloadDownloadCompleted;

        /// <summary>
        /// Event to return schema download job status.
        /// </summary>
		event EventHandler<UpdateManagerEventArgs> DownloaderMessage;

        /// <summary>
        /// Event to return schema download error info.
        /// </summary>
		event EventHandler<UpdateManagerEventArgs> DownloaderException;

        /// <summary>
        /// Event to return update payload download progress info.
        /// </summary>
		event EventHandler<UpdateManagerEventArgs> DownloadProgress;
	}
}
