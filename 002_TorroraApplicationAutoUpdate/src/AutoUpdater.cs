/*
 * Coordinates update checks, downloads and the installer launch by wrapping an UpdateManager and
 * keeping download state in registry keys through RegistryManager. The constructor builds the
 * manager, subscribes private handlers to its events, prunes old version folders and prepares a
 * task that runs CheckForUpdate. A check first looks for an earlier download that is verified and
 * unexpired and raises UpdateAvailable for it; otherwise it asks the server, and the schema
 * handler raises DownloadAvailable or NoDownloadAvailable. The caller then calls DownloadUpdate,
 * and the payload handler records date, path and version, verifies the signature and raises
 * DownloadCompleted or SignatureVerificationFailed. Most failures call ResetDownload, which clears
 * those registry keys and deletes the whole local update folder.
 */
using System;
using System.IO;
using Torrora.Application.Utilities;
using Torrora.Application.Utilities.Constants;
using Torrora.Application.Utilities.FileSystem;
using Net.Torrora.AutoUpdateLib;
using Net.Torrora.AutoUpdateLib.Model;
using Torrora.Application.Logging;
using Torrora.Application.Tasks;
using OperatingSystem = Torrora.Application.Utilities.OperatingSystem;
using SystemEnvironment = Torrora.Application.Utilities.SystemEnvironment;

namespace Torrora.Application.AutoUpdate
{
    /// <summary>
    /// This class manages the autoupdate process.
    /// </summary>
    public class AutoUpdater : DisposableBase
    {
        // Public Events
        #region Events
        /// <summary>
        /// Fires when the download prorgress changes.
        /// </summary>
        public event EventHandler<ProgressEventArgs> DownloadProgress;

        /// <summary>
        /// Fires when an update has been found and downloaded and is ready for execution.
        /// </summary>
        public event EventHandler UpdateAvailable;

        /// <summary>
        /// Fires when a new download is available to begin downloading.
        /// </summary>
        public event EventHandler<DownloadAvailableEventArgs> DownloadAvailable;

        /// <summary>
        /// Fires when the check for updates found no available updates.
        /// </summary>
        public event EventHandler NoDownloadAvailable;

        /// <summary>
        /// Fires when the download failed or could not be verified.
        /// </summary>
        public event EventHandler DownloadFailed;

        /// <summary>
        /// Fires when the download completes.
        /// </summary>
        public event EventHandler DownloadCompleted;

        /// <summary>
        /// Fires when signature verification fails.
        /// </summary>
        public event EventHandler SignatureVerificationFailed;
        #endregion

        #region Constants
        /// <summary>
        /// Fallback when no download date is stored; it does not parse as a number, so the expiry
        /// check in OutstandingUpdate uses its own default time.
        /// </summary>
        private const string DefaultDownloadDate = "";
        private const int DefaultUpdateStatus = 0;
        /// <summary>
        /// Used only when the registry holds no schema URL, or an empty one.
        /// </summary>
        private const string DefaultSchemaURL = "https://updates.example/softwareupgrade/MediaSync/AutoUpdate.xml";
        private const string DefaultSchemaName = "AutoUpdate.xml";
        private const string AppName = "MediaSync";
        #endregion

        #region Member Variables
        /// <summary>
        /// Read once in the constructor, and every later server request and version comparison uses
        /// this copy, so a version installed while this object lives is not seen until a new
        /// AutoUpdater is created.
        /// </summary>
        private readonly VersionInfo _installedVersion;
        private readonly LogManager _logManager;

        /// <summary>
        /// Backing field for CheckAtStartup; the constructor writes it directly so that loading the
        /// value does not write it back to the registry.
        /// </summary>
        private bool _checkAtStartup;
        private Task _startupCheckTask;
        private UpdateManager _updateManager;

        #endregion
        /// <summary>
        /// Root folder for downloaded updates, with one child folder per version; ResetDownload
        /// deletes this whole tree and CleanUpdateFolder prunes its older children.
        /// </summary>
        private static readonly string __defaultLocalPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\Example Vendor\\Media Sync\\AutoUpdate\\Updates\\";

        #region Properties
        public bool RanOnStartup { get; set; }
        public bool CheckAtStartup
        {
            get
            {
                return _checkAtStartup;
            }
            set
            {
                _checkAtStartup = value;
                // Persisted as the text of bool.ToString, so the stored value is "True" or
                // "False".
                RegistryManager.SetAutoUpdateKey("CheckOnStartup", value.ToString());
            }
        }
        #endregion

        #region Constructor
        /// <summary>
        /// Constructor
        /// </summary>
        public AutoUpdater()
        {
            try
            {
                // InitUpdateManager and CleanUpdateFolder both depend on this logger, and the
                // catch block below uses it if it is set.
                _logManager = LogManager.BBMSLogger;

                InitUpdateManager(); // NOTE: This uses _logManager.  It must be set first.

                // Handlers are attached before any call reaches the manager, so no message,
                // exception, schema or payload result from it is missed.
                _updateManager.UpdateManagerException += HandleUpdateException;
                _updateManager.UpdateManagerMessage += HandleUpdateMessage;
                _updateManager.UpdateManagerSchemaDownloaded += HandleSchemaDownloaded;
                _updateManager.UpdateManagerPayloadDownloaded += HandlePayloadDownloaded;
                _updateManager.UpdateManagerDownloadProgress += HandleDownloadProgress;

                // Get Info
                var versionDownloaded = RegistryManager.GetVersionDownloaded();
                // Saved once here; it is the version sent to the server and compared against the
                // downloaded version from then on.
                _installedVersion = RegistryManager.GetInstalledVersion();

                try
                {
                    // If the stored value cannot be read as a boolean, the setter below turns
                    // startup checks on and writes "True" back, so the next start reads a valid
                    // value.
                    _checkAtStartup = RegistryManager.GetCheckOnStartUp();
                }
                catch (Exception e) when (e is InvalidCastException || e is FormatException)
                {
                    CheckAtStartup = true;
                }

                RanOnStartup = false;

                _logManager.WriteToLog(LogConstants.LOG_ID_INSTALLED_VER, _installedVersion.ToString());
                _logManager.WriteToLog(LogConstants.LOG_ID_LAST_DOWNLOAD_VER, versionDownloaded.ToString());

                // Runs on every construction; it removes folders for versions older than the
                // installed one and needs both the logger and the update manager to be set.
                CleanUpdateFolder();

                _startupCheckTask = new Task("AutoUpdate Startup Task");
                // Only registers CheckForUpdate; nothing runs until DoStartupCheck schedules the
                // task.
                _startupCheckTask.AddOperation(CheckForUpdate); // NOTE: This uses different _updateManager & _logManager params.  DON'T MOVE!
            }
            catch (Exception exception) // NOTE: _logManager and _updateManager are tightly coupled.
            {
                // The logger itself may be what failed, so it is used only if it was set; the
                // exception is then rethrown and construction fails.
                if (_logManager != null)
                {
                    _logManager.WriteExceptionToLog(exception, LogConstants.LOG_ID_GENERAL_ERROR);
                }

                throw;
            }
        }
        #endregion

        #region Helpers
        /// <summary>
        /// Percentage is clamped to 0..100 in the constructor, so subscribers never see a value
        /// outside that range; for example -5 becomes 0 and 150 becomes 100.
        /// </summary>
        public sealed class ProgressEventArgs : EventArgs
        {
            public int Percentage { get; private set; }

            public ProgressEventArgs(int percentage)
            {
                if (percentage < 0) { percentage = 0; }
                else if (percentage > 100) { percentage = 100; }

                Percentage = percentage;
            }
        }
        #endregion

        // Public Methods
        #region Methods
        /// <summary>
        /// Disposes managed and unmanaged objects owned by this object.
        /// </summary>
        /// <param name="disposing">True if managed object disposal should occur, false otherwise.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Only the startup task is cancelled here; the handlers attached to _updateManager
                // stay subscribed.
                if (_startupCheckTask != null) { _startupCheckTask.Cancel(); }
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Executes the update utility to finalize the update.
        /// </summary>
        /// <returns>True if execution succeeded, false otherwise</returns>
        public bool ExecuteLatestUpdate()
        {
            string updaterPath;
            try
            {
                // If the path cannot be read, the method returns false without logging and without
                // resetting the stored download.
                updaterPath = RegistryManager.GetUpdatePath();
            }
            catch
            {
                return false;
            }
            var executedSuccessfully = false;
            try
            {
                // Success means only that ExecuteUpdate returned SignatureState.NoErrors; any
                // other state counts as failure.
                executedSuccessfully = _updateManager.ExecuteUpdate(updaterPath, true, SignatureType.IMTrusted) == SignatureState.NoErrors;

                if (!executedSuccessfully)
                {
                    // A failed run discards the stored download, so the next check goes back to
                    // the server instead of offering the same file again.
                    ResetDownload();
                }
            }
            catch (Exception e)
            {
                // An exception is logged and false is returned, but the stored download is kept.
                _logManager.WriteExceptionToLog(e, LogConstants.LOG_ID_UNHANDLED_EXCEPTION);
            }

            return executedSuccessfully;
        }

        /// <summary>
        /// Begins the update process.  Fires UpdateAvailable if previously downloaded update is available
        /// otherwise talks to the server if autocheck enabled.
        /// </summary>
        public void CheckForUpdate()
        {
            // When a verified, unexpired download already exists the server is not contacted;
            // otherwise the result comes back through HandleSchemaDownloaded or
            // HandleUpdateException.
            if (!OutstandingUpdate())
            {
                // Kick off the update manager
                _updateManager.CheckForUpdate(_installedVersion);
            }
            else if (UpdateAvailable != null)
            {
                // Raised only if there is a subscriber; with none, an outstanding update is found
                // but nothing is reported and no server check is made.
                UpdateAvailable(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Checks to see if the current user has proper admin priveleges to update
        /// </summary>
        /// <returns>True if user can install, false otherwise</returns>
        public bool UserCanInstall()
        {
            bool userCanInstall;
            // Every OS value other than WindowsXP counts as the self-elevating case, so admin
            // rights are checked only on WindowsXP.
            bool isVista = SystemEnvironment.Instance.GetOsVersion() != OperatingSystem.WindowsXP;

            // If OS is Vista, the executable will elevate itself to admin,
            // and ask for the user to authorize. So let the user get through if they are not an admin.
            // Otherwise, check if they are an admin.
            userCanInstall = isVista || SystemUser.HasAdminAccess;
            return userCanInstall;
        }

        /// <summary>
        /// Cancels the current download.
        /// </summary>
        public void CancelDownload()
        {
            // The update manager does the cancelling; this class does not reset its own registry
            // state here.
            _updateManager.CancelJob();
        }

        /// <summary>
        /// Determines whether an update was previously downloaded.
        /// </summary>
        /// <returns>True if an update was previously downloaded.</returns>
        public bool OutstandingUpdate()
        {
            // The downloaded version is read fresh from the registry on each call, so resets made
            // since construction are taken into account.
            var downloadedVersion = RegistryManager.GetVersionDownloaded();
            return OutstandingUpdate(_installedVersion, downloadedVersion);
        }

        /// <summary>
        /// Begins the retrieval of the update and location of the update executable.
        /// </summary>
        public void DownloadUpdate()
        {
            // Downloads for the version saved at construction; progress and the result are
            // reported through the UpdateManager events subscribed in the constructor.
            _updateManager.GetPayload(_installedVersion);
        }

        /// <summary>
        /// Initializes _updateManager
        /// </summary>
        private void InitUpdateManager()
        {
            // Paths
            string localPath = __defaultLocalPath;

            // Create UpdateManager
            String schemaName = RegistryManager.GetUpdateSchemaName() ?? DefaultSchemaName;
            // The schema name falls back only when null, while the URL also falls back when empty.
            String schemaURL = RegistryManager.GetUpdateSchemaUrl();
            if (string.IsNullOrEmpty(schemaURL))
            {
                schemaURL = DefaultSchemaURL;
            }
            // Every download and check in this class goes through this single instance, created
            // once per AutoUpdater.
            _updateManager = new UpdateManager(AppName, localPath, schemaName, schemaURL, UpdateManagerType.ABOSS);
        }

        /// <summary>
        /// Determines if an outstanding update exists
        /// </summary>
        /// <param name="installedVersion">Software installed on computer</param>
        /// <param name="downloadedVersion">Last downloaded software version</param>
        /// <returns>True if update has been previously downloaded, false otherwise</returns>
        private bool OutstandingUpdate(VersionInfo installedVersion, VersionInfo downloadedVersion)
        {
            bool outstandingVersion = false;            
            // The stored date is the file-time text written by HandlePayloadDownloaded.
            string strDate = RegistryManager.GetDownloadDate() ?? DefaultDownloadDate;
            string updatePath = RegistryManager.GetUpdatePath() ?? string.Empty;
                        
            var status = RegistryManager.GetUpdateStatus();
            // A missing status value is treated as 0, which counts as no unfinished install.
            int intStatus = status.HasValue ? status.GetValueOrDefault() : DefaultUpdateStatus;

            // A missing or unrecorded update file ends the check early and leaves the registry
            // untouched.
            if (!File.Exists(updatePath))
            {
                return false;
            }

            // The signature is checked before the version test, so a file that fails verification
            // is discarded even when its version is newer.
            if (_updateManager.VerifySignature(updatePath, true, SignatureType.IMTrusted) != SignatureState.NoErrors)
            {
                ResetDownload();
                _logManager.WriteToLog(LogConstants.LOG_ID_APPLICABLE_UPDATES, LogConstants.SIGNATURE_INVALID);
                return false;
            }

            // A download counts as outstanding when its version is newer than the installed one,
            // for example installed 2.0 and downloaded 2.1.
            if (installedVersion < downloadedVersion)
            {
                _logManager.WriteToLog(LogConstants.LOG_ID_DOWNLOAD_FOUND);
                outstandingVersion = true;
            }

            // A non-zero status marks the download outstanding even when its version is not newer
            // than the installed one.
            if (intStatus != 0)
            {
                _logManager.WriteToLog(LogConstants.LOG_ID_INCOMPLETE_INSTALL);
                outstandingVersion = true;
            }

            if (outstandingVersion)
            {
                // if content is over 7 days old warn user and redownload the content
                DateTime sixDaysAgo = DateTime.Now.AddDays(-6);
                // Default used when the stored date does not parse: six days ago plus the seven
                // days added below is tomorrow, so such a download is not expired.
                DateTime downloaded = sixDaysAgo.ToUniversalTime();
                long lLongTime;
                // A parsed file time replaces the default; a download stored eight days ago gives
                // a time one day in the past after adding seven days, so it expires.
                if (long.TryParse(strDate, out lLongTime))
                {
                    downloaded = DateTime.FromFileTimeUtc(lLongTime);
                }

                // An expired download is reset and reported as not outstanding, so the next
                // CheckForUpdate goes back to the server.
                if (downloaded.AddDays(7) < DateTime.Now.ToUniversalTime())
                {
                    _logManager.WriteToLog(LogConstants.LOG_ID_DOWNLOAD_EXPIRED);
                    ResetDownload();
                    outstandingVersion = false;
                }
            }

            return outstandingVersion;            
        }    
        
        /// <summary>
        /// Deletes the update folder, and resets release information in the registry
        /// </summary>
        private void ResetDownload()
        {
            try
            {
                _logManager.WriteToLog(LogConstants.LOG_ID_RESET_DOWNLOAD_VER);
                // The registry keys are cleared before the folder is deleted, so a failed delete
                // still leaves the registry reset and OutstandingUpdate returns false once the
                // path is empty.
                RegistryManager.SetAutoUpdateKey("UpdateDownloadDate", string.Empty);
                RegistryManager.SetAutoUpdateKey("VersionDownloaded", string.Empty);
                RegistryManager.SetAutoUpdateKey("UpdatePath", string.Empty);
                // Recursive delete of the whole update root, which removes the folders of every
                // version, not just the latest.
                Directory.Delete(__defaultLocalPath, true);
            }
            catch (IOException)
            {
                // This exception is thrown if the file can't be deleted due to a sharing violation or folder not empty
            }
            catch (UnauthorizedAccessException)
            {
                // This exception is thrown if the invoker does not have write permissions to the directory
            }
            catch (Exception e)
            {
                // Exceptions reaching this block are passed to the helper, and only those it does
                // not recognise are logged as unhandled.
                if (!IsExceptionThrowableByDirectoryDelete(e))
                {
                    _logManager.WriteExceptionToLog(e, LogConstants.LOG_ID_UNHANDLED_EXCEPTION);
                }
            }
        }

        /// <summary>
        /// Helper function used to differentiate between exceptions the logging system cares about and ones
        /// that it can ignore for the purposes of logging.
        /// </summary>
        /// <param name="e">The exception.</param>
        /// <returns>True if Directory.Delete can throw the exception and it should be ignored, false otherwise.
        /// </returns>
        private bool IsExceptionThrowableByDirectoryDelete(Exception e)
        {
            // These are returned as ignorable without being logged.
            if (e is IOException || e is UnauthorizedAccessException || e is DirectoryNotFoundException)
            {
                return true;
            }

            // If we hit this, Directory.Delete regression or changes have been introduced, at least according
            // to it's MSDN doc.  Log appropriately.
            if (e is ArgumentException || e is PathTooLongException)
            {
                // ArgumentException and PathTooLongException are still treated as ignorable, but
                // they are logged under LOG_ID_UBER_DEBUG first.
                _logManager.WriteExceptionToLog(e, LogConstants.LOG_ID_UBER_DEBUG);
                return true;
            }

            // Any other exception type returns false, and ResetDownload then logs it as unhandled.
            return false;
        }

        /// <summary>
        /// Looks in the folder 'Updates' and deletes any folders other that folder for the current version installed.
        /// This function safely swallows exceptions, but logs any encountered.
        /// NOTE: ** This must be always be called with _updateManager and _logManager intiailized! **
        /// </summary>
        private void CleanUpdateFolder()
        {
            try
            {
                // Reads the installed version from the registry again rather than using
                // _installedVersion, because the constructor calls this method before that field
                // is used here.
                VersionInfo version = RegistryManager.GetInstalledVersion();
                IFolderPath folderPath = new FolderPath(__defaultLocalPath);

                if (folderPath.Exists)
                {
                    var childFolders = folderPath.GetChildFolders();
                    foreach (IFolderPath childFolder in childFolders)
                    {
                        VersionInfo folderVersion = null;
                        try
                        {
                            // Each child folder name is parsed as a version; a name that throws
                            // FormatException or OverflowException leaves folderVersion null, and
                            // that folder is kept.
                            folderVersion = new VersionInfo(childFolder.FileName);
                        }
                        catch (FormatException)
                        {
                            // Oh well, we'll just skip deleting this time...
                        }
                        catch (OverflowException)
                        {
                            // Oh well, we'll just skip deleting this time...
                        }

                        // Only strictly older folders are deleted; with 3.2 installed, "3.1" is
                        // removed while "3.2" and "3.3" are kept.
                        if ((folderVersion != null) && version > folderVersion)
                        {
                            try
                            {
                                // A failed delete is logged and the loop moves on to the next
                                // folder.
                                childFolder.Delete(FolderDeleteOptions.AllFilesAndFolders);
                            }
                            catch (IOException ioe)
                            {
                                _logManager.WriteExceptionToLog(ioe, LogConstants.LOG_ID_GENERAL_ERROR);
                            }
                        }
                    }
                }
            }
            catch (IOException ioe)
            {
                _logManager.WriteExceptionToLog(ioe, LogConstants.LOG_ID_GENERAL_ERROR);
            }
            catch (Exception e)
            {
                // Any other failure stops the cleanup and is logged twice, as an exception and as
                // a readable message; nothing is rethrown, so construction goes on.
                _logManager.WriteExceptionToLog(e, LogConstants.LOG_ID_UNHANDLED_EXCEPTION);
                _logManager.WriteToLog(LogConstants.LOG_ID_GENERAL_ERROR, string.Format("ERROR: {0} occured while cleaning old update folders.", e.Message));
            }
        }
        
        /// <summary>
        /// Handles talk to the user events from the update manager
        /// </summary>
        /// <param name="sender">Sender object</param>
        /// <param name="e">Msg event args</param>
        private void HandleUpdateMessage(object sender, UpdateManagerEventArgs e)
        {
            // Messages are only written to the log under their own ID; they do not reach the
            // subscribers of this class.
            UpdateMessage msg = e.UpdateMessage;
            _logManager.WriteToLog(msg.MessageID, msg.Message);
        }

        /// <summary>
        /// Handles exceptions arising in the update process
        /// </summary>
        /// <param name="sender">Sender object</param>
        /// <param name="e">Exception event args</param>
        private void HandleUpdateException(object sender, UpdateManagerEventArgs e)
        {
            var updateException = e.UpdateException;
            _logManager.WriteExceptionToLog(updateException, LogConstants.LOG_ID_UPGRADE_ERROR);
            // Any error reported by the update manager discards the stored download before
            // subscribers are told.
            ResetDownload();
            if (DownloadFailed != null)
            {
                DownloadFailed(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Determines whether there is an update available, and notifies information about the update.
        /// Called after schema is downloaded.
        /// </summary>
        /// <param name="sender">Sender object</param>
        /// <param name="e">Schema downloaded event args</param>
        private void HandleSchemaDownloaded(object sender, UpdateManagerEventArgs e)
        {
            try
            {
                UpdateSchema schema = e.UpdateSchema;

                string installedVersion = RegistryManager.GetInstalledVersion().ToString();
                _logManager.WriteToLog(LogConstants.LOG_ID_MAX_AVAILABLE_UPDATE, schema.MaxAvailableUpdate);
                _logManager.WriteToLog(LogConstants.LOG_ID_INSTALLED_VER, installedVersion);

                // Both Update and FallForwardUpdate only announce the download; nothing is fetched
                // until a caller calls DownloadUpdate.
                if (schema.CurrentVersionCommand == UpdateCommand.Update || schema.CurrentVersionCommand == UpdateCommand.FallForwardUpdate)
                {
                    _logManager.WriteToLog(LogConstants.LOG_ID_APPLICABLE_UPDATES, schema.CurrentVersionMaxUpdate);
                    _logManager.WriteToLog(LogConstants.LOG_ID_INSTRUCTIONS_FOUND);

                    if (DownloadAvailable != null)
                    {
                        // Subscribers receive the WhatsNewUrl from the schema.
                        DownloadAvailable(this, new DownloadAvailableEventArgs(e.UpdateSchema.WhatsNewUrl));
                    }
                }
                else if (schema.CurrentVersionCommand == UpdateCommand.FallForwardNoUpdate)
                {
                    // FallForwardNoUpdate and NoUpdate behave the same apart from the logged
                    // reason: subscribers are told, then any stored download is reset.
                    _logManager.WriteToLog(LogConstants.LOG_ID_APPLICABLE_UPDATES, LogConstants.VERSION_NOT_FOUND);
                    if (NoDownloadAvailable != null)
                    {
                        NoDownloadAvailable(this, EventArgs.Empty);
                    }
                    ResetDownload();
                }
                else if (schema.CurrentVersionCommand == UpdateCommand.NoUpdate)
                {
                    _logManager.WriteToLog(LogConstants.LOG_ID_APPLICABLE_UPDATES, LogConstants.UPDATE_NOT_REQUIRED);
                    if (NoDownloadAvailable != null)
                    {
                        NoDownloadAvailable(this, EventArgs.Empty);
                    }
                    ResetDownload();
                }
                else if (schema.CurrentVersionCommand == UpdateCommand.Invalid)
                {
                    _logManager.WriteToLog(LogConstants.LOG_ID_APPLICABLE_UPDATES, LogConstants.VERSION_INVALID);
                    ResetDownload();
                    // This write comes after ResetDownload because the reset sets
                    // VersionDownloaded to empty and would overwrite the marker. Command values
                    // not handled above raise no event.
                    RegistryManager.SetAutoUpdateKey("VersionDownloaded", "-1");
                    if (NoDownloadAvailable != null)
                    {
                        NoDownloadAvailable(this, EventArgs.Empty);
                    }
                }
            }
            catch (UpdateException)
            {
                // An UpdateException raises DownloadFailed but does not reset the stored download.
                if (DownloadFailed != null)
                {
                    DownloadFailed(this, EventArgs.Empty);
                }
            }
            catch (Exception exception)
            {
                // Other exceptions are logged and the download is reset, but no event is raised,
                // so subscribers hear nothing.
                _logManager.WriteExceptionToLog(exception, LogConstants.LOG_ID_UNHANDLED_EXCEPTION);
                ResetDownload();
            }
        }

        /// <summary>
        /// Sets the payload information in the registry, and notifies clients that the update is ready for installation
        /// </summary>
        /// <param name="sender">Sender object</param>
        /// <param name="e">Payload location event args</param>
        private void HandlePayloadDownloaded(object sender, UpdateManagerEventArgs e)
        {
            UpdatePayload payload = e.UpdatePayload;
            // The date is stored as a UTC file time, which OutstandingUpdate parses back for its
            // seven-day expiry check.
            RegistryManager.SetAutoUpdateKey("UpdateDownloadDate", DateTime.Now.ToFileTimeUtc().ToString());
            RegistryManager.SetAutoUpdateKey("UpdatePath", payload.ExecutionFilePath);
            RegistryManager.SetAutoUpdateKey("VersionDownloaded", payload.PayloadVersion);

            // The payload is recorded before it is verified, and on failure ResetDownload clears
            // those keys again.
            if (_updateManager.VerifySignature(payload.ExecutionFilePath, true, SignatureType.IMTrusted) != SignatureState.NoErrors)
            {
                _logManager.WriteToLog(LogConstants.LOG_ID_APPLICABLE_UPDATES, LogConstants.SIGNATURE_INVALID);
                ResetDownload();
                if (SignatureVerificationFailed != null)
                {
                    SignatureVerificationFailed(this, EventArgs.Empty);
                }
            }
            else if (DownloadCompleted != null)
            {
                DownloadCompleted(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Handles download progress and raises the download progress event.
        /// </summary>
        /// <param name="sender">Sender object.</param>
        /// <param name="updateManagerArgs">The download progress information.</param>
        private void HandleDownloadProgress(object sender, UpdateManagerEventArgs updateManagerArgs)
        {
            if (DownloadProgress != null)
            {
                // The manager's percent is clamped to 0..100 by ProgressEventArgs before
                // subscribers see it.
                DownloadProgress(this, new ProgressEventArgs(updateManagerArgs.Percent));
            }
        }
        #endregion

        #region DoOperations
        /// <summary>
        /// Performs a background update check if flag is set
        /// </summary>
        public void DoStartupCheck()
        {
            if (_checkAtStartup)
            {
                // Runs CheckForUpdate twenty seconds after this call and only when startup checks
                // are enabled, so handlers for the events should be attached before calling this
                // method.
                _startupCheckTask.RunOnThreadPoolAfter(TimeSpan.FromSeconds(20));
            }
        }
        #endregion
    }
}
