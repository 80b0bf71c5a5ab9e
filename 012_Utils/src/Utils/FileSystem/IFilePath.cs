/*
 * Declares the file-side operations on top of IFullPath: existence checks, name parts, sizes,
 * timestamps, and deleting, moving, copying and opening streams. Several members come in pairs,
 * one that reports and one that throws or tries, such as Exists and ValidateExists, or
 * FileSizeInBytes and TryGetFileSizeInBytes with its bool result and out size.
 */
using System;
using System.IO;

namespace Torrora.Application.Utilities.FileSystem
{
    public interface IFilePath : IFullPath
    {
        bool Exists { get; }
        void ValidateExists();

        String FileNameWithoutExtension { get; }
        String FileExtension { get; }
        bool FilenamesAreSame(String otherFileName);

        Int64 FileSizeInBytes { get; }
        Int64 FileSizeOnDiskInBytes { get; }
        bool TryGetFileSizeInBytes(out Int64 size);

        Int64 RoundUpFileSizeByClusterSize(Int64 sizeInBytes);
        DateTime GetLastWriteTimeUtc();
        void SetLastWriteTimeUtc(DateTime time);
        DateTime CreationTimeUtc { get; }
        DateTime CreationTime { get; }


        void Delete();
        void Delete(bool forceDelete);

        void MoveTo(IFullPath destinationPath);
        void MoveTo(IFullPath destinationPath, FullPath.MoveFileFlags flags);

        void CopyTo(IFullPath destination);
        void CopyTo(IFullPath destination, bool overwrite);

        FileStream OpenWrite(FileMode mode);
        Stream OpenRead();
        StreamReader OpenText();
        FileStream Create();
        StreamWriter CreateText();
    }
}
