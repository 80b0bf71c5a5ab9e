/*
 * Wraps a non-empty path string that must not be rooted, checked once in the constructor. It
 * builds new paths of the same kind by joining a relative parent and a relative child through
 * Path.Combine. Each combine validates its inputs and then passes the joined text back through the
 * constructor, so every instance holds a non-rooted path. The type converts implicitly to string,
 * and a null reference converts to null.
 */
using System;
using System.IO;

namespace Torrora.Application.Utilities.FileSystem
{
    /// <summary>
    /// Wraps a NON fully-qualified file system path to identify a file or directory.  If you want to wrap a fully-qualified filepath 
    /// then use a FullPath subclass instead.
    /// </summary>
    public sealed class RelativePath
    {
        //
        //
        //   HOW THIS API WORKS:
        //
        //
        // A path is an array of partial names and separators.
        // Parts can be:
        // - Path name ("Subfolder")
        // - Drive ("C:")
        // - Relative token (".", "..")
        // - Server ("\\server")
        // - Combinations of the above (C:Subfolder, C:..\SomeFolder, \\MyServer\MyShare\Folder\MyFile.txt, etc)
        //
        // BEHAVIOR:
        //
        // Path names cannot be absolute.
        //
        // Path names cannot be null or empty.
        //


        #region Internal Fields

        private readonly string _relativePath;

        #endregion

        /// <summary>
        /// Byte-sized flags with one distinct bit per member, so members can be OR'ed together.
        /// Nothing in this class reads or sets them.
        /// </summary>
        public enum PathParts : byte
        {
            Extension = 0x01,
            File = 0x02,
            Folder = 0x04,
            Hierarchy = 0x08,
            Rooted = 0x10,
            Server = 0x20,
            Unc = 0x40,
            Drive = 0x80,
        }

        /// <summary>
        /// Representation of a directory or file that can be found relative to some other directory.  If you know the path to the file (it is fully qualified) then use a
        /// FullPath subclass instead.
        /// 
        /// Not intended for subclassing
        /// </summary>
        /// <param name="path">A non-empty path that is not rooted</param>
       public RelativePath(string path)
        {
            // Null or empty text is rejected before the rooted check runs, so that check always
            // sees real text.
            Validate.ParamNotNullOrEmpty(path, "path");
            FullPath.ValidateParamNotRooted(path, "path");
            _relativePath = path;
        }

        public string OriginalPath
        {
            get { return _relativePath; }
        }

        /// <summary>
        /// Combines a parent and child path into a combined path
        /// </summary>
        public static RelativePath CombineWithFileName(RelativePath parentPath, string childPath)
        {
            // Same checks and the same result as Combine(RelativePath, string). Nothing checks
            // that the child is actually a file name.
            Validate.ParamNotNull(parentPath, "parentPath");
            Validate.ParamNotNullOrEmpty(childPath, "childPath");
            FullPath.ValidateParamNotRooted(childPath, "childPath");

            // Path.Combine inserts a separator only where one is needed: "Music" and "a.mp3" give
            // "Music\a.mp3". The constructor then re-checks the joined text.
            string combinedPath = Path.Combine(parentPath.OriginalPath, childPath);
            return new RelativePath(combinedPath);
        }

        /// <summary>
        /// Combines a parent and child path into a combined path
        /// </summary>
        public static RelativePath Combine(RelativePath parentPath, string childPath)
        {
            Validate.ParamNotNull(parentPath, "parentPath");
            Validate.ParamNotNullOrEmpty(childPath, "childPath");
            // The child must be checked first because Path.Combine returns a rooted second
            // argument on its own and drops the parent.
            FullPath.ValidateParamNotRooted(childPath, "childPath");

            string combinedPath = Path.Combine(parentPath.OriginalPath, childPath);
            return new RelativePath(combinedPath);
        }

        /// <summary>
        /// Combines a parent and child path into a combined path
        /// </summary>
        public static RelativePath Combine(string parentPath, string childPath)
        {
            Validate.ParamNotNullOrEmpty(parentPath, "parentPath");
            // A rooted parent would make the result rooted and fail in the constructor anyway.
            // Checking it here makes the exception name the right argument.
            FullPath.ValidateParamNotRooted(parentPath, "parentPath");

            Validate.ParamNotNullOrEmpty(childPath, "childPath");
            FullPath.ValidateParamNotRooted(childPath, "childPath");

            string combinedPath = Path.Combine(parentPath, childPath);
            return new RelativePath(combinedPath);
        }

        public override string ToString()
        {
            return OriginalPath;
        }

        public static implicit operator String(RelativePath relativePath)
        {
            return relativePath == null ? null : relativePath.ToString();  //'null.ToString()' causes an exception.
        }
    }
}
