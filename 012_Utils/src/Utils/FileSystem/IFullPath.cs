/*
 * Defines the path properties shared by files and folders: name parts, parent and volume, kind
 * flags, length checks, and the same path rendered in several forms (Uri, shell, Win32 and .NET).
 * IFilePath and IFolderPath both extend it, so code that only compares or displays paths can
 * accept either one through this interface.
 */
using System;

namespace Torrora.Application.Utilities.FileSystem
{
    /// <summary>
    /// A normalized representation of a file system folder or file path. This includes the full path:
    /// volume information (C:\), parent path information (C:\foo\bar), file name (if exists),name (baz), all
    /// with a trailing separator.
    /// </summary>
    public interface IFullPath
    {
        String FileName { get; }
        String OriginalPath { get; }
        IFolderPath Parent { get; }

        IFileVolume Volume { get; }

        bool IsFile { get; }
        bool IsFolder { get; }
        bool IsDriveRoot { get; }
        bool IsUnc { get; }
        bool IsPathTooLong { get; }
        void ValidateFitsInMaxPath();

        Uri Uri { get; }
        RelativePath RelativeToRoot { get; }

        string ShellPath { get; }
        string Win32Path { get; }
        string DotNetPath { get; }
        bool IsSamePath(IFullPath sourcePath);
        string ToString();
    }
}
