/*
 * Represents a fully qualified file path on top of FullPath and turns it into file operations.
 * Existence and size come from the native GetFileAttributesEx call, deletion from native
 * DeleteFile, moves from native MoveFileEx, and streams and copies from the .NET file classes.
 * Exists, FileSizeInBytes and both Delete overloads all rely on the attribute query, so a file
 * counts as present exactly when that query succeeds. Size helpers can round up to the volume's
 * cluster size and sum over collections, skipping unreadable files. Static helpers turn extensions
 * into lower-case wildcard patterns and build file paths from a special folder or a folder plus
 * relative parts.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using Microsoft.Win32.SafeHandles;

namespace Torrora.Application.Utilities.FileSystem
{
    /// <summary>
    /// Represents a file as specified by an fully-qualified or UNC file path
    /// </summary>
    public sealed class FilePath : FullPath, IFilePath
    {
        /// <summary>
        /// All checks on the string are left to FullPath's constructor.
        /// </summary>
        public FilePath(String path):base(path)
        {
        }

        #region Public Properties

        public string FileNameWithoutExtension
        {
            // For "C:\m\song.mp3" this gives "song".
            get { return Path.GetFileNameWithoutExtension(OriginalPath); }
        }

        public string FileExtension
        {
            get
            {
                string extension = Path.GetExtension(OriginalPath);
                // Path.GetExtension keeps the leading dot, so "song.mp3" gives ".mp3". A name with
                // no extension gives an empty string here, never null.
                return (String.IsNullOrEmpty(extension) ? String.Empty : extension);
            }
        }

        /// <summary>
        /// Strips one leading dot and lower-cases with the invariant culture, so ".MP3" and "MP3"
        /// both give "mp3". Null or empty input gives an empty string. Only a single dot is
        /// removed, so "..x" gives ".x".
        /// </summary>
        public static string NormalizeFileType(string fileType)
        {
            if (String.IsNullOrEmpty(fileType))
            {
                return string.Empty;
            }
            return (fileType[0] == '.') ? fileType.Substring(1).ToLowerInvariant() : fileType.ToLowerInvariant();
        }

        /// <summary>
        /// Compares this file's name with another file name, ignoring case.
        /// </summary>
        public bool FilenamesAreSame(string otherFileName)
        {
            // The comparison is ordinal and case-insensitive, so "A.MP3" matches "a.mp3". A null
            // argument never matches a non-null FileName.
            return String.Compare(this.FileName, otherFileName, StringComparison.OrdinalIgnoreCase) == 0;
        }

        #endregion

        #region Public Methods/Properties

        /// <seealso cref="System.IO.File.Exists"/>
        public Boolean Exists
        {
            get
            {
                long unused;
                // The size is thrown away. Only the success of the attribute query decides
                // existence, so any failure of that query reads as a missing file.
                return TryGetFileSizeInBytes(out unused);
            }
        }

        public void ValidateExists()
        {
            if (!this.Exists)
                throw new FileNotFoundException(this.ToString());
        }


        /// <summary>
        /// The exact amount of space in bytes that the file takes up on disk.
        /// </summary>
        public long FileSizeInBytes
        {
            get
            {
                long size;
                // The parameterless Win32Exception reads the last Win32 error. It must be built
                // here, before any other native call can overwrite that error.
                if (!this.TryGetFileSizeInBytes(out size))
                    throw new FileNotFoundException(this.Win32Path, new Win32Exception());

                return size;
            }
        }

        /// <summary>
        /// The amount of space that the file takes up on disk.  Any partial cluster space is rounded up by using the FileSystem BytesPerCluster..
        /// Sizes that are already at cluster size boundaries will be returned unchanged.
        /// If the file is read-only (such as files in a CD/DVD Rom) the method still works, because the underlying implmentation uses GetDiskFreeSpaceEx()
        /// which still works on readonly disks.
        /// </summary>
        public long FileSizeOnDiskInBytes
        {
            get
            {
                return RoundUpFileSizeByClusterSize(this.FileSizeInBytes);
            }
        }

        /// <summary>
        /// Rounds up to the next multiple of the cluster size from a cached drive-space query. With
        /// 4096-byte clusters, 5000 bytes leaves 904 in the last cluster and becomes 5000 - 904 +
        /// 4096 = 8192. A size of 8192 stays 8192, and 0 stays 0.
        /// </summary>
        public long RoundUpFileSizeByClusterSize(long sizeInBytes)
        {
            var drive = Volume.GetDriveSpace(DriveRefreshPolicy.Cached);
            var bytesPerCluster = drive.BytesPerCluster;   //this may throw but only when estimating the CD-Rom.
            long bytesWithinLastCluster = sizeInBytes % bytesPerCluster;
            if (bytesWithinLastCluster == 0)
                return sizeInBytes;
            return sizeInBytes - bytesWithinLastCluster + bytesPerCluster;
        }

        /// <summary>
        /// Sum all file sizes that are on disk.  Doesn't not count child folders.
        /// This doesn't take a IFilePathCollection to avoid converting between the 2.  Userland shouldn't know about the difference for simplicity.
        /// </summary>
        public static long SumFileSizeOnDiskInBytes(IEnumerable<IFilePath> files)
        {
            // Files that don't exist are skipped. An IOException while reading the size or cluster
            // data drops only that one file, and any other exception propagates. Because Exists
            // and the size read are separate queries, a file removed between them ends in the
            // IOException path as a FileNotFoundException.
            long totalBytes = 0;
            foreach (var filePath in files)
            {
                if (filePath.Exists)
                {
                    try
                    {
                        totalBytes += filePath.FileSizeOnDiskInBytes;
                    }
                    catch (IOException)
                    {
                        //don't count the bytes.
                    }
                }
            }
            return totalBytes;
        }

        /// <summary>
        /// Sum all file sizes 
        /// This doesn't take a IFilePathCollection to avoid converting between the 2.  Userland shouldn't know about the difference for simplicity.
        /// </summary>
        public static long SumFileSizeInBytes(IEnumerable<IFilePath> files)
        {
            // Uses the try-pattern, so missing or unreadable files add nothing and never throw.
            // Sizes are raw byte counts, not rounded to clusters.
            long totalBytes = 0;
            long fileSize;
            foreach (var filePath in files)
            {
                if (filePath.TryGetFileSizeInBytes(out fileSize))
                {
                    totalBytes += fileSize;
                }
            }
            return totalBytes;
        }

        public bool TryGetFileSizeInBytes(out long size)
        {
            // The native call receives Win32Path, not DotNetPath.
            String path = this.Win32Path;

            FullPath.WIN32_FILE_ATTRIBUTE_DATA data;
            if (FullPath.NativeMethods.GetFileAttributesEx(path, FullPath.GET_FILEEX_INFO_LEVELS.GetFileExInfoStandard, out data))
            {
                // The native data holds the size as two 32-bit halves. The high half is shifted
                // into the upper 32 bits, and the low half is widened through uint so its top bit
                // is not sign-extended. For example, high 1 and low 0x80000000 give 4294967296 +
                // 2147483648 = 6442450944.
                size = (((long)data.nFileSizeHigh) << 32) | data.nFileSizeLow;
                return true;
            }
            // The out parameter must be assigned on every path, so failure reports zero.
            size = 0;
            return false;
        }

        /// <seealso cref="System.IO.File.GetCreationTimeUtc"/>
        public DateTime CreationTimeUtc
        {
            get
            {
                return File.GetCreationTimeUtc(this.DotNetPath);
            }
        }

        /// <seealso cref="System.IO.File.GetCreationTime"/>
        public DateTime CreationTime
        {
            get
            {
                return File.GetCreationTime(this.DotNetPath);
            }
        }

        /// <seealso cref="System.IO.File.SetLastWriteTimeUtc"/>
        public void SetLastWriteTimeUtc(DateTime time)
        {
            // This hands OriginalPath to File unchanged, while the creation-time getters use
            // DotNetPath.
            File.SetLastWriteTimeUtc(this.OriginalPath, time);
        }

        /// <seealso cref="System.IO.File.GetLastWriteTimeUtc"/>
        public DateTime GetLastWriteTimeUtc()
        {
            return File.GetLastWriteTimeUtc(this.OriginalPath);
        }

        public void Delete()
        {
            // Deleting a file that isn't present does nothing.
            if (this.Exists)
            {
                File.Delete(this.DotNetPath);
            }
        }

        /// <summary>
        /// A file that isn't present is skipped silently. When FullPath's IsDeleteable is false,
        /// forceDelete strips the ReadOnly, Hidden and System attributes and carries on; without
        /// it, an IOException naming the path is thrown. The delete itself is the native
        /// DeleteFile, and its failure becomes an IOException that wraps the Win32 error.
        /// </summary>
        public void Delete(bool forceDelete)
        {
            if (this.Exists)
            {
                if (!this.IsDeleteable)
                {
                    if (forceDelete)
                    {
                        this.RemoveAttributes(FileAttributes.ReadOnly | FileAttributes.Hidden | FileAttributes.System);
                    }
                    else
                    {
                        var errFileName = String.IsNullOrEmpty(this.OriginalPath) ? "<problem_file" : this.OriginalPath;
                        throw new IOException(String.Format("\"{0}\" cannot be deleted.", errFileName));
                    }
                }
                if (!FullPath.NativeMethods.DeleteFile(this.Win32Path))
                {
                    // The Win32Exception is built immediately after the failing call so that it
                    // captures that call's error code.
                    throw new IOException(null, new Win32Exception());
                }
            }
        }

        /// <summary>
        /// Moves this file to the new destination.  Generally, this is preferred over using the File.Move API because then the caller doesn't need to
        /// wrap destinationPath in a FullPath.
        /// </summary>
        public void MoveTo(IFullPath destinationPath)
        {
            // The single-argument overload always passes MoveFileFlags.Transactional.
            this.MoveTo(
                destinationPath,
                MoveFileFlags.Transactional
                );
        }

        public void MoveTo(IFullPath destinationPath, MoveFileFlags flags)
        {
 
            if (!FullPath.NativeMethods.MoveFileEx(
                this.DotNetPath,
                destinationPath.DotNetPath,
                flags))
                throw new IOException(null, new Win32Exception());
        }

        public void CopyTo(IFullPath destination)
        {
            // Without the overwrite flag, File.Copy throws if the destination already exists.
            File.Copy(this.DotNetPath, destination.DotNetPath);
        }

        public void CopyTo(IFullPath destination, bool overwrite)
        {
            File.Copy(this.DotNetPath, destination.DotNetPath, overwrite);
        }

        #endregion

        #region Exposed Transformers

        /// <summary>
        /// Given an array of file extensions, adds a "*." prefix to each file extension (which simplifies its use of methods that filter
        /// files by a wildcard pattern).
        /// </summary>
        ///<returns>Each string is prefixed with "*." (wild-card + separator)</returns>
        public static string[] GetWildCardedExtensions(params string[] extensions)
        {
            // The array is viewed as an IList so the overload below does all the work.
            return GetWildCardedExtensions((IList<string>)extensions);
        }

        /// <summary>
        /// Each entry goes through NormalizeFileType and then gets "*." in front, so ".MP3" becomes
        /// "*.mp3". A null or empty entry becomes "*.". The output keeps the input's order and
        /// length, and a null list throws on Count.
        /// </summary>
        public static string[] GetWildCardedExtensions(IList<string> extensions)
        {
            var wildcardedExtensions = new string[extensions.Count];
            int index = 0;
            foreach (var fileType in extensions)
            {
                var normalizedFileType = NormalizeFileType(fileType);
                wildcardedExtensions[index] = String.Format(CultureInfo.InvariantCulture, "*.{0}", normalizedFileType);
                index++;
            }
            return wildcardedExtensions;
        }

        #endregion

        #region Combine + General Utility methods

        /// <summary>
        /// This concatenates a special folder to a file specified with a path relative to the folder.  If your file path and folder path are properly
        /// qualified or relative then this method simplifies using the underlying path APIs 
        /// </summary>
        /// <param name="specialFolder">The special folder the file is relative to</param>
        /// <param name="relativePathsToFile">Zero or more relative paths to the target file,
        /// intentionally identical to the API for Environment.GetFolderPath() for syntax-completion</param>
        ///<exception cref="ArgumentNullException"><paramref name="relativePathsToFile"/> is null.</exception> 
        ///<exception cref="ArgumentException">No elements of <paramref name="relativePathsToFile"/> can be null.</exception> 
        ///<exception cref="ArgumentException">The returned string is longer than <see cref="FullPath.MaxFilePathLength"/></exception> 
        /// <returns>Returns a FilePath from the concatenation of the specialFolder's value and the relative path to the target file.</returns>
        public static IFilePath Combine(Environment.SpecialFolder specialFolder, params string[] relativePathsToFile)
        {
            // FullPath.Combine builds the path, and its OriginalPath is then wrapped again, so the
            // result is also validated as a FilePath.
            return new FilePath(FullPath.Combine(specialFolder, relativePathsToFile).OriginalPath);
        }

        /// <summary>
        /// This concatenates a IFolderPath to a file specified with a path relative to the folder.
        /// </summary>
        /// <param name="folder">The folder the file is relative to</param>
        /// <param name="relativePathsToFile">
        /// Zero or more relative paths to the target file</param>
        ///<exception cref="ArgumentNullException"><paramref name="folder"/> is null.</exception> 
        ///<exception cref="ArgumentNullException"><paramref name="relativePathsToFile"/> is null.</exception> 
        ///<exception cref="ArgumentException">No elements of <paramref name="relativePathsToFile"/> can be null.</exception> 
        ///<exception cref="ArgumentException">The returned string is longer than <see cref="FullPath.MaxFilePathLength"/></exception> 
        ///<exception cref="NotSupportedException"><paramref name="folder"/> is a file.</exception> 
        /// <returns>Returns a FilePath from the concatenation of the IFolderPath's internal value and the relative path to the target file.</returns>
        public static IFilePath Combine(IFolderPath folder, params string[] relativePathsToFile)
        {
            return new FilePath(FullPath.Combine(folder, relativePathsToFile).OriginalPath);
        }

        #endregion

        #region IILFileAccess Members

        public FileStream OpenWrite(FileMode mode)
        {
            // FileStream accepts Append only with write-only access, so that mode narrows the
            // access to Write. Every other mode opens read-write.
            FileAccess access = FileAccess.ReadWrite;
            if (mode == FileMode.Append)
            {
                access = FileAccess.Write;
            }

            return new FileStream(this.OriginalPath, mode, access);
        }

        public Stream OpenRead()
        {
            // The handle is opened natively first so that a missing file can surface as
            // FileNotFoundException. If wrapping the handle in a FileStream fails, the handle is
            // disposed here; on success the returned stream owns it.
            SafeFileHandle handle = this.OpenHandle();
            try
            {
                //We need to bind to the safe file handle constructors, since the normal one trust the winapi documentation and uses a simple 
                //IntPtr instead of a SafeFileHandle.
                return new FileStream(handle, FileAccess.Read);
            }
            catch (Exception)
            {
                handle.Dispose();
                throw;
            }
        }

        public StreamReader OpenText()
        {
            var file = new FileInfo(this.DotNetPath);
            return file.OpenText();
        }

        public FileStream Create()
        {
            var file = new FileInfo(this.DotNetPath);
            return file.Create();
        }

        public StreamWriter CreateText()
        {
            var file = new FileInfo(this.DotNetPath);
            return file.CreateText();
        }

        #endregion

        #region Impl-specific Interop methods

        /// <summary>
        /// Converts a failed open into an exception built from the last Win32 error. When its
        /// NativeErrorCode equals Win32PathNotFoundErrorCode, that exception is wrapped in a
        /// FileNotFoundException; otherwise the Win32Exception itself is thrown.
        /// </summary>
        private SafeFileHandle OpenHandle()
        {
            SafeFileHandle validHandle;

            if (!this.TryOpenHandle(out validHandle))
            {
                var win32Exception = new Win32Exception();

                if (win32Exception.NativeErrorCode == Win32PathNotFoundErrorCode)
                {
                    throw new FileNotFoundException(this.Win32Path, win32Exception);
                }

                throw win32Exception;
            }
            return validHandle;
        }

        private bool TryOpenHandle(out SafeFileHandle validHandle)
        {
            validHandle = null;
            // CreateFile gets Win32Path and fixed numeric access, share, security, creation and
            // flag arguments. Failure is detected only through IsInvalid, and on failure
            // validHandle stays null.
            var handle = FullPath.NativeMethods.CreateFile(this.Win32Path, 1u, 1u, 0u,
                                                3u, 128u, 0);
            if (handle.IsInvalid)
            {
                return false;
            }
            validHandle = handle;
            return true;
        }

        #endregion

    }
}
