/*
 * The pictures the engine shows: a picture file, a folder of pictures (a folder of this computer
 * in the desktop library, or a camera folder of the device), and the device's camera folders as
 * a media library.
 */
namespace Torrora.Media.Pictures
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using Torrora.Application.Utilities.FileSystem;
    using Torrora.Media.Images;

    internal class Picture : IPicture
    {
        public Picture(IFilePath filePath)
        {
            FilePath = filePath;
        }

        public IFilePath FilePath { get; private set; }

        public IFilePath Location
        {
            get { return FilePath; }
        }
    }

    /// <summary>
    /// A folder of pictures; with subfolders when its library folder includes them. The list is
    /// read from the disk at each call, so it follows changes to the folder.
    /// </summary>
    internal class PictureList : IPictureList
    {
        public PictureList(IFolderPath folderPath, bool includeSubfolders)
        {
            FolderPath = folderPath;
            IncludeSubfolders = includeSubfolders;
        }

        public IFolderPath FolderPath { get; private set; }

        public bool IncludeSubfolders { get; private set; }

        public bool IsMissing
        {
            get { return !FolderPath.Exists; }
        }

        public string FriendlyPath
        {
            get { return FolderPath.FileName; }
        }

        public int PictureCount
        {
            get { return GetPictures().Count; }
        }

        /// <summary>
        /// The picture files of the folder by path; none when the folder is missing or unreadable.
        /// </summary>
        public List<IPicture> GetPictures()
        {
            List<IPicture> pictures = new List<IPicture>();
            if (IsMissing)
            {
                return pictures;
            }
            string[] files;
            try
            {
                files = Directory.GetFiles(FolderPath.DotNetPath, "*", IncludeSubfolders ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly);
            }
            catch (UnauthorizedAccessException)
            {
                return pictures;
            }
            catch (IOException)
            {
                return pictures;
            }
            Array.Sort(files, StringComparer.OrdinalIgnoreCase);
            foreach (string file in files)
            {
                if (ImageFileTypes.IsImageFile(file))
                {
                    pictures.Add(new Picture(new Torrora.Application.Utilities.FileSystem.FilePath(file)));
                }
            }
            return pictures;
        }
    }

    /// <summary>
    /// The camera folders of the device's drives.
    /// </summary>
    internal class DevicePictureLibrary : IMediaLibrary
    {
        private readonly List<PictureList> _folders;

        public DevicePictureLibrary(List<PictureList> folders)
        {
            _folders = folders;
        }

        public IEnumerable<T> GetMediaItems<T>()
        {
            foreach (PictureList folder in _folders)
            {
                if (folder is T)
                {
                    yield return (T) (object) folder;
                }
            }
        }
    }
}
