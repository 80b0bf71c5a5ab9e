/*
 * Downloads an update schema and then a payload over HTTP through one shared WebClient, so only
 * one transfer runs at a time. A request made while the client is busy is reported as a failure
 * event instead of being queued. CheckForUpdate and Download each tag their asynchronous transfer
 * with a DownloadToken, and the single completion handler reads that token to tell the two kinds
 * apart. After a schema download it parses the file with SchemaParser and raises
 * SchemaDownloadCompleted. After a payload download it parses the same schema file again to
 * rebuild the saved path, then raises PayloadDownloadCompleted. The failure paths shown report
 * problems as DownloaderException events carrying a FailureReason.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Net;
using System.Xml;
using Net.Torrora.AutoUpdateLib.Model;
using Torrora.Application.Utilities;

namespace Net.Torrora.AutoUpdateLib
{
    public class HTTPDownloader : Downloader
    {
        // Constants
        private static string SCHEMA_XML_ATTRIB_FILE_PATH = "Path";

        /// <summary>
        /// Supplies PayloadPath, SchemaFileName and AppVersion when the completion handler re-reads
        /// the schema. These must point to the file CheckForUpdate wrote, or the parser opens a
        /// different file.
        /// </summary>
        private readonly UpdateManager _updateManager;

        /// <summary>
        /// One client for all transfers: its IsBusy flag is the only guard against overlapping
        /// downloads.
        /// </summary>
        private readonly WebClient _webClient;

        #region Event props
        public override event EventHandler<UpdateManagerEventArgs> SchemaDownloadCompleted;
        public override event EventHandler<UpdateManagerEventArgs> PayloadDownloadCompleted;
        public override event EventHandler<UpdateManagerEventArgs> DownloaderMessage;
        public override event EventHandler<UpdateManagerEventArgs> DownloaderException;
        public override event EventHandler<UpdateManagerEventArgs> DownloadProgress;
        #endregion

        public HTTPDownloader(UpdateManager updateManager)
        {
            _updateManager = updateManager;

            _webClient = new WebClient();

            // Handlers are attached once here, so every transfer started on this client reaches
            // the same completion and progress logic.
            _webClient.DownloadFileCompleted += DownloadFileCompleted;
            _webClient.DownloadProgressChanged += DownloadProgressChanged;
        }

        private void DownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
        {
            // Forwards the client's percentage unchanged, and raises nothing when there are no
            // subscribers.
            if (DownloadProgress != null)
            {
                DownloadProgress(this, new UpdateManagerEventArgs(e.ProgressPercentage));
            }

        }

        public override void Cancel(string appName)
        {
            // The client still fires its completion event with Cancelled set, which becomes an
            // ErrorCancelled event in DownloadFileCompleted.
            _webClient.CancelAsync();
        }

        public override void CheckForUpdate(VersionInfo currentVersion, string appName, string schemaFile, string payloadPath, string schemaURL)
        {
            if (!_webClient.IsBusy)
            {

                var token = new DownloadToken("SCHEMA_DOWNLOAD");
                // The target folder must exist before DownloadFileAsync writes into it.
                if (!Directory.Exists(payloadPath))
                {
                    Directory.CreateDirectory(payloadPath);
                }

                try
                {
                    _webClient.DownloadFileAsync(new Uri(schemaURL), payloadPath + schemaFile, token);
                } catch(UriFormatException)
                {
                    GenerateExceptionMessage("Attempted to run DownloadFile on an invaild URI: " + schemaURL, UpdateManagerEventArgs.FailureReason.ErrorInvaliduri);
                }
            }
            else
            {
                GenerateExceptionMessage("Schema Download Failed: Update already in Progress", UpdateManagerEventArgs.FailureReason.ErrorDownloadInProgress);
            }

        }

        public override void Download(XmlNodeList xmlFileList, string appliedVer, string appName, string payloadPath)
        {
            if (!_webClient.IsBusy)
            {
                // Only the first node is used. Its Path attribute is the full download URL, and
                // the local name comes from Utils.getFileName applied to it.
                XmlNode fileElement = xmlFileList[0];
                string filePath = fileElement.Attributes.GetNamedItem(SCHEMA_XML_ATTRIB_FILE_PATH).InnerText;
                string fileName = Utils.getFileName(filePath);
                var token = new DownloadToken("PAYLOAD_DOWNLOAD");
                // The version travels in the token so the completion handler can rebuild the same
                // folder path.
                token.DownloadVersion = appliedVer;
                string sDir = Path.Combine(payloadPath, appliedVer);
                if (!Directory.Exists(sDir))
                {
                    Directory.CreateDirectory(sDir);
                }
                _webClient.DownloadFileAsync(new Uri(filePath), Path.Combine(sDir, fileName), token);
            }
            else
            {
                GenerateExceptionMessage("Payload Download Failed: Update already in Progress", UpdateManagerEventArgs.FailureReason.ErrorDownloadInProgress);
            }
        }

        /// <summary>
        /// Raises DownloaderMessage with only the message slot filled, and only when someone has
        /// subscribed.
        /// </summary>
        protected void GenerateMessage(UpdateMessage msg)
        {
            if (DownloaderMessage != null)
            {
                DownloaderMessage(this, new UpdateManagerEventArgs(null, msg, null, null, null));
            }
        }

        protected void GenerateExceptionMessage(string exceptionMessage, UpdateManagerEventArgs.FailureReason reason)
        {
            // The UpdateException only carries the text inside the event arguments and is not
            // thrown.
            UpdateException ue = new UpdateException(exceptionMessage);
            if (DownloaderException != null)
            {
                DownloaderException(this, new UpdateManagerEventArgs(ue, reason));
            }
        }

        private void DownloadFileCompleted(object sender, AsyncCompletedEventArgs e)
        {
            // UserState is the token passed to DownloadFileAsync, so it identifies which kind of
            // transfer finished.
            var token = (DownloadToken)e.UserState;
            // Cancellation is handled here for both transfer kinds before the switch runs.
            if (e.Cancelled)
            {
                GenerateExceptionMessage("Download cancelled", UpdateManagerEventArgs.FailureReason.ErrorCancelled);
                return;
            }
            switch (token.TokenType)
            {
                case "SCHEMA_DOWNLOAD":
                    {
                        if (!e.Cancelled)
                        {
                            // Every transfer error is reported as Error404, whatever its real
                            // cause.
                            if (e.Error != null) //Could not pull schema file - possibly it is 404
                            {
                                GenerateExceptionMessage(e.Error.Message, UpdateManagerEventArgs.FailureReason.Error404);
                                return;
                            }
                            // The schema is parsed only when SchemaDownloadCompleted has a
                            // subscriber; otherwise the downloaded file is left unread.
                            if (SchemaDownloadCompleted != null)
                            {
                                // Reads PayloadPath plus SchemaFileName, which must match the path
                                // that CheckForUpdate downloaded to.
                                SchemaParser sp = new SchemaParser(
                                        _updateManager.PayloadPath + _updateManager.SchemaFileName,
                                        _updateManager.AppVersion
                                    );
                                try
                                {
                                    UpdateSchema us = sp.ProcessSchemaXML();
                                    SchemaDownloadCompleted(this, new UpdateManagerEventArgs(us));
                                }
                                catch (UpdateException ex)
                                {
                                    GenerateExceptionMessage(ex.Message, UpdateManagerEventArgs.FailureReason.ErrorSchemaParseFailed);
                                }
                            }
                        }
                        break;
                    }
                case "PAYLOAD_DOWNLOAD":
                    {
                        if (!e.Cancelled)
                        {
                            if (e.Error != null) //Could not pull payload - possibly it is 404
                            {
                                GenerateExceptionMessage(e.Error.Message, UpdateManagerEventArgs.FailureReason.Error404);
                                return;
                            }
                            // The payload's file name is not kept from Download, so the schema is
                            // parsed again to find the applicable File node. The path is rebuilt
                            // as PayloadPath\version\name.
                            if (PayloadDownloadCompleted != null)
                            {
                                SchemaParser sp = new SchemaParser(
                                    _updateManager.PayloadPath + _updateManager.SchemaFileName,
                                    _updateManager.AppVersion
                                );
                                try
                                {
                                    XmlNode payloadNode = sp.ProcessPayloadSchemaXML();
                                    string fileName = Utils.getFileName(payloadNode.SelectSingleNode(SchemaParser.SCHEMA_XML_NODE_FILE).Attributes.GetNamedItem(SCHEMA_XML_ATTRIB_FILE_PATH).InnerText);
                                    string targetPath = Path.Combine(Path.Combine(_updateManager.PayloadPath, token.DownloadVersion), fileName);
                                    UpdatePayload up = new UpdatePayload(token.DownloadVersion, targetPath);
                                    PayloadDownloadCompleted(this, new UpdateManagerEventArgs(up));
                                }
                                catch (UpdateException ex)
                                {
                                    // A schema that no longer gives an install path for this
                                    // version is also reported as Error404.
                                    GenerateExceptionMessage(ex.Message, UpdateManagerEventArgs.FailureReason.Error404);
                                }
                            }
                        }
                        break;
                    }
                // Tokens are only ever created with the two types above, so this branch is not
                // reached by this class's own calls.
                default:
                    {
                        break;
                    }
            }
        }
    }

    /// <summary>
    /// Per-transfer state passed as the WebClient user token. It holds the transfer kind and, for
    /// payloads, the version folder name.
    /// </summary>
    class DownloadToken
    {
        public DownloadToken(string tokenType)
        {
            m_tokenType = tokenType;
        }

        private string m_downloadVersion;
        private string m_tokenType;
        public string TokenType { get { return m_tokenType; } set { m_tokenType = value; } }
        public string DownloadVersion { get { return m_downloadVersion; } set { m_downloadVersion = value; } }
    }
}
