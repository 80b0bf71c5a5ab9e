/*
 * The common base of FilePath and FolderPath: an absolute path kept as the text it was built from.
 * Both '\' and '/' count as separators, so a folder path may end in either; FileName and Parent
 * look past a trailing separator, while ToString and OriginalPath keep it. The file operations
 * that FilePath and FolderPath call through NativeMethods are done with the .NET file classes,
 * so they behave alike on Windows and under Mono.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using Microsoft.Win32.SafeHandles;

namespace Torrora.Application.Utilities.FileSystem
{
    public abstract class FullPath : IFullPath
    {
        /// <summary>
        /// The longest path Windows accepts without the long-path prefix (MAX_PATH).
        /// </summary>
        public const int MaxFilePathLength = 260;

        /// <summary>
        /// ERROR_PATH_NOT_FOUND.
        /// </summary>
        public const int Win32PathNotFoundErrorCode = 3;

        private static readonly char[] Separators = { '\\', '/' };

        private readonly string _path;

        protected FullPath(string path)
        {
            Validate.ParamNotNullOrEmpty(path, "path");
            if (!Path.IsPathRooted(path))
                throw new ArgumentException(String.Format("\"{0}\" is not an absolute path.", path), "path");
            _path = path;
        }

        #region IFullPath

        /// <summary>
        /// The last part of the path; for a folder given with a trailing separator this is still
        /// the folder's own name. A root has an empty name.
        /// </summary>
        public string FileName
        {
            get
            {
                if (IsDriveRoot)
                    return String.Empty;
                string trimmed = _path.TrimEnd(Separators);
                return trimmed.Substring(trimmed.LastIndexOfAny(Separators) + 1);
            }
        }

        public string OriginalPath
        {
            get { return _path; }
        }

        /// <summary>
        /// The folder holding this path, ending with a separator; null at a root.
        /// </summary>
        public IFolderPath Parent
        {
            get
            {
                if (IsDriveRoot)
                    return null;
                string trimmed = _path.TrimEnd(Separators);
                return new FolderPath(trimmed.Substring(0, trimmed.LastIndexOfAny(Separators) + 1));
            }
        }

        public IFileVolume Volume
        {
            get { return new FileVolume(RootFolderPath); }
        }

        public IFolderPath RootFolderPath
        {
            get { return new FolderPath(Path.GetPathRoot(_path)); }
        }

        public bool IsFile
        {
            get { return this is IFilePath; }
        }

        public bool IsFolder
        {
            get { return this is IFolderPath; }
        }

        public bool IsDriveRoot
        {
            get { return _path.TrimEnd(Separators).Length <= Path.GetPathRoot(_path).TrimEnd(Separators).Length; }
        }

        public bool IsUnc
        {
            get { return _path.StartsWith(@"\\", StringComparison.Ordinal); }
        }

        public bool IsPathTooLong
        {
            get { return _path.Length >= MaxFilePathLength; }
        }

        public void ValidateFitsInMaxPath()
        {
            if (IsPathTooLong)
                throw new PathTooLongException(_path);
        }

        public Uri Uri
        {
            get { return new Uri(_path); }
        }

        /// <summary>
        /// The path below its root; null for a root itself.
        /// </summary>
        public RelativePath RelativeToRoot
        {
            get
            {
                string relative = _path.Substring(Path.GetPathRoot(_path).Length).TrimStart(Separators);
                return relative.Length == 0 ? null : new RelativePath(relative);
            }
        }

        public string ShellPath
        {
            get { return _path; }
        }

        public string Win32Path
        {
            get { return _path; }
        }

        public string DotNetPath
        {
            get { return _path; }
        }

        /// <summary>
        /// Compares as Windows does: case and the kind or presence of a trailing separator don't
        /// matter.
        /// </summary>
        public bool IsSamePath(IFullPath sourcePath)
        {
            if (sourcePath == null)
                return false;
            return String.Equals(Normalize(_path), Normalize(sourcePath.OriginalPath), StringComparison.OrdinalIgnoreCase);
        }

        public override string ToString()
        {
            return _path;
        }

        #endregion

        #region Attributes

        /// <summary>
        /// False when the path carries ReadOnly, Hidden or System.
        /// </summary>
        public bool IsDeleteable
        {
            get { return (GetAttributes() & (FileAttributes.ReadOnly | FileAttributes.Hidden | FileAttributes.System)) == 0; }
        }

        public bool IsReparsePoint
        {
            get { return (GetAttributes() & FileAttributes.ReparsePoint) != 0; }
        }

        public void AddAttributes(FileAttributes attributes)
        {
            File.SetAttributes(_path, File.GetAttributes(_path) | attributes);
        }

        public void RemoveAttributes(FileAttributes attributes)
        {
            File.SetAttributes(_path, File.GetAttributes(_path) & ~attributes);
        }

        public DirectoryInfo ToDirectoryInfo()
        {
            return new DirectoryInfo(_path);
        }

        /// <summary>
        /// A path that doesn't exist has no attributes.
        /// </summary>
        private FileAttributes GetAttributes()
        {
            if (!File.Exists(_path) && !Directory.Exists(_path))
                return 0;
            return File.GetAttributes(_path);
        }

        #endregion

        #region Static helpers

        ///<exception cref="ArgumentNullException"><paramref name="relativePaths"/> is null.</exception>
        ///<exception cref="ArgumentException">An element is null, or the result is longer than <see cref="MaxFilePathLength"/>.</exception>
        public static FullPath Combine(Environment.SpecialFolder specialFolder, params string[] relativePaths)
        {
            Validate.ParamNotNull(relativePaths, "relativePaths");
            return CombineParts(Environment.GetFolderPath(specialFolder), relativePaths);
        }

        ///<exception cref="ArgumentNullException"><paramref name="folder"/> or <paramref name="relativePaths"/> is null.</exception>
        ///<exception cref="ArgumentException">An element is null, or the result is longer than <see cref="MaxFilePathLength"/>.</exception>
        ///<exception cref="NotSupportedException"><paramref name="folder"/> is a file.</exception>
        public static FullPath Combine(IFolderPath folder, params string[] relativePaths)
        {
            Validate.ParamNotNull(folder, "folder");
            Validate.ParamNotNull(relativePaths, "relativePaths");
            if (folder.IsFile)
                throw new NotSupportedException();
            return CombineParts(folder.OriginalPath, relativePaths);
        }

        private static FullPath CombineParts(string root, string[] relativePaths)
        {
            string path = root;
            foreach (string part in relativePaths)
            {
                if (part == null)
                    throw new ArgumentException("No element can be null.", "relativePaths");
                if (part.Length == 0)
                    continue;
                // A separator already at the end of the text, of either kind, is not doubled.
                path = path.Length > 0 && Array.IndexOf(Separators, path[path.Length - 1]) >= 0
                           ? path + part
                           : path + Path.DirectorySeparatorChar + part;
            }
            if (path.Length > MaxFilePathLength)
                throw new ArgumentException(String.Format("\"{0}\" is too long.", path), "relativePaths");
            return new CombinedPath(path);
        }

        public static void ValidateParamNotRooted(string path, string paramName)
        {
            if (Path.IsPathRooted(path))
                throw new ArgumentException(String.Format("\"{0}\" must not be an absolute path.", path), paramName);
        }

        public static bool IsDriveLetterChar(char letter)
        {
            return (letter >= 'A' && letter <= 'Z') || (letter >= 'a' && letter <= 'z');
        }

        private static string Normalize(string path)
        {
            return path.Replace('/', '\\').TrimEnd('\\');
        }

        #endregion

        #region Nested types

        /// <summary>
        /// The values of the Win32 MOVEFILE_ flags.
        /// </summary>
        [Flags]
        public enum MoveFileFlags
        {
            ReplaceExisting = 0x1,
            CopyAllowed = 0x2,
            WriteThrough = 0x8,
            /// <summary>
            /// The move may copy across volumes and returns only when it is complete.
            /// </summary>
            Transactional = CopyAllowed | WriteThrough
        }

        public enum GET_FILEEX_INFO_LEVELS
        {
            GetFileExInfoStandard
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct WIN32_FILE_ATTRIBUTE_DATA
        {
            public FileAttributes dwFileAttributes;
            public uint nFileSizeHigh;
            public uint nFileSizeLow;
        }

        /// <summary>
        /// The result of the static Combine methods, which callers only read as text.
        /// </summary>
        private sealed class CombinedPath : FullPath
        {
            public CombinedPath(string path)
                : base(path)
            {
            }
        }

        private sealed class FileVolume : IFileVolume
        {
            private static readonly Dictionary<string, DriveSpace> CachedSpace = new Dictionary<string, DriveSpace>();
            private static readonly Dictionary<string, DriveInfo> CachedInfo = new Dictionary<string, DriveInfo>();

            private readonly IFolderPath _root;

            public FileVolume(IFolderPath root)
            {
                _root = root;
            }

            public IFolderPath RootFolder
            {
                get { return _root; }
            }

            public bool IsPartOfVolume(IFullPath path)
            {
                return path.Volume.RootFolder.IsSamePath(_root);
            }

            public bool IsFixed()
            {
                return GetDriveInfo(DriveRefreshPolicy.Cached).DriveType == DriveType.Fixed;
            }

            public DriveSpace GetDriveSpace(DriveRefreshPolicy driveRefreshPolicy)
            {
                lock (CachedSpace)
                {
                    DriveSpace space;
                    if (driveRefreshPolicy == DriveRefreshPolicy.Reload || !CachedSpace.TryGetValue(_root.OriginalPath, out space))
                    {
                        space = new DriveSpace(NativeMethods.GetBytesPerCluster(_root.OriginalPath));
                        CachedSpace[_root.OriginalPath] = space;
                    }
                    return space;
                }
            }

            public DriveInfo GetDriveInfo(DriveRefreshPolicy driveRefreshPolicy)
            {
                lock (CachedInfo)
                {
                    DriveInfo info;
                    if (driveRefreshPolicy == DriveRefreshPolicy.Reload || !CachedInfo.TryGetValue(_root.OriginalPath, out info))
                    {
                        info = new DriveInfo(_root.OriginalPath);
                        CachedInfo[_root.OriginalPath] = info;
                    }
                    return info;
                }
            }
        }

        /// <summary>
        /// The file operations FilePath and FolderPath need, under their Win32 names and results:
        /// false (or an invalid handle) reports a failure.
        /// </summary>
        public static class NativeMethods
        {
            /// <summary>
            /// Keeps each stream opened by CreateFile alive while its handle is, so the stream's
            /// finalizer can't close a handle still in use.
            /// </summary>
            private static readonly ConditionalWeakTable<SafeFileHandle, FileStream> OpenStreams =
                new ConditionalWeakTable<SafeFileHandle, FileStream>();

            public static bool GetFileAttributesEx(string path, GET_FILEEX_INFO_LEVELS level, out WIN32_FILE_ATTRIBUTE_DATA data)
            {
                data = new WIN32_FILE_ATTRIBUTE_DATA();
                try
                {
                    // Like the Win32 call, a folder succeeds too, with a size of 0.
                    if (Directory.Exists(path))
                    {
                        data.dwFileAttributes = File.GetAttributes(path);
                        return true;
                    }
                    var info = new FileInfo(path);
                    if (!info.Exists)
                        return false;
                    data.dwFileAttributes = info.Attributes;
                    data.nFileSizeHigh = (uint)(info.Length >> 32);
                    data.nFileSizeLow = (uint)(info.Length & 0xFFFFFFFF);
                    return true;
                }
                catch (Exception)
                {
                    return false;
                }
            }

            public static bool DeleteFile(string path)
            {
                try
                {
                    if (!File.Exists(path))
                        return false;
                    File.Delete(path);
                    return true;
                }
                catch (Exception)
                {
                    return false;
                }
            }

            public static bool MoveFileEx(string existingPath, string newPath, MoveFileFlags flags)
            {
                try
                {
                    if ((flags & MoveFileFlags.ReplaceExisting) != 0 && File.Exists(newPath))
                        File.Delete(newPath);
                    File.Move(existingPath, newPath);
                    return true;
                }
                catch (Exception)
                {
                    return false;
                }
            }

            /// <summary>
            /// The Win32 access, share and creation values map onto FileAccess, FileShare and
            /// FileMode (OPEN_EXISTING is FileMode.Open). Errors opening the file are thrown as
            /// the .NET file classes report them.
            /// </summary>
            public static SafeFileHandle CreateFile(string path, uint access, uint share, uint security,
                                                    uint creation, uint flags, int template)
            {
                FileAccess fileAccess = 0;
                if ((access & 0x80000001u) != 0)
                    fileAccess |= FileAccess.Read;
                if ((access & 0x40000002u) != 0)
                    fileAccess |= FileAccess.Write;
                var stream = new FileStream(path, (FileMode)creation, fileAccess, (FileShare)share);
                OpenStreams.Add(stream.SafeFileHandle, stream);
                return stream.SafeFileHandle;
            }

            public static bool RemoveDirectory(string path)
            {
                try
                {
                    Directory.Delete(path, false);
                    return true;
                }
                catch (Exception)
                {
                    return false;
                }
            }

            /// <summary>
            /// Matches a name against a wildcard pattern ('*' any run, '?' one character),
            /// ignoring case.
            /// </summary>
            public static bool PathMatchSpec(string file, string spec)
            {
                string pattern = "^" + Regex.Escape(spec).Replace(@"\*", ".*").Replace(@"\?", ".") + "$";
                return Regex.IsMatch(file, pattern, RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);
            }

            [DllImport("kernel32.dll", CharSet = CharSet.Unicode, EntryPoint = "GetDiskFreeSpaceW", SetLastError = true)]
            private static extern bool GetDiskFreeSpace(string root, out uint sectorsPerCluster, out uint bytesPerSector,
                                                        out uint freeClusters, out uint totalClusters);

            [DllImport("libc", EntryPoint = "statvfs", SetLastError = true)]
            private static extern int statvfs(string path, byte[] buffer);

            /// <summary>
            /// Windows gives sectors per cluster times bytes per sector; elsewhere statvfs's
            /// fragment size (f_frsize, the second field) is the allocation unit.
            /// </summary>
            internal static long GetBytesPerCluster(string root)
            {
                if (Environment.OSVersion.Platform == PlatformID.Win32NT)
                {
                    uint sectorsPerCluster, bytesPerSector, freeClusters, totalClusters;
                    if (!GetDiskFreeSpace(root, out sectorsPerCluster, out bytesPerSector, out freeClusters, out totalClusters))
                        throw new IOException(root, new System.ComponentModel.Win32Exception());
                    return (long)sectorsPerCluster * bytesPerSector;
                }
                var buffer = new byte[256];
                if (statvfs(root, buffer) != 0)
                    throw new IOException(root, new System.ComponentModel.Win32Exception());
                return IntPtr.Size == 8 ? BitConverter.ToInt64(buffer, 8) : BitConverter.ToUInt32(buffer, 4);
            }
        }

        #endregion
    }
}
