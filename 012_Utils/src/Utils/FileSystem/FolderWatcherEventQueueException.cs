/*
 * Thrown by the folder watcher queue when it can no longer process change events.
 */
using System;

namespace Torrora.Application.Utilities.FileSystem
{
    [Serializable]
    public class FolderWatcherEventQueueException : Exception
    {
        public FolderWatcherEventQueueException(string message)
            : base(message)
        {
        }
    }
}
