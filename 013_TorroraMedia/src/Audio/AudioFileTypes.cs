/*
 * The music files the device plays.
 */
namespace Torrora.Media.Audio
{
    using System;
    using System.IO;
    using Torrora.Application.Utilities.Constants;

    /// <summary>
    /// Lists the music file extensions and checks a path against them.
    /// </summary>
    internal static class AudioFileTypes
    {
        public static readonly string[] Extensions = { ConstantFileExtensions.Mp3, ConstantFileExtensions.M4a };

        public static bool IsAudioFile(string path)
        {
            // The extension is looked up without its dot and in lower case, so "Song.MP3" is
            // matched as "mp3".
            return Array.IndexOf(Extensions, Path.GetExtension(path).TrimStart('.').ToLowerInvariant()) >= 0;
        }
    }
}
