/*
 * Covers VersionInfo comparison and parsing, FolderPath text, leaf and parent handling, a
 * FolderWatcherChangeEventQueue subclass that turns a burst of changes into one notification, and
 * forced delete and failed move on file paths. Each test builds its own objects; the folder tests
 * work under the system temp path and remove what they create.
 */
using System;
using System.IO;
using System.Threading;
using Torrora.Application.Utilities;
using Torrora.Application.Utilities.FileSystem;
using Xunit;

namespace Tests.Utilities
{
    public class PathAndVersionTests
    {
        [Fact]
        public void VersionsCompareNumericallyPartByPart()
        {
            // Parts compare as numbers: 10 > 9, even though "3.10" sorts before "3.9" as text.
            Assert.True(new VersionInfo("3.10") > new VersionInfo("3.9"));
            // Missing trailing parts count as zero, so 3.1 equals 3.1.0.0.
            Assert.True(new VersionInfo("3.1") == new VersionInfo("3.1.0.0"));
            Assert.True(new VersionInfo("3.1.0.1") > new VersionInfo("3.1"));
            Assert.True(new VersionInfo("2.9.9.9") < new VersionInfo("3.0"));
            Assert.True(new VersionInfo("3.1") <= new VersionInfo("3.1.0"));
            // ToString gives back all four parts as given.
            Assert.Equal("3.1.0.2", new VersionInfo("3.1.0.2").ToString());
        }

        [Fact]
        public void MissingVersionsAreLowestAndBadTextThrows()
        {
            // null, empty and "-1" all stand for a missing version.
            foreach (string none in new[] { null, "", "-1" })
            {
                // A missing version is below the parameterless VersionInfo and below 0.0.0.1.
                Assert.True(new VersionInfo(none) < new VersionInfo());
                Assert.True(new VersionInfo(none) < new VersionInfo("0.0.0.1"));
                // A missing version is not above "-1", which is itself missing.
                Assert.False(new VersionInfo(none) > new VersionInfo("-1"));
            }
            // == and != accept a null operand without throwing.
            VersionInfo nothing = null;
            Assert.True(nothing == null);
            Assert.True(new VersionInfo("1.0") != nothing);

            // Letters and empty parts such as "3..1" give FormatException.
            Assert.Throws<FormatException>(() => new VersionInfo("abc"));
            Assert.Throws<FormatException>(() => new VersionInfo("3..1"));
            // 99999999999 exceeds the int range, so it gives OverflowException rather than
            // FormatException.
            Assert.Throws<OverflowException>(() => new VersionInfo("3.99999999999"));
        }

        [Fact]
        public void FolderWithTrailingSeparatorKeepsItsTextAndNamesItsLeaf()
        {
            string root = Path.GetPathRoot(Path.GetTempPath());
            // The trailing separator is part of the input text.
            string withSlash = Path.Combine(Path.GetTempPath(), "Updates", "3.1") + Path.DirectorySeparatorChar;
            var folder = new FolderPath(withSlash);

            Assert.Equal("3.1", folder.FileName);
            // ToString returns the text exactly as given, trailing separator included.
            Assert.Equal(withSlash, folder.ToString());
            // A trailing part written with backslashes also gives the leaf 3.1.
            Assert.Equal("3.1", new FolderPath(Path.Combine(Path.GetTempPath(), "Updates") + "\\3.1\\").FileName);
            Assert.Equal("Updates", folder.Parent.FileName);
            // A child file's parent is the same path as the folder it came from.
            Assert.True(folder.ChildFile("a.txt").Parent.IsSamePath(folder));
            // A drive or volume root has no parent.
            Assert.Null(new FolderPath(root).Parent);
            // Relative paths are rejected.
            Assert.Throws<ArgumentException>(() => new FolderPath("relative"));
        }

        /// <summary>
        /// Event args for one batch; Count is the number of queued events it covers.
        /// </summary>
        private class Batch : EventArgs
        {
            public int Count;
        }

        /// <summary>Sends one notification per batch, carrying the number of events in it.</summary>
        private class CountingQueue : FolderWatcherChangeEventQueue<Batch>
        {
            /// <summary>
            /// The 1000 is the 1 s down time the burst test below relies on.
            /// </summary>
            public CountingQueue() : base(null, false, 1000) { }

            /// <summary>
            /// Drains the queue until GetNextQueueAsArrayItem returns null, counting the items. An
            /// empty drain sends nothing, so each notification covers at least one event.
            /// </summary>
            protected override void FilterThenSendNotifications()
            {
                int count = 0;
                while (GetNextQueueAsArrayItem() != null)
                    count++;
                if (count > 0)
                    SendNotification(new Batch { Count = count });
            }
        }

        [Fact]
        public void ChangeQueueNotifiesOnceTheFolderHasGoneQuiet()
        {
            using (var queue = new CountingQueue())
            using (var batches = new System.Collections.Concurrent.BlockingCollection<int>())
            {
                queue.NotifyOfChange += (sender, e) => batches.Add(e.Count);
                // Waits 2.5 s before the first event is queued.
                Thread.Sleep(2500);
                var change = new FileSystemEventArgs(WatcherChangeTypes.Created, Path.GetTempPath(), "a");

                // Three events 100 ms apart are one burst for a 1 s down time.
                for (int i = 0; i < 3; i++)
                {
                    queue.QueueChangeDeleteCreate(this, change);
                    Thread.Sleep(100);
                }

                int batch;
                // Waits up to 5 s for a batch. A count of 3 shows all three events went into one
                // notification.
                Assert.True(batches.TryTake(out batch, 5000));
                Assert.Equal(3, batch);
            }
        }

        [Fact]
        public void ForcedDeleteRemovesProtectedFilesAndFailedMoveThrows()
        {
            // A unique folder name keeps runs apart.
            var folder = new FolderPath(Path.Combine(Path.GetTempPath(), "utiltest-" + Guid.NewGuid()));
            folder.EnsureExists();
            try
            {
                IFilePath file = folder.ChildFile("locked.txt");
                File.WriteAllText(file.OriginalPath, "x");
                // ReadOnly is what makes the non-forced delete fail.
                File.SetAttributes(file.OriginalPath, FileAttributes.ReadOnly);

                Assert.Throws<IOException>(() => file.Delete(false));
                Assert.True(file.Exists);
                // The forced delete removes the file despite ReadOnly.
                file.Delete(true);
                Assert.False(file.Exists);

                // The source file is already gone, so the move throws IOException.
                Assert.Throws<IOException>(() => file.MoveTo(folder.ChildFile("moved.txt")));
                // The folder is empty again, so OnlyIfEmpty deletes it and returns true.
                Assert.True(folder.Delete(FolderDeleteOptions.OnlyIfEmpty));
                Assert.False(folder.Exists);
            }
            finally
            {
                // Removes the folder if an assertion failed before the in-test delete.
                if (Directory.Exists(folder.OriginalPath))
                    Directory.Delete(folder.OriginalPath, true);
            }
        }
    }
}
