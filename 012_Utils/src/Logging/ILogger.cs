/*
 * Declares the logging contract that TraceLogger fulfils: open a target once, write level-filtered
 * messages with numeric IDs, then flush or close.
 */
using System;

namespace Torrora.Application.Logging
{
    /// <summary>
    /// In TraceLogger, only the file name passed to Open is used. Messages are filtered against the
    /// level read from the registry, not against the LogLevel passed to Open.
    /// </summary>
    public interface ILogger
    {
        /// <summary>
        /// Open a new log file
        /// </summary>
        /// <param name="AppName">The name of this application.
        /// Displayed on console and event logs.</param>
        /// <param name="AppType">The type of the application
        /// logging. Will be applied to certain log entries.</param>
        /// <param name="LogfileName">The name the log file that will
        /// be opened. If there already exists a file with this name, it will
        /// be closed and overwritten. If this is blank, logging to the text file
        /// will be disabled.</param>
        /// <param name="LogLevel">The level of detail to store in the log file.</param>
        /// <param name="ConsoleLevel">The level of detail to show on the console
        /// window. Set to LOG_NOT_SET for only error level detail.</param>
        /// <param name="EventLevel">The level of detail to log in the Windows event log.</param>
        /// <param name="SyslogLevel">The level of detail to tell the server to log in the system log.</param>
        /// <returns>True if the file was created successfully.</returns>
        bool Open(string AppName, string AppType, string LogfileName, int LogLevel,
            int ConsoleLevel, int EventLevel, int SyslogLevel);

        /// <summary>
        /// Close the log file and write any information still left in the cache.
        /// </summary>
        void Close();

        /// <summary>
        /// Write any information still left in the cache to the log file.
        /// </summary>
        void Flush();

        /// <summary>
        /// Write an entry to the log file.
        /// </summary>
        /// <param name="LogLevel">The associated verbosity level for the message.
        /// If this is less verbose than the current log level,
        /// the message will not be logged.</param>
        /// <param name="eventID">The event ID associated with this event.
        /// This is passed to the ACS for error reporting.</param>
        /// <param name="message">The message to display.</param>
        void WriteLogMessageWithID(int LogLevel, uint eventID, String message);
    }
}
