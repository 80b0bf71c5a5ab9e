/*
 * The playlist files the engine writes into the device's music folder.
 */
namespace Torrora.Media.Music.SystemPlaylist
{
    using System.IO;
    using Torrora.Application.Utilities.Constants;

    internal static class DevicePlaylistFile
    {
        public static string GetPath(string musicFolder, string playlistName)
        {
            return Path.Combine(musicFolder, playlistName + ConstantFileExtensions.ExtensionDot + ConstantFileExtensions.M3uPlaylist);
        }
    }
}
