/*
 * Class that handles all logging to the setup.log.
 */  
 
using System;
using Torrora.Application.Logging;
using System.IO;
using Setup = SetupDll;
using System.Globalization;
using System.Runtime.InteropServices;
using Torrora.Application.Utilities.Constants;
using Torrora.Application.Utilities;
using Torrora.Application.Utilities.FileSystem;
using InstallerWrapper;

namespace SetupDll
{
    public static class SetupLog
    {
        public static void WriteToLog(string msg)
        {

            LogManager.BBMSLogger.WriteToLog(LogConstants.LOG_ID_LOGLEVEL, 
                                             new string[] { msg.TrimEnd(new char[] { '\r', '\n' }) } );
            // Super-paranoid flush after every log. In the event we're disconnected, 
            // we want to get a log out.
            LogManager.BBMSLogger.Flush();
        }

        public static void WriteToLog(Exception e)
        {
            LogManager.BBMSLogger.WriteExceptionToLog(e, LogConstants.LOG_ID_LOGLEVEL);
            LogManager.BBMSLogger.Flush();
        }

        public static string LogFile
        {
            get { return ((IFullPath)LogManager.LogFilePath).ToString(); }
        }

        public static void CloseLog()
        {
            LogManager.BBMSLogger.Close();

        }

        /*
         * InitalizeMsiLogging for the MSI to log to.
         */
        public static void InitializeMsiLogging(IProperties iProperties)
        {
            string logOptions = iProperties.GetProperty("Log_Options");

            if (String.IsNullOrEmpty(logOptions))
            {
                SetupLog.WriteToLog("The Log_Options property is not set. Setting the default logging options to voicewarmup.");
                logOptions = "voicewarmup";
            }

            string msiLogFile = iProperties.GetProperty("MsiLogFile");

            // If our target log file is empty, write it to the temp folder with "SETUP_MSI_" + timestamp + ".log"
            if (String.IsNullOrEmpty(msiLogFile))
            {
                DateTime currentTime = DateTime.Now;
                string dateTime = currentTime.ToString("yyyyMMddHHmmss", System.Globalization.DateTimeFormatInfo.InvariantInfo);
                string msiFileName = "SETUP_MSI_" + dateTime + ".log";
                msiLogFile = Path.Combine(Path.GetTempPath(), msiFileName);
                iProperties.SetProperty("MsiLogFile", msiLogFile);
            }
            else if (msiLogFile.LastIndexOf('\\') == -1)
            {
                msiLogFile = Path.Combine(Path.GetTempPath(), msiLogFile);
                iProperties.SetProperty("MsiLogFile", msiLogFile);
            }

            int attribs = 0;

            if (logOptions.IndexOf('m') >= 0)
                attribs |= INSTALLLOGMODE.INSTALLLOGMODE_FATALEXIT;
            if (logOptions.IndexOf('e') >= 0)
                attribs |= INSTALLLOGMODE.INSTALLLOGMODE_ERROR;
            if (logOptions.IndexOf('w') >= 0)
                attribs |= INSTALLLOGMODE.INSTALLLOGMODE_WARNING;
            if (logOptions.IndexOf('i') >= 0)
                attribs |= 0x00000010;
            if (logOptions.IndexOf('u') >= 0)
                attribs |= INSTALLLOGMODE.INSTALLLOGMODE_USER;
            // Out-of-disk-space messages
            if (logOptions.IndexOf('o') >= 0)
                attribs |= INSTALLLOGMODE.INSTALLLOGMODE_OUTOFDISKSPACE;
            // Action start messages
            if (logOptions.IndexOf('a') >= 0)
                attribs |= INSTALLLOGMODE.INSTALLLOGMODE_ACTIONSTART;
            if (logOptions.IndexOf('r') >= 0)
                attribs |= INSTALLLOGMODE.INSTALLLOGMODE_ACTIONDATA;
            // Terminal property values
            if (logOptions.IndexOf('p') >= 0)
                attribs |= 0x00000400; // INSTALLLOGMODE_PROPERTYDUMP

            if (logOptions.IndexOf('v') >= 0)
            {
                attribs |= 0x00001000;
                attribs |= 0x00000040;
            }

            if (attribs == 0 || "" == msiLogFile)
            {
                // Close the log file in case it is currently held. 
                MsiInterop.MsiEnableLog(0, null, 1);
                return;
            }

            // Make sure client logging dir exists
            string sDir = CPath.LopOffLastItem(msiLogFile);
            if (sDir != "")
                Directory.CreateDirectory(sDir);

            // Remember log file name so we can close it later
            iProperties.SetProperty("Setup_LogFileInitalized", "1");

            if (logOptions != "")
            {
                MsiInterop.MsiEnableLog((uint)attribs, msiLogFile, 1);
            }
            else
                // Close log file incase setup.log is currently hold. MSI won't open log file if another handle is open
                MsiInterop.MsiEnableLog(0, null, 1);  //Close log file encase locked
        }

        /*
         * Copies the contents of the temporary MSI log file into the setup log,
         * then truncates the temporary file.
         */
        public static void WriteTempMsiLogToLog(string msiLogFile)
        {
            if (File.Exists(msiLogFile))
            {
                StreamReader tmpMsiLog = File.OpenText(msiLogFile);
                String logLine = "";
                while ((logLine = tmpMsiLog.ReadLine()) != null)
                {
                    SetupLog.WriteToLog(logLine);
                }
                tmpMsiLog.Close();

                FileStream f = File.Open(msiLogFile, FileMode.Truncate);
                f.Close();
            }
        }

        public static void DeleteTempMsiLog(string msiLogFile)
        {
            if (File.Exists(msiLogFile))
                File.Delete(msiLogFile);
        }
    }
}
