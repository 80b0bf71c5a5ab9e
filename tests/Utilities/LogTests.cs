/*
 * Tests LogManager. The shared BBMSLogger writes into a day folder under ApplicationData, a new
 * logger picks a fallback product folder when Setup.xml is missing, opening a logger removes this
 * app's old logs, and LogConstants ids are checked for clashes. Files are read through ReadShared
 * because a logger may still hold them open. Today rebuilds the yyyyMMdd day folder name the logs
 * use.
 */
using System;
using System.Globalization;
using System.IO;
using System.Threading;
using Torrora.Application.Logging;
using Torrora.Application.Utilities.Constants;
using Xunit;

namespace Tests.Utilities
{
    public class LogTests
    {
        /// <summary>
        /// FileShare.ReadWrite lets this read open a file the logger still has open for writing;
        /// without it the open could fail with a sharing error.
        /// </summary>
        private static string ReadShared(string path)
        {
            using (var stream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            using (var reader = new StreamReader(stream))
                return reader.ReadToEnd();
        }

        private static string Today
        {
            // Invariant culture keeps the folder name in plain yyyyMMdd digits, the same form as
            // the 19990101 folders below.
            get { return DateTime.Now.ToString("yyyyMMdd", CultureInfo.InvariantCulture); }
        }

        [Fact]
        public void LoggerWritesItsFileInTodaysFolderUnderApplicationData()
        {
            // A fresh Guid makes the text unique, so a line left by an earlier run cannot satisfy
            // the check.
            string text = "utilities-test " + Guid.NewGuid();
            LogManager.BBMSLogger.WriteToLog(LogConstants.LOG_ID_LOGLEVEL, text);
            // Flush before reading so the line is in the file.
            LogManager.BBMSLogger.Flush();

            // Other loggers may have opened files since, so the day folder is searched for the
            // program log (app code INSTALLER) holding the text.
            string dayFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
                                            "ZalroLia", "SetupTool", "Logs", Today);
            bool found = false;
            // The pattern matches <machine>_INSTALLER_<day>_<time>.txt. Finding the text in any
            // one matching file is enough, since found is or-ed across files.
            foreach (string path in Directory.GetFiles(dayFolder, "*_INSTALLER_" + Today + "_*.txt"))
                found |= ReadShared(path).Contains(text);
            Assert.True(found);
        }

        [Fact]
        public void MissingSetupXmlFallsBackToSetupToolAndIsLoggedInsideTheLogRoot()
        {
            // The test runs where no Setup.xml lies, so the product folder falls back to SetupTool
            // and the read error lands in the new log, not in a stray folder here.
            Assert.False(File.Exists("Setup.xml"));
            var logger = new LogManager("UTILFALLBACK");
            logger.Flush();

            // The path of the logger just opened, read back through the static LogFilePath.
            string path = LogManager.LogFilePath.OriginalPath;
            Assert.Contains("UTILFALLBACK", LogManager.LogFilePath.FileName);
            Assert.Contains(Path.Combine("ZalroLia", "SetupTool", "Logs"), path);
            Assert.Contains("Setup.xml", ReadShared(path));
            // No day folder may appear in the working directory, checked both with and without a
            // trailing backslash.
            Assert.False(Directory.Exists(Path.Combine(Directory.GetCurrentDirectory(), Today)));
            Assert.False(Directory.Exists(Path.Combine(Directory.GetCurrentDirectory(), Today + "\\")));
            // Close releases the log file.
            logger.Close();
        }

        [Fact]
        public void OpeningTheLogRemovesThisAppsFilesOlderThanThirtyDays()
        {
            string root = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
                                       "ZalroLia", "SetupTool", "Logs");
            // Both folders are decades old. The own file carries this logger's UTILCLEAN code and
            // the other file carries a different code.
            string oldOwn = Path.Combine(root, "19990101");
            string oldOther = Path.Combine(root, "19990102");
            Directory.CreateDirectory(oldOwn);
            Directory.CreateDirectory(oldOther);
            string ownFile = Path.Combine(oldOwn, Environment.MachineName + "_UTILCLEAN_19990101_101010.txt");
            string otherFile = Path.Combine(oldOther, Environment.MachineName + "_OTHERAPP_19990102_101010.txt");
            File.WriteAllText(ownFile, "old");
            File.WriteAllText(otherFile, "old");
            // All three timestamps are set to 40 days ago, so the folders count as older than
            // thirty days whichever time the clean-up reads.
            foreach (string folder in new[] { oldOwn, oldOther })
            {
                Directory.SetLastWriteTime(folder, DateTime.Now.AddDays(-40));
                Directory.SetLastAccessTime(folder, DateTime.Now.AddDays(-40));
                Directory.SetCreationTime(folder, DateTime.Now.AddDays(-40));
            }

            try
            {
                var logger = new LogManager("UTILCLEAN");
                // Polls for up to 100 × 100 ms = 10 s for the own folder to go, as the clean-up
                // may run after the constructor returns.
                for (int i = 0; i < 100 && Directory.Exists(oldOwn); i++)
                    Thread.Sleep(100);
                logger.Close();

                Assert.False(File.Exists(ownFile));
                Assert.False(Directory.Exists(oldOwn));
                // Another app's old file is kept.
                Assert.True(File.Exists(otherFile));
                // The new log file was still created.
                Assert.True(File.Exists(LogManager.LogFilePath.OriginalPath));
            }
            finally
            {
                // The logger's clean-up pass may still be removing emptied day folders.
                foreach (string folder in new[] { oldOwn, oldOther })
                    try { Directory.Delete(folder, true); } catch (DirectoryNotFoundException) { }
            }
        }

        [Fact]
        public void LogIdsAreUnique()
        {
            var seen = new System.Collections.Generic.Dictionary<int, string>();
            // GetFields() returns the public fields, including constants; non-int fields are
            // filtered out next.
            foreach (var field in typeof(LogConstants).GetFields())
            {
                // Only int fields whose names start with LOG_ID_, in any case, are checked.
                if (field.FieldType != typeof(int) || !field.Name.StartsWith("LOG_ID_", StringComparison.OrdinalIgnoreCase))
                    continue;
                int id = (int)field.GetValue(null);
                // The message names both fields that share the id.
                Assert.False(seen.ContainsKey(id), field.Name + " repeats " + (seen.ContainsKey(id) ? seen[id] : ""));
                seen[id] = field.Name;
            }
        }
    }
}
