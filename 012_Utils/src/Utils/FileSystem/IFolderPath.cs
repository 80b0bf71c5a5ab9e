/*
 * Declares the folder-side operations on top of IFullPath: existence checks and creation,
 * enumeration of child folders and files filtered by extension or pattern at a chosen search
 * depth, timestamps, and building child paths. ChildFolder, ChildFile and ChildFileWithExtension
 * turn a relative name into a new path object; ConstantFolders uses ChildFolder this way to derive
 * its paths from a base folder.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace Torrora.Application.Utilities.FileSystem
{
    public interface IFolderPath : IFullPath
    {
        String LeafFolderName { get; }
        bool Exists { get; }
        void EnsureExists();
        void EnsureExists(FileAttributes fileAttributes);
        void ValidateExists();

        IFolderPath RootFolderPath { get; }

        IEnumerable<FullPath> Children { get; }

        IEnumerable<IFolderPath> GetChildFolders();
        IEnumerable<IFilePath> GetChildFiles();

        IEnumerable<IFilePath> GetChildFilesWithExtensions(params string[] extensions);
        IEnumerable<IFilePath> GetChildFilesWithExtensions(IEnumerable<string> extensions);

        IEnumerable<IFilePath> GetChildFilesWithExtensions(SearchOption search, IEnumerable<string> extensions);
        IEnumerable<IFilePath> GetChildFiles(SearchOption searchDepth, IEnumerable<string> patterns);

        DateTime GetLastWriteTimeUtc();
        DateTime GetLastWriteTime();
        DateTime CreationTimeUtc { get; }
        DateTime CreationTime { get; }

        IFolderPath ChildFolder(String childPath);
        IFilePath ChildFile(String filePath);
        IFilePath ChildFileWithExtension(String filePath, String extension);

        bool Delete(FolderDeleteOptions options);
    }
}
