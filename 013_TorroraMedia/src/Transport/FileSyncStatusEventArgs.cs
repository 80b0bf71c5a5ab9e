/*
 * Progress of a sync run: what step it is at and which file of how many it copies.
 */
namespace Torrora.Media.Transport
{
    using System;

    public class DataTransportStatus
    {
        public enum StatusMessage
        {
            SynchProgress,
            DeletingProgress,
            FileCopyStarted,
            FileCopyComplete,
            ThumbProgress,
            UpdatingPlaylists,
            UpdatingMediaSource,
            JukeboxProgress,
            Processing,
            Finalize,
            SyncComplete
        }

        public DataTransportStatus(StatusMessage message)
        {
            Message = message;
        }

        public StatusMessage Message { get; private set; }
    }

    public class FileSyncStatusEventArgs : EventArgs
    {
        public FileSyncStatusEventArgs(DataTransportStatus status, string fileName, int currentTransferFileCount, int totalTransferFileCount)
        {
            DataTransportStatus = status;
            FileName = fileName;
            CurrentTransferFileCount = currentTransferFileCount;
            TotalTransferFileCount = totalTransferFileCount;
        }

        public DataTransportStatus DataTransportStatus { get; private set; }

        public string FileName { get; private set; }

        public int CurrentTransferFileCount { get; private set; }

        public int TotalTransferFileCount { get; private set; }
    }
}
