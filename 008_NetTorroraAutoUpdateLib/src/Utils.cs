/*
 * Holds the public enums for version results, signature checks, engines and service commands,
 * together with internal helpers. The helpers compare versions numerically, start or query a
 * Windows service, take the last segment of a slash-separated path, and look up message text by
 * numeric code. Each service helper creates its own ServiceController and disposes it in a finally
 * block, so calls share no state.
 */
using System;
using System.ServiceProcess;

using Net.Torrora.AutoUpdateLib.Model;
using Net.Torrora.AutoUpdateLib.Messaging;

namespace Net.Torrora.AutoUpdateLib
{
    /// <summary>
    /// Specifies VersionType meaning whether the version of the patch is a EQUAL, NEW_UPDATE or LEGACY with respect to current application version.
    /// </summary>
    public enum VerisonState
    {
        /// <summary>
        /// Specifies that the version of the patch is the same as the version of the application.
        /// </summary>
        EQUAL,
        /// <summary>
        /// Specifies that the version of the patch is newer than that of the current application version.
        /// </summary>
        NEW_UPDATE,
        /// <summary>
        /// Specifies that the version of the patch is older than the version of the current application.
        /// </summary>
        LEGACY
    }

    /// <summary>
    /// Specifies the type of signature of the download file
    /// </summary>
    public enum SignatureType
    {
        /// <summary>
        /// Selects the hash used by the file signature check; the default UpdateManager overloads
        /// pass SHA1.
        /// </summary>
        NONE,
        MD5,
        SHA1,
        IMTrusted = NONE
    }
    
    /// <summary>
    /// Specifies the type of update manager engine
    /// </summary>
    public enum UpdateManagerType
    {
        /// <summary>
        /// Specifies the use of the BITSDownloader for AutoUpdate downloads.
        /// </summary>
        BITS,
        /// <summary>
        /// Specifies the use of the HTTPDownloader for AutoUpdate downloads.
        /// </summary>
        HTTP,
        ABOSS = HTTP
    }

    /// <summary>
    /// Specifies the verification status of a file signature signature and digital certificate validation as part of the VerifySignature method invoked on the UpdateManager
    /// </summary>
    public enum SignatureState
    {
        /// <summary>
        /// NONE means every check passed, and ExecuteUpdate launches a file only for NONE. Each
        /// other member names the check that failed.
        /// </summary>
        NONE,
        FILE_NOT_FOUND,
        SIGNATURE_INVALID,
        SIGNATURE_HASH_INVALID,
        CERTIFICATE_NOT_FOUND,
        CERTIFICATE_CHAIN_INVALID,
        TORRORA_CERTIFICATE_NOT_FOUND,
        NoErrors = NONE
    }
    /// <summary>
    /// Specifies the status of download jobs.
    /// </summary>
    /// <remarks>
    /// Specifies the status of download jobs. When the AutoUpdateService is first started, a scan is launched to determine the current
    /// status of BITS download jobs. This enum is used to signify those states for use in managing the downlod jobs.
    /// </remarks>
    public enum BITSUpdateStatus
    {
        /// <summary>
        /// No Update job exists.
        /// </summary>
        NONE,
        /// <summary>
        /// Update schema download job exists.
        /// </summary>
        SCHEMA_JOB_EXISTS,
        /// <summary>
        /// Update payload download job exists.
        /// </summary>
        PAYLOAD_JOB_EXISTS,
        /// <summary>
        /// Update payload was successfully downloaded using BITS.
        /// </summary>
        PAYLOAD_DOWNLOADED
    }

    /// <summary>
    /// Specifies the commands to be sent to the AutoUpdateService
    /// </summary>
    public enum UpdateCommand
    {
        /// <summary>
        /// Attempts to download the job. If download succeeded already, launch job.
        /// </summary>
        CONTINUE,
        /// <summary>
        /// Initiates download of the payload.
        /// </summary>
        DOWNLOAD,
        /// <summary>
        /// Forces download of the currently downloaded payload. 
        /// </summary>
        FORCE,
        /// <summary>
        /// Cancels all download jobs in the queue
        /// </summary>
        STOP,
        /// <summary>
        /// Resets the AutoUpdateService state to a passive state. For use after the network becomes available.
        /// </summary>
        RESET,
        Update = DOWNLOAD, FallForwardUpdate = FORCE, NoUpdate = CONTINUE, FallForwardNoUpdate = RESET, Invalid = STOP
    }
    
    /// <summary>
    /// Utilities used by AutoUpdate.
    /// </summary>
    internal static class Utils
    {
        /// <summary>
        /// Compares the current version to the downloaded content version, to determine whether to launch the update or not.
        /// </summary>
        /// <param name="currentVersion"></param>
        /// <param name="updateVersion"></param>
        /// <returns>
        ///  VerisonState.EQUAL - if the two version strings are equal
        ///  VerisonState.NEW_UPDATE - if the update version is newer than the existing version
        ///  VerisonState.LEGACY - otherwise
        /// </returns>
        internal static VerisonState CompareVersions(string currentVersion, string updateVersion)
        {
            string[] oldVer, newVer;
            int oldVal, newVal;

            string[] splitter = { "." };

            // Null or empty versions count as 0, so an empty current version against 1.0 compares
            // 1 with 0 and yields NEW_UPDATE.
            if (string.IsNullOrEmpty(currentVersion))
            {
                currentVersion = "0";
            }

            if (string.IsNullOrEmpty(updateVersion))
            {
                updateVersion = "0";
            }

            // Only identical text returns EQUAL; versions that are numerically equal but written
            // differently do not reach this branch.
            if (currentVersion == updateVersion)
            {
                return VerisonState.EQUAL;
            }

            oldVer = currentVersion.Split(splitter, StringSplitOptions.None);
            newVer = updateVersion.Split(splitter, StringSplitOptions.None);

            // The loop covers the longer of the two versions, and a missing component counts as 0.
            // For example, 1.2 against 1.2.1 compares 1=1, then 2=2, then 1>0, giving NEW_UPDATE.
            int max = oldVer.Length;
            if (newVer.Length > max)
            {
                max = newVer.Length;
            }

            for (int i = 0; i < max; i++)
            {
                oldVal = 0;
                newVal = 0;

                if (newVer.Length > i)
                {
                    // Each component must parse as an int; a non-numeric part such as 2a makes
                    // int.Parse throw FormatException to the caller.
                    newVal = int.Parse(newVer[i]);
                }

                if (oldVer.Length > i)
                {
                    oldVal = int.Parse(oldVer[i]);
                }

                // The first differing component decides the result. For example, current 1.9
                // against update 1.10 compares 10 with 9 as numbers and returns NEW_UPDATE.
                if (newVal > oldVal)
                {
                    return VerisonState.NEW_UPDATE;
                }

                if (newVal < oldVal)
                {
                    return VerisonState.LEGACY;
                }
            }
            // This is reached only when every component is numerically equal but the text
            // differed, such as 1.0 against 1 or 01 against 1, and it returns LEGACY.
            return VerisonState.LEGACY;
        }
    
        /// <summary>
        /// Starts the Windows Service specified.
        /// </summary>
        /// <param name="serviceName">Name of the Windows Service which needs to be started.</param>
        internal static void StartService(string serviceName) 
        {
            System.ServiceProcess.ServiceController service = null;

            try
            {
                service = new System.ServiceProcess.ServiceController(serviceName);

                // A service that is running or already starting is left alone, and Start only
                // requests the start without waiting for Running.
                if (service.Status != ServiceControllerStatus.Running && service.Status != ServiceControllerStatus.StartPending)
                {
                    service.Start();
                }
            }
            catch(Exception ex)
            {
                // Any failure is wrapped in UpdateException with the service name in the message.
                throw new UpdateException(string.Format("Exception occured while starting service {0}.", serviceName), ex);
            }
            finally 
            {
                // The controller is disposed whether or not the start succeeded.
                if (service != null) 
                {
                    service.Dispose();
                }
            }
        }

        /// <summary>
        /// Checks to see that the specified Windows Service is running.
        /// </summary>
        /// <param name="serviceName">Name of the Windows Service being validated.</param>
        /// <returns>Bool indicating whether the service is running.</returns>
        internal static bool ServiceRunning(string serviceName)
        {
            ServiceController service = null;
            bool running = true;
       
            try
            {
                service = new System.ServiceProcess.ServiceController(serviceName);

                // Only Running counts; StartPending, Paused and Stopped all give false.
                if (service.Status != ServiceControllerStatus.Running)
                {
                    running = false;
                }
            }
            catch (Exception ex)
            {
                running = false;
                // Failures are rethrown as SystemException rather than returning false.
                throw new SystemException ( string.Format( "Exception occured while validating that service {0} is running.", serviceName), ex );
            }
            finally 
            {
                if (service != null) 
                {
                    service.Dispose();
                }
            }   
            return running;
        }

        /// <summary>
        /// Parses a file path returning the last element of the path
        /// </summary>
        /// <param name="filePath">The filepath to be parsed</param>
        /// <returns>The last element of the file path provided, generally the filename</returns>
        internal static string getFileName(string filePath)
        {
	        // Splits only on forward slashes: a/b/setup.exe gives setup.exe, a backslash-only path
	        // comes back whole, and a trailing slash gives an empty string.
	        string[] layers = filePath.Split(new[]{"/"}, StringSplitOptions.None);
	        return layers[layers.Length - 1];
        }

        /// <summary>
        /// Returns message details specified using a code
        /// </summary>
        /// <param name="msgCode">Integer code of the message</param>
        /// <param name="msg">Error string to be appended to the error message retrieved</param>
        /// <returns>The message text followed by the appended error string</returns>
        internal static string GetMsg(int msgCode, string msg)
        {
            // Resource keys are ID followed by the code, so code 12 looks up ID12 in
            // MessageStrings.
            string sMsg = MessageStrings.ResourceManager.GetString("ID" + msgCode);
            // A non-empty msg is appended in spaced parentheses, while an empty msg adds nothing.
            // A missing resource leaves only the wrapped msg, because concatenating a null string
            // adds nothing.
            if (msg != "") msg = " ( " + msg + " ) ";
            return "" + sMsg + msg;
        }
    }	
    
}
