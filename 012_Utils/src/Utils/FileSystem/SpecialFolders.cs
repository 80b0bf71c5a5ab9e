/*
 * The user's shell folders as folder paths.
 */
using System;

namespace Torrora.Application.Utilities.FileSystem
{
    public static class SpecialFolders
    {
        public static IFolderPath MyPictures
        {
            get { return new FolderPath(Environment.GetFolderPath(Environment.SpecialFolder.MyPictures)); }
        }
    }
}
