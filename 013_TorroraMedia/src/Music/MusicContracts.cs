/*
 * Playlists and tracks of a music source as the app lists them.
 */
namespace Torrora.Media.Music
{
    using Torrora.Media.Common;

    public interface IMusicPlaylist
    {
        MediaId Id { get; }

        string Name { get; }
    }

    public interface IMusicTrack
    {
        MediaItemStatus LastKnownStatus { get; }

        string Title { get; }

        IMusicArtist Artist { get; }

        IMusicAlbum Album { get; }
    }

    public interface IMusicArtist
    {
        string ArtistName { get; }
    }

    public interface IMusicAlbum
    {
        string AlbumName { get; }
    }
}
