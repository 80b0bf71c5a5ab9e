/*
 * The video files the device plays.
 */
namespace Torrora.Media.Video
{
    using System;
    using System.IO;
    using Torrora.Application.Utilities.Constants;

    internal static class VideoFileTypes
    {
        public static readonly string[] Extensions = { ConstantFileExtensions.Mp4 };

        public static bool IsVideoFile(string path)
        {
            return Array.IndexOf(Extensions, Path.GetExtension(path).TrimStart('.').ToLowerInvariant()) >= 0;
        }
    }
}
