/*
 * The picture files the device shows.
 */
namespace Torrora.Media.Images
{
    using System;
    using System.IO;
    using Torrora.Application.Utilities.Constants;

    internal static class ImageFileTypes
    {
        public static readonly string[] Extensions =
        {
            ConstantFileExtensions.Jpg, ConstantFileExtensions.Png, ConstantFileExtensions.Gif,
            ConstantFileExtensions.Bmp, ConstantFileExtensions.Tif
        };

        public static bool IsImageFile(string path)
        {
            return Array.IndexOf(Extensions, Path.GetExtension(path).TrimStart('.').ToLowerInvariant()) >= 0;
        }
    }
}
