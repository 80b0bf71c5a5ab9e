/*
 * Writes this tool's trace log to one folder per day under the user's roaming application data,
 * with a new timestamped file for each session. If the log cannot be opened, written or closed,
 * the error goes to the Windows Application event log instead. The static BBMSLogger instance is
 * built on first use of the class. Its constructor reads the log folder name from Setup.xml and
 * the machine name through WMI, then calls OpenLog, which also queues a background pass that
 * removes old files. Every write goes through WriteLogEntry, which reopens a lost log and closes
 * the file when the calendar day changes, before it maps the message code to a category.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Management;
using System.Text;
using System.Threading;
using System.Xml;

using Torrora.Application.Utilities;
using Torrora.Application.Utilities.Constants;

using Torrora.Application.Utilities.FileSystem;

namespace Torrora.Application.Logging
{
   public class LogManager
   {
      #region Constants

      private const int SERVICE_CHECK_TIMER = 1000; //ms
      private const int SERVICE_SLEEP_TIMER = 5000; //ms
      private const string WMI_SERVICE_NAME = "winmgmt";

      #endregion

      #region Variables

      private readonly string     m_strAppCode;
      private readonly string     m_strComputerName;
      /// <summary>
      /// Calendar day the open log file belongs to; WriteLogEntry compares it with the current time
      /// to decide when to roll over.
      /// </summary>
      private          DateTime   m_dtCurrent;
      /// <summary>
      /// Null whenever no log is open; WriteLogEntry treats null as a reason to call OpenLog again,
      /// so clearing it after a failure makes the next write reopen the log.
      /// </summary>
      private          ILogger    m_objLog;
      /// <summary>
      /// Static, so it is shared by every LogManager and holds the path most recently opened by any
      /// of them.
      /// </summary>
      private static   IFilePath  m_strLogFilePath                 = null;
      private readonly IFolderPath m_strLogRoot;

      #endregion

      #region Logger Instances

      /// <summary>
      /// Created during type initialization, so the log is opened and a cleanup pass queued before
      /// this instance is first handed out.
      /// </summary>
      private static readonly LogManager _BBMSLogger = new LogManager( LogConstants.LOG_APP_CODE );

      #endregion

      #region Constructor

      public LogManager( string appCode )
      {
         m_strAppCode = appCode;

         // Must run before the root is built, because its result names the folder under
         // application data; it returns a default name when Setup.xml cannot be read, and its
         // error is logged below, once the root is set.
         string productError;
         string productName = GetProductName( out productError );

         m_strLogRoot = new FolderPath( Environment.GetFolderPath( Environment.SpecialFolder.ApplicationData ) + Path.DirectorySeparatorChar +
                                        "ZalroLia" + Path.DirectorySeparatorChar +
                                        productName + Path.DirectorySeparatorChar +
                                        "Logs" + Path.DirectorySeparatorChar );

         // A failure to reach WMI or to open the log is reported to the event log instead of
         // escaping the constructor, leaving m_objLog null so a later write tries to open it
         // again.
         try
         {
            m_strComputerName = getPCName();

            OpenLog();
         }
         catch( Exception e )
         {
            WriteEventLogEntry( string.Format( "{0} - Error opening log={1}", LogConstants.LOG_APP_NAME, e ), EventLogEntryType.Warning );
         }

         if( productError != null )
            WriteToLog( LogConstants.LOG_ID_LOGLEVEL, productError );
      }

      #endregion

      #region Properties

      public static LogManager BBMSLogger
      {
         get
         {
            return _BBMSLogger;
         }
      }

      public static IFilePath LogFilePath
      {
         get
         {
            return m_strLogFilePath;
         }
      }

      #endregion

      #region Methods
      #region Write To Log

      [NoThrow]
      public void WriteExceptionToLog( Exception Ex, int intErrCode )
      {
         WriteExceptionToLog( Ex, intErrCode, true );
      }

      /// <summary>
      /// Writes one line per exception in the chain, outer first, then recurses into InnerException
      /// with isOuter false; an exception with one inner gives an EXCEPTION: line followed by an
      /// INNER EXCEPTION: line, and each level flushes.
      /// </summary>
      [NoThrow]
      public void WriteExceptionToLog( Exception Ex, int intErrCode, bool isOuter )
      {
         string outerExceptionStatus = isOuter ? "EXCEPTION: " : "INNER EXCEPTION: ";

         //Stack trace shouldn't be excluded when an exception occurrs
         string stackTrace = GetStackTraceAsEscapedString( Ex );

         WriteLogEntry( string.Format( "{0}{1} -- MESSAGE: {2} -- STACK: {3}",
                                       outerExceptionStatus,
                                       Ex.GetType(),
                                       EscapeNewLines( Ex.Message ),
                                       stackTrace ),
            intErrCode, false );

         if( Ex.InnerException != null )
            WriteExceptionToLog( Ex.InnerException, intErrCode, false );

         Flush();
      }

      [NoThrow]
      private static string GetStackTraceAsEscapedString( Exception Ex )
      {
         string strStackTrace = "No stack trace available.";
         if( Ex.StackTrace != null )
            strStackTrace = EscapeNewLines( Ex.StackTrace );

         return strStackTrace;
      }

      /// <summary>
      /// Null is returned unchanged; otherwise only the full Environment.NewLine sequence is
      /// replaced, keeping each entry on one log line.
      /// </summary>
      [NoThrow]
      private static string EscapeNewLines( string theString )
      {
         if( theString != null )
            theString = theString.Replace( Environment.NewLine, LogConstants.LOG_NEWLINE_ESCAPE_CODE );

         return theString;
      }

      /// <summary>
      /// Appends all details inside one pair of parentheses with no separator, so text X with
      /// details a and b logs X(ab); a single empty or null detail adds nothing, while two empty
      /// details still add ().
      /// </summary>
      [NoThrow]
      public void WriteToLog( int messageCode, params string[] details )
      {
         string message = GetMsg( messageCode );

         if( details.Length > 0 )
         {
            // Don't add the detail if its an empty string
            if( details.Length > 1 || !String.IsNullOrEmpty( details[ 0 ] ) )
            {
               StringBuilder buffer = new StringBuilder();

               buffer.Append( message );
               buffer.Append( '(' );
               foreach( string detail in details )
                  buffer.Append( detail );
               buffer.Append( ')' );

               message = buffer.ToString();
            }
         }

         WriteLogEntry( message, messageCode, false );
      }

      [NoThrow]
      public void WriteToLogAndFlush( int messageCode, params string[] details )
      {
         WriteToLog( messageCode, details );
         Flush();
      }

      /// <summary>
      /// If closing throws, the logger is dropped and the error goes to the event log, so the next
      /// write opens a new file.
      /// </summary>
      [NoThrow]
      public void Close()
      {
         try
         {
            m_objLog.Close();
         }
         catch( Exception e )
         {
            m_objLog = null;

            WriteEventLogEntry( LogConstants.LOG_APP_NAME + " - Error closing Log=" + e, EventLogEntryType.Warning );
         }
      }

      [NoThrow]
      public void Flush()
      {
         try
         {
            m_objLog.Flush();
         }
         catch( Exception e )
         {
            m_objLog = null;

            WriteEventLogEntry( LogConstants.LOG_APP_NAME + " - Error closing Log=" + e, EventLogEntryType.Warning );
         }
      }

      /// <summary>
      /// Any code not listed yields an empty string, so WriteToLog then logs only the bracketed
      /// details.
      /// </summary>
      [NoThrow]
      private static string GetMsg( int intMsgCode )
      {
         string strMessage = string.Empty;

         if( intMsgCode == LogConstants.LOG_ID_CLOSE_LOG )
         {
            strMessage = LogConstants.LOG_MSG_CLOSE_LOG;
         }
         else if( intMsgCode == LogConstants.LOG_ID_STOP_TRANSFER )
         {
            strMessage = LogConstants.LOG_MSG_STOP_TRANSFER;
         }
         else if( intMsgCode == LogConstants.LOG_ID_FILE_COPY_COMPLETE )
         {
            strMessage = LogConstants.LOG_MSG_FILE_COPY_COMPLETE;
         }
         else if( intMsgCode == LogConstants.LOG_ID_FILE_COPY_DISCONNECTED_ERROR )
         {
            strMessage = LogConstants.LOG_MSG_FILE_COPY_DISCONNECTED_ERROR;
         }
         else if( intMsgCode == LogConstants.LOG_ID_FILE_COPY_NOSPACE_ERROR )
         {
            strMessage = LogConstants.LOG_MSG_FILE_COPY_NOSPACE_ERROR;
         }
         else if( intMsgCode == LogConstants.LOG_ID_FILE_DELETE_COMPLETE )
         {
            strMessage = LogConstants.LOG_MSG_FILE_DELETE_COMPLETE;
         }
         else if( intMsgCode == LogConstants.LOG_ID_FOLDER_DELETE )
         {
            strMessage = LogConstants.LOG_MSG_FOLDER_DELETE;
         }
         else if( intMsgCode == LogConstants.LOG_ID_FOLDER_DELETE_COMPLETE )
         {
            strMessage = LogConstants.LOG_MSG_FOLDER_DELETE_COMPLETE;
         }
         else if( intMsgCode == LogConstants.LOG_ID_LOG_CLEANING_STARTED )
         {
            strMessage = LogConstants.LOG_MSG_LOG_CLEANING_STARTED;
         }
         else if( intMsgCode == LogConstants.LOG_ID_LOG_CLEANING_SUCCESSFUL )
         {
            strMessage = LogConstants.LOG_MSG_LOG_CLEANING_SUCCESSFUL;
         }
         else if( intMsgCode == LogConstants.LOG_ID_LOG_CLEANING_FAILED )
         {
            strMessage = LogConstants.LOG_MSG_LOG_CLEANING_FAILED;
         }

         return ( strMessage );
      }

      #endregion Write To Log

      #region Logger Maintenance

      /// <summary>
      /// Starts a cleanup pass on a thread-pool thread that is not awaited, then replaces any open
      /// logger with a new TraceLogger on a fresh path. The debug level comes from the logging
      /// registry value, or its default when that is missing. A failed Open or any exception leaves
      /// the logger null.
      /// </summary>
      private void OpenLog()
      {
         try
         {
            WaitCallback callback = o =>
               {
                  CleanLogFiles();
               };
            ThreadPool.QueueUserWorkItem( callback );

            if( m_objLog != null )
            {
               m_objLog.Close();

               m_objLog = null;
            }

            m_objLog = new TraceLogger();

            m_strLogFilePath     = new FilePath( CreateLogFilePath() );
            m_dtCurrent          = DateTime.Now;
            int  debugLevel      = RegistryManager.GetLoggingValue( LogConstants.LOG_LEVEL, LogConstants.LOG_DEFAULT_LEVEL );
            bool openStateSuccess = m_objLog.Open( LogConstants.LOG_APP_NAME, m_strAppCode, m_strLogFilePath.OriginalPath,
                                                   debugLevel, 7,
                                                   -1, 3 );
            // Without an open log the level entries are not written, since each write would
            // come back here.
            if( !openStateSuccess )
            {
               m_objLog = null;
               return;
            }

            WriteToLog( LogConstants.LOG_ID_LOGLEVEL, string.Format( "Debug Log Level: {0}", debugLevel ) );
            WriteToLog( LogConstants.LOG_ID_LOGLEVEL, string.Format( "Event Log Level: {0}", -1 ) );
         }
         catch( Exception e )
         {
            m_objLog = null;

            WriteEventLogEntry( string.Format( "{0} - Error creating new Log={1}", LogConstants.LOG_APP_NAME, e ), EventLogEntryType.Warning );
         }
      }

      /// <summary>
      /// Writes a closing entry naming a path for the new day, which also creates that day's
      /// folder, then drops the logger; the next write finds it null and calls OpenLog.
      /// </summary>
      private void UpdateLogFile()
      {
         if( m_objLog != null )
         {
            WriteToLog( LogConstants.LOG_ID_CLOSE_LOG, CreateLogFilePath() );

            m_objLog.Close();
            m_objLog = null;
         }
      }

      /// <summary>
      /// Builds
      /// &lt;root&gt;&lt;yyyyMMdd&gt;\&lt;computer&gt;_&lt;appcode&gt;_&lt;yyyyMMdd&gt;_&lt;HHmmss&gt;.txt
      /// and creates the day folder if it is missing; any failure returns an empty string.
      /// CleanLogFiles matches the &lt;computer&gt;_&lt;appcode&gt;_ prefix when deleting.
      /// </summary>
      private string CreateLogFilePath()
      {
         string strLogPath = "";

         try
         {
            string strDate = FormatDate( DateTime.Now );
            string strTime = FormatTime( DateTime.Now );

            string strRoot = m_strLogRoot + strDate + "\\";

            if( !Directory.Exists( strRoot ) )
               Directory.CreateDirectory( strRoot );

            strLogPath = string.Format( "{0}{1}_{2}_{3}_{4}.txt",
                                        strRoot, m_strComputerName, m_strAppCode, strDate, strTime );
         }
         catch
         {
         }

         return ( strLogPath );
      }

      #endregion Logger Maintenance

      #region Private Functions

      /// <summary>
      /// Writes under the source LOG_APP_NAME and registers that source first if it is missing,
      /// which needs administrative rights; every failure is swallowed, since this is the last
      /// fallback for logging errors.
      /// </summary>
      private static void WriteEventLogEntry( string strText, EventLogEntryType logEventType )
      {
         EventLog eventLog = new EventLog();

         try
         {
            if( !EventLog.SourceExists( LogConstants.LOG_APP_NAME ) )
               EventLog.CreateEventSource( LogConstants.LOG_APP_NAME, "Application" );

            eventLog.Source = LogConstants.LOG_APP_NAME;
            eventLog.WriteEntry( strText, logEventType );
         }
         catch
         {
         }
         finally
         {
            eventLog.Close();
            eventLog.Dispose();
         }
      }

      /// <summary>
      /// Returns the csname of the last Win32_OperatingSystem instance, or an empty string if the
      /// query returns none; the result starts every log file name.
      /// </summary>
      private static string getPCName()
      {
         string strRetVal = "";

         ManagementObjectSearcher objSearcher = new ManagementObjectSearcher( "SELECT * FROM Win32_OperatingSystem" );
         ManagementObjectCollection objColItem = objSearcher.Get();

         foreach( ManagementObject objItem in objColItem )
         {
            strRetVal = objItem[ "csname" ].ToString();
         }

         objSearcher.Dispose();

         return ( strRetVal );
      }

      /// <summary>
      /// True when both values fall on the same calendar day; the Date comparison alone covers year
      /// and month, so 23:59 and 00:01 of the next day differ and trigger a rollover.
      /// </summary>
      private static bool CompareDate( DateTime dtOne, DateTime dtTwo )
      {
         if( dtOne.Year != dtTwo.Year || dtOne.Month != dtTwo.Month || dtOne.Date != dtTwo.Date )
            return ( false );

         return ( true );
      }

      /// <summary>
      /// Invariant culture keeps Gregorian ASCII digits whatever the user's locale, so yyyyMMdd
      /// folder names sort in date order.
      /// </summary>
      private static string FormatDate( IFormattable dtThis )
      {
         return ( dtThis.ToString( "yyyyMMdd", CultureInfo.InvariantCulture ) );
      }

      private static string FormatTime( IFormattable dtThis )
      {
         return ( dtThis.ToString( "HHmmss", CultureInfo.InvariantCulture ) );
      }

      /// <summary>
      /// Reads Setup.xml from the process's current directory and returns the second attribute of
      /// the first Setting whose first attribute value is LogFolderName; attributes are matched by
      /// position, not by name. Any failure falls back to SetupTool and hands back the error
      /// message for the caller to log.
      /// </summary>
      private string GetProductName( out string error )
      {
         string productName = "SetupTool";
         string workingDirectory;
         error = null;

         try
         {
            workingDirectory = Directory.GetCurrentDirectory();
            var file = Path.Combine( workingDirectory, "Setup.xml" );

            var doc = new XmlDocument();
            doc.Load( file );
            XmlNodeList nodes = doc.SelectNodes( "//SetupXML/Settings/Setting" );
            if( nodes != null )
            {
               foreach( XmlNode node in nodes )
               {
                  if( node.Attributes[ 0 ].Value == "LogFolderName" )
                  {
                     return node.Attributes[ 1 ].Value;
                  }
               }
            }
         }
         catch( Exception err )
         {
            error = err.Message;
         }

         return productName;
      }

      /// <summary>
      /// Writes a log entry
      /// </summary>
      /// <param name="boolForceLogging">used to set high-priority messages that can notifify the user of a cirtical situation</param>
      private void WriteLogEntry( string strText, int intLogID, bool boolForceLogging )
      {
         int  intCategory = 0;
         uint intMsgID    = 0;
         bool validValue  = true;

         try
         {
            // m_dtCurrent is updated before UpdateLogFile because that method writes its closing
            // entry through here, and with the old date that entry would enter the rollover again.
            if( m_objLog == null )
            {
               OpenLog();
            }
            else if( !CompareDate( DateTime.Now, m_dtCurrent ) )
            {
               m_dtCurrent = DateTime.Now;

               UpdateLogFile();
            }

            // Forced entries always use category 5, and a negative id is replaced with
            // LOG_ID_INVALID_LOG_ID before the unsigned conversion.
            if( boolForceLogging )
            {
               intCategory = 5;
               if( intLogID < 0 )
               {
                  intLogID = LogConstants.LOG_ID_INVALID_LOG_ID;
               }

               try
               {
                  intMsgID = Convert.ToUInt32( intLogID );
               }
               catch( Exception )
               {
                  intMsgID = Convert.ToUInt32( LogConstants.LOG_ID_INVALID_LOG_ID );
               }

            }
            else
            {
               try
               {
                  // Each band picks a category: 20500 gives 2 and 45000 gives 4, while a band's
                  // round start such as 20000 is outside every range and keeps category 0. A
                  // negative id makes ToUInt32 throw OverflowException, which marks the value
                  // invalid.
                  if( 10001 <= intLogID && intLogID <= 19999 )
                     intCategory = 1;
                  else if( 20001 <= intLogID && intLogID <= 29999 )
                     intCategory = 2;
                  else if( 30001 <= intLogID && intLogID <= 39999 )
                     intCategory = 3;
                  else if( 40001 <= intLogID && intLogID <= 49999 )
                     intCategory = 4;
                  else if( 50001 <= intLogID && intLogID <= 59999 )
                     intCategory = 5;

                  intMsgID = Convert.ToUInt32( intLogID );
               }
               catch
               {
                  validValue = false;
               }
            }

            // An invalid id is logged under category 4 with message id 48000.
            if( !validValue )
            {
               intCategory = 4;
               intMsgID    = Convert.ToUInt32( 48000 );
            }

            if( m_objLog != null )
            {
               m_objLog.WriteLogMessageWithID( intCategory, intMsgID, strText );

               if( intCategory == 4 && intMsgID == LogConstants.LOG_ID_UBER_DEBUG )
               {
                  //Error message called with uber debug id;
                  //message called with uber debug is a high category and important and so needs to be flushed to log
                  Flush();
               }
            }
         }
         catch( Exception e )
         {
            WriteEventLogEntry( string.Format( "{0} - Error in WriteLogEntry={1}", LogConstants.LOG_APP_NAME, e ), EventLogEntryType.Warning );
         }
      }

      /// <summary>
      /// For each day folder created more than 30 whole days ago, deletes the files carrying this
      /// machine's and app code's name prefix. TimeSpan.Days counts complete days, so a folder 30
      /// days and 23 hours old is kept. It then calls Delete with OnlyIfEmpty on every child
      /// folder, old or recent. The first exception silently ends the pass.
      /// </summary>
      private void CleanLogFiles()
      {
         try
         {
            if( m_strLogRoot.Exists )
            {
               IEnumerable<IFolderPath> child_folders = m_strLogRoot.GetChildFolders();

               foreach( IFolderPath fold in child_folders )
               {
                  DateTime creationTime = fold.CreationTime;
                  DateTime currentTime = DateTime.Now;
                  TimeSpan span = currentTime - creationTime;

                  if( span.Days > 30 )
                  {
                     IEnumerable<IFilePath> files = fold.GetChildFiles();
                     foreach( IFilePath file in files )
                     {
                        // We are assuming that any file that has a name like the identifier
                        // is a log file placed there by SetupTool
                        if( file.FileName.Contains( String.Format( "{0}_{1}_", m_strComputerName, m_strAppCode ) ) )
                           file.Delete( true );
                     }
                  }
                  fold.Delete( FolderDeleteOptions.OnlyIfEmpty );
               }
            }
         }
         catch( Exception )
         {
         }
      }

      #endregion
      #endregion
   }
}
