/*
 * Pictures and picture folders: folders of this computer chosen for sync to the device, and the
 * device's own picture folders for import.
 */
namespace Torrora.Media.Pictures
{
    using System;
    using System.Collections.Generic;
    using Torrora.Application.Utilities.FileSystem;

    public interface IPicture
    {
        IFilePath FilePath { get; }

        /// <summary>
        /// In the Picture class, Location returns FilePath itself, so the two paths are the same
        /// for pictures read from a folder.
        /// </summary>
        IFilePath Location { get; }
    }

    public interface IPictureList
    {
        IFolderPath FolderPath { get; }

        /// <summary>
        /// In PictureList this is true when the folder does not exist; PictureCount then gives 0,
        /// because GetPictures returns an empty list for a missing folder.
        /// </summary>
        bool IsMissing { get; }

        string FriendlyPath { get; }

        /// <summary>
        /// In PictureList the count rereads the folder from disk each time it is read, so a loop
        /// that reads it many times walks the directory many times.
        /// </summary>
        int PictureCount { get; }
    }

    public interface ILibraryFolder
    {
        IFolderPath Path { get; }

        bool IncludeSubfolders { get; }
    }

    public class LibraryFolder : ILibraryFolder
    {
        public LibraryFolder(IFolderPath path, bool includeSubfolders)
        {
            Path = path;
            IncludeSubfolders = includeSubfolders;
        }

        public IFolderPath Path { get; private set; }

        public bool IncludeSubfolders { get; private set; }
    }

    public interface IMediaLibrary
    {
        /// <summary>
        /// DevicePictureLibrary yields only the folders that can be cast to T, so asking for a type
        /// that none of them implement yields nothing rather than throwing.
        /// </summary>
        IEnumerable<T> GetMediaItems<T>();
    }

    /// <summary>
    /// FailureReason holds values such as those PictureFolderChecks.Check returns, where None means
    /// the folder passed every check.
    /// </summary>
    public class AddPictureFolderResult : EventArgs
    {
        public AddPictureFolderResult(AddFolderFailureReason failureReason, string folder)
        {
            FailureReason = failureReason;
            Folder = folder;
        }

        public AddFolderFailureReason FailureReason { get; private set; }

        public string Folder { get; private set; }
    }
}
