/*
 * Writes timestamped log lines to a text file through a TextWriterTraceListener. The constructor
 * fixes the level threshold from the registry. Open must succeed before any write or Flush,
 * because those use the listener without a null check, and Close releases it.
 */
using System;
using System.Globalization;
using System.IO;
using System.Diagnostics;
using System.Threading;
using Torrora.Application.Utilities;
using Torrora.Application.Utilities.Constants;

namespace Torrora.Application.Logging
{
    public class TraceLogger : ILogger
    {
        private readonly int _defaultLogLevel;
        private TraceListener _listener;

        public TraceLogger()
        {
            _defaultLogLevel = RegistryManager.GetLoggingValue(
                LogConstants.LOG_LEVEL,
                LogConstants.LOG_DEFAULT_LEVEL);
        }

        /// <summary>
        /// Only filePath is used; the name, code and level arguments are ignored. Returns false
        /// when a listener already exists or when creating one throws, since every exception here
        /// is swallowed.
        /// </summary>
        public bool Open(string appName, string appCode, string filePath, int logLevel, int consoleLevel,
                         int eventLevel, int syslogLevel)
        {
            bool result = false;
            try
            {
                if (null != _listener)
                {
                    throw new InvalidOperationException();
                }
                _listener = new TextWriterTraceListener(filePath);
                // Runs after the listener is created. The date line is written only if the file
                // did not exist at the check, so a new log opens with it and an appended one does
                // not.
                DateStampLog(filePath);
                result = true;
            }
            catch (Exception)
            {
                // Exceptions from here aren't really that important; nothing to log about them.
            }

            return result;
        }

        public void Close()
        {
            if (_listener != null)
            {
                // The field is cleared, so a later Open on the same instance can create a new
                // listener.
                _listener.Close();
                _listener = null;
            }
        }

        public void WriteLogMessageWithID(int level, uint id, string message)
        {
            // Lower numbers pass: with a threshold of 2, levels 1 and 2 are written and level 3 is
            // dropped. Level 5 is written whatever the threshold.
            if ((_defaultLogLevel >= level) || 5 == level)
            {
                DateTime now = DateTime.Now;
                // Produces "[id] (time):{thread} message"; for example, id 42 on managed thread 26
                // gives "[42] (…):{1A} text". The {{ and }} pairs are literal braces, and "r" is
                // the RFC1123 time pattern.
                string trace = string.Format(CultureInfo.InvariantCulture, "[{0}] ({2:r}):{{{1}}} {3}", id,
                                             Thread.CurrentThread.ManagedThreadId.ToString("X"), now, message);
                _listener.WriteLine(trace);
            }
        }


        public void DateStampLog(string filePath)
        {
            if (!File.Exists(filePath))
            {
                DateTime now = DateTime.Now;
                // Writes 30000 in the id slot, then day/month with two digits each and an unpadded
                // hour:minute:second (9:05:07 prints as 9:5:7). The thread id follows in hex, then
                // the full date as year/month/day.
                string result = string.Format(CultureInfo.InvariantCulture,
                                              "[{0}] ({3:D2}/{2:D2} {4}:{5}:{6}):{{{7}}} Current Date: {1}/{2:D2}/{3:D2}",
                                              30000, now.Year, now.Month, now.Day,
                                              now.Hour, now.Minute, now.Second,
                                              Thread.CurrentThread.ManagedThreadId.ToString("X"));
                _listener.WriteLine(result);
            }
        }

        public void Flush()
        {
            _listener.Flush();
        }

        /// <summary>
        /// Maps levels 1 to 4 to label prefixes. Any other value gives "Level " plus the number
        /// with no colon, e.g. 5 gives "Level 5". The write path in this class does not use it.
        /// </summary>
        public string GetLevel(int level)
        {
            switch (level)
            {
                case 1:
                    return ("Info: ");
                case 2:
                    return ("Warning: ");
                case 3:
                    return ("Error: ");
                case 4:
                    return ("Verbose: ");
                default:
                    return ("Level " + level.ToString("G"));
            }
        }
    }
}
